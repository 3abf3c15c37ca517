/*
 * Walks an HTML fragment node by node with an SGML reader and rewrites it through an XML writer,
 * cutting each text node into words and handing every word to an overridable handler that writes
 * it back, possibly changed. A word that runs to the end of a text node may continue after inline
 * formatting tags. Those tags and the word pieces are held in a second, temporary writer until the
 * word ends, and the recorded markup is then passed on as one fragment. Subclasses plug in through
 * BeforeStart, OnWordFound, OnWordInFragmentFound, WriteShallowNode and IgnoredTagsWithClasses.
 * ProcessHtml reports true when any handler returned true.
 */
using RenriVel.HtmlOperations;
using RenriVel.Streams;
using Sgml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace RenriVel.UI.SpellChecker;

public class HtmlWordsProcessor
{
    private XmlWriter writer;
    private Stream tempOutputStream;
    /// <summary>
    /// Mirrors the text and markup written during the walk, and also receives the inline tags and
    /// word pieces held back from writer while a word is pending.
    /// </summary>
    private XmlTextWriter tempWriter;
    /// <summary>
    /// Offset in tempOutputStream just after the start marker of the pending word;
    /// getTemporaryWriterFragment reads from here.
    /// </summary>
    private long tempWriterPos;
    private SgmlReader reader;

    protected XmlWriter Writer
    {
        get { return this.writer; }
    }

    protected SgmlReader Reader
    {
        get { return this.reader; }
    }

    /// <summary>
    /// Counts the words passed to the handlers in the current run. ProcessHtml resets it, and it is
    /// raised before each handler call, so a handler sees a 1-based position.
    /// </summary>
    private int wordIndex = 0;

    public int WordIndex
    {
        get { return this.wordIndex; }
    }

    /// <summary>
    /// The stream overload closes its writer before returning, so the stream holds the full result;
    /// rewinding to 0 lets it be read back as one string.
    /// </summary>
    public bool ProcessHtml(string input, out string output)
    {
        output = null;
        ScatteredMemoryStream stream = new ScatteredMemoryStream();
        bool returnValue = ProcessHtml(input, stream);
        stream.Position = 0;
        StreamReader sr = new StreamReader(stream);
        output = sr.ReadToEnd();
        return returnValue;
    }

