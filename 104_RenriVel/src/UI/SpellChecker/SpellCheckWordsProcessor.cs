/*
 * Marks misspelled words by wrapping them in span elements that carry a configured class,
 * optionally together with a highlight class. It also strips marker spans left by an earlier run,
 * so repeated checks don't nest them. A word is skipped when no checker is set, the limit is
 * reached, the checker accepts it, or it has at most one character; otherwise MisspelledWordFound
 * subscribers can change how it is marked. BeforeStart resets the count of marked words for each
 * run.
 */
using RenriVel.Dictionaries;
using RenriVel.HtmlOperations;
using Sgml;
using System;
using System.Collections.Generic;
using System.Xml;

namespace RenriVel.UI.SpellChecker;

public class SpellCheckWordsProcessor : HtmlWordsProcessor
{
    /// <summary>
    /// PerformCheck starts true. The handlers read it after MisspelledWordFound and never read Word
    /// back.
    /// </summary>
    public class WordCheckEventArgs : EventArgs
    {
        private string word;

        public bool PerformCheck
        {
            get { return this.performCheck; }
            set { this.performCheck = value; }
        }

        public string Word
        {
            get { return this.word; }
            set { this.word = value; }
        }

        private bool performCheck = true;

        internal WordCheckEventArgs(string word)
        {
            this.word = word;
        }
    }

    protected ISpellChecker spellChecker;

    private string spellCheckClassName;
    private string spellCheckHighlightClassName;

    private string spellCheckClassNameAndHighlightClassName;

    /// <summary>
    /// A value of 0 or below means no limit; see MisspelledMaxCountReached.
    /// </summary>
    private int maxMisspelledCount;
    private int misspelledCounter;

    public int MaxMisspelledCount
    {
        get { return maxMisspelledCount; }
        set { maxMisspelledCount = value; }
    }

    public event EventHandler<WordCheckEventArgs> MisspelledWordFound;

    public SpellCheckWordsProcessor(ISpellChecker spellChecker, string spellCheckClassName, string spellCheckHighlightClassName)
    {
        this.spellChecker = spellChecker;
        this.spellCheckClassName = spellCheckClassName;
        this.spellCheckHighlightClassName = spellCheckHighlightClassName;

        spellCheckClassNameAndHighlightClassName = spellCheckClassName + " " + spellCheckHighlightClassName;
        // Both marker class values make a span end a word, so a previous marker around a
        // neighbouring word doesn't join the two words; WriteShallowNode then drops the marker tag
        // itself.
        IgnoredTagsWithClasses["span"] = new List<string> { spellCheckClassName, spellCheckClassName + " " + spellCheckHighlightClassName };
    }

    protected override void BeforeStart()
    {
        base.BeforeStart();

        this.misspelledCounter = 0;
    }

    protected override bool OnWordInFragmentFound(string word, string htmlFragment)
    {
        // Spell runs before the length test, so one-character words still reach the checker but
        // are never marked.
        if (spellChecker == null || MisspelledMaxCountReached() || spellChecker.Spell(word) || word.Length <= 1)
        {
            this.writeUnmodified(htmlFragment);
            return false;
        }

        if (MisspelledWordFound != null)
        {
            WordCheckEventArgs e = new WordCheckEventArgs(word);
            MisspelledWordFound(this, e);

            // With subscribers, PerformCheck false gives the plain marker class when a highlight
            // class is configured and no marker otherwise. Without subscribers, or with true, the
            // fragment is highlighted when a highlight class is set.
            if (!e.PerformCheck)
            {
                if (spellCheckHighlightClassName != null)
                {
                    writeMisspelledHtml(htmlFragment, false);
                    return true;
                }
                else
                {
                    this.writeUnmodified(htmlFragment);
                    return false;
                }
            }
        }

        writeMisspelledHtml(htmlFragment);
        return true;
    }

