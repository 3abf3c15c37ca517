/*
 * Parameter attribute carrying a parameter name, stored exactly as passed; one per parameter and
 * not inherited.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class ParameterAttribute : Attribute
    {
        public String Name { get; }

        public ParameterAttribute(String name)
        {
            this.Name = name;
        }
    }
}
