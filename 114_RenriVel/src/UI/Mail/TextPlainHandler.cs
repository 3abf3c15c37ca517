/*
 * Turns a text/plain part into a small UTF-8 HTML document. All three handler methods return the
 * same DisplayInformation, so makePlain and styling make no difference. The work happens each time
 * ContentStream is read. The getter decodes the whole part with its declared charset, then uses an
 * XmlWriter to write an html element with a head holding a content-type meta element. The body
 * comes next, with one br between lines and each line handed to MakeHtmlLinksInText for escaping
 * and linking. The result is encoded as UTF-8 into a MemoryStream.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Shows text/plain parts as HTML: the text escaped line by line, links and e-mail addresses
    /// made into a elements, in a body of class "plain" (which later steps recognize as plain).
    /// </summary>
    public class TextPlainHandler : IDisplayHandler
    {
        /// <summary>
        /// makePlain is ignored; plain text gives the same output either way.
        /// </summary>
        public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain = false)
        {
            return new DisplayInformation(part);
        }

        public IDisplayInformation GetDisplayInformationWithoutStyle(IMimePart part)
        {
            return new DisplayInformation(part);
        }

        public IDisplayInformation GetPrintInformation(IMimePart part)
        {
            return new DisplayInformation(part);
        }

        private class DisplayInformation : IDisplayInformation
        {
            private readonly IMimePart part;

            public DisplayInformation(IMimePart part)
            {
                this.part = part;
            }

            public string ContentType => "text/html; charset=utf-8";

            public string MediaType => "text/html";

            public bool IsPlain => MediaType.Equals("text/plain", StringComparison.OrdinalIgnoreCase);

            public string CharSet => "utf-8";

            /// <summary>Below HTML, above the generic handler.</summary>
            public double AlternativeScore => 0.5;

            /// <summary>
            /// Every read builds a new stream over the part's content.
            /// </summary>
            public Stream ContentStream
            {
                get
                {
                    Stream content = part.ContentStream;
                    string text;
                    // Disposing the reader also closes the part's content stream, so the text is
                    // fully read before any HTML is written.
                    using (StreamReader reader = new StreamReader(content, CharsetEncoding.GetEncoding(part.ContentType.CharSet, content)))
                    {
                        text = reader.ReadToEnd();
                    }

                    // Only an initial capacity, with 256 extra characters for the markup; the
                    // builder grows if links and escapes need more.
                    StringBuilder html = new StringBuilder(text.Length + 256);
                    // CheckCharacters off lets characters that XML forbids pass through instead of
                    // throwing; Fragment conformance and the omitted declaration keep any <?xml ?>
                    // line out of the HTML.
                    using (XmlWriter writer = XmlWriter.Create(html, new XmlWriterSettings { CheckCharacters = false, ConformanceLevel = ConformanceLevel.Fragment, OmitXmlDeclaration = true }))
                    {
                        writer.WriteStartElement("html");
                        writer.WriteStartElement("head");
                        writer.WriteStartElement("meta");
                        writer.WriteAttributeString("http-equiv", "Content-Type");
                        writer.WriteAttributeString("content", "text/html;charset=utf-8");
                        writer.WriteEndElement();
                        // A full end tag writes </head> rather than <head />, which HTML parsers
                        // would not treat as a closed head.
                        writer.WriteFullEndElement();
                        writer.WriteStartElement("body");
                        writer.WriteAttributeString("class", "plain");

                        // CRLF is normalized first so no trailing "\r" stays on a line; a lone
                        // "\r" does not split. For example, "a\r\nb\n" becomes "a", "b", "",
                        // giving a<br/>b<br/>.
                        string[] lines = text.Replace("\r\n", "\n").Split('\n');
                        for (int i = 0; i < lines.Length; i++)
                        {
                            // Breaks go only between lines, so n lines give n-1 br elements, and
                            // empty text gives no br.
                            if (i > 0)
                            {
                                writer.WriteStartElement("br");
                                writer.WriteEndElement();
                            }

                            // Escaping and link creation are done by the helper, which writes
                            // straight into the same writer.
                            HtmlConversion.HtmlConversion.MakeHtmlLinksInText(writer, lines[i]);
                        }

                        // Closes body, then html, again with full end tags.
                        writer.WriteFullEndElement();
                        writer.WriteFullEndElement();
                    }

                    return new MemoryStream(Encoding.UTF8.GetBytes(html.ToString()));
                }
            }
        }
    }
}
