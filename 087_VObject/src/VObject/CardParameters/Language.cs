using VObject.Parameters;

namespace VObject.CardParameters
{
	/// <summary>
	/// The LANGUAGE parameter can be used to indicate the language of
	/// the text field that the parameter is applied to.
	/// </summary>
	public class Language : Parameter
	{
		/// <summary>
		/// Stored as given; the language tag is not checked or normalised, so any text is accepted.
		/// </summary>
		private string value;

		/// <summary>
		/// Constructs a new Language parameter
		/// </summary>
		/// <param name="value">The value of the parameter</param>
		public Language(string value)
			: base("LANGUAGE")
		{
			this.value = value;
		}

		/// <summary>
		/// Implicit string to class conversion
		/// </summary>
		/// <param name="value">The string value to convert</param>
		/// <returns>The converted class instance</returns>
		public static implicit operator Language(string value)
		{
			// Null maps to a null parameter, so a null string never produces a LANGUAGE parameter
			// with an empty value.
			return value != null ? new Language(value) : null;
		}

		/// <summary>
		/// Implicit class to string conversion
		/// </summary>
		/// <param name="language">The class value to convert</param>
		/// <returns>The converted string value</returns>
		public static implicit operator string(Language language)
		{
			// Returns null for a null parameter so callers can read an absent language without a
			// check.
			return language != null ? language.Value : null;
		}

		/// <summary>
		/// The value of the parameter
		/// </summary>
		public override string Value
		{
			get { return value; }
		}
	}
}
