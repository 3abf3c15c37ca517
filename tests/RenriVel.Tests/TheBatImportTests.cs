/*
 * Builds a .tbb base in memory and writes it into an Inbox folder of a temporary working
 * directory, next to an empty folder. The working directory is then imported into a new folder of
 * a DataFileAccount. The assertions read the resulting subfolders and messages. A last check feeds
 * an eight-byte stream to TheBatBaseFile, which must reject it with InvalidDataException.
 */
using System.Text;
using RenriVel.Accounts;
using RenriVel.Import;
using RenriVel.Import.TheBat;
using RenriVel.Protocols;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using Xunit;

namespace RenriVel.Tests;

// Job I8 (The Bat!): each folder of the working directory becomes a folder holding the messages of its .tbb
// base, with their read/flag state; deleted messages are skipped and a folder without messages is removed.
public class TheBatImportTests
{
    /// <summary>
    /// Writes a three-field file header, then for each message a fixed record header followed by
    /// the raw message text. Only the flags word and the length field differ between records, and
    /// the length is set to the byte count of the text that follows.
    /// </summary>
    private static byte[] Base(params (uint Flags, string Subject)[] messages)
    {
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        writer.Write(427361824U);
        writer.Write(12U);
        writer.Write(0U);
        foreach (var (flags, subject) in messages)
        {
            var data = Encoding.ASCII.GetBytes("From: a@example.org\r\nSubject: " + subject + "\r\n\r\nbody\r\n");
            writer.Write(426772769U);
            writer.Write(48U);
            writer.Write(0U);
            writer.Write(1765617300U);
            writer.Write(0U);
            writer.Write(flags);
            writer.Write(0U);
            writer.Write(0U);
            writer.Write(0);
            writer.Write((uint)data.Length);
            writer.Write(new byte[8]);
            writer.Write(data);
        }
        writer.Flush();
        return stream.ToArray();
    }

    [Fact]
    public void FoldersAndMessagesOfTheWorkingDirectoryAreImported()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-bat-" + Guid.NewGuid().ToString("N"));
        var controller = new DummyInteractionController();
        try
        {
            var work = Path.Combine(root, "Mail");
            Directory.CreateDirectory(Path.Combine(work, "Inbox"));
            Directory.CreateDirectory(Path.Combine(work, "Empty"));
            // The three messages carry flags 2|64, 1 and 0. The first is expected to arrive read
            // and flagged, the second to be skipped as deleted, and the third to arrive unread.
            File.WriteAllBytes(Path.Combine(work, "Inbox", "messages.tbb"), Base((2 | 64, "read and flagged"), (1, "deleted"), (0, "plain")));

            // The data file lives under root, so the delete in finally removes it as well.
            using var account = new DataFileAccount(new DataFileAccountConfiguration(Path.Combine(root, "data.emdf"), "data", 0) { AllowBlankFileCreation = true }, null, controller);
            var target = account.FolderCache.AccountFolder.CreateFolder(FolderType.Mail, "The Bat");
            new TheBatImport(work).Import(CancellationToken.None, new ImportTargetFolder(target), new ImportRecorder());

            // Only Inbox remains under the target: the empty folder is not kept.
            var inbox = Assert.Single(target.Subfolders);
            Assert.Equal("Inbox", inbox.Name);
            var mails = inbox.MailItems.OrderBy(m => m.Envelope.Subject).ToList();
            Assert.Equal(new[] { "plain", "read and flagged" }, mails.Select(m => m.Envelope.Subject));
            // Masking with all three flags also checks that RepliedTo is not set while read and
            // flagged are.
            Assert.Equal(MailFlags.HasBeenRead | MailFlags.Flagged, mails[1].Flags & (MailFlags.HasBeenRead | MailFlags.Flagged | MailFlags.RepliedTo));
            Assert.Equal((MailFlags)0, mails[0].Flags & MailFlags.HasBeenRead);

            // Eight zero bytes are shorter than the 12-byte header that Base writes, and the
            // constructor must refuse them.
            Assert.Throws<InvalidDataException>(() => new TheBatBaseFile(new MemoryStream(new byte[8])));
        }
        finally
        {
            controller.Dispose();
            Directory.Delete(root, true);
        }
    }
}
