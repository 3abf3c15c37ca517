/*
 * Marks a method parameter with a name, held in Name; only one is allowed per parameter, and it is
 * not inherited.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
