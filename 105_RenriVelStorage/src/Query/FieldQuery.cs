using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Compares one named field with a value, using a <see cref="QueryMatchType"/>.
/// </summary>
public class FieldQuery<TValue> : QueryCondition, IMatchQuery
{
    /// <summary>
    /// Gets the name of the field to query.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the value to compare against.
    /// </summary>
    public TValue Value { get; }

    /// <summary>
    /// Gets the matching algorithm used by the query.
    /// </summary>
    public QueryMatchType Match { get; }

    /// <summary>
    /// Initializes a new instance using <see cref="QueryMatchType.Equal"/>.
    /// </summary>
    public FieldQuery(string name, TValue value)
        : this(name, value, QueryMatchType.Equal)
    {
    }

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    public FieldQuery(string name, TValue value, QueryMatchType match)
    {
        Name = name;
        Value = value;
        Match = match;
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        yield return Name;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return System.HashCode.Combine(Name, Value, Match);
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        return obj is FieldQuery<TValue> other && Name.Equals(other.Name)
            && EqualityComparer<TValue>.Default.Equals(Value, other.Value) && Match.Equals(other.Match);
    }
}
