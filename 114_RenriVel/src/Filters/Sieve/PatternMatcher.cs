/*
 * Wildcard matcher in which '*' matches any run of characters, including none, and '?' matches
 * exactly one. Both strings are lowercased unless caseSensitive is true; a literal prefix up to
 * the first '*' is checked, then the rest is scanned with backtracking to the most recent '*'.
 */
using System;

namespace RenriVel.Filters.Sieve
{
    static class PatternMatcher
    {
        private static readonly char[] wildcards = new[] { '*', '?' };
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

            // A pattern without wildcards must equal the whole string.
            if (pattern.IndexOfAny(wildcards) == -1)
                return s == pattern;

            int strIdx = 0;
            int patIdx = 0;
            while (strIdx < s.Length && patIdx < pattern.Length && pattern[patIdx] != '*')
            {
                if ((pattern[patIdx] != s[strIdx]) && (pattern[patIdx] != '?'))
                {
                    return false;
                }
                strIdx++;
                patIdx++;
            }

            // Reaching the end of the pattern here means it had no '*', so the lengths must match.
            if (patIdx == pattern.Length)
                return s.Length == pattern.Length;

            int cp = 0;
            int mp = 0;
            while (strIdx < s.Length)
            {
                if (patIdx < pattern.Length && pattern[patIdx] == '*')
                {
                    patIdx++;
                    if (!(patIdx < pattern.Length))
                    {
                        return true;
                    }
                    // mp holds the pattern position after the star and cp the next string position
                    // to retry from when a later character fails.
                    mp = patIdx;
                    cp = strIdx + 1;
                }
                else if (patIdx < pattern.Length && ((pattern[patIdx] == s[strIdx]) || (pattern[patIdx] == '?')))
                {
                    patIdx++;
                    strIdx++;
                }
                else
                {
                    // On a mismatch the star absorbs one more character: for "a*c" against "abc",
                    // 'b' fails, the pattern restarts at 'c' from string index 2 and matches.
                    patIdx = mp;
                    strIdx = cp++;
                }
            }

            // Stars left at the end of the pattern match the empty remainder.
            while (patIdx < pattern.Length && pattern[patIdx] == '*')
            {
                patIdx++;
            }
            return patIdx >= pattern.Length;
        }
    }
}
