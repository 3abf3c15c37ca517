/*
 * Declares attributes that attach database metadata to methods: command text with a lock flag,
 * text substitutions, and names or positions for parameters. Each is a sealed holder of values
 * fixed at construction. Nothing in the file reads them, so their effect depends on code that
 * inspects them through reflection.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ExecuteDbCommandAttribute : Attribute
    {
        public string CommandText { get; }
        /// <summary>
        /// This is the only settable property, supplied as a named argument such as NoLock = true;
        /// it defaults to false when omitted.
        /// </summary>
        public bool NoLock { get; set; }

        public ExecuteDbCommandAttribute(string commandText)
        {
            CommandText = commandText;
        }
    }

    /// <summary>
    /// AllowMultiple lets one method carry several substitutions, and Inherited = false keeps
    /// overriding methods from picking them up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
    sealed class ReplaceAttribute : Attribute
    {
        public string Pattern { get; }
        public string Source { get; }

        /// <summary>
        /// The pattern comes from the source with a dollar sign in front, so a source of "Table"
        /// gives the pattern "$Table".
        /// </summary>
        public ReplaceAttribute(string source)
        {
            Pattern = "$" + source;
            Source = source;
        }

        /// <summary>
        /// Use this form when the placeholder text should differ from the "$"-prefixed source name.
        /// </summary>
        public ReplaceAttribute(string pattern, string source)
        {
            Pattern = pattern;
            Source = source;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class ColumnAttribute : Attribute
    {
        public string Name { get; }

        public ColumnAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class ParameterAttribute : Attribute
    {
        public string Name { get; }

        public ParameterAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class OrdinalAttribute : Attribute
    {
        public int Value { get; }

        public OrdinalAttribute(int value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// This marker and the next can also sit on a return value, and unlike the named attributes
    /// above they are declared Inherited = true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
    sealed class UnspecifiedAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
    sealed class LocalAttribute : Attribute
    {
    }
}
