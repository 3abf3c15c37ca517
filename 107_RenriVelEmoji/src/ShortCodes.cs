namespace RenriVel.Emoji;

using System.Collections.Generic;

/// <summary>
/// Implements a set of dictionaries of emoji shortcodes.
/// </summary>
public class ShortCodes
{
	/// <summary>
	/// Gets a map of language codes to language short-code dictionaries.
	/// </summary>
	public static Dictionary<string, BinaryEncodedShortcodesDictionary> LangToNameToCode { get; } = new(StringComparer.OrdinalIgnoreCase)
	{
		["bn"] = new ShortCodes_bn(),
		["da"] = new ShortCodes_da(),
		["de"] = new ShortCodes_de(),
		["en"] = new ShortCodes_en(),
		["en-gb"] = new ShortCodes_en_gb(),
		["es"] = new ShortCodes_es(),
		["es-mx"] = new ShortCodes_es_mx(),
		["et"] = new ShortCodes_et(),
		["fi"] = new ShortCodes_fi(),
		["fr"] = new ShortCodes_fr(),
		["hi"] = new ShortCodes_hi(),
		["hu"] = new ShortCodes_hu(),
		["it"] = new ShortCodes_it(),
		["ja"] = new ShortCodes_ja(),
		["ko"] = new ShortCodes_ko(),
		["lt"] = new ShortCodes_lt(),
		["ms"] = new ShortCodes_ms(),
		["nb"] = new ShortCodes_nb(),
		["nl"] = new ShortCodes_nl(),
		["pl"] = new ShortCodes_pl(),
		["pt"] = new ShortCodes_pt(),
		["ru"] = new ShortCodes_ru(),
		["sv"] = new ShortCodes_sv(),
		["th"] = new ShortCodes_th(),
		["uk"] = new ShortCodes_uk(),
		["zh"] = new ShortCodes_zh(),
		["zh-hant"] = new ShortCodes_zh_hant()
	};
}
