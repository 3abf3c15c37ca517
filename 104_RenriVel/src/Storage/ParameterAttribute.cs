using System;

namespace RenriVel.Storage
{
    /// <summary>
    /// Gives a method parameter a name, at most once per parameter, and is not inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class ParameterAttribute : Attribute
    {
        public string Name { get; }

        public ParameterAttribute(string name)
        {
            Name = name;
        }
    }
}
