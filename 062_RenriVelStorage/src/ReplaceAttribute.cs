/*
 * Repeatable method attribute pairing a pattern with a source name; the one-argument constructor
 * derives the pattern from the source.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
    internal sealed class ReplaceAttribute : Attribute
    {
        public String Pattern { get; }
        public String Source { get; }

        public ReplaceAttribute(String source)
        {
            // Example: source "id" gives pattern "$id".
            this.Pattern = "$" + source;
            this.Source = source;
        }

        public ReplaceAttribute(String pattern, String source)
        {
            this.Pattern = pattern;
            this.Source = source;
        }
    }
}
