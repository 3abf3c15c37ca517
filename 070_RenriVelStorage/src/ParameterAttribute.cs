using System;

namespace RenriVel.Storage;

/// <summary>
/// Represents a specified parameter
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
sealed class ParameterAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="name">The name of the parameter</param>
    public ParameterAttribute(string name)
    {
        // The name is stored exactly as given. At most one parameter name may be attached to each
        // parameter.
        Name = name;
    }

    /// <summary>
    /// Gets the name of the parameter
    /// </summary>
    public string Name { get; }
}
