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

// Job (issue 29): archiving moves a folder's old mail into its folder in the archive, which a new profile's archive
// makes when asked to (its root, the archive's inbox, did not exist, so the move had no folder and failed).
public class ArchivingTests
{
    [Fact]
    public void OldMailMovesIntoTheArchiveMadeForItsFolder()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-archiving-" + Guid.NewGuid().ToString("N"));
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false);
            inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                "From: rene@example.org\r\nTo: anna@example.com\r\nSubject: Minutes\r\nMessage-ID: <a1@example.org>\r\n\r\nBody\r\n"))));

            var archive = manager.GetArchivingFolder(inbox, true);
            Assert.NotNull(archive);
            Assert.True(manager.IsArchiveFolder(archive!));
            inbox.MailItems.MoveRange(inbox.MailItems.ToList(), archive!);
            Assert.Empty(inbox.MailItems);
            Assert.Equal("Minutes", Assert.Single(archive!.MailItems).Subject);
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}
