/*
 * Implements a Sieve comparator over a culture chosen at construction: the code "i" selects the
 * invariant culture, and any other code is read as an IETF language tag. Ordering ignores case in
 * that culture, while wildcard and substring tests work only for the invariant culture.
 */
using System;
using System.Globalization;

namespace RenriVel.Filters.Sieve
{
	using RenriVel.Resources.Filters;

	class AsciiCasemapComparator : ISieveComparator
	{
		private readonly CultureInfo cultureInfo;

		public AsciiCasemapComparator(string cultureCode)
		{
			if (cultureCode == "i")
			{
				this.cultureInfo = CultureInfo.InvariantCulture;
			}
			else
			{
				this.cultureInfo = CultureInfo.GetCultureInfoByIetfLanguageTag(cultureCode);
			}
		}

		public int Compare(string x, string y)
		{
			return string.Compare(x, y, ignoreCase: true, this.cultureInfo);
		}

		/// <summary>
		/// The key is the pattern with * and ? wildcards, and it is checked against the value
		/// ignoring case.
		/// </summary>
		public bool Matches(string value, string key)
		{
			if (!this.cultureInfo.Equals(CultureInfo.InvariantCulture))
			{
				throw new NotImplementedException(Sieve.UsingTheAsciiCasemapComparator);
			}

			return PatternMatcher.Match(key, value);
		}

		public bool Contains(string value, string key)
		{
			if (!this.cultureInfo.Equals(CultureInfo.InvariantCulture))
			{
				throw new NotImplementedException(Sieve.UsingTheAsciiCasemapComparator2);
			}

			return value.IndexOf(key, StringComparison.InvariantCultureIgnoreCase) != -1;
		}
	}
}
