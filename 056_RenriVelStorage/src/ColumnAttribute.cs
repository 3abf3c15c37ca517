using System;

namespace RenriVel.Storage;
///  Sets the column used for an execution parameter.
[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class ColumnAttribute(string name) : Attribute()
{
    /// <summary>
    /// The name is stored exactly as given, with no validation.
    /// </summary>
    public string Name { get; } = name;
}
