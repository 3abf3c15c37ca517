/*
 * Core contract of an account: its configuration, deletion with disposal, online state with a
 * change event and offline reason, type flags and credentials.
 */
namespace RenriVel.Accounts;

public interface IAccount : IDisposable
{
    IAccountConfiguration Configuration { get; }

    void DeleteAndDispose();

    event EventHandler<OnlineStatusEventArgs> OnlineChanged;
    bool IsOnline { get; }
    bool GetOnlineState(out OfflineReason offlineReason);
    void GoOnline();
    void GoOffline(OfflineReason reason);
    void UpdateCredentialsAndRestoreOnlineState(IAccountConfiguration newConfiguration);

    AccountType AccountType { get; }
    Credentials Credentials { get; }
}
