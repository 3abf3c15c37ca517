namespace RenriVel.Resources
{
	/// <summary>
	/// Texts of the spell checker language choices.
	/// </summary>
	internal static class Dictionaries_base
	{
		/// <summary>The choice that follows the program's language.</summary>
		internal static string ActiveLanguage => "Language of the program";

		/// <summary>The choice that follows the system's regional settings.</summary>
		internal static string SystemSettings => "System settings";
	}
}
