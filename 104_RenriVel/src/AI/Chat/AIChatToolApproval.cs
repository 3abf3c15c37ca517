namespace RenriVel.AI.Chat;

/// <summary>
/// The user's answer to a tool call that needs approval: approved once, approved for the rest of
/// the session, or rejected.
/// </summary>
internal enum AIChatToolApproval
{
    Approved,
    ApprovedForSession,
    Rejected,
}
