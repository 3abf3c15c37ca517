/*
 * Rewrites HTML read through HtmlReader into an XmlWriter one node at a time, either into an
 * internal buffer returned by GetComposedHtml or straight into a caller's stream. A caller loops
 * on Read and inspects FragmentType and Reader. Each node the caller leaves unhandled is written
 * on the following Read call, so setting Handled before calling Read again suppresses that node.
 * Synthesized body fragments are never written, because IsTagDefined is false for them. With
 * WriteBodyOnly set, nodes outside the body are filtered out. RewriteTagsForEmbedding is forwarded
 * to the writer only for nodes outside the body.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using RenriVel.Common.UI;
using RenriVel.HtmlOperations;

namespace RenriVel.Utils
{
    /// <summary>
    /// Composes HTML fragments, taking care of non-existent tags, such as body,
    /// which are synthesized if there is no body tag in the content.
    /// </summary>
    public class HtmlComposer : HtmlReader
    {
        private XmlWriter htmlWriter;
        private StringBuilder output;
        /// <summary>
        /// Reset to false by each Read, after the pending node has been written or skipped.
        /// </summary>
        private bool handled;
        private bool rewriteTagsForEmbedding;
        /// <summary>
        /// True from a BodyStart fragment until the BodyEnd fragment has been written; nodes in
        /// between pass the WriteBodyOnly filter and are written without the embedding rewrite.
        /// </summary>
        private bool insideBody;
        /// <summary>
        /// Tracks whether a head start tag was seen without its end tag; only the WriteBodyOnly
        /// filter reads it.
        /// </summary>
        private bool insideHead;
        private bool writeBodyOnly;

        public bool RewriteTagsForEmbedding
        {
            get
            {
                return rewriteTagsForEmbedding;
            }
            set
            {
                rewriteTagsForEmbedding = value;
            }
        }

        public bool WriteBodyOnly
        {
            get
            {
                return writeBodyOnly;
            }
            set
            {
                writeBodyOnly = value;
            }
        }

        public virtual XmlWriter HtmlWriter
        {
            get
            {
                return htmlWriter;
            }
        }

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public HtmlComposer(Stream inputStream)
            : this(new StreamReader(inputStream))
        { }

        public HtmlComposer(TextReader input)
            : base(input)
        {
            output = new StringBuilder();
            // Fragment conformance lets the writer accept several top-level nodes and bare text,
            // and with CheckCharacters off, characters invalid in XML are written instead of
            // throwing.
            htmlWriter = XmlWriter.Create(output,
                new XmlWriterSettings { CheckCharacters = false, ConformanceLevel = ConformanceLevel.Fragment });
        }

        /// <summary>
        /// Writes the composed HTML to <paramref name="outputStream"/> (UTF-8, left open; flushed when
        /// reading ends) instead of collecting it for GetComposedHtml.
        /// </summary>
        public HtmlComposer(Stream inputStream, Stream outputStream)
            : this(new StreamReader(inputStream), outputStream)
        { }

        public HtmlComposer(TextReader input, Stream outputStream)
            : base(input)
        {
            output = new StringBuilder();
            // The caller's stream is left open and receives UTF-8 without a byte-order mark; the
            // builder stays empty in this mode, so GetComposedHtml returns an empty string.
            htmlWriter = XmlWriter.Create(outputStream,
                new XmlWriterSettings { CheckCharacters = false, ConformanceLevel = ConformanceLevel.Fragment, CloseOutput = false, Encoding = new UTF8Encoding(false) });
        }

        /// <summary>
        /// Acts only when the reader sits on a non-empty style start tag and otherwise returns
        /// null. It consumes nodes up to the first style end tag and leaves the reader there. Text,
        /// CDATA and comment values are collected as escaped string content, while other nodes are
        /// copied through WriteShallowNode; for example, &lt;style&gt;p{color:red}&lt;/style&gt;
        /// yields "p{color:red}".
        /// </summary>
        public string ReadCurrentStyle()
        {
            if (Reader.NodeType == XmlNodeType.Element &&
                Reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase) &&
                !Reader.IsEmptyElement)
            {
                StringBuilder output = new StringBuilder();
                XmlWriter writer = XmlWriter.Create(output,
                    new XmlWriterSettings { CheckCharacters = false, ConformanceLevel = ConformanceLevel.Fragment });

                while (Reader.Read())
                {
                    if (Reader.NodeType == XmlNodeType.EndElement &&
                        Reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
                    {
                        break;
                    }

                    if (Reader.NodeType == XmlNodeType.CDATA || Reader.NodeType == XmlNodeType.Text ||
                        Reader.NodeType == XmlNodeType.Comment)
                    {
                        writer.WriteString(Reader.Value);
                    }
                    else
                    {
                        HtmlUtils.WriteShallowNode(Reader, writer, false);
                    }
                }

                writer.Flush();
                return output.ToString();
            }
            return null;
        }

        public string GetComposedHtml()
        {
            // Flushing first moves buffered writer content into the builder, so repeated calls
            // each return everything written so far.
            htmlWriter.Flush();
            return output.ToString();
        }

        public override bool Read()
        {
            // Set before writing, so the body start tag itself counts as inside the body and is
            // not rewritten for embedding.
            if (FragmentType == HtmlFragmentType.BodyStart)
                insideBody = true;

            // Writes the node the previous Read stopped on, unless the caller marked it Handled,
            // it is a synthesized body tag (IsTagDefined false), or nothing has been read yet.
            if (IsTagDefined && !handled &&
                FragmentType != HtmlFragmentType.DocumentBegin)
            {
                handleDefault();
            }

            // Cleared only after writing, so the body end tag is still written as inside the body.
            if (FragmentType == HtmlFragmentType.BodyEnd)
                insideBody = false;

            handled = false;

            // Nodes the base reader passes over without returning, such as comments or whitespace,
            // are written by handleDefault during this call.
            if (base.Read())
                return true;

            // At the end everything written so far reaches the output.
            htmlWriter.Flush();
            return false;
        }

        protected override void handleDefault()
        {
            var output = true;

            // Outside the body, head start and end tags are dropped and update insideHead, and
            // whitespace is dropped. Any other node is kept only if it is named html or lies
            // inside the head. A comment before the body has an empty name, so it is dropped,
            // while a title element inside head is kept.
            if (writeBodyOnly)
            {
                if (!insideBody)
                {
                    if (string.Equals(Reader.Name, "head", StringComparison.OrdinalIgnoreCase))
                    {
                        insideHead = Reader.NodeType == XmlNodeType.Element;
                        output = false;
                    }
                    else if ((!string.Equals(Reader.Name, "html", StringComparison.OrdinalIgnoreCase) && !insideHead) ||
                             Reader.NodeType == XmlNodeType.Whitespace)
                    {
                        output = false;
                    }
                }
            }
            if (output)
                HtmlUtils.WriteShallowNode(Reader, htmlWriter, !insideBody && RewriteTagsForEmbedding);
        }
    }
}
