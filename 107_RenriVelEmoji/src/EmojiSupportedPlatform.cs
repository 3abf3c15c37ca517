namespace RenriVel.Emoji;

/// <summary>
/// Flag values combine: Win | Mac is 3, and None means no platform.
/// </summary>
[Flags]
public enum EmojiSupportedPlatform
{
    None = 0,
    Win = 1,
    Mac = 2
}
