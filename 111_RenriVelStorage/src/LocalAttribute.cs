using System;

namespace RenriVel.Storage;

/// <summary>
/// Indicates that the parameter requires data local to the device.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue,
    AllowMultiple = false, Inherited = true)]
internal sealed class LocalAttribute : Attribute
{
    /// <summary> Initializes a new instance of the <see cref="LocalAttribute"/> class. </summary>
    public LocalAttribute()
    {
    }
}
