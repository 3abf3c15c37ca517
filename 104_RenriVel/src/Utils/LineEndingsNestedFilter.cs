/*
 * Replaces each match of the shared line-ending regex with an empty br element and yields the text
 * around the matches to the next filter.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

namespace RenriVel.Utils
{
    public class LineEndingsNestedFilter : NestedFilter
    {
        public override IEnumerable<string> ProcessInput(string text, XmlWriter xmlWriter)
        {
            MatchCollection mcoll = BaseTextHelpers.LineEndingDetectionRegex.Matches(text);
            if (mcoll.Count != 0)
            {
                int lastPos = 0;
                foreach (Match match in mcoll)
                {
                    // Yielded before the br is written so the caller emits this text first. The
                    // text after the last match, which may be empty, comes last.
                    yield return text.Substring(lastPos, match.Index - lastPos);
                    xmlWriter.WriteElementString("br", null);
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
