/*
 * Runs a message through a local profile's Outbox. An account manager is built over a fresh
 * DataStore and published on Program, so code that looks it up finds this one. A message is filed
 * the way the composer files it, and its outgoing form is rendered through MailView. The message
 * is then copied to Sent and the result checked. Last, the manager is unpublished and disposed. A
 * second test checks that IMAP capability parsing reads the APPENDLIMIT value.
 */
using System.Buffers;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.UI.Mail;
using Xunit;

namespace RenriVel.Tests;

// Job M3 (send): a message filed in the Outbox as the composer files it goes out with its header
// (MIME-Version too) and its typed body; its sent copy is stored anew in another folder.
public class SendMailTests
{
    [Fact]
    public void OutboxMessageGoesOutWithItsHeaderAndBodyAndItsCopyIsStoredAnew()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-send-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            // Program.AccountManager is static and is set through reflection. It is cleared again
            // after the asserts so later tests do not see this manager.
            var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
            programAccountManager.SetValue(null, manager);
            var local = manager.FallbackMailAccount;
            var outbox = local.GetSpecialFolder(SpecialFolderType.Outbox, true)!;
            // The Outbox and Sent special folders of the fallback local account are both requested
            // with true and expected to be non-null.
            var sent = local.GetSpecialFolder(SpecialFolderType.Sent, true)!;

            var from = new MailAddress("alice", "alice@renrivel.test");
            var envelope = new MailEnvelope(DateTime.UtcNow, "Typed", from, from, from,
                new MailAddressCollection(new MailAddress("bob@renrivel.test")), new MailAddressCollection(), new MailAddressCollection(),
                new MessageIdCollection(), new MessageIdCollection(), new MessageId(from));
            var body = new MailComposer.MimePart(Encoding.UTF8.GetBytes("<html><body>Typed body</body></html>")) { MediaType = "text/html", CharSet = "utf-8" };
            var item = new MailItem(new MailComposer(envelope, body), "acc-1", DateTime.UtcNow, 0, TimeSpan.Zero, DateTime.MinValue, null, null, null);
            // Writing the envelope into the item's headers is the step the composer takes before
            // filing; the rendered stream is then built from these headers.
            envelope.WriteToHeaders(item.Headers);
            outbox.MailItems.Add(item);

            var stored = Assert.Single(outbox.MailItems);
            using var bytes = new MemoryStream();
            // The message is rendered with the Bcc filter applied, and the resulting text is
            // checked for the subject line, MIME-Version: 1.0 and the HTML body.
            new MailView(stored).GetStream(StreamOptions.FilterBcc).CopyTo(bytes);
            string text = Encoding.UTF8.GetString(bytes.ToArray());
            Assert.Contains("Subject: Typed\r\n", text);
            Assert.Contains("MIME-Version: 1.0\r\n", text);
            Assert.Contains("Typed body", text);

            // Copy leaves the Outbox item in place: Sent gains one item with the same subject, and
            // the Outbox still holds one.
            outbox.MailItems.Copy(stored, sent);
            Assert.Equal("Typed", Assert.Single(sent.MailItems).Subject);
            Assert.Single(outbox.MailItems);
            programAccountManager.SetValue(null, null);
            manager.Dispose();
            settings.Dispose();
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void AServerNamingNoAppendLimitSetsNone()
    {
        // Without an APPENDLIMIT capability the limit is negative; APPENDLIMIT=1000 is read as
        // 1000.
        Assert.True(new CapabilityNotification(new ReadOnlySequence<byte>(Encoding.ASCII.GetBytes("IMAP4rev1 IDLE UIDPLUS"))).AppendLimit < 0);
        Assert.Equal(1000, new CapabilityNotification(new ReadOnlySequence<byte>(Encoding.ASCII.GetBytes("IMAP4rev1 APPENDLIMIT=1000"))).AppendLimit);
    }
}
