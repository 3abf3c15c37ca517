/*
 * Provides colon-triggered emoji suggestions for a chat editor, using a Windows-platform provider
 * that is fed the current account's custom emojis and maximum emoji version. Recently used emojis
 * are stored in settings as newline-separated sequences. They serve both as priority sequences for
 * the provider and as a top-up for the default list. Custom emojis, which have no charcodes, have
 * their images downloaded and cached by a per-account key before suggestions are shown, and any
 * that fail are dropped. Choosing a custom emoji inserts an img tag. Choosing any other emoji
 * inserts its sequence and moves it to the front of the recent list.
 */
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Emoji;
using Microsoft.Extensions.DependencyInjection;

namespace RenriVel.UI.Controls.Chat;

internal class ChatColonEmojiPopupWindowHelper : BaseColonEmojiPopupWindowHelper<Emoji.Emoji>
{
    private const EmojiSupportedPlatform platform = EmojiSupportedPlatform.Windows;

    private readonly CustomEmojiSuggestionProvider suggestionProvider;

    private IIMAccount account;

    /// <summary>
    /// Stored on the provider itself, so the setting and the provider's behaviour cannot drift
    /// apart.
    /// </summary>
    public override bool AtLeastTwoCharacters
    {
        get
        {
            return suggestionProvider.AtLeastTwoCharacters;
        }
        set
        {
            suggestionProvider.AtLeastTwoCharacters = value;
        }
    }

    public ChatColonEmojiPopupWindowHelper(IContainer container) : base(container)
    {
        suggestionProvider = new CustomEmojiSuggestionProvider(platform)
        {
            GetPrioritySequences = () =>
            {
                // Settings are read again on each call, so a newly chosen emoji affects ranking
                // immediately.
                return Program.Settings.RecentEmojis.Split([Environment.NewLine], StringSplitOptions.RemoveEmptyEntries);
            }
        };
    }

    public override IEmojiSuggestionProvider<Emoji.Emoji> SuggestionProvider => suggestionProvider;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IIMAccount Account
    {
        get
        {
            return account;
        }
        set
        {
            // Setting a null account clears both the custom emoji map and the version limit on the
            // provider.
            account = value;
            suggestionProvider.CustomEmojis = account?.CustomEmoji;
            suggestionProvider.MaxEmojiVersion = account?.MaxEmojiVersion;
        }
    }

