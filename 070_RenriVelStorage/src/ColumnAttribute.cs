using System;

namespace RenriVel.Storage;

/// <summary>
/// Represents a specified column
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
sealed class ColumnAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="name">The name of the column</param>
    public ColumnAttribute(string name)
    {
        // The name is stored exactly as given. At most one column name may be attached to each
        // parameter.
        Name = name;
    }

    /// <summary>
    /// Gets the name of the column
    /// </summary>
    public string Name { get; }
}
