using System;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// i;octet comparator as defined by RFC 4790.
    /// http://www.faqs.org/rfcs/rfc4790.html
    /// </summary>
    class OctetComparator : ISieveComparator
    {
        /// <summary>
        /// Initializes a new instance of the OctetComparator class.
        /// </summary>
        /// <param name="cultureCode">IETF language tag.</param>
        public OctetComparator(string cultureCode)
        {
            if (cultureCode != "i")
            {
                throw new ArgumentException(string.Format(Resources.Filters.Sieve.InvalidOrUnsupportedComparator,
                    cultureCode));
            }
        }

        /// <summary>
        /// Compares the strings case-sensitively.
        /// </summary>
        /// <param name="x">First string.</param>
        /// <param name="y">Seconds string.</param>
        /// <returns>0 if x equals y, -1 if x is less than y. 1 if x is more than y.</returns>
        public int Compare(string x, string y)
        {
            // Uses a culture-aware, case-sensitive comparison rather than a byte-wise ordinal one.
            return string.Compare(x, y, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Checks if two strings are equal (case-sensitive).
        /// </summary>
        /// <param name="value">First string.</param>
        /// <param name="key">Second string, may contains wildcards (* ?)</param>
        public bool Matches(string value, string key)
        {
            // Uses PatternMatcher's default case mode with key as the pattern.
            return PatternMatcher.Match(key, value);
        }

        /// <summary>
        /// Checks if a string contains another string.
        /// </summary>
        /// <param name="value">The string to search.</param>
        /// <param name="key">The string to find.</param>
        public bool Contains(string value, string key)
        {
            // The search is culture-aware; an empty key always matches.
            return value.IndexOf(key, StringComparison.InvariantCulture) != -1;
        }
    }
}
