/*
 * Pairs a Pattern with a Source on a method, and may be applied several times to the same method.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
    internal sealed class ReplaceAttribute : Attribute
    {
        public ReplaceAttribute(string source)
        {
            // In the single-argument form, source "table" yields pattern "$table".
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
}
