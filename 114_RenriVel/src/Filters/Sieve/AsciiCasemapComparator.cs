/*
 * Case-insensitive Sieve comparator. The culture chosen at construction drives Compare, while the
 * pattern and substring tests work only when that culture is the invariant one.
 */
using RenriVel.Resources.Filters;
using System;
using System.Globalization;

namespace RenriVel.Filters.Sieve
{
    internal class AsciiCasemapComparator : ISieveComparator
    {
        private readonly CultureInfo cultureInfo;

        public AsciiCasemapComparator(string cultureCode)
        {
            // The code "i" selects the invariant culture; any other code is looked up as an IETF
            // language tag, and an unknown tag makes the lookup throw.
            if (cultureCode == "i")
                cultureInfo = CultureInfo.InvariantCulture;
            else
                cultureInfo = CultureInfo.GetCultureInfoByIetfLanguageTag(cultureCode);
        }

        /// <inheritdoc />
        public int Compare(string x, string y)
        {
            return string.Compare(x, y, true, cultureInfo);
        }

        /// <inheritdoc />
        public bool Matches(string value, string key)
        {
            // Any culture other than the invariant one makes this test throw
            // NotImplementedException.
            if (!Equals(cultureInfo, CultureInfo.InvariantCulture))
                throw new NotImplementedException(Sieve.UsingTheAsciiCasemapComparator);

            // The key is the wildcard pattern and the value is the text tested, compared without
            // regard to case.
            return PatternMatcher.Match(key, value, false);
        }

        /// <inheritdoc />
        public bool Contains(string value, string key)
        {
            if (!Equals(cultureInfo, CultureInfo.InvariantCulture))
                throw new NotImplementedException(Sieve.UsingTheAsciiCasemapComparator2);

            return value.IndexOf(key, StringComparison.InvariantCultureIgnoreCase) != -1;
        }
    }
}
