/*
 * Creates an .emdf data-file account holding two root mail folders, a subfolder under one of them
 * and two messages imported from an mbox file, then closes it. It checks that a missing file fails
 * to open when blank creation is off. It then imports the first file with DataFileImport into a
 * second data-file account. The copy must sit under one new folder in the target and keep folder
 * names, types, the empty subfolder and both messages.
 */
using RenriVel.Accounts;
using RenriVel.Import;
using RenriVel.Import.DataFile;
using RenriVel.Import.Mbox;
using RenriVel.Protocols;
using RenriVel.Storage.Application;
using Xunit;

namespace RenriVel.Tests;

// Job I11: a data-file account keeps its folders and mail in its own file; importing that file copies its
// folder tree with the items into another account.
public class DataFileTests
{
    [Fact]
    public void MailImportedIntoADataFileIsCopiedWithItsFoldersByTheDataFileImport()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-emdf-" + Guid.NewGuid().ToString("N"));
        var controller = new DummyInteractionController();
        try
        {
            Directory.CreateDirectory(root);
            string archive = Path.Combine(root, "archive.emdf"), copy = Path.Combine(root, "copy.emdf"), mbox = Path.Combine(root, "in.mbox");
            // Each message begins with an mbox "From " line, so the file holds two messages.
            File.WriteAllText(mbox, "From a Sun Dec 13 09:15:00 2026\nFrom: a@example.org\nSubject: kept\n\nbody\n" +
                                    "From a Sun Dec 13 09:16:00 2026\nFrom: a@example.org\nSubject: also kept\n\nbody\n");

            // AllowBlankFileCreation lets the account create archive.emdf. The account is disposed
            // at the end of this block, before DataFileImport opens the same file.
            using (var account = new DataFileAccount(new DataFileAccountConfiguration(archive, "archive", 0) { AllowBlankFileCreation = true }, null, controller))
            {
                Assert.False(account.FailedToOpen);
                account.FolderCache.AccountFolder.CreateFolder(FolderType.Mail, "Drafts old");
                var saved = account.FolderCache.AccountFolder.CreateFolder(FolderType.Mail, "Saved");
                saved.CreateFolder(FolderType.Mail, "Older");
                new MboxImport(mbox).Import(CancellationToken.None, new ImportTargetFolder(saved), new ImportRecorder());
                Assert.Equal(2, saved.MailItems.Count());
            }

            // Without AllowBlankFileCreation, a path with no file gives FailedToOpen instead of a
            // new file.
            Assert.True(new DataFileAccount(new DataFileAccountConfiguration(Path.Combine(root, "none.emdf"), "none", 0), null, controller).FailedToOpen);

            using (var import = new DataFileImport(archive, controller))
            using (var target = new DataFileAccount(new DataFileAccountConfiguration(copy, "copy", 0) { AllowBlankFileCreation = true }, null, controller))
            {
                var sourceRoot = import.GetFolders();
                Assert.NotNull(sourceRoot);
                Assert.Equal(new[] { "Drafts old", "Saved" }, sourceRoot.GetSubfolders().Select(f => f.DisplayName).OrderBy(n => n));

                import.Import(CancellationToken.None, new ImportTargetAccount(target), new ImportRecorder());

                // The import puts the source tree under a single new folder in the target's
                // account folder, so Saved and Drafts old are looked up one level down.
                var copiedRoot = Assert.Single(target.FolderCache.AccountFolder.Subfolders);
                var copied = copiedRoot.Subfolders.Single(f => f.Name == "Saved");
                Assert.Equal(new[] { "also kept", "kept" }, copied.MailItems.Select(m => m.Envelope.Subject).OrderBy(s => s));
                // Older holds no mail and is still copied.
                Assert.Equal("Older", Assert.Single(copied.Subfolders).Name);
                Assert.Contains(copiedRoot.Subfolders, f => f.Name == "Drafts old" && f.Type == FolderType.Mail);
            }
        }
        finally
        {
            controller.Dispose();
            Directory.Delete(root, true);
        }
    }
}
