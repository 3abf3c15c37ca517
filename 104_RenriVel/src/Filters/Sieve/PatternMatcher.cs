namespace RenriVel.Filters.Sieve
{
	static class PatternMatcher
	{
		static readonly char[] wildcards = new char[] { '*', '?' };

		/// <summary>
		/// Matching is case-insensitive by default.
		/// </summary>
		public static bool Match(string pattern, string s)
		{
			return Match(pattern, s, false);
		}

		public static bool Match(string pattern, string s, bool caseSensitive)
		{
			if (!caseSensitive)
			{
				pattern = pattern.ToLower();
				s = s.ToLower();
			}

			// Without '*' or '?', this is a plain equality test.
			if (pattern.IndexOfAny(wildcards) == -1)
			{
				return s == pattern;
			}

			int patternIndex = 0;
			int sourceIndex = 0;

			// match directly up to the first star
			while (sourceIndex < s.Length && patternIndex < pattern.Length && pattern[patternIndex] != '*')
			{
				if (pattern[patternIndex] != s[sourceIndex] && pattern[patternIndex] != '?')
				{
					return false;
				}

				sourceIndex++;
				patternIndex++;
			}

			// special case that we've exheusted all of the pattern
			if (patternIndex == pattern.Length)
			{
				// Pattern used up: it is a match only if the text is used up too; "ab" does not
				// match "abc".
				return s.Length == pattern.Length;
			}

			// last star position and text position
			int matchLastPosition = 0;
			int matchLastStarPosition = 0;

			while (sourceIndex < s.Length)
			{
				// if found a star, then we know the match
				if (patternIndex < pattern.Length && pattern[patternIndex] == '*')
				{
					if (++patternIndex >= pattern.Length)
					{
						return true;
					}

					// Remember where to resume after a mismatch: the pattern just after the star,
					// and one character further along the text each retry.
					matchLastStarPosition = patternIndex;
					matchLastPosition = sourceIndex + 1; // next position
				}
				else if (patternIndex < pattern.Length && (pattern[patternIndex] == s[sourceIndex] || pattern[patternIndex] == '?'))
				{
					patternIndex++;
					sourceIndex++;
				}
				else
				{
					// failed, restart
					patternIndex = matchLastStarPosition;
					// Backtrack so the last star takes one more character; for "*b" on "ab", the
					// star first takes nothing, then "a".
					sourceIndex = matchLastPosition++;
				}
			}

			// final check all star test
			while (patternIndex < pattern.Length && pattern[patternIndex] == '*')
			{
				patternIndex++;
			}

			return patternIndex >= pattern.Length;
		}
	}

}
