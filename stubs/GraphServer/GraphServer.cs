// A small replacement of the Microsoft Graph service, which cannot be had here, with only the mailbox paths the
// program's Graph account calls (after the version segment, for "me" or "users/{the signed-in user}"):
//   the user record; mailFolders (well-known names inbox, drafts, sentitems, deleteditems, junkemail, archive,
//   msgfolderroot), their childFolders, messages and messageRules; messages (JSON, or base64 MIME as text/plain), their
//   attachments, move, copy, send and $value; sendMail (JSON or base64 MIME); calendarGroups, calendars and their
//   events; todo/lists and their tasks; contactFolders and contacts; the personal distributionLists with their
//   addMembers and deleteMembers; on every collection GET (with $count=true and a
//   simple "$filter=name eq 'value'"), POST, delta (every item, or the changes since the link's $deltatoken) and
//   $count; on every item GET, PATCH (If-Match checks the change key), DELETE; and $batch of these.
// Each bearer token is the sign-in stand-in's unsigned token naming its user (preferred_username); each user has one
// mailbox, kept in memory while the server runs and made at the first request with the folders a new mailbox has
// (whose ids are the same at each start, so a client keeps its folders when the server is started again).
// A sent message goes to the sender's Sent Items and to the Inbox of each recipient who has a mailbox here (the
// users given at start, and everyone who signed in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;
using MimeKit;

namespace GraphServer
{
    /// <summary>
    /// Runs an in-memory imitation of the Graph mailbox API on an HttpListener. Each request is
    /// read whole and its bearer token is mapped to a user. The request then goes either to the
    /// batch handler, which feeds every step back through the same router, or straight to the path
    /// walker. The walker resolves collections, items and actions against that user's mailbox while
    /// holding one lock. Every answer is built as a Reply and written as raw bytes, plain text or
    /// JSON.
    /// </summary>
    public sealed class GraphServer : IDisposable
    {
        private sealed class Mailbox
        {
            public string Address, Name;
            public readonly List<Dictionary<string, object>> Objects = new List<Dictionary<string, object>>();
            public readonly List<(string Kind, string Container, string Id, long Seq)> Removed = new List<(string, string, string, long)>();
            public readonly Dictionary<string, byte[]> Mime = new Dictionary<string, byte[]>();
            public readonly Dictionary<string, object> MailboxSettings = new Dictionary<string, object> { ["timeZone"] = "UTC" };
        }

        private sealed class Reply
        {
            public int Status;
            public object Json;
            public string Text;
            public byte[] Bytes;
        }

        // A collection's name after an item, or at the mailbox, and the kind of item it holds.
        private static readonly Dictionary<string, string> collections = new Dictionary<string, string>
        {
            ["mailFolders"] = "mailFolder", ["messages"] = "message", ["messageRules"] = "messageRule", ["calendarGroups"] = "calendarGroup",
            ["calendars"] = "calendar", ["events"] = "event", ["lists"] = "todoTaskList", ["tasks"] = "todoTask", ["contactFolders"] = "contactFolder",
            ["contacts"] = "contact", ["attachments"] = "attachment", ["calendarPermissions"] = "calendarPermission",
            ["distributionLists"] = "distributionList",
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Mailbox> mailboxes = new Dictionary<string, Mailbox>(StringComparer.OrdinalIgnoreCase);
        private readonly JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        private readonly object sync = new object();
        private long seq;

        /// <summary>Starts on 127.0.0.1 at the port (0: a free one) with mailboxes for the users given.</summary>
        public GraphServer(IEnumerable<(string Name, string Email)> users, int port = 0)
        {
            foreach (var user in users)
                GetMailbox(user.Email, user.Name);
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

        /// <summary>The address the program's setting names: the root with the version segment.</summary>
        public Uri ServiceUri => new Uri(Root, "v1.0");

        /// <summary>Writes each request's method, path and answer status when set.</summary>
        public TextWriter Log { get; set; }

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
                var request = context.Request;
                byte[] body;
                using (var buffer = new MemoryStream())
                {
                    request.InputStream.CopyTo(buffer);
                    body = buffer.ToArray();
                }
                string path = request.Url.AbsolutePath.Substring(Root.AbsolutePath.Length);
                Reply reply;
                string user = UserOf(request.Headers["Authorization"]);
                if (user == null)
                    reply = Error(401, "InvalidAuthenticationToken", "Access token is empty or invalid.");
                else if (request.HttpMethod == "POST" && path.TrimEnd('/').EndsWith("$batch", StringComparison.Ordinal))
                    reply = Batch(user, body);
                else
                    reply = Handle(user, request.HttpMethod, path, request.Url.Query, request.ContentType, request.Headers["If-Match"], body);
                Log?.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} -> {reply.Status}");
                Write(context.Response, reply);
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException)
            {
            }
        }

