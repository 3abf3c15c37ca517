using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// Converts a small markdown subset to HTML in place, line by line, encoding raw text so it
    /// cannot inject markup.
    /// </summary>
    public class MarkdownParser
    {
        /// <summary>
        /// Parses a markdown string and converts it to HTML
        /// </summary>
        /// <param name="markdown">Markdown input</param>
        public void Parse(StringBuilder markdown)
        {
            // Only CRLF separates lines, and blank lines are dropped, so paragraph breaks vanish
            // and a lone LF stays inside one line.
            var lines = markdown.ToString().Split(["\r\n"], StringSplitOptions.RemoveEmptyEntries);
            var result = new StringBuilder();
            var inCodeBlock = false; // Init code block switch
            var inBulletList = false;  // Init bullet list switch

            // Parse every single line in markdown
            foreach (string line in lines)
            {
                // Process the line
                bool isBulletListLine = IsBulletList(line);
                // Opening or closing the list is checked before the line is handled, so a non-list
                // line always closes an open list first.
                if (isBulletListLine && !inBulletList)
                {
                    // List started
                    result.Append("<ul>");
                    inBulletList = true;
                }
                else if (!isBulletListLine && inBulletList)
                {
                    // List has ended
                    result.Append("</ul>");
                    inBulletList = false;
                }
                if (isBulletListLine)
                {
                    // The current line is a list item
                    result.Append("<li>");
                    // Skips the two-character "- " or "* " marker that IsBulletList guarantees.
                    result.Append(ParseLine(line.Substring(2)));
                    result.Append("</li>");
                }
                else if (line.StartsWith("```")) // This is code block (```) and need to switch mode
                {
                    // A fence line toggles the mode; an unclosed fence leaves the blockquote open
                    // at the end.
                    inCodeBlock = !inCodeBlock;  // Switch code mode
                    result.Append(inCodeBlock ? "<blockquote>" : "</blockquote>");    // Add blockquote or end blockquote
                }
                else if (inCodeBlock)
                {
                    // Code lines are only encoded, never parsed, so markup inside fences stays
                    // literal.
                    result.AppendLine(HtmlEncode(line));     // Add code line
                }
                else
                {
                    result.AppendLine(ParseLine(line));   // Parse and add regular line
                }
            }

            // Close list if still open at the end
            if (inBulletList)
            {
                result.Append("</ul>");
            }

            // Remove trailing new line
            if (EndsWith(result, Environment.NewLine))
            {
                // Drops the single newline left by the last AppendLine; list and fence lines use
                // Append and add none.
                result.Remove(result.Length - Environment.NewLine.Length, Environment.NewLine.Length);
            }

            // Write result back to markdown
            markdown.Clear();
            markdown.Append(result.ToString());
        }

        /// <summary>
        /// Encodes the five characters that matter in text and double-quoted attributes; all others
        /// pass through.
        /// </summary>
        private static void AppendHtmlEncoded(StringBuilder sb, char c)
        {
            switch (c)
            {
                case '<': sb.Append("&lt;"); break;
                case '>': sb.Append("&gt;"); break;
                case '&': sb.Append("&amp;"); break;
                case '"': sb.Append("&quot;"); break;
                case '\'': sb.Append("&#39;"); break;
                default: sb.Append(c); break;
            }
        }

        private static string HtmlEncode(string text)
        {
            var sb = new StringBuilder(text.Length);
            foreach (var c in text)
                AppendHtmlEncoded(sb, c);
            return sb.ToString();
        }

        /// <summary>
        /// Compares from the end without building a string, e.g. "ab\r\n" ends with "\r\n" by
        /// checking the last two chars.
        /// </summary>
        private static bool EndsWith(StringBuilder sb, string text)
        {
            if (text.Length > sb.Length) return false;

            for (int i = text.Length; i > 0; i--)
                if (text[text.Length - i] != sb[sb.Length - i])
                    return false;

            return true;
        }

        /// <summary>
        /// Matched by exact run length, so "****" matches nothing and is written as plain stars.
        /// </summary>
        private static readonly List<InlineMarkup> InlineMarkups = [
            // Italic markups (one star)
            new InlineMarkup(Char: '*', Count: 1, HtmlTag: "i", HtmlTags: ["i"], AllowNesting: true),
            // Bold markups (two stars)
            new InlineMarkup(Char: '*', Count: 2, HtmlTag: "b", HtmlTags: ["b"], AllowNesting: true),
            // Bold italic markups (three stars)
            new InlineMarkup(Char: '*', Count: 3, HtmlTag: "bi", HtmlTags: ["b", "i"], AllowNesting: true),
            // Strike-through markups
            new InlineMarkup(Char: '~', Count: 2, HtmlTag: "strike", HtmlTags: ["strike"], AllowNesting: true),
            // Code markups
            new InlineMarkup(Char: '`', Count: 1, HtmlTag: "code", HtmlTags: ["code"], AllowNesting: false),
            new InlineMarkup(Char: '`', Count: 2, HtmlTag: "code", HtmlTags: ["code"], AllowNesting: false)
        ];

        private static bool IsBulletList(string line)
        {
            // A bullet list starts with "- " or "* " at the start of the line.
            return line.StartsWith("- ") || line.StartsWith("* ");
        }

        /// <summary>
        /// Headings need a space after the hashes; "#Title" is treated as ordinary text.
        /// </summary>
        private string ParseLine(string line)
        {
            // Check for header tags starting with ######, #####, #### etc.
            if (line.StartsWith("###### "))
                return "<h6>" + ParseInlineFormatting(line.Substring(7)) + "</h6>";
            else if (line.StartsWith("##### "))
                return "<h5>" + ParseInlineFormatting(line.Substring(6)) + "</h5>";
            else if (line.StartsWith("#### "))
                return "<h4>" + ParseInlineFormatting(line.Substring(5)) + "</h4>";
            else if (line.StartsWith("### "))
                return "<h3>" + ParseInlineFormatting(line.Substring(4)) + "</h3>";
            else if (line.StartsWith("## "))
                return "<h2>" + ParseInlineFormatting(line.Substring(3)) + "</h2>";
            else if (line.StartsWith("# "))
                return "<h1>" + ParseInlineFormatting(line.Substring(2)) + "</h1>";
            else
                return ParseInlineFormatting(line); // Regular content formatting
        }

        /// <summary>
        /// Parses and convert inline markups from markdown to HTML
        /// </summary>
        /// <param name="text">Text to parse</param>
        /// <returns>Parsed text</returns>
        private string ParseInlineFormatting(string text)
        {
            StringBuilder result = new StringBuilder();
            // Tracks open inline markups so they close in reverse order, and any left open are
            // closed at line end.
            Stack<InlineMarkup> markupStack = new Stack<InlineMarkup>();

            // Horizontal rule
            if (text == "***" || text == "---")
            {
                return "<hr>";
            }

            for (int i = 0; i < text.Length; i++)
            {
                // Escaping markups
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    // The backslash is dropped and the next character is written literally,
                    // skipping markup detection.
                    AppendHtmlEncoded(result, text[++i]);
                    continue;
                }

                // Known markups
                int count = GetCharCount(text, i);
                // The run length picks the markup, e.g. "**" gives bold and "***" bold italic.
                InlineMarkup? markup = InlineMarkups.FirstOrDefault(m => m.Char == text[i] && m.Count == count);
                InlineMarkup? lastStackMarkup = null;
                if (markupStack.Count > 0)
                {
                    lastStackMarkup = markupStack.Peek();
                }

                // Inside a markup that does not allow nesting
                if (markup != lastStackMarkup && lastStackMarkup?.AllowNesting == false)
                {
                    // Append as is
                    AppendHtmlEncoded(result, text[i]);
                }
                else if (markup != null)
                {
                    // Closing matches on HtmlTag, not the whole record, so "``" can close a "`"
                    // code span.
                    if (lastStackMarkup?.HtmlTag == markup.HtmlTag)
                    {
                        // End of block
                        foreach (var tag in markup.HtmlTags.Reverse())
                        {
                            result.Append($"</{tag}>");
                        }
                        markupStack.Pop();
                    }
                    else
                    {
                        // Start of block
                        foreach (var tag in markup.HtmlTags)
                        {
                            // Not checked against deeper stack entries, so "*a **b* c**" nests
                            // tags out of order.
                            result.Append($"<{tag}>");
                        }

                        // Add to stack
                        markupStack.Push(markup);
                    }

                    // Corrects index for subsequent iteration
                    i += count - 1;
                }
                else
                {
                    // Link formatting
                    if (text[i] == '[' && (lastStackMarkup?.AllowNesting ?? true))
                    {
                        // The first ']' after '[' ends the text, and '(' must follow it directly,
                        // as in "[x](y)".
                        var endContentIndex = text.IndexOf(']', i);
                        var startUriIndex = endContentIndex >= 0 ? text.IndexOf('(', endContentIndex) : -1;
                        var endUriIndex = startUriIndex >= 0 ? text.IndexOf(')', startUriIndex) : -1;
                        if (endContentIndex > i && startUriIndex == endContentIndex + 1 && endUriIndex > startUriIndex)
                        {
                            var content = text.Substring(i + 1, endContentIndex - i - 1);
                            var uri = text.Substring(startUriIndex + 1, endUriIndex - startUriIndex - 1);
                            // An empty target becomes "#", which is not absolute, so it is written
                            // out as literal text.
                            if (uri.IsNullOrEmpty()) uri = "#";
                            if (uri.StartsWith("www.", StringComparison.OrdinalIgnoreCase)) uri = "http://" + uri;
                            if (!Uri.TryCreate(uri, UriKind.Absolute, out var parsedUri)
                                || !(parsedUri.Scheme.Equals(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                                    || parsedUri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                                    || parsedUri.Scheme.Equals(Uri.UriSchemeMailto, StringComparison.OrdinalIgnoreCase)))
                            {
                                // This isn't a valid or (http) link, and should be appended as is
                                result.Append(HtmlEncode(text.Substring(i, endUriIndex - i + 1)));
                            }
                            else
                            {
                                // Create the link
                                result.Append($"<a href=\"{HtmlEncode(uri)}\">{HtmlEncode(content)}</a>");
                            }

                            // The loop increment moves past the closing ')'.
                            i = endUriIndex;
                            continue;
                        }

                        // Append '['
                        result.Append(text[i]);
                        continue;
                    }

                    // Append regular character
                    AppendHtmlEncoded(result, text[i]);
                }
            }

            // End tags remaining on stack
            while (markupStack.Count > 0)
            {
                foreach (var tag in markupStack.Pop().HtmlTags.Reverse())
                {
                    result.Append($"</{tag}>");
                }
            }

            // Return the parsed string
            return result.ToString();
        }

        /// <summary>
        /// Counts the run of identical characters at index, e.g. "**x" at 0 gives 2; out of range
        /// gives 0.
        /// </summary>
        private int GetCharCount(string text, int index)
        {
            if (index < 0 || index >= text.Length)
                return 0; // Index is out of range

            char currentChar = text[index];
            int count = 1; // Start at one because current char

            for (int i = index + 1; i < text.Length; i++)
            {
                if (text[i] != currentChar)
                    break; // Stop if next char doesn't match current

                count++;
            }

            return count;
        }

        private record InlineMarkup(char Char, int Count, string HtmlTag, string[] HtmlTags, bool AllowNesting);
    }
}
