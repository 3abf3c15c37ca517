namespace RenriVel.Dictionaries
{
	/// <summary>
	/// How the spell checker's language is chosen: by the program's language, by the system's
	/// regional settings, or one dictionary chosen by the user. The number is what the settings
	/// store.
	/// </summary>
	public enum DictionarySettingType
	{
		Language = 0,
		Culture = 1,
		File = 2
	}

	/// <summary>
	/// One choice of spell checker language; File is the dictionary it comes to now (null when no
	/// dictionary fits).
	/// </summary>
	public interface IDictionarySetting
	{
		DictionarySettingType Type { get; }

		DictionaryFile File { get; }
	}

	/// <summary>
	/// The choice of one particular dictionary.
	/// </summary>
	public class DictionaryFileSetting : IDictionarySetting
	{
		public DictionaryFileSetting(DictionaryFile file)
		{
			File = file;
		}

		public DictionarySettingType Type => DictionarySettingType.File;

		public DictionaryFile File { get; }

		public override string ToString() => File?.ToString() ?? string.Empty;

		public override int GetHashCode() => File?.FileName.ToLowerInvariant().GetHashCode() ?? 0;

		public override bool Equals(object obj)
		{
			return obj is DictionaryFileSetting other && string.Equals(other.File?.FileName, File?.FileName, System.StringComparison.OrdinalIgnoreCase);
		}
	}
}
