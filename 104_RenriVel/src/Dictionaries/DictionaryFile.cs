using System;
using System.Globalization;
using System.IO;

namespace RenriVel.Dictionaries
{
	/// <summary>
	/// A Hunspell dictionary: the word list (&lt;culture&gt;.dic) and its affix file (&lt;culture&gt;.aff)
	/// side by side. The file name without extension names the culture (en-US, de_DE, ...).
	/// </summary>
	public class DictionaryFile
	{
		public DictionaryFile(string dictionaryPath)
		{
			DictionaryPath = dictionaryPath;
			AffixPath = Path.ChangeExtension(dictionaryPath, ".aff");
			CultureString = Path.GetFileNameWithoutExtension(dictionaryPath).Replace('_', '-');
			try
			{
				Culture = CultureInfo.GetCultureInfo(CultureString);
			}
			catch (CultureNotFoundException)
			{
				Culture = null;
			}
		}

		/// <summary>
		/// The name the settings keep, for example "en-US.dic".
		/// </summary>
		public string FileName => Path.GetFileName(DictionaryPath);

		public string DictionaryPath { get; }

		public string AffixPath { get; }

		/// <summary>
		/// The culture name, for example "en-US".
		/// </summary>
		public string CultureString { get; }

		/// <summary>
		/// The culture the dictionary is for; null when its name is no known culture.
		/// </summary>
		public CultureInfo Culture { get; }

		public override string ToString() => Culture?.DisplayName ?? CultureString;

		public override bool Equals(object obj) => obj is DictionaryFile other && string.Equals(other.DictionaryPath, DictionaryPath, StringComparison.OrdinalIgnoreCase);

		public override int GetHashCode() => DictionaryPath.ToLowerInvariant().GetHashCode();
	}
}
