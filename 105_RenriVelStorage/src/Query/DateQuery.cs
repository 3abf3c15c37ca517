using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Query;

/// <summary>
/// Matches a named date field against a range from Min to Max; DateTime.MinValue and
/// DateTime.MaxValue leave that end open. A single date gives a range of one instant.
/// </summary>
public class DateQuery : QueryCondition
{
    /// <summary>
    /// Gets the name of the field to query.
    /// </summary>
    public string FieldName { get; }

    /// <summary>
    /// Gets the lower bound.
    /// </summary>
    public DateTime Min { get; }

    /// <summary>
    /// Gets the upper bound.
    /// </summary>
    public DateTime Max { get; }

    /// <summary>
    /// Gets a value indicating whether the bounds themselves match.
    /// </summary>
    public bool Inclusive { get; }

    public DateQuery(string fieldName, DateTime dateTime)
        : this(fieldName, dateTime, dateTime, true)
    {
    }

    public DateQuery(string fieldName, DateTime min, DateTime max)
        : this(fieldName, min, max, true)
    {
    }

    public DateQuery(string fieldName, DateTime min, DateTime max, bool inclusive)
    {
        FieldName = fieldName;
        Min = min;
        Max = max;
        Inclusive = inclusive;
    }

    /// <inheritdoc />
    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        yield return FieldName;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return HashCode.Combine(FieldName, Min, Max, Inclusive);
    }

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        return obj is DateQuery other && FieldName.Equals(other.FieldName) && Min.Equals(other.Min)
            && Max.Equals(other.Max) && Inclusive == other.Inclusive;
    }
}
