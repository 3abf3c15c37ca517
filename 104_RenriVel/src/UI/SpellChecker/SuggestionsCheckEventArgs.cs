/*
 * Carries a word plus results for subscribers to fill in: its suggestions and whether it is in the
 * dictionary. The suggestions start as an empty array and are exposed both as a public field and
 * through Suggestions.
 */
using System;

namespace RenriVel.UI.SpellChecker;

public class SuggestionsCheckEventArgs : EventArgs
{
    private readonly string word;
    public string Word
    {
        get { return word; }
    }

    public string[] suggestions = Array.Empty<string>();
    public string[] Suggestions
    {
        get { return suggestions; }
        set { this.suggestions = value; }
    }

    private bool wordInDictionary;
    public bool WordInDictionary
    {
        get { return wordInDictionary; }
        set { this.wordInDictionary = value; }
    }

    public SuggestionsCheckEventArgs(string word)
    {
        this.word = word;
    }
}
