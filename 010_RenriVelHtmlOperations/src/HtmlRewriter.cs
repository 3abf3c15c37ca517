using System;
using System.IO;
using System.Xml;
using Sgml;

namespace RenriVel.HtmlOperations
{
    /// <summary>
    /// Copies HTML node by node from an SgmlReader to an XmlWriter. Each Read writes the node read
    /// before (unless Handled was called for it) and moves to the next one, so callers and
    /// handlers can write their own output in place of a node. The writer made here for a text
    /// output takes prefixed names as they are (o:p, xmlns:v), as HTML mail carries them.
    /// </summary>
    public class HtmlRewriter : IDisposable
    {
        private readonly SgmlReader reader;
        private readonly XmlWriter writer;
        private readonly StringWriter output;
        private readonly bool ownsWriter;
        private bool pending;
        private bool handled;

        public SgmlReader Reader => reader;

        public XmlWriter Writer => writer;

        public HtmlRewriter(string html)
            : this(new StringReader(html ?? string.Empty), new StringWriter())
        {
        }

        public HtmlRewriter(TextReader input, TextWriter outputWriter)
            : this(input, new XmlTextWriter(outputWriter) { Namespaces = false })
        {
            output = outputWriter as StringWriter;
            ownsWriter = true;
        }

        public HtmlRewriter(string html, XmlWriter writer)
            : this(new StringReader(html ?? string.Empty), writer)
        {
        }

        public HtmlRewriter(TextReader input, XmlWriter writer)
        {
            reader = new SgmlReader();
            reader.InputStream = input;
            reader.DocType = "HTML";
            reader.Fragment = true;
            this.writer = writer;
        }

        public static HtmlRewriter Create(string html)
        {
            return new HtmlRewriter(html);
        }

        /// <summary>
        /// Writes the pending node unless it was handled, then reads the next one.
        /// </summary>
        public bool Read()
        {
            if (pending && !handled)
            {
                HtmlUtils.WriteShallowNode(reader, writer, false);
            }

            handled = false;
            pending = reader.Read();
            return pending;
        }

        /// <summary>
        /// Marks the current node as written by the caller, so it is not copied.
        /// </summary>
        public void Handled()
        {
            handled = true;
        }

        /// <summary>
        /// Reads the whole input; the first handler that answers true for a node has written it.
        /// </summary>
        public void Rewrite(params IHtmlRewriterHandler[] handlers)
        {
            while (Read())
            {
                foreach (IHtmlRewriterHandler handler in handlers)
                {
                    if (handler.Rewrite(reader, writer))
                    {
                        Handled();
                        break;
                    }
                }
            }
        }

        public void Flush()
        {
            writer.Flush();
        }

        public string GetRewrittenHtml()
        {
            writer.Flush();
            return output?.ToString();
        }

        public void Close()
        {
            reader.Close();
            writer.Flush();
        }

        public void Dispose()
        {
            Close();

            if (ownsWriter)
            {
                writer.Dispose();
            }
        }
    }
}
