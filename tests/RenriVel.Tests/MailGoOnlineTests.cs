/*
 * Sets up a data store, settings and a DesktopAccountManager, and installs them in the static
 * properties of Program through reflection. It then adds two messages to the inbox of the fallback
 * mail account and checks that NonUploadedAndMarkedForDeleteQuery finds only the one flagged
 * Deleted. The finally block clears the static properties and deletes the store directory, so
 * later tests start without them.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// Going online, a synchronizer removes the messages deleted before they ever reached the server
// (ItemSynchronizer.DeleteNonuploadedItems); the stored messages stay.
public class MailGoOnlineTests
{
    [Fact]
    public void OnlyMessagesDeletedBeforeTheirUploadMatchTheGoOnlinePurge()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-goonline-" + Guid.NewGuid().ToString("N"));
        // The PropertyInfo objects are fetched before try so that finally can reset them even if
        // setup fails.
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            // Set before GetSpecialFolder is called, so any code that reads Program.AccountManager
            // or Program.Settings sees this store.
            programAccountManager.SetValue(null, manager);
            programSettings.SetValue(null, settings);
            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            MailItem Mail(string subject) => new(new MailParser(Encoding.ASCII.GetBytes(
                $"From: bob@example.org\r\nTo: alice@example.com\r\nSubject: {subject}\r\n\r\nHello\r\n")));
            inbox.MailItems.Add(Mail("Kept"));
            var deleted = Mail("Deleted offline");
            // The Deleted flag is set before the item is added, so it is stored already marked and
            // has never been uploaded.
            deleted.Flags |= MailFlags.Deleted;
            inbox.MailItems.Add(deleted);

            var repository = inbox.ItemRepositories.MailRepository!;
            var purged = repository.Find(new NonUploadedAndMarkedForDeleteQuery()).ToList();

            Assert.Equal(new[] { "Deleted offline" }, purged.Select(m => m.Envelope.Subject));
            // The manager is disposed before the settings it was built with.
            manager.Dispose();
            settings.Dispose();
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            programSettings.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
