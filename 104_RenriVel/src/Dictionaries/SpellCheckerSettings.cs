using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Dictionaries
{
	/// <summary>
	/// The spell checker settings of one kind of text: general texts (notes, events, tasks), mail
	/// and chat. Each keeps whether it is checked and how its language is chosen, in the program's
	/// settings.
	/// </summary>
	public sealed class SpellCheckerSettings
	{
		public static SpellCheckerSettings GeneralSettings { get; } = new SpellCheckerSettings(
			() => Program.Settings.UseSpellchecker, v => Program.Settings.UseSpellchecker = v,
			d => Program.Settings.GetSpellCheckerType(d), v => Program.Settings.SetSpellCheckerType(v),
			() => Program.Settings.SpellCheckerFile, v => Program.Settings.SpellCheckerFile = v);

		public static SpellCheckerSettings EmailSettings { get; } = new SpellCheckerSettings(
			() => Program.Settings.UseComposeSpellchecker, v => Program.Settings.UseComposeSpellchecker = v,
			d => Program.Settings.GetSpellCheckerComposeType(d), v => Program.Settings.SetSpellCheckerComposeType(v),
			() => Program.Settings.SpellCheckerComposeFile, v => Program.Settings.SpellCheckerComposeFile = v);

		public static SpellCheckerSettings IMSettings { get; } = new SpellCheckerSettings(
			() => Program.Settings.UseIMSpellchecker, v => Program.Settings.UseIMSpellchecker = v,
			d => Program.Settings.GetSpellCheckerIMType(d), v => Program.Settings.SetSpellCheckerIMType(v),
			() => Program.Settings.SpellCheckerIMFile, v => Program.Settings.SpellCheckerIMFile = v);

		private readonly Func<bool> getUse;
		private readonly Action<bool> setUse;
		private readonly Func<int, int> getType;
		private readonly Action<int> setType;
		private readonly Func<string> getFile;
		private readonly Action<string> setFile;

		private SpellCheckerSettings(Func<bool> getUse, Action<bool> setUse, Func<int, int> getType, Action<int> setType, Func<string> getFile, Action<string> setFile)
		{
			this.getUse = getUse;
			this.setUse = setUse;
			this.getType = getType;
			this.setType = setType;
			this.getFile = getFile;
			this.setFile = setFile;
		}

		/// <summary>
		/// Raised when UseSpellChecker or ActiveSetting changed.
		/// </summary>
		public event EventHandler Changed;

		public bool UseSpellChecker
		{
			get => getUse();
			set
			{
				if (getUse() == value)
					return;
				setUse(value);
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// How the language is chosen now; by the program's language unless the user chose otherwise.
		/// </summary>
		public IDictionarySetting ActiveSetting
		{
			get
			{
				switch ((DictionarySettingType)getType((int)DictionarySettingType.Language))
				{
					case DictionarySettingType.Culture:
						return new DictionaryCulture();
					case DictionarySettingType.File:
						DictionaryFile file = DictionaryManager.Instance.FindDictionary(getFile());
						return file != null ? new DictionaryFileSetting(file) : new DictionaryLanguage();
					default:
						return new DictionaryLanguage();
				}
			}
			set
			{
				if (value == null || value.Equals(ActiveSetting))
					return;
				setType((int)value.Type);
				if (value.Type == DictionarySettingType.File && value.File != null)
					setFile(value.File.FileName);
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The choices offered: the program's language, the system's settings and every dictionary found.
		/// </summary>
		public IEnumerable<IDictionarySetting> AvailableSettings
		{
			get
			{
				yield return new DictionaryLanguage();
				yield return new DictionaryCulture();
				foreach (DictionaryFile file in DictionaryManager.Instance.Dictionaries)
					yield return new DictionaryFileSetting(file);
			}
		}

		/// <summary>
		/// The spell checker of the active choice; null when no dictionary fits it.
		/// </summary>
		public ISpellChecker GetSpellChecker()
		{
			return DictionaryManager.Instance.GetSpellChecker(ActiveSetting.File);
		}
	}
}
