using System;

namespace RenriVel.Storage;

/// <summary>
/// Indicates that the parameter returns unspecified data.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue,
    AllowMultiple = false, Inherited = true)]
internal sealed class UnspecifiedAttribute : Attribute
{
    /// <summary> Initializes a new instance of the <see cref="UnspecifiedAttribute"/> class. </summary>
    public UnspecifiedAttribute()
    {
    }
}
