using System;

namespace RenriVel.Storage;

/// <summary>
/// Represents a specified column position
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
sealed class OrdinalAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="value">The position of the column</param>
    public OrdinalAttribute(int value)
    {
        // The position is stored exactly as given. At most one position may be attached to each
        // parameter.
        Value = value;
    }

    /// <summary>
    /// Gets the position of the column
    /// </summary>
    public int Value { get; }
}
