/*
 * Holds one emoji reaction to a message, identified by message ID, with emoji name and code.
 */
namespace RenriVel.IM;

public class MessageReaction
{
    public MessageReaction(string messageId, string emojiName, string emojiCode)
    {
        MessageId = messageId;
        EmojiName = emojiName;
        EmojiCode = emojiCode;
    }

    public string MessageId { get; }
    public string EmojiName { get; }
    public string EmojiCode { get; }
}
