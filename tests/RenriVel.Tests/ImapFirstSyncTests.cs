/*
 * Runs a real ImapAccount against a scripted loopback IMAP server and counts how often the Notes
 * folder is selected during its first synchronization. The server records every line any
 * connection sends into a shared queue, answers LIST with INBOX and Notes and SELECT with one
 * existing message, and closes each command with a tagged OK. The test waits until Notes exists
 * locally, syncs it explicitly, and expects exactly one SELECT of it in the recorded traffic.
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

// Job (issue 28): the first session of a new IMAP account synchronizes its folders once each. The EXISTS of a
// folder's own SELECT must not queue another sync of it, which interrupted the running one over and over (the
// INBOX stayed empty until the next start).
public class ImapFirstSyncTests
{
    // A scripted IMAP server on the loopback: every connection sees INBOX and Notes, each holding one message.
    static async Task ServeAsync(TcpListener listener, ConcurrentQueue<string> received, CancellationToken stop)
    {
        while (!stop.IsCancellationRequested)
        {
            // Each accepted connection is served on its own task so several account connections
            // can talk at once; the loop only sees cancellation after its pending accept returns.
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(async () =>
            {
                using var _ = client;
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                await writer.WriteLineAsync("* OK [CAPABILITY IMAP4rev1 UIDPLUS] ready");
                string? line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    // Recorded before any reply, so the queue holds every command of every
                    // connection in arrival order.
                    received.Enqueue(line);
                    var parts = line.Split(' ');
                    var verb = parts.Length > 1 ? parts[1].ToUpperInvariant() : "";
                    // Turns a line such as "a1 UID SEARCH ..." into the verb "UID SEARCH" so UID
                    // commands get their own answers.
                    if (verb == "UID" && parts.Length > 2)
                        verb += " " + parts[2].ToUpperInvariant();
                    string[] untagged = verb switch
                    {
                        "CAPABILITY" => ["* CAPABILITY IMAP4rev1 UIDPLUS"],
                        "LIST" or "LSUB" => ["* " + verb + " () \"/\" INBOX", "* " + verb + " () \"/\" Notes"],
                        "SELECT" or "EXAMINE" => ["* 1 EXISTS", "* OK [UIDVALIDITY 7] ok", "* OK [UIDNEXT 2] ok"],
                        "UID SEARCH" => ["* SEARCH 1"],
                        "IDLE" => ["+ idling"],
                        _ => [],
                    };
                    foreach (var u in untagged)
                        await writer.WriteLineAsync(u);
                    // After the continuation, the client's next line is read and recorded before
                    // the tagged OK is sent.
                    if (verb == "IDLE")
                        received.Enqueue(await reader.ReadLineAsync() ?? "");
                    if (verb == "LOGOUT")
                        await writer.WriteLineAsync("* BYE");
                    // Commands outside the switch get no untagged data but still succeed with this
                    // tagged OK.
                    await writer.WriteLineAsync(parts[0] + " OK done");
                    if (verb == "LOGOUT")
                        break;
                }
            });
        }
    }

    [Fact]
    public void EachFolderIsSelectedForItsFirstSyncWithoutLooping()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-imapsync-" + Guid.NewGuid().ToString("N"));
        // Port 0 lets the system pick a free port, read back from LocalEndpoint when the
        // configuration is built.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var stop = new CancellationTokenSource();
        var received = new ConcurrentQueue<string>();
        _ = ServeAsync(listener, received, stop.Token);
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            // The factory is static and shared across tests, so it is set only when no earlier
            // test set it.
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new ImapAccountConfiguration("anna@example.org",
                new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret"), true), true, 0,
                "localhost", ((IPEndPoint)listener.LocalEndpoint).Port, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults,
                new NotificationSettingCollection()) { ConfigurationUID = "imap-firstsync" };
            using var account = new ImapAccount(dataStore, null!, null!, configuration, new DummyInteractionController());
            account.GoOnline();

            var deadline = DateTime.UtcNow.AddSeconds(30);
            // Polls every 100 ms for up to 30 s until Notes is listed; if it never appears, Single
            // below throws.
            while (DateTime.UtcNow < deadline && account.AccountFolder.Subfolders.All(f => f.Name != "Notes"))
                Thread.Sleep(100);
            var notes = account.AccountFolder.Subfolders.Single(f => f.Name == "Notes");
            _ = notes.MailItems;
            // Wait returns false after 30 s, failing the assertion instead of hanging the test.
            Assert.True(notes.SynchronizeAsync(true, false).Wait(TimeSpan.FromSeconds(30)));
            // Lines from all connections are counted, so a sync that queued itself again on its
            // SELECT's EXISTS would show two or more.
            Assert.Equal(1, received.Count(l => l.Contains("SELECT \"Notes\"")));
        }
        finally
        {
            // Cancel alone ends the accept loop only after the pending accept returns; stopping
            // the listener makes that accept fail.
            stop.Cancel();
            listener.Stop();
            // The data store was disposed when the try block ended, before this deletion runs.
            Directory.Delete(location, true);
        }
    }
}
