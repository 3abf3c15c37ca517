using System;

namespace RenriVel.Storage
{
    /// <summary>
    /// Gives a method parameter one integer value, at most once per parameter, not inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class OrdinalAttribute : Attribute
    {
        public int Value { get; }

        public OrdinalAttribute(int value)
        {
            Value = value;
        }
    }
}
