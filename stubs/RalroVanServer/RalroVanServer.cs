// A small replacement of the RalroVan groupware server, which cannot be had here, with only what the program's RalroVan
// account calls (relative to the account's ServerUrl, as a bearer token's user):
//   GET    emails/messages/autocomplete?include-gal=true&search=TEXT  the user's own suggestions (forgettable), and
//          with include-gal the directory's entries, whose name or address holds the text
//   DELETE emails/messages/forget-auto-suggest/ADDRESS               forgets one of the user's own suggestions
//   POST   calendars/request-access {"owner_emails":[...]}          asks the owners (directory users) for access to their
//          calendars; each owner becomes one of the user's suggestions
//   GET    events                                                    the server-sent events feed (ServerSentEventsUrl):
//          a CONNECTION event, then the stream stays open; each change of the user's appointments is sent on it
//   GET    profile                                                   the user's address (client_id) and name
//   GET    folders                                                   the user's folder tree: the calendars (sub_calendars)
//   POST   calendars/update {"calendar_id","calendar_name"}          renames a calendar
//   GET    calendars/appointment/diff?folder_id=ID                   the calendar's appointments, each as an ADD change
//   POST   calendars/appointment/bulk/details {"data":[{"id"}]}      the details of the appointments named ("item-invitation")
//   POST   calendars/appointment  (form)                             a new appointment from the form's fields, its
//          invitation id, revision and sequence answered; POST calendars/appointment/ID changes one
//   POST   calendars/appointment/delete {"invite_id"}                removes an appointment
//   GET    emails/rules                                              the user's server rules ({"name","active"}), in order
//   PUT    emails/rules/NAME {"name","active"}                       saves the rule found by NAME (201: a new one, last)
//   DELETE emails/rules/NAME                                         removes a rule
//   POST   emails/rules/sort {"names":[...]}                         puts the rules in the order named
// The directory is the users given at start ("Name <address> [token]" each); a bearer token is a user's session, named
// by the user's address, its local part or the token given for the user (another token is refused). Each user starts with one calendar, "Calendar", and no rules;
// what is saved is kept while the server runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace RalroVanServer
{
    public sealed class RalroVanServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly (string Name, string Email)[] directory;
        private readonly Dictionary<string, string> sessions;
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> suggestions = new ConcurrentDictionary<string, ConcurrentDictionary<string, string>>();
        private readonly ConcurrentDictionary<string, ConcurrentBag<HttpListenerResponse>> streams = new ConcurrentDictionary<string, ConcurrentBag<HttpListenerResponse>>(StringComparer.OrdinalIgnoreCase);
        private readonly JavaScriptSerializer json = new JavaScriptSerializer();
        private readonly object dataLock = new object();
        private readonly Dictionary<string, List<CalendarData>> calendars = new Dictionary<string, List<CalendarData>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, List<Dictionary<string, object>>> rules = new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);
        private int lastId;

        private sealed class CalendarData
        {
            public int Id;
            public string Name;
            public readonly Dictionary<int, Appointment> Appointments = new Dictionary<int, Appointment>();
        }

        private sealed class Appointment
        {
            public int ItemId, InvitationId, Revision, Sequence;
            public long Created;
            public Dictionary<string, string> Fields;
            public string InviteId => ItemId + "-" + InvitationId;
        }

        /// <summary>Starts on 127.0.0.1 at the port (0: a free one) with the directory's users and further session tokens (token, address).</summary>
        public RalroVanServer(IEnumerable<(string Name, string Email)> directory, int port = 0, IEnumerable<(string Token, string Email)> sessions = null)
        {
            this.directory = directory.ToArray();
            this.sessions = (sessions ?? Enumerable.Empty<(string, string)>()).ToDictionary(t => t.Item1, t => t.Item2);
            foreach (var user in this.directory)
                calendars[user.Email] = new List<CalendarData> { new CalendarData { Id = ++lastId, Name = "Calendar" } };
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

        /// <summary>Where each request and each saved or removed appointment is written (the program's console), or null.</summary>
        public TextWriter Log { get; set; }

        private static string Field(Dictionary<string, string> fields, string name) => fields.TryGetValue(name, out string value) ? value : string.Empty;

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
            sessions.TryGetValue(token, out string sessionEmail);
            var user = directory.FirstOrDefault(d => token.Length > 0 && (string.Equals(d.Email, token, StringComparison.OrdinalIgnoreCase) || d.Email.StartsWith(token + "@", StringComparison.OrdinalIgnoreCase) || string.Equals(d.Email, sessionEmail, StringComparison.OrdinalIgnoreCase)));
            string path = request.Url.AbsolutePath.Substring(Root.AbsolutePath.Length);
            Log?.WriteLine($"{request.HttpMethod} {path} ({user.Email ?? "refused"})");
            if (user.Email == null)
            {
                Answer(response, 401, null);
                return;
            }

            var own = suggestions.GetOrAdd(user.Email, _ => new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase));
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
                streams.GetOrAdd(user.Email, _ => new ConcurrentBag<HttpListenerResponse>()).Add(response);
            }
            else if (request.HttpMethod == "GET" && path == "profile")
            {
                Answer(response, 200, new Dictionary<string, object> { ["client_id"] = user.Email, ["name"] = user.Name, ["aliases"] = new string[0] });
            }
            else if (request.HttpMethod == "GET" && path == "folders")
            {
                lock (dataLock)
                {
                    var subCalendars = calendars[user.Email].Select(c => new Dictionary<string, object> { ["id"] = c.Id.ToString(), ["name"] = c.Name, ["sub_folders"] = new object[0], ["sub_calendars"] = new object[0] }).ToList();
                    Answer(response, 200, new Dictionary<string, object> { ["id"] = "0", ["name"] = user.Email, ["sub_folders"] = new object[0], ["sub_calendars"] = subCalendars });
                }
            }
            else if (request.HttpMethod == "POST" && path == "calendars/update")
            {
                var body = ReadJson(request);
                lock (dataLock)
                {
                    var calendar = calendars[user.Email].FirstOrDefault(c => c.Id.ToString() == body["calendar_id"] as string);
                    if (calendar != null)
                        calendar.Name = body["calendar_name"] as string ?? calendar.Name;
                    Answer(response, calendar == null ? 404 : 200, null);
                }
            }
            else if (request.HttpMethod == "GET" && path == "calendars/appointment/diff")
            {
                lock (dataLock)
                {
                    var calendar = calendars[user.Email].FirstOrDefault(c => c.Id.ToString() == request.QueryString["folder_id"]);
                    if (calendar == null)
                        Answer(response, 404, null);
                    else
                        Answer(response, 200, calendar.Appointments.Values.Select(a => new Dictionary<string, object> { ["itemId"] = a.ItemId, ["invitationId"] = a.InvitationId, ["eventType"] = "ADD", ["isRecurDeleted"] = false }).ToList());
                }
            }
            else if (request.HttpMethod == "POST" && path == "calendars/appointment/bulk/details")
            {
                var ids = ((ReadJson(request)["data"] as System.Collections.ArrayList) ?? new System.Collections.ArrayList()).OfType<Dictionary<string, object>>().Select(d => d["id"] as string).ToList();
                lock (dataLock)
                {
                    Answer(response, 200, calendars[user.Email].SelectMany(c => c.Appointments.Values.Select(a => (Calendar: c, Appointment: a)))
                        .Where(p => ids.Contains(p.Appointment.InviteId)).Select(p => Detail(p.Calendar, p.Appointment, user)).ToList());
                }
            }
            else if (request.HttpMethod == "POST" && path == "calendars/appointment/delete")
            {
                string inviteId = ReadJson(request)["invite_id"] as string;
                Appointment removed = null;
                CalendarData calendar;
                lock (dataLock)
                {
                    calendar = calendars[user.Email].FirstOrDefault(c => c.Appointments.Values.Any(a => a.InviteId == inviteId));
                    if (calendar != null)
                    {
                        removed = calendar.Appointments.Values.First(a => a.InviteId == inviteId);
                        calendar.Appointments.Remove(removed.ItemId);
                        Log?.WriteLine($"  appointment {removed.InviteId} removed from calendar {calendar.Id} ({calendar.Name})");
                    }
                }
                Answer(response, removed == null ? 404 : 200, null);
                if (removed != null)
                    Notify(user.Email, "DELETE", calendar, removed);
            }
            else if (request.HttpMethod == "POST" && (path == "calendars/appointment" || path.StartsWith("calendars/appointment/", StringComparison.Ordinal)))
            {
                var fields = ReadForm(request);
                string inviteId = path.Length > "calendars/appointment/".Length ? Uri.UnescapeDataString(path.Substring("calendars/appointment/".Length)) : null;
                Appointment appointment;
                CalendarData calendar;
                lock (dataLock)
                {
                    fields.TryGetValue("folder_id", out string folderId);
                    calendar = inviteId == null
                        ? calendars[user.Email].FirstOrDefault(c => c.Id.ToString() == folderId)
                        : calendars[user.Email].FirstOrDefault(c => c.Appointments.Values.Any(a => a.InviteId == inviteId));
                    if (calendar == null)
                    {
                        Answer(response, 404, null);
                        return;
                    }
                    if (inviteId == null)
                    {
                        appointment = new Appointment { ItemId = ++lastId, InvitationId = 1, Revision = 1, Created = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
                        calendar.Appointments.Add(appointment.ItemId, appointment);
                    }
                    else
                    {
                        appointment = calendar.Appointments.Values.First(a => a.InviteId == inviteId);
                        appointment.Revision++;
                        appointment.Sequence++;
                    }
                    appointment.Fields = fields;
                    Log?.WriteLine($"  appointment {appointment.InviteId} revision {appointment.Revision} in calendar {calendar.Id} ({calendar.Name}): {Field(fields, "subject")}, from {Field(fields, "start_time")}");
                    Answer(response, 200, new Dictionary<string, object> { ["invite_idd"] = appointment.InviteId, ["rev"] = appointment.Revision, ["sequence"] = appointment.Sequence });
                }
                Notify(user.Email, inviteId == null ? "ADD" : "MODIFY", calendar, appointment);
            }
            else if (path == "emails/rules" || path.StartsWith("emails/rules/", StringComparison.Ordinal))
            {
                ServeRules(request, response, user.Email, Uri.UnescapeDataString(path.Substring("emails/rules".Length).TrimStart('/')));
            }
            else
            {
                Answer(response, 404, null);
            }
        }

        /// <summary>
        /// The user's server rules, in their order: GET lists them, PUT upserts the rule of the name in the path (201 for a new
        /// one, which goes last), DELETE removes it, POST sort {"names":[...]} puts them in the order named.
        /// </summary>
        private void ServeRules(HttpListenerRequest request, HttpListenerResponse response, string email, string name)
        {
            lock (dataLock)
            {
                if (!rules.TryGetValue(email, out var own))
                    rules[email] = own = new List<Dictionary<string, object>>();
                int index = own.FindIndex(r => string.Equals(r.TryGetValue("name", out object n) ? n as string : null, name, StringComparison.Ordinal));
                if (request.HttpMethod == "GET" && name.Length == 0)
                {
                    Answer(response, 200, own);
                }
                else if (request.HttpMethod == "PUT" && name.Length > 0)
                {
                    var rule = ReadJson(request);
                    if (index < 0)
                        own.Add(rule);
                    else
                        own[index] = rule;
                    Log?.WriteLine($"  rule {(index < 0 ? "added" : "saved")} for {email}: {string.Join(", ", rule.Select(f => f.Key + "=" + f.Value))}");
                    Answer(response, index < 0 ? 201 : 200, null);
                }
                else if (request.HttpMethod == "DELETE" && index >= 0)
                {
                    own.RemoveAt(index);
                    Log?.WriteLine($"  rule removed for {email}: {name}");
                    Answer(response, 200, null);
                }
                else if (request.HttpMethod == "POST" && name == "sort")
                {
                    var names = (ReadJson(request).TryGetValue("names", out object n) ? n as System.Collections.ArrayList : null)?.Cast<string>().ToList() ?? new List<string>();
                    var sorted = own.OrderBy(r => { int i = names.IndexOf(r["name"] as string); return i < 0 ? int.MaxValue : i; }).ToList();
                    own.Clear();
                    own.AddRange(sorted);
                    Log?.WriteLine($"  rules of {email} in order: {string.Join(", ", own.Select(r => r["name"]))}");
                    Answer(response, 200, null);
                }
                else
                {
                    Answer(response, 404, null);
                }
            }
        }

        /// <summary>The appointment as the account reads it: times in milliseconds, the recurrence from the form's fields.</summary>
        private static Dictionary<string, object> Detail(CalendarData calendar, Appointment a, (string Name, string Email) owner)
        {
            string Field(string name) => a.Fields.TryGetValue(name, out string value) ? value : string.Empty;
            long Time(string name) => long.TryParse(Field(name), out long value) ? value : 0;
            List<string> Indexed(string name) => a.Fields.Where(f => f.Key.StartsWith(name + "[", StringComparison.Ordinal)).OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => f.Value).ToList();
            List<int> Numbers(string name) { var values = Indexed(name); return values.Count == 0 ? null : values.Select(int.Parse).ToList(); }

            Dictionary<string, object> recur = null;
            if (Field("recurrence_freq").Length > 0)
            {
                recur = new Dictionary<string, object>
                {
                    ["recurrence_freq"] = Field("recurrence_freq"),
                    ["recurrence_interval"] = int.TryParse(Field("recurrence_interval"), out int interval) ? interval : 1,
                    ["recurrence_until_date"] = Field("recurrence_until_date").Length >= 8 ? Field("recurrence_until_date").Substring(0, 8) : null,
                    ["recurrence_count"] = int.TryParse(Field("recurrence_count"), out int count) ? (object)count : null,
                    ["custom"] = new Dictionary<string, object>
                    {
                        ["recurrence_days"] = Indexed("recurrence_days"),
                        ["recurrence_by_month_day"] = Numbers("recurrence_by_month_day"),
                        ["recurrence_pos_list"] = Numbers("recurrence_pos_list"),
                        ["recurrence_by_month"] = Numbers("recurrence_by_month"),
                    },
                };
            }

            string startDay = Field("start_time_all_day"), endDay = Field("end_time_all_day");
            return new Dictionary<string, object>
            {
                ["id"] = a.ItemId,
                ["comp_num"] = 0,
                ["invite_id"] = a.InviteId,
                ["rev_id"] = a.Revision.ToString(),
                ["time"] = a.Created,
                ["all_day"] = Field("all_day") == "1" ? 1 : 0,
                ["recur_start_time"] = recur == null ? null : (object)Time("start_time"),
                ["recur"] = recur,
                ["start_datetime"] = new Dictionary<string, object> { ["date"] = startDay, ["time"] = Time("start_time"), ["timezone"] = Field("timezone") },
                ["end_datetime"] = new Dictionary<string, object> { ["date"] = endDay, ["time"] = Time("end_time"), ["timezone"] = Field("timezone") },
                ["folder_id"] = calendar.Id,
                ["all_day_info"] = new Dictionary<string, object> { ["start"] = startDay, ["end"] = endDay },
                ["subject"] = Field("subject"),
                ["content"] = Field("content"),
                ["location"] = Field("location"),
                ["class"] = Field("class").Length > 0 ? Field("class") : "PUB",
                ["availability_status"] = Field("availability_status"),
                ["organizer_name"] = owner.Name,
                ["organizer_email"] = owner.Email,
                ["attendees"] = new object[0],
                ["parts"] = new object[0],
                ["uid"] = Field("uid"),
                ["sequence"] = a.Sequence,
                ["status"] = "CONF",
            };
        }

        /// <summary>Sends the change of an appointment on the user's event streams.</summary>
        private void Notify(string email, string eventType, CalendarData calendar, Appointment appointment)
        {
            if (!streams.TryGetValue(email, out var open))
                return;
            byte[] data = Encoding.UTF8.GetBytes("data: " + json.Serialize(new Dictionary<string, object>
            {
                ["eventType"] = eventType, ["itemType"] = "CALENDAR", ["folderId"] = calendar.Id, ["itemId"] = appointment.ItemId,
                ["invitationId"] = appointment.InvitationId, ["accountMail"] = email,
            }) + "\n\n");
            foreach (var stream in open)
            {
                try
                {
                    lock (stream)
                    {
                        stream.OutputStream.Write(data, 0, data.Length);
                        stream.OutputStream.Flush();
                    }
                }
                catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                }
            }
        }

        private Dictionary<string, object> ReadJson(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return json.Deserialize<Dictionary<string, object>>(reader.ReadToEnd()) ?? new Dictionary<string, object>();
        }

        /// <summary>The fields of a multipart/form-data body, by name.</summary>
        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            var fields = new Dictionary<string, string>(StringComparer.Ordinal);
            var boundary = Regex.Match(request.ContentType ?? string.Empty, "boundary=\"?([^\";]+)\"?");
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            if (!boundary.Success)
                return fields;
            foreach (string part in body.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                var name = headerEnd < 0 ? Match.Empty : Regex.Match(part.Substring(0, headerEnd), "name=\"?([^\";\r\n]+)\"?");
                if (!name.Success)
                    continue;
                string value = part.Substring(headerEnd + 4);
                fields[name.Groups[1].Value] = value.EndsWith("\r\n", StringComparison.Ordinal) ? value.Substring(0, value.Length - 2) : value;
            }
            return fields;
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
            foreach (var stream in streams.Values.SelectMany(s => s))
            {
                try { stream.Abort(); } catch (ObjectDisposedException) { }
            }
            listener.Close();
        }

        /// <summary>RalroVanServer.exe [port] ["Name &lt;address&gt; [token]" ...]: serves until it is ended.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 8792;
            var users = args.Skip(1).Select(a =>
            {
                int open = a.IndexOf('<'), close = a.IndexOf('>');
                return open < 0 || close < open ? (Name: a, Email: a, Token: string.Empty)
                    : (Name: a.Substring(0, open).Trim(), Email: a.Substring(open + 1, close - open - 1).Trim(), Token: a.Substring(close + 1).Trim());
            }).ToList();
            using (var server = new RalroVanServer(users.Select(u => (u.Name, u.Email)), port, users.Where(u => u.Token.Length > 0).Select(u => (u.Token, u.Email))))
            {
                Console.WriteLine(server.Root);
                server.Log = TextWriter.Synchronized(Console.Out);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
