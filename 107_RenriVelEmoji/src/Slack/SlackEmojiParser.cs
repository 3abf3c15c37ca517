/*
 * Looks up emoji records loaded from an embedded JSON resource and converts between emoji strings,
 * hyphen-joined hex code-point keys and short names with optional skin-tone suffixes. One lazily
 * created instance holds the record array, and every lookup is a linear scan in array order, so
 * the first match wins. Skin tones travel either as names like "skin-tone-3" or as hex keys into a
 * record's skin_variations, and the skinTones table is the bridge both private tone helpers
 * translate through. TryGetSlackEmojiShortName produces "name::skin-tone-N", the same form
 * GetEmojiByShortName(string) splits apart.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json;

namespace RenriVel.Emoji.Slack;

public class SlackEmojiParser
{
    /// <summary>
    /// One record deserialized from emoji.json; skin_variations maps a hyphen-joined hex tone key
    /// such as "1F3FB" or "1F3FB-1F3FF" to the variant record.
    /// </summary>
    public class SlackEmoji
    {
        public string name { get; set; } = string.Empty;
        public string unified { get; set; } = string.Empty;
        public string? non_qualified { get; set; }
        public string short_name { get; set; } = string.Empty;
        public string[]? short_names { get; set; }
        public string? text { get; set; }
        public string[]? texts { get; set; }
        public string category { get; set; } = string.Empty;
        public string subcategory { get; set; } = string.Empty;
        public Dictionary<string, SlackEmoji>? skin_variations { get; set; }
        /// <summary>
        /// GetSkinTone assigns the base record here when it returns a variant.
        /// </summary>
        public SlackEmoji? Parent { get; set; }

        public override string ToString()
        {
            // Turns the hyphen-joined hex code points of unified back into the emoji string
            // through ParseUnicode.
            return ParseUnicode(unified);
        }
    }
    public class SkinVariation
    {
        public string unified { get; set; } = string.Empty;
    }

    private readonly SlackEmoji[] Emojis;

    private static SlackEmojiParser? instance;

    /// <summary>
    /// Built on first access from the embedded resource and kept in the static field for later
    /// calls.
    /// </summary>
    public static SlackEmojiParser? Instance => instance ?? (instance = LoadParserFromResource());

    private static SlackEmojiParser LoadParserFromResource()
    {
        // Try to read the emojis from the resources
        using (var jsonStream = ReadResource("emoji.json"))
        {
            var emojis = JsonSerializer.Deserialize(jsonStream, EmojiJsonSourceGenerationContext.Default.SlackEmojiArray);
            // A null deserialization result becomes an empty array, so lookups simply find
            // nothing.
            return new SlackEmojiParser(emojis ?? Array.Empty<SlackEmoji>());
        }
    }

    /// <summary>
    /// Maps each hex tone code, compared ignoring case, to its tone number 2 to 6 and its name.
    /// </summary>
    private readonly Dictionary<string, (int tone, string name)> skinTones = new(StringComparer.OrdinalIgnoreCase)
    {
        { "1F3FB", (2, "skin-tone-2") },
        { "1F3FC", (3, "skin-tone-3") },
        { "1F3FD", (4, "skin-tone-4") },
        { "1F3FE", (5, "skin-tone-5") },
        { "1F3FF", (6, "skin-tone-6") }
    };

    private SlackEmojiParser(SlackEmoji[] emojis)
    {
        this.Emojis = emojis;
    }

    public SlackEmoji? GetEmojiByShortName(string shortName)
    {
        // Null or empty names give null without scanning.
        if (string.IsNullOrEmpty(shortName))
        {
            return null;
        }
        // A name like "name::skin-tone-3" is split into base name and tone name; text after a
        // second "::" is ignored.
        if (shortName.Contains("::"))
        {
            string[] split = shortName.Split("::");
            return GetEmojiByShortName(split[0], split[1]);
        }
        return GetEmojiByShortName(shortName, null);
    }

    public SlackEmoji? GetEmojiByShortName(string shortName, int skinTone)
    {
        // Tones of 1 or below mean no tone and return the base record; 3 becomes "skin-tone-3",
        // and numbers above 6 fail later in TryGetSkinToneKey, again giving the base record.
        return GetEmojiByShortName(shortName, skinTone <= 1 ? null : $"skin-tone-{skinTone}");
    }

    public SlackEmoji? GetEmojiByShortName(string shortName, string? skinToneName)
    {
        // The first record whose short_name equals the name, or whose short_names contains it,
        // wins; comparison is ordinal and case-sensitive.
        SlackEmoji? data = this.Emojis.FirstOrDefault(delegate (SlackEmoji e)
        {
            if (!(e.short_name == shortName))
            {
                string[]? short_names = e.short_names;
                if (short_names == null)
                {
                    return false;
                }
                return short_names.Contains(shortName);
            }
            return true;
        });
        // Swaps in the tone variant when one is named and found; otherwise the base record, or
        // null, comes back.
        return GetSkinTone(data, skinToneName);
    }

    public SlackEmoji? GetEmojiByText(string text, string? skinToneName)
    {
        // Same scan as the short-name lookup, matched against text and texts.
        SlackEmoji? data = this.Emojis.FirstOrDefault(delegate (SlackEmoji e)
        {
            if (!(e.text == text))
            {
                string[]? texts = e.texts;
                if (texts == null)
                {
                    return false;
                }
                return texts.Contains(text);
            }
            return true;
        });
        return GetSkinTone(data, skinToneName);
    }

    public string GetSlackEmojiShortName(string value)
    {
        // Unmatched values collapse to an empty string rather than null.
        if (!TryGetSlackEmojiShortName(value, out var shortName))
        {
            return string.Empty;
        }
        return shortName;
    }

    public string GetUnifiedValue(string value, bool trimVariationSelector16 = false)
    {
        StringBuilder builder = new StringBuilder();
        // Each code point becomes uppercase hex padded to at least four digits, joined by hyphens:
        // "A" gives "0041", and code points 0x1F600 then 0xFE0F give "1F600-FE0F", or "1F600" when
        // trimVariationSelector16 is true.
        foreach (int codePoint in EnumerateCodePoints(value))
        {
            var unified = codePoint.ToString("X4");
            if (!trimVariationSelector16 || unified != "FE0F")
                builder.Append($"{unified}-");
        }
        // Drops the trailing hyphen left by the loop; empty input gives an empty string.
        return builder.ToString().TrimEnd('-');
    }

    private static IEnumerable<int> EnumerateCodePoints(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            // A valid surrogate pair is combined into one code point and its low half skipped; a
            // lone surrogate is yielded as its own char value.
            if (char.IsHighSurrogate(text[i]) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
            {
                yield return char.ConvertToUtf32(text[i], text[i + 1]);
                i++;
            }
            else
            {
                yield return text[i];
            }
        }
    }

    public string? RemoveSkinModifiers(string emoji, bool replaceByVariationSelector16)
    {
        if (emoji == null)
        {
            return null;
        }
        // Each listed modifier string is removed everywhere, or replaced by U+FE0F when
        // replaceByVariationSelector16 is true, so one modifier becomes one variation selector.
        string[] tones = new[] { "🏻", "🏼", "🏽", "🏾", "🏿" };
        foreach (string par in tones)
        {
            emoji = emoji.Replace(par, replaceByVariationSelector16 ? "\ufe0f" : "");
        }
        return emoji;
    }

    public bool TryGetSlackEmojiShortName(string value, [NotNullWhen(true)] out string? shortName)
    {
        // No U+FE0F trimming here, so the value must equal a record's unified field exactly;
        // non_qualified is not consulted.
        var unified = GetUnifiedValue(value);
        var emojiData = Emojis.FirstOrDefault(e => e.unified == unified);
        if (emojiData != null)
        {
            shortName = emojiData.short_name;
            return true;
        }
        // Falls back to skin variants; key "1F3FD" yields "short_name::skin-tone-4", which
        // GetEmojiByShortName(string) accepts back.
        var skinData = Emojis.FirstOrDefault(e => e.skin_variations != null && e.skin_variations.Any(s => s.Value.unified == unified));
        if (skinData != null)
        {
            var kvp = skinData.skin_variations!.First(e => e.Value.unified == unified);
            // A variant key with any part missing from skinTones makes the whole lookup fail
            // instead of returning the bare name.
            if (TryGetSkinToneName(kvp.Key, out string? skinTone))
            {
                shortName = skinData.short_name + "::" + skinTone;
                return true;
            }
        }

        shortName = null;
        return false;
    }

    /// <summary>
    /// Gets the emoji data by uni code.
    /// </summary>
    /// <param name="code">The code.</param>
    /// <param name="skinVariation">The skin variation.</param>
    /// <param name="skinTone">The skin tone.</param>
    public SlackEmoji? GetEmojiByUnifiedCode(string code, out SlackEmoji? skinVariation, out string? skinTone)
    {
        skinVariation = null;
        skinTone = null;

        // Records are tried in array order, each one's own codes before its variants, so an
        // earlier base record beats a later variant.
        foreach (SlackEmoji emoji in this.Emojis)
        {
            // If the unified code matches, return the emoji.
            if (emoji.unified == code || emoji.non_qualified == code)
                return emoji;

            // If the unified code matches a skin variation,
            // return the emoji and pass back the skin variation
            if (emoji.skin_variations?.FirstOrDefault(kvp => kvp.Value.unified == code || kvp.Value.non_qualified == code) is KeyValuePair<string, SlackEmoji> skinKvp && skinKvp.Value is not null)
            {
                // When nothing matches, FirstOrDefault yields a default pair whose null Value the
                // check above rejects; a null dictionary fails the type pattern.
                skinVariation = skinKvp.Value;
                if (TryGetSkinToneName(skinKvp.Key, out string? skinToneName))
                {
                    // skinTone stays null when the key has an unknown part, though the variant is
                    // still passed back.
                    skinTone = skinToneName;
                }
                return emoji;
            }
        }

        return null;
    }

    private bool TryGetSkinToneName(string skinToneKey, [NotNullWhen(true)] out string? skinToneName)
    {
        skinToneName = null;
        var builder = new StringBuilder();
        // The first part gives the full name and later parts append only their number:
        // "1F3FB-1F3FF" gives "skin-tone-2-6", and "1F3FD" gives "skin-tone-4".
        foreach (var part in skinToneKey.Split('-', StringSplitOptions.RemoveEmptyEntries))
        {
            if (!skinTones.TryGetValue(part, out var tone))
            {
                return false;
            }
            if (builder.Length == 0)
            {
                builder.Append(tone.name);
            }
            else
            {
                builder.Append('-').Append(tone.tone);
            }
        }
        // A key with no parts, such as an empty or all-hyphen string, is rejected.
        if (builder.Length == 0)
        {
            return false;
        }
        skinToneName = builder.ToString();
        return true;
    }

    private SlackEmoji? GetSkinTone(SlackEmoji? emoji, string? skinToneName)
    {
        if (emoji == null || string.IsNullOrEmpty(skinToneName))
        {
            return emoji;
        }
        // Records without variants, or tone names that do not parse, fall back to the base record.
        if (emoji.skin_variations == null || !TryGetSkinToneKey(skinToneName, out string? skinToneKey))
        {
            return emoji;
        }
        if (!emoji.skin_variations.TryGetValue(skinToneKey, out SlackEmoji? emojiSkin))
        {
            // An absent single-tone key is retried doubled, as "1F3FD-1F3FD"; an absent multi-part
            // key ends the search.
            if (skinToneKey.IndexOf('-') >= 0 || !emoji.skin_variations.TryGetValue(skinToneKey + "-" + skinToneKey, out emojiSkin))
            {
                return emoji;
            }
        }
        // Links the variant to its base by writing to the cached record itself.
        emojiSkin.Parent = emoji;
        return emojiSkin;
    }

    private bool TryGetSkinToneKey(string skinToneName, [NotNullWhen(true)] out string? skinToneKey)
    {
        skinToneKey = null;
        if (!skinToneName.StartsWith("skin-tone-", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }
        // Inverse of TryGetSkinToneName: "skin-tone-2-6" splits into 2 and 6 and becomes
        // "1F3FB-1F3FF"; the prefix matches ignoring case.
        string[] parts = skinToneName.Substring("skin-tone-".Length).Split('-', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return false;
        }
        string[] fragments = new string[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            if (!int.TryParse(part, out int tone))
            {
                return false;
            }
            // A tone outside 2 to 6 matches nothing; the default pair then has a null Key and the
            // whole name is rejected.
            var skinToneKvp = skinTones.FirstOrDefault(kvp => kvp.Value.tone == tone);
            if (skinToneKvp.Key == null)
            {
                return false;
            }
            fragments[i] = skinToneKvp.Key;
        }
        skinToneKey = string.Join("-", fragments);
        return true;
    }

    private static Stream ReadResource(string fileName)
    {
        var executing = System.Reflection.Assembly.GetExecutingAssembly();
        // Single throws unless exactly one manifest resource name ends in "." plus the file name.
        var resourceName = executing.GetManifestResourceNames().Single(n => n.EndsWith("." + fileName));
        return executing.GetManifestResourceStream(resourceName)!;
    }

    public static string ParseUnicode(string unicode)
    {
        var builder = new List<string>();

        // Each hyphen-separated part is parsed as hex and turned into its UTF-16 text, so
        // "0041-0042" gives "AB"; a part that is not hex makes Convert.ToInt32 throw.
        foreach (var code in unicode.Split('-'))
        {
            string v = char.ConvertFromUtf32(Convert.ToInt32(code, 16));
            builder.Add(v);
        }

        return string.Join(string.Empty, builder);
    }
}
