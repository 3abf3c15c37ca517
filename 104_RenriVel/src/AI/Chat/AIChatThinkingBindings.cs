/*
 * Thread-safe map from a signature to a binding string, guarded by one lock: Record overwrites any
 * earlier binding, IsBoundTo requires an exact ordinal match on both values, and Clear forgets
 * everything.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.AI.Chat;

internal sealed class AIChatThinkingBindings
{
    private readonly Lock gate = new();
    private readonly Dictionary<string, string> bindings = new(StringComparer.Ordinal);

    public void Record(string signature, string binding)
    {
        using (gate.EnterScope())
        {
            bindings[signature] = binding;
        }
    }

    public bool IsBoundTo(string signature, string binding)
    {
        using (gate.EnterScope())
        {
            return bindings.TryGetValue(signature, out var stored) && stored == binding;
        }
    }

    public void Clear()
    {
        using (gate.EnterScope())
        {
            bindings.Clear();
        }
    }
}
