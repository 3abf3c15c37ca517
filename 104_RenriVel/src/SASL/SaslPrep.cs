/*
 * Prepares a string for SASL by mapping listed space characters to an ASCII space, dropping listed
 * characters, and then applying NFKC normalization.
 */
using System.Text;

namespace RenriVel.SASL
{ // SASLprep is in rfc4013
	public static class SaslPrep
	{
		/// <summary>
		/// Prepares the string.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <returns></returns>
		public static string PrepareString (string input)
		{
			StringBuilder sb = new StringBuilder(input.Length); 
			
			foreach (char ch in input)
			{
				// BinarySearch needs both tables in ascending order. A character found in both
				// tables, such as U+200B, becomes a space, because the space table is checked
				// first.
				if (System.Array.BinarySearch(mapSpaces, ch) >= 0)
					sb.Append(' ');
				else if (System.Array.BinarySearch(mapNothing, ch) >= 0)
					continue;
				else
					sb.Append(ch);
			}
			
			// Normalization runs after mapping, so characters removed by the mapping never take
			// part in composition.
			string result = sb.ToString().Normalize(NormalizationForm.FormKC);
			return result;
		}

		private static char[] mapSpaces = {
				'\u00A0', '\u1680', '\u2000', '\u2001', '\u2002', '\u2003',
				'\u2004', '\u2005', '\u2006', '\u2007', '\u2008', '\u2009',
				'\u200A', '\u200B', '\u202F', '\u205F', '\u3000'	
			};
		private static char[] mapNothing = {
			'\u00AD', '\u034F', '\u1806', '\u180B', '\u180C', '\u180D',
			'\u200B', '\u200C', '\u200D', '\u2060', '\uFE00', '\uFE01',
			'\uFE02', '\uFE03', '\uFE04', '\uFE05', '\uFE06', '\uFE07',
			'\uFE08', '\uFE09', '\uFE0A', '\uFE0B', '\uFE0C', '\uFE0D',
			'\uFE0E', '\uFE0F', '\uFEFF'
		};
	}
}
