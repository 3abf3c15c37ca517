/*
 * Builds numbered labels per base purpose, for example "home_1" then "home_2", with counts kept in
 * a per-instance dictionary.
 */
using System.Collections.Generic;
using System.Globalization;

namespace RenriVel.Contact
{
	public class PurposeCounter
	{
		private readonly Dictionary<string, int> usedPurpose = new Dictionary<string, int>();

		public string GetPurposeWithCounter(string basePurpose)
		{
			if (!usedPurpose.TryGetValue(basePurpose, out var value))
			{
				value = 1;
			}
			// The post-increment formats the current count and stores the next one.
			string result = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", basePurpose, value++);
			usedPurpose[basePurpose] = value;
			return result;
		}
	}
}
