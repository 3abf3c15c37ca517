/*
 * Marker with no data for parameters or return values, inherited by overriding members.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = true, AllowMultiple = false)]
    internal sealed class LocalAttribute : Attribute
    {
    }
}
