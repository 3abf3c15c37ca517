/*
 * Declares attribute types that attach metadata. On methods they carry command text and
 * text-replacement rules, and on parameters or return values they carry column names, parameter
 * names, ordinals and marker flags. Each attribute only stores the values given to its constructor
 * or setter and has no logic of its own.
 */
using System;
using System.Runtime.CompilerServices;
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    sealed class ExecuteDbCommandAttribute : Attribute
    {
        public string CommandText { get; }
        /// <summary>
        /// NoLock is the only settable property, so it is given as a named argument, as in NoLock =
        /// true; when it is left unset it is false.
        /// </summary>
        public bool NoLock { get; set; }

        public ExecuteDbCommandAttribute(string commandText)
        {
            CommandText = commandText;
        }
    }

    /// <summary>
    /// AllowMultiple is true, so one method can carry several replacement rules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    sealed class ReplaceAttribute : Attribute
    {
        public string Pattern { get; }
        public string Source { get; }

        public ReplaceAttribute(string source)
        {
            // The one-argument form builds the pattern by prefixing a dollar sign: source "Table"
            // gives pattern "$Table" with source "Table".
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
    sealed class ColumnAttribute : Attribute
    {
        public string Name { get; }

        public ColumnAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    sealed class ParameterAttribute : Attribute
    {
        public string Name { get; }

        public ParameterAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    sealed class OrdinalAttribute : Attribute
    {
        /// <summary>
        /// The value is stored as given, with no range check, so zero and negative numbers are
        /// accepted.
        /// </summary>
        public int Value { get; }

        public OrdinalAttribute(int value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// Unspecified and Local take no values, so their presence alone is the information; unlike the
    /// other attributes here, they can also mark a return value and are inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | System.AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
    sealed class UnspecifiedAttribute : Attribute
    {
        public UnspecifiedAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | System.AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
    sealed class LocalAttribute : Attribute
    {
        public LocalAttribute()
        {
        }
    }
}
