/*
 * Builds a small Outlook for Mac archive in a temporary directory, reads its folder tree back
 * through OlmFileImporter, and then imports the ticked mail folders into a new data file account.
 * The zip entry paths alone define the tree: each path segment becomes a folder, and the XML
 * records are the leaves. Tick marks the folders before Import is called, so Import knows which
 * folders were chosen. The temporary directory holds both the archive and the data file, and it is
 * deleted at the end.
 */
using System.IO.Compression;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Import;
using RenriVel.Import.OutlookMac;
using RenriVel.Protocols;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using Xunit;

namespace RenriVel.Tests;

// Job I4: an Outlook for Mac archive (a zip of XML records) gives its folder tree, each folder typed by its name
// or its record, and the chosen mail folders' messages land in the same tree under the target folder.
public class OlmImportTests
{
    /// <summary>
    /// Builds a one-message record: the HTML body is XML-escaped inside its element, and the read
    /// flag is written as element text (1 or 0).
    /// </summary>
    private static string Email(string subject, int read) =>
        "<?xml version=\"1.0\" encoding=\"UTF-8\"?><emails><email>" +
        "<OPFMessageCopySubject>" + subject + "</OPFMessageCopySubject>" +
        "<OPFMessageCopyFromAddresses><emailAddress OPFContactEmailAddressAddress=\"a@example.org\" OPFContactEmailAddressName=\"A\" /></OPFMessageCopyFromAddresses>" +
        "<OPFMessageCopySentTime>2026-12-13T09:15:00</OPFMessageCopySentTime>" +
        "<OPFMessageCopyHTMLBody>&lt;p&gt;hi&lt;/p&gt;</OPFMessageCopyHTMLBody>" +
        "<OPFMessageGetIsRead>" + read + "</OPFMessageGetIsRead></email></emails>";

    /// <summary>
    /// Walks the tree depth first and sets Import on every folder, the root and inner folders
    /// included, not only the leaves.
    /// </summary>
    private static void Tick(IImportFolder folder, Func<IImportFolder, bool> choose)
    {
        // A folder that fails the test is set to false explicitly rather than left as it was.
        folder.Import = choose(folder);
        foreach (var sub in folder.GetSubfolders())
            Tick(sub, choose);
    }

    [Fact]
    public void ChosenMailFoldersAreImportedIntoTheSameTree()
    {
        // The GUID in "N" format (32 hex digits, no hyphens) gives each run its own directory.
        var root = Path.Combine(Path.GetTempPath(), "renrivel-olm-" + Guid.NewGuid().ToString("N"));
        var controller = new DummyInteractionController();
        try
        {
            Directory.CreateDirectory(root);
            var olm = Path.Combine(root, "archive.olm");
            // The zip is disposed before the importer opens the file, so the archive is complete
            // on disk by then.
            using (var zip = ZipFile.Open(olm, ZipArchiveMode.Create))
            {
                // Writes UTF-8 without a byte order mark, matching the records' XML declaration.
                void Add(string name, string text)
                {
                    using var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false));
                    writer.Write(text);
                }
                Add("Accounts/Jane/com.microsoft.__Messages/Inbox/message_00000.xml", Email("first", 1));
                // An Inbox inside an Inbox checks that a child with its parent's name stays a
                // separate subfolder.
                Add("Accounts/Jane/com.microsoft.__Messages/Inbox/Inbox/message_00001.xml", Email("nested", 0));
                Add("Calendar/Calendar.xml", "<?xml version=\"1.0\"?><appointments/>");
                Add("Local/Tasks.xml", "<?xml version=\"1.0\"?><tasks/>");
            }

            var importer = new OlmFileImporter(olm);
            var tree = importer.GetFolders();
            // ToDictionary would throw if two top-level folders shared a display name.
            var top = tree.GetSubfolders().ToDictionary(f => f.DisplayName);
            Assert.Equal(FolderType.Event, top["Calendar"].FolderType);
            Assert.Equal(FolderType.Task, top["Local"].FolderType);
            // Each Single asserts exactly one child at that level: Accounts, then the account
            // folder, then Inbox.
            var inbox = top["Accounts"].GetSubfolders().Single().GetSubfolders().Single();
            Assert.Equal(("Inbox", FolderType.Mail), (inbox.DisplayName, inbox.FolderType));
            // Only Mail folders are ticked, so the Calendar and Local folders are left out of the
            // import.
            Tick(tree, f => f.FolderType == FolderType.Mail);

            // AllowBlankFileCreation lets the account create the data file in the empty temporary
            // directory.
            using var account = new DataFileAccount(new DataFileAccountConfiguration(Path.Combine(root, "data.emdf"), "data", 0) { AllowBlankFileCreation = true }, null, controller);
            var target = account.FolderCache.AccountFolder.CreateFolder(FolderType.Mail, "Outlook");
            importer.Import(CancellationToken.None, new ImportTargetFolder(target), new ImportRecorder());

            // The archive's path Accounts/account/Inbox is rebuilt beneath the target folder.
            var imported = target.Subfolders.Single(f => f.Name == "Accounts").Subfolders.Single().Subfolders.Single();
            var first = Assert.Single(imported.MailItems);
            Assert.Equal("first", first.Envelope.Subject);
            // The read value 1 written by Email maps to the HasBeenRead flag.
            Assert.True((first.Flags & MailFlags.HasBeenRead) != 0);
            var nested = Assert.Single(imported.Subfolders);
            Assert.Equal("Inbox", nested.Name);
            Assert.Equal("nested", Assert.Single(nested.MailItems).Envelope.Subject);
        }
        finally
        {
            // The controller is disposed before the directory is deleted.
            controller.Dispose();
            Directory.Delete(root, true);
        }
    }
}
