using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Storage.Query;

/// <summary>
/// Matches a named field against a list of values (SQL "in").
/// </summary>
public class ListQuery<TValue> : QueryCondition, IListQuery
{
    /// <summary>
    /// Gets the name of the field to query.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the values the field may hold.
    /// </summary>
    public IReadOnlyCollection<TValue> Values { get; }

    /// <inheritdoc />
    public bool Empty => Values.Count == 0;

    /// <summary>
    /// Initializes a new instance matching any of the given values.
    /// </summary>
    public ListQuery(string name, IReadOnlyCollection<TValue> values)
    {
        Name = name;
        Values = values;
    }

    /// <summary>
    /// Initializes a new instance matching one value.
    /// </summary>
    public ListQuery(string name, TValue value)
        : this(name, new[] { value })
    {
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        yield return Name;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        int result = Name.GetHashCode();
        foreach (var value in Values)
        {
            result ^= EqualityComparer<TValue>.Default.GetHashCode(value);
        }

        return result;
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        return obj is ListQuery<TValue> other && Name.Equals(other.Name) && Values.SequenceEqual(other.Values);
    }
}
