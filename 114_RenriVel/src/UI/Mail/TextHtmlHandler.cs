/*
 * Turns a text/html MIME part into UTF-8 HTML for display or printing. The three public methods
 * differ only in what they pass to the private DisplayInformation: whether links are detected,
 * whether the CSS provider is used, and which CSS type it is asked for. DisplayInformation just
 * stores these and reads nothing until ContentStream is read. That getter decodes the part with
 * its declared charset and then either converts the whole text in memory (makePlain) or wraps the
 * undecoded stream in an HtmlFilterStream.
 */
using System.IO;
using System.Text;
using RenriVel.HtmlConversion;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Shows text/html parts: the HTML passed through the HTML filter (with the mail CSS of the
    /// provider when styled), or, with makePlain, its plain text as HTML.
    /// </summary>
    public class TextHtmlHandler : IDisplayHandler
    {
        /// <summary>
        /// Stays null after the parameterless constructor; the ?. calls in ContentStream then pass
        /// no CSS at all.
        /// </summary>
        private readonly MailCssProvider cssProvider;

        public TextHtmlHandler()
        {
        }

        public TextHtmlHandler(MailCssProvider cssProvider)
        {
            this.cssProvider = cssProvider;
        }

        public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain = false)
        {
            // Styled display always turns on link detection; the CSS type is PlainText for
            // makePlain and Email otherwise.
            return new DisplayInformation(part, makePlain, true, cssProvider, makePlain ? MailCssType.PlainText : MailCssType.Email);
        }

        public IDisplayInformation GetDisplayInformationWithoutStyle(IMimePart part, bool makePlain = false, bool detectLinks = true)
        {
            // With a null provider neither output branch asks for CSS, so the Email type given
            // here is never used.
            return new DisplayInformation(part, makePlain, detectLinks, null, MailCssType.Email);
        }

        public IDisplayInformation GetPrintInformation(IMimePart part, bool makePlain, bool detectLinks)
        {
            // Printing differs from styled display in asking for FileEmail CSS for HTML output and
            // in letting the caller choose link detection.
            return new DisplayInformation(part, makePlain, detectLinks, cssProvider, makePlain ? MailCssType.PlainText : MailCssType.FileEmail);
        }

        private class DisplayInformation : IDisplayInformation
        {
            private readonly IMimePart part;
            private readonly bool makePlain;
            private readonly bool detectLinks;
            private readonly MailCssProvider cssProvider;
            private readonly MailCssType cssType;

            public DisplayInformation(IMimePart part, bool makePlain, bool detectLinks, MailCssProvider cssProvider, MailCssType cssType)
            {
                this.part = part;
                this.makePlain = makePlain;
                this.detectLinks = detectLinks;
                this.cssProvider = cssProvider;
                this.cssType = cssType;
            }

            /// <summary>
            /// Declared as UTF-8 whatever the part's own charset; the plain branch encodes its
            /// bytes as UTF-8 to match.
            /// </summary>
            public string ContentType => "text/html; charset=utf-8";

            public string MediaType => "text/html";

            public bool IsPlain => makePlain;

            public string CharSet => "utf-8";

            /// <summary>Preferred over plain text and over the generic handler.</summary>
            public double AlternativeScore => 1.0;

            /// <summary>
            /// Every read builds a new stream over the part's content.
            /// </summary>
            public Stream ContentStream
            {
                get
                {
                    Stream content = part.ContentStream;
                    // The encoding comes from the part's declared charset, with the content stream
                    // passed too, before any content is read here.
                    Encoding encoding = CharsetEncoding.GetEncoding(part.ContentType.CharSet, content);

                    if (makePlain)
                    {
                        string html;
                        // StreamReader disposes the stream it wraps by default, so content is
                        // closed once the text is read.
                        using (StreamReader reader = new StreamReader(content, encoding))
                        {
                            html = reader.ReadToEnd();
                        }

                        // The converted HTML is encoded as UTF-8 to match ContentType; the CSS for
                        // cssType goes in array form, or null without a provider.
                        return new MemoryStream(Encoding.UTF8.GetBytes(HtmlConversion.HtmlConversion.MakePlainHtml(html, cssProvider?.GetCssAsArray(cssType))));
                    }

                    // This branch reads nothing itself: the undecoded stream, its encoding, the
                    // link flag and the CSS text (or null) all go to the filter stream.
                    return new HtmlFilterStream(content, encoding, detectLinks, cssProvider?.GetCssText(cssType), true);
                }
            }
        }
    }
}
