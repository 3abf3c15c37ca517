// A small replacement of the RalroVan groupware server, which cannot be had here, with only what the program's RalroVan
// account calls (relative to the account's ServerUrl, as a bearer token's user):
//   GET    emails/messages/autocomplete?include-gal=true&search=TEXT  the user's own suggestions (forgettable), and
//          with include-gal the directory's entries, whose name or address holds the text
//   DELETE emails/messages/forget-auto-suggest/ADDRESS               forgets one of the user's own suggestions
//   POST   calendars/request-access {"owner_emails":[...]}          asks the owners (directory users) for access to their
//          calendars; each owner becomes one of the user's suggestions
//   GET    events                                                    the server-sent events feed (ServerSentEventsUrl):
//          a CONNECTION event, then the stream stays open
// The directory is the users given at start ("Name <address>" each); every bearer token is a user's session.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web.Script.Serialization;

namespace RalroVanServer
{
    public sealed class RalroVanServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly (string Name, string Email)[] directory;
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> suggestions = new ConcurrentDictionary<string, ConcurrentDictionary<string, string>>();
        private readonly ConcurrentBag<HttpListenerResponse> streams = new ConcurrentBag<HttpListenerResponse>();
        private readonly JavaScriptSerializer json = new JavaScriptSerializer();

        /// <summary>Starts on 127.0.0.1 at the port (0: a free one) with the directory's users.</summary>
        public RalroVanServer(IEnumerable<(string Name, string Email)> directory, int port = 0)
        {
            this.directory = directory.ToArray();
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            Root = new Uri($"http://127.0.0.1:{port}/");
            listener.Prefixes.Add(Root.AbsoluteUri);
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public Uri Root { get; }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
                return;
            }

            try
            {
                Serve(context);
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException)
            {
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            string authorization = request.Headers["Authorization"] ?? string.Empty;
            string token = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : string.Empty;
            if (token.Length == 0)
            {
                Answer(response, 401, null);
                return;
            }

            var own = suggestions.GetOrAdd(token, _ => new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase));
            string path = request.Url.AbsolutePath.Substring(Root.AbsolutePath.Length);
            if (request.HttpMethod == "GET" && path == "emails/messages/autocomplete")
            {
                string search = request.QueryString["search"] ?? string.Empty;
                bool gal = string.Equals(request.QueryString["include-gal"], "true", StringComparison.OrdinalIgnoreCase);
                bool matches(string name, string email) => name.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 || email.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
                var found = own.Where(s => matches(s.Value, s.Key)).Select(s => new Dictionary<string, object> { ["email"] = s.Key, ["full"] = s.Value, ["is_forgettable"] = 1 }).ToList();
                if (gal)
                {
                    found.AddRange(directory.Where(d => !own.ContainsKey(d.Email) && matches(d.Name, d.Email))
                        .Select(d => new Dictionary<string, object> { ["email"] = d.Email, ["full"] = d.Name, ["is_forgettable"] = 0 }));
                }
                Answer(response, 200, found);
            }
            else if (request.HttpMethod == "DELETE" && path.StartsWith("emails/messages/forget-auto-suggest/", StringComparison.Ordinal))
            {
                string address = Uri.UnescapeDataString(path.Substring("emails/messages/forget-auto-suggest/".Length));
                Answer(response, own.TryRemove(address, out _) ? 200 : 404, null);
            }
            else if (request.HttpMethod == "POST" && path == "calendars/request-access")
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var owners = (json.Deserialize<Dictionary<string, object>>(body)?["owner_emails"] as System.Collections.ArrayList)?.OfType<string>().ToList() ?? new List<string>();
                var known = owners.Select(o => directory.FirstOrDefault(d => string.Equals(d.Email, o, StringComparison.OrdinalIgnoreCase))).ToList();
                if (owners.Count == 0 || known.Any(d => d.Email == null))
                {
                    Answer(response, 404, null);
                    return;
                }
                foreach (var owner in known)
                    own[owner.Email] = owner.Name;
                Answer(response, 200, null);
            }
            else if (request.HttpMethod == "GET" && path == "events")
            {
                response.StatusCode = 200;
                response.ContentType = "text/event-stream";
                response.SendChunked = true;
                byte[] connected = Encoding.UTF8.GetBytes("data: {\"eventType\":\"CONNECTION\"}\n\n");
                response.OutputStream.Write(connected, 0, connected.Length);
                response.OutputStream.Flush();
                streams.Add(response);
            }
            else
            {
                Answer(response, 404, null);
            }
        }

        private void Answer(HttpListenerResponse response, int status, object body)
        {
            response.StatusCode = status;
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(json.Serialize(body));
                response.ContentType = "application/json";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }

        public void Dispose()
        {
            foreach (var stream in streams)
            {
                try { stream.Abort(); } catch (ObjectDisposedException) { }
            }
            listener.Close();
        }

        /// <summary>RalroVanServer.exe [port] ["Name &lt;address&gt;" ...]: serves until it is ended.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 8792;
            var users = args.Skip(1).Select(a =>
            {
                int open = a.IndexOf('<');
                return open < 0 ? (a, a) : (a.Substring(0, open).Trim(), a.Substring(open + 1).TrimEnd('>', ' '));
            });
            using (var server = new RalroVanServer(users, port))
            {
                Console.WriteLine(server.Root);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
