using System.Globalization;
using System.Text.RegularExpressions;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// "i;ascii-casemap" comparator as defined by RFC 4790.
    /// http://www.faqs.org/rfcs/rfc4790.html
    /// </summary>
    class AsciiCasemapComparator : ISieveComparator
    {
        private readonly CultureInfo cultureInfo;

        /// <summary>
        /// Initializes a new instance of the AsciiCasemapComparator class.
        /// </summary>
        /// <param name="cultureCode">IETF language tag.</param>
        public AsciiCasemapComparator(string cultureCode)
        {
            // "i" selects the invariant culture; any other value must be a valid IETF tag, or the
            // lookup throws.
            if (cultureCode == "i")
            {
                cultureInfo = CultureInfo.InvariantCulture;
            }
            else
            {
                cultureInfo = CultureInfo.GetCultureInfoByIetfLanguageTag(cultureCode);
            }
        }
        
        /// <summary>
        /// Compares the strings case-insensitively.
        /// </summary>
        /// <param name="x">First string.</param>
        /// <param name="y">Seconds string.</param>
        /// <returns>0 if x equals y, -1 if x is less than y. 1 if x is more than y.</returns>
        public int Compare(string x, string y)
        {            
            // The comparison is culture-aware, so a non-invariant culture can order letters
            // differently from plain ASCII.
            return string.Compare(x, y, true, cultureInfo);
        }

        /// <summary>
        /// Checks if two strings are equal (case-insensitive).
        /// </summary>
        /// <param name="value">First string.</param>
        /// <param name="key">Second string, may contains wildcards (* ?)</param>
        /// <returns><c>true</c> if the strings are equal; <c>false</c> otherwise.</returns>
        public bool Matches(string value, string key)
        {
            // Only the invariant culture is supported for pattern matching.
            if (!Equals(cultureInfo, CultureInfo.InvariantCulture))
            {
                throw new System.NotImplementedException(Resources.Filters.Sieve.UsingTheAsciiCasemapComparator);
            }

            // The false argument asks PatternMatcher for a case-insensitive match; key is the
            // pattern and value the text.
            return PatternMatcher.Match(key, value, false);
        }

        /// <summary>
        /// Checks if a string contains another string (case-insensitive).
        /// </summary>
        /// <param name="value">The string to search.</param>
        /// <param name="key">The string to find.</param>
        /// <returns><c>true</c> if value contains key; <c>false</c> otherwise.</returns>
        public bool Contains(string value, string key)
        {
            if (!Equals(cultureInfo, CultureInfo.InvariantCulture))
            {
                throw new System.NotImplementedException(Resources.Filters.Sieve.UsingTheAsciiCasemapComparator2);
            }

            // An empty key is found in any value, so Contains returns true for it.
            return value.IndexOf(key, System.StringComparison.InvariantCultureIgnoreCase) != -1;
        }
    }
}
