using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.CalDav;
using RenriVel.Security;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job C6: a CalDAV account made while the accounts are online (as the wizard adds one) goes online at once, so its
// first synchronization (bootstrap, calendars, items) can start without a restart.
public class CalDavAccountOnlineTests
{
    [Fact]
    public void AnAccountAddedWhileTheAccountsAreOnlineGoesOnline()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-caldav-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var passwords = new MasterPasswordManager(new RenriVel.Settings.Settings(dataStore));
            using var configurations = new AccountConfigurationCollection(dataStore, passwords, "AccountsJson", DesktopAccountManager.SerializerContext);
            using var accounts = new AccountList(dataStore, null, configurations, null!, new DummyInteractionController());
            accounts.SetOnlineState(true, default, Comparer<IAccount>.Create((a, b) => 0));

            configurations.Add(new CalDavAccountConfiguration("Radicale", new CredentialsConfiguration(SecretType.Password, "alice", Sensitive.From("secret"), true),
                true, "http://127.0.0.1:1/", CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0));

            Assert.True(Assert.IsType<CalDavAccount>(Assert.Single(accounts)).IsOnline);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
