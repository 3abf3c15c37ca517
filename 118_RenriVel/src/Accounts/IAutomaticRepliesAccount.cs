using RenriVel.Commands;

namespace RenriVel.Accounts;

/// <summary>
/// There is no string converter, so the numeric values 0, 1 and 2 follow declaration order.
/// </summary>
public enum AutomaticRepliesExternalAudience
{
    None,           // No recipients outside the organization receive automatic replies.
    ContactListOnly, // Only senders in the Contacts folder receive automatic replies.
    All             // All users outside the organization receive automatic replies.

}

public interface IAutomaticRepliesAccount : IAccount
{
    bool SupportsAutomaticReplies { get; }
    AutomaticRepliesSupportedFeatures SupportedFeatures { get; }

    /// <summary>
    /// Results arrive through the callback. Here the token comes before the callback, the reverse
    /// of IMailForwarderAccount.
    /// </summary>
    void GetAutomaticRepliesSettingsAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, AutomaticRepliesSettings> completed);
    void SetAutomaticRepliesSettingsAsync(AutomaticRepliesSettings settings, CancellationToken cancellationToken, Action<CompletionEventArgs> completed);
}
