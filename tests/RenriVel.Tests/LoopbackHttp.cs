/*
 * Runs a tiny HTTP server for tests: binding to port 0 lets the OS pick a free port, and Root
 * reads that port back. The constructor starts a background loop that answers one connection per
 * canned reply, in order. For each one it reads the request head and its Content-Length body,
 * records the request, writes the reply and closes the socket.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace RenriVel.Tests;

// Serves one canned HTTP reply per connection on 127.0.0.1 and keeps the requests it read.
sealed class LoopbackHttp : IDisposable
{
    readonly TcpListener listener = new(IPAddress.Loopback, 0);
    public readonly List<string> Requests = new();

    public LoopbackHttp(params string[] replies)
    {
        listener.Start();
        _ = ServeAsync(replies);
    }

    public Uri Root => new($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");

    /// <summary>
    /// Content-Length is the UTF-8 byte count, not the char count, so a body of "hé" gives 3; each
    /// extra header in headers must end with its own CRLF.
    /// </summary>
    public static string Reply(string status, string contentType, string body, string headers = "") =>
        $"HTTP/1.1 {status}\r\nContent-Type: {contentType}\r\nContent-Length: {Encoding.UTF8.GetByteCount(body)}\r\n{headers}Connection: close\r\n\r\n{body}";

    async Task ServeAsync(string[] replies)
    {
        foreach (var reply in replies)
        {
            using var client = await listener.AcceptTcpClientAsync();
            var stream = client.GetStream();
            var buffer = new byte[65536];
            var text = new StringBuilder();
            int n, end;
            while ((end = text.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal)) < 0 && (n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                text.Append(Encoding.UTF8.GetString(buffer, 0, n));
            var head = text.ToString();
            var lengthLine = head.Split(new[] { "\r\n" }, StringSplitOptions.None)
                .FirstOrDefault(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
            // Substring(15) skips the fifteen characters of "Content-Length:"; a request without
            // that header is taken to have no body.
            int length = lengthLine == null ? 0 : int.Parse(lengthLine.Substring(15).Trim());
            while (Encoding.UTF8.GetByteCount(head) - end - 4 < length && (n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                head += Encoding.UTF8.GetString(buffer, 0, n);
            // Locked because this loop runs on pool threads while the test may be reading
            // Requests.
            lock (Requests) Requests.Add(head);
            var bytes = Encoding.UTF8.GetBytes(reply);
            await stream.WriteAsync(bytes, 0, bytes.Length);
        }
    }

    public void Dispose() => listener.Stop();
}
