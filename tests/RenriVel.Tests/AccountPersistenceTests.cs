/*
 * Checks that account configurations survive closing and reopening an
 * AccountConfigurationCollection over the same DataStore. Each test makes a throwaway folder under
 * the temp path, opens the collection through a local Open helper, makes changes, disposes it, and
 * opens a fresh collection to read them back. The helper always passes the same "AccountsJson" key
 * and DesktopAccountManager.SerializerContext, so each reopen reads what the last one wrote. The
 * tests cover order and removal, nested sub-accounts and two more account kinds, and the first
 * also scans the stored files for the plain password.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Pop3;
using RenriVel.Security;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

public class AccountPersistenceTests
{
    [Fact]
    public void AccountsAreKeptInOrderWithTheirIdentityPasswordChangesAndRemovals()
    {
        // A fresh GUID in "N" form (32 hex digits, no dashes) gives each run its own folder, so
        // runs never see each other's stored accounts.
        var location = Path.Combine(Path.GetTempPath(), "renrivel-accounts-" + Guid.NewGuid().ToString("N"));
        try
        {
            // The block scope matters here: the store is disposed before the file scan below, so
            // that scan runs only after the store is closed.
            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            {
                var settings = new RenriVel.Settings.Settings(dataStore);
                var passwords = new MasterPasswordManager(settings);
                // A local function rather than one shared instance: each call builds a new
                // collection, so the asserts read what was stored, not objects still held in
                // memory.
                AccountConfigurationCollection Open() => new(dataStore, passwords, "AccountsJson", DesktopAccountManager.SerializerContext);

                string mailUid;
                // The using closes this collection before the next Open, so the test relies on
                // every change having been stored by then.
                using (var accounts = Open())
                {
                    // Sensitive.From wraps the password; the scan at the end expects this text not
                    // to appear as plain UTF-8 in any stored file.
                    var mail = new MailAccountConfiguration("anna@example.org", "Anna Gray", "anna@example.org", AuthenticationSource.Stored,
                        new CredentialsConfiguration(SecretType.Password, "anna@example.org", Sensitive.From("horse battery"), true), true, true, 0);
                    // The UID is kept so the reopened account can be matched to this exact one,
                    // not just to any mail account.
                    mailUid = mail.ConfigurationUID;
                    // The POP3 account is added first and the mail account inserted at index 0
                    // afterwards, so the expected order after reopening (mail, then POP3) shows
                    // the position given to Insert is kept, not the order of calls.
                    accounts.Add(new Pop3AccountConfiguration("Old box", "anna", "secret", true, true, 0, "pop.example.org", 110, TlsType.NoTls,
                        CredentialsModelTypes.UseAccountDefaults, leaveMessagesOnServer: true, deleteMessageInDays: 0, removeWhenDeleted: false, new NotificationSettingCollection()));
                    accounts.Insert(0, mail);
                }

                using (var accounts = Open())
                {
                    Assert.Equal(2, accounts.Count);
                    var mail = Assert.IsType<MailAccountConfiguration>(accounts[0]);
                    // Comparing tuples checks the UID and the revealed password in one assert;
                    // RevealPassword gives the plain text back from the stored credentials.
                    Assert.Equal((mailUid, "horse battery"), (mail.ConfigurationUID, mail.Credentials.RevealPassword()));
                    Assert.Equal(("anna@example.org", "Anna Gray"), (mail.EmailAddress.Address, mail.EmailAddress.Name));
                    Assert.Equal("pop.example.org", Assert.IsType<Pop3AccountConfiguration>(accounts[1]).Host);

                    // An edit in the accounts dialog is saved as it is made; a removed account stays removed.
                    mail.EmailAddress = new MailAddress("Anna Gray", "anna.gray@example.org");
                    // Index 1 is the POP3 account, so after this only the edited mail account
                    // should remain.
                    accounts.RemoveAt(1);
                }

                // Assert.Single checks that there is exactly one account and returns it; its
                // changed address shows the property edit was stored with no explicit save call.
                using (var accounts = Open())
                    Assert.Equal("anna.gray@example.org", Assert.IsType<MailAccountConfiguration>(Assert.Single(accounts)).EmailAddress.Address);

                // Settings are built on the data store, so they are disposed here, before the
                // store's block ends and the files are scanned.
                settings.Dispose();
            }

            // The stored password is not kept as plain text.
            foreach (var file in Directory.GetFiles(location, "*", SearchOption.AllDirectories))
                Assert.DoesNotContain("horse battery", Encoding.UTF8.GetString(File.ReadAllBytes(file)));
        }
        finally
        {
            // The recursive delete removes the whole throwaway folder with every file the store
            // made, and it runs even when an assert fails.
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void SubAccountsAreSavedWithTheirBindingAccount()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-subaccounts-" + Guid.NewGuid().ToString("N"));
        try
        {
            // Using declarations keep the store and settings open until the try block ends, which
            // is still before the finally block deletes the folder.
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            var passwords = new MasterPasswordManager(settings);
            AccountConfigurationCollection Open() => new(dataStore, passwords, "AccountsJson", DesktopAccountManager.SerializerContext);
            string imapUid;

            using (var accounts = Open())
            {
                var mail = new MailAccountConfiguration("bo@example.org", "Bo", "bo@example.org", AuthenticationSource.Stored,
                    CredentialsConfiguration.None, true, true, 0);
                var imapConfiguration = new RenriVel.Protocols.Imap.ImapAccountConfiguration("IMAP",
                    new CredentialsConfiguration(SecretType.Password, "bo", Sensitive.From("pw"), true), true, 0, "imap.example.org", 993,
                    TlsType.UseTlsOnSpecialPort, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection());
                imapUid = imapConfiguration.ConfigurationUID;
                // The IMAP account is not added to the collection itself but nested in the mail
                // account's AccountConfigurations, so it must come back as a child of that
                // account.
                mail.AccountConfigurations.Add(imapConfiguration);
                accounts.Add(mail);
            }

            using (var accounts = Open())
            {
                var mail = Assert.IsType<MailAccountConfiguration>(Assert.Single(accounts));
                var imap = Assert.IsType<RenriVel.Protocols.Imap.ImapAccountConfiguration>(Assert.Single(mail.AccountConfigurations));
                // Port 993 and the password "pw" both come back, showing nested credentials are
                // stored like those of top-level accounts.
                Assert.Equal(("imap.example.org", 993, "pw"), (imap.Host, imap.Port, imap.Credentials.RevealPassword()));
                // The sub-account keeps its UID, which names its data folder.
                Assert.Equal(imapUid, imap.ConfigurationUID);
                // A sub-account edited later (its properties page) is saved with its binding account.
                imap.Host = "mail.example.org";
            }

            // The casts assume the single top-level account is still the mail account with one
            // IMAP child; if the nesting were lost, a cast or Single would throw and fail the
            // test.
            using (var accounts = Open())
                Assert.Equal("mail.example.org", ((RenriVel.Protocols.Imap.ImapAccountConfiguration)((MailAccountConfiguration)Assert.Single(accounts)).AccountConfigurations.Single()).Host);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void ARalroVanAccountIsReadBackAsOne()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-accounts-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            var passwords = new MasterPasswordManager(settings);
            AccountConfigurationCollection Open() => new(dataStore, passwords, "AccountsJson", DesktopAccountManager.SerializerContext);

            // Beyond the constructor only ServerUrl and UserAddressSet are set, and the reopen
            // below checks both.
            using (var accounts = Open())
                accounts.Add(new RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration("Office", CredentialsConfiguration.FromUsername("anna"), true, 0)
                    { ServerUrl = "http://127.0.0.1:8090/api/", UserAddressSet = new[] { "anna@example.org" } });

            using (var accounts = Open())
            {
                var office = Assert.IsType<RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration>(Assert.Single(accounts));
                // Single on UserAddressSet checks that the array comes back with exactly one
                // address.
                Assert.Equal(("http://127.0.0.1:8090/api/", "anna@example.org"), (office.ServerUrl, office.UserAddressSet.Single()));
            }
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void ACalDavAccountIsReadBackWithTheFieldsItsServerLacks()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-accounts-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            var passwords = new MasterPasswordManager(settings);
            AccountConfigurationCollection Open() => new(dataStore, passwords, "AccountsJson", DesktopAccountManager.SerializerContext);

            // Only the task fields are marked unsupported; the event fields are left unset.
            using (var accounts = Open())
                accounts.Add(new RenriVel.Protocols.CalDav.CalDavAccountConfiguration("Radicale",
                    new CredentialsConfiguration(SecretType.Password, "alice", Sensitive.From("secret"), true), true, "http://127.0.0.1:5232/alice/",
                    CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0)
                    { UnsupportedTaskFields = RenriVel.Schedule.Task.UnsupportedFields.Attendees });

            using (var accounts = Open())
            {
                var calDav = Assert.IsType<RenriVel.Protocols.CalDav.CalDavAccountConfiguration>(Assert.Single(accounts));
                Assert.Equal(("http://127.0.0.1:5232/alice/", "secret"), (calDav.Host, calDav.Credentials.RevealPassword()));
                Assert.Equal(RenriVel.Schedule.Task.UnsupportedFields.Attendees, calDav.UnsupportedTaskFields);
                // Null, not an empty value, is expected for the event fields that were never set,
                // so an unset property must stay unset through saving and loading.
                Assert.Null(calDav.UnsupportedEventFields);
            }
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
