/*
 * Makes a profile's fallback mail account, sets its inbox's display name and adds one parsed
 * message to it. It then asks BaseCommonOperations.GetFolderTextConversation for the folder text
 * of the inbox's single conversation, which must be the display name that was set.
 * Program.AccountManager is set through reflection for the run and cleared afterwards.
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

// The message list's Folder column names a conversation's folder as the folder tree does: an ActiveSync folder is
// stored under its server id ("mail%2F0c4b...") and the column showed that id.
public class ConversationFolderTextTests
{
    [Fact]
    public void AConversationsFolderIsNamedByTheNameShown()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-convfolder-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
            programAccountManager.SetValue(null, manager);
            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            // This display name is the text the folder column is expected to return below.
            inbox.DisplayName = "Posteingang";
            // Adding one message gives the inbox the single conversation that Single expects
            // below.
            inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                "From: rene@example.org\r\nTo: anna@example.com\r\nSubject: a\r\nMessage-ID: <a@example.org>\r\n\r\nBody\r\n"))));

            // The conversation is passed with null and false for the other two arguments.
            Assert.Equal("Posteingang", BaseCommonOperations.GetFolderTextConversation(inbox.ConversationItems.Single(), null, false));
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
