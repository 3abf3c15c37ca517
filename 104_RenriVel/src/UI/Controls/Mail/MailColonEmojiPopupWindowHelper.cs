/*
 * Offers emoji suggestions while typing a colon code in the mail HTML editor and inserts the
 * chosen emoji. Lookups and images are restricted to the plain-text emoji platform. Recently used
 * emojis, stored as one newline-separated setting, serve three purposes: they rank the provider's
 * results, they fill the default list after the base defaults, and they are updated with the
 * chosen emoji moved to the front.
 */
using RenriVel.Common.UI;
using RenriVel.Emoji;
using RenriVel.UI.Controls.Chat;
using System.ComponentModel;

namespace RenriVel.UI.Controls.Mail;

/// <summary>
/// Popup window helper control for colon emoji suggestions in <see cref="HtmlEditorControl"/>.
/// </summary>
internal class MailColonEmojiPopupWindowHelper : BaseColonEmojiPopupWindowHelper<Emoji.Emoji>
{
    /// <summary>
    /// Plain platform. Both the provider's matching and the default recent list only accept emojis
    /// that support it.
    /// </summary>
    private const EmojiSupportedPlatform platform = EmojiSupportedPlatform.Plain;

    public override IEmojiSuggestionProvider<Emoji.Emoji> SuggestionProvider { get; }

    /// <summary>
    /// The same provider as SuggestionProvider, held with its concrete type so AtLeastTwoCharacters
    /// can be forwarded to it.
    /// </summary>
    private readonly EmojiSuggestionProvider suggestionProvider;

    public override bool AtLeastTwoCharacters
    {
        get
        {
            return this.suggestionProvider.AtLeastTwoCharacters;
        }
        set
        {
            this.suggestionProvider.AtLeastTwoCharacters = value;
        }
    }

    private readonly EmojiRenderer renderer = new();

    /// <summary>
    /// The provider ranks matches using the recent emoji sequences, read from settings each time it
    /// asks, so newly chosen emojis count at once.
    /// </summary>
    public MailColonEmojiPopupWindowHelper(IContainer container)
        : base(container)
    {
        EmojiSuggestionProvider suggestionProvider = new(platform)
        {
            GetPrioritySequences = () => Program.Settings.RecentEmojis.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries)
        };

        EmojiSuggestionProvider provider = suggestionProvider;
        this.suggestionProvider = suggestionProvider;
        SuggestionProvider = provider;
    }

    /// <summary>
    /// The renderer is owned by this helper and is disposed with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        this.renderer.Dispose();
    }

    /// <summary>
    /// When recent emoji suggestions are turned off, no defaults are shown at all, not even the
    /// base ones.
    /// </summary>
    protected override async Task<IEnumerable<Emoji.Emoji>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
    {
        if (!Program.Settings.UseMailRecentEmojiSuggestions)
        {
            return [];
        }

        var items = new List<Emoji.Emoji>(await base.GetDefaultSuggestionsAsync(cancellationToken));
        if (items.Count < MaxEntries)
        {
            string[] recentEmojis = Program.Settings.RecentEmojis.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            foreach (string recent in recentEmojis)
            {
                // Recent entries are matched to known emojis by exact sequence; unknown sequences
                // are skipped.
                Emoji.Emoji? emoji = Emoji.Emojis.All.FirstOrDefault(e => e.Sequence == recent);

                // We cannot use emojis without a name, as the name is part of the suggestion and must be displayed
                if (emoji != null && emoji.SupportedPlatform.HasFlag(platform) && !string.IsNullOrWhiteSpace(emoji.Name))
                {
                    items.Add(emoji);

                    if (items.Count >= MaxEntries)
                    {
                        break;
                    }
                }
            }
        }

        return items;
    }

    /// <summary>
    /// Inserts the emoji, then moves its sequence to the front of the recent list, dropping any
    /// earlier copy. The list is capped at 96 entries and saved at once.
    /// </summary>
    protected override void ChooseSuggestion(Emoji.Emoji item)
    {
        Browser.SetColonUnicodeEmoji(item.Sequence);

        var recentEmojis = new List<string>(Program.Settings.RecentEmojis.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        recentEmojis.Remove(item.Sequence);
        recentEmojis.Insert(0, item.Sequence);

        Program.Settings.RecentEmojis = StringExtensions.JoinFast(recentEmojis, Environment.NewLine, 0, Math.Min(recentEmojis.Count, 96));
        Program.Settings.ForceSave();
    }

    /// <summary>
    /// Spaces become underscores, so "thumbs up" shows as "thumbs_up".
    /// </summary>
    protected override string GetEmojiCaption(Emoji.Emoji emoji)
    {
        return emoji.Name.Replace(' ', '_');
    }

    protected override int GetEmojiPriority(Emoji.Emoji emoji)
    {
        return emoji.Priority;
    }

    protected override Image? GetEmojiImage(Emoji.Emoji emoji, Size size)
    {
        // The emoji is rendered square at the requested height; the width is not used.
        return this.renderer.GetEmojiImage(emoji.Sequence, (int)(size.Height));
    }
}
