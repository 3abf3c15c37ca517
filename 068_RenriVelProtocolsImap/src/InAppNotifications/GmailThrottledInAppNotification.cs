using RenriVel.Accounts;
using RenriVel.UI.InAppNotifications;
using System.Threading;

namespace RenriVel.Protocols.Imap.InAppNotifications;

/// <summary>
/// Tells the user that Gmail throttles the account; it is withdrawn when the account goes offline
/// (the token the account passes).
/// </summary>
public sealed class GmailThrottledInAppNotification(IAccountConfiguration configuration, CancellationToken cancellationToken) : IAccountInAppNotification
{
    public string ConfigurationUID { get; } = configuration.ConfigurationUID;

    public CancellationToken CancellationToken { get; } = cancellationToken;
}
