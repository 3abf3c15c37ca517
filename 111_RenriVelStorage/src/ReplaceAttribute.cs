using System;

namespace RenriVel.Storage;

/// <summary>
/// Textually replaces the specified pattern in command text with the <see cref="Source"/> during compile.
/// </summary>
/// <seealso cref="System.Attribute" />
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
internal sealed class ReplaceAttribute : Attribute
{
    /// <summary> Initializes a new instance of the <see cref="ReplaceAttribute"/> class. </summary>
    public ReplaceAttribute(string source)
    {
        // In the single-argument form the pattern is the source with "$" in front, so source
        // "table" replaces "$table".
        Pattern = "$" + source;
        Source = source;
    }

    /// <summary> Initializes a new instance of the <see cref="ReplaceAttribute"/> class. </summary>
    public ReplaceAttribute(string pattern, string source)
    {
        // In the explicit form the pattern is used as is, with no "$" added. Several may be
        // stacked on one method.
        Pattern = pattern;
        Source = source;
    }

    /// <summary>
    /// The text to replace.
    /// </summary>
    public string Pattern { get; }

    /// <summary>
    /// The text to use as replacement.
    /// </summary>
    public string Source { get; }
}
