// The Google account the classic client's requests work on, kept in this process in place of Google's servers, which
// cannot be reached here (see Core.cs): per signed-in user, the calendars with their events and the task lists with
// their tasks, each change stamped with the server's time, so that what a client saves comes back on its next
// listing (and to another client of the same user). The user is the one the request's bearer token names (the
// preferred_username of the sign-in service's token, else the token itself); a request without one is refused.
// When the program runs with a data folder (its /dblocation), each user's account is kept in a file there
// (GoogleServer/<user>.json) after each request and read at the first request, so it outlives a restart as Google's does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Requests;
using Google.Apis.Tasks.v1.Data;
using Task = Google.Apis.Tasks.v1.Data.Task;

namespace Google.Apis
{
    public sealed partial class GoogleServer
    {
        private static readonly Dictionary<string, GoogleServer> Users = new Dictionary<string, GoogleServer>(StringComparer.OrdinalIgnoreCase);
        private DateTime lastStamp = DateTime.MinValue;

        private GoogleServer(string user)
        {
            User = user;
            // The primary calendar's time zone is always UTC here. Google gives a primary calendar
            // the time zone set for the account.
            var primary = new Calendar.v3.Data.Calendar { Id = user, Summary = user, TimeZone = "UTC" };
            Calendars.Add(user, new ServerCalendar(primary, new CalendarListEntry { Id = user, Summary = user, AccessRole = "owner", Primary = true, TimeZone = "UTC" }));
            string listId = NewId();
            TaskLists.Add(listId, new ServerTaskList(new TaskList { Id = listId, Title = "My Tasks", Kind = "tasks#taskList" }));
            DefaultTaskListId = listId;
            foreach (var calendar in Calendars.Values) Stamp(calendar);
            foreach (var list in TaskLists.Values) Stamp(list.List);
        }

        internal string User { get; }

        internal Dictionary<string, ServerCalendar> Calendars { get; } = new Dictionary<string, ServerCalendar>();

        internal Dictionary<string, ServerTaskList> TaskLists { get; } = new Dictionary<string, ServerTaskList>();

        internal string DefaultTaskListId { get; private set; }

        /// <summary>The account of the user the service's authenticator names; under its lock the request runs.</summary>
        internal static GoogleServer For(ClientService service)
        {
            // The request is built only so the authenticator can set its Authorization header,
            // which is then read back. It is never sent, unlike the library, whose requests go to
            // Google over HTTP.
            var request = (HttpWebRequest)WebRequest.Create("https://www.googleapis.com/");
            service.Authenticator?.ApplyAuthenticationToRequest(request);
            string? authorization = request.Headers["Authorization"];
            if (authorization == null || !authorization.StartsWith("Bearer ", StringComparison.Ordinal) || authorization.Length == 7)
                throw Error(service.Name, HttpStatusCode.Unauthorized, "authError", "Login Required");
            return ForUser(UserOf(authorization.Substring(7)));
        }

        /// <summary>The account of the user an access token names (the contacts client's requests).</summary>
        internal static GoogleServer ForToken(string token) => ForUser(UserOf(token));

        private static GoogleServer ForUser(string user)
        {
            lock (Users)
            {
                // Any user a token names gets a new account on first use, holding a primary
                // calendar and one task list. Google serves only accounts that already exist.
                if (!Users.TryGetValue(user, out var server))
                {
                    Users.Add(user, server = new GoogleServer(user));
                    server.Load();
                }
                return server;
            }
        }

        private static string UserOf(string token)
        {
            string[] parts = token.Split('.');
            if (parts.Length == 3)
            {
                try
                {
                    string payload = parts[1].Replace('-', '+').Replace('_', '/');
                    payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                    var claims = Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
                    string? name = (string?)claims["preferred_username"] ?? (string?)claims["email"];
                    if (!string.IsNullOrEmpty(name))
                        return name!;
                }
                catch (Exception e) when (e is FormatException || e is Newtonsoft.Json.JsonException)
                {
                }
            }
            return token;
        }

