/*
 * Lets a subclass replace or drop image URLs while HTML is copied node by node from an XmlReader
 * to an XmlWriter. Rewrite sends img elements, and the background-image in a body style attribute,
 * through ProcessHtmlElement. Text, CDATA and comments inside a style element go through
 * ProcessStyles and the recursive ProcessCssTerm. Both paths ask the virtual OnProcessImage hook
 * about each URL, and they write the node themselves only when the hook asks for a change. The
 * readingStyle flag carries state between calls, so one instance must see the nodes in document
 * order.
 */
using System;
using System.Drawing;
using System.IO;
using RenriVel.Streams;
using System.Xml;
using ExCSS;

namespace RenriVel.HtmlOperations
{
    public class HtmlImageRewriterHandler : IHtmlRewriterHandler
    {
        #region Private members

        /// <summary>
        /// True between a style start tag and its end tag; Rewrite sets and clears it as it sees
        /// those nodes.
        /// </summary>
        private bool readingStyle;

        #endregion

        #region Public members

        public bool Rewrite(XmlReader reader, XmlWriter writer)
        {
            bool retVal = true;

            if (reader.NodeType == XmlNodeType.Element)
            {
                if (reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
                {
                    readingStyle = true;
                }
                retVal = !ProcessHtmlElement(reader, writer);
            }
            else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
            {
                readingStyle = false;
            }
            else if (readingStyle)
            {
                if (reader.NodeType == XmlNodeType.CDATA ||
                    reader.NodeType == XmlNodeType.Text ||
                    reader.NodeType == XmlNodeType.Comment)
                {
                    retVal = !ProcessStyles(reader, writer);
                }
            }

            // The double negation makes the result true exactly when ProcessHtmlElement or
            // ProcessStyles reported the node as handled. With the base hook, neither ever does,
            // so the result is always false.
            return !retVal;
        }

        #endregion

        #region Private methods

        private bool ProcessHtmlElement(XmlReader reader, XmlWriter writer)
        {
            string imgSrc = null;
            Size size = Size.Empty;
            bool isBody = false;
            string styleAttr = null;
            if (reader.Name.Equals("img", StringComparison.InvariantCultureIgnoreCase))
            {
                imgSrc = reader.GetAttribute("src");
                string width = reader.GetAttribute("width");
                string height = reader.GetAttribute("height");

                // A missing or non-numeric width or height leaves 0, so a bare img gives the hook
                // a 0 by 0 size.
                int.TryParse(width, out int intWidth);
                int.TryParse(height, out int intHeight);

                size = new Size(intWidth, intHeight);
            }
            else if (reader.Name.Equals("body", StringComparison.InvariantCultureIgnoreCase))
            {
                styleAttr = reader.GetAttribute("style");
                try
                {
                    // Parse background
                    Parser parser = new Parser();
                    using (ScatteredMemoryStream memStream = new ScatteredMemoryStream())
                    {
                        using (StreamWriter sw = new StreamWriter(memStream))
                        {
                            // The style attribute is wrapped as "* { ... }" so it parses as a
                            // one-rule stylesheet. The stream must be flushed and rewound to 0
                            // before the parser reads it.
                            sw.Write("* { ");
                            sw.Write(styleAttr);
                            sw.Write(" }");
                            sw.Flush();
                            memStream.Position = 0;
                            StyleSheet stylesheet = parser.Parse(memStream);
                            foreach (StyleRule rule in stylesheet.StyleRules)
                            {
                                foreach (Property prop in rule.Declarations)
                                {
                                    // Only a background-image with a single primitive term is
                                    // taken as the URL; break leaves only the inner loop.
                                    if (prop.Name.Equals("background-image", StringComparison.InvariantCultureIgnoreCase) && prop.Term is PrimitiveTerm)
                                    {
                                        imgSrc = (((PrimitiveTerm)prop.Term).Value as string);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }

                // A body whose style could not be parsed keeps imgSrc null, so it is not rewritten
                // below.
                isBody = true;
            }

            if (!string.IsNullOrEmpty(imgSrc) && OnProcessImage(imgSrc, size, out string newImgSrc))
            {
                // With a null replacement nothing is written, yet true is returned, so the element
                // counts as handled without any output.
                if (newImgSrc == null)
                {
                    return true;
                }

                HtmlUtils.WriteElementStart(reader, writer, false);

                if (isBody)
                {
                    if (!string.IsNullOrEmpty(styleAttr))
                    {
                        // The new URL replaces every occurrence of the old one in the raw style
                        // text by plain string replacement, not by editing the parsed CSS.
                        writer.WriteAttributeString("style", styleAttr.Replace(imgSrc, newImgSrc));
                    }
                }
                else
                {
                    writer.WriteAttributeString("src", newImgSrc);
                }

                // The filter skips the attribute already written above, style for body or src for
                // img, so that it is not emitted twice.
                HtmlUtils.WriteAttributes(reader, writer, () =>
                {
                    if (isBody && reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return false;
                    }
                    if (!isBody && reader.Name.Equals("src", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return false;
                    }
                    return true;
                });

                // Only a self-closing element is closed here; an element with content stays open
                // for its own end node.
                if (reader.IsEmptyElement)
                {
                    writer.WriteEndElement();
                }

                return true;
            }

            return false;
        }

        private bool ProcessStyles(XmlReader reader, XmlWriter writer)
        {
            string style = reader.Value;

            // A quick, case-sensitive check that skips parsing for style text without "url(".
            if (!style.Contains("url("))
            {
                return false;
            }

            StyleSheet stylesheet;

            try
            {
                Parser parser = new Parser();
                stylesheet = parser.Parse(style);
            }
            catch { return false; }

            try
            {
                bool somethingChanged = false;

                foreach (StyleRule rule in stylesheet.StyleRules)
                {
                    foreach (Property prop in rule.Declarations)
                    {
                        if (ProcessCssTerm(prop.Term, out var newTerm))
                        {
                            prop.Term = newTerm;
                            somethingChanged = true;
                        }
                    }
                }

                // Rules are written only when some term changed. Each rule is then written as its
                // own text followed by a newline, and the method returns true.
                if (somethingChanged)
                {
                    foreach (StyleRule rule in stylesheet.StyleRules)
                    {
                        writer.WriteValue(rule.ToString());
                        writer.WriteWhitespace(Environment.NewLine);
                    }
                }

                return somethingChanged;
            }
            catch { }

            return false;
        }

        private bool ProcessCssTerm(Term term, out Term newTerm)
        {
            if (term is TermList termList)
            {
                TermList newTermList = new TermList();
                bool foundChange = false;
                // Separators are copied between items, so a list of n terms gets n−1 separators in
                // the same places.
                for (int i = 0; i < termList.Length; i++)
                {
                    if (ProcessCssTerm(termList[i], out Term newSubTerm))
                    {
                        foundChange = true;
                    }
                    newTermList.AddTerm(newSubTerm);

                    if (i != termList.Length - 1)
                    {
                        newTermList.AddSeparator(termList.Separator(i));
                    }
                }
                // When no item changed, the original list is returned instead of the copy.
                newTerm = foundChange ? newTermList : term;
                return foundChange;
            }
            else if (term is PrimitiveTerm primTerm && primTerm.PrimitiveType == UnitType.Uri)
            {
                string url = primTerm.Value as string ?? string.Empty;
                // CSS URLs have no size, so the hook gets Size.Empty. On true, the new URL is
                // stored wrapped in double quotes, so b.png becomes "b.png".
                if (OnProcessImage(url, Size.Empty, out string newUrl))
                {
                    newTerm = new PrimitiveTerm(UnitType.Uri, "\"" + newUrl + "\"");
                    return true;
                }
            }

            newTerm = term;
            return false;
        }

        /// <summary>
        /// Override to act on a URL: return true and set newUrl. For an img or body element,
        /// setting null causes nothing to be written. img elements pass their parsed width and
        /// height, while body and CSS URLs pass Size.Empty. This base version keeps the URL and
        /// declines.
        /// </summary>
        protected virtual bool OnProcessImage(string url, Size size, out string newUrl)
        {
            newUrl = url;
            return false;
        }

        #endregion

        public static bool IsSvgImage(string path)
        {
            // The extension is compared case-insensitively with its dot, so Icon.SVG counts as
            // SVG.
            return Path.GetExtension(path).Equals(".svg", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsWebpImage(string path)
        {
            return Path.GetExtension(path).Equals(".webp", StringComparison.OrdinalIgnoreCase);
        }
    }
}
