/*
 * Streams HTML through an HtmlRewriter and lets the virtual OnProcessImage replace each image URL
 * it finds. It looks at img src, a body style's background-image, and url() values inside style
 * elements. A node is re-emitted and marked handled only when one of its URLs actually changes.
 * The base OnProcessImage changes nothing, so subclasses decide the replacements. If the markup
 * fails to parse, the input HTML is returned unchanged.
 */
using ExCSS;
using RenriVel.HtmlOperations;
using Sgml;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Term = ExCSS.Term;

namespace RenriVel.Utils
{
    public class HtmlImageRewriter
    {
        private string html;

        public HtmlImageRewriter(string html)
        {
            this.html = html;
        }

        public string RewriteHtml()
        {
            HtmlRewriter rewriter = new(html);
            try
            {
                // Tracks whether the reader is inside a style element, so that only text, CDATA or
                // comment nodes there are parsed as CSS.
                bool inStyleTag = false;
                while (rewriter.Read())
                {
                    bool handleNode = true;
                    if (rewriter.Reader.NodeType == XmlNodeType.Element)
                    {
                        // The style element itself still goes through ProcessHtmlElement; the flag
                        // only affects the nodes after it.
                        if (rewriter.Reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
                            inStyleTag = true;

                        handleNode = !ProcessHtmlElement(rewriter.Reader, rewriter.Writer);
                    }
                    else if (rewriter.Reader.NodeType == XmlNodeType.EndElement &&
                        rewriter.Reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
                    {
                        inStyleTag = false;
                    }
                    else if (inStyleTag && (rewriter.Reader.NodeType == XmlNodeType.CDATA ||
                        rewriter.Reader.NodeType == XmlNodeType.Text ||
                        rewriter.Reader.NodeType == XmlNodeType.Comment))
                    {
                        handleNode = !ProcessStyles(rewriter.Reader, rewriter.Writer);
                    }

                    // Handled is called only when a Process method returned true, which happens
                    // after it has written its own replacement for the node.
                    if (!handleNode)
                        rewriter.Handled();
                }
            }
            catch (SgmlParseException)
            {
                // A parse failure discards any partial output and returns the original HTML.
                return html;
            }
            rewriter.Close();
            return rewriter.GetRewrittenHtml();
        }

        /// <summary>
        /// Returns true only after writing a replacement element start; false leaves the node to
        /// the rewriter.
        /// </summary>
        private bool ProcessHtmlElement(XmlReader reader, XmlWriter writer)
        {
            string? imageSrc = null;
            Size imageSize = Size.Empty;
            bool hasBodyStylePart = false;
            string? bodyStyleProperty = null;
            if (reader.Name.Equals("img", StringComparison.InvariantCultureIgnoreCase))
            {
                imageSrc = reader.GetAttribute("src");
                string? imgWidthStr = reader.GetAttribute("width");
                string? imgHeightStr = reader.GetAttribute("height");

                // A missing or non-numeric width or height parses as 0, so the size passed on can
                // be empty.
                int.TryParse(imgWidthStr, out int imgWidth);
                int.TryParse(imgHeightStr, out int imgHeight);

                imageSize = new(imgWidth, imgHeight);
            }
            else if (reader.Name.Equals("body", StringComparison.InvariantCultureIgnoreCase))
            {
                bodyStyleProperty = reader.GetAttribute("style");
                try
                {
                    Parser parser = new();
                    // The inline declarations are wrapped in braces so the CSS parser reads them
                    // as one rule. A null style gives an empty rule.
                    StyleSheet styleSheet = parser.Parse("{ " + bodyStyleProperty + " }");
                    foreach (StyleRule styleRule in styleSheet.StyleRules)
                    {
                        foreach (Property property in styleRule.Declarations)
                        {
                            if (property.Name.Equals("background-image", StringComparison.InvariantCultureIgnoreCase) &&
                                property.Term is PrimitiveTerm term)
                            {
                                imageSrc = term.Value as string;
                                // Ends the scan of this rule's declarations at the first
                                // background-image value.
                                break;
                            }
                        }
                    }
                }
                catch { }
                // Set even when no image was found or parsing failed. It matters only if imageSrc
                // is non-empty below.
                hasBodyStylePart = true;
            }

            if (!string.IsNullOrEmpty(imageSrc))
            {
                if (OnProcessImage(imageSrc, imageSize, out string? newImageSrc))
                {
                    HtmlUtils.WriteElementStart(reader, writer, false);

                    if (hasBodyStylePart)
                    {
                        if (!string.IsNullOrEmpty(bodyStyleProperty))
                        {
                            // string.Replace swaps every occurrence of the old URL inside the
                            // style value and keeps the other declarations as they were.
                            writer.WriteAttributeString("style",
                                bodyStyleProperty.Replace(imageSrc, newImageSrc));
                        }
                    }
                    else
                    {
                        writer.WriteAttributeString("src", newImageSrc);
                    }

                    // Maps each attribute local name already written to its namespace URI, so
                    // repeated attributes can be detected.
                    Dictionary<string, string?> handledAttributes = new();

                    while (reader.MoveToNextAttribute())
                    {
                        // Namespace declarations with an empty value are dropped.
                        if (reader.Prefix.ToLower() == "xmlns" &&
                            string.IsNullOrEmpty(reader.Value))
                            continue;

                        // Skips the attribute already rewritten above so it is not written twice.
                        if ((hasBodyStylePart && reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase)) ||
                            (!hasBodyStylePart && reader.Name.Equals("src", StringComparison.InvariantCultureIgnoreCase)))
                            continue;

                        // A repeat of a name and namespace already written is kept only if it has
                        // a namespace, and is then written without the namespace URI. Repeats
                        // without a namespace are dropped.
                        if (handledAttributes.ContainsKey(reader.LocalName) && handledAttributes[reader.LocalName] == reader.NamespaceURI)
                        {
                            if (!string.IsNullOrEmpty(reader.NamespaceURI))
                                writer.WriteAttributeString(reader.Prefix, reader.LocalName, null, reader.Value);
                        }
                        else
                        {
                            writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, reader.Value);
                            handledAttributes[reader.LocalName] = reader.NamespaceURI;
                        }
                    }
                    // Moves the reader back from its attributes to the element, so IsEmptyElement
                    // refers to the element.
                    reader.MoveToElement();

                    // A self-closing element has no end tag in the input, so it is closed here.
                    // Other elements stay open for their own end tag.
                    if (reader.IsEmptyElement)
                    {
                        writer.WriteEndElement();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rewrites url() values in a style block's text. Returns false, leaving the text
        /// unchanged, when there is no url(, the CSS fails to parse, or no URL changed.
        /// </summary>
        private bool ProcessStyles(XmlReader reader, XmlWriter writer)
        {
            string styleSheetSrc = reader.Value;
            if (!styleSheetSrc.Contains("url("))
                return false;

            StyleSheet styleSheet;
            try
            {
                Parser parser = new();
                styleSheet = parser.Parse(styleSheetSrc);
            }
            catch
            {
                return false;
            }

            try
            {
                bool result = false;
                foreach (StyleRule styleRule in styleSheet.StyleRules)
                {
                    foreach (Property property in styleRule.Declarations)
                    {
                        // A declaration's term is replaced only if some URL inside it changed.
                        if (ProcessCssTerm(property.Term, out Term newTerm))
                        {
                            property.Term = newTerm;
                            result = true;
                        }
                    }
                }

                if (result)
                {
                    // Once any URL changed, every style rule is written back from the parser's
                    // serialisation, each followed by a newline.
                    foreach (var rule in styleSheet.StyleRules)
                    {
                        writer.WriteValue(rule.ToString());
                        writer.WriteWhitespace(Environment.NewLine);
                    }
                }
                return result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Walks a term recursively. newTerm is a rebuilt term only when some URI inside it was
        /// replaced; otherwise it is the original term.
        /// </summary>
        private bool ProcessCssTerm(Term term, out Term newTerm)
        {
            if (term is TermList termList)
            {
                // The list is rebuilt item by item, copying the separator after each item except
                // the last, so order and punctuation are kept.
                TermList newTermList = new();
                bool result = false;
                for (int i = 0; i < termList.Length; i++)
                {
                    if (ProcessCssTerm(termList[i], out Term t))
                        result = true;
                    newTermList.AddTerm(t);

                    if (i != termList.Length - 1)
                    {
                        newTermList.AddSeparator(termList.Separator(i));
                    }
                }
                newTerm = result ? newTermList : term;
                return result;
            }

            // Only URI terms are offered to OnProcessImage, with an empty size because CSS values
            // carry none.
            if (term is PrimitiveTerm pTerm && pTerm.PrimitiveType == UnitType.Uri)
            {
                string imageSrc = (term as PrimitiveTerm)!.Value as string ?? string.Empty;
                if (OnProcessImage(imageSrc, Size.Empty, out string newImageSrc))
                {
                    // The new URL is wrapped in double quotes inside the term value.
                    newTerm = new PrimitiveTerm(UnitType.Uri, $"\"{newImageSrc}\"");
                    return true;
                }
            }
            newTerm = term;
            return false;
        }

        /// <summary>
        /// The default keeps every URL. Derived classes override it to return true along with a new
        /// URL.
        /// </summary>
        protected virtual bool OnProcessImage(string url, Size size, out string newUrl)
        {
            newUrl = url;
            return false;
        }
    }
}
