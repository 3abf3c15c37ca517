using RenriVel.Filters.Sieve;
using System;

namespace RenriVel.Filters.UI
{
    /// <summary>
    /// Extension methods to convert a <see cref="MatchType"/> instance into a user friendly string
    /// </summary>
    public static class MatchTypeExtensions
    {
        /// <summary>
        /// Converts a MatchType to its display string representation
        /// </summary>
        /// <param name="matchType">The match type to convert</param>
        /// <returns>The display string</returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static string ToDisplayString(this MatchType matchType)
        {
            // Any value outside the listed members throws, so a new MatchType member needs a case
            // here.
            return matchType switch
            {
                MatchType.ExactMatch => Resources.Filters.Base.MatchTypeDropdownOptionExactMatch,
                MatchType.NotExactMatch => Resources.Filters.Base.MatchTypeDropdownOptionIsNot,
                MatchType.Domain => Resources.Filters.Base.MatchTypeDropdownOptionDomain,
                MatchType.Contains => Resources.Filters.Base.MatchTypeDropdownOptionContains,
                MatchType.DoesntContain => Resources.Filters.Base.MatchTypeDropdownOptionDoesNotContain,
                MatchType.StartsWith => Resources.Filters.Base.MatchTypeDropdownOptionStartsWith,
                MatchType.EndsWith => Resources.Filters.Base.MatchTypeDropdownOptionEndsWith,
                MatchType.WildCard => Resources.Filters.Base.MatchTypeDropdownOptionWildcard,
                _ => throw new ArgumentOutOfRangeException(nameof(matchType), $"Invalid value {(int)matchType}")
            };
        }

        /// <summary>
        /// Converts a MatchType to its placeholder string representation
        /// </summary>
        /// <param name="matchType">The match type to convert</param>
        /// <returns>The display string</returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static string ToPlaceholderString(this MatchType matchType)
        {
            // NotExactMatch and DoesntContain reuse the dropdown texts because they have no
            // dedicated placeholder.
            return matchType switch
            {
                MatchType.ExactMatch => Resources.Filters.Base.PlaceholerMatchTypeExactMatch,
                MatchType.NotExactMatch => Resources.Filters.Base.MatchTypeDropdownOptionIsNot,
                MatchType.Domain => Resources.Filters.Base.PlaceholerMatchTypeDomain,
                MatchType.Contains => Resources.Filters.Base.PlaceholerMatchTypeContains,
                MatchType.DoesntContain => Resources.Filters.Base.MatchTypeDropdownOptionDoesNotContain,
                MatchType.StartsWith => Resources.Filters.Base.PlaceholerMatchTypeStartsWith,
                MatchType.EndsWith => Resources.Filters.Base.PlaceholerMatchTypeEndsWith,
                MatchType.WildCard => Resources.Filters.Base.PlaceholerMatchTypeWildCard,
                _ => throw new ArgumentOutOfRangeException(nameof(matchType), $"Invalid value {(int)matchType}")
            };
        }
    }
}
