/*
 * Separates a plain message from a chat message.
 */
namespace RenriVel.IM
{
    public enum MessageType
    {
        Message,
        ChatMessage
    }
}
