namespace RenriVel.AI.Chat;

/// <summary>
/// Bounded memory of successful local actions executed in an aborted client call.
/// The dispatcher knows they ran in this process; the model-history accumulator may not.
/// </summary>
internal sealed class AIChatInvokedToolResults
{
    /// <summary>
    /// Bounds only the repair memory. Pending results grow until the turn completes or Clear runs.
    /// </summary>
    private const int Capacity = 16;

    /// <summary>
    /// Serialises access to the stored results.
    /// </summary>
    private readonly Lock gate = new();

    /// <summary>
    /// Results recorded during the current turn, keyed by call id.
    /// </summary>
    private readonly Dictionary<string, object?> pending = new(StringComparer.Ordinal);

    /// <summary>
    /// Results already used for a repair, kept independently from the current turn.
    /// </summary>
    private readonly Dictionary<string, object?> repaired = new(StringComparer.Ordinal);

    /// <summary>
    /// FIFO order for the bounded repair memory.
    /// </summary>
    private readonly Queue<string> repairedOrder = new();

    /// <summary>
    /// Calls repaired during the current turn.
    /// </summary>
    private readonly HashSet<string> repairedInRound = new(StringComparer.Ordinal);

    /// <summary>
    /// Records the result observed for a client-local tool call.
    /// </summary>
    /// <param name="callId">The model-visible call id.</param>
    /// <param name="result">The executed tool's return value.</param>
    public void Record(string callId, object? result)
    {
        using Lock.Scope _ = gate.EnterScope();
        // Recording the same call id again overwrites the earlier result.
        pending[callId] = result;
    }

    /// <summary>
    /// Replaces synthetic residue with the actual successful result when available.
    /// </summary>
    public bool TryGetForRepair(string callId, out object? result)
    {
        using Lock.Scope _ = gate.EnterScope();
        // The repair memory is checked first, so replaying the same history yields the same answer
        // even after the pending entry was moved.
        if (repaired.TryGetValue(callId, out result))
        {
            return true;
        }

        // Move the pending answer into the repair memory, so a later replay of the same
        // history still finds it.
        if (!pending.Remove(callId, out result))
        {
            return false;
        }

        repaired[callId] = result;
        repairedInRound.Add(callId);
        repairedOrder.Enqueue(callId);
        // FIFO eviction: the 17th repaired call drops the oldest one, and a replay of that evicted
        // call then finds no answer.
        while (repairedOrder.Count > Capacity)
        {
            repaired.Remove(repairedOrder.Dequeue());
        }

        return true;
    }

    /// <summary>
    /// Replaces the model-visible residue with a presentation-safe result.
    /// </summary>
    public IReadOnlyList<(string CallId, Microsoft.Extensions.AI.DataContent File, string ProviderResult)> ReplaceFileResults(
        Func<Microsoft.Extensions.AI.DataContent, string> describe)
    {
        List<(string CallId, Microsoft.Extensions.AI.DataContent File, string ProviderResult)> replaced = [];
        using Lock.Scope _ = gate.EnterScope();
        // Both stores are rewritten so that pending and already-repaired answers carry the
        // description instead of the file.
        foreach (Dictionary<string, object?> stored in new[] { pending, repaired })
        {
            // The entries are snapshotted because the loop body assigns into the dictionary being
            // walked.
            foreach ((string callId, object? result) in stored.ToList())
            {
                // Failed attempts retain bounded synthetic history by design. Only the
                // successful round just observed should enter the separate display store.
                if (!ReferenceEquals(stored, repaired) || repairedInRound.Contains(callId))
                {
                    Microsoft.Extensions.AI.DataContent? file = ExtractFile(result);
                    if (file is not null)
                    {
                        string providerResult = describe(file);
                        // The stored value becomes the string description. A string is not an
                        // AIContent sequence, so ExtractFile returns null for it and a second call
                        // does not replace it again.
                        stored[callId] = providerResult;
                        replaced.Add((callId, file, providerResult));
                    }
                }
            }
        }

        return replaced;
    }

    /// <summary>
    /// Forgets pending results once their enclosing turn has completed, so call ids
    /// cannot collide across turns.
    /// </summary>
    public void OnTurnCompleted()
    {
        using Lock.Scope _ = gate.EnterScope();
        // Repaired results survive the turn so later replays still resolve them. Only the
        // per-round marker is reset, which keeps ReplaceFileResults from touching them again.
        pending.Clear();
        repairedInRound.Clear();
    }

    /// <summary>
    /// Forgets every stored result.
    /// </summary>
    public void Clear()
    {
        using Lock.Scope _ = gate.EnterScope();
        pending.Clear();
        repaired.Clear();
        repairedOrder.Clear();
        repairedInRound.Clear();
    }

    /// <summary>
    /// Finds a file returned directly or inside an ordered content block.
    /// </summary>
    internal static Microsoft.Extensions.AI.DataContent? ExtractFile(object? result) =>
        result switch
        {
            Microsoft.Extensions.AI.DataContent file => file,
            IEnumerable<Microsoft.Extensions.AI.AIContent> content => content.OfType<Microsoft.Extensions.AI.DataContent>().FirstOrDefault(),
            _ => null
        };
}
