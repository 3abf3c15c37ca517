/*
 * Runs a Pop3Account's receive command against a scripted POP3 server on a loopback port chosen by
 * the system, one session for each Receive call. ServeAsync answers from the fixed Mailbox and
 * records every command line it gets, so the tests can check the exact command sequence. Receive
 * collects the messages raised by the ReceivedMails event. InProfile gives each test a fresh
 * DataStore, and because the configuration UID is fixed, a second Receive in the same profile
 * finds the UIDs the first one stored.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols;
using RenriVel.Protocols.Discovery;
using RenriVel.Protocols.Pop3;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job M4: a POP3 account downloads the messages it has not fetched before, takes the time of their
// Received header, and remembers their UIDs in the profile so the next session skips them.
public class Pop3ReceiveTests
{
    /// <summary>
    /// Keys are the UIDs, and their order gives message numbers 1 and 2. The first message has a
    /// Received header, and its body has a dot-stuffed line, sent as written.
    /// </summary>
    static readonly Dictionary<string, string> Mailbox = new()
    {
        ["uid-a"] = "Received: from mx.example.org by pop.example.com; Sat, 12 Dec 2026 10:00:00 +0000\r\nFrom: rene@example.org\r\nTo: anna@example.com\r\nSubject: First\r\n\r\n..leading dot\r\nbody\r\n",
        ["uid-b"] = "From: rene@example.org\r\nTo: anna@example.com\r\nSubject: Second\r\n\r\nbody\r\n",
    };

    // A scripted POP3 server on the loopback for one session; PASS answers with passReply.
    static async Task ServeAsync(TcpListener listener, string passReply, List<string> received)
    {
        // Only one client is accepted, so each session needs the new listener that Receive
        // creates.
        using var client = await listener.AcceptTcpClientAsync();
        var stream = client.GetStream();
        var reader = new StreamReader(stream, Encoding.ASCII);
        // POP3 lines end in CRLF, and AutoFlush sends each reply before the next command is read.
        var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
        var ids = Mailbox.Keys.ToList();
        await writer.WriteLineAsync("+OK POP3 ready");
        string? line;
        while ((line = await reader.ReadLineAsync()) != null)
        {
            received.Add(line);
            // The verb is the first space-separated word; arguments are only read for RETR.
            var verb = line.Split(' ')[0];
            if (verb == "PASS")
                await writer.WriteLineAsync(passReply);
            else if (verb == "LIST" || verb == "UIDL")
            {
                await writer.WriteLineAsync("+OK");
                for (int i = 0; i < ids.Count; i++)
                    await writer.WriteLineAsync((i + 1) + " " + (verb == "LIST" ? Mailbox[ids[i]].Length.ToString() : ids[i]));
                await writer.WriteLineAsync(".");
            }
            else if (verb == "RETR")
            {
                await writer.WriteLineAsync("+OK");
                // Message numbers are 1-based: RETR 2 reads ids[1], which is uid-b. Each message
                // ends in CRLF, so the terminating dot lands on a line of its own.
                await writer.WriteAsync(Mailbox[ids[int.Parse(line.Split(' ')[1]) - 1]]);
                await writer.WriteLineAsync(".");
            }
            else
                await writer.WriteLineAsync("+OK");
            // The session ends after QUIT, or after a PASS that was answered with an error.
            if (verb == "QUIT" || (verb == "PASS" && passReply.StartsWith("-")))
                break;
        }
    }

    static List<MailItem> Receive(DataStore dataStore, string passReply, List<string> received, IInteractionController? controller = null)
    {
        // Port 0 lets the system pick a free port, which is then read from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            // The server task starts before the client connects and is only waited on after
            // Execute.
            var server = ServeAsync(listener, passReply, received);
            var configuration = new Pop3AccountConfiguration("Home", "anna", "secret", true, true, 0, "localhost",
                ((IPEndPoint)listener.LocalEndpoint).Port, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults,
                leaveMessagesOnServer: true, deleteMessageInDays: 0, removeWhenDeleted: false, new NotificationSettingCollection());
            // A fixed UID ties the stored UIDs to this configuration, so the next session in the
            // profile finds them.
            configuration.ConfigurationUID = "pop3-home";
            using var account = new Pop3Account(dataStore, null!, configuration, controller ?? new DummyInteractionController());
            var mails = new List<MailItem>();
            var command = new Pop3ReceiveCommand(account, account.Credentials);
            command.ReceivedMails += (s, e) => mails.AddRange(e.Items);
            try
            {
                command.Execute(new TestWorkerStatus(configuration));
            }
            finally
            {
                // Waits at most 5 seconds for the server to finish, even when Execute throws.
                server.Wait(TimeSpan.FromSeconds(5));
            }
            return mails;
        }
        finally
        {
            listener.Stop();
        }
    }

    static void InProfile(Action<DataStore> test)
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-pop3-" + Guid.NewGuid().ToString("N"));
        try
        {
            using var dataStore = new DataStore(location, DataStoreOptions.None);
            test(dataStore);
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void NewMessagesAreDownloadedOnceAndKeptOnTheServer() => InProfile(dataStore =>
    {
        var received = new List<string>();
        var mails = Receive(dataStore, "+OK logged in", received);

        // No DELE is sent, because leaveMessagesOnServer is set.
        Assert.Equal(new[] { "USER anna", "PASS secret", "LIST", "UIDL", "RETR 1", "RETR 2", "QUIT" }, received);
        Assert.Equal(new[] { "First", "Second" }, mails.Select(m => m.Subject));
        // The first message has no Date header, so its ReceivedDate comes from the Received header
        // and is compared in UTC.
        Assert.Equal(new DateTime(2026, 12, 12, 10, 0, 0, DateTimeKind.Utc), mails[0].ReceivedDate.ToUniversalTime());

        var second = new List<string>();
        // The second session sees the same UIDs, so it retrieves nothing.
        Assert.Empty(Receive(dataStore, "+OK logged in", second));
        Assert.DoesNotContain(second, l => l.StartsWith("RETR") || l.StartsWith("DELE"));
    });

    [Fact]
    public void AWrongPasswordAsksForCredentialsButALockedMailboxAbortsAtOnce() => InProfile(dataStore =>
    {
        var wrong = new TestInteractionController(new DummyInteractionController());
        // An error reply to PASS ends the session; the account asks for credentials and the
        // command aborts.
        Assert.ThrowsAny<AbortedException>(() => Receive(dataStore, "-ERR invalid password", new List<string>(), wrong));
        Assert.True(wrong.CredentialsRequired);

        var locked = new TestInteractionController(new DummyInteractionController());
        var received = new List<string>();
        // The [IN-USE] response code marks a locked mailbox, so no credentials are asked for.
        Assert.ThrowsAny<AbortedException>(() => Receive(dataStore, "-ERR [IN-USE] Mailbox in use.", received, locked));
        Assert.False(locked.CredentialsRequired);
        // No LIST was sent, so the command stopped right after login.
        Assert.DoesNotContain("LIST", received);
    });
}
