/*
 * Wraps an SgmlReader that parses HTML as a fragment and turns its node stream into classified
 * fragments. It reports a body start and a body end even when the markup lacks body tags. Read
 * stops on elements, end tags and synthesized fragments, setting FragmentType and IsTagDefined;
 * other node kinds go to the overridable handleDefault and are passed over. When a body must be
 * synthesized, Read returns the synthetic fragment first and queues closures that replay the
 * triggering node on later calls, so callers see BodyStart before the first content. Parse errors
 * end reading as if the input had ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Sgml;

namespace RenriVel.Utils
{
    /// <summary>
    /// Classifies the node the reader sits on after Read; BodyStart and BodyEnd may be synthesized
    /// with no matching node.
    /// </summary>
    public enum HtmlFragmentType
    {
        DocumentBegin,
        Unknown,
        BodyStart,
        BodyEnd,
        Style,
        HeadStart,
        HeadEnd,
        Element,
        EndElement,
        HtmlStart,
        HtmlEnd,
        // Handled by the response composer; this reader does not report them.
        AdditionalInfo,
        Comment,
    }

    /// <summary>
    /// Reads HTML documents and synthesizes non-existent tags, such as HEAD or BODY.
    /// Exposes an XmlReader interface.
    /// </summary>
    public class HtmlReader : IDisposable
    {
        private SgmlReader reader;
        private HtmlFragmentType fragmentType;
        /// <summary>
        /// False while a synthesized body fragment is current, meaning Reader does not describe it;
        /// set to true for every node read from the input.
        /// </summary>
        private bool isTagDefined;

        /// <summary>
        /// Pending steps run by later Read calls before the parser advances; each returns the value
        /// Read should return.
        /// </summary>
        private Queue<ReadDelegate> readActions = new Queue<ReadDelegate>();
        private delegate bool ReadDelegate();
        /// <summary>
        /// Set by a real or synthesized body start, which blocks any further body start.
        /// </summary>
        private bool bodyFound = false;
        /// <summary>
        /// Set only by a literal body tag.
        /// </summary>
        private bool bodyTagFound = false;
        /// <summary>
        /// Set by a literal or synthesized body end, so the end of input does not close the body
        /// twice.
        /// </summary>
        private bool bodyClosed = false;
        /// <summary>
        /// True between a non-empty head start tag and its end tag, so head content does not open a
        /// synthetic body.
        /// </summary>
        private bool readingHead = false;

        public bool IsTagDefined
        {
            get { return isTagDefined; }
        }

        public XmlReader Reader
        {
            get
            {
                return reader;
            }
        }

        public HtmlFragmentType FragmentType
        {
            get
            {
                return fragmentType;
            }
        }

        public HtmlReader(TextReader input)
        {
            reader = new SgmlReader();
            reader.InputStream = input;
            reader.DocType = "HTML";
            // Fragment mode lets input without a single root element parse, and DocType HTML makes
            // SgmlReader apply its built-in HTML DTD.
            reader.Fragment = true;
            // DocumentBegin marks that nothing has been read yet; HtmlComposer relies on it to
            // skip writing.
            fragmentType = HtmlFragmentType.DocumentBegin;
        }

        public virtual bool Read()
        {
            bool result;
            // Queued steps run first and do not advance the parser, so the node that triggered a
            // synthetic fragment is reported again from the current reader position.
            if (readActions.Count > 0)
            {
                result = readActions.Dequeue()();
            }
            else
            {
                try
                {
                    // read from the start of the document in case
                    // html/head are missing from some documents
                    while (reader.Read())
                    {
                        // Reset for each parsed node, clearing the false left by a synthetic
                        // fragment.
                        isTagDefined = true;

                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            fragmentType = HtmlFragmentType.Unknown;

                            if (isTag("html"))
                            {
                                fragmentType = HtmlFragmentType.HtmlStart;
                                return true;
                            }

                            if (isTag("head"))
                            {
                                readingHead = !reader.IsEmptyElement;
                                fragmentType = HtmlFragmentType.HeadStart;
                                return true;
                            }

                            if (isTag("style"))
                            {
                                fragmentType = HtmlFragmentType.Style;
                                return true;
                            }

                            // A second body tag fails this test and is reported as a plain
                            // Element.
                            if (isTag("body") && !bodyFound)
                            {
                                bodyTagFound = bodyFound = true;
                                fragmentType = HtmlFragmentType.BodyStart;
                                return true;
                            }

                            // Content before any body tag, such as <p> directly after </head>,
                            // opens a synthetic body: this call returns BodyStart with
                            // IsTagDefined false, and the next call returns the p element as
                            // Element.
                            if (checkBodyStart())
                            {
                                bodyStart();
                                readActions.Enqueue(() =>
                                {
                                    fragmentType = HtmlFragmentType.Element;
                                    return readCurrentState();
                                });
                                return true;
                            }

                            fragmentType = HtmlFragmentType.Element;
                            return true;
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            fragmentType = HtmlFragmentType.EndElement;
                            if (isTag("html"))
                            {
                                // For </html> with an open body, the sequence is a synthetic
                                // BodyEnd, then the html end tag as EndElement.
                                if (bodyFound && !bodyClosed)
                                {
                                    bodyEnd();
                                    readActions.Enqueue(() =>
                                    {
                                        fragmentType = HtmlFragmentType.EndElement;
                                        return readCurrentState();
                                    });
                                    return true;
                                }

                                // With no body at all, </html> takes three Read calls: BodyStart,
                                // BodyEnd, then the html end tag.
                                if (!bodyFound)
                                {
                                    bodyStart();
                                    readActions.Enqueue(bodyEnd);
                                    readActions.Enqueue(() =>
                                    {
                                        fragmentType = HtmlFragmentType.EndElement;
                                        return readCurrentState();
                                    });
                                    return true;
                                }
                            }
                            else if (isTag("body"))
                            {
                                fragmentType = HtmlFragmentType.BodyEnd;
                                bodyClosed = true;
                                return true;
                            }
                            else if (isTag("head"))
                            {
                                readingHead = false;
                                fragmentType = HtmlFragmentType.HeadEnd;
                                return true;
                            }

                            // Other end tags keep the EndElement type.
                            return true;
                        }
                        else
                        {
                            // A text node outside head and before any body opens a synthetic body
                            // and is replayed as Unknown. Any other node, including whitespace,
                            // goes to handleDefault, and the loop continues without returning.
                            if (checkBodyStart())
                            {
                                bodyStart();
                                readActions.Enqueue(() =>
                                {
                                    fragmentType = HtmlFragmentType.Unknown;
                                    return readCurrentState();
                                });
                                return true;
                            }

                            handleDefault();
                        }
                    }
                }
                catch (XmlException)
                {
                    // attempt to recover from malformed document without losing content
                }
                catch (SgmlParseException)
                {
                }

                // body still open at the end of the document, need to close it off
                if (bodyFound && !bodyClosed)
                {
                    // On the next call, once the parser yields no more nodes, bodyFound and
                    // bodyClosed are both set, so Read returns false.
                    bodyEnd();
                    result = true;
                }
                else if (!bodyFound)
                {
                    // must insert a synthetic BODY element.
                    bodyStart();
                    // Empty input therefore yields BodyStart, then BodyEnd, both with IsTagDefined
                    // false, and then false.
                    readActions.Enqueue(bodyEnd);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Restores IsTagDefined so the parser's current node can be replayed after a synthetic
        /// fragment; the queued closure sets FragmentType first.
        /// </summary>
        private bool readCurrentState()
        {
            isTagDefined = true;
            return true;
        }

        private bool bodyEnd()
        {
            isTagDefined = false;
            fragmentType = HtmlFragmentType.BodyEnd;
            bodyClosed = true;
            return true;
        }

        private bool bodyStart()
        {
            bodyFound = true;
            isTagDefined = false;
            fragmentType = HtmlFragmentType.BodyStart;
            return true;
        }

        /// <summary>
        /// True only while no body has started, no body tag has been seen and no head is open, and
        /// only for a text node or an element not named html; style and body elements are
        /// classified before this is reached.
        /// </summary>
        private bool checkBodyStart()
        {
            return !bodyTagFound && !bodyFound && !readingHead &&
                   (reader.NodeType == XmlNodeType.Text ||
                    (reader.NodeType == XmlNodeType.Element && fragmentType != HtmlFragmentType.Style &&
                     fragmentType != HtmlFragmentType.BodyStart &&
                     !reader.Name.Equals("html", StringComparison.InvariantCultureIgnoreCase)));
        }

        private bool isTag(string name)
        {
            return reader.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Called for each node Read passes over instead of returning: any node other than an
        /// element or end tag that does not open a synthetic body, such as comments, whitespace or
        /// text inside head. It does nothing here, and HtmlComposer overrides it to write the node.
        /// </summary>
        protected virtual void handleDefault()
        {
        }

        #region IDisposable Members
        public void Dispose()
        {
            // Closes the TextReader handed to the constructor, then the parser.
            reader.InputStream.Close();
            reader.Close();
        }
        #endregion
    }
}
