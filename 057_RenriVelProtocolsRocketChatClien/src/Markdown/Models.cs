/*
 * Defines the markdown tree that the JSON converters produce and renders it to HTML-like markup.
 * Each node carries a "type" string, assigned in its parameterless constructor, and implements
 * ToString(message, account). That method renders children recursively through JoinValues or
 * ConcatValues and wraps the result in a tag. Containers whose children are typed by an interface
 * filter them with OfType<MarkdownNode>() first. Of the nodes here, only Emoji consults the
 * account, for custom emoji.
 */
using RenriVel.Accounts;
using RenriVel.Emoji;
using RenriVel.Emoji.Slack;
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client.Markdown;

internal abstract class MarkdownNode
{
    /// <summary>
    /// Serialized as "type". The converters choose the concrete class from this string, so each
    /// subclass constructor assigns its own kind.
    /// </summary>
    [JsonPropertyName("type")]
    public required string MarkdownType { get; init; }

    /// <summary>
    /// Renders this node for a message and account. Container nodes build their output from their
    /// children's renderings.
    /// </summary>
    public abstract string ToString(ChatMessage message, IIMAccount account);

    /// <summary>
    /// Renders each child in order and puts separator between them, and an empty sequence gives an
    /// empty string. Block containers pass Environment.NewLine, so line endings follow the host
    /// platform.
    /// </summary>
    protected string JoinValues<T>(ChatMessage message, IIMAccount account, string separator, IEnumerable<T> values)
        where T : MarkdownNode =>
        string.Join(separator, values.Select(v => v.ToString(message, account)));

    /// <summary>
    /// Renders children back to back with no separator, for content that sits side by side within
    /// one line.
    /// </summary>
    protected string ConcatValues<T>(ChatMessage message, IIMAccount account, IEnumerable<T> values)
        where T : MarkdownNode =>
        string.Concat(values.Select(v => v.ToString(message, account)));
}

#region Block level

internal class Blockquote : MarkdownNode
{
    public Blockquote()
    {
        MarkdownType = "BLOCKQUOTE";
    }

    [JsonPropertyName("value")]
    public required Paragraph[] Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<blockquote>{JoinValues(message, account, Environment.NewLine, Value)}</blockquote>";
}

internal class OrderedList : MarkdownNode
{
    public OrderedList()
    {
        MarkdownType = "ORDERED_LIST";
    }

    [JsonPropertyName("value")]
    public required ListItem[] Value { get; set; }

    /// <summary>
    /// Each ListItem already wraps itself in li, so the list only adds the outer ol and the
    /// newlines between items.
    /// </summary>
    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<ol>{JoinValues(message, account, Environment.NewLine, Value)}</ol>";
}

internal class UnorderedList : MarkdownNode
{
    public UnorderedList()
    {
        MarkdownType = "UNORDERED_LIST";
    }

    [JsonPropertyName("value")]
    public required ListItem[] Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<ul>{JoinValues(message, account, Environment.NewLine, Value)}</ul>";
}

internal class ListItem : MarkdownNode
{
    public ListItem()
    {
        MarkdownType = "LIST_ITEM";
    }

    [JsonPropertyName("value")]
    public required IInline[] Value { get; set; }

    [JsonPropertyName("number")]
    public int? Number { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // Value holds IInline references. OfType keeps only those that are also MarkdownNode,
        // where ToString(message, account) is defined, and silently drops any others.
        var text = ConcatValues(message, account, Value.OfType<MarkdownNode>());

        return $"<li>{text}</li>";
    }
}

internal class Tasks : MarkdownNode
{
    public Tasks()
    {
        MarkdownType = "TASKS";
    }

    [JsonPropertyName("value")]
    public required Task[] Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<div class=\"tasks\">{JoinValues(message, account, Environment.NewLine, Value)}</div>";
}

internal class Task : MarkdownNode
{
    public Task()
    {
        MarkdownType = "TASK";
    }

    [JsonPropertyName("status")]
    public bool Status { get; set; }

    [JsonPropertyName("value")]
    public required IInline[] Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // Inline content is filtered and concatenated as in ListItem.
        var text = ConcatValues(message, account, Value.OfType<MarkdownNode>());

        return $"<span class=\"task\">{text}</span>";
    }
}

internal class CodeLine : MarkdownNode
{
    public CodeLine()
    {
        MarkdownType = "CODE_LINE";
    }

    [JsonPropertyName("value")]
    public required Plain Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<div>{Value.ToString(message, account)}</div>";
}

internal class Color : MarkdownNode,
        IInline
{
    public Color()
    {
        MarkdownType = "COLOR";
    }

    [JsonPropertyName("value")]
    public required RgbColor Value { get; set; }

    /// <summary>
    /// Channels are written as they were read, for example r=255, g=0, b=0, a=1 gives color:
    /// rgba(255, 0, 0, 1) and the same text as the span's content.
    /// </summary>
    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<span style=\"color: rgba({Value.Red}, {Value.Green}, {Value.Blue}, {Value.Alpha});\">rgba({Value.Red}, {Value.Green}, {Value.Blue}, {Value.Alpha})</span>";

    /// <summary>
    /// Holds the four channels read as doubles from r, g, b and a.
    /// </summary>
    public class RgbColor
    {
        [JsonPropertyName("r")]
        public double Red { get; set; }

        [JsonPropertyName("g")]
        public double Green { get; set; }

        [JsonPropertyName("b")]
        public double Blue { get; set; }

        [JsonPropertyName("a")]
        public double Alpha { get; set; }
    }
}

