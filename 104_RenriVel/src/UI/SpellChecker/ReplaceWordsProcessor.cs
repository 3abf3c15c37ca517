/*
 * Replaces each whole word equal to oldWord, compared by ordinal string equality, with newWord
 * while the HTML is rewritten, and lets WordFound subscribers veto single occurrences. The
 * handlers return true only for a replacement, so ProcessHtml reports whether anything changed.
 */
using RenriVel.HtmlOperations;
using Sgml;
using System;
using System.Xml;

namespace RenriVel.UI.SpellChecker;

public class ReplaceWordsProcessor : HtmlWordsProcessor
{
    /// <summary>
    /// PerformReplace starts true, and setting it false keeps that occurrence. The handlers don't
    /// read Word back, so changing it has no effect on the output.
    /// </summary>
    public class WordCheckEventArgs : EventArgs
    {
        private string word;

        public bool PerformReplace
        {
            get { return this.performReplace; }
            set { this.performReplace = value; }
        }

        public string Word
        {
            get { return this.word; }
            set { this.word = value; }
        }

        private bool performReplace = true;

        internal WordCheckEventArgs(string word)
        {
            this.word = word;
        }
    }

    private readonly string oldWord;
    private readonly string newWord;

    public event EventHandler<WordCheckEventArgs> WordFound;

    public ReplaceWordsProcessor(string oldWord, string newWord)
    {
        this.oldWord = oldWord;
        this.newWord = newWord;
    }

    protected override bool OnWordInFragmentFound(string word, string htmlFragment)
    {
        if (word == this.oldWord)
        {
            // Without subscribers, every match is replaced.
            if (WordFound != null)
            {
                WordCheckEventArgs e = new WordCheckEventArgs(word);
                WordFound(this, e);

                if (!e.PerformReplace)
                {
                    // A vetoed occurrence is written unchanged, as the base class would write it,
                    // and doesn't count as a change.
                    base.OnWordInFragmentFound(word, htmlFragment);
                    return false;
                }
            }

            writeReplaceWordInHtml(this.newWord, htmlFragment);
            return true;
        }

        base.OnWordInFragmentFound(word, htmlFragment);
        return false;
    }

    protected override bool OnWordFound(string word)
    {
        if (word == this.oldWord)
        {
            if (WordFound != null)
            {
                WordCheckEventArgs e = new WordCheckEventArgs(word);
                WordFound(this, e);

                if (!e.PerformReplace)
                {
                    base.OnWordFound(word);
                    return false;
                }
            }

            base.OnWordFound(this.newWord);
            return true;
        }

        base.OnWordFound(word);
        return false;
    }

    /// <summary>
    /// Only the first text node in the fragment is written as newWord and marked handled. Later
    /// text nodes, such as "lo" in "Hel&lt;b&gt;lo&lt;/b&gt;", aren't marked, and the inline tags
    /// are left to the rewriter.
    /// </summary>
    protected void writeReplaceWordInHtml(string newWord, string input)
    {
        bool replaced = false;
        using (var rewriter = new HtmlRewriter(input, Writer))
        {
            rewriter.Reader.CheckMatchingTags = false; // otherwise we will throw exception
            while (rewriter.Read())
            {
                if (rewriter.Reader.NodeType == XmlNodeType.Text)
                {
                    if (!replaced)
                    {
                        Writer.WriteString(newWord);
                        replaced = true;
                        rewriter.Handled();
                    }
                }
                else if (rewriter.Reader.IsAutoClosed)
                {
                    rewriter.Handled();
                    continue;
                }
            }
        }
    }
}
