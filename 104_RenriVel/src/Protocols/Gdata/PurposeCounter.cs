/*
 * Numbers repeated purpose labels per instance: the first call with "home" returns "home_1", the
 * next returns "home_2", and each other label counts separately from 1.
 */
using System.Collections.Generic;
using System.Globalization;

namespace RenriVel.Protocols.Gdata
{
	internal class PurposeCounter
	{
		readonly Dictionary<string, int> usedPurpose = new Dictionary<string, int>();
		
		public string GetPurposeWithCounter(string basePurpose)
		{
			int counter;
			if (!usedPurpose.TryGetValue(basePurpose, out counter))
				counter = 1;

			var result =string.Format(CultureInfo.InvariantCulture, "{0}_{1}", basePurpose, counter++);
			usedPurpose[basePurpose] = counter;
			
			return result;
		}
	}
}
