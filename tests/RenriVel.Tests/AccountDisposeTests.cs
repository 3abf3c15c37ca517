using Microsoft.Data.Sqlite;
using RenriVel.Accounts;
using RenriVel.Import;
using RenriVel.Import.DataFile;
using RenriVel.Import.Mbox;
using RenriVel.Protocols;
using RenriVel.Protocols.WebCal;
using RenriVel.Storage;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using Xunit;

namespace RenriVel.Tests;

// Exit with a calendar account beside a mail account: folder ids are per store, so while the mail account's
// folders are unregistered its filtered folders must find their items' folders in its own store, not the
// calendar store's folder with the same id (which has no mail and threw, so Exit saved no accounts).
public class AccountDisposeTests
{
    [Fact]
    public void AMailAccountDisposesBesideACalendarStoreHoldingTheSameFolderId()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-ids-" + Guid.NewGuid().ToString("N"));
        var controller = new DummyInteractionController();
        try
        {
            Directory.CreateDirectory(root);
            string mbox = Path.Combine(root, "in.mbox");
            File.WriteAllText(mbox, "From a Sun Dec 13 09:15:00 2026\nFrom: a@example.org\nSubject: kept\n\nbody\n");
            using var mail = new DataFileAccount(new DataFileAccountConfiguration(Path.Combine(root, "mail.emdf"), "mail", 0) { AllowBlankFileCreation = true }, null, controller);
            var saved = mail.FolderCache.AccountFolder.CreateFolder(FolderType.Mail, "Saved");
            new MboxImport(mbox).Import(CancellationToken.None, new ImportTargetFolder(saved), new ImportRecorder());
            var filtered = saved.CreateFilteredFolder(new QueryDefinition(new FolderIdQuery(saved.dataObject.Oid)));
            Assert.Single(filtered.MailItems);

            using var dataStore = new DataStore(Path.Combine(root, "cal"), DataStoreOptions.None);
            var calendar = new WebCalAccount(dataStore, null!, new WebCalAccountConfiguration("Feeds", true, 0) { ConfigurationUID = "webcal1" }, controller);
            Folder feed;
            do feed = calendar.FolderCache.AccountFolder.CreateFolder(new Folder(calendar, FolderType.Event, "Feed", '/', (FolderFlags)4352));
            while (feed.dataObject.Oid < saved.dataObject.Oid);
            Assert.Equal(saved.dataObject.Oid, feed.dataObject.Oid);

            // As Exit closes the mail account's repositories: its folder cache first.
            mail.FolderCache.Dispose();
            calendar.Dispose();
        }
        finally
        {
            controller.Dispose();
            SqliteConnection.ClearAllPools();
            Directory.Delete(root, true);
        }
    }
}
