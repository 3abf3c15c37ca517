namespace RenriVel.AI.Chat;

/// <summary>
/// Why the service refused an attachment (see <see cref="AIChatServiceError"/>), or None.
/// </summary>
internal enum AIChatAttachmentRejection
{
    None,
    TooLarge,
    UnsupportedType,
    Unreadable,
}
