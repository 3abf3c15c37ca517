using System.Collections.Generic;

namespace RenriVel.Dictionaries
{
	/// <summary>
	/// Checks words against one dictionary and the user's own words for it.
	/// </summary>
	public interface ISpellChecker
	{
		/// <summary>
		/// Whether the word is spelled right (in the dictionary or among the user's words).
		/// </summary>
		bool Spell(string word);

		/// <summary>
		/// Right spellings close to the word, best first, at most maxCount.
		/// </summary>
		IEnumerable<string> Suggest(string word, int maxCount = 10);

		/// <summary>
		/// Adds the word to the user's words; false when it was there already.
		/// </summary>
		bool Add(string word);

		/// <summary>
		/// Removes the word from the user's words; false when it was not there.
		/// </summary>
		bool Remove(string word);

		/// <summary>
		/// Whether the word is one the user added.
		/// </summary>
		bool IsCustom(string word);

		bool IsDisposed { get; }
	}
}
