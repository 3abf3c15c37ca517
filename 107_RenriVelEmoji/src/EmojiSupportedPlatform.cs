namespace RenriVel.Emoji;

/// <summary>
/// Flag values combine: Windows | Mac is 3, and None means no platform. Plain marks emoji that
/// read well as plain Unicode text.
/// </summary>
[Flags]
public enum EmojiSupportedPlatform
{
    None = 0,
    Windows = 1,
    Mac = 2,
    XBox = 4,
    Plain = 8
}
