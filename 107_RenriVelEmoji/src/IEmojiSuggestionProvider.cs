namespace RenriVel.Emoji;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Implemented by a type that can enumerate suggestions of emojis for a given text.
/// </summary>
/// <typeparam name="TEmoji">Type of emoji returned by <see cref="GetSuggestions(string, int, CultureInfo)"/>.</typeparam>
public interface IEmojiSuggestionProvider<TEmoji>
{
    /// <summary>
    /// Enumerates at most <paramref name="limit"/> suggestions of emojis for the given <paramref name="text"/>, using
    /// the specified <paramref name="culture"/>.
    /// </summary>
    /// <param name="text">Text to match.</param>
    /// <param name="limit">Maximum number of emojis to return.</param>
    /// <param name="culture">Culture to use for match suggestions.</param>
    /// <returns>An enumeration of emojis matched from the given <paramref name="text"/>.</returns>
    IEnumerable<TEmoji> GetSuggestions(string text, int limit, CultureInfo culture);
}
