/*
 * Numeric Sieve comparator that orders strings by their leading digits. It accepts only the "i"
 * culture code and rejects wildcard and substring tests with a SieveException.
 */
using RenriVel.Resources.Filters;
using System;
using System.Linq;

namespace RenriVel.Filters.Sieve
{
    internal class AsciiNumericComparator : ISieveComparator
    {
        public AsciiNumericComparator(string cultureCode)
        {
            if (cultureCode != "i")
                throw new ArgumentException(string.Format(Sieve.InvalidOrUnsupportedComparator, cultureCode));
        }

        /// <summary>
        /// Reads the run of digits at the start of the string and ignores the rest: "42abc" gives
        /// 42, while "abc" or "" give 0.
        /// </summary>
        private static uint StringToNumber(string x)
        {
            uint s = 0;
            foreach (char c in x.TakeWhile(char.IsDigit))
            {
                s *= 10;
                s += (uint) (c - '0');
            }

            return s;
        }

        /// <inheritdoc />
        public int Compare(string x, string y)
        {
            uint xint = StringToNumber(x);
            uint yint = StringToNumber(y);
            // Equal numbers compare as 0 even when the text differs, so "007" and "7" are equal
            // and "7" sorts below "10".
            return xint == yint ? 0 : (xint > yint ? 1 : -1);
        }

        /// <inheritdoc />
        public bool Matches(string value, string key)
        {
            throw new SieveException(Sieve.InvalidUseOfComparator);
        }

        /// <inheritdoc />
        public bool Contains(string value, string key)
        {
            throw new SieveException(Sieve.InvalidUseOfComparator2);
        }
    }
}
