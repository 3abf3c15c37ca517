using System;

namespace RenriVel.Storage
{
    /// <summary>
    /// Gives a method its command text, at most once, plus a NoLock flag that stays false unless
    /// set by name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    internal sealed class ExecuteDbCommandAttribute : Attribute
    {
        public string CommandText { get; }
        public bool NoLock { get; set; }

        public ExecuteDbCommandAttribute(string commandText)
        {
            CommandText = commandText;
        }
    }
}
