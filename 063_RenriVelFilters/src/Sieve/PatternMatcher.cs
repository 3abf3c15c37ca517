using System;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Simple helper class matching given input string against pattern.
/// </summary>
internal static class PatternMatcher {
	private static readonly char[] wildcards = ['*', '?'];

	/// <summary>
	/// Check if the input string <paramref name="s"/> match with given pattern.
	/// </summary>
	/// <param name="pattern">Pattern to use.</param>
	/// <param name="s">String to compare.</param>
	/// <returns>True if string <paramref name="s"/> match with pattern, otherwise false.</returns>
	public static bool Match(string pattern, string s) => Match(pattern, s, false);

	/// <summary>
	/// Check if the input string <paramref name="s"/> match with given pattern.
	/// </summary>
	/// <param name="pattern">Pattern to use.</param>
	/// <param name="s">String to compare.</param>
	/// <param name="caseSensitive">True to do case sensitive comparison, otherwise false.</param>
	/// <returns>True if string <paramref name="s"/> match with pattern, otherwise false.</returns>
	public static bool Match(string pattern, string s, bool caseSensitive) {
		if (!caseSensitive) {
			pattern = pattern.ToLower();
			s = s.ToLower();
		}

		// Without * or ? the pattern is compared for plain equality, so "abc" matches only "abc".
		if (pattern.IndexOfAny(wildcards) == -1)
			return s == pattern;

		var cp = 0;
		var mp = 0;
		var i = 0;

		// Consumes the literal prefix before the first '*'; each '?' takes exactly one character.
		while (i < s.Length && (cp < pattern.Length && pattern[cp] != '*')) {
			if (pattern[cp] != s[i] && pattern[cp] != '?')
				return false;

			i++;
			cp++;
		}

		// Prefix loop ran out of pattern with no '*' left, so the lengths must agree: "a?c"
		// matches "abc" but not "abcd".
		if (cp == pattern.Length)
			return s.Length == pattern.Length;

		var cs = 0;

		while (i < s.Length) {
			// Remembers the position after '*' and the next input start, so a later mismatch can
			// backtrack and let '*' absorb one more character.
			if (cp < pattern.Length && pattern[cp] == '*') {
				if (cp++ >= pattern.Length)
					return true;

				mp = cp;
				cs = i + 1;
			} else if (cp < pattern.Length && (pattern[cp] == s[i] || pattern[cp] == '?')) {
				cp++;
				i++;
			} else {
				// Backtrack: retry the pattern after the last '*' one input character further on.
				cp = mp;
				i = cs++;
			}
		}

		// Trailing '*' characters match the empty rest, so "ab*" matches "ab".
		while (cp < pattern.Length && pattern[cp] == '*')
			cp++;

		return cp >= pattern.Length;
	}
}
