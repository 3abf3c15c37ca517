using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Provides a base for length-based string field queries.
/// </summary>
public abstract class FieldLengthQuery : QueryCondition, IMatchQuery
{

    /// <summary>
    /// Gets the name of the string field to query.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets the length value to compare against.
    /// </summary>
    public int Value { get; private set; }

    /// <summary>
    /// Gets the matching algorithm used by the query.
    /// </summary>
    public QueryMatchType Match { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldLengthQuery"/> class using
    /// <see cref="QueryMatchType.Equal"/> as the comparison mode.
    /// </summary>
    /// <param name="name">The name of the string field to query.</param>
    /// <param name="value">
    /// The length value to compare against in bytes.
    /// </param>
    protected FieldLengthQuery(string name, int value)
        : this(name, value, QueryMatchType.Equal)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldLengthQuery"/> class.
    /// </summary>
    /// <param name="name">The name of the string field to query.</param>
    /// <param name="value">
    /// The length value to compare against in bytes.
    /// </param>
    /// <param name="match">The matching algorithm to use.</param>
    protected FieldLengthQuery(string name, int value, QueryMatchType match)
    {
        // Only ordering comparisons are accepted, because a length is a number; a wildcard or text
        // match type would have no meaning for it and is rejected here rather than at query time.
        switch (match)
        {
            case QueryMatchType.Equal:
            case QueryMatchType.NotEqualTo:
            case QueryMatchType.Greater:
            case QueryMatchType.GreaterOrEqual:
            case QueryMatchType.Lower:
            case QueryMatchType.LowerOrEqual:
                break;
            default:
                // The exception carries the rejected match type's name as its parameter name, so
                // the message shows which mode was refused.
                throw new System.ArgumentOutOfRangeException(match.ToString());
        }
        Name = name;
        Value = value;
        Match = match;
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        // Only the field name is reported, since the length value is a constant and not a stored
        // property.
        yield return Name;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Hashing combines the same three members that Equals compares, so equal queries always
        // land in the same bucket.
        return System.HashCode.Combine(Name, Value, Match);
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        // Any FieldLengthQuery subclass with the same name, value and match compares equal; the
        // concrete type is not part of equality.
        return obj is FieldLengthQuery other
            && Name.Equals(other.Name) && Value.Equals(other.Value) && Match.Equals(other.Match);
    }
}
