using Sgml;
using System;
using System.Xml;

namespace RenriVel.HtmlOperations
{
    /// <summary>
    /// Does not generate CDATA for style tags. If we don't do this, the SGML reader
    /// will mangle the CDATA content, meaning it'll remove comments, and if CDATA
    /// content isn't terminated it'll continue to read as if the CDATA was terminated.
    /// </summary>
    public class SgmlNoCdataStyleReader : SgmlReader
    {
        bool readingStyle = false;
        XmlNodeType? fakedNodeType = null;

        /// <summary>
        /// While a style block is being read, a CDATA node is reported as Text; every other node
        /// keeps its own type.
        /// </summary>
        public override XmlNodeType NodeType => fakedNodeType ?? base.NodeType;

        public override bool Read()
        {
            // The override applies only to the current node, so it is reset before each read.
            fakedNodeType = null;
            bool read = base.Read();

            if (read)
            {
                if (NodeType == XmlNodeType.Element)
                {
                    // Style element names are matched case-insensitively, as HTML tag names are.
                    if (Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
                    {
                        readingStyle = true;
                        return read;
                    }
                }
                else if (NodeType == XmlNodeType.EndElement)
                {
                    if (Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
                    {
                        readingStyle = false;
                        return read;
                    }
                }
                else if (readingStyle)
                {
                    // Only Text, CDATA and Comment nodes inside a style block are handled here;
                    // nested elements end the block only at the style end tag.
                    if (NodeType == XmlNodeType.CDATA || NodeType == XmlNodeType.Text || NodeType == XmlNodeType.Comment)
                    {
                        if (NodeType == XmlNodeType.CDATA)
                        {
                            fakedNodeType = XmlNodeType.Text;
                        }

                        return read;
                    }
                }
            }

            return read;
        }
    }
}
