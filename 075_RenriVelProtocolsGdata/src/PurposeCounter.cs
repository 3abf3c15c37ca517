using System.Collections.Generic;
using System.Globalization;

namespace RenriVel.Protocols.Gdata;

/// <summary>
/// Awkward GMail specific attribute counter handling.
/// In vCard Google prefixes custom labels (almost everything cannot be mapped)
/// with "X-GOOGLE-LABEL", thus these are mapped to the "Purpose" attribute as
/// might be the case if GMail is accessed using EWS.
/// GMail however repeats the same label over and over again without any clue
/// what it references. Hence this class adds "_#" as suffix with '#' counted
/// for each occurrence of the same label.
/// </summary>
internal class PurposeCounter
{
    private readonly Dictionary<string, int> usedPurpose = new Dictionary<string, int>();

    public string GetPurposeWithCounter(string purpose)
    {
        string key = purpose;
        // A numeric suffix is stripped so that "Home_5" counts under "Home". A null purpose throws
        // here.
        int suffixStart = purpose.LastIndexOf("_");
        if ((suffixStart > -1) && int.TryParse(purpose.Substring(suffixStart + 1), out int _))
        {
            key = purpose.Substring(0, suffixStart);
        }
        if (!usedPurpose.TryGetValue(key, out int count))
        {
            count = 1;
        }
        // Counts start at 1 for each key in this instance, e.g. "Home", "Home", "Home_5" give
        // "Home_1", "Home_2", "Home_3".
        string countedPurpose = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", key, count++);
        usedPurpose[key] = count;
        return countedPurpose;
    }
}
