using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using RenriVel.Storage.Application.Contact;
using RenriVel.Protocols.Slack.Client;

namespace RenriVel.Protocols.Slack;

/// <summary>
/// Turns Slack's message text ("mrkdwn": &lt;@user&gt;, &lt;#channel|name&gt;, &lt;url|label&gt; references,
/// *bold*, _italic_, ~strike~, `code`, ```pre```) into the HTML the chat view shows, with mentions
/// as the same em-mention/em-channel links the other chat protocols write.
/// </summary>
class MessageTextFormatter
{
    static readonly Regex ReferenceRegex = new(@"<([^<>|]+)(?:\|([^<>]*))?>", RegexOptions.Compiled);
    static readonly Regex PreRegex = new(@"```([\s\S]*?)```", RegexOptions.Compiled);
    static readonly Regex CodeRegex = new(@"`([^`\n]+)`", RegexOptions.Compiled);
    static readonly Regex BoldRegex = new(@"(?<![\w*])\*(?!\s)([^*\n]+?)(?<!\s)\*(?![\w*])", RegexOptions.Compiled);
    static readonly Regex ItalicRegex = new(@"(?<![\w_])_(?!\s)([^_\n]+?)(?<!\s)_(?![\w_])", RegexOptions.Compiled);
    static readonly Regex StrikeRegex = new(@"(?<![\w~])~(?!\s)([^~\n]+?)(?<!\s)~(?![\w~])", RegexOptions.Compiled);
    static readonly Regex EmojiRegex = new(@":([a-z0-9_+\-']+):", RegexOptions.Compiled);
    static readonly Regex PlaceholderRegex = new("\u0001(\\d+)\u0002", RegexOptions.Compiled);

    readonly string userUin;
    readonly Func<string, ContactItem?> findContact;
    readonly SlackAccount account;

    public MessageTextFormatter(string userUin, Func<string, ContactItem?> findContact, SlackAccount account)
    {
        this.userUin = userUin;
        this.findContact = findContact;
        this.account = account;
    }

    /// <summary>
    /// True when the text (or an attachment's text) names the current user with &lt;@uin&gt;.
    /// </summary>
    public bool HasMentionMe(SlackCommunicationHistory.Message message)
    {
        if (string.IsNullOrEmpty(userUin))
            return false;

        return GetTexts(message).Any(text => ReferenceRegex.Matches(text).Cast<Match>()
            .Any(m => m.Groups[1].Value == "@" + userUin));
    }

    /// <summary>
    /// The web addresses the text links to (&lt;https://...&gt; and &lt;https://...|label&gt;).
    /// </summary>
    public List<Uri> GetInlineAttachments(string? text)
    {
        List<Uri> result = [];
        if (string.IsNullOrEmpty(text))
            return result;

        foreach (Match match in ReferenceRegex.Matches(text))
        {
            if (Uri.TryCreate(HttpUtility.HtmlDecode(match.Groups[1].Value), UriKind.Absolute, out var uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                result.Add(uri);
            }
        }
        return result;
    }

    /// <summary>
    /// The message as HTML; a message without text shows its attachments' text.
    /// </summary>
    public string FormatText(SlackCommunicationHistory.Message message)
    {
        var parts = GetTexts(message).Select(ToHtml);
        return string.Join("<br>", parts);
    }

    /// <summary>
    /// A system message ("&lt;@U1&gt; has joined the channel") as plain text, references shown by name.
    /// </summary>
    public string GetSystemMessageText(SlackCommunicationHistory.Message message)
    {
        var text = ReferenceRegex.Replace(message.text ?? string.Empty, m => GetReferenceLabel(m.Groups[1].Value, m.Groups[2].Success ? m.Groups[2].Value : null));
        return HttpUtility.HtmlDecode(text);
    }

    static IEnumerable<string> GetTexts(SlackCommunicationHistory.Message message)
    {
        if (!string.IsNullOrEmpty(message.text))
            return [message.text];

        return (message.attachments ?? [])
            .Select(a => a.text ?? a.fallback)
            .Where(t => !string.IsNullOrEmpty(t))
            .ToList()!;
    }

    string ToHtml(string text)
    {
        // Slack sends &, < and > already escaped, so the text outside references is safe HTML.
        // References and code spans become placeholders first, so formatting never reaches into them.
        List<string> pieces = [];
        string Hold(string html)
        {
            pieces.Add(html);
            return "\u0001" + (pieces.Count - 1) + "\u0002";
        }

        text = PreRegex.Replace(text, m => Hold("<pre>" + m.Groups[1].Value + "</pre>"));
        text = CodeRegex.Replace(text, m => Hold("<code>" + m.Groups[1].Value + "</code>"));
        text = ReferenceRegex.Replace(text, m => Hold(FormatReference(m.Groups[1].Value, m.Groups[2].Success ? m.Groups[2].Value : null)));

        text = BoldRegex.Replace(text, "<b>$1</b>");
        text = ItalicRegex.Replace(text, "<i>$1</i>");
        text = StrikeRegex.Replace(text, "<s>$1</s>");
        text = EmojiRegex.Replace(text, m => account.CustomEmoji.TryGetValue(m.Groups[1].Value, out var url)
            ? $"<img class=\"emoji\" src=\"{HttpUtility.HtmlAttributeEncode(url)}\" alt=\"{m.Value}\">"
            : m.Value);
        text = text.Replace("\r\n", "\n").Replace("\n", "<br>");

        return PlaceholderRegex.Replace(text, m => pieces[int.Parse(m.Groups[1].Value)]);
    }

    string FormatReference(string target, string? label)
    {
        var sb = new StringBuilder();
        if (target.StartsWith("@"))
        {
            var id = target.Substring(1);
            var mentionType = id == userUin ? "mention_me" : "mention";
            var attr = HttpUtility.HtmlAttributeEncode(id);
            sb.Append($"<a class=\"em-mention {mentionType}\" href=\"mentionuser://slack?contactId={attr}\" contact=\"{attr}\">");
            sb.Append(HttpUtility.HtmlEncode(GetReferenceLabel(target, label)));
            sb.Append("</a>");
        }
        else if (target.StartsWith("#"))
        {
            var attr = HttpUtility.HtmlAttributeEncode(target.Substring(1));
            sb.Append($"<a class=\"em-channel mention\" href=\"mentionchannel://slack?contactId={attr}\" contact=\"{attr}\">");
            sb.Append(HttpUtility.HtmlEncode(GetReferenceLabel(target, label)));
            sb.Append("</a>");
        }
        else if (target.StartsWith("!"))
        {
            sb.Append("<b>").Append(HttpUtility.HtmlEncode(GetReferenceLabel(target, label))).Append("</b>");
        }
        else
        {
            // the target came escaped like the rest of the text
            sb.Append($"<a href=\"{target}\">").Append(label ?? target).Append("</a>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// How a reference reads: @name for a user, #name for a channel, @here for a special mention,
    /// else its label or address.
    /// </summary>
    string GetReferenceLabel(string target, string? label)
    {
        if (target.StartsWith("@"))
        {
            var contact = findContact(target.Substring(1));
            return "@" + (contact?.FileAs ?? label ?? target.Substring(1));
        }
        if (target.StartsWith("#"))
        {
            var contact = findContact(target.Substring(1));
            return "#" + (label ?? contact?.FileAs ?? target.Substring(1));
        }
        if (target.StartsWith("!"))
        {
            // <!here>, <!channel>, <!everyone>, <!subteam^ID|@team>
            return label ?? "@" + target.Substring(1);
        }
        return label ?? target;
    }
}
