/*
 * Converts chat-message bodies between Matrix's HTML and the conversation page's HTML, and turns
 * plain text into Matrix HTML with auto-linked URLs. Each public method reads its input as a
 * stream of HTML nodes with SgmlReader and routes each node through a chain of Append helpers into
 * one StringBuilder. Per-call state objects carry link, list and mention context between nodes.
 * The two directions mirror each other: strong/em/del map to b/i/strike, blockquote maps to a div
 * with the block class, and matrix.to user links map to mentionuser anchors. When link previews
 * are enabled, each collected link is fetched and a preview block is appended after the body.
 */
using System.Web;
using System.Text;
using System.Xml;
using RenriVel.Utils.Text;
using Sgml;
using System.Collections.Specialized;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// Converts chat-message bodies between Matrix HTML and the conversation page's HTML.
/// </summary>
internal class MessageBodyFormatter(string userId, bool createLinkPreviews)
{
    /// <summary>
    /// User mentions in Matrix HTML are anchors whose href is this prefix followed by a URL-escaped
    /// ID starting with '@'. Both directions build or test against it, so changing it breaks the
    /// mention round trip.
    /// </summary>
    private const string MentionPrefix = "https://matrix.to/#/";
    /// <summary>
    /// Used both to emit the page's quote div and to recognise it again in IsBlockElement, so the
    /// two directions stay symmetric.
    /// </summary>
    private const string BlockClassName = "block";
    /// <summary>
    /// Compared ordinally and case-sensitively against the start of a page href; the scheme written
    /// in TryAppendMentionLink begins with it, so RewriteMentionHref recognises those anchors.
    /// </summary>
    private const string MentionUserPrefix = "mentionuser";
    /// <summary>
    /// Page tag to Matrix tag, used only on the page-to-Matrix path. The reverse mapping is
    /// hard-coded in TryAppendInlineTag, so the two must be edited together.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> InlineTagMappings =
        new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["b"] = "strong",
            ["i"] = "em",
            ["strike"] = "del",
            ["code"] = "code"
        };

    #region Matrix → HTML (conversationPage)
    /// <summary>
    /// One state object and one link list are shared across all nodes of this call. Previews are
    /// appended only after the whole body has been read, so they always follow the message text.
    /// </summary>
    public string FromMatrixHtml(string html)
    {
        StringBuilder sb = StringBuilderCache.Acquire(html.Length);

        using (SgmlReader reader = new())
        {
            using (StringReader sr = new(html))
            {
                reader.InputStream = sr;
                reader.DocType = "HTML";

                MatrixHtmlFormattingState state = new();
                List<string> links = [];

                while (reader.Read())
                {
                    AppendMatrixHtmlNode(reader, sb, links, state);
                }

                // Fetches are synchronous and run in list order; a URL that appears twice is
                // fetched twice.
                if (createLinkPreviews)
                {
                    AppendLinkPreviews(sb, links);
                }

                return StringBuilderCache.GetStringAndRelease(sb);
            }
        }
    }

    /// <summary>
    /// The order of checks matters: br, the inline tags, blockquote and a are matched by name
    /// before the generic Element/EndElement branches, so those names never reach list handling or
    /// flush the pending CloseTag. Other elements such as p or span emit nothing themselves, but
    /// their text still passes through.
    /// </summary>
    private void AppendMatrixHtmlNode(SgmlReader reader, StringBuilder sb, List<string> links, MatrixHtmlFormattingState state)
    {
        if (reader.Name == "br")
        {
            sb.Append("<br>");
        }
        else if (TryAppendInlineTag(reader, sb)) { }
        else if (reader.Name == "blockquote")
        {
            AppendBlockquoteTag(sb, reader.NodeType);
        }
        else if (reader.Name == "a")
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                // While inside an anchor, text is only encoded and not scanned for URLs. This
                // prevents nested anchors and keeps the same URL from being collected twice.
                state.InsideLink = true;
            }
            else if (reader.NodeType == XmlNodeType.EndElement)
            {
                state.InsideLink = false;
            }
            AppendMatrixLink(reader, sb, links);
        }
        else if (reader.NodeType == XmlNodeType.Element)
        {
            AppendMatrixListElement(reader, sb, state);
        }
        else if (reader.NodeType == XmlNodeType.EndElement)
        {
            AppendMatrixEndElement(reader, sb, state);
        }
        else if (reader.NodeType is XmlNodeType.Text or XmlNodeType.Whitespace)
        {
            if (state.InsideLink)
            {
                sb.Append(HttpUtility.HtmlEncode(reader.Value));
            }
            else
            {
                AppendWithLinks(sb, reader.Value, links);
            }
        }
    }

    private static bool TryAppendInlineTag(SgmlReader reader, StringBuilder sb)
    {
        if (reader.Name == "strong")
        {
            AppendTag("b", sb, reader.NodeType);
            return true;
        }
        if (reader.Name == "em")
        {
            AppendTag("i", sb, reader.NodeType);
            return true;
        }
        if (reader.Name == "del")
        {
            AppendTag("strike", sb, reader.NodeType);
            return true;
        }
        if (reader.Name == "code")
        {
            AppendTag("code", sb, reader.NodeType);
            return true;
        }

        return false;
    }

    private static void AppendBlockquoteTag(StringBuilder sb, XmlNodeType nodeType)
    {
        if (nodeType == XmlNodeType.Element)
        {
            sb.Append($"<div class=\"{BlockClassName}\">");
        }
        else if (nodeType == XmlNodeType.EndElement)
        {
            sb.Append("</div>");
        }
    }

    private void AppendMatrixLink(SgmlReader reader, StringBuilder sb, List<string> links)
    {
        if (reader.NodeType == XmlNodeType.EndElement)
        {
            sb.Append("</a>");
            return;
        }

        if (reader.NodeType != XmlNodeType.Element)
        {
            return;
        }

        // A missing href becomes empty, so the anchor is still written with an empty href and that
        // empty string is added to the preview list.
        string href = reader.GetAttribute("href") ?? string.Empty;
        if (TryAppendMentionLink(sb, href))
        {
            return;
        }

        sb.Append($"<a href=\"{HttpUtility.HtmlAttributeEncode(href)}\">");
        links.Add(href);
    }

    private bool TryAppendMentionLink(StringBuilder sb, string href)
    {
        if (!href.StartsWith(MentionPrefix, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        string unescapedHref = HttpUtility.UrlDecode(href[MentionPrefix.Length..]);
        if (!unescapedHref.StartsWith("@", StringComparison.Ordinal))
        {
            sb.Append($"<a href=\"{HttpUtility.HtmlAttributeEncode(href)}\">");
            return true;
        }

        string contactClass = unescapedHref == userId ? "mention_me" : "mention";
        string encodedContact = HttpUtility.HtmlAttributeEncode(unescapedHref);
        // The same encoded ID goes into both the contactId query and the contact attribute;
        // RewriteMentionHref later reads contactId back.
        sb.Append($"<a class=\"em-mention {contactClass}\" href=\"mentionuser://matrix.org?contactId={encodedContact}\" contact=\"{encodedContact}\">");
        return true;
    }

    /// <summary>
    /// ol sets a numbered format and ul a fixed dash. li writes the prefix and increments Counter
    /// even for the dash format, where string.Format ignores the argument. An li outside any list
    /// gets an empty prefix. Setting CloseTag makes the next unhandled end element emit a line
    /// break.
    /// </summary>
    private static void AppendMatrixListElement(SgmlReader reader, StringBuilder sb, MatrixHtmlFormattingState state)
    {
        if (reader.Name == "ol")
        {
            state.ListItemPrefixFormat = "{0}. ";
        }
        else if (reader.Name == "ul")
        {
            state.ListItemPrefixFormat = "- ";
        }
        else if (reader.Name == "li")
        {
            sb.Append(string.Format(state.ListItemPrefixFormat, state.Counter++));
            state.CloseTag = "\r\n";
        }
    }

    /// <summary>
    /// Every end tag that reaches this method flushes the pending CloseTag once. For example, a
    /// &lt;/p&gt; inside an li ends the item's line, and the following &lt;/li&gt; then adds
    /// nothing. Closing ol or ul clears the prefix and restarts Counter at 1.
    /// </summary>
    private static void AppendMatrixEndElement(SgmlReader reader, StringBuilder sb, MatrixHtmlFormattingState state)
    {
        sb.Append(state.CloseTag);
        state.CloseTag = string.Empty;

        if (reader.Name is "ol" or "ul")
        {
            state.ListItemPrefixFormat = string.Empty;
            state.Counter = 1;
        }
    }

    private static void AppendLinkPreviews(StringBuilder sb, IEnumerable<string> links)
    {
        foreach (string href in links)
        {
            AppendFormattedLink(sb, href);
        }
    }

    /// <summary>
    /// Each call creates its own HttpClient, blocks on Send and parses the response as HTML. Any
    /// exception, from an invalid URI, the network or parsing, is caught and discarded, so a
    /// failing link simply contributes no preview.
    /// </summary>
    private static void AppendFormattedLink(StringBuilder sb, string href)
    {
        try
        {
            using HttpClient httpClient = new();
            using HttpRequestMessage request = new(HttpMethod.Get, href);

            using HttpResponseMessage response = httpClient.Send(request);
            using Stream stream = response.Content.ReadAsStream();

            using SgmlReader reader = new();
            using StreamReader sr = new(stream);
            reader.InputStream = sr;
            reader.DocType = "HTML";

            LinkPreview? preview = ReadLinkPreview(reader);
            if (preview is not null)
            {
                AppendLinkPreview(sb, href, preview);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Reads the entire document. og:title overwrites the title whenever it appears, while
    /// &lt;title&gt; is used only if no title is set yet. HasData ignores ImagePreviewUrl, so a
    /// page offering only og:image yields null.
    /// </summary>
    private static LinkPreview? ReadLinkPreview(SgmlReader reader)
    {
        LinkPreview preview = new();

        while (reader.Read())
        {
            if (reader.Name == "meta" && reader.NodeType == XmlNodeType.Element)
            {
                ApplyMetadata(preview, reader.GetAttribute("property"), reader.GetAttribute("content"));
            }
            else if (reader.Name == "title" && reader.NodeType == XmlNodeType.Element)
            {
                preview.Title ??= reader.ReadInnerXml();
            }
            else if (reader.Name == "link" && reader.NodeType == XmlNodeType.Element && reader.GetAttribute("rel") == "icon")
            {
                // Only a rel value exactly equal to "icon" matches. The first such link wins.
                preview.IconUrl ??= reader.GetAttribute("href");
            }
        }

        return preview.HasData ? preview : null;
    }

    /// <summary>
    /// Open Graph values overwrite earlier values. A plain description meta fills Description only
    /// when og:description has not already set it. Tags missing either attribute are ignored.
    /// </summary>
    private static void ApplyMetadata(LinkPreview preview, string? propertyValue, string? content)
    {
        if (propertyValue == null || content == null)
        {
            return;
        }

        if (propertyValue == "og:title")
        {
            preview.Title = content;
        }
        else if (propertyValue == "og:description")
        {
            preview.Description = content;
        }
        else if (propertyValue == "og:image")
        {
            preview.ImagePreviewUrl = content;
        }
        else if (propertyValue == "description")
        {
            preview.Description ??= content;
        }
    }

    /// <summary>
    /// Output order is icon, linked title, description, then large image, each on its own line and
    /// wrapped in the same block div the page uses for quotes. Empty or null fields are skipped.
    /// </summary>
    private static void AppendLinkPreview(StringBuilder sb, string href, LinkPreview preview)
    {
        sb.AppendLine("<div class=\"block\">");

        if (!preview.IconUrl.IsNullOrEmpty())
        {
            sb.AppendLine($"<img src=\"{HttpUtility.HtmlAttributeEncode(preview.IconUrl)}\" class=\"image_small\">");
        }

        if (!preview.Title.IsNullOrEmpty())
        {
            sb.AppendLine($"<a href=\"{HttpUtility.HtmlAttributeEncode(href)}\">{HttpUtility.HtmlEncode(preview.Title)}</a>");
        }

        if (!preview.Description.IsNullOrEmpty())
        {
            sb.AppendLine($"<p>{HttpUtility.HtmlEncode(preview.Description)}</p>");
        }

        if (!preview.ImagePreviewUrl.IsNullOrEmpty())
        {
            sb.AppendLine($"<img src=\"{HttpUtility.HtmlAttributeEncode(preview.ImagePreviewUrl)}\">");
        }

        sb.AppendLine("</div>");
    }

    private sealed class LinkPreview
    {
        public string? Title { get; set; }
        public string? Description { get; set; }
        public string? IconUrl { get; set; }
        public string? ImagePreviewUrl { get; set; }

        public bool HasData => Title != null || Description != null || IconUrl != null;
    }

    /// <summary>
    /// Created fresh per FromMatrixHtml call. Counter starts at 1 so the first ordered item reads
    /// "1. ".
    /// </summary>
    private sealed class MatrixHtmlFormattingState
    {
        public bool InsideLink { get; set; }
        public string CloseTag { get; set; } = string.Empty;
        public string ListItemPrefixFormat { get; set; } = string.Empty;
        public int Counter { get; set; } = 1;
    }
    #endregion

    #region conversationPage → Matrix
    /// <summary>
    /// Builds the Matrix body for a plain-text message: HTML-escapes the text and, when it
    /// contains http(s) URLs, wraps each of them in an anchor and returns it as HTML.
    /// </summary>
    public string FromPlainText(string text, out bool isHtml)
    {
        // Fast path: if there is no http(s) scheme anywhere, the text is only escaped, isHtml is
        // false and no previews are fetched.
        if (FindUrlStart(text, 0) < 0)
        {
            isHtml = false;
            return RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(text) ?? string.Empty;
        }

        isHtml = true;

        StringBuilder sb = StringBuilderCache.Acquire(text.Length);
        // When previews are disabled, the list is null and AppendWithLinks skips collecting.
        List<string>? links = createLinkPreviews ? [] : null;

        AppendWithLinks(sb, text, links);

        if (links is not null)
        {
            AppendLinkPreviews(sb, links);
        }

        return StringBuilderCache.GetStringAndRelease(sb);
    }

    private static void AppendWithLinks(StringBuilder sb, string text, List<string>? links)
    {
        int lastIndex = 0;
        while (lastIndex < text.Length)
        {
            int urlStart = FindUrlStart(text, lastIndex);
            if (urlStart < 0)
            {
                sb.Append(RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(text[lastIndex..]));
                break;
            }

            if (urlStart > lastIndex)
            {
                sb.Append(RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(text[lastIndex..urlStart]));
            }

            int urlEnd = FindUrlEnd(text, urlStart);
            string urlText = text[urlStart..urlEnd];

            // Keep trailing punctuation outside the anchor (e.g. ending a sentence).
            string href = urlText.TrimEnd('.', ',', '!', '?', ';', ':');
            string punctuation = urlText[href.Length..];

            sb.Append($"<a href=\"{HttpUtility.HtmlAttributeEncode(href)}\">{HttpUtility.HtmlEncode(href)}</a>");
            links?.Add(href);

            if (punctuation.Length > 0)
            {
                sb.Append(RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(punctuation));
            }

            lastIndex = urlEnd;
        }
    }

    private static int FindUrlStart(string text, int fromIndex)
    {
        int searchIndex = fromIndex;
        while (searchIndex < text.Length)
        {
            int httpIndex = text.IndexOf("http", searchIndex, StringComparison.OrdinalIgnoreCase);
            if (httpIndex < 0)
            {
                return -1;
            }

            // The length guard keeps string.Compare from reading past the end when "http" sits
            // near the end of the text.
            if (httpIndex + 8 <= text.Length && string.Compare(text, httpIndex, "https://", 0, 8, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return httpIndex;
            }

            if (httpIndex + 7 <= text.Length && string.Compare(text, httpIndex, "http://", 0, 7, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return httpIndex;
            }

            searchIndex = httpIndex + 1;
        }

        return -1;
    }

    /// <summary>
    /// A URL runs until whitespace, a quote, an angle bracket or the end of the text. Parentheses
    /// and other punctuation stay inside it, apart from the trailing characters that
    /// AppendWithLinks trims.
    /// </summary>
    private static int FindUrlEnd(string text, int urlStart)
    {
        int urlEnd = urlStart;
        while (urlEnd < text.Length && !IsUrlTerminator(text[urlEnd]))
        {
            urlEnd++;
        }

        return urlEnd;
    }

    private static bool IsUrlTerminator(char c)
    {
        return c is ' ' or '\t' or '\r' or '\n' or '"' or '\'' or '<' or '>';
    }
    #endregion

    #region conversationPage HTML DOM → Matrix
    /// <summary>
    /// isHtml reports whether any formatting element, anchor or image was seen. If not, the result
    /// is just encoded text and line breaks. mentions holds each rewritten contact ID in order,
    /// duplicates included.
    /// </summary>
    public string ToMatrixHtml(string html, out bool isHtml, out List<string> mentions)
    {
        StringBuilder sb = StringBuilderCache.Acquire(html.Length);

        using (SgmlReader reader = new())
        {
            using (StringReader sr = new(html))
            {
                reader.InputStream = sr;
                reader.DocType = "HTML";

                DomHtmlFormattingState state = new();

                while (reader.Read())
                {
                    AppendDomNode(reader, sb, state);
                }

                isHtml = state.IsHtml;
                mentions = state.Mentions;
                return StringBuilderCache.GetStringAndRelease(sb);
            }
        }
    }

    private static void AppendDomNode(SgmlReader reader, StringBuilder sb, DomHtmlFormattingState state)
    {
        if (reader.Name == "br")
        {
            // AppendLine writes Environment.NewLine, so a br becomes a line break in the Matrix
            // body rather than a tag.
            sb.AppendLine();
        }
        else if (reader.NodeType == XmlNodeType.Element)
        {
            AppendDomStartElement(reader, sb, state);
        }
        else if (reader.NodeType == XmlNodeType.EndElement)
        {
            AppendDomEndElement(reader, sb);
        }
        else if (reader.NodeType is XmlNodeType.Text or XmlNodeType.Whitespace)
        {
            sb.Append(HttpUtility.HtmlEncode(reader.Value));
        }
    }

    /// <summary>
    /// Unmapped elements such as p or span emit nothing and leave IsHtml unchanged, though their
    /// text still passes through.
    /// </summary>
    private static void AppendDomStartElement(SgmlReader reader, StringBuilder sb, DomHtmlFormattingState state)
    {
        if (InlineTagMappings.TryGetValue(reader.Name, out string? tag))
        {
            state.IsHtml = true;
            sb.Append($"<{tag}>");
        }
        else if (IsBlockElement(reader))
        {
            state.IsHtml = true;
            sb.Append("<blockquote>");
        }
        else if (reader.Name == "a")
        {
            state.IsHtml = true;
            string href = RewriteMentionHref(reader.GetAttribute("href") ?? string.Empty, state.Mentions);
            sb.Append($"<a href=\"{HttpUtility.HtmlAttributeEncode(href)}\">");
        }
        else if (reader.Name == "img")
        {
            state.IsHtml = true;
            string src = reader.GetAttribute("src") ?? string.Empty;
            // An image becomes a complete anchor whose href and text are both its src, so no
            // matching end tag is emitted for img.
            sb.Append($"<a href=\"{HttpUtility.HtmlAttributeEncode(src)}\">{HttpUtility.HtmlEncode(src)}</a>");
        }
    }

    private static void AppendDomEndElement(SgmlReader reader, StringBuilder sb)
    {
        if (InlineTagMappings.TryGetValue(reader.Name, out string? tag))
        {
            sb.Append($"</{tag}>");
        }
        else if (IsBlockElement(reader))
        {
            sb.Append("</blockquote>");
        }
        else if (reader.Name == "a")
        {
            sb.Append("</a>");
        }
    }

    /// <summary>
    /// The class attribute must equal "block" exactly; a div with additional classes is not
    /// recognised.
    /// </summary>
    private static bool IsBlockElement(SgmlReader reader)
    {
        return reader.Name == "div" && reader.GetAttribute("class") == BlockClassName;
    }

    private static string RewriteMentionHref(string href, List<string> mentions)
    {
        if (!href.StartsWith(MentionUserPrefix, StringComparison.Ordinal))
        {
            return href;
        }

        int queryStart = href.IndexOf('?');
        // Without a '?' the query is empty, contactId is null and the href is returned unchanged.
        NameValueCollection query = HttpUtility.ParseQueryString(queryStart > 0 ? href[queryStart..] : "");
        string? contactId = query["uin"] ?? query["contactId"];
        if (contactId == null)
        {
            return href;
        }

        mentions.Add(contactId);
        return MentionPrefix + contactId;
    }
    #endregion

    /// <summary>
    /// Node types other than start and end elements are ignored, so callers can pass any node.
    /// </summary>
    private static void AppendTag(string tagName, StringBuilder sb, XmlNodeType nodeType)
    {
        if (nodeType == XmlNodeType.Element)
        {
            sb.Append($"<{tagName}>");
        }
        else if (nodeType == XmlNodeType.EndElement)
        {
            sb.Append($"</{tagName}>");
        }
    }

    /// <summary>
    /// Created fresh per ToMatrixHtml call; its Mentions list is handed directly to the caller.
    /// </summary>
    private sealed class DomHtmlFormattingState
    {
        public List<string> Mentions { get; } = [];
        public bool IsHtml { get; set; }
    }
}
