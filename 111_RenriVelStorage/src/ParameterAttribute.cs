using System;

namespace RenriVel.Storage;

/// <summary>
/// Allows user to specific the parameter name within the database command.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false,
    AllowMultiple = false)]
internal sealed class ParameterAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterAttribute"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public ParameterAttribute(string name)
    {
        // The name is stored unchecked, and at most one is allowed per parameter. OrdinalAttribute
        // is the fallback when no name is supplied.
        Name = name;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name { get; }
}
