using System;
using System.Linq;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// "i;ascii-numeric" comparator as defined by RFC 4790.
    /// http://www.faqs.org/rfcs/rfc4790.html
    /// </summary>
    class AsciiNumericComparator : ISieveComparator
    {
        /// <summary>
        /// Initializes a new instance of the AsciiNumericComparator class.
        /// </summary>
        /// <param name="cultureCode">IETF language tag.</param>
        public AsciiNumericComparator(string cultureCode)
        {
            // Only the "i" tag is accepted; anything else fails at construction rather than at
            // use.
            if (cultureCode != "i")
            {
                throw new ArgumentException(string.Format(Resources.Filters.Sieve.InvalidOrUnsupportedComparator, cultureCode));
            }
        }

        /// <summary>
        /// Converts a string to a number by iterating from left to right through the string consuming
        /// each digit as long as it is seen as a digit (char.IsDigit), 
        /// e.g. the number will be calculated from "1234a4713" by simple
        /// iteration over the string until the char 'a' is met and thus the
        /// conversion will result in 1234.
        /// </summary>
        /// <param name="x">String to convert.</param>
        /// <returns>Resulting number.</returns>
        static uint StringToNumber(string x)
        {
            uint result = 0;
            // Reading stops at the first non-digit, so "" and "abc" both give 0 and compare equal.
            // char.IsDigit also accepts non-ASCII digits.
            foreach (char c in x.TakeWhile(char.IsDigit))
            {
                // Uses unchecked uint arithmetic, so very long digit strings wrap around modulo
                // 2^32.
                result *= 10;
                result += (uint)(c - '0');
            }

            return result;
        }

        /// <summary>
        /// Compares the strings numerically.
        /// </summary>
        /// <param name="x">First string.</param>
        /// <param name="y">Seconds string.</param>
        /// <returns>0 if x equals y, -1 if x is less than y. 1 if x is more than y.</returns>
        public int Compare(string x, string y)
        {
            var xNumeric = StringToNumber(x);
            var yNumeric = StringToNumber(y);
            if (xNumeric == yNumeric)
            {
                return 0;
            }
            
            // Returns exactly -1, 0 or 1, never the difference, so there is no subtraction
            // overflow.
            return xNumeric > yNumeric ? 1 : -1;
        }

        /// <summary>
        /// Throws exception if called, this is not meant to be used for :matches.
        /// </summary>
        /// <param name="value">First string.</param>
        /// <param name="key">Second string, may contains wildcards (* ?)</param>
        public bool Matches(string value, string key)
        {
            // Numeric comparison has no meaning for :matches or :contains, so both methods always
            // throw.
            throw new SieveException(Resources.Filters.Sieve.InvalidUseOfComparator);
        }

        /// <summary>
        /// Throws exception if called, this is not meant to be used for :contains.
        /// </summary>
        /// <param name="value">The string to search.</param>
        /// <param name="key">The string to find.</param>
        public bool Contains(string value, string key)
        {
            throw new SieveException(Resources.Filters.Sieve.InvalidUseOfComparator2);
        }
    }
}
