namespace RenriVel.AI.Chat;

/// <summary>
/// How compacting a chat session ended.
/// </summary>
internal enum AIChatSessionCompactionStatus
{
    Compacted,
    Cancelled,
    Failed,
}
