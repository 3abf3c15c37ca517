using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RenriVel.Emoji
{
    public partial class Emojis
    {
        private static readonly EmojiGroup UnknownGroup = new EmojiGroup(EmojiGroupType.Unknown, string.Empty);

        private static Emoji[]? all;

        /// <summary>
        /// Every emoji the program knows, one per code sequence of the JoyPixels short-name table
        /// (the one emoji table this source holds), in that table's order and named by its short
        /// names. That table carries no groups, versions or platforms, so only what the code points
        /// themselves tell is set: a pair of regional indicators is a country flag, a lone skin
        /// modifier is a skin-tone component, and an emoji that takes skin tones (its base and its
        /// variants) is in People &amp; Body; every other emoji is in no group. The version is 0 (no
        /// version limit hides it) and every emoji is marked for all text platforms.
        /// </summary>
        public static IReadOnlyList<Emoji> All => all ??= Build();

        private static bool IsSkinModifier(int codePoint) => codePoint >= (int)SkinTones.Light && codePoint <= (int)SkinTones.Dark;

        private static bool IsRegionalIndicator(int codePoint) => codePoint >= 0x1F1E6 && codePoint <= 0x1F1FF;

        /// <summary>
        /// The code points with skin modifiers and variation selectors taken out, so a variant and
        /// its base give the same key.
        /// </summary>
        private static string BaseKey(int[] charcodes) =>
            string.Join("-", charcodes.Where(c => !IsSkinModifier(c) && c != 0xFE0F).Select(c => c.ToString("X4")));

        private static Emoji[] Build()
        {
            var parsed = JoyPixelsShortCodes.CodeToShortName
                .Select(kvp => (name: kvp.Value, charcodes: kvp.Key.Split('-').Select(h => int.Parse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToArray()))
                .ToList();

            // Bases whose variants with a skin modifier are in the table.
            var tonedBases = new HashSet<string>(parsed
                .Where(p => p.charcodes.Length > 1 && p.charcodes.Any(IsSkinModifier))
                .Select(p => BaseKey(p.charcodes)));

            var result = new List<Emoji>(parsed.Count);
            foreach (var (name, charcodes) in parsed)
            {
                string sequence = string.Concat(charcodes.Select(char.ConvertFromUtf32));
                int modifier = charcodes.FirstOrDefault(IsSkinModifier);

                string? skinTone = null;
                EmojiGroup group = UnknownGroup;
                if (charcodes.Length == 1 && modifier != 0)
                {
                    group = EmojiGroups.Component.SkinTone;
                }
                else if (charcodes.Length == 2 && charcodes.All(IsRegionalIndicator))
                {
                    group = EmojiGroups.Flags.CountryFlag;
                }
                else if (modifier != 0)
                {
                    skinTone = modifier.ToString("X4");
                    group = EmojiGroups.PeopleBody;
                }
                else if (tonedBases.Contains(BaseKey(charcodes)))
                {
                    skinTone = string.Empty;
                    group = EmojiGroups.PeopleBody;
                }

                result.Add(new Emoji(name, sequence, charcodes, group,
                    EmojiSupportedPlatform.Windows | EmojiSupportedPlatform.Mac | EmojiSupportedPlatform.Plain, 0, skinTone));
            }
            return result.ToArray();
        }
    }
}
