using System.Text;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Interop.AttachmentIndexer;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Views;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// The Attachments view's search: a message with an attachment comes into an account, the attachment indexer lists
// it and extracts its text (in this process under Mono), and a search for a word inside the attachment finds it in
// the view of indexed attachments over the accounts.
public class AttachmentSearchTests
{
    [Fact]
    public void AWordInsideAnAttachmentFindsIt()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-attachsearch-" + Guid.NewGuid().ToString("N"));
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            programSettings.SetValue(null, settings);
            RenriVel.Storage.AttachmentIndexer.AttachmentIndexer.Initialize(manager,
                new ExternalItemIndexerClientConfig(new List<string>(), location, true, null, 30000));

            var inbox = manager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, false)!;
            inbox.MailItems.Add(new MailItem(new MailParser(Encoding.ASCII.GetBytes(
                "From: bob@example.org\r\nTo: alice@example.com\r\nSubject: Reports\r\nMessage-ID: <a1@example.org>\r\n" +
                "MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=b\r\n\r\n--b\r\nContent-Type: text/plain\r\n\r\nSee attached.\r\n" +
                "--b\r\nContent-Type: text/plain; name=minutes.txt\r\nContent-Disposition: attachment; filename=minutes.txt\r\n\r\n" +
                "The aardvark committee met on Tuesday.\r\n--b--\r\n"))));

            // The indexer's first round comes after its one-minute interval, its text pass a few seconds later.
            var found = manager.GlobalFolders![ItemType.IndexedAttachment].CreateFilteredFolder(
                new QueryDefinition(QueryTextConverter.StringToQuery("aardvark", ItemType.IndexedAttachment, null)!.Condition));
            int count = 0;
            for (int i = 0; i < 200 && count == 0; i++)
            {
                Thread.Sleep(500);
                using var view = found.CreateIndexedAttachmentView(DiscardingUIDispatcher.Instance, CancellationToken.None);
                count = view.Count;
            }
            RenriVel.Storage.AttachmentIndexer.AttachmentIndexer.Uninitialize();

            Assert.Equal(1, count);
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

    // A contacts-only account (Google contacts) has no event or task store: the indexer's start-up scan reads the
    // events and tasks of every folder the global Events and Tasks folders take in (this once ended the program).
    [Fact]
    public void TheStartUpScanGetsThroughAContactsOnlyAccount()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-attachscan-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            manager.Add(new RenriVel.Protocols.Gdata.GdataContactsAccountConfiguration("Google contacts",
                CredentialsConfiguration.FromUsername("anna@gmail.test"), true, 0) { ConfigurationUID = "gcontacts-scan" });
            var query = new QueryDefinition(new ItemFlagsQuery(RenriVel.Storage.ItemFlags.HasAttachments));
            foreach (var folder in manager.GlobalFolders![ItemType.Event].QueryTextAndFolders!.Folders)
                Assert.Empty(folder.CreateFilteredFolder(query).EventItems);
            foreach (var folder in manager.GlobalFolders![ItemType.Task].QueryTextAndFolders!.Folders)
                Assert.Empty(folder.CreateFilteredFolder(query).TaskItems);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
