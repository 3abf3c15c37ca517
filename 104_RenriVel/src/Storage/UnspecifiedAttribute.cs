using System;

namespace RenriVel.Storage
{
    /// <summary>
    /// Marker with no data, allowed once on a parameter or on a return value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
    internal sealed class UnspecifiedAttribute : Attribute
    {
        public UnspecifiedAttribute()
        {
        }
    }
}
