namespace RenriVel.Emoji;

/// <summary>
/// One emoji: its name, the text it is written as and the code points of that text, the group it
/// is shown in, the platforms that draw it and the Unicode emoji version that brought it.
/// </summary>
/// <remarks>
/// <see cref="SkinTone"/> is null for an emoji that has no skin-tone variants, empty for the base
/// of one that has, and the modifier's code point as four or more upper-case hex digits (e.g.
/// "1F3FB") for a variant. <see cref="Priority"/> ranks suggestions; higher comes first.
/// </remarks>
public record Emoji(string Name, string Sequence, int[] Charcodes, EmojiGroup Group, EmojiSupportedPlatform SupportedPlatform, double EmojiVersion, string? SkinTone)
{
    public int Priority { get; init; }
}
