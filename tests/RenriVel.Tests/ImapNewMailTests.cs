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

// Job (issues 28/29): mail that arrives while the program runs comes in. A folder a view shows is activated, so the
// account keeps a connection on it that idles; the server tells of new mail there and the client fetches it.
public class ImapNewMailTests
{
    static volatile bool arrived;

    // A scripted IMAP server on the loopback: INBOX holds one message.
    static async Task ServeAsync(TcpListener listener, ConcurrentQueue<string> received)
    {
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(async () =>
            {
                using var _ = client;
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                await writer.WriteLineAsync("* OK [CAPABILITY IMAP4rev1 UIDPLUS IDLE] ready");
                string? line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    received.Enqueue(line);
                    var parts = line.Split(' ');
                    var verb = parts.Length > 1 ? parts[1].ToUpperInvariant() : "";
                    if (verb == "UID" && parts.Length > 2)
                        verb += " " + parts[2].ToUpperInvariant();
                    string[] untagged = verb switch
                    {
                        "CAPABILITY" => ["* CAPABILITY IMAP4rev1 UIDPLUS IDLE"],
                        "LIST" or "LSUB" => ["* " + verb + " () \"/\" INBOX"],
                        "SELECT" or "EXAMINE" => ["* 1 EXISTS", "* OK [UIDVALIDITY 7] ok", "* OK [UIDNEXT 2] ok"],
                        "STATUS" => ["* STATUS \"INBOX\" (MESSAGES 1 UIDNEXT 2 UNSEEN 0)"],
                        "UID SEARCH" => ["* SEARCH 1"],
                        _ => [],
                    };
                    foreach (var u in untagged)
                        await writer.WriteLineAsync(u);
                    if (verb == "IDLE")
                    {
                        await writer.WriteLineAsync("+ idling");
                        // Once told, the idling server announces a second message.
                        var done = reader.ReadLineAsync();
                        while (!arrived && !done.IsCompleted)
                            await Task.Delay(50);
                        if (!done.IsCompleted)
                            await writer.WriteLineAsync("* 2 EXISTS");
                        received.Enqueue(await done ?? "");
                    }
                    if (verb == "LOGOUT")
                        await writer.WriteLineAsync("* BYE");
                    await writer.WriteLineAsync(parts[0] + " OK done");
                    if (verb == "LOGOUT")
                        break;
                }
            });
        }
    }

    [Fact]
    public void NewMailToTheShownInboxIsFetchedAtOnce()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-imapidle-" + Guid.NewGuid().ToString("N"));
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var received = new ConcurrentQueue<string>();
        _ = ServeAsync(listener, received);
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new ImapAccountConfiguration("anna@example.org",
                new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret"), true), true, 0,
                "localhost", ((IPEndPoint)listener.LocalEndpoint).Port, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults,
                new NotificationSettingCollection()) { ConfigurationUID = "imap-newmail" };
            using var account = new ImapAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            account.GoOnline();

            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (DateTime.UtcNow < deadline && account.AccountFolder.Subfolders.All(f => f.Name != "INBOX"))
                Thread.Sleep(100);
            var inbox = account.AccountFolder.Subfolders.Single(f => f.Name == "INBOX");
            // The message list shows the INBOX: its view activates the folder's mail.
            inbox.MailItems.Activate(true);
            Assert.True(inbox.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            // The connection that selected the INBOX stays on it and idles (instead of logging out).
            while (DateTime.UtcNow < deadline && !received.SkipWhile(l => !l.Contains("SELECT")).Any(l => l.EndsWith(" IDLE") || l.EndsWith(" LOGOUT")))
                Thread.Sleep(100);
            var afterSelect = received.SkipWhile(l => !l.Contains("SELECT")).ToList();
            Assert.Contains(afterSelect, l => l.EndsWith(" IDLE"));
            Assert.DoesNotContain(afterSelect, l => l.EndsWith(" LOGOUT"));

            // A message arrives: the idle ends and the new message is fetched (the sync's own item count read
            // started the same sync again in place, over and over).
            var before = received.Count;
            arrived = true;
            deadline = DateTime.UtcNow.AddSeconds(20);
            while (DateTime.UtcNow < deadline && !received.Skip(before).Any(l => l.Contains("UID FETCH")))
                Thread.Sleep(100);
            Assert.Contains(received.Skip(before), l => l.Contains("UID FETCH"));
        }
        finally
        {
            listener.Stop();
            Directory.Delete(location, true);
        }
    }
}
