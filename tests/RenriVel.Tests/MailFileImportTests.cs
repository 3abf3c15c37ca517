/*
 * Imports mail from an mbox file and from a directory tree of .eml files into an ImportRecorder,
 * and from mbox into a folder of a real data-file account. The tests check which messages arrive,
 * in which folder, and with which flags taken from X-Mozilla-Status. They also check whether
 * attachments are noticed and whether conversation ids link a reply to its original through
 * In-Reply-To.
 */
using RenriVel.Import.Eml;
using RenriVel.Import.Mbox;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using Xunit;

namespace RenriVel.Tests;

// Job I5: an mbox file and a folder of .eml files become messages, with the Mozilla status flags kept.
public class MailFileImportTests
{
    /// <summary>
    /// A null status leaves the X-Mozilla-Status header out entirely, which gives a message with no
    /// stored flags.
    /// </summary>
    private static string Mail(string subject, string status) =>
        "From: a@example.org\r\nTo: b@example.org\r\nSubject: " + subject + "\r\nDate: Sun, 13 Dec 2026 09:15:00 +0100\r\n" +
        (status == null ? "" : "X-Mozilla-Status: " + status + "\r\n") + "\r\nbody of " + subject + "\r\n";

    [Fact]
    public void MboxMessagesAreImportedWithFlagsAndExpungedOnesSkipped()
    {
        var file = Path.GetTempFileName();
        try
        {
            // Each message is preceded by an mbox From_ separator line; the message headers use
            // CRLF while the separators use LF.
            File.WriteAllText(file,
                "From a@example.org Sun Dec 13 09:15:00 2026\n" + Mail("first", "0005") +
                "From a@example.org Sun Dec 13 09:16:00 2026\n" + Mail("gone", "0009") +
                "From a@example.org Sun Dec 13 09:17:00 2026\n" + Mail("third", null));
            var importer = new MboxImport(file);
            // The estimate counts all three separators, including the message that is skipped
            // later.
            Assert.Equal(3, importer.GetCountEstimate());

            var target = new ImportRecorder();
            importer.Import(CancellationToken.None, target, target);

            var mails = target.In("Inbox").Cast<MailItem>().ToList();
            // Status 0005 gives read plus flagged, as asserted next; 0009, which carries the
            // expunged bit, is dropped, leaving first and third in file order.
            Assert.Equal(new[] { "first", "third" }, mails.Select(m => m.Envelope.Subject));
            Assert.Equal(MailFlags.HasBeenRead | MailFlags.Flagged, mails[0].Flags & (MailFlags.HasBeenRead | MailFlags.Flagged));
            // A message without a status header comes in unread.
            Assert.Equal((MailFlags)0, mails[1].Flags & MailFlags.HasBeenRead);
            Assert.Empty(target.Warnings);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void AMessageWithAnAttachmentIsMarkedSo()
    {
        var file = Path.GetTempFileName();
        try
        {
            // The second message uses bare LF line endings, and its multipart body has a part with
            // Content-Disposition attachment.
            File.WriteAllText(file, "From a@example.org Sun Dec 13 09:15:00 2026\n" + Mail("plain", null) +
                "From a@example.org Sun Dec 13 09:16:00 2026\nFrom: a@example.org\nSubject: report\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/mixed; boundary=\"b\"\n\n--b\nContent-Type: text/plain\n\nsee attached\n--b\n" +
                "Content-Type: application/pdf; name=\"r.pdf\"\nContent-Disposition: attachment; filename=\"r.pdf\"\n" +
                "Content-Transfer-Encoding: base64\n\nJVBERi0xLjQK\n--b--\n");
            var target = new ImportRecorder();
            new MboxImport(file).Import(CancellationToken.None, target, target);

            var mails = target.In("Inbox").Cast<MailItem>().ToList();
            Assert.Equal(new[] { false, true }, mails.Select(m => m.HasAttachments));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void EmlFolderTreeKeepsItsSubfolders()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-eml-" + Guid.NewGuid().ToString("N"));
        try
        {
            Directory.CreateDirectory(Path.Combine(root, "Work"));
            File.WriteAllText(Path.Combine(root, "top.eml"), Mail("top", "1000"));
            File.WriteAllText(Path.Combine(root, "Work", "inner.eml"), Mail("inner", null));
            // A non-.eml file in the tree, which must not become a message.
            File.WriteAllText(Path.Combine(root, "Work", "notes.txt"), "not a message");

            var target = new ImportRecorder();
            // With the second argument set to true, the root of the tree maps to the folder Mail:
            // and its Work subdirectory to Mail:Work.
            new EmlImport(root, true).Import(CancellationToken.None, target, target);

            var top = Assert.IsType<MailItem>(Assert.Single(target.In("Mail:")));
            Assert.Equal("top", top.Envelope.Subject);
            // Status 1000 sets the Forwarded flag.
            Assert.True((top.Flags & MailFlags.Forwarded) != 0);
            Assert.Equal("inner", Assert.IsType<MailItem>(Assert.Single(target.In("Mail:Work"))).Envelope.Subject);
            // The final progress report pairs two with two, so the text file is counted in neither
            // figure.
            Assert.Equal((2L, 2L), target.Reports.Last());
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}

// Job I5 into a folder of a real store: each imported message is a conversation of its own but for a reply,
// which joins the conversation of the message it answers.
public class MailImportConversationTests
{
    [Fact]
    public void ImportedMessagesGetConversationsAndAReplyJoinsItsOriginal()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-conv-" + Guid.NewGuid().ToString("N"));
        var controller = new RenriVel.Protocols.DummyInteractionController();
        try
        {
            Directory.CreateDirectory(root);
            // Gives each message its own Message-ID and, when inReplyTo is given, an In-Reply-To
            // that points at another message in the same file.
            string Mail(string id, string subject, string inReplyTo = null) =>
                "From a@example.org Sun Dec 13 09:15:00 2026\nFrom: a@example.org\nSubject: " + subject + "\nMessage-ID: <" + id + "@example.org>\n" +
                (inReplyTo == null ? "" : "In-Reply-To: <" + inReplyTo + "@example.org>\n") + "\nbody\n";
            File.WriteAllText(Path.Combine(root, "in.mbox"), Mail("a", "question") + Mail("b", "other") + Mail("c", "Re: question", "a"));

            using var account = new RenriVel.Accounts.DataFileAccount(new RenriVel.Accounts.DataFileAccountConfiguration(
                Path.Combine(root, "box.emdf"), "box", 0) { AllowBlankFileCreation = true }, null, controller);
            var folder = account.FolderCache.AccountFolder.CreateFolder(RenriVel.Storage.Application.FolderType.Mail, "Imported");
            new MboxImport(Path.Combine(root, "in.mbox")).Import(CancellationToken.None, new RenriVel.Import.ImportTargetFolder(folder), new ImportRecorder());

            // Keyed by subject, which is unique among the three messages; ToDictionary would throw
            // on a duplicate key.
            var conversations = folder.MailItems.ToDictionary(m => m.Envelope.Subject, m => m.ConversationId.Id);
            Assert.Equal(conversations["question"], conversations["Re: question"]);
            Assert.NotEqual(conversations["question"], conversations["other"]);
            // Every message gets a conversation id, not only the ones that are part of a thread.
            Assert.DoesNotContain(conversations.Values, string.IsNullOrEmpty);
        }
        finally
        {
            controller.Dispose();
            Directory.Delete(root, true);
        }
    }
}
