using System.Globalization;

namespace RenriVel.Utils.Text
{
	/// <summary>
	/// Replaces the space separators of a string (the plain space, no-break spaces, the em and en
	/// spaces and every other character of Unicode category Zs) with one given character.
	/// </summary>
	public static class SpaceSeparatorExtensions
	{
		public static string ReplaceAllSpaceSeparators(this string text, char replacement)
		{
			char[]? chars = null;
			for (int i = 0; i < text.Length; i++)
			{
				if (char.GetUnicodeCategory(text[i]) == UnicodeCategory.SpaceSeparator)
				{
					chars ??= text.ToCharArray();
					chars[i] = replacement;
				}
			}
			return chars == null ? text : new string(chars);
		}
	}
}
