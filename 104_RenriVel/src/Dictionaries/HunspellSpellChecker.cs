/*
 * Checks words against a Hunspell word list built from a dictionary's .dic and .aff files, plus
 * the user's own words, which are read once at construction from a UTF-8 text file. Add and Remove
 * change that set under the lock, rewrite the whole file, and then raise CustomWordsChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WeCantSpell.Hunspell;

namespace RenriVel.Dictionaries
{
	/// <summary>
	/// Spell checker over a Hunspell dictionary. The user's own words for the dictionary are kept
	/// one per line in a text file and count as spelled right.
	/// </summary>
	internal sealed class HunspellSpellChecker : ISpellChecker, IDisposable
	{
		private readonly object sync = new object();
		private readonly WordList wordList;
		private readonly string customWordsPath;
		private readonly HashSet<string> customWords;

		public HunspellSpellChecker(DictionaryFile file, string customWordsPath)
		{
			wordList = WordList.CreateFromFiles(file.DictionaryPath, file.AffixPath);
			this.customWordsPath = customWordsPath;
			// The comparer is case-sensitive, so "Word" and "word" are two separate user words. On
			// load, lines are trimmed and blank lines are skipped.
			customWords = new HashSet<string>(StringComparer.CurrentCulture);
			if (File.Exists(customWordsPath))
			{
				foreach (string line in File.ReadAllLines(customWordsPath, Encoding.UTF8))
				{
					if (!string.IsNullOrWhiteSpace(line))
						customWords.Add(line.Trim());
				}
			}
		}

		/// <summary>
		/// Raised when the user's words changed.
		/// </summary>
		public event EventHandler CustomWordsChanged;

		public bool IsDisposed { get; private set; }

		public bool Spell(string word)
		{
			if (string.IsNullOrEmpty(word))
				return true;

			lock (sync)
			{
				// The word is not trimmed here, unlike in Add, so " word " does not match a stored
				// "word".
				return customWords.Contains(word) || wordList.Check(word);
			}
		}

		public IEnumerable<string> Suggest(string word, int maxCount = 10)
		{
			if (string.IsNullOrEmpty(word))
				return Enumerable.Empty<string>();

			lock (sync)
			{
				// ToList runs the suggestion search while the lock is still held, instead of
				// deferring it to whoever enumerates the result.
				return wordList.Suggest(word).Take(maxCount).ToList();
			}
		}

		public bool Add(string word)
		{
			if (string.IsNullOrWhiteSpace(word))
				return false;

			lock (sync)
			{
				if (!customWords.Add(word.Trim()))
					return false;
				Save();
			}

			// This is raised only when the set actually changed, and after the lock is released.
			CustomWordsChanged?.Invoke(this, EventArgs.Empty);
			return true;
		}

		public bool Remove(string word)
		{
			if (string.IsNullOrWhiteSpace(word))
				return false;

			lock (sync)
			{
				if (!customWords.Remove(word.Trim()))
					return false;
				Save();
			}

			CustomWordsChanged?.Invoke(this, EventArgs.Empty);
			return true;
		}

		public bool IsCustom(string word)
		{
			lock (sync)
			{
				return !string.IsNullOrEmpty(word) && customWords.Contains(word);
			}
		}

		private void Save()
		{
			// The user dictionaries folder may not exist yet. The file is then rewritten in full,
			// sorted.
			Directory.CreateDirectory(Path.GetDirectoryName(customWordsPath));
			File.WriteAllLines(customWordsPath, customWords.OrderBy(w => w, StringComparer.CurrentCulture), Encoding.UTF8);
		}

		public void Dispose()
		{
			// This only sets the flag; the word list and the words stay usable.
			IsDisposed = true;
		}
	}
}
