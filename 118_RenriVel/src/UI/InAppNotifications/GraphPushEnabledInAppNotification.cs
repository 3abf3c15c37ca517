/*
 * Wraps an account configuration as an in-app notification, keeping its UID and a cancellation
 * token that defaults to none.
 */
using RenriVel.Accounts;
using System.Threading;

namespace RenriVel.UI.InAppNotifications;

public sealed class GraphPushEnabledInAppNotification(IAccountConfiguration configuration) : IAccountInAppNotification
{
    /// <summary>
    /// Copied once at construction, so later changes to the configuration's UID are not seen.
    /// </summary>
    public string ConfigurationUID { get; } = configuration.ConfigurationUID;

    public CancellationToken CancellationToken
    {
        get;
        init;
    } = CancellationToken.None;
}
