using System;

namespace RenriVel.Storage;
///  Ensures a parameter is available for a specific execution command.
[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class ParameterAttribute(string name) : Attribute()
{
    /// <summary>
    /// The name is stored exactly as given, with no validation.
    /// </summary>
    public string Name { get; } = name;
}
