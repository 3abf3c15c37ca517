/*
 * Converts between plain text and HTML: it escapes text for HTML bodies and attributes, writes
 * plain text to an XmlWriter with link and e-mail anchors, wraps plain text in a minimal HTML
 * page, and reduces HTML to plain text. The HTML-to-text path parses with HtmlAgilityPack, or
 * pulls from an XmlReader, and feeds each element start, text run and element end to a
 * PlainTextBuilder. PlainTextOptions choose how link targets appear, whether output is a single
 * line, and a length cap. The builder holds spaces and line breaks as pending state and writes
 * them only when the next visible character arrives, so leading and trailing white space and
 * repeated breaks collapse. Text escaping reuses the attribute escaping table and adds line-break
 * handling on top.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using HtmlAgilityPack;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;

namespace RenriVel.HtmlConversion
{
    /// <summary>
    /// HTML escaping, HTML to plain text and plain text to HTML conversions, and the link and
    /// address detection expressions shared by the nested filters.
    /// </summary>
    public static class HtmlConversion
    {
        /// <summary>
        /// Text at or above this length is not run through the detection expressions.
        /// </summary>
        public const int RegularExpressionTextLimit = 65536;

        private const string EmailPattern = @"[A-Za-z0-9!#$%&'*+/=?^_`{|}~\-]+(?:\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~\-]+)*@(?:[A-Za-z0-9](?:[A-Za-z0-9\-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}";

        /// <summary>
        /// Links in plain text: scheme URLs and bare "www." and "ftp." host names.
        /// </summary>
        public static readonly Regex LinkDetectionRegex = new Regex(
            @"(?<![\w@.])(?:(?:https?|ftp|file)://|www\.|ftp\.)[^\s<>""]*[^\s<>"".,;:!?'()\[\]{}]",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);

        /// <summary>
        /// E-mail addresses anywhere in the text.
        /// </summary>
        public static readonly Regex EmailOnlyWithoutStartAndEndRegex = new Regex(
            EmailPattern, RegexOptions.CultureInvariant | RegexOptions.Compiled);

        /// <summary>
        /// The whole text is one e-mail address (surrounding white space allowed).
        /// </summary>
        public static readonly Regex EmailOnlyDetectionRegularExpression = new Regex(
            @"^\s*" + EmailPattern + @"\s*$", RegexOptions.CultureInvariant | RegexOptions.Compiled);

        #region Escaping

        /// <summary>
        /// Escapes plain text for HTML; line breaks become &lt;br&gt;. Null gives null.
        /// </summary>
        public static string HtmlEscape(this string text)
        {
            // Null passes through as null rather than becoming an empty string.
            if (text == null)
                return null;
            // The extra capacity is only a size hint for the entities; the builder grows as
            // needed.
            var sb = new StringBuilder(text.Length + 16);
            AppendAsHtmlEscapedString(sb, text.AsSpan());
            return sb.ToString();
        }

        /// <summary>
        /// Appends plain text escaped for HTML; line breaks become &lt;br&gt;. Returns the builder.
        /// </summary>
        public static StringBuilder AppendAsHtmlEscapedString(StringBuilder builder, ReadOnlySpan<char> text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // In a CRLF pair the '\r' is skipped, so the following '\n' alone yields one <br>.
                // For example "a\r\nb" gives "a<br>b", while "a\r\rb" gives two <br> because each
                // lone '\r' counts.
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    continue;
                // EscapeText returns null for characters that need no entity, and those are
                // appended unchanged.
                string escaped = EscapeText(c);
                if (escaped != null)
                    builder.Append(escaped);
                else
                    builder.Append(c);
            }
            return builder;
        }

        /// <summary>
        /// Writes plain text escaped for HTML; line breaks become &lt;br&gt;.
        /// </summary>
        public static void WriteAsHtmlEscapedString(TextWriter writer, ReadOnlySpan<char> text)
        {
            // Follows the same rules as AppendAsHtmlEscapedString, but streams to the writer
            // instead of building a string.
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // Skips the '\r' of a CRLF pair so the pair writes a single <br>.
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    continue;
                string escaped = EscapeText(c);
                if (escaped != null)
                    writer.Write(escaped);
                else
                    writer.Write(c);
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted HTML attribute. Null gives null.
        /// </summary>
        public static string HtmlAttributeValueEscape(string value)
        {
            if (value == null)
                return null;
            var sb = new StringBuilder(value.Length + 16);
            // Attribute escaping leaves line breaks as they are; only the five markup characters
            // are replaced.
            foreach (char c in value)
            {
                string escaped = EscapeAttribute(c);
                if (escaped != null)
                    sb.Append(escaped);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes a value escaped for use inside a quoted HTML attribute.
        /// </summary>
        public static void WriteAsEscapedHtmlAttributeValue(TextWriter writer, ReadOnlySpan<char> value)
        {
            foreach (char c in value)
            {
                string escaped = EscapeAttribute(c);
                if (escaped != null)
                    writer.Write(escaped);
                else
                    writer.Write(c);
            }
        }

        /// <inheritdoc cref="WriteAsEscapedHtmlAttributeValue(TextWriter, ReadOnlySpan{char})"/>
        public static void WriteAsEscapedHtmlAttributeValue(TextWriter writer, string value)
        {
            // A null string gives an empty span, so nothing is written.
            WriteAsEscapedHtmlAttributeValue(writer, value.AsSpan());
        }

        /// <summary>
        /// Decodes the character references of HTML text (the markup itself stays).
        /// </summary>
        public static string HtmlUnescape(string html)
        {
            // WebUtility.HtmlDecode turns named and numeric references into characters; tags are
            // left as literal text.
            return html == null ? null : WebUtility.HtmlDecode(html);
        }

        private static string EscapeText(char c)
        {
            // Each '\r' or '\n' maps to its own <br>; the CRLF merging is done by the callers'
            // loops.
            switch (c)
            {
                case '\r':
                case '\n':
                    return "<br>";
                default:
                    return EscapeAttribute(c);
            }
        }

        private static string EscapeAttribute(char c)
        {
            // Both quote characters are escaped, so the result fits inside single- or
            // double-quoted attributes as well as element text.
            switch (c)
            {
                case '&': return "&amp;";
                case '<': return "&lt;";
                case '>': return "&gt;";
                case '"': return "&quot;";
                case '\'': return "&#39;";
                default: return null;
            }
        }

        #endregion

        #region Plain text to HTML

        /// <summary>
        /// Writes plain text to <paramref name="writer"/>, turning links and e-mail addresses
        /// into a elements.
        /// </summary>
        public static void MakeHtmlLinksInText(XmlWriter writer, string text)
        {
            // Links first, then e-mail addresses in the text between them (the order of
            // NestedFilter.HtmlLinksNestedFilter and EmailsNestedFilter).
            MatchCollection links = text.Length < RegularExpressionTextLimit ? LinkDetectionRegex.Matches(text) : null;
            // Index into text just past the last link written.
            int position = 0;
            // Null means the text is at or over RegularExpressionTextLimit. The whole text then
            // goes to WriteTextWithEmailLinks, which skips detection for the same length and
            // writes it as plain text.
            if (links != null)
            {
                foreach (Match match in links)
                {
                    // Only the text between links is searched for addresses, so a link's own text
                    // is never split into a mailto anchor. The link expression's lookbehind on
                    // word characters, '@' and '.' keeps the host part of an address from being
                    // taken as a link.
                    WriteTextWithEmailLinks(writer, text.Substring(position, match.Index - position));
                    string url = match.Value;
                    if (!url.Contains("://"))
                        url = (url.StartsWith("ftp", StringComparison.InvariantCultureIgnoreCase) ? "ftp://" : "http://") + url;
                    // The XmlWriter escapes the attribute value and the element text itself.
                    writer.WriteStartElement("a");
                    writer.WriteAttributeString("href", url);
                    writer.WriteString(match.Value);
                    writer.WriteEndElement();
                    position = match.Index + match.Length;
                }
            }
            // Writes the remainder after the last link, or the whole text when there were no
            // links.
            WriteTextWithEmailLinks(writer, text.Substring(position));
        }

        private static void WriteTextWithEmailLinks(XmlWriter writer, string text)
        {
            // Applies the same length limit as in MakeHtmlLinksInText; longer text is written
            // without address detection.
            MatchCollection addresses = text.Length < RegularExpressionTextLimit ? EmailOnlyWithoutStartAndEndRegex.Matches(text) : null;
            int position = 0;
            if (addresses != null)
            {
                foreach (Match match in addresses)
                {
                    writer.WriteString(text.Substring(position, match.Index - position));
                    writer.WriteStartElement("a");
                    // The href is the matched address with a mailto: prefix; the visible text is
                    // the bare address.
                    writer.WriteAttributeString("href", "mailto:" + match.Value);
                    writer.WriteString(match.Value);
                    writer.WriteEndElement();
                    position = match.Index + match.Length;
                }
            }
            writer.WriteString(text.Substring(position));
        }

        /// <summary>
        /// Turns an HTML document into a plain-looking HTML document: its plain text, escaped,
        /// under the given style sheets.
        /// </summary>
        public static string MakePlainHtml(string html, (string Id, string CssText)[] css = null)
        {
            // MakePlainText keeps link targets inline as " <target>". Escaping in WrapPlainHtml
            // then shows those angle brackets as text.
            return WrapPlainHtml(MakePlainText(html), css);
        }

        /// <inheritdoc cref="MakePlainHtml(string, ValueTuple{string, string}[])"/>
        public static string MakePlainHtml(Stream html, (string Id, string CssText)[] css = null)
        {
            var document = new HtmlDocument();
            // The encoding is detected from a byte order mark if one is present. There is no empty
            // check here, so an empty stream yields a page with an empty body.
            document.Load(html, true);
            return WrapPlainHtml(Convert(document.DocumentNode, new PlainTextOptions()), css);
        }

        /// <summary>
        /// The plain text of an HTML fragment, escaped again as an HTML fragment.
        /// </summary>
        public static string MakePlainHtmlFragment(string html)
        {
            // The line breaks produced by the conversion become <br> in the escaped fragment.
            return HtmlEscape(MakePlainText(html));
        }

        private static string WrapPlainHtml(string plainText, (string Id, string CssText)[] css)
        {
            var sb = new StringBuilder(plainText.Length + 256);
            // The head is fixed and declares UTF-8; style elements are added inside it.
            sb.Append("<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\">");
            if (css != null)
            {
                foreach (var (id, cssText) in css)
                {
                    sb.Append("<style");
                    // The id attribute is written only for a non-empty id and is
                    // attribute-escaped. The CSS text itself is inserted unescaped.
                    if (!string.IsNullOrEmpty(id))
                        sb.Append(" id=\"").Append(HtmlAttributeValueEscape(id)).Append('"');
                    sb.Append('>').Append(cssText).Append("</style>");
                }
            }
            sb.Append("</head><body>");
            // The body is the escaped plain text, with each line break turned into <br>.
            AppendAsHtmlEscapedString(sb, plainText.AsSpan());
            sb.Append("</body></html>");
            return sb.ToString();
        }

        #endregion

        #region HTML to plain text

        /// <summary>
        /// The plain text of HTML. With <paramref name="copyLinksToEnd"/> link targets are listed
        /// after the text and referred to by number; otherwise they follow the link text.
        /// </summary>
        public static string MakePlainText(this string html, bool copyLinksToEnd = false)
        {
            // Null or empty input returns an empty string without parsing.
            if (string.IsNullOrEmpty(html))
                return string.Empty;
            return Convert(Parse(html), new PlainTextOptions { CopyLinksToEnd = copyLinksToEnd });
        }

        /// <inheritdoc cref="MakePlainText(string, bool)"/>
        public static string MakePlainText(TextReader reader, bool copyLinksToEnd = false)
        {
            // This overload has no empty check; an empty reader converts to an empty string
            // through the walk.
            var document = new HtmlDocument();
            document.Load(reader);
            return Convert(document.DocumentNode, new PlainTextOptions { CopyLinksToEnd = copyLinksToEnd });
        }

        /// <summary>
        /// The plain text of HTML with link targets left out (only the link text stays).
        /// </summary>
        public static string MakePlainTextWithoutLinks(this string html)
        {
            if (string.IsNullOrEmpty(html))
                return string.Empty;
            // StripHtmlLinks keeps the anchor text but drops every target.
            return Convert(Parse(html), new PlainTextOptions { StripHtmlLinks = true });
        }

        /// <summary>
        /// The plain text of the HTML that <paramref name="reader"/> reads, without the content
        /// of blockquote elements.
        /// </summary>
        public static string MakePlainTextNoBlockquote(XmlReader reader, bool copyLinksToEnd)
        {
            // SkipBlockquote adds blockquote to the skipped elements, so quoted content never
            // reaches the builder.
            var builder = new PlainTextBuilder(new PlainTextOptions { CopyLinksToEnd = copyLinksToEnd, SkipBlockquote = true });
            // This is a pull loop. Read is called here and at the end of each pass, except after
            // Skip, which advances the reader itself.
            bool read = reader.Read();
            // Stops reading once the builder reaches MaxLength.
            while (read && !builder.IsFull)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string name = reader.LocalName.ToLowerInvariant();
                        if (builder.IsSkipped(name))
                        {
                            // Skip moves past the element and its whole subtree, so the loop
                            // continues without another Read.
                            reader.Skip();
                            continue;
                        }
                        // An empty element such as <br/> produces no EndElement node. End is
                        // called at once so anchors, block breaks and pre depth stay balanced.
                        bool isEmpty = reader.IsEmptyElement;
                        builder.Start(name, reader.GetAttribute("href"), reader.GetAttribute("alt"));
                        if (isEmpty)
                            builder.End(name);
                        break;
                    case XmlNodeType.EndElement:
                        builder.End(reader.LocalName.ToLowerInvariant());
                        break;
                    // XmlReader has already decoded entities in these values, so no DeEntitize
                    // step is needed here, unlike Walk.
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        builder.Text(reader.Value);
                        break;
                }
                read = reader.Read();
            }
            return builder.ToString();
        }

        /// <summary>
        /// The plain text of HTML.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="copyLinksToEnd">List link targets after the text instead of after each link.</param>
        /// <param name="makeSingleLine">Join all lines into one.</param>
        /// <param name="stripHtmlLinks">Leave link targets out.</param>
        public static string MakePlainTextFromHtml(string html, bool copyLinksToEnd = true, bool makeSingleLine = false, bool stripHtmlLinks = false)
        {
            if (string.IsNullOrEmpty(html))
                return string.Empty;
            // CopyLinksToEnd defaults to true in this overload but to false in MakePlainText.
            return Convert(Parse(html), new PlainTextOptions { CopyLinksToEnd = copyLinksToEnd, MakeSingleLine = makeSingleLine, StripHtmlLinks = stripHtmlLinks });
        }

        /// <summary>
        /// The plain text of the HTML that <paramref name="reader"/> reads, at most
        /// <paramref name="maxLength"/> characters long.
        /// </summary>
        public static string MakePlainTextFromHtml(TextReader reader, int maxLength)
        {
            var document = new HtmlDocument();
            document.Load(reader);
            // MaxLength lets the walk stop early once the text is long enough.
            return Convert(document.DocumentNode, new PlainTextOptions { MaxLength = maxLength });
        }

        /// <summary>
        /// The plain text of HTML given in pieces, at most <paramref name="maxLength"/>
        /// characters long.
        /// </summary>
        public static string MakePlainTextFromHtml(IEnumerable<ReadOnlyMemory<char>> html, int maxLength, bool copyLinksToEnd, bool makeSingleLine, bool stripHtmlLinks)
        {
            var sb = new StringBuilder();
            // The pieces are joined into one string before parsing, so a tag split across pieces
            // still parses as one tag.
            foreach (var piece in html)
                sb.Append(piece.Span);
            // When every piece is empty, the result is an empty string without parsing.
            if (sb.Length == 0)
                return string.Empty;
            return Convert(Parse(sb.ToString()), new PlainTextOptions
            {
                MaxLength = maxLength,
                CopyLinksToEnd = copyLinksToEnd,
                MakeSingleLine = makeSingleLine,
                StripHtmlLinks = stripHtmlLinks
            });
        }

        private static HtmlNode Parse(string html)
        {
            var document = new HtmlDocument();
            // LoadHtml parses tolerantly; malformed markup still gives a node tree.
            document.LoadHtml(html);
            return document.DocumentNode;
        }

        private static string Convert(HtmlNode root, PlainTextOptions options)
        {
            var builder = new PlainTextBuilder(options);
            Walk(root, builder);
            return builder.ToString();
        }

        private static void Walk(HtmlNode node, PlainTextBuilder builder)
        {
            // Depth-first recursion in document order; comment nodes and other node types match no
            // case and are ignored.
            foreach (HtmlNode child in node.ChildNodes)
            {
                // Fullness is checked before each child. After an early return, the parent still
                // calls End for its own element.
                if (builder.IsFull)
                    return;
                switch (child.NodeType)
                {
                    case HtmlNodeType.Text:
                        // HtmlAgilityPack keeps entities raw in text nodes, so they are decoded
                        // here before white-space handling.
                        builder.Text(HtmlEntity.DeEntitize(((HtmlTextNode)child).Text));
                        break;
                    case HtmlNodeType.Element:
                        string name = child.Name.ToLowerInvariant();
                        // A skipped element gets neither Start nor End, and its children are not
                        // visited.
                        if (builder.IsSkipped(name))
                            break;
                        // Missing attributes come through as null, which Start and End treat as
                        // having no target or alt text.
                        builder.Start(name, child.GetAttributeValue("href", null), child.GetAttributeValue("alt", null));
                        Walk(child, builder);
                        builder.End(name);
                        break;
                    case HtmlNodeType.Document:
                        // Document nodes are walked through without Start or End calls.
                        Walk(child, builder);
                        break;
                }
            }
        }

        private sealed class PlainTextOptions
        {
            public bool CopyLinksToEnd;
            public bool MakeSingleLine;
            public bool StripHtmlLinks;
            public bool SkipBlockquote;
            /// <summary>
            /// int.MaxValue means no practical length limit.
            /// </summary>
            public int MaxLength = int.MaxValue;
        }

        /// <summary>
        /// Collects plain text from a walk over HTML elements: collapses white space outside pre,
        /// breaks lines at block elements and br, and adds link targets.
        /// </summary>
        private sealed class PlainTextBuilder
        {
            /// <summary>
            /// Neither these elements nor their content appear in the output.
            /// </summary>
            private static readonly HashSet<string> skippedElements = new HashSet<string>
            {
                "head", "script", "style", "title", "meta", "link", "noscript", "template", "object", "iframe"
            };

            /// <summary>
            /// Each of these elements forces at least one line break before and after its content.
            /// </summary>
            private static readonly HashSet<string> blockElements = new HashSet<string>
            {
                "div", "li", "ul", "ol", "dl", "dt", "dd", "tr", "table", "tbody", "thead", "tfoot", "caption",
                "blockquote", "pre", "hr", "section", "article", "header", "footer", "nav", "aside", "address",
                "form", "fieldset", "figure", "figcaption", "main", "center", "body", "html"
            };

            /// <summary>
            /// Paragraphs and headings force two line breaks, which leaves a blank line around
            /// them.
            /// </summary>
            private static readonly HashSet<string> paragraphElements = new HashSet<string>
            {
                "p", "h1", "h2", "h3", "h4", "h5", "h6"
            };

            private readonly PlainTextOptions options;
            private readonly StringBuilder sb = new StringBuilder();
            private readonly List<string> links = new List<string>();
            /// <summary>
            /// Open anchors, each with its href and the buffer length at its start, so End can read
            /// back the link text. Nested anchors pop in LIFO order.
            /// </summary>
            private readonly Stack<(string Href, int Start)> anchors = new Stack<(string, int)>();
            /// <summary>
            /// Line breaks still owed before the next visible character. Break raises the count to
            /// a minimum, and br adds one to it.
            /// </summary>
            private int pendingLineBreaks;
            /// <summary>
            /// Set by white space outside pre. At most one space is written, and only if a visible
            /// character follows.
            /// </summary>
            private bool pendingSpace;
            /// <summary>
            /// Nesting count of open pre elements; while it is above zero, white space is kept as
            /// written.
            /// </summary>
            private int preDepth;
            /// <summary>
            /// Tracks whether the current table row already has a cell, so a space separates cells
            /// but none comes before the first.
            /// </summary>
            private bool cellStarted;

            public PlainTextBuilder(PlainTextOptions options)
            {
                this.options = options;
            }

            /// <summary>
            /// The check runs only between nodes, so the buffer can overrun MaxLength; ToString
            /// cuts it back.
            /// </summary>
            public bool IsFull => sb.Length >= options.MaxLength;

            public bool IsSkipped(string name) => skippedElements.Contains(name) || (options.SkipBlockquote && name == "blockquote");

            public void Start(string name, string href, string alt)
            {
                if (name == "br")
                {
                    // br adds to the pending count, unlike Break, which only raises it. For
                    // example, "</p><br>b" leaves three breaks before "b".
                    pendingLineBreaks++;
                    pendingSpace = false;
                }
                else if (paragraphElements.Contains(name))
                    Break(2);
                else if (blockElements.Contains(name))
                {
                    // Raises pending breaks to at least one and drops any pending space.
                    Break(1);
                    if (name == "pre")
                        preDepth++;
                    else if (name == "tr")
                        cellStarted = false;
                }
                else if (name == "td" || name == "th")
                {
                    // For "<tr><td>a</td><td>b</td></tr>", the second cell sets a pending space,
                    // giving "a b".
                    if (cellStarted)
                        pendingSpace = true;
                    cellStarted = true;
                }
                else if (name == "img")
                {
                    // Alt text goes through Text, so its white space collapses like any other
                    // text.
                    if (!string.IsNullOrEmpty(alt))
                        Text(alt);
                }
                else if (name == "a")
                {
                    // Writes a pending space before the start index is recorded, so the space is
                    // not counted as link text. Pending line breaks stay pending; they land inside
                    // the span, and the Trim in End removes them from the compared text.
                    FlushSpace();
                    anchors.Push((href, sb.Length));
                }
            }

            public void End(string name)
            {
                if (paragraphElements.Contains(name))
                    Break(2);
                else if (blockElements.Contains(name))
                {
                    // Ends a block with at least one pending break. The preDepth guard ignores an
                    // unmatched </pre>.
                    Break(1);
                    if (name == "pre" && preDepth > 0)
                        preDepth--;
                }
                else if (name == "a" && anchors.Count > 0)
                {
                    // An </a> with no open anchor is ignored by the condition above.
                    var (href, start) = anchors.Pop();
                    // The link text is already in the buffer; only the target is left out.
                    if (options.StripHtmlLinks || string.IsNullOrWhiteSpace(href))
                        return;
                    // The href is trimmed and entity-decoded before it is compared or written.
                    href = WebUtility.HtmlDecode(href.Trim());
                    // Fragment and javascript: targets are not written.
                    if (href.StartsWith("#", StringComparison.Ordinal) || href.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
                        return;
                    // Reads back the text written since the anchor started, trimmed for
                    // comparison.
                    string linkText = sb.ToString(start, sb.Length - start).Trim();
                    string target = href.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? href.Substring(7) : href;
                    // When the text already shows the target, as with a mailto link whose text is
                    // the address or a link whose text is its own URL, nothing is added.
                    if (string.Equals(linkText, target, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(linkText, href, StringComparison.OrdinalIgnoreCase))
                        return;
                    if (options.CopyLinksToEnd)
                    {
                        links.Add(href);
                        // The reference is appended after the link text, as in "site[1]", with a
                        // pending space written first if there is one. Numbers follow the order in
                        // which anchors close.
                        Append("[" + links.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]");
                    }
                    else
                    {
                        Append(linkText.Length == 0 ? href : " <" + href + ">");
                    }
                }
            }

            public void Text(string text)
            {
                if (string.IsNullOrEmpty(text))
                    return;
                if (preDepth > 0)
                {
                    // Inside pre, CRLF and lone CR become '\n'. Each newline becomes a pending
                    // break, so leading newlines on an empty buffer are dropped by Flush.
                    string normalized = text.Replace("\r\n", "\n").Replace('\r', '\n');
                    foreach (char c in normalized)
                    {
                        if (c == '\n')
                            pendingLineBreaks++;
                        else
                        {
                            Flush();
                            sb.Append(c);
                        }
                    }
                    return;
                }
                foreach (char c in text)
                {
                    // Outside pre, any run of white space becomes one pending space. The no-break
                    // space is kept as a visible character.
                    if (char.IsWhiteSpace(c) && c != '\u00A0')
                        pendingSpace = true;
                    else
                    {
                        Flush();
                        sb.Append(c);
                    }
                }
            }

            private void Append(string text)
            {
                Flush();
                sb.Append(text);
            }

            /// <summary>
            /// Break takes the larger count, so "&lt;/div&gt;&lt;div&gt;" yields one break and
            /// "&lt;/p&gt;&lt;div&gt;" yields two.
            /// </summary>
            private void Break(int lineBreaks)
            {
                if (pendingLineBreaks < lineBreaks)
                    pendingLineBreaks = lineBreaks;
                pendingSpace = false;
            }

            private void FlushSpace()
            {
                // Writes only a pending space; pending line breaks stay for the next Flush.
                if (pendingSpace && pendingLineBreaks == 0)
                    Flush();
            }

            private void Flush()
            {
                // Pending line breaks take precedence over a pending space, and both are cleared.
                if (pendingLineBreaks > 0)
                {
                    // Nothing is written while the buffer is empty, so leading breaks and spaces
                    // vanish.
                    if (sb.Length > 0)
                    {
                        for (int i = 0; i < pendingLineBreaks; i++)
                            sb.Append(options.MakeSingleLine ? " " : Environment.NewLine);
                    }
                    pendingLineBreaks = 0;
                }
                else if (pendingSpace && sb.Length > 0)
                {
                    sb.Append(' ');
                }
                pendingSpace = false;
            }

            public override string ToString()
            {
                // The numbered link list is added only when the text has not reached MaxLength.
                if (links.Count > 0 && !IsFull)
                {
                    string separator = options.MakeSingleLine ? " " : Environment.NewLine;
                    if (sb.Length > 0)
                        sb.Append(separator).Append(options.MakeSingleLine ? string.Empty : separator);
                    for (int i = 0; i < links.Count; i++)
                    {
                        if (i > 0)
                            sb.Append(separator);
                        sb.Append('[').Append(i + 1).Append("] ").Append(links[i]);
                    }
                }
                string result = sb.ToString();
                if (options.MakeSingleLine)
                    result = Regex.Replace(result, @" {2,}", " ");
                if (result.Length > options.MaxLength)
                    result = result.Substring(0, options.MaxLength);
                return result;
            }
        }

        #endregion
    }
}
