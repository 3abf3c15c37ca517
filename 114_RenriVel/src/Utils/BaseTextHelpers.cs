/*
 * Provides the shared text helpers of the mail client: turning bare URLs in HTML into links, size
 * and time-span wording, reply and forward subject prefixes, reply and forward header blocks, HTML
 * structure walking, small string helpers and the anti-phishing link check. For header blocks,
 * GetReplyOrForwardStyleHtml dispatches to GetReplyStyleHtml or GetForwardStyleHtml. Those ask
 * GetReplyStyle or GetForwardStyle for a template holding placeholders such as {from} and {date}.
 * HTML templates then go through HtmlRewriter and HtmlFilterStream, and plain ones through
 * convertHeaderStyleToHtml, which uses MailAddressToHtml for addresses. FlattenHtmlStructure
 * re-reads markup in step with an HtmlStructure tree, one tree node per element, and leaves out
 * the tags of nodes marked AllowBypass while still writing their contents.
 */
using RenriVel.Filters;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Streams;
using RenriVel.UI.Mail;
using RenriVel.Utils.Text;
using Sgml;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace RenriVel.Utils
{
public static partial class BaseTextHelpers
{
    #region Constants
    /// <summary>
    /// Template for the Html header style and the fallback for CustomHtml when no custom template
    /// is stored. Its header and content elements are empty here; the reply and forward paths pass
    /// this markup to HeaderStyleHtmlRewriterHandler together with the message fields.
    /// </summary>
    private const string DefaultHtmlHeaderStyle = @"<hr style=""display:inline-block;width:98%"" tabindex=""-1"" />
<div id=""divRplyFwdMsg"" >
  <div>
    <b class=""em-from-header"" />
    <span class=""em-from-content unwrap"" />
  </div>
  <div>
    <b class=""em-date-header"" />
    <span class=""em-date-content unwrap"" />
  </div>
  <div>
    <b class=""em-to-header"" />
    <span class=""em-to-content unwrap"" />
  </div>
  <div>
    <b class=""em-cc-header"" />
    <span class=""em-cc-content unwrap"" />
  </div>
  <div>
    <b class=""em-subject-header"" />
    <span class=""em-subject-content unwrap"" />
  </div>
</div>";
    #endregion
    #region Properties
    /// <summary>
    /// The regex to match line endings used in text or html documents.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "L10N Compatible")]
    public static System.Text.RegularExpressions.Regex LineEndingDetectionRegex { get; } = new System.Text.RegularExpressions.Regex("(\\r\\n|\\r|\\n)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
    #endregion
    #region Methods
    #region Public Methods (22) 

    /// <summary>
    /// Converts links to html in Plain text & HTML
    /// </summary>
    public static string DetectAndReplaceLinks(string html)
    {
        // Null, empty and whitespace-only input all return an empty string, so whitespace-only
        // text is not kept.
        if (string.IsNullOrWhiteSpace(html))
        {
            return string.Empty;
        }
        // The input is read as an HTML fragment, so plain text or partial markup does not need a
        // surrounding document.
        using var reader = new SgmlNoCdataStyleReader {
            IgnoreUnclosedLastElement = true,
            InputStream = new StringReader(html),
            DocType = "HTML",
            Fragment = true
        };
        StringBuilder sb = new StringBuilder();
        using (var strWriter = new StringWriter(sb))
        using (var writer = XmlWriter.Create(strWriter, new XmlWriterSettings { CheckCharacters = false, ConformanceLevel = ConformanceLevel.Fragment }))
        {
            int depth = 0;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Text && depth == 0)
                {
                    HtmlConversion.HtmlConversion.MakeHtmlLinksInText(writer, reader.Value ?? string.Empty);
                }
                else
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("a", StringComparison.OrdinalIgnoreCase))
                    {
                        depth++;
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("a", StringComparison.OrdinalIgnoreCase))
                    {
                        depth--;
                    }
                    // Every node other than top-level text, including the anchor tags themselves,
                    // is copied node by node, so markup outside the linkified text reaches the
                    // output.
                    HtmlUtils.WriteShallowNode(reader, writer, allowHtmlProcessing: false);
                }
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Whether <paramref name="url"/> is the link the anti-phishing warning was raised for
    /// (<paramref name="warningUrl"/>); both are compared in their normalized form.
    /// </summary>
    public static bool IsAntiphishingWarningTarget(string warningUrl, string url)
    {
        // A missing value on either side never matches, even when both are empty.
        if (string.IsNullOrEmpty(warningUrl) || string.IsNullOrEmpty(url))
            return false;

        if (Uri.TryCreate(warningUrl, UriKind.Absolute, out Uri warningUri) && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            return string.Equals(warningUri.AbsoluteUri, uri.AbsoluteUri, StringComparison.Ordinal);

        // When either value cannot be parsed as absolute, only an exact ordinal match counts.
        return string.Equals(warningUrl, url, StringComparison.Ordinal);
    }

    /// <summary>
    /// The text shown for a link under the pointer: its normalized address (so the real host shows),
    /// or the link as given when it is no absolute address.
    /// </summary>
    public static string GetLinkDisplayText(string url)
        => Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.AbsoluteUri : url;

    /// <summary>
    /// Same as the two-argument form with the unit suffix appended.
    /// </summary>
    public static string SizeToString(long size)
    {
        return SizeToString(size, true);
    }

    /// <summary>
    /// Gets a string representing the specified size
    /// </summary>
    public static string SizeToString(long size, bool withUnit)
    {
        // Negative sizes are treated as zero and print as "0 B".
        size = Math.Max(size, 0);
        int kb = (int)(size / 1024);
        float mb = size / (1024f * 1024f);
        float gb = size / (1024f * 1024f * 1024f);
        string unitKB = withUnit ? " kB" : string.Empty;
        string unitMB = withUnit ? " MB" : string.Empty;
        string unitGB = withUnit ? " GB" : string.Empty;
        // Units are tried from largest to smallest, so the first one reaching 1 wins. For example,
        // 1,610,612,736 bytes gives gb = 1.5 and the text "1.5 GB", with separators from the
        // current culture.
        if (gb >= 1f)
        {
            return string.Format("{0:n1}", gb) + unitGB;
        }
        // 1,048,575 bytes gives mb of about 0.999999, which fails this test, so the kB branch
        // prints "1,024 kB".
        if (mb >= 1f)
        {
            return string.Format("{0:n1}", mb) + unitMB;
        }
        if (kb > 0)
        {
            // Adding 512 before dividing by 1024 rounds to the nearest kB: 1536 bytes gives (1536
            // + 512) / 1024 = 2 kB. Sizes under 1024 bytes have kb = 0 and fall through to bytes.
            return string.Format("{0:n0}", ((size + 512) / 1024)) + unitKB;
        }
        return string.Format("{0:n0}", size) + (withUnit ? " B" : string.Empty);
    }

    /// <summary>
    /// Writes at most ordersOfMagnitude units, starting with the largest non-zero one and joining
    /// them with the localized "and". For example, 2 h 30 min 10 s with 2 orders gives "2 Hours and
    /// 30 Minutes". A zero span with at least one order gives "0 Seconds", and an order count of 0
    /// gives an empty string.
    /// </summary>
    public static string SpanToString(TimeSpan span, int ordersOfMagnitude)
    {
        StringBuilder str = new StringBuilder();
        if (span.Days >= 1 && ordersOfMagnitude > 0)
        {
            // The singular word is used only for exactly one day; the branch is only reached when
            // there is at least one.
            str.AppendFormat("{0} {1}", span.Days, span.Days > 1 ? UI_base.Days : UI_base.Day);
            ordersOfMagnitude--;
        }
        if (span.Hours >= 1 && ordersOfMagnitude > 0)
        {
            if (str.Length > 0)
            {
                str.AppendFormat(" {0} ", Resources.Utils.And);
            }
            str.AppendFormat("{0} {1}", span.Hours, span.Hours > 1 ? UI_base.Hours : UI_base.Hour);
            ordersOfMagnitude--;
        }
        else if (str.Length > 0)
        {
            return str.ToString();
        }
        if (span.Minutes >= 1 && ordersOfMagnitude > 0)
        {
            if (str.Length > 0)
            {
                str.AppendFormat(" {0} ", Resources.Utils.And);
            }
            str.AppendFormat("{0} {1}", span.Minutes, span.Minutes > 1 ? UI_base.Minutes : UI_base.Minute);
            ordersOfMagnitude--;
        }
        else if (str.Length > 0)
        {
            return str.ToString();
        }
        // Seconds are also written when nothing else was, so a span under one second still yields
        // text, such as "0 Seconds".
        if (span.Seconds >= 1 || str.Length == 0)
        {
            if (ordersOfMagnitude > 0)
            {
                if (str.Length > 0)
                {
                    str.AppendFormat(" {0} ", Resources.Utils.And);
                }
                // Unlike the other units, seconds can be 0 here, so the plural is chosen for every
                // count except exactly 1.
                str.AppendFormat("{0} {1}", span.Seconds, span.Seconds != 1 ? UI_base.Seconds : UI_base.Second);
                ordersOfMagnitude--;
            }
        }
        return str.ToString();
    }

	/// <summary>
	/// Generates new "Reply" subject based on original one and requested reply prefix style options.
	/// </summary>
	public static string GenerateReplySubject(string originalSubject, SubjectStyle style)
	{
		return GenerateSubject(originalSubject, style, StructuredSubject.ReplyPrefixes);
	}

	/// <summary>
	/// Generates new "Forward" subject based on original one and requested forward prefix style options.
	/// </summary>
    public static string GenerateForwardSubject(string originalSubject, SubjectStyle style)
    {
        return GenerateSubject(originalSubject, style, StructuredSubject.ForwardPrefixes);
    }

    /// <summary>
    /// Generates new subject given the subject prefix rules.
    /// </summary>
    private static string GenerateSubject(string originalSubject, SubjectStyle style, string[] prefixes)
    {
        // Expanded always adds prefixes[0] in front and keeps every existing prefix. Collapsed and
        // Smart first scan past the leading prefixes and count them, which reads
        // originalSubject.Length and so needs a non-null subject.
        if (style == SubjectStyle.Expanded)
        {
            return string.Format("{0}: {1}", prefixes[0], originalSubject);
        }

        if (style == SubjectStyle.Collapsed || style == SubjectStyle.Smart)
        {
            int prefixLength = 0;
            int prefixCount = 0;

            while (prefixLength < originalSubject.Length)
            {
                // Each pass matches the longest known prefix at the current position, then
                // requires ':' or a bracketed count right after it.
                int currentPrefixLength = GetSubjectPrefixLength(originalSubject.AsSpan(prefixLength), prefixes);
                int index = prefixLength + currentPrefixLength;
                // Stops when no prefix matches, or when the prefix runs to the end of the subject.
                // A subject that is only "Re" therefore keeps its text.
                if (currentPrefixLength <= 0 || index >= originalSubject.Length)
                {
                    break;
                }

                // Plain form: with "Re" among the prefixes, "RE: Re[2]: Hello" matches "RE" at 0,
                // sees ':' at 2, moves to 3 with a count of 1, and the space skip then moves it to
                // 4.
                if (originalSubject[index] == ':')
                {
                    prefixLength = index + 1;
                    prefixCount++;
                }
                else if (originalSubject[index] == '[')
                {
                    // Bracketed form: "]:" is searched first and a lone "]" only when no "]:"
                    // follows. The amount skipped past the digits is then 2 or 1 characters.
                    int squaredPrefixLength = 2;
                    string subjectDelimiter = "]:";
                    int countIndex = originalSubject.IndexOf(subjectDelimiter, index, StringComparison.Ordinal);

                    if (countIndex == -1)
                    {
                        squaredPrefixLength = 1;
                        subjectDelimiter = "]";
                        countIndex = originalSubject.IndexOf(subjectDelimiter, index, StringComparison.Ordinal);
                    }

                    if (countIndex < 0)
                    {
                        break;
                    }

                    // Continuing the example at position 4, "Re[2]:" has '[' at 6 and "]:" at 8,
                    // so the span (7, 1) holds "2".
                    ReadOnlySpan<char> countSpan = originalSubject.AsSpan(index + 1, countIndex - index - 1);

                    // If the bracket text is not an integer, for example because the "]:" found
                    // belongs to later text, the scan stops and that prefix stays in the subject.
                    if (!int.TryParse(countSpan, out int prefixNumber))
                    {
                        break;
                    }

                    // In the example: 6 + 2 + 1 + 1 = 10, just past "]:". The count becomes 1 + 2
                    // = 3.
                    prefixLength = index + squaredPrefixLength + 1 + countSpan.Length;
                    prefixCount += prefixNumber;
                }
                else
                {
                    // A prefix followed by anything else, such as "Re" at the start of "Really",
                    // is ordinary subject text, and the scan stops.
                    break;
                }

                // Spaces after each prefix are consumed so the next prefix, or the remaining
                // subject, starts at a non-space character.
                while (prefixLength < originalSubject.Length &&
                       originalSubject[prefixLength] == ' ')
                {
                    prefixLength++;
                }
            }

            // Collapsed drops every scanned prefix and writes a single one: the example becomes
            // "Re: Hello".
            if (style == SubjectStyle.Collapsed)
            {
                return string.Format("{0}: {1}", prefixes[0], originalSubject.Substring(prefixLength));
            }

            // Smart writes the plain prefix when none was found, and otherwise the total plus one
            // in brackets: the example count of 3 gives "Re[4]: Hello".
            return string.Format("{0}: {1}", prefixCount == 0 ? prefixes[0] : string.Format("{0}[{1}]", prefixes[0], prefixCount + 1), originalSubject.Substring(prefixLength));
        }

        // Any other style leaves the subject exactly as given.
        return originalSubject;
    }

	/// <summary>
    /// Returns length of the subject's prefix, or 0 if subject has no known prefix.
    /// </summary>
	private static int GetSubjectPrefixLength(ReadOnlySpan<char> subject, string[] prefixes)
	{
		// Keeps the longest prefix that matches, whatever its position in the array. With both
		// "Fw" and "Fwd" listed, a subject starting "Fwd:" yields 3, which leaves the ':' check at
		// the right character.
		int prefixLength = 0;
		foreach (var prefix in prefixes)
		{
			if (prefix.Length > prefixLength && subject.StartsWith(prefix.AsSpan(), StringComparison.OrdinalIgnoreCase))
			{
				prefixLength = prefix.Length;
			}
		}
		return prefixLength;
	}

	/// <summary>
	/// Fixed sample texts for showing each style in settings; they are not built from the prefix
	/// arrays.
	/// </summary>
	public static string GetReplyStyleExample(this SubjectStyle style)
    {
        switch (style)
        {
            case SubjectStyle.Collapsed:
                return "Re:";
            case SubjectStyle.Expanded:
                return "Re: Re: Re:";
            // Smart and any unlisted style share the bracketed example.
            default:
                return "Re[3]:";
        }
    }

    /// <summary>
    /// Forward counterpart of GetReplyStyleExample, with the same mapping of styles to samples.
    /// </summary>
    public static string GetForwardStyleExample(this SubjectStyle style)
    {
        switch (style)
        {
            case SubjectStyle.Collapsed:
                return "Fw:";
            case SubjectStyle.Expanded:
                return "Fw: Fw: Fw:";
            default:
                return "Fw[3]:";
        }
    }

    /// <summary>
    /// Gets reply or forward text style as html.
    /// </summary>
    public static void GetReplyOrForwardStyleHtml(StringBuilder builder,
                                                  ResponseType replyOrForward,
                                                  MessageFormatType format,
                                                  MailAddress from,
                                                  MailAddressCollection to,
                                                  MailAddressCollection cc,
                                                  string subject,
                                                  DateTime date,
                                                  Func<DateTime,string,CultureInfo,string> toSafeString,
                                                  Settings.Settings settings)
    {
        // Any value other than Reply or Forward is rejected with an ArgumentException instead of
        // producing no header.
        switch (replyOrForward)
        {
            case ResponseType.Reply:
                GetReplyStyleHtml(builder, format, from, to, cc, subject, date, toSafeString, settings);
                break;

            case ResponseType.Forward:
                GetForwardStyleHtml(builder, format, from, to, cc, subject, date, toSafeString, settings);
                break;

            default:
                throw new ArgumentException("unknown reply or forward type", nameof(replyOrForward));
        }
    }

    /// <summary>
    /// Gets reply based on options.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "MA0158:Use System.Threading.Lock", Justification = "<Pending>")]
    public static void GetReplyStyleHtml(StringBuilder builder,
                                         MessageFormatType format,
                                         MailAddress from,
                                         MailAddressCollection to,
                                         MailAddressCollection cc,
                                         string subject,
                                         DateTime date,
                                         Func<DateTime, string, CultureInfo, string> toSafeString, 
                                         Settings.Settings settings)
    {
        // The Cc line is wanted only when the message has Cc recipients, so cc must be non-null.
        string replyStyle =
            GetReplyStyle(settings.ReplyHeaderStyleOptions, cc.Count > 0, settings);
        // The two HTML styles are filled by the HTML rewriter. Every other style is plain text
        // with placeholders and is converted line by line below.
        if (settings.ReplyHeaderStyleOptions == HeaderStyle.Html ||
            settings.ReplyHeaderStyleOptions == HeaderStyle.CustomHtml)
        {
            using (var memoryStream = new ScatteredMemoryStream())
            {
                using (var writerStream = new StreamWriter(memoryStream))
                {
                    // The template is wrapped in a div with spellcheck off and given to the
                    // rewriter as three memory pieces, so no combined string is built.
                    HtmlRewriter rewriter = new HtmlRewriter(new StringMemoriesReader(new[] { "<div spellcheck=\"false\">".AsMemory(),
					                                                                         replyStyle.AsMemory(),
                                                                                             "</div>".AsMemory() }), writerStream);
                    // The handler gets the message fields that are filled into the template while
                    // it is rewritten.
                    HeaderStyleHtmlRewriterHandler handler = new HeaderStyleHtmlRewriterHandler(from, to, cc, subject, date, toSafeString);
                    rewriter.Rewrite(new IHtmlRewriterHandler[] { handler });
                    // Flushing before rewinding makes the rewritten markup available in the memory
                    // stream for reading back.
                    rewriter.Flush();

                    // Writing left the stream at its end; rewinding lets the filter read the
                    // output from the start.
                    memoryStream.Position = 0;

                    // The rewritten markup is read back through HtmlFilterStream with
                    // FakeHtmlElement off, which the forward path does not set.
                    using (HtmlFilterStream filter = new HtmlFilterStream(memoryStream) { FakeHtmlElement = false })
                    using (StreamReader reader = new StreamReader(filter))
                    {
                        // The filtered text is appended to the caller's builder; nothing is
                        // returned.
                        builder.AppendReaderContent(reader);
                    }
                }
            }
        }
        else
        {
            // Plain-text styles, including Short and custom plain templates, go through
            // convertHeaderStyleToHtml.
            convertHeaderStyleToHtml(builder, format, replyStyle, from, to, cc, subject, date, toSafeString);
        }
    }

    /// <summary>
    /// Gets reply style body.
    /// </summary>
    public static string GetReplyStyle(HeaderStyle style, bool includeCc, Settings.Settings settings)
	{
        // Only picks a template; placeholders such as {from} stay in it for the caller to fill.
        switch (style)
        {
			case HeaderStyle.Short:
				// "{date}" and "{from}" are passed as literal arguments, so the formatted resource
				// still holds them as placeholders.
				return string.Format(Resources.Utils.ReplyForwardShortHeaderFormat, "{date}", "{from}");
			case HeaderStyle.CustomPlain:
				// If no custom plain template is stored, the break falls through to the standard
				// template built below.
				if (settings.TryGetReplyHeaderCustomStyle(out string style1))
				{
					// The custom template's Cc line is stripped when there are no Cc recipients. A
					// null template becomes an empty string.
					if (!includeCc && !string.IsNullOrEmpty(style1))
					{
						return tryRemoveCcLine(style1);
					}
					return style1 ?? string.Empty;
				}
				break;
            case HeaderStyle.Html:
                return DefaultHtmlHeaderStyle;
            case HeaderStyle.CustomHtml:
				// A custom HTML template is returned as stored, with no Cc removal; the default
				// markup is used when none is stored.
				if (settings.TryGetReplyHeaderCustomHtmlStyle(out string styleHtml1))
				{
					return styleHtml1;
				}
				return DefaultHtmlHeaderStyle;
		}
		// The Cc line, with its own CRLF, is placed just before the Date line and only when Cc
		// recipients exist.
		string ccIncludeStr = includeCc ? $"{UI_base.Cc} {{cc}}\r\n" : string.Empty;
		// The doubled braces survive string.Format as single ones, so the result keeps "{from}",
		// "{to}", "{date}" and "{subject}" as placeholders under the localized labels.
		const string originalMessageTemplate = "------ {0} ------\r\n{1} {{from}}\r\n{2} {{to}}\r\n{3}{4} {{date}}\r\n{5} {{subject}}";
        return string.Format(originalMessageTemplate,
            UI_base.OriginalMessage,
            UI_base.From,
            UI_base.To,
            ccIncludeStr,
            UI_base.Date,
            UI_base.Subject);
    }

    /// <summary>
    /// Gets forward text style as html.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "MA0158:Use System.Threading.Lock", Justification = "<Pending>")]
    public static void GetForwardStyleHtml(StringBuilder builder,
                                           MessageFormatType format,
                                           MailAddress from,
                                           MailAddressCollection to,
                                           MailAddressCollection cc,
                                           string subject,
                                           DateTime date,
                                           Func<DateTime,string,CultureInfo,string> toSafeString,
                                           Settings.Settings settings)
    {
        // Same flow as the reply path, but it reads the forward header settings.
        string forwardStyle =
            GetForwardStyle(settings.ForwardHeaderStyleOptions, cc.Count > 0, settings);
        if (settings.ForwardHeaderStyleOptions == HeaderStyle.Html ||
            settings.ForwardHeaderStyleOptions == HeaderStyle.CustomHtml)
        {
            using (var memoryStream = new ScatteredMemoryStream())
            {
                using (var writerStream = new StreamWriter(memoryStream))
                {
                    HtmlRewriter rewriter = new HtmlRewriter(new StringMemoriesReader(new[] { "<div spellcheck=\"false\">".AsMemory(),
					                                                                         forwardStyle.AsMemory(), 
                                                                                             "</div>".AsMemory() }), writerStream);
                    HeaderStyleHtmlRewriterHandler handler = new HeaderStyleHtmlRewriterHandler(from, to, cc, subject, date, toSafeString);
                    rewriter.Rewrite(new IHtmlRewriterHandler[] { handler });
                    rewriter.Flush();

                    memoryStream.Position = 0;

                    // Here the filter keeps its default FakeHtmlElement setting.
                    using (HtmlFilterStream filter = new HtmlFilterStream(memoryStream))
                    using (StreamReader reader = new StreamReader(filter))
                    {
                        builder.AppendReaderContent(reader);
                    }
                }
            }
        }
        else
        {
            convertHeaderStyleToHtml(builder, format, forwardStyle, from, to, cc, subject, date, toSafeString);
        }
    }

    /// <summary>
    /// Gets forward style body.
    /// </summary>
    public static string GetForwardStyle(HeaderStyle style, bool includeCc, Settings.Settings settings)
	{
        // Mirrors GetReplyStyle but reads the forward custom templates and uses the
        // forwarded-message heading.
        switch (style)
        {
			case HeaderStyle.Short:
				return string.Format(Resources.Utils.ReplyForwardShortHeaderFormat, "{date}", "{from}");
			case HeaderStyle.CustomPlain:
				if (settings.TryGetForwardHeaderCustomStyle(out string style1))
				{
					if (!includeCc && !string.IsNullOrEmpty(style1))
					{
						return tryRemoveCcLine(style1);
					}
					return style1 ?? string.Empty;
				}
				break;
			case HeaderStyle.Html:
				return DefaultHtmlHeaderStyle;
			case HeaderStyle.CustomHtml:
				if (settings.TryGetForwardHeaderCustomHtmlStyle(out string styleHtml1))
				{
					return styleHtml1;
				}
				return DefaultHtmlHeaderStyle;
		}
		string ccIncludeStr = includeCc ? $"{UI_base.Cc} {{cc}}\r\n" : string.Empty;
		const string originalMessageTemplate = "------ {0} ------\r\n{1} {{from}}\r\n{2} {{to}}\r\n{3}{4} {{date}}\r\n{5} {{subject}}";
        return string.Format(originalMessageTemplate,
            UI_base.ForwardedMessage,
            UI_base.From,
            UI_base.To,
            ccIncludeStr,
            UI_base.Date,
            UI_base.Subject);
    }
    #endregion

    #region Private helpers
    /// <summary>
    /// Drops each line that holds {cc} unless it also holds {from} or {to}, so a shared line never
    /// loses the sender or recipients. CRLF, LF and CR are all treated as line ends, and kept lines
    /// are joined with Environment.NewLine.
    /// </summary>
    private static string tryRemoveCcLine(string str)
    {
        string[] lines = str.Replace("\r\n", "\r").Replace('\n', '\r').Split('\r');
        bool lastLineAdded = false;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < lines.Length; i++)
        {
            // The separator is written before the current line is judged, so after a dropped line
            // the next kept line needs none. For lines A, Cc, B the output is A, one newline, then
            // B.
            if (lastLineAdded)
            {
                sb.Append(Environment.NewLine);
            }
            string line = lines[i];
            if (!line.Contains("{cc}", StringComparison.OrdinalIgnoreCase) ||
                line.Contains("{from}", StringComparison.OrdinalIgnoreCase) ||
                line.Contains("{to}", StringComparison.OrdinalIgnoreCase))
            {
                sb.Append(line);
                lastLineAdded = true;
            }
            else
            {
                lastLineAdded = false;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Turns a plain placeholder template into one div per line inside a wrapping div with
    /// spellcheck off. mailto links are made only for HTML messages.
    /// </summary>
    private static void convertHeaderStyleToHtml(StringBuilder builder,
                                                 MessageFormatType format,
                                                 string style,
                                                 MailAddress from,
                                                 MailAddressCollection to,
                                                 MailAddressCollection cc,
                                                 string subject,
                                                 DateTime date,
                                                 Func<DateTime,string,CultureInfo,string> toSafeString)
    {
        bool createLinks = format == MessageFormatType.HTML;
        builder.Append("<div spellcheck='false'>");
        string[] lines = style.Replace("\r\n", "\r").Replace('\n', '\r').Split('\r');
        foreach (string line in lines)
        {
            // Each line is escaped before the placeholders are replaced, so the address markup
            // inserted afterwards is not escaped again. Subject and date are escaped on their own,
            // and placeholders match regardless of case.
            string converted = HtmlConversion.HtmlConversion.HtmlEscape(line)
                .Replace("{from}", MailAddressToHtml(from, createLinks), StringComparison.OrdinalIgnoreCase)
                .Replace("{to}", MailAddressCollectionToHtml(to, createLinks), StringComparison.OrdinalIgnoreCase)
                .Replace("{cc}", cc.Count > 0 ? MailAddressCollectionToHtml(cc, createLinks) : string.Empty, StringComparison.OrdinalIgnoreCase)
                .Replace("{subject}", HtmlConversion.HtmlConversion.HtmlEscape(subject), StringComparison.OrdinalIgnoreCase)
                .Replace("{date}", HtmlConversion.HtmlConversion.HtmlEscape(toSafeString(date.ToLocalTime(), null, CultureInfo.CurrentCulture)), StringComparison.OrdinalIgnoreCase);
            // The opening div is already in the builder, so this check always passes and a line
            // break precedes every line div.
            if (builder.Length > 0)
            {
                builder.AppendLine();
            }
            builder.Append("<div>");
            // An empty template line becomes a <br /> so the blank line keeps its height.
            builder.Append(string.IsNullOrEmpty(converted) ? "<br />" : converted);
            builder.Append("</div>");
        }
        builder.Append("</div>");
    }
    #endregion Public Methods

    #region Html stream helpers
    /// <summary>
    /// Re-parses the markup and pairs the n-th child element of each element with the n-th child
    /// node of the matching HtmlStructure node. Elements beyond the tree get an empty node and are
    /// written normally. The returned stream is rewound, and the caller owns it.
    /// </summary>
    public static Stream FlattenHtmlStructure(Stream stream, HtmlStructure structure)
    {
        ScatteredMemoryStream memoryStream = new ScatteredMemoryStream();
        // The writer is not disposed, so the memory stream stays open for the caller. It is
        // flushed once parsing ends.
        XmlWriter writer = XmlWriter.Create(new StreamWriter(memoryStream));

        using (SgmlReader reader = new SgmlReader())
        {
            reader.InputStream = new StreamReader(stream);

            reader.DocType = "HTML";
            reader.Fragment = false;

            Stack<HtmlTraversalStructure> structureStack = new Stack<HtmlTraversalStructure>();
            structureStack.Push(new HtmlTraversalStructure(structure));
            // Reading is driven per case: the element cases call Read themselves, and WriteNode in
            // the default case advances the reader.
            while (reader.EOF == false)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Document:
                        reader.Read();
                        break;
                    case XmlNodeType.Element:
                        // Takes the next unused child of the current node. Once the children run
                        // out, a blank node stands in so the stack depth still matches the element
                        // nesting.
                        if (structureStack.Peek().Enumerator.MoveNext())
                        {
                            structureStack.Push(new HtmlTraversalStructure(structureStack.Peek().Enumerator.Current));
                        }
                        else
                        {
                            structureStack.Push(new HtmlTraversalStructure(new HtmlStructure(string.Empty)));
                        }

                        // A node with AllowBypass set has its start tag, attributes and end tag
                        // left out, while its contents are still written.
                        if (structureStack.Peek().Structure.AllowBypass == false)
                        {
                            HtmlUtils.WriteElementStart(reader, writer, false);
                            HtmlUtils.WriteAttributes(reader, writer, null);
                        }

                        // An empty element gets no EndElement node, so its end tag and stack pop
                        // happen here.
                        if (reader.IsEmptyElement)
                        {
                            {
                                if (structureStack.Peek().Structure.AllowBypass == false)
                                {
                                    writer.WriteEndElement();
                                }
                            }
                            structureStack.Peek().Enumerator.Dispose();
                            structureStack.Pop();
                        }

                        reader.Read();
                        break;
                    case XmlNodeType.EndElement:
						// The end tag is written only when the start tag was, which keeps the
						// output balanced.
						if (structureStack.Peek().Structure.AllowBypass == false)
						{
							writer.WriteEndElement();
						}
                        structureStack.Peek().Enumerator.Dispose();
                        structureStack.Pop();
                        reader.Read();
                        break;
                    default:
                        writer.WriteNode(reader, false);
                        break;

                }
            }
        }
        writer.Flush();
        memoryStream.Position = 0;

        return memoryStream;
    }

    public static HtmlStructure ExtractHtmlStructure(Stream stream)
    {
        // Element names are added as children of currentParent, and the tree descends into each
        // non-empty element and climbs back on its end tag.
        HtmlStructure currentParent = new HtmlStructure("Root");
        HtmlStructure root = currentParent;
        try
        {
            using (SgmlReader reader = new SgmlReader())
            {
                reader.InputStream = new StreamReader(stream);

                reader.DocType = "HTML";
                reader.Fragment = false;

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            string nodeName = reader.Name;
                            if (!string.IsNullOrWhiteSpace(nodeName) && currentParent != null)
                            {
                                HtmlStructure newChild = currentParent.AppendChild(nodeName);
                                if (reader.IsEmptyElement == false)
                                {
                                    currentParent = newChild;
                                    // root follows each newly opened non-empty element, so the
                                    // node returned is the last such element, or the Root node
                                    // when none was opened.
                                    root = newChild;
                                }
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // A stray end tag at the top makes currentParent null, after which no
                            // further children are added.
                            currentParent = currentParent?.Parent;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        catch (SgmlParseException)
        {
            // Ignore...
        }
        return root;
    }

    /// <summary>
    /// Collects the distinct names of the elements at the top level of a fragment; nested elements
    /// and elements named html are not added. The list follows the set's order, not necessarily
    /// document order. For "&lt;p&gt;a&lt;/p&gt;&lt;br/&gt;&lt;div&gt;&lt;span/&gt;&lt;/div&gt;" it
    /// holds p, br and div.
    /// </summary>
    public static List<string> GetFragmentRootElements(Stream stream)
    {
        HashSet<string> rootElements = new HashSet<string>();
        using (SgmlReader reader = new SgmlReader())
        {
            reader.InputStream = new StreamReader(stream);

            reader.DocType = "HTML";
            reader.Fragment = true;

            int depth = 0;
            try
            {
                // Reading stops once end tags outnumber the counted start tags and depth goes
                // below zero.
                while (reader.Read() && depth >= 0)
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            string elementName = reader.Name;
                            if (!string.IsNullOrWhiteSpace(elementName) && !elementName.Equals("html", StringComparison.OrdinalIgnoreCase))
                            {
                                if (depth == 0)
                                {
                                    rootElements.Add(elementName);
                                }
                                if (reader.IsEmptyElement == false)
                                {
                                    depth++;
                                }
                            }
                            break;
                        case XmlNodeType.EndElement:
                            depth--;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (SgmlParseException)
            {
                // Ignore...
            }
        }
        return new List<string>(rootElements);
    }

    /// <summary>
    /// Formats the RGB channels as two uppercase hex digits each and ignores alpha, so (255, 128,
    /// 0) gives "#FF8000".
    /// </summary>
    public static string ColorToHexCode(this in Color color)
    {
        return $"#{color.R:X2}{color.G:X2}{color.B:X2}";
    }
    #endregion Html stream helpers

    #region Internal classes
    /// <summary>
    /// Stack entry for FlattenHtmlStructure: a tree node plus an enumerator over its children,
    /// advanced once for each child element the parser meets.
    /// </summary>
    private class HtmlTraversalStructure : IDisposable
    {
        #region Constructor
        public HtmlTraversalStructure(HtmlStructure structure)
        {
            Structure = structure;
            Enumerator = structure.Children.GetEnumerator();
        }
        #endregion

        #region Properties
        public HtmlStructure Structure { get; private set; }
        public IEnumerator<HtmlStructure> Enumerator { get; private set; }
        #endregion

        #region Methods
        public void Dispose()
        {
            Enumerator.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// Tree node of element names built by ExtractHtmlStructure and read by FlattenHtmlStructure.
    /// Nodes built through the public constructor have no parent, and only AppendChild links a
    /// child to its parent.
    /// </summary>
    public class HtmlStructure
    {
        #region Private Members
        private readonly string name;
        private readonly HtmlStructure? parent;
        private readonly List<HtmlStructure> children;
        private bool allowBypass;
        #endregion

        #region Constructor
        public HtmlStructure(string name) : this(name, null) { }

        private HtmlStructure(string name, HtmlStructure? parent)
        {
            this.name = name;
            this.parent = parent;
            this.children = new List<HtmlStructure>();
            this.allowBypass = false;
        }
        #endregion Constructor

        #region Properties
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public HtmlStructure Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// Each call returns a read-only wrapper over the live list, so children added later
        /// through AppendChild show through it.
        /// </summary>
        public IList<HtmlStructure> Children
        {
			get
			{
				return this.children.AsReadOnly();
			}
        }

        /// <summary>
        /// When true, FlattenHtmlStructure drops this element's tags but keeps its contents.
        /// </summary>
        public bool AllowBypass
        {
            get
            {
				return this.allowBypass;
            }
            set
            {
                this.allowBypass = value;
            }
        }
        #endregion

        #region Methods
        public HtmlStructure AppendChild(string name)
		{
			HtmlStructure child = new HtmlStructure(name, this);
            this.children.Add(child);
			return child;
		}

        public override string ToString()
		{
			return $"{Name}: {AllowBypass} ({Children.Count} children)";
		}
		#endregion
	}
	#endregion

	#region String helpers
	/// <summary>
	/// The first letter of the text as one text element, so a surrogate pair or a letter with its
	/// combining marks stays whole; empty for empty text.
	/// </summary>
	public static string GetFirstLetter(this string s) =>
		string.IsNullOrEmpty(s) ? string.Empty : System.Globalization.StringInfo.GetNextTextElement(s, 0);

	/// <summary>
	/// Upper-cases the first character after each whitespace run and lower-cases any other
	/// upper-case letter, so "hELLO wORLD" becomes "Hello World". Requires a non-null string and
	/// uses current-culture casing.
	/// </summary>
	public static string FirstLetterUpper(this string s) =>
		string.Create(s.Length, s, static (chars, a) =>
		{
			bool space = true;
			for (int i = 0; i < chars.Length; i++)
			{
				char c = a[i];
				if(char.IsWhiteSpace(c))
				{
					space = true;
					chars[i] = c;
				}
				else if(space)
				{
					space = false;
					chars[i] = char.ToUpper(c);
				}
				else if (char.IsUpper(c))
				{
					chars[i] = char.ToLower(c);
				}
				else
				{
					chars[i] = c;
				}
			}
		});

    /// <summary>
    /// Like string.replace but can handle multiple chars.
    /// </summary>
    public static string MultipleCharReplace(string original, char[] oldValues, char newValue)
    {
        // Fast guard clause.
        int prev = 0, next = 0, count = 0;
        // When no target character occurs, the same instance is returned without allocating.
        if ((next = original.IndexOfAny(oldValues, prev)) == -1)
        {
            return original;
        }

	    // The result is never longer than the input, so a buffer of the input's length is enough.
	    // Inputs of up to 128 characters use the stack.
	    Span<char> result = original.Length <= 128 ? stackalloc char[original.Length] : new char[original.Length];
   
        while ((next = original.IndexOfAny(oldValues, prev)) != -1)
        {
            for (int i = prev; i < next; i++)
            {
                result[count++] = original[i];
            }
            // A '\0' replacement deletes the matched characters: "a-b_c" with '-' and '_' gives
            // "abc", while a space replacement gives "a b c".
            if (newValue != 0)
            {
                result[count++] = newValue;
            }
            prev = next + 1;
        }
        for (int i = prev; i < original.Length; i++)
        {
            result[count++] = original[i];
        }
        return result.Slice(0, count).ToString();
    }

    /// <summary>
    /// Null input returns an empty string. StartsWith(string) compares with the current culture.
    /// </summary>
    public static string RemovePrefix(this string self, string prefix)
    {
        if (self == null)
        {
            return string.Empty;
        }
        return self.StartsWith(prefix) ? self.Substring(prefix.Length) : self;
    }
    #endregion

    #region XMLish serialization helpers
    /// <summary>
    /// With links, writes the display name in quotes followed by the address as a mailto anchor
    /// between angle brackets. The quotes and brackets are written as text, so XmlWriter escapes
    /// them.
    /// </summary>
    public static string MailAddressToHtml(MailAddress address, bool createLinks)
    {
        if (createLinks)
        {
            try
            {
                StringBuilder res = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(res, new XmlWriterSettings { CheckCharacters = false, ConformanceLevel = ConformanceLevel.Fragment }))
                {
                    if (!string.IsNullOrEmpty(address.Name))
                    {
                        writer.WriteString("\"");
                        // Outer quotes in the stored name are removed so they are not escaped and
                        // doubled by the loop below.
                        string name = address.Name.StartsWith("\"") && address.Name.EndsWith("\"") && address.Name.Length > 1
                            ? address.Name.Substring(1, address.Name.Length - 2)
                            : address.Name; // substring with double quotes add unwanted escape characters to the name
                        for (int i = 0; i < name.Length; i++)
                        {
                            // Inner quotes and backslashes get a backslash, except in
                            // one-character names: Ann "A" Lee becomes "Ann \"A\" Lee".
                            if (name.Length > 1 && (name[i] == '"' || name[i] == '\\'))
                            {
                                writer.WriteString("\\");
                            }
                            writer.WriteString(name[i].ToString());
                        }
                        writer.WriteString("\" <");
                    }
                    writer.WriteStartElement("a");
                    writer.WriteAttributeString("href", string.Format("mailto:{0}", address.Address));
                    writer.WriteString(address.Address);
                    writer.WriteEndElement();
                    if (!string.IsNullOrEmpty(address.Name))
                    {
                        writer.WriteString(">");
                    }
                    writer.Flush();
                    return res.ToString();
                }
            }
            catch (ArgumentException)
            {
            }
        }
        return HtmlConversion.HtmlConversion.HtmlEscape(address.ToString());
    }

    /// <summary>
    /// Joins the converted addresses with "; ". An empty collection yields an empty string.
    /// </summary>
    public static string MailAddressCollectionToHtml(MailAddressCollection collection, bool createLinks)
    {
        StringBuilder str = new StringBuilder();
        foreach (MailAddress address in collection)
        {
            if (str.Length > 0)
            {
                str.Append("; ");
            }
            str.Append(MailAddressToHtml(address, createLinks));
        }
        return str.ToString();
    }
    #endregion

    #region Security code warning
    /// <summary>
    /// Returns the position of the first ch not preceded by an odd run of backslashes, or -1. In
    /// a\"b" with ch '"', the quote at 2 is escaped, so the search resumes after it and returns 4.
    /// </summary>
    public static int FindUnescaped(this in ReadOnlySpan<char> span, char ch)
    {
        int index = span.IndexOf(ch);
        while (IsEscaped(span, index))
        {
            // Searches only after the escaped match and adds the offset back to get an index in
            // the whole span.
            int i = span.Length > index + 1 ? span.Slice(index + 1).IndexOf(ch) : -1;
            if (i == -1)
            {
                return -1;
            }
            index += i + 1;
        }
        return index;
    }

    public static bool IsEscaped(in ReadOnlySpan<char> span, int index)
    {
        // Index 1 is handled on its own because the run count below only applies from index 2.
        // Index 0 and -1 are never escaped.
        if (index == 1 && span[0] == '\\')
        {
            return true;
        }

        if (index > 1 && span[index - 1] == '\\')
        {
            index--;
            // r marks the backslash just before the character and l the first backslash of that
            // run, so r - l + 1 is the run length. For \\" at index 2, r = 1 and l = 0, the run
            // length is 2 (even), and the quote is not escaped.
            int r = index;
            int l = index - 1;
            for (; index >= 0 && span[index] == '\\'; index--)
            {
                l = index;
            }
            // it is true if there is an odd number of chars


            if (r > l && (r - l + 1) % 2 == 0)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Warns only when the visible text looks like an address (http:, https: or www) and differs
    /// from the href after normalization. On a warning the normalized href is returned; otherwise
    /// an empty string. href and innerText must be non-null.
    /// </summary>
    public static bool ShouldShowAntiphishingLinkWarning(string href, string innerText, out string antiphishingShowWarningUrl)
    {
        bool containsProtocol = innerText.StartsWith("http:", StringComparison.OrdinalIgnoreCase) ||
            innerText.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ||
            innerText.StartsWith("www", StringComparison.OrdinalIgnoreCase);

        try
        {
            href = Uri.UnescapeDataString(href);
        }
        catch (UriFormatException)
        {
            // It's not a valid link => what brower would load
        }
        href = href.ToLower().TrimEnd().TrimEnd('/');

        if (containsProtocol)
        {
            // If a HTML link is without http:// or https://, we need these to do the comparison reliably
            if (href.StartsWith("www", StringComparison.OrdinalIgnoreCase))
            {
                if (innerText.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
                {
                    href = "http://" + href;
                }
                else if (innerText.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                {
                    href = "https://" + href;
                }
            }
            if (innerText.StartsWith("www", StringComparison.OrdinalIgnoreCase))
            {
                if (href.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
                {
                    innerText = "http://" + innerText;
                }
                else if (href.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                {
                    innerText = "https://" + innerText;
                }
            }
        }
        if (!string.IsNullOrEmpty(href) && !string.IsNullOrEmpty(innerText) && containsProtocol && !string.Equals(href, innerText.TrimEnd().TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
        {
            antiphishingShowWarningUrl = href;
            return true;
        }
        antiphishingShowWarningUrl = string.Empty;
        return false;
    }

    /// <summary>
    /// Selects the reply or forward path in GetReplyOrForwardStyleHtml.
    /// </summary>
    public enum ResponseType
    {
        Reply,
        Forward
    }
    #endregion
    #endregion
}
}