    /// <summary>
    /// Returns true when at least one word handler returned true. A parse failure ends the walk
    /// early, keeps what was written so far and returns the flag as it stood.
    /// </summary>
    public bool ProcessHtml(string input, Stream outputStream)
    {
        this.reader = new SgmlReader();
        this.reader.InputStream = new StringReader(input);
        this.reader.DocType = "HTML";
        this.reader.Fragment = true;

        // CloseOutput false keeps the caller's stream open when writer is closed in finally, and
        // fragment conformance allows several top-level nodes.
        this.writer = XmlWriter.Create(outputStream, new XmlWriterSettings()
        {
            Encoding = Encoding.UTF8,
            CloseOutput = false,
            Indent = false,
            OmitXmlDeclaration = true,
            ConformanceLevel = ConformanceLevel.Fragment
        });

        this.tempOutputStream = new ScatteredMemoryStream();
        this.tempWriter = new XmlTextWriter(tempOutputStream, Encoding.UTF8);
        tempWriter.Formatting = Formatting.None;

        string currentWord = null;
        string prevWhitespaces = string.Empty;
        // True while a word that reached the end of a text node may still continue in a later one;
        // numElements counts the text pieces and inline tags gathered for it.
        bool incompleteWord = false;
        int numElements = 0;
        bool inStyle = false;
        bool inTitle = false;
        tempWriterPos = 0;

        wordIndex = 0;
        BeforeStart();

        bool returnValue = false;

        try
        {
            while (this.reader.Read())
            {
                // An element with spellcheck="false", in any letter case, is copied whole with its
                // subtree by WriteNode. The reader then sits on the node after the subtree, which
                // the checks below handle in this same pass.
                if (this.reader.NodeType == XmlNodeType.Element
                 && "false".Equals(this.reader.GetAttribute("spellcheck"), StringComparison.OrdinalIgnoreCase))
                {
                    WriteNode(this.reader, this.writer);
                }

                if (this.reader.NodeType == XmlNodeType.Whitespace)
                {
                    prevWhitespaces = this.reader.Value ?? string.Empty;
                }
                else if (this.reader.NodeType == XmlNodeType.Text
                 && !inTitle)
                {
                    // Whitespace that arrived as its own node is put in front of the next text, so
                    // a leading space there still ends a pending word.
                    string text = prevWhitespaces + this.reader.Value;
                    prevWhitespaces = string.Empty;

                    int wordStart = -1;
                    int prevEnd = -1;
                    // prevEnd is the last index of the previous word. The gap between it and the
                    // next word start, or the end of the text, is copied as-is to both writers.
                    for (int i = 0; i < text.Length; i++)
                    {
                        bool eol = i == text.Length - 1;
                        char c = text[i];

                        // Word characters are letters, digits, the ASCII apostrophe and the right
                        // single quote, so "don't" counts as one word.
                        if (char.IsLetterOrDigit(c) || c == '\'' || c == '’')
                        {
                            if (wordStart == -1)
                            {
                                wordStart = i;
                                if (i > 0)
                                {
                                    string writeString = text.Substring(prevEnd + 1, i - (prevEnd + 1));
                                    this.writer.WriteString(writeString);
                                    tempWriter.WriteString(writeString);
                                }
                            }

                            // A word touching the end of the text isn't finished yet. It starts or
                            // extends the pending word and goes only to tempWriter, not to writer.
                            if (eol)
                            {
                                string word = text.Substring(wordStart);

                                if (!incompleteWord)
                                {
                                    currentWord = word;
                                    incompleteWord = true;

                                    // The marker is written and flushed before the position is
                                    // taken, so the recorded fragment begins right after it, with
                                    // the word's first piece.
                                    tempWriter.WriteRaw("<span></span>");
                                    tempWriter.Flush();
                                    tempWriterPos = tempWriter.BaseStream?.Position ?? 0;

                                    numElements = 1;
                                }
                                else
                                {
                                    currentWord += word;
                                    numElements++;
                                }
                                tempWriter.WriteString(word);
                            }
                        }
                        else
                        {
                            // Trace for "Hel<b>lo</b> world": "Hel" starts a pending word, and
                            // <b>, "lo" and </b> raise numElements to 4. The leading space of "
                            // world" ends the word here, so the handler gets "Hello" with the
                            // fragment "Hel<b>lo</b><span></span>".
                            if (incompleteWord)
                            {
                                incompleteWord = false;

                                // When the pending word continues into this text, the letters
                                // before the current separator are its tail. possiblePrefix is
                                // null when the text began with a separator, and concatenating
                                // null leaves currentWord unchanged.
                                string possiblePrefix = wordStart >= 0 ? text.Substring(wordStart, i - wordStart) : null;

                                if (!string.IsNullOrEmpty(possiblePrefix))
                                    tempWriter.WriteString(possiblePrefix);

                                string htmlFragment = getTemporaryWriterFragment();
                                if (callWordInFragmentFound(currentWord + possiblePrefix, htmlFragment))
                                    returnValue = true;
                                currentWord = null;
                            }
                            else if (wordStart >= 0)
                            {
                                // A word lying wholly inside this text node goes straight to
                                // OnWordFound, which writes it to writer; tempWriter gets its own
                                // copy.
                                string word = text.Substring(wordStart, i - wordStart);
                                if (callWordFound(word))
                                    returnValue = true;
                                tempWriter.WriteString(word);
                            }

                            if (wordStart >= 0)
                            {
                                prevEnd = i - 1;
                                wordStart = -1;
                            }

                            if (eol)
                            {
                                string writeString = text.Substring(prevEnd + 1, text.Length - (prevEnd + 1));
                                this.writer.WriteString(writeString);
                                tempWriter.WriteString(writeString);
                            }
                        }
                    }
                }
                else
                {
                    // Non-text nodes land here, and so does any text inside a title element, which
                    // is therefore never split into words.
                    bool writeToTemporaryWriter = false;

                    if (incompleteWord)
                    {
                        bool append = true;

                        // Only element and end-tag nodes can end a pending word here. Any tag
                        // other than b, i, u, span, strong, em and font ends it, while other node
                        // types, such as comments, are gathered into it.
                        if (this.reader.NodeType == XmlNodeType.Element || this.reader.NodeType == XmlNodeType.EndElement)
                        {

                            string elementName = this.reader.Name.ToLower();
                            // These tags can be ignored
                            if (elementName != "b" && elementName != "i" && elementName != "u" && elementName != "span"
                                && elementName != "strong" && elementName != "em" && elementName != "font")
                            {
                                append = false;
                            }
                            // This tag are not ignored but they should be ignored if they have some class attribute
                            if (append && IgnoredTagsWithClasses.ContainsKey(elementName))
                            {
                                string elementClass = this.reader.GetAttribute("class");
                                if (elementClass != null && IgnoredTagsWithClasses[elementName].Contains(elementClass))
                                {
                                    append = false;
                                }
                            }
                        }

                        if (append)
                        {
                            numElements++;
                            writeToTemporaryWriter = true;
                        }
                    }

                    if (this.reader.NodeType == XmlNodeType.Element || this.reader.NodeType == XmlNodeType.EndElement)
                    {
                        // inStyle and inTitle follow the most recent start or end tag of style and
                        // title; no nesting count is kept.
                        if (this.reader.Name.Equals("style", StringComparison.InvariantCultureIgnoreCase))
                            inStyle = this.reader.NodeType == XmlNodeType.Element;
                    }

                    if (this.reader.NodeType == XmlNodeType.Element || this.reader.NodeType == XmlNodeType.EndElement)
                    {
                        if (this.reader.Name.Equals("title", StringComparison.InvariantCultureIgnoreCase))
                            inTitle = this.reader.NodeType == XmlNodeType.Element;
                    }

                    // A node gathered into a pending word goes only to tempWriter. Any other node
                    // first settles the pending word and is then written to writer.
                    if (!writeToTemporaryWriter)
                    {
                        if (incompleteWord)
                        {
                            // numElements 1 means no tag interrupted the word, so it is reported
                            // as a plain word instead of a fragment; in the trace above, "world"
                            // before </p> takes this path.
                            if (numElements == 1)
                            {
                                if (currentWord != null && callWordFound(currentWord))
                                    returnValue = true;
                            }
                            else
                            {
                                string htmlFragment = getTemporaryWriterFragment();
                                if (currentWord != null && callWordInFragmentFound(currentWord, htmlFragment))
                                    returnValue = true;
                            }
                            incompleteWord = false;
                        }
                        WriteShallowNode(this.reader, this.writer, inStyle);
                    }

                    // tempWriter gets every non-text node, so any later fragment read from it
                    // carries the surrounding tags.
                    WriteShallowNode(this.reader, tempWriter, inStyle);
                }
            }

            // A word still pending at the end of input is reported as a fragment, even when it has
            // only one piece.
            if (incompleteWord)
            {
                string htmlFragment = getTemporaryWriterFragment();
                if (currentWord != null && callWordInFragmentFound(currentWord, htmlFragment))
                    returnValue = true;
            }

            // Flushed here only on success. The finally block closes both reader and writer on
            // every path, while the caller's stream stays open.
            writer.Flush();
        }
        catch (XmlException)
        {
        }
        catch (SgmlParseException)
        {
        }
        catch (InvalidOperationException)
        {
        }
        finally
        {
            this.reader.Close();
            writer.Close();
        }

        return returnValue;
    }

