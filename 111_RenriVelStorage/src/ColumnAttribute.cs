using System;

namespace RenriVel.Storage;

/// <summary>
/// Allows user to specify the column name for the parameter within the database command.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false,
    AllowMultiple = false)]
internal sealed class ColumnAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnAttribute"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public ColumnAttribute(string name)
    {
        // The name is stored without any checks. Only one is allowed per parameter, and it is not
        // inherited by overriding methods.
        Name = name;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name { get; }
}
