/*
 * Marker attribute with no data, for parameters or return values; inherited.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = true)]
    internal sealed class UnspecifiedAttribute : Attribute
    {
    }
}