internal class BigEmoji : MarkdownNode
{
    public BigEmoji()
    {
        MarkdownType = "BIG_EMOJI";
    }

    [JsonPropertyName("value")]
    public required Emoji[] Value { get; set; }

    /// <summary>
    /// Emoji children render with no separator between them inside the bigemoji span.
    /// </summary>
    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<span class=\"bigemoji\">{ConcatValues(message, account, Value)}</span>";
}

internal class Emoji : MarkdownNode,
        IMarkup,
        IInline
{
    public Emoji()
    {
        MarkdownType = "EMOJI";
    }

    [JsonPropertyName("value")]
    public Plain? Value { get; set; }

    [JsonPropertyName("shortCode")]
    public string? ShortCode { get; set; }

    [JsonPropertyName("unicode")]
    public string? Unicode { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // A non-empty Unicode is returned as is. The lookups below run only when it is null or
        // empty and a short code exists. An empty Unicode with no short code returns the empty
        // string, not the colon fallback.
        var emoji = Unicode;
        if (string.IsNullOrEmpty(emoji) && !string.IsNullOrEmpty(ShortCode))
        {
            // An account's custom emoji takes precedence and returns an image tag at once, with
            // the URL and short code HTML-encoded.
            if (account.CustomEmoji.TryGetValue(ShortCode, out var url))
                return $"<img src=\"{WebUtility.HtmlEncode(url)}\" class=\"customemoji\" emoji=\"{WebUtility.HtmlEncode(ShortCode)}\">";

            // First attempt: resolve the short code by short name.
            emoji = SlackEmojiParser.Instance.GetEmojiByShortName(ShortCode)?.ToString();
            
            // If the English short-code table knows the code, the unified-code lookup replaces the
            // short-name result. It prefers the customEmoji out value over the returned emoji, and
            // if both are null, emoji becomes null.
            if (ShortCodes.LangToNameToCode.TryGetValue("en", out var shortNames) &&
                shortNames.TryGetValue(ShortCode, out var unifiedCode))
            {
                var found = SlackEmojiParser.Instance.GetEmojiByUnifiedCode(unifiedCode, out var customEmoji, out _);
                emoji = customEmoji?.ToString() ?? found?.ToString();
            }
        }

        // When nothing was found, Value is shown between colons.
        return emoji ?? $":{Value}:";
    }
}

internal class Code : MarkdownNode
{
    public Code()
    {
        MarkdownType = "CODE";
    }

    [JsonPropertyName("value")]
    public required CodeLine[] Value { get; set; }

    [JsonPropertyName("language")]
    public string? Language { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // Lines are joined with newlines. Language "js" gives an opening tag of blockquote
        // lang="js", while null or "" gives a bare blockquote.
        var code = JoinValues(message, account, Environment.NewLine, Value);
        var language = string.IsNullOrEmpty(Language) ? "" : $" lang=\"{WebUtility.HtmlEncode(Language)}\"";

        return $"<blockquote{language}>{code}</blockquote>";
    }
}

internal class InlineCode : MarkdownNode, IInline
{
    public InlineCode()
    {
        MarkdownType = "INLINE_CODE";
    }

    [JsonPropertyName("value")]
    public required Plain Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<code>{Value.ToString(message, account)}</code>";
}

internal class Heading : MarkdownNode
{
    public Heading()
    {
        MarkdownType = "HEADING";
    }

    [JsonPropertyName("value")]
    public required Plain[] Value { get; set; }

    [JsonPropertyName("level")]
    public required int Level { get; set; }

    /// <summary>
    /// Level goes straight into the tag name, for example Level 2 gives h2 tags, and it is not
    /// range-checked here.
    /// </summary>
    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<h{Level}>{ConcatValues(message, account, Value)}</h{Level}>";
}

internal class Quote : MarkdownNode
{
    public Quote()
    {
        MarkdownType = "QUOTE";
    }

    [JsonPropertyName("value")]
    public required Paragraph[] Value { get; set; }

    /// <summary>
    /// Has the same children as Blockquote, but they are wrapped in a div with class block instead
    /// of a blockquote element.
    /// </summary>
    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<div class=\"block\">{JoinValues(message, account, Environment.NewLine, Value)}</div>";
}

#endregion

internal class Bold : MarkdownNode, IMarkup, IInline
{
    public Bold()
    {
        MarkdownType = "BOLD";
    }

    [JsonPropertyName("value")]
    public required IMarkup[] Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // IMarkup children are filtered to MarkdownNode. Nested markup such as Italic inside Bold
        // renders recursively, giving b around i.
        var inlines = ConcatValues(message, account, Value.OfType<MarkdownNode>());

        return $"<b>{inlines}</b>";
    }
}

internal class Italic : MarkdownNode, IMarkup, IInline
{
    public Italic()
    {
        MarkdownType = "ITALIC";
    }

    [JsonPropertyName("value")]
    public required IMarkup[] Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // Same filtering and recursion as Bold, wrapped in i.
        var inlines = ConcatValues(message, account, Value.OfType<MarkdownNode>());

        return $"<i>{inlines}</i>";
    }
}

internal class Strike : MarkdownNode, IMarkup, IInline
{
    public Strike()
    {
        MarkdownType = "STRIKE";
    }

    [JsonPropertyName("value")]
    public required IMarkup[] Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // Same filtering and recursion as Bold, wrapped in s.
        var inlines = ConcatValues(message, account, Value.OfType<MarkdownNode>());

        return $"<s>{inlines}</s>";
    }
}
