using System.Net;
using System.Net.Sockets;
using System.Text;
using RenriVel.Imap.Base;
using Xunit;

namespace RenriVel.Tests;

// Job (issue 29): new mail is announced while the program runs: a connection's IDLE (started by its keep-alive
// timer) must give the connection up to a command that asked for it while the IDLE waited for its turn (it
// idled for ever and the command with it, so no new mail, prefetch or archiving went on).
public class ImapIdleTests
{
    [Fact]
    public async Task AnIdleThatStartsAfterACommandAskedEndsForIt()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        _ = Task.Run(async () =>
        {
            using var client = await listener.AcceptTcpClientAsync();
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            await writer.WriteLineAsync("* OK [CAPABILITY IMAP4rev1 IDLE] ready");
            string? line;
            while ((line = await reader.ReadLineAsync()) != null)
            {
                var parts = line.Split(' ');
                if (parts[1] == "NOOP")
                    await Task.Delay(500);
                if (parts[1] == "IDLE")
                {
                    await writer.WriteLineAsync("+ idling");
                    if (await reader.ReadLineAsync() != "DONE")
                        break;
                }
                await writer.WriteLineAsync(parts[0] + " OK done");
            }
        });

        using var connection = new Connection(1, TimeSpan.FromSeconds(20), null);
        await connection.ConnectAsync("localhost", ((IPEndPoint)listener.LocalEndpoint).Port, false, (s, c, ch, e) => true, CancellationToken.None);
        var first = connection.RunCommandAsync(new Command("NOOP"));
        await Task.Delay(100);
        var idle = connection.RunIdleCommandAsync();
        await Task.Delay(100);
        var second = connection.RunCommandAsync(new Command("CHECK"));

        Assert.Same(second, await Task.WhenAny(second, Task.Delay(10_000)));
        Assert.True(await second);
        Assert.True(await idle);
        Assert.True(await first);
        listener.Stop();
    }
}
