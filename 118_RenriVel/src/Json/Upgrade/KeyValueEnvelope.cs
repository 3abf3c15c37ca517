/*
 * Pairs a Type string with a TypeValue of any type T, both starting empty or unset.
 */
#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable CA1819 // Properties should not return arrays

namespace RenriVel.Json.Upgrade;

public class KeyValueEnvelope<T>
{
    public string? Type { get; set; }
    public T? TypeValue { get; set; }

    public KeyValueEnvelope()
    {
        Type = string.Empty;
        // This is null when T is a reference type, and the zero value when T is a value type.
        TypeValue = default(T);
    }
}
