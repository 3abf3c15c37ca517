/*
 * Attribute pairing a text pattern with a source name. The one-argument form prefixes the source
 * with $, so "Table" gives the pattern "$Table".
 */
using System;

namespace RenriVel.Storage;

[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
internal sealed class ReplaceAttribute : Attribute
{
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

    public string Pattern { get; }

    public string Source { get; }
}
