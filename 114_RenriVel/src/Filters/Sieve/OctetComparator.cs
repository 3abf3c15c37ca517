/*
 * Sieve comparator accepting only the "i" culture code. Compare and Contains use case-sensitive
 * invariant-culture comparison, and Matches hands the key to PatternMatcher as the pattern.
 */
using RenriVel.Resources.Filters;
using System;

namespace RenriVel.Filters.Sieve
{
    internal class OctetComparator : ISieveComparator
    {
        public OctetComparator(string cultureCode)
        {
            // Any code other than "i" throws ArgumentException.
            if (cultureCode != "i")
                throw new ArgumentException(string.Format(Sieve.InvalidOrUnsupportedComparator, cultureCode));
        }

        /// <inheritdoc />
        public int Compare(string x, string y)
        {
            return string.Compare(x, y, StringComparison.InvariantCulture);
        }

        /// <inheritdoc />
        public bool Matches(string value, string key)
        {
            return PatternMatcher.Match(key, value);
        }

        /// <inheritdoc />
        public bool Contains(string value, string key)
        {
            return value.IndexOf(key, StringComparison.InvariantCulture) != -1;
        } 
    }
}
