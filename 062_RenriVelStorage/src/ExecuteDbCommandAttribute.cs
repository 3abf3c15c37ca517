/*
 * Method attribute holding a command text fixed at construction, plus a settable NoLock flag that
 * defaults to false.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    internal sealed class ExecuteDbCommandAttribute : Attribute
    {
        public string CommandText { get; }
        public Boolean NoLock { get; set; }

        public ExecuteDbCommandAttribute(String commandText)
        {
            this.CommandText = commandText;
        }
    }
}
