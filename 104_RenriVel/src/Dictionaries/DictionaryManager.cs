using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace RenriVel.Dictionaries
{
	/// <summary>
	/// Finds the Hunspell dictionaries (a .dic with its .aff) in the program's Dictionaries folder
	/// and in the Dictionaries folder of the data location, and gives one spell checker per
	/// dictionary, kept while the program runs.
	/// </summary>
	public sealed class DictionaryManager
	{
		private static readonly Lazy<DictionaryManager> instance = new Lazy<DictionaryManager>(() => new DictionaryManager());

		private readonly object sync = new object();
		private readonly Dictionary<DictionaryFile, HunspellSpellChecker> spellCheckers = new Dictionary<DictionaryFile, HunspellSpellChecker>();

		public static DictionaryManager Instance => instance.Value;

		/// <summary>
		/// Raised when the user's words of any dictionary changed.
		/// </summary>
		public event EventHandler CustomWordsChanged;

		/// <summary>
		/// The folder downloaded dictionaries and the user's words are kept in.
		/// </summary>
		public string UserDictionariesDirectory => Path.Combine(Program.DbLocation ?? AppDomain.CurrentDomain.BaseDirectory, "Dictionaries");

		private IEnumerable<string> DictionaryDirectories
		{
			get
			{
				yield return Path.Combine(Program.Directory ?? AppDomain.CurrentDomain.BaseDirectory, "Dictionaries");
				yield return UserDictionariesDirectory;
			}
		}

		/// <summary>
		/// The dictionaries found now; a dictionary in the data location stands before one of the
		/// same name in the program folder.
		/// </summary>
		public IReadOnlyList<DictionaryFile> Dictionaries
		{
			get
			{
				var found = new Dictionary<string, DictionaryFile>(StringComparer.OrdinalIgnoreCase);
				foreach (string directory in DictionaryDirectories)
				{
					if (!Directory.Exists(directory))
						continue;

					foreach (string path in Directory.GetFiles(directory, "*.dic"))
					{
						if (File.Exists(Path.ChangeExtension(path, ".aff")))
							found[Path.GetFileName(path)] = new DictionaryFile(path);
					}
				}

				return found.Values.OrderBy(d => d.ToString(), StringComparer.CurrentCulture).ToList();
			}
		}

		/// <summary>
		/// The dictionary with the given file name (for example "en-US.dic"), or null.
		/// </summary>
		public DictionaryFile FindDictionary(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
				return null;

			return Dictionaries.FirstOrDefault(d => string.Equals(d.FileName, fileName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The dictionary for the culture: one of exactly that culture, else one of the same
		/// language; null when there is none.
		/// </summary>
		public DictionaryFile FindBestDictionary(CultureInfo culture)
		{
			if (culture == null)
				return null;

			var dictionaries = Dictionaries;
			return dictionaries.FirstOrDefault(d => string.Equals(d.CultureString, culture.Name, StringComparison.OrdinalIgnoreCase))
				?? dictionaries.FirstOrDefault(d => d.Culture != null && string.Equals(d.Culture.TwoLetterISOLanguageName, culture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The spell checker of the dictionary; null without a dictionary or when it cannot be read.
		/// </summary>
		public ISpellChecker GetSpellChecker(DictionaryFile file)
		{
			if (file == null)
				return null;

			lock (sync)
			{
				if (spellCheckers.TryGetValue(file, out HunspellSpellChecker spellChecker))
					return spellChecker;

				try
				{
					spellChecker = new HunspellSpellChecker(file, Path.Combine(UserDictionariesDirectory, file.CultureString + ".custom.txt"));
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidDataException || e is FormatException)
				{
					return null;
				}

				spellChecker.CustomWordsChanged += (s, e) => CustomWordsChanged?.Invoke(s, e);
				spellCheckers.Add(file, spellChecker);
				return spellChecker;
			}
		}
	}
}
