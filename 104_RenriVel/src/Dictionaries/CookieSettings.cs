using System;

namespace RenriVel.Dictionaries
{
	public class DictionaryLanguage : IDictionarySetting
	{
		#region constructor

		public DictionaryLanguage()
		{
		}

		#endregion

		#region properties

		public DictionarySettingType Type { get { return DictionarySettingType.Language; } }

		public DictionaryFile File
		{
			// Resolved again on every read, so later changes to the setting or culture are picked
			// up.
			get
			{
				string CultureString;
				// The stored culture name takes priority over the interface language;
				// GetCultureInfo throws CultureNotFoundException if the stored name is not a known
				// culture.
				if (Program.Settings.TryGetValue("Culture", out CultureString))
					return DictionaryManager.Instance.FindBestDictionary(System.Globalization.CultureInfo.GetCultureInfo(CultureString));
				else
					return DictionaryManager.Instance.FindBestDictionary(System.Threading.Thread.CurrentThread.CurrentUICulture);
			}
		}

		#endregion

		#region functions

		public override string ToString()
		{
			return Resources.Dictionaries_base.ActiveLanguage;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		/// <filterpriority>2</filterpriority>
		public override int GetHashCode()
		{
			// Hashing only Type gives every instance the same hash, matching Equals.
			return Type.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		public override bool Equals(object obj)
		{
			// Instances hold no state, so any DictionaryLanguage, including a subclass, counts as
			// equal.
			DictionaryLanguage other = obj as DictionaryLanguage;
			if (other == null)
				return false;

			return true;
		}


		#endregion
	}

	public class DictionaryCulture : IDictionarySetting
	{
		#region constructor

		public DictionaryCulture()
		{
		}

		#endregion

		#region properties

		public DictionarySettingType Type { get { return DictionarySettingType.Culture; } }

		public DictionaryFile File
		{
			get
			{
				// CurrentCulture follows the regional settings, unlike CurrentUICulture, which
				// DictionaryLanguage falls back to.
				return DictionaryManager.Instance.FindBestDictionary(System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		#endregion

		#region functions

		public override string ToString()
		{
			return Resources.Dictionaries_base.SystemSettings;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		/// <filterpriority>2</filterpriority>
		public override int GetHashCode()
		{
			return Type.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		/// <filterpriority>2</filterpriority>
		public override bool Equals(object obj)
		{
			// Any DictionaryCulture equals any other, since instances hold no state.
			DictionaryCulture other = obj as DictionaryCulture;
			if (other == null)
				return false;

			return true;
		}

		#endregion
	}
}
