/*
 * Turns each match of the shared link regex into an anchor element. The text between matches is
 * yielded to the next filter in the chain.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using RenriVel.HtmlConversion;

namespace RenriVel.Utils
{
    public class HtmlLinksNestedFilter : NestedFilter
    {
        public override IEnumerable<string> ProcessInput(string text, XmlWriter xmlWriter)
        {
            MatchCollection mcoll = HtmlConversion.HtmlConversion.LinkDetectionRegex.Matches(text);
            if (mcoll.Count != 0)
            {
                int lastPos = 0;
                foreach (Match match in mcoll)
                {
                    string url = match.Value;
                    if (!url.Contains("://"))
                    {
                        if (url.StartsWith("ftp", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            url = "ftp://" + url;
                        }
                        else
                        {
                            url = "http://" + url;
                        }
                    }
                    // The preceding text is yielded before the anchor is written. The caller
                    // writes it before resuming this iterator, so output keeps the input's order.
                    yield return text.Substring(lastPos, match.Index - lastPos);
                    xmlWriter.WriteStartElement("a");
                    xmlWriter.WriteAttributeString("href", url);
                    // The link text is the match as found, without any added scheme.
                    xmlWriter.WriteString(match.Value);
                    xmlWriter.WriteEndElement();
                    lastPos = match.Index + match.Length;
                }
                yield return text.Substring(lastPos);
            }
            else
            {
                yield return text;
            }
        }
    }
}
