/*
 * Emoticon item kinds: emoji, GIF, sticker, custom emoji.
 */
namespace RenriVel.UI.Controls.Emoticons
{
    public enum ItemKind
    {
        Emoji,
        Gif,
        Sticker,
        CustomEmoji
    }
}
