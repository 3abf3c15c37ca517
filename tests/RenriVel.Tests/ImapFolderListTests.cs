/*
 * Runs ImapAccount folder synchronization against a scripted loopback IMAP server whose folder
 * list is the static serverFolders, which the tests replace between runs. ListAfterSync forces a
 * subfolder sync, waits for its callback and flattens the local folder tree into sorted pairs of
 * path and stored id. The first test rebuilds the account manager over the same data store on each
 * start and places it in Program.AccountManager by reflection; the second keeps one manager and
 * checks that ReceiveAllAsync brings folder additions and removals in.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.Imap;
using RenriVel.Security;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Mail;
using Xunit;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Tests;

// Job (issue 33): a folder deleted on the server leaves the client at the next folder sync and stays out after a
// restart, and a restart lists each folder once (the synchronizer matched no stored folder to the server's list), while
// another store's folders of the same ids are left alone.
public class ImapFolderListTests
{
    /// <summary>
    /// Static and volatile because every connection task reads it on each LIST while the tests
    /// replace the whole array; it also carries over between the two tests.
    /// </summary>
    static volatile string[] serverFolders = ["INBOX", "Keep", "Keep/Sub", "Zed", "Zed/Sub"];

    // A scripted IMAP server on the loopback that lists serverFolders, each empty.
    static async Task ServeAsync(TcpListener listener, CancellationToken stop)
    {
        while (!stop.IsCancellationRequested)
        {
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
                    var parts = line.Split(' ');
                    var verb = parts.Length > 1 ? parts[1].ToUpperInvariant() : "";
                    // With "/" as the delimiter, a name like "Keep/Sub" shows up locally as Sub
                    // inside Keep, as the expected paths show.
                    string[] untagged = verb switch
                    {
                        "CAPABILITY" => ["* CAPABILITY IMAP4rev1 UIDPLUS"],
                        "LIST" or "LSUB" => serverFolders.Select(f => "* " + verb + " () \"/\" " + f).ToArray(),
                        "SELECT" or "EXAMINE" => ["* 0 EXISTS", "* OK [UIDVALIDITY 7] ok", "* OK [UIDNEXT 1] ok"],
                        _ => [],
                    };
                    foreach (var u in untagged)
                        await writer.WriteLineAsync(u);
                    // IDLE gets its continuation, then the server waits for one client line before
                    // ending it with the tagged OK.
                    if (verb == "IDLE")
                    {
                        await writer.WriteLineAsync("+ idling");
                        await reader.ReadLineAsync();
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

    static (string Path, ulong Oid)[] ListAfterSync(ImapAccount account)
    {
        var done = new ManualResetEventSlim();
        // The callback's argument is ignored; it only signals that the subfolder sync of the
        // account's root folder is done.
        account.GetFolderSynchronizer(account.AccountFolder).SynchronizeSubfolders(account.AccountFolder, SynchronizationPriority.ForegroundForced, _ => done.Set());
        Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
        var paths = new List<(string, ulong)>();
        // Depth-first walk: Sub inside Keep is recorded as "Keep/Sub" together with its stored
        // object's Oid, so identity can be compared across restarts.
        void Walk(Folder folder, string prefix)
        {
            foreach (var f in folder.Subfolders)
            {
                paths.Add((prefix + f.Name, f.dataObject.Oid));
                Walk(f, prefix + f.Name + "/");
            }
        }
        Walk(account.AccountFolder, "");
        // Ordinal order puts uppercase before lowercase and a prefix before its longer forms, e.g.
        // INBOX, Keep, Keep/Sub, Zed, matching the expected arrays.
        return paths.OrderBy(p => p.Item1, StringComparer.Ordinal).ToArray();
    }

    [Fact]
    public void AFolderDeletedOnTheServerLeavesAndARestartListsEachFolderOnce()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-imapfolders-" + Guid.NewGuid().ToString("N"));
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var stop = new CancellationTokenSource();
        _ = ServeAsync(listener, stop.Token);
        // The static Program.AccountManager is set through reflection on each start and reset to
        // null in finally.
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            var configuration = new ImapAccountConfiguration("anna@example.org",
                new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret"), true), true, 0,
                "localhost", ((IPEndPoint)listener.LocalEndpoint).Port, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults,
                new NotificationSettingCollection()) { ConfigurationUID = Guid.NewGuid().ToString() };
            // Each start makes the account anew over the same store, as a program start does.
            (string Path, ulong Oid)[] StartAndSync()
            {
                // Each call builds and disposes its own manager over the same data store, so later
                // calls start from the folders stored by earlier ones.
                using var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                    new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
                programAccountManager.SetValue(null, manager);
                var account = (ImapAccount)manager.Add(configuration);
                // Another store's folders of the same ids, made after the account's (folder ids are per store).
                using var otherStore = new DataStore(location + "-other", DataStoreOptions.None);
                using var otherSettings = new RenriVel.Settings.Settings(otherStore);
                using var otherManager = new DesktopAccountManager(otherStore, otherStore, false, new DummyInteractionController(),
                    new MasterPasswordManager(otherSettings), otherSettings, new SnippetList(otherStore), _ => { }, null!);
                // Going online only now means the sync runs while both stores are open.
                account.GoOnline();
                return ListAfterSync(account);
            }

            // First start: all five server folders arrive.
            Assert.Equal(new[] { "INBOX", "Keep", "Keep/Sub", "Zed", "Zed/Sub" }, StartAndSync().Select(f => f.Path));
            // Zed and its subfolder vanish from the server before the second start.
            serverFolders = ["INBOX", "Keep", "Keep/Sub"];
            var synced = StartAndSync();
            // serverFolders is already in ordinal order, so it compares directly with the sorted
            // paths.
            Assert.Equal(serverFolders, synced.Select(f => f.Path));
            // After another restart the same stored folders stand, once each.
            Assert.Equal(synced, StartAndSync());
        }
        finally
        {
            // Cleared so later code does not reach a disposed manager through Program.
            programAccountManager.SetValue(null, null);
            stop.Cancel();
            listener.Stop();
            Directory.Delete(location, true);
            // Both stores were disposed inside StartAndSync, so both directories can be removed.
            Directory.Delete(location + "-other", true);
        }
    }

    // Job: send and receive (F5) lists the server's folders again, so a folder made or deleted on the server shows
    // without a restart (the account's sync asked the folder list at a priority the folder synchronizer passes over).
    [Fact]
    public async Task SendAndReceiveListsTheServersFoldersAgain()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-imapf5-" + Guid.NewGuid().ToString("N"));
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var stop = new CancellationTokenSource();
        _ = ServeAsync(listener, stop.Token);
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            // Reset because the first test leaves the static list shortened.
            serverFolders = ["INBOX", "Keep"];
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            SynchronizationQueueSource.Factory ??= new DefaultSynchronizationQueueFactory();
            // One manager lives through the whole test, unlike the per-start managers of the first
            // test.
            using var manager = new DesktopAccountManager(dataStore, dataStore, false, new DummyInteractionController(),
                new MasterPasswordManager(settings), settings, new SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            var account = (ImapAccount)manager.Add(new ImapAccountConfiguration("anna@example.org",
                new CredentialsConfiguration(SecretType.Password, "anna", Sensitive.From("secret"), true), true, 0,
                "localhost", ((IPEndPoint)listener.LocalEndpoint).Port, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults,
                new NotificationSettingCollection()) { ConfigurationUID = Guid.NewGuid().ToString() });
            account.GoOnline();
            Assert.Equal(serverFolders, ListAfterSync(account).Select(f => f.Path));

            // A new top-level folder appears on the server; F29r sorts before INBOX in ordinal
            // order.
            serverFolders = ["F29r", "INBOX", "Keep"];
            // WaitAsync throws a TimeoutException after 60 s, failing the test if send and receive
            // never finishes.
            await manager.ReceiveAllAsync().WaitAsync(TimeSpan.FromSeconds(60));
            // Only top-level names are compared, sorted the same ordinal way as serverFolders.
            Assert.Equal(serverFolders, account.AccountFolder.Subfolders.Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal));

            // The added folder is removed again, so the next receive must drop it locally.
            serverFolders = ["INBOX", "Keep"];
            await manager.ReceiveAllAsync().WaitAsync(TimeSpan.FromSeconds(60));
            Assert.Equal(serverFolders, account.AccountFolder.Subfolders.Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal));
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            stop.Cancel();
            listener.Stop();
            Directory.Delete(location, true);
        }
    }
}
