using System.Collections.ObjectModel;
using System.Globalization;
using RenriVel.Emoji;

namespace RenriVel.UI.Controls.Chat;

/// <summary>
/// Emoji suggestions for a chat account: the Unicode emoji the account can show (up to its
/// <see cref="MaxEmojiVersion"/>), after the account's custom emoji whose shortcut contains the
/// typed text (prefix matches first). A custom emoji has no code points and its shortcut as name.
/// </summary>
internal class CustomEmojiSuggestionProvider : EmojiSuggestionProvider
{
    public CustomEmojiSuggestionProvider(EmojiSupportedPlatform platform) : base(platform)
    {
    }

    /// <summary>
    /// The account's custom emoji, shortcut to image path; null for none.
    /// </summary>
    public ReadOnlyDictionary<string, string>? CustomEmojis { get; set; }

    /// <summary>
    /// The highest Unicode emoji version the account shows; null for no limit.
    /// </summary>
    public double? MaxEmojiVersion { get; set; }

    public override IEnumerable<Emoji.Emoji> GetSuggestions(string text, int limit, CultureInfo culture)
    {
        var suggestions = new List<Emoji.Emoji>(limit);

        if (CustomEmojis != null && !string.IsNullOrWhiteSpace(text) && !(AtLeastTwoCharacters && text.Length < 2))
        {
            var custom = CustomEmojis.Keys.Where(name => name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(name => name.StartsWith(text, StringComparison.OrdinalIgnoreCase) ? 0 : 1);
            foreach (string name in custom)
            {
                if (suggestions.Count >= limit)
                    break;
                suggestions.Add(new Emoji.Emoji(name, string.Empty, Array.Empty<int>(), new EmojiGroup(EmojiGroupType.Unknown, string.Empty), platform, 0, null));
            }
        }

        if (suggestions.Count < limit)
        {
            suggestions.AddRange(base.GetSuggestions(text, limit, culture)
                .Where(e => MaxEmojiVersion == null || e.EmojiVersion <= MaxEmojiVersion.Value)
                .Take(limit - suggestions.Count));
        }

        return suggestions;
    }
}
