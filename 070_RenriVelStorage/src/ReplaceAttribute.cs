using System;

namespace RenriVel.Storage;

/// <summary>
/// Represents a text replacement
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
sealed class ReplaceAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="source">The source</param>
    public ReplaceAttribute(string source)
    {
        // The one-argument form builds the pattern by putting a dollar sign in front of the
        // source. A source of "Table" gives the pattern "$Table".
        Pattern = "$" + source;
        Source = source;
    }

    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="pattern">The pattern to match</param>
    /// <param name="source">The source</param>
    public ReplaceAttribute(string pattern, string source)
    {
        Pattern = pattern;
        Source = source;
    }

    /// <summary>
    /// Gets the pattern to match
    /// </summary>
    public string Pattern { get; }

    /// <summary>
    /// Gets the source
    /// </summary>
    public string Source { get; }
}
