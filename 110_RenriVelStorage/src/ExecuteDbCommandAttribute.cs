/*
 * Attaches command text to a method, at most once per method, and it is not inherited by
 * overrides.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    internal sealed class ExecuteDbCommandAttribute : Attribute
    {
        public ExecuteDbCommandAttribute(string commandText)
        {
            CommandText = commandText;
        }

        public string CommandText { get; }

        /// <summary>
        /// False unless it is set as a named argument, for example NoLock = true.
        /// </summary>
        public bool NoLock { get; set; }
    }
}
