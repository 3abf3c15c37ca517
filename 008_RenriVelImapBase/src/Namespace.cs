/*
 * Holds a namespace prefix and its hierarchy delimiter, and compares instances by value on both.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Imap.Base;

public class Namespace : IEquatable<Namespace>
{
    public string Prefix { get; }

    public char Delimiter { get; }

    /// <summary>
    /// Leaves Delimiter as '\0', and that value then also takes part in equality and hashing.
    /// </summary>
    public Namespace(string prefix)
    {
        Prefix = prefix;
    }

    [JsonConstructor]
    public Namespace(string prefix, char delimiter)
    {
        Prefix = prefix;
        Delimiter = delimiter;
    }

    public override bool Equals(object? obj) => Equals(obj as Namespace);

    public bool Equals(Namespace? other)
    {
        return other is not null && Prefix == other.Prefix && Delimiter == other.Delimiter;
    }

    public override int GetHashCode() => HashCode.Combine(Prefix, Delimiter);

    /// <summary>
    /// Goes through the static object.Equals, so two nulls are equal and a single null is not
    /// before the typed Equals is reached.
    /// </summary>
    public static bool operator ==(Namespace left, Namespace right) => Equals(left, right);

    public static bool operator !=(Namespace left, Namespace right) => !Equals(left, right);

    public Namespace Clone()
    {
        return new Namespace(Prefix, Delimiter);
    }
}
