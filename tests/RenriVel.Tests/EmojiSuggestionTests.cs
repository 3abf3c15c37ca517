using System.Globalization;
using RenriVel.Emoji;
using Xunit;

namespace RenriVel.Tests;

// Job H8: typing ":" and a word in a chat offers emoji, as the chat's colon pop-up asks for them.
public class EmojiSuggestionTests
{
    private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

    [Fact]
    public void ShortcodePrefixAndClassicSmileyGiveTheirEmoji()
    {
        var provider = new EmojiSuggestionProvider(EmojiSupportedPlatform.Windows);

        var thumb = provider.GetSuggestions("thumb", 10, English).ToList();
        Assert.Contains(thumb, e => e.Sequence == "\U0001F44D");
        Assert.All(thumb, e => Assert.NotEqual(0, (int)(e.SupportedPlatform & EmojiSupportedPlatform.Windows)));

        Assert.Equal("\U0001F642", provider.GetSuggestions(")", 5, English).First().Sequence);
        Assert.Empty(provider.GetSuggestions(" ", 5, English));
    }
}
