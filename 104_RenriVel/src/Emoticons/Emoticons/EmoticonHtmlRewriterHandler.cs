/*
 * Turns emoticon markup back into plain text while HTML is rewritten node by node. An empty img
 * whose alt is a known emoticon, or a span whose original attribute is one, is replaced by that
 * text. Rewrite returns true for the nodes it handles, including every node inside such a span.
 */
using System;
using System.Xml;
using RenriVel.HtmlOperations;

namespace RenriVel.Emoticons.Emoticons
{
    public class EmoticonHtmlRewriterHandler : IHtmlRewriterHandler
    {
        /// <summary>
        /// Set while inside a non-empty span that has an original attribute. The closing span is
        /// still reported as handled because the flag is read before it is cleared.
        /// </summary>
        private bool readingSpan = false;
        public bool Rewrite(XmlReader reader, XmlWriter writer)
        {
            bool wasEat = false;

            if (readingSpan)
            {
                wasEat = true;
            }

            if (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement && reader.Name.Equals("img", StringComparison.InvariantCultureIgnoreCase))
            {
                var alt = reader.GetAttribute("alt");
                if (!string.IsNullOrEmpty(alt))
                {
                    if (Program.EmoticonManager.IsEmoticon(alt))
                    {
                        writer.WriteString(alt);
                        wasEat = true;
                    }
                }
            }

            // The flag is set for any non-null original, even one that is not an emoticon, so such
            // a span's content is swallowed too.
            if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("span", StringComparison.InvariantCultureIgnoreCase))
            {
                var original = reader.GetAttribute("original");
                if (original != null)
                {
                    if (!string.IsNullOrEmpty(original))
                    {
                        if (Program.EmoticonManager.IsEmoticon(original))
                        {
                            writer.WriteString(original);
                            wasEat = true;
                        }
                    }
                    // Only a span with content needs tracking, because an empty span has no end
                    // element to clear the flag.
                    if (!reader.IsEmptyElement)
                    {
                        readingSpan = true;
                    }
                }
            }

            if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("span", StringComparison.InvariantCultureIgnoreCase) && readingSpan)
            {
                readingSpan = false;
            }

            return wasEat;
        }
    }
}
