/*
 * Plays the server side of a Rocket.Chat realtime session over a WebSocket on loopback. ServeAsync
 * accepts one TCP client and answers the HTTP upgrade. It then reads frames in a fixed order:
 * connect, login, then the pong to a ping it sends. It replies to the login with a result that
 * carries the login's id, and keeps the socket open until the test releases it. Each request and
 * frame goes into the seen list in order, and the test asserts on that list only after the server
 * task has finished. ReadFrame and WriteFrame handle only the frame shapes this exchange uses.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using RenriVel.Protocols.RocketChat.Client;
using Xunit;

namespace RenriVel.Tests;

// Job H5: the Rocket.Chat realtime client against a loopback WebSocket: it opens with "connect", logs in with the
// SHA-256 digest of the password (never the password), answers a server ping with a pong, and hands the login
// result to the callback registered for its request id.
public class RocketChatRtmTests
{
    /// <summary>
    /// Reads one client frame and ignores the first byte. The low 7 bits of the second byte are the
    /// length; 126 means the next two bytes hold it big-endian, so 0x01 0x2C gives 300. The 4-byte
    /// mask follows, and each payload byte is XORed with mask[i % 4].
    /// </summary>
    static async Task<string> ReadFrame(NetworkStream s)
    {
        // ReadAsync may return fewer bytes than asked for, so this loops until exactly n bytes
        // have arrived.
        async Task<byte[]> Read(int n)
        {
            var b = new byte[n];
            for (int o = 0; o < n;) o += await s.ReadAsync(b, o, n - o);
            return b;
        }
        var head = await Read(2);
        long length = head[1] & 0x7F;
        if (length == 126) { var l = await Read(2); length = (l[0] << 8) | l[1]; }
        var mask = await Read(4);
        var data = await Read((int)length);
        for (int i = 0; i < data.Length; i++) data[i] ^= mask[i % 4];
        return Encoding.UTF8.GetString(data);
    }

    /// <summary>
    /// Writes one unmasked server frame. 0x81 is a final text frame, and the length goes in the
    /// single second byte, so a payload must stay under 126 bytes to be read correctly.
    /// </summary>
    static Task WriteFrame(NetworkStream s, string text)
    {
        var data = Encoding.UTF8.GetBytes(text);
        var frame = new List<byte> { 0x81, (byte)data.Length };
        frame.AddRange(data);
        return s.WriteAsync(frame.ToArray(), 0, frame.Count);
    }

    static async Task ServeAsync(TcpListener listener, List<string> seen, Task done)
    {
        using var client = await listener.AcceptTcpClientAsync();
        var s = client.GetStream();
        var request = new StringBuilder();
        var buffer = new byte[4096];
        // Reads until the blank line that ends the HTTP headers; only the upgrade request comes
        // before the first frame.
        while (!request.ToString().Contains("\r\n\r\n"))
            request.Append(Encoding.ASCII.GetString(buffer, 0, await s.ReadAsync(buffer, 0, buffer.Length)));
        seen.Add(request.ToString());
        var key = Regex.Match(request.ToString(), @"Sec-WebSocket-Key:\s*(\S+)", RegexOptions.IgnoreCase).Groups[1].Value;
        // This is the WebSocket handshake's accept value: Base64 of the SHA-1 of the client's key
        // joined with the fixed handshake GUID. Without it the client rejects the upgrade.
        var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
        var reply = Encoding.ASCII.GetBytes($"HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: {accept}\r\n\r\n");
        await s.WriteAsync(reply, 0, reply.Length);

        seen.Add(await ReadFrame(s));                    // connect
        var login = await ReadFrame(s);
        seen.Add(login);
        await WriteFrame(s, "{\"msg\":\"ping\"}");
        seen.Add(await ReadFrame(s));                    // pong
        // The client hands a result to the callback registered under the request's id, so the
        // reply must echo the id taken from the login frame.
        var id = Regex.Match(login, "\"id\":\"([^\"]+)\"").Groups[1].Value;
        await WriteFrame(s, "{\"msg\":\"result\",\"id\":\"" + id + "\",\"result\":{\"id\":\"U1\",\"token\":\"tok\"}}");
        await done; // the socket stays open until the client has read the result
    }

    [Fact]
    public async Task LogsInWithThePasswordDigestAnswersPingAndReportsTheResult()
    {
        // Port 0 lets the system pick a free port; the client reads it back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            var seen = new List<string>();
            var done = new TaskCompletionSource<bool>();
            var server = ServeAsync(listener, seen, done.Task);
            // The 5-second token bounds the connect, the login and the listening loop together.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
            using var rtm = new RocketChatClientRtm($"http://localhost:{((IPEndPoint)listener.LocalEndpoint).Port}", TextWriter.Null, null!);
            var result = new TaskCompletionSource<RtmResultEvent>();

            await rtm.ConnectAsync(cts.Token);
            await rtm.LoginAsync("anna", "secret", cts.Token, r => result.TrySetResult(r));
            // The listener is not awaited. It receives the ping and the result in the background,
            // and any error it reports fails the result task so the await below ends.
            _ = rtm.ListenAsync(cts.Token, e => result.TrySetException(e));
            var login = await result.Task;
            // The order matters: the result first, then release the server's final wait, stop
            // listening, and await the server so that seen is complete before the asserts.
            done.SetResult(true);
            cts.Cancel();
            await server;

            Assert.Equal("tok", login.Result.GetProperty("token").GetString());
            Assert.StartsWith("GET /websocket ", seen[0]);
            Assert.Contains("\"msg\":\"connect\"", seen[1]);
            // The digest is lowercase hex, and the check ignores case so the client may send
            // either case.
            var digest = string.Concat(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("secret")).Select(b => b.ToString("x2")));
            Assert.Contains("\"method\":\"login\"", seen[2]);
            Assert.Contains(digest, seen[2], StringComparison.OrdinalIgnoreCase);
            Assert.Contains("sha-256", seen[2]);
            // The password as a quoted JSON value must not appear anywhere in the login frame.
            Assert.DoesNotContain("\"secret\"", seen[2]);
            Assert.Contains("\"msg\":\"pong\"", seen[3]);
        }
        finally
        {
            listener.Stop();
        }
    }
}
