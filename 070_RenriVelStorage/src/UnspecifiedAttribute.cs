using System;

namespace RenriVel.Storage;

/// <summary>
/// Represents that a parameter does not have a column or parameter assigned and no attempt should be made to assign
/// </summary>
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
sealed class UnspecifiedAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    public UnspecifiedAttribute()
    {
    }
}
