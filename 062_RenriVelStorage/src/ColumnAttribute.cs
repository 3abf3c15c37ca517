/*
 * Parameter attribute carrying a column name, stored exactly as passed; one per parameter and not
 * inherited.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class ColumnAttribute : Attribute
    {
        public String Name { get; }

        public ColumnAttribute(String name)
        {
            this.Name = name;
        }
    }
}
