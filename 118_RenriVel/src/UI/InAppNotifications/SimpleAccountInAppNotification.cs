using RenriVel.Accounts;
using System.Threading;

namespace RenriVel.UI.InAppNotifications;

/// <summary>
/// An account notice with only a title and a message.
/// </summary>
public sealed class SimpleAccountInAppNotification(string title, string message, IAccountConfiguration configuration) : IAccountInAppNotification
{
    public string Title { get; } = title;

    public string Message { get; } = message;

    public string ConfigurationUID { get; } = configuration.ConfigurationUID;

    public CancellationToken CancellationToken
    {
        get;
        init;
    } = CancellationToken.None;
}
