using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Dictionaries;
using RenriVel.UI.Controls;

namespace RenriVel.UI.SpellChecker;

/// <summary>
/// Spell checks the document of an HTML editor. While Active, the editor underlines misspelled
/// words as the user types. The spell check dialog walks the misspelled words one by one
/// (FindNextMisspelled): each is highlighted in the document and reported by NextWord; End is
/// raised after the last. Words ignored with IgnoreAll are skipped until Reset.
/// </summary>
public class DocumentSpellChecker : Component
{
	private const string SpellCheckClassName = "spellcheck";
	private const string SpellCheckHighlightClassName = "spellcheck-highlight";

	private static readonly Regex wordRegex = new Regex(@"[\p{L}\p{M}']+", RegexOptions.Compiled);

	private readonly HashSet<string> ignoredWords = new HashSet<string>(StringComparer.CurrentCulture);
	private ControlHtmlEditor editorControl;
	private ISpellChecker spellChecker;
	private bool active;

	/// <summary>
	/// How many misspelled words the walk passed by (ignored once).
	/// </summary>
	private int passedWords;

	public DocumentSpellChecker()
	{
	}

	public DocumentSpellChecker(IContainer container)
	{
		container?.Add(this);
	}

	/// <summary>
	/// The word the walk stands at; null before the first and after the last.
	/// </summary>
	[Browsable(false)]
	public string CurrentWord { get; private set; }

	/// <summary>
	/// The position (from 1) of the current word among the misspelled words of the document.
	/// </summary>
	[Browsable(false)]
	public int CurrentWordIndex { get; private set; }

	/// <summary>
	/// How many misspelled words the document held at the last step of the walk.
	/// </summary>
	[Browsable(false)]
	public int WordCount { get; private set; }

	/// <summary>
	/// Whether the whole document is walked again from its start after the last word.
	/// </summary>
	[DefaultValue(false)]
	public bool CheckWholeDocument { get; set; }

	public event EventHandler<WordCheckEventArgs> NextWord;

	public event EventHandler End;

	[DefaultValue(false)]
	public bool Active
	{
		get => active;
		set
		{
			if (active == value)
				return;
			active = value;
			Recheck();
		}
	}

	[Browsable(false)]
	public ISpellChecker SpellChecker
	{
		get => spellChecker;
		set
		{
			spellChecker = value;
			Recheck();
		}
	}

	public ControlHtmlEditor EditorControl
	{
		get => editorControl;
		set
		{
			if (editorControl?.WebBrowser != null)
				editorControl.WebBrowser.SpellCheckNeeded -= WebBrowser_SpellCheckNeeded;
			editorControl = value;
			if (editorControl?.WebBrowser != null)
				editorControl.WebBrowser.SpellCheckNeeded += WebBrowser_SpellCheckNeeded;
			Recheck();
		}
	}

	/// <summary>
	/// Makes the editor check its text again (after the spell checker, its words or Active changed).
	/// </summary>
	public void Recheck()
	{
		if (editorControl?.WebBrowser == null)
			return;

		editorControl.WebBrowser.ContinuousSpellCheckingEnabled = false;
		editorControl.WebBrowser.ContinuousSpellCheckingEnabled = active && spellChecker != null;
	}

	/// <summary>
	/// Starts the walk over again.
	/// </summary>
	public void Reset()
	{
		passedWords = 0;
		CurrentWord = null;
		CurrentWordIndex = 0;
	}

	/// <summary>
	/// Goes on to the next misspelled word, or starts at the first one.
	/// </summary>
	public void FindNextMisspelled(bool fromStart)
	{
		if (fromStart)
			Reset();

		if (editorControl?.WebBrowser == null || spellChecker == null)
		{
			End?.Invoke(this, EventArgs.Empty);
			return;
		}

		editorControl.WebBrowser.GetCleanedDocumentHtml(html => ShowNext(html ?? string.Empty));
	}

	/// <summary>
	/// Skips every occurrence of the current word and goes on.
	/// </summary>
	public void IgnoreAll()
	{
		if (CurrentWord != null)
			ignoredWords.Add(CurrentWord);
		CurrentWord = null;
		FindNextMisspelled(false);
	}

	/// <summary>
	/// Replaces the current occurrence of the current word and goes on.
	/// </summary>
	public void ReplaceCurrentWord(string newWord)
	{
		Replace(newWord, false);
	}

	/// <summary>
	/// Replaces every occurrence of the current word and goes on.
	/// </summary>
	public void ReplaceAll(string newWord)
	{
		Replace(newWord, true);
	}

