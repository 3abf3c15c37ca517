/*
 * Pairs a pattern with a source string on a method, and several may sit on one method.
 */
using System;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
    internal sealed class ReplaceAttribute : Attribute
    {
        public string Pattern { get; }
        public string Source { get; }

        /// <summary>
        /// The pattern is the source with "$" in front, so "id" gives the pattern "$id".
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
}
