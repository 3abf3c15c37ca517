using System;

namespace RenriVel.Storage;

/// <summary>Specifies the ordinal for a field in a database  execution parameter or data descriptor.</summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class OrdinalAttribute(int value) : Attribute()
{
    /// <summary>
    /// The ordinal is stored as given; no range is checked here.
    /// </summary>
    public int Value { get; } = value;
}
