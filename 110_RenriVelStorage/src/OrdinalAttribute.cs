/*
 * Tags a method parameter with an integer, held in Value; one per parameter, not inherited.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class OrdinalAttribute : Attribute
    {
        public OrdinalAttribute(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
