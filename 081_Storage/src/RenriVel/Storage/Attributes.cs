/*
 * Declares attributes that attach database-command metadata to methods, parameters and return
 * values; each only stores the values passed to its constructor or named arguments and adds no
 * behavior of its own.
 */
using System;

namespace RenriVel.Storage;

[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
internal sealed class ExecuteDbCommandAttribute(string commandText)
    : Attribute {
    public string CommandText { get; } = commandText;

    /// <summary>
    /// Settable only as a named argument in the attribute usage, and false when omitted.
    /// </summary>
    public bool NoLock { get; set; }
}
/// <summary>
/// AllowMultiple is true, so one method can carry several replacements.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
internal sealed class ReplaceAttribute : Attribute {
    public ReplaceAttribute(string source) {
        // With only a source, the pattern is that source prefixed with a dollar sign: source
        // "Table" gives pattern "$Table".
        Pattern = @"$" + source;
        Source = source;
    }
    public ReplaceAttribute(string pattern, string source) {
        Pattern = pattern;
        Source = source;
    }
    public string Pattern { get; }
    public string Source { get; }
}
[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class ColumnAttribute : Attribute {
    public ColumnAttribute(string name) {
        Name = name;
    }
    public string Name { get; }
}
[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class ParameterAttribute : Attribute {
    public ParameterAttribute(string name) {
        Name = name;
    }
    public string Name { get; }
}
[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class OrdinalAttribute : Attribute {
    public OrdinalAttribute(int value) {
        Value = value;
    }
    public int Value { get; }
}
/// <summary>
/// Unlike the parameter-only attributes above, this one is inherited and may also mark a return
/// value.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = true, AllowMultiple = false)]
internal sealed class UnspecifiedAttribute : Attribute {
    public UnspecifiedAttribute() { }
}
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = true, AllowMultiple = false)]
internal sealed class LocalAttribute : Attribute {
    public LocalAttribute() { }
}
