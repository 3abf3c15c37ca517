using System.Threading;

namespace RenriVel.UI.InAppNotifications;

/// <summary>
/// An in-app notice about one account, found again by the account's configuration UID; it is
/// withdrawn when its token is cancelled.
/// </summary>
public interface IAccountInAppNotification
{
    string ConfigurationUID { get; }

    CancellationToken CancellationToken { get; }
}