    /// <summary>
    /// This helper owns the renderer and disposes it after the base class in Dispose.
    /// </summary>
    private readonly EmojiRenderer renderer = new EmojiRenderer();

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        renderer.Dispose();
    }

    /// <summary>
    /// Returns nothing when recent-emoji suggestions are turned off. Otherwise the base defaults
    /// come first, followed by recent sequences, in most-recent-first order, until MaxEntries is
    /// reached. Sequences that match no known emoji, lack Windows support or have a blank name are
    /// skipped.
    /// </summary>
    protected override async Task<IEnumerable<Emoji.Emoji>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
    {
        if (!Program.Settings.UseChatRecentEmojiSuggestions)
            return [];

        List<Emoji.Emoji> emojis = new List<Emoji.Emoji>(await base.GetDefaultSuggestionsAsync(cancellationToken));

        if (emojis.Count < MaxEntries)
        {
            string[] emojiSequence = Program.Settings.RecentEmojis.Split([Environment.NewLine], StringSplitOptions.RemoveEmptyEntries);
            
            for (int i = 0; i < emojiSequence.Length; i++)
            {
                string recent = emojiSequence[i];
                Emoji.Emoji emoji = Emoji.Emojis.All.FirstOrDefault(e => e.Sequence == recent);
                
                if (emoji != null && (emoji.SupportedPlatform & EmojiSupportedPlatform.Windows) != 0 && !String.IsNullOrWhiteSpace(emoji.Name))
                {
                    emojis.Add(emoji);
                    if (emojis.Count >= MaxEntries)
                        break;
                }
            }
        }

        return emojis;
    }

    protected override void ChooseSuggestion(Emoji.Emoji item)
    {
        // An empty Charcodes marks a custom emoji. If the account has no URL for its name, it
        // falls through and is inserted as a plain sequence.
        if (item.Charcodes.Length == 0)
        {
            if (Account?.CustomEmoji.TryGetValue(item.Name, out string url) ?? false)
            {
                // The URL and name are HTML-encoded before being placed in attributes. This path
                // returns early, so custom emojis never enter the recent list.
                Browser.SetColonCustomEmoji($"<img style=\"width: 16px; height: 16px;\" src=\"{WebUtility.HtmlEncode(url)}\" emoji=\"{WebUtility.HtmlEncode(item.Name)}\">");
                return;
            }
        }

        Browser.SetColonUnicodeEmoji(item.Sequence);

        List<string> recentEmojis = new List<string>(Program.Settings.RecentEmojis.Split([Environment.NewLine], StringSplitOptions.RemoveEmptyEntries));

        // Removing before inserting moves an existing entry to the front instead of duplicating
        // it. For example, [A, B, C] with B chosen becomes [B, A, C].
        recentEmojis.Remove(item.Sequence);
        recentEmojis.Insert(0, item.Sequence);

        // Limit to 96 entries, since more of them cause performance issues in controls that
        // let the user search in those elements.

        Program.Settings.RecentEmojis = recentEmojis.JoinFast(Environment.NewLine, startIndex: 0, count: Math.Min(recentEmojis.Count, 96));

        // The list is saved at once, not left for a later save.
        Program.Settings.ForceSave();
    }

    protected override async Task<IEnumerable<Emoji.Emoji>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken)
    {
        // Get base suggestions
        IEnumerable<Emoji.Emoji> results = await base.GetSuggestionsAsync(text, fallbackText, cancellationToken).ConfigureAwait(false);

        List<Emoji.Emoji> emojis = results.ToList();

        // The image cache is filled before the list is returned, so failed custom emojis are
        // removed from the very list that gets displayed.
        await CacheCustomEmojiImages(emojis, cancellationToken).ConfigureAwait(false);

        return emojis;
    }
    
    /// <summary>
    /// Downloads run one after another on a single client. Only custom emojis with a URL in the
    /// provider's map are fetched, and those that fail are removed from the caller's list in place.
    /// </summary>
    private async Task CacheCustomEmojiImages(List<Emoji.Emoji> emojis, CancellationToken cancellationToken)
    {
        if (suggestionProvider.CustomEmojis is null)
            return;

        List<Emoji.Emoji> failed = new List<Emoji.Emoji>();
        using (HttpClient client = Program.ServiceProvider.GetRequiredService<IHttpClientFactory>().CreateClient())
        {
            foreach (Emoji.Emoji emoji in emojis.Where(e => e.Charcodes.Length == 0))
            {
                if (suggestionProvider.CustomEmojis.TryGetValue(emoji.Name, out string url))
                {
                    if (!await CacheEmojiImage(emoji.Name, url, client, cancellationToken).ConfigureAwait(false))
                        failed.Add(emoji);
                }
            }

            if (failed.Count > 0)
            {
                emojis.RemoveAll(e => failed.Contains(e));
            }
        }
    }

    protected override string GetEmojiCaption(Emoji.Emoji emoji)
    {
        // For example, "thumbs up" is shown as "thumbs_up".
        return emoji.Name.Replace(' ', '_');
    }

    protected override int GetEmojiPriority(Emoji.Emoji emoji)
    {
        return emoji.Priority;
    }

    protected override Image GetEmojiImage(Emoji.Emoji emoji, Size size)
    {
        // A cached custom image is used when one exists. Otherwise the sequence is rendered at 24.
        if (emoji.Charcodes.Length == 0)
        {
            if (Account?.CustomEmoji.TryGetValue(emoji.Name, out _) ?? false)
            {
                Image image = InternetProtocol.ImageProtocol.GetImage(GetCustomEmojiImageKey(emoji.Name));
                if (image != null)
                    return image;
            }
        }

        return renderer.GetEmojiImage(emoji.Sequence, 24);
    }

    /// <summary>
    /// Returns true at once when the key is already cached. Any exception, including cancellation,
    /// a network error or undecodable data, yields false.
    /// </summary>
    private async Task<bool> CacheEmojiImage(string name, string url, HttpClient client, CancellationToken cancellationToken)
    {
        var key = GetCustomEmojiImageKey(name);
        if (InternetProtocol.ImageProtocol.ContainsKey(key, false))
            return true;
        
        try
        {
            using (var response = await client.GetAsync(url, cancellationToken).ConfigureAwait(false))
            using (Stream stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false))
            {
                Bitmap image = new Bitmap(stream);
                InternetProtocol.ImageProtocol.AddOrReplaceImage(key, image);
                return true;
            }
        }
        catch (Exception)
        {
        }

        return false;
    }

    private string GetCustomEmojiImageKey(string name)
    {
        // The account's configuration UID is part of the key, so the same name under two accounts
        // maps to separate images.
        return $"CustomEmoji_{Account?.Configuration.ConfigurationUID}_{name}";
    }
}
