/*
 * Holds a word and a misspelled flag, both settable, with the flag false unless it is given.
 * Inside the two processor classes, the unqualified name refers to their own nested
 * WordCheckEventArgs, not to this one.
 */
using System;

namespace RenriVel.UI.SpellChecker;

public class WordCheckEventArgs : EventArgs
{
    private string word;
    private bool misspelled;

    public WordCheckEventArgs(string word)
    {
        this.word = word;
        this.misspelled = false;
    }

    public WordCheckEventArgs(string word, bool misspelled)
    {
        this.word = word;
        this.misspelled = misspelled;
    }

    public string Word
    {
        get { return this.word; }
        set { this.word = value; }
    }

    public bool Misspelled
    {
        get { return this.misspelled; }
        set { this.misspelled = value; }
    }
}
