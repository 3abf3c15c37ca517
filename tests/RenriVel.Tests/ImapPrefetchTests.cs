/*
 * Runs an IMAP account against a scripted loopback server that holds one plain-text message in
 * INBOX, and checks that after a folder sync the message ends up fully downloaded with its body.
 * ServeAsync accepts connections and answers each tagged command from a table keyed by its verb.
 * FetchResponse builds the FETCH data: structure plus header for the sync's request, and the
 * requested section for later body fetches. The test starts the listener, brings the account
 * online, waits for INBOX to appear and syncs it. It then polls the repository until the stored
 * body equals Body.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job (issue 29): a message that comes into the INBOX is shown with its body. The sync fetches its structure and
// headers; the inbox prefetch then fetches the body it does not hold.
public class ImapPrefetchTests
{
    /// <summary>
    /// The body returned for every section fetch except HEADER or MIME. Its length also goes into
    /// RFC822.SIZE and the BODYSTRUCTURE size, and the test compares the stored text against it.
    /// </summary>
    const string Body = "Shall we have lunch on Friday?\r\n";

    static async Task ServeAsync(TcpListener listener, ConcurrentQueue<string> received)
    {
        // Accepts every connection the account opens and serves each on its own task, so a second
        // session does not wait for the first one to log out.
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(async () =>
            {
                // Disposes the client when this handler ends, either after LOGOUT or when the
                // client closes the stream.
                using var _ = client;
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                await writer.WriteLineAsync("* OK [CAPABILITY IMAP4rev1 UIDPLUS] ready");
                string? line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    received.Enqueue(line);
                    var parts = line.Split(' ');
                    // The verb is the word after the tag. For UID commands the next word is
                    // appended as well, so "a1 UID FETCH 1 (...)" yields "UID FETCH".
                    var verb = parts.Length > 1 ? parts[1].ToUpperInvariant() : "";
                    if (verb == "UID" && parts.Length > 2)
                        verb += " " + parts[2].ToUpperInvariant();
                    // Untagged lines are sent before the tagged OK, and unknown verbs get none.
                    // SELECT reports one message with UIDNEXT 2, which agrees with the SEARCH
                    // result and with UID 1 in the FETCH replies.
                    string[] untagged = verb switch
                    {
                        "CAPABILITY" => ["* CAPABILITY IMAP4rev1 UIDPLUS"],
                        "LIST" or "LSUB" => ["* " + verb + " () \"/\" INBOX"],
                        "SELECT" or "EXAMINE" => ["* 1 EXISTS", "* OK [UIDVALIDITY 7] ok", "* OK [UIDNEXT 2] ok"],
                        "STATUS" => ["* STATUS \"INBOX\" (MESSAGES 1 UIDNEXT 2 UNSEEN 1)"],
                        "UID SEARCH" => ["* SEARCH 1"],
                        "IDLE" => ["+ idling"],
                        _ => [],
                    };
                    foreach (var u in untagged)
                        await writer.WriteLineAsync(u);
                    if (verb == "UID FETCH")
                        await writer.WriteAsync(FetchResponse(line));
                    // IMAP ends IDLE with the client's DONE line. It is read and recorded here
                    // before the tagged OK goes out.
                    if (verb == "IDLE")
                        received.Enqueue(await reader.ReadLineAsync() ?? "");
                    if (verb == "LOGOUT")
                        await writer.WriteLineAsync("* BYE");
                    // Every command, IDLE and LOGOUT included, ends with its tagged completion.
                    // The loop stops only after LOGOUT or at end of stream.
                    await writer.WriteLineAsync(parts[0] + " OK done");
                    if (verb == "LOGOUT")
                        break;
                }
            });
        }
    }

    // The sync asks for the structure and header; the prefetch for a section ("TEXT", or "1"), maybe from an offset.
    static string FetchResponse(string line)
    {
        const string header = "From: Bob <bob@example.org>\r\nTo: Anna <anna@example.org>\r\nSubject: Lunch\r\n" +
            "Date: Mon, 14 Dec 2026 10:00:00 +0000\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n";
        // A request naming BODYSTRUCTURE is the sync's fetch. It gets the size, no flags, the
        // current time as INTERNALDATE, a one-part text/plain structure and the header as a
        // literal. ASCII makes the character count equal the byte count.
        if (line.Contains("BODYSTRUCTURE"))
            return "* 1 FETCH (UID 1 RFC822.SIZE " + (header.Length + Body.Length) + " FLAGS () INTERNALDATE \"" +
                DateTime.UtcNow.ToString("dd-MMM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) +
                " +0000\" BODYSTRUCTURE (\"text\" \"plain\" (\"charset\" \"utf-8\") NIL NIL \"7bit\" " + Body.Length +
                " 1 NIL NIL NIL NIL) BODY[HEADER] {" + header.Length + "}\r\n" + header + ")\r\n";
        var start = line.IndexOf("BODY.PEEK[", StringComparison.Ordinal);
        if (start < 0)
            return "";
        // Takes the text between "BODY.PEEK[" (10 characters) and the next "]", for example "TEXT"
        // or "1".
        var section = line.Substring(start + 10, line.IndexOf(']', start) - start - 10);
        var content = section.EndsWith("HEADER") || section.EndsWith("MIME") ? header : Body;
        // A partial fetch such as BODY.PEEK[TEXT]<0.4096> gets its origin echoed back as <0>,
        // because the text after "]<" is cut at the first '.' or '>'. The whole content is
        // returned whatever length was asked for.
        var offset = line.IndexOf("]<", start, StringComparison.Ordinal) is int o and >= 0 ? "<" + line.Substring(o + 2).Split('.', '>')[0] + ">" : "";
        return "* 1 FETCH (UID 1 BODY[" + section + "]" + offset + " {" + content.Length + "}\r\n" + content + ")\r\n";
    }

    [Fact]
    public void NewInboxMessageBodyIsPrefetched()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-imapprefetch-" + Guid.NewGuid().ToString("N"));
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var received = new ConcurrentQueue<string>();
        _ = ServeAsync(listener, received);
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            // ??= keeps a factory another test may already have set, since the account needs one
            // to exist.
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new ImapAccountConfiguration("anna@example.org",
                new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret"), true), true, 0,
                "localhost", ((IPEndPoint)listener.LocalEndpoint).Port, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults,
                new NotificationSettingCollection()) { ConfigurationUID = "imap-prefetch" };
            using var account = new ImapAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            account.GoOnline();

            var deadline = DateTime.UtcNow.AddSeconds(30);
            // Going online discovers folders in the background. This polls for up to 30 seconds
            // until the LIST answer has produced INBOX.
            while (DateTime.UtcNow < deadline && account.AccountFolder.Subfolders.All(f => f.Name != "INBOX"))
                Thread.Sleep(100);
            var inbox = account.AccountFolder.Subfolders.Single(f => f.Name == "INBOX");
            inbox.MailItems.Activate(true);
            // Wait returns false on timeout, so the assertion fails if the sync takes longer than
            // 30 seconds.
            Assert.True(inbox.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));

            // The message came with its structure only; the prefetch after the sync stores its body.
            string? text = null;
            deadline = DateTime.UtcNow.AddSeconds(20);
            // The prefetch runs after the sync, so the body is polled every 200 ms for up to 20
            // seconds. text stays null until the item reports FullyDownloaded.
            while (DateTime.UtcNow < deadline && text != Body)
            {
                Thread.Sleep(200);
                var item = account.MailRepository!.Find().FirstOrDefault();
                if (item?.DownloadState == RenriVel.Storage.Mail.MailDownloadState.FullyDownloaded)
                    text = new StreamReader(item.Structure.ContentStream).ReadToEnd();
            }
            Assert.Equal(Body, text);
        }
        finally
        {
            // The using declarations inside try have already disposed the account and store by
            // this point, so the store's folder can be deleted.
            listener.Stop();
            Directory.Delete(location, true);
        }
    }
}
