/*
 * Fills a reply/forward header template while an HTML rewriter walks it node by node. Rewrite
 * returns true when it has written, or deliberately left out, the current node, and false to leave
 * that node to the caller. RewriteElement handles start tags and records in droppedDepths the
 * elements whose start tag it left out. The EndElement case in Rewrite then drops their matching
 * end tags, so nodes must arrive in document order from one reader. GetValueHtml builds the field
 * values as HTML from the data given to the constructor, for both class-marked elements and
 * {field} tokens.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Resources;

namespace RenriVel.Utils
{
    /// <summary>
    /// Fills an HTML reply/forward header style with the original message's fields. Elements of
    /// class em-{field}-header get the field's label, those of class em-{field}-content its value
    /// (with the class unwrap the element's own tags are left out, only the value stays), for the
    /// fields from, to, cc, date and subject. Tokens {from}, {to}, {cc}, {date} and {subject} in
    /// text are replaced too. Without Cc recipients the cc elements are left out.
    /// </summary>
    public class HeaderStyleHtmlRewriterHandler : IHtmlRewriterHandler
    {
        /// <summary>
        /// Checked in this order, and the first field with a matching class wins: an element with
        /// both em-from-header and em-to-content is treated as from.
        /// </summary>
        private static readonly string[] Fields = { "from", "to", "cc", "date", "subject" };

        private readonly MailAddress from;
        private readonly MailAddressCollection to;
        private readonly MailAddressCollection cc;
        private readonly string subject;
        private readonly DateTime date;
        /// <summary>
        /// Called with the local time, a null second argument and the current culture to produce
        /// the date text.
        /// </summary>
        private readonly Func<DateTime, string, CultureInfo, string> toSafeString;

        /// <summary>
        /// Depths of the elements whose start tag was left out, so that their end tag is left out too.
        /// </summary>
        private readonly Stack<int> droppedDepths = new Stack<int>();

        public HeaderStyleHtmlRewriterHandler(MailAddress from, MailAddressCollection to, MailAddressCollection cc,
            string subject, DateTime date, Func<DateTime, string, CultureInfo, string> toSafeString)
        {
            this.from = from;
            this.to = to;
            this.cc = cc;
            this.subject = subject;
            this.date = date;
            this.toSafeString = toSafeString;
        }

        public bool Rewrite(XmlReader reader, XmlWriter writer)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    return RewriteElement(reader, writer);

                case XmlNodeType.EndElement:
                    // An end element has the same reader depth as its start element, so comparing
                    // the top of the stack matches it. Nested dropped elements end innermost
                    // first, popping in the same order they were pushed.
                    if (droppedDepths.Count > 0 && droppedDepths.Peek() == reader.Depth)
                    {
                        droppedDepths.Pop();
                        return true;
                    }
                    return false;

                case XmlNodeType.Text:
                    // Text without any '{' can hold no token and goes to the caller unchanged.
                    if (reader.Value.IndexOf('{') < 0)
                        return false;
                    // The text is escaped first, and the tokens are then replaced
                    // case-insensitively with values that are already HTML. The result is written
                    // raw so that the value markup is not escaped twice.
                    writer.WriteRaw(HtmlConversion.HtmlConversion.HtmlEscape(reader.Value)
                        .Replace("{from}", GetValueHtml("from"), StringComparison.OrdinalIgnoreCase)
                        .Replace("{to}", GetValueHtml("to"), StringComparison.OrdinalIgnoreCase)
                        .Replace("{cc}", GetValueHtml("cc"), StringComparison.OrdinalIgnoreCase)
                        .Replace("{subject}", GetValueHtml("subject"), StringComparison.OrdinalIgnoreCase)
                        .Replace("{date}", GetValueHtml("date"), StringComparison.OrdinalIgnoreCase));
                    return true;
            }

            // Comments, whitespace and every other node type are left to the caller.
            return false;
        }

        private bool RewriteElement(XmlReader reader, XmlWriter writer)
        {
            string classes = reader.GetAttribute("class");
            if (string.IsNullOrEmpty(classes))
                return false;

            // Classes are split on whitespace and matched exactly and case-sensitively against the
            // em-{field}-header/-content names.
            string[] names = classes.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string field in Fields)
            {
                bool header = Array.IndexOf(names, "em-" + field + "-header") >= 0;
                bool content = Array.IndexOf(names, "em-" + field + "-content") >= 0;
                if (!header && !content)
                    continue;

                // A cc element without recipients is dropped: no tags, label or value. Its child
                // nodes still pass through Rewrite and are handled as usual.
                bool drop = field == "cc" && cc.Count == 0;
                // unwrap has effect only on content elements; a header element marked unwrap keeps
                // its tags.
                bool unwrap = drop || (content && Array.IndexOf(names, "unwrap") >= 0);

                if (!unwrap)
                    HtmlUtils.WriteShallowNode(reader, writer, false);

                if (!drop)
                {
                    // The label plus ":" is written as escaped text, while the value is written
                    // raw since it is already HTML; either one precedes any child nodes of the
                    // template element.
                    if (header)
                        writer.WriteString(GetLabel(field) + ":");
                    else
                        writer.WriteRaw(GetValueHtml(field));
                }

                // An empty element produces no end node, so its written start tag is closed here.
                // A non-empty, unwrapped element has its depth pushed so its end tag is skipped
                // later. A non-empty element that kept its tags gets its end tag from the caller.
                if (reader.IsEmptyElement)
                {
                    if (!unwrap)
                        writer.WriteEndElement();
                }
                else if (unwrap)
                {
                    droppedDepths.Push(reader.Depth);
                }

                // Returns true for a dropped element too, so the caller does not copy its start
                // tag.
                return true;
            }

            return false;
        }

        private static string GetLabel(string field)
        {
            // The default branch is reached only for "subject", since Fields holds just these five
            // names.
            return field switch
            {
                "from" => UI_base.From,
                "to" => UI_base.To,
                "cc" => UI_base.Cc,
                "date" => UI_base.Date,
                _ => UI_base.Subject,
            };
        }

        private string GetValueHtml(string field)
        {
            // An empty cc gives an empty string, so a {cc} token disappears from the text. The
            // date is converted to local time before it is formatted and escaped.
            return field switch
            {
                "from" => BaseTextHelpers.MailAddressToHtml(from, true),
                "to" => BaseTextHelpers.MailAddressCollectionToHtml(to, true),
                "cc" => cc.Count > 0 ? BaseTextHelpers.MailAddressCollectionToHtml(cc, true) : string.Empty,
                "date" => HtmlConversion.HtmlConversion.HtmlEscape(toSafeString(date.ToLocalTime(), null, CultureInfo.CurrentCulture)),
                _ => HtmlConversion.HtmlConversion.HtmlEscape(subject),
            };
        }
    }
}
