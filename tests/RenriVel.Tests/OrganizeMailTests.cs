/*
 * Builds a fresh profile in a temporary DataStore, creates a DesktopAccountManager on it and works
 * in its fallback mail account, the Local Folders account. A message parsed from raw bytes goes
 * into the inbox, is moved to a new subfolder, is flagged, is moved to the trash and is then
 * removed. Each step is checked through the folders' MailItems collections. Program.AccountManager
 * is set through reflection while the test runs and is cleared before the manager and the settings
 * are disposed.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// Job M12: the Local Folders account of a new profile has its special folders; a message is moved from
// one folder to another, flagged, and deleted (to the trash), as the mail list does it.
public class OrganizeMailTests
{
    [Fact]
    public void LocalFoldersMessageIsMovedFlaggedAndDeleted()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-organize-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);

            // The item collections ask the program's account manager for the local folders, as Main sets it.
            var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
            // The property is static, so the target object passed to SetValue is null.
            programAccountManager.SetValue(null, manager);
            var local = manager.FallbackMailAccount;
            var inbox = local.GetSpecialFolder(SpecialFolderType.Inbox, false);
            var trash = local.GetSpecialFolder(SpecialFolderType.Trash, false);
            // A new profile must already have an inbox and a trash, without anyone creating them.
            Assert.NotNull(inbox);
            Assert.NotNull(trash);
            // A lookup by path returns the same folder instance as the special-folder lookup.
            Assert.Same(inbox, manager.GetFolder("/Local Folders/Inbox"));
            Assert.NotNull(local.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false));

            var done = inbox.CreateFolder(FolderType.Mail, "Done");
            // The raw message uses CRLF line ends and a blank line between the headers and the
            // body.
            inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                "From: rene@example.org\r\nTo: anna@example.com\r\nSubject: Invoice\r\nMessage-ID: <o1@example.org>\r\n\r\nBody\r\n"))));
            var mail = Assert.Single(inbox.MailItems);

            // Move takes the item out of the source collection as well as adding it to the target.
            inbox.MailItems.Move(mail, done);
            Assert.Empty(inbox.MailItems);
            var moved = Assert.Single(done.MailItems);
            Assert.Equal("Invoice", moved.Subject);

            moved.Flagged = true;
            // The flag set on the item is seen when the folder's collection is read again.
            Assert.True(Assert.Single(done.MailItems).Flagged);

            done.MailItems.Move(moved, trash);
            Assert.Empty(done.MailItems);
            // The flag stays on the message through the move to the trash.
            Assert.True(Assert.Single(trash.MailItems).Flagged);
            trash.MailItems.Remove(trash.MailItems.Single());
            Assert.Empty(trash.MailItems);
            // Cleared first, so the static property does not keep pointing at a manager that is
            // about to be disposed.
            programAccountManager.SetValue(null, null);
            manager.Dispose();
            settings.Dispose();
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
