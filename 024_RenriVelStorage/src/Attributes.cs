/*
 * Declares internal attributes that attach data to methods, parameters and return values: SQL
 * command text with a NoLock flag, text replacement pairs, column and parameter names, ordinals,
 * and two markers with no members. Each constructor only stores its arguments, so the meaning
 * comes from whatever code reads these attributes.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    internal sealed class ExecuteDbCommandAttribute :  Attribute
    {
        public string CommandText { get; }

        public bool NoLock { get; set; }

        public ExecuteDbCommandAttribute(string commandText)
        {
            CommandText = commandText;
        }
    }

    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
    internal sealed class ReplaceAttribute : Attribute
    {
        public string Pattern { get; }
        public string Source { get; }

        public ReplaceAttribute(string source)
        {
            // With only a source, the pattern is that source prefixed by a dollar sign, so "table"
            // gives the pattern "$table". AllowMultiple lets one method carry several
            // replacements.
            Pattern = "$" + source;
            Source = source;
        }

        public ReplaceAttribute(string pattern, string source)
        {
            Pattern = pattern;
            Source = source;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class ColumnAttribute : Attribute
    {
        public string Name { get; }

        public ColumnAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class ParameterAttribute : Attribute
    {
        public string Name { get; }

        public ParameterAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    internal sealed class OrdinalAttribute : Attribute
    {
        public int Value { get; }

        public OrdinalAttribute(int value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Unspecified and Local carry no data: only their presence on a parameter or return value
    /// counts, and Inherited is true for both.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = true)]
    internal sealed class UnspecifiedAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = true)]
    internal sealed class LocalAttribute : Attribute
    {
    }
}
