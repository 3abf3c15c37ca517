/*
 * Checks that the global Flagged favourite counts the accounts' flagged mail. It builds a desktop
 * account manager over a temporary data store and sets it as Program.AccountManager through
 * reflection. Two messages go into the fallback account's inbox and one is flagged. The Flagged
 * favourite must then report one.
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
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// The folder tree's count and its tooltip ("Flagged - n items") count a favourite over the accounts in the accounts'
// folders: the favourite's own collection reads no account's storage and counted none.
public class FavouriteFolderCountTests
{
    [Fact]
    public void FavouriteFlaggedCountsTheAccountsFlaggedMessages()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-favcount-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
            programAccountManager.SetValue(null, manager);
            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            // Distinct Message-IDs keep the two messages apart.
            foreach (var id in new[] { "a", "b" })
                inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                    $"From: rene@example.org\r\nTo: anna@example.com\r\nSubject: {id}\r\nMessage-ID: <{id}@example.org>\r\n\r\nBody\r\n"))));
            inbox.MailItems.First(m => m.Subject == "a").Flagged = true;

            // Two messages, one flagged: the favourite must count exactly 1.
            Assert.Equal(1, manager.GlobalFolders![SpecialFolderType.Flagged].GetMailCount(null));
            // The static is cleared before the manager is disposed, so nothing in Program holds a
            // disposed manager.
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
