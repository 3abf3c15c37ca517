namespace RenriVel.Mobile.UI;

public enum PushSetFailureReason
{
    /// <summary>
    /// Unknown is 0, so an unassigned reason reads as Unknown rather than a specific cause.
    /// </summary>
    Unknown,

    /// <summary>
    /// Push is not supported for Gmail.
    /// </summary>
    GmailNotSupported,

    /// <summary>
    /// Push function is not supported for Fastmail with OAuth.
    /// </summary>
    FastmailOAuthNotSupported,

    /// <summary>
    /// User disabled notification on os level.
    /// </summary>
    NotificationsDeclinedByUser,
}