    protected virtual void BeforeStart()
    {
    }

    protected virtual void ReaderReadNode()
    {
    }

    private void WriteShallowNode(XmlReader reader, XmlWriter writer, bool inStyle)
    {
        // Style content that arrives as CDATA is copied raw, so the CSS is not escaped.
        if (inStyle && reader.NodeType == XmlNodeType.CDATA)
        {
            writer.WriteRaw(reader.Value);
            return;
        }

        WriteShallowNode(reader, writer);
    }

    protected virtual void WriteShallowNode(XmlReader reader, XmlWriter writer)
    {
        HtmlUtils.WriteShallowNode(reader, writer, false);
    }

    /// <summary>
    /// Copies the current node and then every node below it, up to and including the end tag at the
    /// same depth, and returns with the reader on the first node after that subtree or at end of
    /// input. For an empty element, the next node at the same depth isn't an end tag, so only the
    /// element itself is copied.
    /// </summary>
    protected void WriteNode(XmlReader reader, XmlWriter writer)
    {
        int startDepth = reader.NodeType == XmlNodeType.None ? -1 : reader.Depth;
        do
        {
            HtmlUtils.WriteShallowNode(reader, writer, false);
        }
        while (reader.Read() &&
            (startDepth < reader.Depth ||
            (startDepth == reader.Depth &&
            reader.NodeType == XmlNodeType.EndElement)));
    }

    /// <summary>
    /// Both wrappers advance wordIndex before calling the overridable handler.
    /// </summary>
    private bool callWordFound(string word)
    {
        wordIndex++;
        return OnWordFound(word);
    }

    private bool callWordInFragmentFound(string word, string htmlFragment)
    {
        wordIndex++;
        return OnWordInFragmentFound(word, htmlFragment);
    }

    /// <summary>
    /// The defaults write the word or fragment unchanged and return false, so the base class alone
    /// re-serialises the input and reports false.
    /// </summary>
    protected virtual bool OnWordFound(string word)
    {
        this.writer.WriteString(word);
        return false;
    }

    protected virtual bool OnWordInFragmentFound(string word, string htmlFragment)
    {
        this.writeUnmodified(htmlFragment);
        return false;
    }

    /// <summary>
    /// Replays a recorded fragment into writer through HtmlRewriter. Tag matching is turned off
    /// because a fragment may hold an end tag without its start, or the reverse. Nodes the reader
    /// reports as auto-closed are marked handled.
    /// </summary>
    protected void writeUnmodified(string input)
    {
        using (var rewriter = new HtmlRewriter(input, this.writer))
        {
            rewriter.Reader.CheckMatchingTags = false; // otherwise we will throw exception
            while (rewriter.Read())
            {
                if (rewriter.Reader.IsAutoClosed)
                {
                    rewriter.Handled();
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Appends a closing marker, flushes, and reads from tempWriterPos to the end. The read leaves
    /// the stream at its end, so later tempWriter output keeps appending after it.
    /// </summary>
    private string getTemporaryWriterFragment()
    {
        tempWriter.WriteRaw("<span></span>");
        tempWriter.Flush();

        tempOutputStream.Position = tempWriterPos;
        return new StreamReader(tempOutputStream).ReadToEnd();
    }

    /// <summary>
    /// Maps a lower-case tag name to whole class values that make an otherwise inline tag end a
    /// word; it is empty in the base class.
    /// </summary>
    protected Dictionary<string, List<string>> IgnoredTagsWithClasses = new Dictionary<string, List<string>>();
}
