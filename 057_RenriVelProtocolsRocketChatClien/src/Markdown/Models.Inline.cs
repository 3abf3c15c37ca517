/*
 * Inline nodes of the parsed message tree, and two marker interfaces that say where each node may
 * nest: IInline for paragraph content, IMarkup for text inside emphasis and link labels. Each
 * constructor sets MarkdownType to the node's parser type name. ToString(message, account) turns a
 * node into an HTML fragment and passes every piece of message text through WebUtility.HtmlEncode.
 * Container nodes hand their children to ConcatValues, so a tree renders from its root downward.
 */
using RenriVel.Accounts;
using System.Globalization;
using System.Net;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RocketChat.Client.Markdown;

// The inline nodes of Rocket.Chat's message parser ("md" of a message) that Models.cs does not hold.

/// <summary>
/// A node that may stand inside a paragraph, a list item or a task.
/// </summary>
internal interface IInline
{
}

/// <summary>
/// A node that may stand inside bold, italic or strike text and in a link's label.
/// </summary>
internal interface IMarkup
{
}

internal class Paragraph : MarkdownNode
{
    public Paragraph()
    {
        MarkdownType = "PARAGRAPH";
    }

    [JsonPropertyName("value")]
    public required IInline[] Value { get; set; }

    /// <summary>
    /// OfType drops children that are not MarkdownNode. Every IInline class in this file derives
    /// from MarkdownNode, so none of them is lost here.
    /// </summary>
    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<p>{ConcatValues(message, account, Value.OfType<MarkdownNode>())}</p>";
}

internal class Plain : MarkdownNode, IMarkup, IInline
{
    public Plain()
    {
        MarkdownType = "PLAIN_TEXT";
    }

    [JsonPropertyName("value")]
    public required string Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        WebUtility.HtmlEncode(Value);

    /// <summary>
    /// Returns the raw, unencoded text. The overload above is the one to use when the result goes
    /// into HTML.
    /// </summary>
    public override string ToString() => Value;
}

internal class LineBreak : MarkdownNode, IInline
{
    public LineBreak()
    {
        MarkdownType = "LINE_BREAK";
    }

    public override string ToString(ChatMessage message, IIMAccount account) => "<br>";
}

internal class Link : MarkdownNode, IMarkup, IInline
{
    public Link()
    {
        MarkdownType = "LINK";
    }

    [JsonPropertyName("value")]
    public required LinkValue Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // A null or empty label falls back to the link target, so the target itself is shown. With
        // no label, a source of a?b=1&c becomes a?b=1&amp;c in both the href and the visible text.
        var label = Value.Label is { Length: > 0 } ? ConcatValues(message, account, Value.Label.OfType<MarkdownNode>()) : WebUtility.HtmlEncode(Value.Src.Value);

        // HtmlEncode also turns a double quote into &quot;, so the encoded source cannot close the
        // href attribute early.
        return $"<a href=\"{WebUtility.HtmlEncode(Value.Src.Value)}\">{label}</a>";
    }

    public class LinkValue
    {
        [JsonPropertyName("src")]
        public required Plain Src { get; set; }

        /// <summary>
        /// One node or a list of them.
        /// </summary>
        [JsonPropertyName("label")]
        [JsonConverter(typeof(SingleOrArrayMarkupConverter))]
        public IMarkup[]? Label { get; set; }
    }
}

internal class Image : MarkdownNode, IInline
{
    public Image()
    {
        MarkdownType = "IMAGE";
    }

    [JsonPropertyName("value")]
    public required ImageValue Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // Only a label that is a MarkdownNode gives alt text. A null label leaves the alt
        // attribute empty.
        var alt = Value.Label is MarkdownNode label ? WebUtility.HtmlEncode(label.ToString(message, account)) : "";

        return $"<img src=\"{WebUtility.HtmlEncode(Value.Src.Value)}\" alt=\"{alt}\">";
    }

    public class ImageValue
    {
        [JsonPropertyName("src")]
        public required Plain Src { get; set; }

        [JsonPropertyName("label")]
        public IMarkup? Label { get; set; }
    }
}

/// <summary>
/// This block-level formula implements neither IInline nor IMarkup, so it cannot sit in a
/// paragraph's or a label's node array. Its source is shown as escaped code and is not typeset.
/// </summary>
internal class KaTeX : MarkdownNode
{
    public KaTeX()
    {
        MarkdownType = "KATEX";
    }

    [JsonPropertyName("value")]
    public required string Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<div class=\"katex\"><code>{WebUtility.HtmlEncode(Value)}</code></div>";
}

internal class InlineKaTeX : MarkdownNode, IMarkup, IInline
{
    public InlineKaTeX()
    {
        MarkdownType = "INLINE_KATEX";
    }

    [JsonPropertyName("value")]
    public required string Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<code class=\"katex\">{WebUtility.HtmlEncode(Value)}</code>";
}

internal class UserMention : MarkdownNode, IMarkup, IInline
{
    public UserMention()
    {
        MarkdownType = "MENTION_USER";
    }

    /// <summary>
    /// The user name, or "all" and "here".
    /// </summary>
    [JsonPropertyName("value")]
    public required Plain Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<span class=\"mention\">@{WebUtility.HtmlEncode(Value.Value)}</span>";
}

internal class ChannelMention : MarkdownNode, IMarkup, IInline
{
    public ChannelMention()
    {
        MarkdownType = "MENTION_CHANNEL";
    }

    [JsonPropertyName("value")]
    public required Plain Value { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account) =>
        $"<span class=\"mention\">#{WebUtility.HtmlEncode(Value.Value)}</span>";
}

/// <summary>
/// A point in time written as &lt;t:seconds:format&gt;, shown in the reader's local time.
/// </summary>
internal class Timestamp : MarkdownNode, IMarkup, IInline
{
    public Timestamp()
    {
        MarkdownType = "TIMESTAMP";
    }

    [JsonPropertyName("value")]
    public required TimestampValue Value { get; set; }

    [JsonPropertyName("fallback")]
    public Plain? Fallback { get; set; }

    public override string ToString(ChatMessage message, IIMAccount account)
    {
        // The seconds must parse as a culture-independent integer. If they don't, the fallback
        // node is rendered instead, and with no fallback the raw timestamp text is encoded, so
        // "abc" yields abc.
        if (!long.TryParse(Value.Timestamp, NumberStyles.Integer, CultureInfo.InvariantCulture, out var seconds))
            return Fallback?.ToString(message, account) ?? WebUtility.HtmlEncode(Value.Timestamp);

        // Unix seconds are converted to the local time of the machine running this code, so 0
        // becomes the Unix epoch shifted by the local offset.
        var time = DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        // The letters t, T, d and D use the current culture's short and long time and date
        // patterns, and F pairs the long date with the short time. A null format, or any other
        // letter such as R, gives the short date followed by the short time.
        var text = Value.Format switch
        {
            "t" => time.ToShortTimeString(),
            "T" => time.ToLongTimeString(),
            "d" => time.ToShortDateString(),
            "D" => time.ToLongDateString(),
            "F" => time.ToLongDateString() + " " + time.ToShortTimeString(),
            _ => time.ToShortDateString() + " " + time.ToShortTimeString()
        };

        return $"<time>{WebUtility.HtmlEncode(text)}</time>";
    }

    public class TimestampValue
    {
        [JsonPropertyName("timestamp")]
        public required string Timestamp { get; set; }

        [JsonPropertyName("format")]
        public string? Format { get; set; }
    }
}