        internal static GoogleApiRequestException Error(string serviceName, HttpStatusCode status, string reason, string message) =>
            new GoogleApiRequestException(serviceName, message)
            {
                HttpStatusCode = status,
                RequestError = new RequestError { Code = (int)status, Message = message, Errors = { new SingleError { Domain = "global", Reason = reason, Message = message } } }
            };

        internal static string NewId() => Guid.NewGuid().ToString("N");

        /// <summary>The server's time of a change: later than every earlier one.</summary>
        internal string NextStamp()
        {
            DateTime now = DateTime.UtcNow;
            now = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
            lastStamp = now > lastStamp ? now : lastStamp.AddMilliseconds(1);
            return Format(lastStamp);
        }

        /// <summary>The time of the latest change (the listing's own Updated).</summary>
        internal string LastStamp => Format(lastStamp);

        internal static string Format(DateTime utc) => utc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture);

        internal static DateTime Parse(string value) => DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

        private void Stamp(ServerCalendar calendar)
        {
            string stamp = NextStamp();
            calendar.Calendar.ETag = calendar.Entry.ETag = "\"" + Parse(stamp).Ticks + "\"";
        }

        private void Stamp(TaskList list)
        {
            list.Updated = NextStamp();
            list.ETag = "\"" + Parse(list.Updated).Ticks + "\"";
        }

        private string? StoreFile => string.IsNullOrEmpty(RenriVel.Program.DbLocation) ? null
            : System.IO.Path.Combine(RenriVel.Program.DbLocation, "GoogleServer", Uri.EscapeDataString(User) + ".json");

        private sealed class SavedAccount
        {
            public Dictionary<string, ServerCalendar> Calendars { get; set; } = new Dictionary<string, ServerCalendar>();
            public Dictionary<string, ServerTaskList> TaskLists { get; set; } = new Dictionary<string, ServerTaskList>();
            public string DefaultTaskListId { get; set; } = string.Empty;
            public DateTime LastStamp { get; set; }
        }

