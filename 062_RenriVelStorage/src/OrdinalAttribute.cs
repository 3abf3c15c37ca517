/*
 * Parameter attribute carrying an integer ordinal, stored as given without range checks; one per
 * parameter, not inherited.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class OrdinalAttribute : Attribute
    {
        public Int32 Value { get; }

        public OrdinalAttribute(Int32 value)
        {
            this.Value = value;
        }
    }
}
