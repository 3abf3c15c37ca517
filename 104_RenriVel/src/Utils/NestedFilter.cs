/*
 * Chains filters over plain text. Each filter writes its own elements straight to the writer and
 * yields the leftover text pieces, which pass to the next filter in array order. Whatever the last
 * filter yields is written as escaped text.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using RenriVel.HtmlConversion;

namespace RenriVel.Utils
{
    public abstract class NestedFilter : INestedFilter
    {
        public static HtmlLinksNestedFilter HtmlLinksNestedFilter = new HtmlLinksNestedFilter();
        public static EmailsNestedFilter EmailsNestedFilter = new EmailsNestedFilter();
        public static LineEndingsNestedFilter LineEndingsNestedFilter = new LineEndingsNestedFilter();

        public static string FilterToHtml(string text, INestedFilter[] filters)
        {
            var sb = new StringBuilder();
            // Fragment conformance permits bare text and several top-level elements. Character
            // checking is off, so no input character is rejected.
            var xmlWriterSettings = new XmlWriterSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                CheckCharacters = false
            };
            // Disposing the writer flushes it into the builder before ToString reads it.
            using (XmlWriter xmlWriter = XmlWriter.Create(sb, xmlWriterSettings))
            {
                Filter(text, xmlWriter, filters);
            }
            return sb.ToString();
        }

        public static void Filter(string text, XmlWriter xmlWriter, INestedFilter[] filters) => Filter(text, xmlWriter, filters, 0);

        private static void Filter(string text, XmlWriter xmlWriter, INestedFilter[] filters, int index)
        {
            // With an empty array the text is written as is, apart from escaping.
            if (index < filters.Length)
            {
                foreach (string item in filters[index].ProcessInput(text, xmlWriter))
                {
                    Filter(item, xmlWriter, filters, index + 1);
                }
            }
            else
            {
                xmlWriter.WriteString(text);
            }
        }

        public abstract IEnumerable<string> ProcessInput(string text, XmlWriter xmlWriter);
    }
}