        /// <summary>Keeps the account in its file (when the program has a data folder).</summary>
        internal void Save()
        {
            // Without a data folder the account lives only in memory and is lost when the process
            // ends, unlike an account kept by Google.
            if (StoreFile is not string file)
                return;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file)!);
            System.IO.File.WriteAllText(file, Newtonsoft.Json.JsonConvert.SerializeObject(new SavedAccount { Calendars = Calendars, TaskLists = TaskLists, DefaultTaskListId = DefaultTaskListId, LastStamp = lastStamp }));
        }

        private void Load()
        {
            if (StoreFile is not string file || !System.IO.File.Exists(file))
                return;
            var store = Newtonsoft.Json.JsonConvert.DeserializeObject<SavedAccount>(System.IO.File.ReadAllText(file))!;
            Calendars.Clear();
            foreach (var calendar in store.Calendars)
                Calendars.Add(calendar.Key, calendar.Value);
            TaskLists.Clear();
            foreach (var list in store.TaskLists)
                TaskLists.Add(list.Key, list.Value);
            DefaultTaskListId = store.DefaultTaskListId;
            lastStamp = store.LastStamp;
        }

        internal static T Copy<T>(T value) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(value))!;

        // Calendars

        internal ServerCalendar Calendar(string serviceName, string id)
        {
            if (id == "primary")
                id = User;
            return Calendars.TryGetValue(id, out var calendar) ? calendar : throw Error(serviceName, HttpStatusCode.NotFound, "notFound", "Not Found");
        }

        internal ServerCalendar AddCalendar(Calendar.v3.Data.Calendar body)
        {
            string id = NewId() + "@group.calendar.google.com";
            var calendar = Copy(body);
            calendar.Id = id;
            calendar.TimeZone ??= "UTC";
            var entry = new CalendarListEntry { Id = id, Summary = calendar.Summary, Description = calendar.Description, TimeZone = calendar.TimeZone, AccessRole = "owner" };
            var added = new ServerCalendar(calendar, entry);
            Calendars.Add(id, added);
            Stamp(added);
            return added;
        }

        internal void PatchCalendar(ServerCalendar calendar, Calendar.v3.Data.Calendar body)
        {
            calendar.Calendar.Summary = body.Summary ?? calendar.Calendar.Summary;
            calendar.Calendar.Description = body.Description ?? calendar.Calendar.Description;
            calendar.Calendar.Location = body.Location ?? calendar.Calendar.Location;
            calendar.Calendar.TimeZone = body.TimeZone ?? calendar.Calendar.TimeZone;
            calendar.Entry.Summary = calendar.Calendar.Summary;
            Stamp(calendar);
        }

        internal void PatchEntry(ServerCalendar calendar, CalendarListEntry body)
        {
            calendar.Entry.BackgroundColor = body.BackgroundColor ?? calendar.Entry.BackgroundColor;
            calendar.Entry.ForegroundColor = body.ForegroundColor ?? calendar.Entry.ForegroundColor;
            calendar.Entry.ColorId = body.ColorId ?? calendar.Entry.ColorId;
            calendar.Entry.DefaultReminders = body.DefaultReminders != null ? Copy(body.DefaultReminders) : calendar.Entry.DefaultReminders;
            calendar.Entry.SummaryOverride = body.SummaryOverride ?? calendar.Entry.SummaryOverride;
            calendar.Entry.Hidden = body.Hidden ?? calendar.Entry.Hidden;
            calendar.Entry.Selected = body.Selected ?? calendar.Entry.Selected;
            Stamp(calendar);
        }

        // Events

        internal Event? FindEvent(ServerCalendar calendar, string id) => calendar.Events.TryGetValue(id, out var found) ? found : null;

        internal Event GetEvent(string serviceName, ServerCalendar calendar, string id) =>
            FindEvent(calendar, id) ?? throw Error(serviceName, HttpStatusCode.NotFound, "notFound", "Not Found");

        /// <summary>Stores a copy of the event under the id, as a new version (created when it is new).</summary>
        internal Event Store(ServerCalendar calendar, Event body, string id, Event? existing)
        {
            var stored = Copy(body);
            stored.Id = id;
            stored.Kind = "calendar#event";
            stored.ICalUID = body.ICalUID ?? existing?.ICalUID ?? id + "@google.com";
            stored.Status = body.Status ?? "confirmed";
            stored.Sequence = body.Sequence ?? existing?.Sequence ?? 0;
            stored.RecurringEventId = body.RecurringEventId ?? existing?.RecurringEventId;
            stored.OriginalStartTime = body.OriginalStartTime ?? existing?.OriginalStartTime;
            stored.Organizer ??= existing?.Organizer ?? new Event.OrganizerData { Email = calendar.Calendar.Id, Self = true };
            stored.Creator ??= existing?.Creator ?? new Event.CreatorData { Email = User, Self = true };
            stored.Updated = NextStamp();
            stored.Created = existing?.Created ?? stored.Updated;
            stored.ETag = "\"" + Parse(stored.Updated).Ticks + "\"";
            calendar.Events[id] = stored;
            return stored;
        }

        internal Event Cancel(ServerCalendar calendar, Event stored)
        {
            stored.Status = "cancelled";
            stored.Updated = NextStamp();
            stored.ETag = "\"" + Parse(stored.Updated).Ticks + "\"";
            return stored;
        }

        /// <summary>
        /// The instance of a recurring event at an original start: its stored exception, else the occurrence the master
        /// gives there (id of the master and the start, the master's length).
        /// </summary>
        internal Event? Occurrence(ServerCalendar calendar, Event master, string originalStart)
        {
            bool allDay = originalStart.Length == 10;
            DateTime start = Parse(originalStart);
            Event? exception = calendar.Events.Values.FirstOrDefault(e => e.RecurringEventId == master.Id && e.OriginalStartTime != null && Start(e.OriginalStartTime) == start);
            if (exception != null)
                return exception;
            if (master.Recurrence == null || master.Start == null || master.End == null)
                return null;

            TimeSpan length = Start(master.End) - Start(master.Start);
            string suffix = allDay ? start.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : start.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
            var occurrence = Copy(master);
            occurrence.Id = master.Id + "_" + suffix;
            occurrence.Recurrence = null;
            occurrence.RecurringEventId = master.Id;
            occurrence.OriginalStartTime = DateTimeOf(start, allDay, master.Start.TimeZone);
            occurrence.Start = DateTimeOf(start, allDay, master.Start.TimeZone);
            occurrence.End = DateTimeOf(start + length, allDay, master.End.TimeZone);
            return occurrence;
        }

        /// <summary>The stored exception or occurrence an instance id (master id, "_", original start) names.</summary>
        internal Event? InstanceOf(ServerCalendar calendar, string id)
        {
            int separator = id.LastIndexOf('_');
            if (separator <= 0 || FindEvent(calendar, id.Substring(0, separator)) is not Event master)
                return null;
            string suffix = id.Substring(separator + 1);
            string originalStart = suffix.Length == 8
                ? suffix.Substring(0, 4) + "-" + suffix.Substring(4, 2) + "-" + suffix.Substring(6, 2)
                : suffix.Length == 16 ? suffix.Substring(0, 4) + "-" + suffix.Substring(4, 2) + "-" + suffix.Substring(6, 2) + "T" + suffix.Substring(9, 2) + ":" + suffix.Substring(11, 2) + ":" + suffix.Substring(13, 2) + "Z" : "";
            return originalStart.Length == 0 ? null : Occurrence(calendar, master, originalStart);
        }

        internal static DateTime Start(EventDateTime time) => Parse(time.DateTime ?? time.Date ?? throw new FormatException("An event time has neither a date nor a time."));

        private static EventDateTime DateTimeOf(DateTime utc, bool allDay, string? timeZone) =>
            allDay ? new EventDateTime { Date = utc.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture) }
                   : new EventDateTime { DateTime = utc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture), TimeZone = timeZone };

        // Tasks

        internal ServerTaskList TaskList(string serviceName, string id)
        {
            if (id == "@default")
                id = DefaultTaskListId;
            return TaskLists.TryGetValue(id, out var list) ? list : throw Error(serviceName, HttpStatusCode.NotFound, "notFound", "Not Found");
        }

        internal TaskList AddTaskList(TaskList body)
        {
            var list = new TaskList { Id = NewId(), Title = body.Title, Kind = "tasks#taskList" };
            TaskLists.Add(list.Id, new ServerTaskList(list));
            Stamp(list);
            return list;
        }

        internal void PatchTaskList(ServerTaskList list, TaskList body)
        {
            list.List.Title = body.Title ?? list.List.Title;
            Stamp(list.List);
        }

        /// <summary>
        /// No position or self link is assigned to a stored task here. The Tasks service sets both
        /// on the tasks it returns.
        /// </summary>
        internal Task StoreTask(ServerTaskList list, Task body, string id)
        {
            var stored = Copy(body);
            stored.Id = id;
            stored.Kind = "tasks#task";
            stored.Status ??= "needsAction";
            stored.Title ??= string.Empty;
            stored.Updated = NextStamp();
            stored.ETag = "\"" + Parse(stored.Updated).Ticks + "\"";
            list.Tasks[id] = stored;
            return stored;
        }
    }

    internal sealed class ServerCalendar(Calendar.v3.Data.Calendar calendar, CalendarListEntry entry)
    {
        public Calendar.v3.Data.Calendar Calendar { get; } = calendar;

        public CalendarListEntry Entry { get; } = entry;

        public Dictionary<string, Event> Events { get; } = new Dictionary<string, Event>();
    }

    internal sealed class ServerTaskList(TaskList list)
    {
        public TaskList List { get; } = list;

        public Dictionary<string, Task> Tasks { get; } = new Dictionary<string, Task>();
    }
}
