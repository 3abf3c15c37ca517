// A small replacement of a SmarterMail server's plugin API, which cannot be had here, with only what the program's
// SmarterMail settings account posts to (relative to its ServerRoot, each body a JSON object with the mail login in
// AuthUsername and AuthPassword; a wrong login answers 401):
//   POST api/v1/settings/plugin/get-auto-responder     {"AutoResponderSettings":{...}}: the user's automatic reply
//   POST api/v1/settings/plugin/set-auto-responder     keeps the request's AutoResponderSettings as the user's
//   POST api/v1/settings/plugin/get-signatures         {"UserSignatures":[...],"DomainSignatures":[]}
//   POST api/v1/settings/plugin/set-signature          keeps SignatureConfig ({Id,Name,Text}; Id 0 or unknown: a new one)
//   POST api/v1/settings/plugin/get-aliases            {"Success":true,"Options":[{"Text","Value"}]}: the user's address
//   POST api/v1/settings/plugin/get-blocked-senders    {"Emails":[...],"Domains":[...]}: the user's blocked senders
//   POST api/v1/settings/plugin/set-blocked-senders    keeps the request's Emails and Domains as the blocked senders
//   POST api/v1/settings/plugin/get-trusted-senders, set-trusted-senders: the same for the trusted senders
// The users are given at start ("login:password[:address]" each); what is set is kept while the program runs.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web.Script.Serialization;

namespace SmarterMailServer
{
    public sealed class SmarterMailServer : IDisposable
    {
        private const string Api = "api/v1/settings/plugin/";
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, (string Password, string Address)> users;
        private readonly ConcurrentDictionary<string, Dictionary<string, object>> mailboxes = new ConcurrentDictionary<string, Dictionary<string, object>>();
        private readonly JavaScriptSerializer json = new JavaScriptSerializer();

        /// <summary>Starts on 127.0.0.1 at the port (0: a free one) with the users (login, password, address).</summary>
        public SmarterMailServer(IEnumerable<(string Login, string Password, string Address)> users, int port = 0)
        {
            this.users = users.ToDictionary(u => u.Login, u => (u.Password, u.Address), StringComparer.OrdinalIgnoreCase);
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
            string path = request.Url.AbsolutePath.Substring(Root.AbsolutePath.Length);
            if (request.HttpMethod != "POST" || !path.StartsWith(Api, StringComparison.Ordinal))
            {
                Answer(response, 404, null);
                return;
            }

            Dictionary<string, object> body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = json.Deserialize<Dictionary<string, object>>(reader.ReadToEnd()) ?? new Dictionary<string, object>();
            string login = body.TryGetValue("AuthUsername", out var u) ? u as string ?? string.Empty : string.Empty;
            if (!users.TryGetValue(login, out var user) || !Equals(body.TryGetValue("AuthPassword", out var p) ? p : null, user.Password))
            {
                Answer(response, 401, null);
                return;
            }

            var mailbox = mailboxes.GetOrAdd(login.ToLowerInvariant(), _ => new Dictionary<string, object>
            {
                ["AutoResponderSettings"] = new Dictionary<string, object> { ["Enabled"] = false, ["Subject"] = "", ["Body"] = "" },
                ["UserSignatures"] = new ArrayList(),
                ["blocked-senders"] = new Dictionary<string, object> { ["Emails"] = new ArrayList(), ["Domains"] = new ArrayList() },
                ["trusted-senders"] = new Dictionary<string, object> { ["Emails"] = new ArrayList(), ["Domains"] = new ArrayList() },
            });
            lock (mailbox)
            {
                string action = path.Substring(Api.Length);
                switch (action)
                {
                    case "get-auto-responder":
                        Answer(response, 200, new Dictionary<string, object> { ["AutoResponderSettings"] = mailbox["AutoResponderSettings"] });
                        break;
                    case "set-auto-responder":
                        if (!(body.TryGetValue("AutoResponderSettings", out var settings) && settings is Dictionary<string, object>))
                        {
                            Answer(response, 400, null);
                            return;
                        }
                        mailbox["AutoResponderSettings"] = settings;
                        Answer(response, 200, new Dictionary<string, object> { ["Success"] = true });
                        break;
                    case "get-signatures":
                        Answer(response, 200, new Dictionary<string, object> { ["UserSignatures"] = mailbox["UserSignatures"], ["DomainSignatures"] = new ArrayList() });
                        break;
                    case "set-signature":
                        if (!(body.TryGetValue("SignatureConfig", out var s) && s is Dictionary<string, object> signature))
                        {
                            Answer(response, 400, null);
                            return;
                        }
                        var signatures = (ArrayList)mailbox["UserSignatures"];
                        var id = signature.TryGetValue("Id", out var i) && i is int n ? n : 0;
                        var existing = signatures.OfType<Dictionary<string, object>>().FirstOrDefault(x => (int)x["Id"] == id);
                        if (existing != null)
                            signatures.Remove(existing);
                        else
                            signature["Id"] = signatures.OfType<Dictionary<string, object>>().Select(x => (int)x["Id"]).DefaultIfEmpty(0).Max() + 1;
                        signatures.Add(signature);
                        Answer(response, 200, new Dictionary<string, object> { ["Success"] = true });
                        break;
                    case "get-aliases":
                        Answer(response, 200, new Dictionary<string, object>
                        {
                            ["Success"] = true,
                            ["Options"] = new[] { new Dictionary<string, object> { ["Text"] = user.Address, ["Value"] = user.Address } }
                        });
                        break;
                    case "get-blocked-senders":
                    case "get-trusted-senders":
                        Answer(response, 200, mailbox[action.Substring(4)]);
                        break;
                    case "set-blocked-senders":
                    case "set-trusted-senders":
                        mailbox[action.Substring(4)] = new Dictionary<string, object>
                        {
                            ["Emails"] = body.TryGetValue("Emails", out var e) && e is ArrayList emails ? emails : new ArrayList(),
                            ["Domains"] = body.TryGetValue("Domains", out var d) && d is ArrayList domains ? domains : new ArrayList()
                        };
                        Answer(response, 200, new Dictionary<string, object> { ["Success"] = true });
                        break;
                    default:
                        Answer(response, 404, null);
                        break;
                }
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
            listener.Close();
        }

        /// <summary>SmarterMailServer.exe [port] ["login:password[:address]" ...]: serves until it is ended.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 8795;
            var users = args.Skip(1).Select(a => a.Split(new[] { ':' }, 3)).Select(a => (a[0], a.Length > 1 ? a[1] : string.Empty, a.Length > 2 ? a[2] : a[0]));
            using (var server = new SmarterMailServer(users, port))
            {
                Console.WriteLine(server.Root);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
