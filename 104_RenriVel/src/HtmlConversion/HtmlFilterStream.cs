/*
 * Turns HTML read from a stream or text reader into UTF-8 bytes served through a read-only,
 * non-seekable stream. The first call to Read, Length or the Position getter runs Filter once over
 * the whole input. Its result is kept in a memory stream that later reads continue through. Filter
 * lets the HTML rewriter copy nodes to an XML writer and steps in on some of them: it opens a
 * wrapping html element, places the style element, and writes text through the link maker. Dispose
 * releases the reader, and the built bytes if there are any.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using RenriVel.HtmlOperations;

namespace RenriVel.HtmlConversion
{
    /// <summary>
    /// Reads HTML and gives it back as well-formed UTF-8 HTML: the input is passed through the
    /// HTML rewriter, the given CSS is put into a style element (in the head when there is one),
    /// links and e-mail addresses in the text become a elements when asked, and content without an
    /// html element is wrapped in one unless FakeHtmlElement is turned off. The output is built
    /// on the first read.
    /// </summary>
    public class HtmlFilterStream : Stream
    {
        /// <summary>
        /// Owned by this stream and disposed with it; with the stream constructors the StreamReader
        /// also closes the stream it wraps.
        /// </summary>
        private readonly TextReader input;
        private readonly bool detectLinks;
        private readonly string css;
        private MemoryStream output;

        /// <summary>
        /// Whether content that has no html element is wrapped in one.
        /// </summary>
        public bool FakeHtmlElement { get; set; }

        public HtmlFilterStream(Stream input)
            : this(input, null, false, null, true)
        {
        }

        public HtmlFilterStream(TextReader input)
        {
            this.input = input;
            FakeHtmlElement = true;
        }

        /// <summary>
        /// A null encoding reads the input as UTF-8 unless it starts with a byte order mark.
        /// </summary>
        public HtmlFilterStream(Stream input, Encoding encoding, bool detectLinks, string css, bool fakeHtmlElement)
        {
            this.input = encoding == null ? new StreamReader(input, Encoding.UTF8, true) : new StreamReader(input, encoding);
            this.detectLinks = detectLinks;
            this.css = css;
            FakeHtmlElement = fakeHtmlElement;
        }

        private MemoryStream Output
        {
            get
            {
                if (output == null)
                {
                    // Encoding.GetBytes writes no byte order mark, so the bytes start with the
                    // markup itself. The whole input is read and filtered here, even for a caller
                    // that only asks for Length.
                    output = new MemoryStream(Encoding.UTF8.GetBytes(Filter()));
                }

                return output;
            }
        }

        private string Filter()
        {
            StringWriter result = new StringWriter();
            // With Namespaces off, the writer takes prefixed names such as o:p without needing
            // namespace declarations.
            XmlWriter writer = new XmlTextWriter(result) { Namespaces = false };
            // The style element is written at most once; this flag turns false as soon as it is.
            bool cssPending = !string.IsNullOrEmpty(css);
            bool started = false;
            bool fakeHtml = false;
            // Number of open script, style and a elements; text is turned into links only while
            // this is zero.
            int rawTextDepth = 0;

            using (HtmlRewriter rewriter = new HtmlRewriter(input, writer))
            {
                while (rewriter.Read())
                {
                    XmlReader reader = rewriter.Reader;
                    string name = reader.LocalName;

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (!started)
                        {
                            started = true;

                            // Example: input that starts with <p> gets <html> written before it,
                            // while input that starts with <html> is left alone. With
                            // FakeHtmlElement off, started is still set, so later elements are not
                            // checked again.
                            if (FakeHtmlElement && !name.Equals("html", StringComparison.OrdinalIgnoreCase))
                            {
                                writer.WriteStartElement("html");
                                fakeHtml = true;
                            }
                        }

                        // A head takes the style as its first child: the head's start tag is
                        // written here, ahead of the style, and Handled reports that node as
                        // written.
                        if (cssPending && name.Equals("head", StringComparison.OrdinalIgnoreCase))
                        {
                            HtmlUtils.WriteShallowNode(reader, writer, false);
                            rewriter.Handled();
                            WriteCss(writer);
                            cssPending = false;

                            if (reader.IsEmptyElement)
                            {
                                continue;
                            }
                        }
                        else if (cssPending && !name.Equals("html", StringComparison.OrdinalIgnoreCase))
                        {
                            WriteCss(writer);
                            cssPending = false;
                        }

                        if (!reader.IsEmptyElement && IsRawTextElement(name))
                        {
                            rawTextDepth++;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // The depth check keeps a stray end tag, such as </a> with no opening tag,
                        // from driving the count below zero.
                        if (IsRawTextElement(name) && rawTextDepth > 0)
                        {
                            rawTextDepth--;
                        }
                    }
                    else if (reader.NodeType == XmlNodeType.Text)
                    {
                        // Text that comes before any element also starts the wrapping html element
                        // and writes the pending style.
                        if (!started && FakeHtmlElement)
                        {
                            started = true;
                            writer.WriteStartElement("html");
                            fakeHtml = true;
                        }

                        if (cssPending)
                        {
                            WriteCss(writer);
                            cssPending = false;
                        }

                        if (detectLinks && rawTextDepth == 0)
                        {
                            // The text is written here with links and addresses made into a
                            // elements, and Handled reports that node as written.
                            HtmlConversion.MakeHtmlLinksInText(writer, reader.Value);
                            rewriter.Handled();
                        }
                    }
                }
            }

            // Reached when neither text nor any element other than html came, e.g. on empty input;
            // the style then ends the output.
            if (cssPending)
            {
                WriteCss(writer);
            }

            if (fakeHtml)
            {
                // A full end tag is written even when nothing came inside the wrapping element.
                writer.WriteFullEndElement();
            }

            writer.Flush();
            return result.ToString();
        }

        /// <summary>
        /// Elements whose text is no place for links: script, style and existing links.
        /// </summary>
        private static bool IsRawTextElement(string name)
        {
            return name.Equals("script", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("style", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("a", StringComparison.OrdinalIgnoreCase);
        }

        private void WriteCss(XmlWriter writer)
        {
            writer.WriteStartElement("style");
            writer.WriteAttributeString("type", "text/css");
            // The CSS goes in unescaped, so selectors such as a > b stay intact.
            writer.WriteRaw(css);
            writer.WriteFullEndElement();
        }

        public override bool CanRead => true;

        public override bool CanSeek => false;

        public override bool CanWrite => false;

        public override long Length => Output.Length;

        public override long Position
        {
            // Reading the position also builds the output.
            get => Output.Position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return Output.Read(buffer, offset, count);
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                input.Dispose();
                // The output is null when nothing was ever read, so it is disposed only if it was
                // built.
                output?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
