/*
 * Hands out numbered variants of a base purpose string, keeping one counter per base so repeated
 * requests for the same base give distinct values.
 */
using System.Collections.Generic;
using System.Globalization;

namespace RenriVel.Protocols.Gdata
{
	internal class PurposeCounter
	{
		private readonly Dictionary<string, int> usedPurpose = new Dictionary<string, int>();

		public string GetPurposeWithCounter(string basePurpose)
		{
			var counter = default(int);

			if (!usedPurpose.TryGetValue(basePurpose, out counter))
			{
				counter = 1;
			}

			// The first call for "home" returns "home_1" and stores 2, so the next call returns
			// "home_2".
			var purpose = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", basePurpose, counter++);

			usedPurpose[basePurpose] = counter;

			return purpose;
		}
	}
}
