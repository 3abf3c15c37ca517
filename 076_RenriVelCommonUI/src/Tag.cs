/*
 * Reads settings packed into tag strings made of "section:value;..." pairs. A section's value is
 * itself a list of "name=value,..." pairs. Parse returns the pairs for one section.
 * ContainsConfiguration decides whether a tag applies to a build configuration. IsHidden reads the
 * "hidden" flag from the "mac" section.
 */
using System;
using System.Collections.Specialized;

namespace RenriVel.Common.UI;

public class Tag
{
	private static readonly StringDictionary Empty = new StringDictionary();
	public const string platformKey = "mac";

	public static StringDictionary Parse(string csv, string key)
	{
		if(csv != null)
		{
			var dictionary = CsvUtility.SplitToStringDictionary(csv, ';', ':');
			if(dictionary != null && dictionary.ContainsKey(key))
			{
				dictionary = CsvUtility.SplitToStringDictionary(dictionary[key], ',', '=');
				return dictionary;
			}
		}
		// A null tag or a missing section yields a shared empty dictionary, and its indexer
		// returns null for any name.
		return Empty;
	}

	public static bool ContainsConfiguration(string tag, string configuration)
	{
		bool found = false;
		bool containsPairs = false;
		bool pairFound = false;
		CsvUtility.IteratePairs(tag, delegate(string csv, int keyPosition, int keyLength, int valuePosition, int valueLength)
		{
			containsPairs = true;
			if (csv.IndexOf("cfg", keyPosition, keyLength) == 0)
			{
				pairFound = true;
				// The match is by substring, and an empty cfg value matches every configuration.
				found = csv.IndexOf(configuration, valuePosition, valueLength) != -1 || valueLength == 0;
				// Returning false stops the iteration after the first cfg pair.
				return false;
			}

			return true;
		}, ';', ':');

		// A tag with pairs but no cfg entry applies to every configuration. A tag without pairs is
		// searched as plain text, and an empty tag matches.
		if (containsPairs)
		{
			return found || !pairFound;
		}
		return tag.Contains(configuration) || tag.Length == 0;
	}

	public static bool IsHidden(object tag)
	{
		// The check is true only for a string tag whose "mac" section has hidden=true;
		// StringDictionary keys are case-insensitive.
		return (tag is string) && Parse((string)tag, platformKey)["hidden"] == "true";
	}
}