        private void Write(HttpListenerResponse response, Reply reply)
        {
            response.StatusCode = reply.Status;
            byte[] bytes = reply.Bytes ?? (reply.Text != null ? Encoding.UTF8.GetBytes(reply.Text) : reply.Json != null ? Encoding.UTF8.GetBytes(json.Serialize(reply.Json)) : null);
            if (bytes != null)
            {
                response.ContentType = reply.Bytes != null ? "message/rfc822" : reply.Text != null ? "text/plain" : "application/json";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }

        /// <summary>The user a bearer token names: the sign-in stand-in's tokens are unsigned JWTs with preferred_username.</summary>
        private string UserOf(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return null;
            string[] parts = authorization.Substring(7).Trim().Split('.');
            if (parts.Length < 2)
                return null;
            try
            {
                string payload = parts[1].Replace('-', '+').Replace('_', '/');
                payload += new string('=', (4 - payload.Length % 4) % 4);
                // The payload is decoded without checking the token's signature, audience or
                // expiry, so any well-formed token naming a user is accepted; Graph rejects a
                // token it cannot validate with a 401.
                var claims = json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
                return claims != null && claims.TryGetValue("preferred_username", out var name) ? name as string : null;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException)
            {
                return null;
            }
        }

        private Reply Batch(string user, byte[] body)
        {
            // The steps run one after another in the order given, dependsOn is ignored and the
            // number of steps is not capped; Graph refuses a batch of more than 20 requests and
            // may run steps that have no dependsOn in any order.
            var requests = (json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body))?["requests"] as ArrayList)?.OfType<Dictionary<string, object>>() ?? Enumerable.Empty<Dictionary<string, object>>();
            var responses = new List<object>();
            foreach (var step in requests)
            {
                string url = (string)step["url"];
                int query = url.IndexOf('?');
                var headers = step.TryGetValue("headers", out var h) ? h as Dictionary<string, object> : null;
                string header(string name) => headers?.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value as string;
                byte[] stepBody = !step.TryGetValue("body", out var b) || b == null ? new byte[0] : b is string s ? Convert.FromBase64String(s) : Encoding.UTF8.GetBytes(json.Serialize(b));
                var reply = Handle(user, (string)step["method"], (query < 0 ? url : url.Substring(0, query)).TrimStart('/'), query < 0 ? string.Empty : url.Substring(query),
                    header("Content-Type") ?? (stepBody.Length > 0 ? "application/json" : null), header("If-Match"), stepBody);
                Log?.WriteLine($"  {step["method"]} {url} -> {reply.Status}");
                var answer = new Dictionary<string, object> { ["id"] = step["id"], ["status"] = reply.Status };
                if (reply.Json != null)
                {
                    answer["headers"] = new Dictionary<string, object> { ["Content-Type"] = "application/json" };
                    answer["body"] = reply.Json;
                }
                else if (reply.Text != null || reply.Bytes != null)
                {
                    answer["headers"] = new Dictionary<string, object> { ["Content-Type"] = reply.Bytes != null ? "message/rfc822" : "text/plain" };
                    answer["body"] = Convert.ToBase64String(reply.Bytes ?? Encoding.UTF8.GetBytes(reply.Text));
                }
                responses.Add(answer);
            }
            return new Reply { Status = 200, Json = new Dictionary<string, object> { ["responses"] = responses } };
        }

        /// <summary>
        /// The error body holds only code and message; Graph's errors also carry an innerError with
        /// the request id and date.
        /// </summary>
        private static Reply Error(int status, string code, string message) =>
            new Reply { Status = status, Json = new Dictionary<string, object> { ["error"] = new Dictionary<string, object> { ["code"] = code, ["message"] = message } } };

        private static Reply NotFound() => Error(404, "ErrorItemNotFound", "The specified object was not found in the store.");

        private Reply Handle(string user, string method, string path, string query, string contentType, string ifMatch, byte[] body)
        {
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToList();
            string version = segments.Count > 0 && (segments[0] == "v1.0" || segments[0] == "beta") ? segments[0] : "v1.0";
            if (segments.Count > 0 && segments[0] == version)
                segments.RemoveAt(0);
            string mailboxPath;
            if (segments.Count > 0 && segments[0] == "me")
            {
                mailboxPath = "me";
                segments.RemoveAt(0);
            }
            else if (segments.Count > 1 && segments[0] == "users")
            {
                // Any path naming a user other than the token's user gets 403 here, whereas Graph
                // serves another user's mailbox when the token holds the permissions for it.
                if (!string.Equals(segments[1], user, StringComparison.OrdinalIgnoreCase))
                    return Error(403, "ErrorAccessDenied", "Access is denied. Check credentials and try again.");
                mailboxPath = "users/" + segments[1];
                segments.RemoveRange(0, 2);
            }
            else
            {
                return Error(404, "Request_ResourceNotFound", "Resource not found.");
            }

            var parameters = HttpUtility.ParseQueryString(query ?? string.Empty);
            lock (sync)
            {
                var mailbox = GetMailbox(user, null);
                if (segments.Count == 0 || segments.Count == 1 && segments[0] == "mailboxSettings")
                    return UserRecord(mailbox, method, segments.Count == 1, body);
                if (segments.Count == 1 && segments[0] == "sendMail" && method == "POST")
                {
                    var message = ReadMessage(mailbox, contentType, body, true);
                    if (message == null)
                        return Error(400, "ErrorInvalidRequest", "The message could not be read.");
                    Send(mailbox, message);
                    return new Reply { Status = 202 };
                }

                // Walk the path: a collection, an item of it, a collection under that item...
                string kind = null, container = null;
                bool nested = false;
                Dictionary<string, object> item = null;
                for (int i = 0; i < segments.Count; i++)
                {
                    string segment = segments[i];
                    bool last = i == segments.Count - 1;
                    if (kind == null)
                    {
                        if (segment == "todo" && !last && segments[i + 1] == "lists")
                            continue;
                        if (!collections.TryGetValue(segment, out kind))
                            return Error(404, "Request_ResourceNotFound", "Resource not found.");
                        nested = item != null;
                        container = nested ? (string)item["id"] :
                            kind == "mailFolder" ? Find(mailbox, "mailFolder", "msgfolderroot")["id"] as string :
                            kind == "calendarGroup" || kind == "todoTaskList" || kind == "contactFolder" || kind == "distributionList" ? string.Empty : null;
                        item = null;
                        if (last)
                            return Collection(mailbox, method, kind, container, parameters, contentType, body);
                    }
                    else if (item == null)
                    {
                        if ((segment == "delta" || segment == "delta()") && last && method == "GET")
                            return Delta(mailbox, version, mailboxPath, path, kind, container, parameters);
                        if (segment == "$count" && last && method == "GET")
                            return new Reply { Status = 200, Text = Items(mailbox, kind, container, parameters).Count().ToString() };
                        item = Find(mailbox, kind, segment);
                        if (item == null || nested && container != (string)item["_in"])
                            return NotFound();
                        if (last)
                            return Item(mailbox, method, item, parameters, ifMatch, body);
                    }
                    else
                    {
                        if (last && method == "POST" && (segment == "move" || segment == "copy"))
                            return MoveOrCopy(mailbox, item, segment == "copy", body);
                        if (last && method == "POST" && segment == "send" && (string)item["_kind"] == "message")
                        {
                            Send(mailbox, item);
                            return new Reply { Status = 202 };
                        }
                        if (last && method == "POST" && (segment == "addMembers" || segment == "deleteMembers") && (string)item["_kind"] == "distributionList")
                            return ChangeMembers(mailbox, item, segment == "addMembers", body);
                        if (last && method == "GET" && segment == "$value" && (string)item["_kind"] == "message")
                            return mailbox.Mime.TryGetValue((string)item["id"], out var mime) ? new Reply { Status = 200, Bytes = mime } : NotFound();
                        kind = null;
                        i--;
                    }
                }
                return NotFound();
            }
        }

        private Mailbox GetMailbox(string address, string name)
        {
            if (mailboxes.TryGetValue(address, out var mailbox))
                return mailbox;
            mailbox = mailboxes[address] = new Mailbox { Address = address, Name = name ?? address.Split('@')[0] };
            string root = Add(mailbox, "mailFolder", string.Empty, new Dictionary<string, object> { ["displayName"] = "Top of Information Store", ["wellKnownName"] = "msgfolderroot" }, "msgfolderroot");
            foreach (var folder in new[] { ("inbox", "Inbox"), ("drafts", "Drafts"), ("sentitems", "Sent Items"), ("deleteditems", "Deleted Items"), ("junkemail", "Junk Email"), ("archive", "Archive") })
                Add(mailbox, "mailFolder", root, new Dictionary<string, object> { ["displayName"] = folder.Item2, ["wellKnownName"] = folder.Item1 }, folder.Item1);
            string group = Add(mailbox, "calendarGroup", string.Empty, new Dictionary<string, object> { ["name"] = "My Calendars" }, "calendars");
            Add(mailbox, "calendar", group, new Dictionary<string, object>
            {
                ["name"] = "Calendar", ["isDefaultCalendar"] = true, ["canEdit"] = true, ["canShare"] = true, ["canViewPrivateItems"] = true,
                ["owner"] = new Dictionary<string, object> { ["name"] = mailbox.Name, ["address"] = address },
            }, "calendar");
            Add(mailbox, "todoTaskList", string.Empty, new Dictionary<string, object> { ["displayName"] = "Tasks", ["wellknownListName"] = "defaultList", ["isOwner"] = true }, "tasks");
            Add(mailbox, "contactFolder", string.Empty, new Dictionary<string, object> { ["displayName"] = "Contacts", ["wellKnownName"] = "contacts" }, "contacts");
            return mailbox;
        }

        private Reply UserRecord(Mailbox mailbox, string method, bool settings, byte[] body)
        {
            if (settings && method == "PATCH")
            {
                foreach (var pair in json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body)) ?? new Dictionary<string, object>())
                    mailbox.MailboxSettings[pair.Key] = pair.Value;
                return new Reply { Status = 200, Json = mailbox.MailboxSettings };
            }
            if (method != "GET")
                return Error(405, "ErrorInvalidRequest", "The method is not allowed.");
            if (settings)
                return new Reply { Status = 200, Json = mailbox.MailboxSettings };
            return new Reply
            {
                Status = 200,
                Json = new Dictionary<string, object>
                {
                    ["id"] = mailbox.Address, ["displayName"] = mailbox.Name, ["mail"] = mailbox.Address, ["userPrincipalName"] = mailbox.Address,
                    ["proxyAddresses"] = new[] { "SMTP:" + mailbox.Address }, ["mailboxSettings"] = mailbox.MailboxSettings,
                },
            };
        }

        /// <summary>Stores a new item in the container (its parent folder, group, calendar, list...) with a new id and change key.</summary>
        private string Add(Mailbox mailbox, string kind, string container, Dictionary<string, object> values, string name = null)
        {
            values["id"] = name == null ? Guid.NewGuid().ToString("N") : Stable(mailbox.Address + "/" + kind + "/" + name);
            values["_kind"] = kind;
            values["createdDateTime"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            mailbox.Objects.Add(values);
            Place(values, container);
            return (string)values["id"];
        }

        /// <summary>The id of a folder every new mailbox has: the same each time the server starts, so a client keeps its folders.</summary>
        private static string Stable(string name)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(name.ToLowerInvariant())).Select(b => b.ToString("x2")));
        }

        /// <summary>Puts the item into the container and marks it changed.</summary>
        private void Place(Dictionary<string, object> item, string container)
        {
            string kind = (string)item["_kind"];
            if (item.TryGetValue("_in", out var old) && (string)old != container)
                Forget(mailboxes.Values.First(m => m.Objects.Contains(item)), item, false);
            item["_in"] = container;
            if (kind == "mailFolder" || kind == "message" || kind == "contact" || kind == "contactFolder" && container.Length > 0)
                item["parentFolderId"] = container;
            else if (kind == "calendar")
                item["calendarGroupId"] = container;
            Touch(item);
        }

        private void Touch(Dictionary<string, object> item)
        {
            item["_seq"] = ++seq;
            item["changeKey"] = seq.ToString();
            item["lastModifiedDateTime"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
        }

        /// <summary>Notes that the item left its container (for delta); removes it (and what it holds) when it is deleted.</summary>
        private void Forget(Mailbox mailbox, Dictionary<string, object> item, bool delete)
        {
            mailbox.Removed.Add(((string)item["_kind"], (string)item["_in"], (string)item["id"], ++seq));
            if (!delete)
                return;
            mailbox.Objects.Remove(item);
            mailbox.Mime.Remove((string)item["id"]);
            foreach (var child in mailbox.Objects.Where(o => (string)o["_in"] == (string)item["id"]).ToList())
                Forget(mailbox, child, true);
        }

        private Dictionary<string, object> Find(Mailbox mailbox, string kind, string id) =>
            mailbox.Objects.FirstOrDefault(o => (string)o["_kind"] == kind && (string)o["id"] == id) ??
            (kind == "mailFolder" || kind == "contactFolder" ? mailbox.Objects.FirstOrDefault(o => (string)o["_kind"] == kind && string.Equals(o.TryGetValue("wellKnownName", out var n) ? n as string : null, id, StringComparison.OrdinalIgnoreCase)) : null);

        private IEnumerable<Dictionary<string, object>> Items(Mailbox mailbox, string kind, string container, System.Collections.Specialized.NameValueCollection parameters)
        {
            // Only one eq comparison is understood; any other $filter expression is silently
            // ignored and every item is returned, unlike Graph, which evaluates full OData filters
            // with and, or, ne, startswith and the like.
            var items = mailbox.Objects.Where(o => (string)o["_kind"] == kind && (container == null || (string)o["_in"] == container));
            // A filter of one comparison: name eq 'value' (or a number, true, false).
            var filter = Regex.Match(parameters["$filter"] ?? string.Empty, @"^\s*(\w+)\s+eq\s+(?:'((?:[^']|'')*)'|(\S+))\s*$");
            if (filter.Success)
            {
                string value = filter.Groups[2].Success ? filter.Groups[2].Value.Replace("''", "'") : filter.Groups[3].Value;
                items = items.Where(o => o.TryGetValue(filter.Groups[1].Value, out var v) && v != null && string.Equals(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase));
            }
            return items;
        }

        /// <summary>What a client sees of an item: no bookkeeping, a mail folder's counts, attachments when expanded.</summary>
        private Dictionary<string, object> Show(Mailbox mailbox, Dictionary<string, object> item, System.Collections.Specialized.NameValueCollection parameters)
        {
            var shown = item.Where(p => !p.Key.StartsWith("_", StringComparison.Ordinal)).ToDictionary(p => p.Key, p => p.Value);
            string id = (string)item["id"];
            if ((string)item["_kind"] == "mailFolder")
            {
                shown["childFolderCount"] = mailbox.Objects.Count(o => (string)o["_kind"] == "mailFolder" && (string)o["_in"] == id);
                var messages = mailbox.Objects.Where(o => (string)o["_kind"] == "message" && (string)o["_in"] == id).ToList();
                shown["totalItemCount"] = messages.Count;
                shown["unreadItemCount"] = messages.Count(m => !(m.TryGetValue("isRead", out var r) && r is bool read && read));
            }
            if ((string)item["_kind"] == "message" || (string)item["_kind"] == "event" || (string)item["_kind"] == "todoTask")
            {
                var attachments = mailbox.Objects.Where(o => (string)o["_kind"] == "attachment" && (string)o["_in"] == id).ToList();
                if ((string)item["_kind"] == "message")
                    shown["hasAttachments"] = attachments.Count > 0;
                if ((parameters["$expand"] ?? string.Empty).IndexOf("attachments", StringComparison.Ordinal) >= 0)
                    shown["attachments"] = attachments.Select(a => Show(mailbox, a, parameters)).ToList();
            }
            if (item.ContainsKey("changeKey"))
                shown["@odata.etag"] = "W/\"" + item["changeKey"] + "\"";
            return shown;
        }

        private Reply Collection(Mailbox mailbox, string method, string kind, string container, System.Collections.Specialized.NameValueCollection parameters, string contentType, byte[] body)
        {
            if (method == "GET")
            {
                // Every matching item is returned in one page and $top, $skip, $select and
                // $orderby are ignored, with no @odata.nextLink; Graph pages results (ten messages
                // by default) and honours those options.
                var items = Items(mailbox, kind, container, parameters).Select(o => Show(mailbox, o, parameters)).ToList();
                var page = new Dictionary<string, object> { ["value"] = items };
                if (string.Equals(parameters["$count"], "true", StringComparison.OrdinalIgnoreCase))
                    page["@odata.count"] = items.Count;
                return new Reply { Status = 200, Json = page };
            }
            if (method != "POST")
                return Error(405, "ErrorInvalidRequest", "The method is not allowed.");

            Dictionary<string, object> values;
            if (kind == "message")
            {
                values = ReadMessage(mailbox, contentType, body, false);
                if (values == null)
                    return Error(400, "ErrorInvalidRequest", "The message could not be read.");
            }
            else
            {
                values = json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body)) ?? new Dictionary<string, object>();
                foreach (var key in values.Keys.Where(k => k.StartsWith("_", StringComparison.Ordinal) || k == "id").ToList())
                    values.Remove(key);
            }
            // A new item without a container goes where Graph puts it: messages in Drafts, calendars in the first
            // group, events in the default calendar, contacts in the Contacts folder.
            container = container ?? (string)(kind == "message" ? Find(mailbox, "mailFolder", "drafts")["id"] :
                kind == "calendar" ? mailbox.Objects.First(o => (string)o["_kind"] == "calendarGroup")["id"] :
                kind == "event" ? mailbox.Objects.First(o => (string)o["_kind"] == "calendar" && o["isDefaultCalendar"] is true)["id"] :
                kind == "contact" ? Find(mailbox, "contactFolder", "contacts")["id"] : string.Empty);
            var attachments = values.TryGetValue("attachments", out var a) ? (a as ArrayList)?.OfType<Dictionary<string, object>>().ToList() : null;
            values.Remove("attachments");
            if (kind == "distributionList")
                values["members"] = new ArrayList();
            string id = Add(mailbox, kind, container, values);
            if (kind == "message" && values.TryGetValue("_mime", out var mime))
            {
                mailbox.Mime[id] = (byte[])mime;
                values.Remove("_mime");
            }
            foreach (var attachment in attachments ?? new List<Dictionary<string, object>>())
            {
                attachment.Remove("id");
                Add(mailbox, "attachment", id, attachment);
            }
            return new Reply { Status = 201, Json = Show(mailbox, values, parameters) };
        }

        private Reply Item(Mailbox mailbox, string method, Dictionary<string, object> item, System.Collections.Specialized.NameValueCollection parameters, string ifMatch, byte[] body)
        {
            switch (method)
            {
                case "GET":
                    return new Reply { Status = 200, Json = Show(mailbox, item, parameters) };
                case "PATCH":
                    if (!string.IsNullOrEmpty(ifMatch) && ifMatch.Trim() != (string)item["changeKey"] && ifMatch.Trim() != "W/\"" + item["changeKey"] + "\"" && ifMatch.Trim() != "*")
                        return Error(412, "ErrorIrresolvableConflict", "The change key passed in the request does not match the current change key for the item.");
                    foreach (var pair in json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body)) ?? new Dictionary<string, object>())
                    {
                        if (pair.Key.StartsWith("_", StringComparison.Ordinal) || pair.Key == "id")
                            continue;
                        if (pair.Key == "singleValueExtendedProperties" && pair.Value is ArrayList changed && item.TryGetValue(pair.Key, out var had) && had is ArrayList properties)
                        {
                            // Extended properties are set one by one, by their id.
                            foreach (Dictionary<string, object> property in changed)
                            {
                                properties.Cast<Dictionary<string, object>>().Where(p => string.Equals(p["id"] as string, property["id"] as string, StringComparison.OrdinalIgnoreCase)).ToList().ForEach(p => properties.Remove(p));
                                properties.Add(property);
                            }
                        }
                        else
                        {
                            item[pair.Key] = pair.Value;
                        }
                    }
                    Touch(item);
                    return new Reply { Status = 200, Json = Show(mailbox, item, parameters) };
                case "DELETE":
                    Forget(mailbox, item, true);
                    return new Reply { Status = 204 };
                default:
                    return Error(405, "ErrorInvalidRequest", "The method is not allowed.");
            }
        }

        /// <summary>The items of the container, or only the changes (with removals) since the link's $deltatoken, and the next link.</summary>
        private Reply Delta(Mailbox mailbox, string version, string mailboxPath, string path, string kind, string container, System.Collections.Specialized.NameValueCollection parameters)
        {
            long since = long.TryParse(parameters["$deltatoken"], out var token) ? token : -1;
            var changes = Items(mailbox, kind, container, parameters).Where(o => (long)o["_seq"] > since).Select(o => Show(mailbox, o, parameters)).ToList();
            if (since >= 0)
            {
                changes.AddRange(mailbox.Removed.Where(r => r.Kind == kind && r.Container == container && r.Seq > since && !changes.Any(c => (string)c["id"] == r.Id))
                    .Select(r => new Dictionary<string, object> { ["id"] = r.Id, ["@removed"] = new Dictionary<string, object> { ["reason"] = "deleted" } }));
            }
            // The whole change set comes back at once with the deltaLink; Graph may split a delta
            // round into several pages linked by @odata.nextLink before giving the deltaLink.
            string link = new Uri(Root, path.StartsWith(version + "/", StringComparison.Ordinal) ? path : version + "/" + path).AbsoluteUri + "?$deltatoken=" + seq;
            return new Reply { Status = 200, Json = new Dictionary<string, object> { ["value"] = changes, ["@odata.deltaLink"] = link } };
        }

        /// <summary>Adds or removes a personal distribution list's members (by their address, the member's key) and answers the list.</summary>
        private Reply ChangeMembers(Mailbox mailbox, Dictionary<string, object> list, bool add, byte[] body)
        {
            var changes = (json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body))?["members"] as ArrayList)?.OfType<Dictionary<string, object>>() ?? Enumerable.Empty<Dictionary<string, object>>();
            var members = list.TryGetValue("members", out var m) && m is ArrayList kept ? kept : (ArrayList)(list["members"] = new ArrayList());
            foreach (var change in changes)
            {
                string key = change.TryGetValue("key", out var k) ? k as string : null;
                foreach (var member in members.OfType<Dictionary<string, object>>().Where(e => string.Equals(e["id"] as string, key, StringComparison.OrdinalIgnoreCase)).ToList())
                    members.Remove(member);
                if (add && !string.IsNullOrEmpty(key))
                {
                    members.Add(new Dictionary<string, object>
                    {
                        ["id"] = key, ["displayName"] = change.TryGetValue("displayName", out var n) ? n : null,
                        ["memberId"] = change.TryGetValue("memberId", out var i) ? i : null, ["type"] = change.TryGetValue("type", out var t) ? t : "user",
                    });
                }
            }
            Touch(list);
            return new Reply { Status = 200, Json = Show(mailbox, list, new System.Collections.Specialized.NameValueCollection()) };
        }

        private Reply MoveOrCopy(Mailbox mailbox, Dictionary<string, object> item, bool copy, byte[] body)
        {
            var destinationId = json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body))?["destinationId"] as string;
            var destination = destinationId == null ? null : Find(mailbox, "mailFolder", destinationId);
            if (destination == null)
                return Error(400, "ErrorInvalidIdMalformed", "The destination folder is not known.");
            if (!copy)
            {
                // The moved message keeps its id here; Graph's move returns the message under a
                // new id unless immutable ids are asked for.
                Place(item, (string)destination["id"]);
                return new Reply { Status = 201, Json = Show(mailbox, item, new System.Collections.Specialized.NameValueCollection()) };
            }
            var twin = Duplicate(mailbox, item, (string)destination["id"]);
            return new Reply { Status = 201, Json = Show(mailbox, twin, new System.Collections.Specialized.NameValueCollection()) };
        }

        /// <summary>A copy of a message (with its attachments and MIME) in another folder of the mailbox.</summary>
        private Dictionary<string, object> Duplicate(Mailbox target, Dictionary<string, object> message, string folderId, Mailbox source = null)
        {
            source = source ?? target;
            var twin = message.Where(p => !p.Key.StartsWith("_", StringComparison.Ordinal)).ToDictionary(p => p.Key, p => p.Value);
            string id = Add(target, "message", folderId, twin);
            if (source.Mime.TryGetValue((string)message["id"], out var mime))
                target.Mime[id] = mime;
            foreach (var attachment in source.Objects.Where(o => (string)o["_kind"] == "attachment" && (string)o["_in"] == (string)message["id"]).ToList())
                Add(target, "attachment", id, attachment.Where(p => !p.Key.StartsWith("_", StringComparison.Ordinal)).ToDictionary(p => p.Key, p => p.Value));
            return twin;
        }

        /// <summary>
        /// Sends the message: it lands in Sent Items (read, no longer a draft) and a copy in the Inbox of each recipient
        /// with a mailbox here; a message not yet in the mailbox (sendMail) is stored first.
        /// </summary>
        private void Send(Mailbox mailbox, Dictionary<string, object> message)
        {
            string sent = (string)Find(mailbox, "mailFolder", "sentitems")["id"];
            string now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            message["isDraft"] = false;
            message["isRead"] = true;
            message["sentDateTime"] = message["receivedDateTime"] = now;
            if (!message.ContainsKey("from"))
                message["from"] = message["sender"] = new Dictionary<string, object> { ["emailAddress"] = new Dictionary<string, object> { ["name"] = mailbox.Name, ["address"] = mailbox.Address } };
            if (!message.ContainsKey("internetMessageId"))
                message["internetMessageId"] = "<" + Guid.NewGuid().ToString("N") + "@" + mailbox.Address.Split('@').Last() + ">";
            if (message.ContainsKey("_kind"))
            {
                Place(message, sent);
            }
            else
            {
                var mime = message.TryGetValue("_mime", out var m) ? (byte[])m : null;
                var attachments = message.TryGetValue("attachments", out var a) ? (a as ArrayList)?.OfType<Dictionary<string, object>>().ToList() : null;
                message.Remove("_mime");
                message.Remove("attachments");
                string id = Add(mailbox, "message", sent, message);
                if (mime != null)
                    mailbox.Mime[id] = mime;
                foreach (var attachment in attachments ?? new List<Dictionary<string, object>>())
                {
                    attachment.Remove("id");
                    Add(mailbox, "attachment", id, attachment);
                }
            }

            var recipients = new[] { "toRecipients", "ccRecipients", "bccRecipients" }
                .SelectMany(field => message.TryGetValue(field, out var list) && list is IEnumerable items ? items.OfType<Dictionary<string, object>>() : Enumerable.Empty<Dictionary<string, object>>())
                .Select(r => (r.TryGetValue("emailAddress", out var e) ? e as Dictionary<string, object> : null)?["address"] as string)
                .Where(address => address != null).Distinct(StringComparer.OrdinalIgnoreCase);
            foreach (var address in recipients)
            {
                if (!mailboxes.TryGetValue(address, out var recipient))
                    continue;
                var copy = Duplicate(recipient, message, (string)Find(recipient, "mailFolder", "inbox")["id"], mailbox);
                copy["isRead"] = false;
                copy.Remove("bccRecipients");
            }
        }

        /// <summary>A message from a JSON body ({"message": ...} for sendMail) or from base64 MIME sent as text/plain.</summary>
        private Dictionary<string, object> ReadMessage(Mailbox mailbox, string contentType, byte[] body, bool sendMail)
        {
            if (contentType != null && contentType.StartsWith("text/plain", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    byte[] mime = Convert.FromBase64String(Encoding.ASCII.GetString(body).Trim());
                    var message = FromMime(mime);
                    message["_mime"] = mime;
                    return message;
                }
                catch (Exception e) when (e is FormatException || e is ParseException)
                {
                    return null;
                }
            }
            var values = json.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body)) ?? new Dictionary<string, object>();
            if (sendMail)
                values = values.TryGetValue("message", out var m) ? m as Dictionary<string, object> : null;
            if (values == null)
                return null;
            foreach (var key in values.Keys.Where(k => k.StartsWith("_", StringComparison.Ordinal) || k == "id").ToList())
                values.Remove(key);
            if (!values.ContainsKey("isDraft"))
                values["isDraft"] = !sendMail;
            if (!values.ContainsKey("isRead"))
                values["isRead"] = true;
            return values;
        }

        /// <summary>The Graph form of a MIME message: addresses, subject, body, headers and file attachments.</summary>
        private static Dictionary<string, object> FromMime(byte[] mime)
        {
            MimeMessage message;
            using (var stream = new MemoryStream(mime))
                message = MimeMessage.Load(stream);
            object recipient(MailboxAddress a) => new Dictionary<string, object> { ["emailAddress"] = new Dictionary<string, object> { ["name"] = a.Name ?? string.Empty, ["address"] = a.Address } };
            List<object> recipients(InternetAddressList list) => list.Mailboxes.Select(recipient).ToList();
            string text = message.TextBody ?? string.Empty;
            var values = new Dictionary<string, object>
            {
                ["subject"] = message.Subject ?? string.Empty,
                ["toRecipients"] = recipients(message.To),
                ["ccRecipients"] = recipients(message.Cc),
                ["bccRecipients"] = recipients(message.Bcc),
                ["replyTo"] = recipients(message.ReplyTo),
                ["body"] = message.HtmlBody != null
                    ? new Dictionary<string, object> { ["contentType"] = "html", ["content"] = message.HtmlBody }
                    : new Dictionary<string, object> { ["contentType"] = "text", ["content"] = text },
                ["bodyPreview"] = text.Length > 255 ? text.Substring(0, 255) : text,
                ["internetMessageHeaders"] = message.Headers.Select(h => (object)new Dictionary<string, object> { ["name"] = h.Field, ["value"] = h.Value }).ToList(),
                ["importance"] = message.Importance == MessageImportance.High ? "high" : message.Importance == MessageImportance.Low ? "low" : "normal",
                ["categories"] = new List<object>(),
                ["flag"] = new Dictionary<string, object> { ["flagStatus"] = "notFlagged" },
                ["isDraft"] = true,
                ["isRead"] = true,
                ["receivedDateTime"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                ["sentDateTime"] = message.Date.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                ["conversationId"] = (message.References.FirstOrDefault() ?? message.MessageId ?? Guid.NewGuid().ToString("N")).GetHashCode().ToString("x8"),
            };
            if (message.From.Mailboxes.FirstOrDefault() is MailboxAddress from)
                values["from"] = values["sender"] = recipient(from);
            if (!string.IsNullOrEmpty(message.MessageId))
                values["internetMessageId"] = "<" + message.MessageId + ">";
            values["attachments"] = new ArrayList(message.Attachments.OfType<MimePart>().Select(part =>
            {
                using var content = new MemoryStream();
                part.Content.DecodeTo(content);
                return new Dictionary<string, object>
                {
                    ["@odata.type"] = "#microsoft.graph.fileAttachment", ["name"] = part.FileName ?? "attachment", ["contentType"] = part.ContentType.MimeType,
                    ["size"] = (int)content.Length, ["isInline"] = false, ["contentId"] = part.ContentId, ["contentBytes"] = Convert.ToBase64String(content.ToArray()),
                };
            }).ToList());
            return values;
        }

        public void Dispose() => listener.Close();

        /// <summary>GraphServer.exe [port] ["Name &lt;address&gt;" ...]: serves until it is ended, writing each request.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 8794;
            var users = args.Skip(1).Select(a =>
            {
                int open = a.IndexOf('<');
                return open < 0 ? (a, a) : (a.Substring(0, open).Trim(), a.Substring(open + 1).TrimEnd('>', ' '));
            });
            using (var server = new GraphServer(users, port) { Log = Console.Out })
            {
                Console.WriteLine(server.ServiceUri);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
