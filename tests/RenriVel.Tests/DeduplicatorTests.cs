/*
 * Imports three mbox messages, two of them identical, into a folder of a new data-file account. It
 * then runs MailDeduplicator's two worker steps directly on the test thread: the prepare step
 * counts the duplicates and the move step removes them under the DeletePermanently option. Exactly
 * one copy of the repeated message must go, leaving one message of each subject.
 */
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Deduplicator;
using RenriVel.Import;
using RenriVel.Import.DataFile;
using RenriVel.Import.Mbox;
using RenriVel.Protocols;
using RenriVel.Storage.Application;
using Xunit;

namespace RenriVel.Tests;

public class DeduplicatorTests
{
    [Fact]
    public void AMessageHeldTwiceInAFolderIsFoundAndOneCopyDeleted()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-dedup-" + Guid.NewGuid().ToString("N"));
        var controller = new DummyInteractionController();
        try
        {
            Directory.CreateDirectory(root);
            string mbox = Path.Combine(root, "in.mbox");
            // Both copies share Message-ID, Date, subject and body; the third message differs in
            // its Message-ID and subject.
            const string message = "From: a@example.org\nSubject: twice\nMessage-ID: <same@example.org>\nDate: Sun, 13 Dec 2026 09:15:00 +0000\n\nbody\n";
            File.WriteAllText(mbox, "From a Sun Dec 13 09:15:00 2026\n" + message + "From a Sun Dec 13 09:15:00 2026\n" + message +
                                    "From a Sun Dec 13 09:16:00 2026\nFrom: a@example.org\nSubject: once\nMessage-ID: <other@example.org>\n\nbody\n");

            using var account = new DataFileAccount(new DataFileAccountConfiguration(Path.Combine(root, "box.emdf"), "box", 0) { AllowBlankFileCreation = true }, null, controller);
            var folder = account.FolderCache.AccountFolder.CreateFolder(FolderType.Mail, "Saved");
            new MboxImport(mbox).Import(CancellationToken.None, new ImportTargetFolder(folder), new ImportRecorder());
            Assert.Equal(3, folder.MailItems.Count());

            var deduplicator = new MailDeduplicator(new[] { folder }) { DuplicatedOption = DuplicatedItemOptions.DeletePermanently };
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            // The worker methods are called directly with a null sender and a fresh
            // DoWorkEventArgs, not through RunWorkerAsync, so each finishes before the next line.
            // Prepare runs first and counts 1, the one copy beyond the first.
            deduplicator.DeduplicatePrepareWorker(null, worker, new DoWorkEventArgs(null), CancellationToken.None);
            Assert.Equal(1, deduplicator.DuplicatedItemsCount);

            deduplicator.DuplicatesMoveWorker(null, worker, new DoWorkEventArgs(null), CancellationToken.None);
            Assert.Equal(new[] { "once", "twice" }, folder.MailItems.Select(m => m.Envelope.Subject).OrderBy(s => s));
        }
        finally
        {
            controller.Dispose();
            Directory.Delete(root, true);
        }
    }
}
