/*
 * Base for ids held as one string; subclasses pick the comparison and reuse these helpers for
 * equality, ordering and hashing.
 */
using System;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// An identifier carried as a string; subclasses choose how values compare.
/// </summary>
public abstract class StringValueId {
    protected StringValueId() { }
    /// <summary>
    /// A null value becomes empty.
    /// </summary>
    protected StringValueId(string value) => Value = value ?? string.Empty;

    public string Value { get; init; } = string.Empty;

    /// <summary>
    /// Two nulls are equal; a null and a non-null are not.
    /// </summary>
    protected static bool Equals(StringValueId? left, StringValueId? right, StringComparison comparison) =>
        ReferenceEquals(left, right) || (left is not null && right is not null && string.Equals(left.Value, right.Value, comparison));

    /// <summary>
    /// string.Compare orders a null value before any string.
    /// </summary>
    protected static int Compare(StringValueId? left, StringValueId? right, StringComparison comparison) =>
        string.Compare(left?.Value, right?.Value, comparison);

    protected int GetHashCode(StringComparison comparison) => Value.GetHashCode(comparison);

    public override string ToString() => Value;
}
