/*
 * Declares internal metadata attributes. Methods can carry one command text with a NoLock flag,
 * plus any number of pattern and source pairs. Parameters can carry a column name, a parameter
 * name or an ordinal. Two valueless markers can be placed on parameters or on return values.
 */
using System;

namespace RenriVel.Storage
{
    /// <summary>
    /// AllowMultiple is false, so a method holds at most one command text; Inherited is false, so
    /// overriding methods do not pick it up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    internal sealed class ExecuteDbCommandAttribute : Attribute
    {
        public string CommandText { get; }
        /// <summary>
        /// Settable only as a named argument in the attribute usage, and false unless set.
        /// </summary>
        public bool NoLock { get; set; }

        public ExecuteDbCommandAttribute(string commandText)
        {
            CommandText = commandText;
        }
    }

    /// <summary>
    /// AllowMultiple is true, so several replacements can be stacked on one method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    internal sealed class ReplaceAttribute : Attribute
    {
        public string Pattern { get; }
        public string Source { get; }

        /// <summary>
        /// The pattern is derived by prefixing "$" to the source; for example, source "table" gives
        /// pattern "$table".
        /// </summary>
        public ReplaceAttribute(string source)
        {
            Pattern = "$" + source;
            Source = source;
        }

        public ReplaceAttribute(string pattern, string source)
        {
            Pattern = pattern;
            Source = source;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    internal sealed class ColumnAttribute : Attribute
    {
        public string Name { get; }

        public ColumnAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    internal sealed class ParameterAttribute : Attribute
    {
        public string Name { get; }

        public ParameterAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    internal sealed class OrdinalAttribute : Attribute
    {
        /// <summary>
        /// Any int is stored as given, with no range check.
        /// </summary>
        public int Value { get; }

        public OrdinalAttribute(int value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Unlike the method and name attributes above, these markers set Inherited to true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
    internal sealed class UnspecifiedAttribute : Attribute;

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
    internal sealed class LocalAttribute : Attribute;
}
