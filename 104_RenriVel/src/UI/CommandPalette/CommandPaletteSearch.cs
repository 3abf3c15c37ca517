using System;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// How palette items match the typed text: every word of the text must occur in the title or
    /// the search text (keywords), ignoring case. Title hits score above keyword hits, and a
    /// title that starts with the text scores highest.
    /// </summary>
    internal static class CommandPaletteSearch
    {
        private static readonly char[] separators = { ' ', '\t' };

        public static bool Matches(string title, string searchText, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return true;

            foreach (var word in text.Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Contains(title, word) && !Contains(searchText, word))
                    return false;
            }

            return true;
        }

        public static double GetScore(string title, string searchText, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return 0;

            double score = 0;
            if ((title ?? string.Empty).StartsWith(text.Trim(), StringComparison.OrdinalIgnoreCase))
                score += 10;

            foreach (var word in text.Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Contains(title, word))
                    score += 2;
                else if (Contains(searchText, word))
                    score += 1;
            }

            return score;
        }

        private static bool Contains(string value, string word)
            => value != null && value.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