    protected override bool OnWordFound(string word)
    {
        if (spellChecker == null || MisspelledMaxCountReached() || spellChecker.Spell(word) || word.Length <= 1)
        {
            Writer.WriteString(word);
            return false;
        }

        if (MisspelledWordFound != null)
        {
            WordCheckEventArgs e = new WordCheckEventArgs(word);
            MisspelledWordFound(this, e);

            // The outcomes here differ from the fragment case: false gives the plain marker or
            // plain text, true gives the highlighted marker, and with no subscribers the plain
            // marker is used.
            if (!e.PerformCheck)
            {
                if (spellCheckHighlightClassName != null)
                {
                    WriteMisspelledWord(word);
                    return true;
                }
                else
                {
                    Writer.WriteString(word);
                    return false;
                }
            }
            else
            {
                WriteMisspelledWordHighlight(word);
                return true;
            }
        }

        WriteMisspelledWord(word);
        return true;
    }

    protected override void WriteShallowNode(XmlReader reader, XmlWriter writer)
    {
        if (reader.NodeType == XmlNodeType.Element || reader.NodeType == XmlNodeType.EndElement)
        {
            if (reader.Name == "span")
            {
                // The class must equal one of the two marker values exactly; a span with any other
                // class is written normally.
                if (reader.GetAttribute("class") == spellCheckClassName
                 || reader.GetAttribute("class") == spellCheckClassNameAndHighlightClassName)
                {
                    // A marker span whose only attribute is its class is dropped. One with more
                    // attributes is rewritten without class, so those attributes survive.
                    if (reader.AttributeCount == 1)
                        return;

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.LocalName != "class")
                            {
                                writer.WriteAttributeString(reader.LocalName, reader.Value);
                            }
                        }
                        // Moves the reader from its last attribute back to the element, where the
                        // main walk expects it.
                        reader.MoveToElement();
                    }
                    else
                    {
                        writer.WriteFullEndElement();
                    }
                    return;
                }
            }
        }

        base.WriteShallowNode(reader, writer);
    }

    /// <summary>
    /// Each call counts toward MaxMisspelledCount.
    /// </summary>
    protected void WriteMisspelledWord(string word)
    {
        misspelledCounter++;
        Writer.WriteStartElement("span");
        Writer.WriteAttributeString("class", spellCheckClassName);
        Writer.WriteString(word);
        Writer.WriteEndElement();
    }

    protected void WriteMisspelledWordHighlight(string word)
    {
        misspelledCounter++;
        Writer.WriteStartElement("span");
        Writer.WriteAttributeString("class", spellCheckClassNameAndHighlightClassName);
        Writer.WriteString(word);
        Writer.WriteEndElement();
    }

    /// <summary>
    /// Every text node in the fragment gets its own marker span and counts as one marked word, so
    /// "Hel&lt;b&gt;lo&lt;/b&gt;" adds 2 to the counter.
    /// </summary>
    protected void writeMisspelledHtml(string input, bool allowHighlight = true)
    {
        using (var rewriter = new HtmlRewriter(input, Writer))
        {
            rewriter.Reader.CheckMatchingTags = false; // otherwise we will throw exception

            while (rewriter.Read())
            {
                if (rewriter.Reader.NodeType == XmlNodeType.Text)
                {
                    if (spellCheckHighlightClassName != null & allowHighlight)
                        WriteMisspelledWordHighlight(rewriter.Reader.Value);
                    else
                        WriteMisspelledWord(rewriter.Reader.Value);

                    rewriter.Handled();
                }
                else if (rewriter.Reader.IsAutoClosed)
                {
                    rewriter.Handled();
                    continue;
                }
            }
        }
    }

    private bool MisspelledMaxCountReached()
    {
        // Checked before marking, so with a maximum of 3 the counter reads 0 to 3 for the first
        // four misspelled words. All four are marked, and checking stops once the counter reaches
        // 4.
        return misspelledCounter > this.maxMisspelledCount && maxMisspelledCount > 0;
    }
}
