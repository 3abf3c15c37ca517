using System;

namespace RenriVel.Storage;

/// <summary>
/// Represents that a parameter is not written to the database
/// </summary>
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
sealed class LocalAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    public LocalAttribute()
    {
    }
}
