/*
 * Drives the low-level IMAP Connection against a scripted server that takes a single connection.
 * It checks the greeting and capabilities, a LOGIN whose password contains a space, and a LIST
 * whose second mailbox name arrives in IMAP's modified UTF-7 and must come back decoded.
 * ServeAsync records each command line so the test can check what the client sent.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using RenriVel.Imap.Base;
using Xunit;

namespace RenriVel.Tests;

public class ImapSessionTests
{
    // A scripted IMAP server on the loopback: answers each tagged command with the lines given for its verb.
    static async Task ServeAsync(TcpListener listener, Dictionary<string, string[]> replies, List<string> received)
    {
        using var client = await listener.AcceptTcpClientAsync();
        var stream = client.GetStream();
        var reader = new StreamReader(stream, Encoding.ASCII);
        var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
        await writer.WriteLineAsync("* OK [CAPABILITY IMAP4rev1 LITERAL+] ready");
        string? line;
        while ((line = await reader.ReadLineAsync()) != null)
        {
            received.Add(line);
            var parts = line.Split(' ');
            // Replies come from the verb's entry, or a bare OK when there is none. Lines starting
            // with * are sent untagged and all others get the command's tag, so each entry ends
            // with its tagged completion.
            foreach (var reply in replies.TryGetValue(parts[1].ToUpperInvariant(), out var r) ? r : new[] { "OK" })
                await writer.WriteLineAsync(reply.StartsWith("*") ? reply : parts[0] + " " + reply);
            if (parts[1].Equals("LOGOUT", StringComparison.OrdinalIgnoreCase))
                break;
        }
    }

    [Fact]
    public async Task LogsInAndListsFoldersWithDecodedNames()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var received = new List<string>();
        var server = ServeAsync(listener, new Dictionary<string, string[]>
        {
            ["LOGIN"] = new[] { "OK LOGIN completed" },
            ["LIST"] = new[] { "* LIST (\\HasNoChildren) \"/\" INBOX", "* LIST (\\HasChildren) \"/\" \"Arbeit/&AMQ-rger\"", "OK LIST completed" },
        }, received);

        using var connection = new Connection(1, TimeSpan.FromSeconds(20), null);
        // The greeting expected back is the text after the bracketed capability code in the
        // server's first line.
        var (greeting, capabilities) = await connection.ConnectAsync("localhost", ((IPEndPoint)listener.LocalEndpoint).Port, false, (s, c, ch, e) => true, CancellationToken.None);
        Assert.Equal("ready", greeting);
        Assert.NotNull(capabilities);

        await connection.LoginAsync("anna", "secret word");
        Assert.Equal(AuthenticationState.Authenticated, connection.AuthenticationState);
        // Because the password contains a space, it must go out as a quoted string.
        Assert.Contains(received, l => l.EndsWith("LOGIN \"anna\" \"secret word\""));

        var folders = (await connection.RunListCommandAsync(false, "*")).ToList();
        // The encoded second name must come back as the decoded path given here, and the plain
        // INBOX must stay unchanged.
        Assert.Equal(new[] { "INBOX", "Arbeit/Ärger" }, folders.Select(f => f.Path).ToArray());
        Assert.Equal('/', folders[1].Delimiter);
        Assert.True(folders[1].Flags.HasFlag(ListResponseFlags.HasChildren));

        await connection.CloseAsync();
        listener.Stop();
    }
}
