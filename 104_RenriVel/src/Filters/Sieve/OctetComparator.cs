/*
 * Implements a Sieve comparator that compares and searches strings case-sensitively under the
 * invariant culture and accepts only the "i" code. Wildcard matching goes through PatternMatcher,
 * with the key as the pattern.
 */
using System;

namespace RenriVel.Filters.Sieve
{
	using RenriVel.Resources.Filters;

	class OctetComparator : ISieveComparator
	{
		public OctetComparator(string cultureCode)
		{
			if (cultureCode != "i")
			{
				throw new ArgumentException(String.Format(Sieve.InvalidOrUnsupportedComparator, cultureCode));
			}
		}

		public int Compare(string x, string y)
		{
			return String.Compare(x, y, StringComparison.InvariantCulture);
		}

		public bool Matches(string value, string key)
		{
			return PatternMatcher.Match(key, value);
		}

		public bool Contains(string value, string key)
		{
			return value.IndexOf(key, StringComparison.InvariantCulture) != -1;
		}
	}
}
