namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Tag extension methods
	/// </summary>
	internal static class TagExtension
	{
		/// <summary>
		/// Returns true if this control's tag contains configuration, otherwise false
		/// </summary>
		/// <param name="self">The item containing the tag.</param>
		/// <param name="configuration">The configuration to check.</param>
		/// <returns></returns>
		public static bool ContainsConfiguration(this string self, string configuration)
		{
			bool found = false;
			bool containsPairs = false;
			bool pairFound = false;
			
			// The tag is read as pairs separated by ';', each split by ':' into key and value, for
			// example "cfg:xyz".
			Common.UI.CsvUtility.IteratePairs(self, (csv, keyPosition, keyLength, valuePosition, valueLength) =>
			{
				// found csv pair string
				containsPairs = true;

				if (csv.IndexOf("cfg", keyPosition, keyLength) == 0)
				{
					pairFound = true;
					// An empty cfg value allows every configuration; otherwise a substring match
					// in the value is enough.
					found = csv.IndexOf(configuration, valuePosition, valueLength) != -1 || valueLength == 0;
					return false;
				}

				return true;
			}, ';', ':');

			if (containsPairs)
			{
				// A tag with pairs but no cfg key places no restriction.
				return found || !pairFound;
			}
			else
			{
				// A tag without pairs is matched as a whole, and an empty tag allows everything.
				return self.Contains(configuration) || self.Length == 0;
			}
		}
	}
}
