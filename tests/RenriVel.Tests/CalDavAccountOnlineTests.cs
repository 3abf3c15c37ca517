/*
 * Checks two results of setting up a CalDAV account from its configuration. First, an AccountList
 * that is already online brings a newly added account online at once. Second, the event folder
 * tree shows calendars kept under an internal home-set folder directly beneath the account. Both
 * tests build a DataStore in a fresh temporary directory and delete it afterwards. The second also
 * sets the static Program.AccountManager and Program.Settings through reflection for the tree, and
 * clears them in finally.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.CalDav;
using RenriVel.Security;
using RenriVel.Storage.Application;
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
        // A new GUID per run gives each test its own store directory.
        var location = Path.Combine(Path.GetTempPath(), "renrivel-caldav-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            // The queue factory is static, so ??= sets it only when no earlier test has done so.
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var passwords = new MasterPasswordManager(new RenriVel.Settings.Settings(dataStore));
            using var configurations = new AccountConfigurationCollection(dataStore, passwords, "AccountsJson", DesktopAccountManager.SerializerContext);
            using var accounts = new AccountList(dataStore, null, configurations, null!, new DummyInteractionController());
            // The list goes online before the configuration exists, which is the order under test;
            // the comparer ranks all accounts equal.
            accounts.SetOnlineState(true, default, Comparer<IAccount>.Create((a, b) => 0));

            // Nothing has to answer at the server URL: the test checks only the IsOnline flag, not
            // a connection.
            configurations.Add(new CalDavAccountConfiguration("Radicale", new CredentialsConfiguration(SecretType.Password, "alice", Sensitive.From("secret"), true),
                true, "http://127.0.0.1:1/", CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0));

            // Adding to the configuration collection alone makes the AccountList hold exactly one
            // CalDavAccount.
            Assert.True(Assert.IsType<CalDavAccount>(Assert.Single(accounts)).IsOnline);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    // Discovery keeps a CalDAV account's collections in an internal home-set folder named "0"; the calendar
    // tree shows them right under the account (it showed the principal collection as a folder named "0").
    [Fact]
    public void TheCalendarTreeShowsTheHomeSetsCalendarsUnderTheAccount()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-caldav-" + Guid.NewGuid().ToString("N"));
        // These static properties are set through reflection and reset to null in finally, so
        // later tests do not see this manager.
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            programSettings.SetValue(null, settings);
            // Bootstrap is marked finished with a home set, so the account starts as it would
            // after discovery.
            manager.Add(new CalDavAccountConfiguration("Radicale", new CredentialsConfiguration(SecretType.Password, "alice", Sensitive.From("secret"), true),
                true, "http://127.0.0.1:1/", CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0)
                { UseSrvBootstrap = true, FinishedBootstrap = true, HomeSet = new[] { "/alice/" } });
            var account = manager.Accounts.OfType<CalDavAccount>().Single();
            // The home-set folder is named 0, flagged Internal and given a rootType covering
            // events, tasks and contacts, and the work calendar is created inside it.
            var home = new Folder(0, "0");
            home.dataObject.Flags = RenriVel.Storage.FolderFlags.Internal;
            home.dataObject.Properties.Add("rootType", (long)(FolderType.Event | FolderType.Task | FolderType.Contact));
            account.AccountFolder.CreateFolder(home).CreateFolder(new Folder(FolderType.Event | FolderType.Task, "work"));

            using var form = new System.Windows.Forms.Form();
            // Reading Handle forces the form's window handle to exist before any control is built.
            _ = form.Handle;
            RenriVel.Common.UI.DisplaySettingsManager.Initialize();
            using var tree = new RenriVel.UI.Controls.Folders.controlEventFolders();
            // ForceLoadNodes fills the tree at once, so its nodes can be read without waiting.
            tree.ForceLoadNodes();
            var accountNode = tree.RootCollection.OfType<RenriVel.UI.Controls.Folders.FolderTreeNode>().Single(n => n.Folder.Equals(account.AccountFolder));
            // The account node has work as its only child, so the internal 0 folder gets no node
            // of its own.
            Assert.Equal("work", Assert.Single(accountNode.Nodes.OfType<RenriVel.UI.Controls.Folders.FolderTreeNode>()).Folder.Name);
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            programSettings.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
