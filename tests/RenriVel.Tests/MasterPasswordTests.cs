/*
 * Runs MasterPasswordManager against a real DataStore in a fresh temp directory. The first test
 * encrypts a secret before any master password exists, then sets a password while an account
 * collection is open. A second manager built on the same settings stands in for the next start: it
 * must verify that password before it can decrypt the proxy secret or the account's password, and
 * it then turns protection off again. The second test feeds imported setting nodes to
 * CanImportWithoutAskingUser and OnSettingImport, with and without the matching password. Each
 * test deletes its directory in a finally block.
 */
using RenriVel.Accounts;
using RenriVel.Protocols;
using RenriVel.Security;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job P4: the master password protects the start and becomes the key of the stored secrets.
public class MasterPasswordTests
{
    [Fact]
    public void SettingThePasswordReencryptsSecretsAndLocksTheNextStartUntilItIsGiven()
    {
        // A new GUID per run gives each test its own store, so repeated or parallel runs never
        // share files.
        var location = Path.Combine(Path.GetTempPath(), "renrivel-master-" + Guid.NewGuid().ToString("N"));
        try
        {
            // The using declaration is scoped to the try block, so the store is disposed when the
            // block ends, before the finally deletes its directory.
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new MasterPasswordManager(settings);
            Assert.False(manager.IsStartupPasswordProtected);
            // This is encrypted before any master password exists; the later Decrypt calls show
            // the value is still readable after the password is set and removed.
            settings.NetworkProxyPassword = manager.Encrypt("proxy-secret");

            var changes = new List<MasterPasswordChange>();
            // Only this first manager is subscribed. That is why the single change recorded later
            // is Set: the removal done through atStart raises nothing here.
            manager.MasterPasswordChanged += args => changes.Add(args.ChangeType);
            // Opens the same "AccountsJson" collection under whichever manager is passed, so the
            // stored accounts are read with that manager's key.
            AccountConfigurationCollection Accounts(MasterPasswordManager key) =>
                new(dataStore, key, "AccountsJson", RenriVel.Accounts.DesktopAccountManager.SerializerContext);
            using (var accounts = Accounts(manager))
            {
                accounts.Add(new RenriVel.Protocols.Imap.ImapAccountConfiguration("IMAP", new CredentialsConfiguration(SecretType.Password, "alice",
                    Sensitive.From("secret"), true), true, 0, "127.0.0.1", 143, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection()));
                // The password is set while this collection is still open; the block then disposes
                // it, and the account is read back later through a new collection.
                manager.UpdateMasterPasswordIfChanged(true, "correct horse");
            }
            // Null means the flag and password match what is stored; a different password with
            // protection still on reports Updated.
            Assert.Null(manager.IsMasterPasswordChanged(true, "correct horse"));
            Assert.Equal(MasterPasswordChange.Updated, manager.IsMasterPasswordChanged(true, "other"));

            // A new manager on the same settings sees the stored protection but holds no key until
            // a password is verified.
            var atStart = new MasterPasswordManager(settings);
            Assert.True(atStart.IsStartupPasswordProtected);
            Assert.False(atStart.IsInitialized);
            // Decrypt refuses with InvalidOperationException until VerifyAndStorePassword has
            // accepted the password.
            Assert.Throws<InvalidOperationException>(() => atStart.Decrypt(settings.NetworkProxyPassword));
            Assert.False(atStart.VerifyAndStorePassword("wrong"));
            Assert.True(atStart.VerifyAndStorePassword("correct horse"));
            Assert.Equal("proxy-secret", atStart.Decrypt(settings.NetworkProxyPassword));
            using (var accounts = Accounts(atStart))
                Assert.Equal("secret", Assert.Single(accounts).Credentials.RevealPassword());

            // Passing false with an empty password turns startup protection off through the
            // unlocked manager.
            atStart.UpdateMasterPasswordIfChanged(false, "");
            Assert.Equal(MasterPasswordChange.Set, Assert.Single(changes));
            Assert.False(new MasterPasswordManager(settings).IsStartupPasswordProtected);
            // The first manager still decrypts the proxy secret after protection was removed
            // through atStart.
            Assert.Equal("proxy-secret", manager.Decrypt(settings.NetworkProxyPassword));
            settings.Dispose();
        }
        finally
        {
            // Recursive delete removes the store's files together with the folder.
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void ImportedSettingsWithAProtectedHashNeedTheMatchingPassword()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-master-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new MasterPasswordManager(settings);
            // The hash the imported nodes carry is computed from "imported", the password the
            // later calls give.
            var hash = RenriVel.Settings.MasterPasswordProvider.GetPasswordHash("imported");
            // Builds the two nodes an import would carry; only the UsePasswordProtectedStartup
            // value changes between calls.
            List<KeyValuePair<string, object>> Nodes(string use) => new()
            {
                new("UsePasswordProtectedStartup", use), new("StartupPasswordHash", hash),
            };

            // "0" means protection is off, so the import needs no prompt; "True" with no password
            // counts as on and needs one.
            Assert.True(manager.CanImportWithoutAskingUser(Nodes("0")));
            Assert.False(manager.CanImportWithoutAskingUser(Nodes("True")));
            // With protection on ("1"), the import is allowed only when the given password matches
            // the hash: "wrong" fails and "imported" passes.
            Assert.False(manager.CanImportWithoutAskingUser(Nodes("1"), "wrong"));
            Assert.True(manager.CanImportWithoutAskingUser(Nodes("1"), "imported"));

            // Applying the import stores the imported hash, so a new manager on these settings
            // accepts "imported".
            manager.OnSettingImport(Nodes("1"), "imported");
            Assert.True(manager.IsStartupPasswordProtected);
            Assert.Equal(hash, settings.StartupPasswordHash);
            Assert.True(new MasterPasswordManager(settings).VerifyPassword("imported"));
            settings.Dispose();
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
