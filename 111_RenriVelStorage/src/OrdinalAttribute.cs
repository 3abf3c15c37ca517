using System;

namespace RenriVel.Storage;

/// <summary>
/// Allows user to specific the parameter ordinal within the database command.
/// Used when the name is not supplied.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false,
    AllowMultiple = false)]
internal sealed class OrdinalAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OrdinalAttribute"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public OrdinalAttribute(int value)
    {
        // Any int is accepted, negatives included, and nothing here checks it against the
        // command's parameters. Only one may be applied per parameter.
        Value = value;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public int Value { get; }
}
