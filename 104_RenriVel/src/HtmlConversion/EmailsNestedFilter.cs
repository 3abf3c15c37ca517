using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Utils;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

namespace RenriVel.HtmlConversion
{
    /// <summary>
    /// Email address nested tag filter.
    /// </summary>
    public class EmailsNestedFilter : NestedFilter
    {
        /// <summary>
        /// Processes the <paramref name="text"/>.
        /// </summary>
        /// <param name="text">The text to processes.</param>
        /// <param name="xmlWriter">The xml writer.</param>
        /// <returns>
        /// List of split chunks from input text. If no matching filters are
        /// found result contains single item set to input.
        /// </returns>
        public override IEnumerable<string> ProcessInput(string text, XmlWriter xmlWriter)
        {
            // re-check if the matching text is a valid
            var collection =
                text.Length < HtmlConversion.RegularExpressionTextLimit ?
                HtmlConversion.EmailOnlyWithoutStartAndEndRegex.Matches(text) : null;

            // Text at or above the length limit skips the regex and is returned whole.
            if (collection != null && collection.Count != 0)
            {
                int splitIndex = 0;
                foreach (Match match in collection)
                {
                    // Chunks are yielded interleaved with the writer calls. The caller must write
                    // each chunk before pulling the next one, or the order of text and links in
                    // the output breaks.
                    yield return text.Substring(splitIndex, match.Index - splitIndex);
                    xmlWriter.WriteStartElement("a");
                    xmlWriter.WriteAttributeString("href", string.Format("mailto:{0}", match.Value));
                    xmlWriter.WriteString(match.Value);
                    xmlWriter.WriteEndElement();
                    // Matches come in ascending order and do not overlap, so the next chunk starts
                    // right after this address.
                    splitIndex = match.Index + match.Length;
                }
                // May be an empty string when the text ends with an address.
                yield return text.Substring(splitIndex);
            }
            else
            {
                yield return text;
            }
        }
    }
}
