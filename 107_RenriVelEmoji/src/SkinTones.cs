/*
 * Values are code points equal to the hex keys in SlackEmojiParser.skinTones.
 */
namespace RenriVel.Emoji;

public enum SkinTones
{
    Light = 0x1F3FB,
    MediumLight = 0x1F3FC,
    Medium = 0x1F3FD,
    MediumDark = 0x1F3FE,
    Dark = 0x1F3FF
}
