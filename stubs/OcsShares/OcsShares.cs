// A small replacement for the file sharing API (OCS) of an ownCloud/Nextcloud server, which no local server serves
// (the local WebDAV server holds the files only). It listens on 127.0.0.1 and serves:
//   GET  /ocs/v1.php/apps/files_sharing/api/v1/shares?format=json&path=P   the caller's shares of the path P;
//   POST /ocs/v1.php/apps/files_sharing/api/v1/shares?format=json          a new public link share (shareType=3) of a
//                                       file the caller has on the WebDAV server (the path checked there);
//   PUT  /ocs/v1.php/apps/files_sharing/api/v1/shares/ID?format=json      a share's password or expiry date;
//   GET  /s/TOKEN                       the shared file, read from the WebDAV server as its owner (a share with a
//                                       password asks for it as the Basic password);
// and hands every other request (the WebDAV ones, /remote.php/dav/files/...) on to the WebDAV server as it came, so
// one address serves both, as an ownCloud server does. The caller is the user of the Basic login, checked by the
// WebDAV server. The shares are kept while it runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace OcsShares
{
    public sealed class OcsShares : IDisposable
    {
        private const string SharesPath = "/ocs/v1.php/apps/files_sharing/api/v1/shares";

        private sealed class Share
        {
            public string Id, Token, Owner, Path, Authorization, Password, Expiration;
        }

        private readonly TcpListener listener;
        private readonly Uri dav;
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private readonly List<Share> shares = new List<Share>();

        /// <summary>Starts on 127.0.0.1 at the port (0: a free one), in front of the WebDAV server at <paramref name="dav"/>.</summary>
        public OcsShares(Uri dav, int port = 0)
        {
            this.dav = dav;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Root = new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");
            new System.Threading.Thread(Serve) { IsBackground = true, Name = "OcsShares" }.Start();
        }

        public Uri Root { get; }

        public static void Main(string[] args)
        {
            using var server = new OcsShares(new Uri(args.Length > 1 ? args[1] : "http://127.0.0.1:8081/"), args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8082);
            Console.WriteLine("ownCloud share API on " + server.Root + ", files on " + server.dav);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Dispose()
        {
            listener.Stop();
            client.Dispose();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient connection;
                try
                {
                    connection = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                Task.Run(() =>
                {
                    using (connection)
                    {
                        try
                        {
                            OnRequest(connection.GetStream());
                        }
                        catch (Exception e) when (e is IOException || e is SocketException || e is HttpRequestException)
                        {
                        }
                    }
                });
            }
        }

        private void OnRequest(NetworkStream stream)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal))
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return;
                head.Append((char)b);
            }

            var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None);
            var requestLine = lines[0].Split(' ');
            string method = requestLine[0], target = requestLine[1];
            string Header(string name) => lines.Skip(1).Where(l => l.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))
                .Select(l => l.Substring(name.Length + 1).Trim()).FirstOrDefault();

            string path = Uri.UnescapeDataString(target.Split('?')[0]);
            if (!path.StartsWith(SharesPath, StringComparison.Ordinal) && !path.StartsWith("/s/", StringComparison.Ordinal))
            {
                Forward(stream, lines);
                return;
            }

            if (string.Equals(Header("Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
                Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
            int length = int.TryParse(Header("Content-Length"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : 0;
            var body = new byte[length];
            for (int read = 0; read < length;)
            {
                int got = stream.Read(body, read, length - read);
                if (got <= 0)
                    return;
                read += got;
            }

            var query = ParseForm(target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : string.Empty);
            var form = ParseForm(Encoding.UTF8.GetString(body));
            // The /s/TOKEN path gives the file itself as an attachment and asks a share's password
            // as a Basic password. An ownCloud server answers this path with a web page and asks
            // for the password through a form.
            if (path.StartsWith("/s/", StringComparison.Ordinal))
            {
                Download(stream, path.Substring(3), Header("Authorization"));
                return;
            }

            string authorization = Header("Authorization");
            string user = UserOf(authorization);
            if (user == null || Dav(HttpMethod.Head, user, string.Empty, authorization) == HttpStatusCode.Unauthorized)
            {
                Answer(stream, 401, "Unauthorized", Ocs(997, "Current user is not logged in", null));
                return;
            }

            JsonNode answer;
            lock (shares)
                answer = OnShares(method, path.Substring(SharesPath.Length).Trim('/'), user, authorization, query, form);
            Answer(stream, 200, "OK", answer);
        }

        private JsonNode OnShares(string method, string id, string user, string authorization, Dictionary<string, string> query, Dictionary<string, string> form)
        {
            if (method == "GET" && id.Length == 0)
            {
                // Only the path parameter filters the list. An ownCloud server also reads the
                // reshares and subfiles parameters here, and this one ignores them.
                query.TryGetValue("path", out string path);
                return Ocs(100, "OK", new JsonArray(shares.Where(s => s.Owner == user && (path == null || s.Path == Normalize(path))).Select(ToJson).ToArray()));
            }

            if (method == "POST" && id.Length == 0)
            {
                // Only public link shares are made here. An ownCloud server also makes user (0)
                // and group (1) shares, which here get status 400.
                if (!form.TryGetValue("shareType", out string type) || type != "3")
                    return Ocs(400, "Only public link shares (shareType 3) are served", null);
                if (!form.TryGetValue("path", out string path) || Dav(HttpMethod.Head, user, Normalize(path), authorization) != HttpStatusCode.OK)
                    return Ocs(404, "Wrong path, file/folder doesn't exist", null);
                var share = new Share
                {
                    Id = (shares.Count + 1).ToString(CultureInfo.InvariantCulture),
                    Token = Guid.NewGuid().ToString("N").Substring(0, 15),
                    Owner = user,
                    Path = Normalize(path),
                    Authorization = authorization,
                };
                shares.Add(share);
                return Ocs(100, "OK", ToJson(share));
            }

            var found = shares.FirstOrDefault(s => s.Id == id && s.Owner == user);
            // Only the password and expireDate fields are applied, and the answer is still status
            // 100. An ownCloud server also changes fields such as permissions and publicUpload
            // here, which this one ignores.
            if (method == "PUT" && found != null)
            {
                if (form.TryGetValue("password", out string password))
                    found.Password = string.IsNullOrEmpty(password) ? null : password;
                if (form.TryGetValue("expireDate", out string expireDate))
                {
                    if (expireDate.Length > 0 && !DateTime.TryParseExact(expireDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                        return Ocs(400, "Invalid date, date format must be YYYY-MM-DD", null);
                    found.Expiration = expireDate.Length == 0 ? null : expireDate + " 00:00:00";
                }

                return Ocs(100, "OK", ToJson(found));
            }

            // A DELETE of a share also ends here with 404, where an ownCloud server removes the
            // share. So a share made here stays until the process ends.
            return Ocs(404, "Wrong share ID, share doesn't exist", null);
        }

        /// <summary>The shared file, read from the WebDAV server with its owner's login.</summary>
        private void Download(NetworkStream stream, string token, string authorization)
        {
            Share share;
            lock (shares)
                share = shares.FirstOrDefault(s => s.Token == token);
            if (share == null || share.Expiration != null && DateTime.ParseExact(share.Expiration, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) < DateTime.Today)
            {
                Answer(stream, 404, "Not Found", "This share does not exist or has expired.");
                return;
            }

            if (share.Password != null && PasswordOf(authorization) != share.Password)
            {
                Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Basic realm=\"share\"\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                return;
            }

            using var request = new HttpRequestMessage(HttpMethod.Get, DavUri(share.Owner, share.Path));
            request.Headers.TryAddWithoutValidation("Authorization", share.Authorization);
            using var response = client.SendAsync(request).GetAwaiter().GetResult();
            var content = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode)
            {
                Answer(stream, 404, "Not Found", "The shared file is gone.");
                return;
            }

            Write(stream, Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: " + (response.Content.Headers.ContentType?.ToString() ?? "application/octet-stream")
                + "\r\nContent-Disposition: attachment; filename=\"" + System.IO.Path.GetFileName(share.Path) + "\"\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n"));
            Write(stream, content);
        }

        /// <summary>Hands the request on to the WebDAV server as it came and its answer back as it comes.</summary>
        private void Forward(NetworkStream stream, string[] lines)
        {
            using var server = new TcpClient(dav.Host, dav.Port);
            var upstream = server.GetStream();
            var head = new StringBuilder(lines[0]).Append("\r\n");
            foreach (var line in lines.Skip(1).Where(l => l.Length > 0))
            {
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase) || line.StartsWith("Connection:", StringComparison.OrdinalIgnoreCase))
                    continue;
                head.Append(line).Append("\r\n");
            }

            head.Append("Host: ").Append(dav.Authority).Append("\r\nConnection: close\r\n\r\n");
            Write(upstream, Encoding.ASCII.GetBytes(head.ToString()));
            // The request's body goes on as the client sends it; the answer comes back until the server closes.
            var send = Task.Run(() =>
            {
                try
                {
                    stream.CopyTo(upstream);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                }
            });
            upstream.CopyTo(stream);
            stream.Flush();
        }

        /// <summary>The status of a request for the user's file at the path (relative to the user's files) on the WebDAV server.</summary>
        private HttpStatusCode Dav(HttpMethod method, string user, string path, string authorization)
        {
            using var request = new HttpRequestMessage(method, DavUri(user, path));
            request.Headers.TryAddWithoutValidation("Authorization", authorization);
            using var response = client.SendAsync(request).GetAwaiter().GetResult();
            return response.StatusCode;
        }

        private Uri DavUri(string user, string path) => new Uri(dav, "remote.php/dav/files/" + Uri.EscapeDataString(user) + "/"
            + string.Join("/", path.Split('/').Where(p => p.Length > 0).Select(Uri.EscapeDataString)));

        /// <summary>
        /// Every share is reported with item_type "file" and share_type 3, even when its path is a
        /// folder, which an ownCloud server reports as "folder". Fields of an ownCloud answer such
        /// as permissions and stime are absent.
        /// </summary>
        private JsonObject ToJson(Share share) => new JsonObject
        {
            ["id"] = share.Id,
            ["share_type"] = 3,
            ["uid_owner"] = share.Owner,
            ["path"] = share.Path,
            ["item_type"] = "file",
            ["token"] = share.Token,
            ["url"] = new Uri(Root, "s/" + share.Token).ToString(),
            // The server answers a password as its hash, never as it was set.
            ["password"] = share.Password == null ? null : Convert.ToBase64String(System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(share.Password))),
            ["expiration"] = share.Expiration,
        };

        private static JsonObject Ocs(int status, string message, JsonNode data) => new JsonObject
        {
            ["ocs"] = new JsonObject
            {
                ["meta"] = new JsonObject { ["status"] = status == 100 ? "ok" : "failure", ["statuscode"] = status, ["message"] = message },
                ["data"] = data ?? new JsonArray(),
            },
        };

        private static string Normalize(string path) => "/" + path.Replace('\\', '/').TrimStart('/');

        private static string Credentials(string authorization) => authorization != null && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)
            ? Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())) : null;

        private static string UserOf(string authorization) => Credentials(authorization)?.Split(new[] { ':' }, 2)[0];

        private static string PasswordOf(string authorization) => Credentials(authorization)?.Split(new[] { ':' }, 2).ElementAtOrDefault(1);

        private static Dictionary<string, string> ParseForm(string text) => text.Split('&').Where(p => p.Length > 0)
            .Select(p => p.Split(new[] { '=' }, 2))
            .GroupBy(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')))
            .ToDictionary(g => g.Key, g => Uri.UnescapeDataString((g.First().ElementAtOrDefault(1) ?? string.Empty).Replace('+', ' ')));

        private static void Answer(NetworkStream stream, int status, string reason, object body)
        {
            var bytes = Encoding.UTF8.GetBytes(body is JsonNode json ? json.ToJsonString() : body.ToString());
            Write(stream, Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {reason}\r\nContent-Type: {(body is JsonNode ? "application/json" : "text/plain")}; charset=utf-8\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n"));
            Write(stream, bytes);
        }

        private static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }
    }
}