	private void Replace(string newWord, bool all)
	{
		string oldWord = CurrentWord;
		if (oldWord == null || editorControl?.WebBrowser == null)
		{
			FindNextMisspelled(false);
			return;
		}

		editorControl.WebBrowser.GetCleanedDocumentHtml(html =>
		{
			// The current occurrence is the one after as many earlier misspelled occurrences of
			// the same word as the walk passed by.
			List<string> words = GetMisspelledWords(html ?? string.Empty);
			int occurrence = words.Take(passedWords).Count(w => w == oldWord);

			var processor = new ReplaceWordsProcessor(oldWord, newWord ?? string.Empty);
			int found = 0;
			processor.WordFound += (s, e) => e.PerformReplace = all || found++ == occurrence;
			processor.ProcessHtml(html ?? string.Empty, out string replaced);

			CurrentWord = null;
			editorControl.WebBrowser.SetDocumentHtml(replaced);
			ShowNext(replaced);
		});
	}

	private void ShowNext(string html)
	{
		List<string> words = GetMisspelledWords(html);

		// A current word still standing at its place was skipped; otherwise it was changed, added
		// or ignored and the next word has moved up to its place.
		if (CurrentWord != null && passedWords < words.Count && words[passedWords] == CurrentWord)
			passedWords++;

		WordCount = words.Count;
		if (passedWords >= words.Count && CheckWholeDocument && passedWords > 0)
			passedWords = 0;

		if (passedWords >= words.Count)
		{
			CurrentWord = null;
			CurrentWordIndex = 0;
			End?.Invoke(this, EventArgs.Empty);
			return;
		}

		CurrentWord = words[passedWords];
		CurrentWordIndex = passedWords + 1;

		var processor = new SpellCheckWordsProcessor(new IgnoringSpellChecker(spellChecker, ignoredWords), SpellCheckClassName, SpellCheckHighlightClassName);
		int index = 0;
		int highlighted = passedWords;
		processor.MisspelledWordFound += (s, e) => e.PerformCheck = index++ == highlighted;
		processor.ProcessHtml(html, out string marked);
		editorControl.WebBrowser.SetDocumentHtml(marked);

		NextWord?.Invoke(this, new WordCheckEventArgs(CurrentWord, true));
	}

	private List<string> GetMisspelledWords(string html)
	{
		var words = new List<string>();
		var processor = new SpellCheckWordsProcessor(new IgnoringSpellChecker(spellChecker, ignoredWords), SpellCheckClassName, null);
		processor.MisspelledWordFound += (s, e) => words.Add(e.Word);
		processor.ProcessHtml(html, Stream.Null);
		return words;
	}

	/// <summary>
	/// Walks the misspelled words of the html and writes it, with the misspelled words marked, to
	/// output. onWord gets each word and its position and returns whether to go on; true when a
	/// misspelled word was found.
	/// </summary>
	public static bool FindNextMisspelled(ISpellChecker spellChecker, string html, Stream output, Func<string, int, bool> onWord)
	{
		bool found = false;
		bool stopped = false;
		int index = 0;
		var processor = new SpellCheckWordsProcessor(spellChecker, SpellCheckClassName, null);
		processor.MisspelledWordFound += (s, e) =>
		{
			found = true;
			if (!stopped && onWord != null)
				stopped = !onWord(e.Word, index++);
		};
		processor.ProcessHtml(html ?? string.Empty, output);
		return found;
	}

	private void WebBrowser_SpellCheckNeeded(object sender, SpellCheckNeededEventArgs e)
	{
		if (!active || spellChecker == null || string.IsNullOrEmpty(e.Text))
			return;

		foreach (Match match in wordRegex.Matches(e.Text))
		{
			string word = match.Value.Trim('\'');
			if (word.Length > 1 && !ignoredWords.Contains(word) && !spellChecker.Spell(word))
				e.AddMisspelling(match.Index, match.Length);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && editorControl?.WebBrowser != null)
			editorControl.WebBrowser.SpellCheckNeeded -= WebBrowser_SpellCheckNeeded;
		base.Dispose(disposing);
	}

	/// <summary>
	/// The spell checker with the words ignored for this document counted as right.
	/// </summary>
	private sealed class IgnoringSpellChecker : ISpellChecker
	{
		private readonly ISpellChecker inner;
		private readonly HashSet<string> ignored;

		public IgnoringSpellChecker(ISpellChecker inner, HashSet<string> ignored)
		{
			this.inner = inner;
			this.ignored = ignored;
		}

		public bool Spell(string word) => ignored.Contains(word) || inner.Spell(word);

		public IEnumerable<string> Suggest(string word, int maxCount = 10) => inner.Suggest(word, maxCount);

		public bool Add(string word) => inner.Add(word);

		public bool Remove(string word) => inner.Remove(word);

		public bool IsCustom(string word) => inner.IsCustom(word);

		public bool IsDisposed => inner.IsDisposed;
	}
}
