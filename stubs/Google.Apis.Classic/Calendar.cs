// Stand-in for the classic Google.Apis.Calendar.v3 client (see Core.cs): the service with its events, calendars,
// calendar list and free/busy resources, their requests, and the data classes as the Calendar API v3 defines them
// (dates and times as RFC 3339 strings, as in that client generation). Each request does its work on the user's
// calendars kept in place of the server (Server.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Google.Apis.Authentication;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Requests;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : ClientService
    {
        public CalendarService(IAuthenticator authenticator) : base("calendar", authenticator)
        {
            Events = new EventsResource(this);
            Calendars = new CalendarsResource(this);
            CalendarList = new CalendarListResource(this);
            Freebusy = new FreebusyResource(this);
        }

        public EventsResource Events { get; }

        public CalendarsResource Calendars { get; }

        public CalendarListResource CalendarList { get; }

        public FreebusyResource Freebusy { get; }
    }

    public class EventsResource(CalendarService service)
    {
        public GetRequest Get(string calendarId, string eventId) => new(service, calendarId, eventId);

        public InstancesRequest Instances(string calendarId, string eventId) => new(service, calendarId, eventId);

        public ListRequest List(string calendarId) => new(service, calendarId);

        public DeleteRequest Delete(string calendarId, string eventId) => new(service, calendarId, eventId);

        public UpdateRequest Update(Event body, string calendarId, string eventId) => new(service, body, calendarId, eventId);

        public ImportRequest Import(Event body, string calendarId) => new(service, body, calendarId);

        public InsertRequest Insert(Event body, string calendarId) => new(service, body, calendarId);

        public class GetRequest(CalendarService service, string calendarId, string eventId) : ServiceRequest<Event>(service, "calendar.events.get")
        {
            public string CalendarId { get; } = calendarId;
            public string EventId { get; } = eventId;
            public string? TimeZone { get; set; }

            protected internal override Event Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                return server.FindEvent(calendar, EventId) ?? server.InstanceOf(calendar, EventId) ?? server.GetEvent(Service.Name, calendar, EventId);
            }
        }

        public class InstancesRequest(CalendarService service, string calendarId, string eventId) : ServiceRequest<Events>(service, "calendar.events.instances")
        {
            public string CalendarId { get; } = calendarId;
            public string EventId { get; } = eventId;
            public string? TimeZone { get; set; }
            public bool? ShowDeleted { get; set; }
            public string? PageToken { get; set; }
            public int? MaxResults { get; set; }
            public string? OriginalStart { get; set; }

            /// <summary>
            /// This stub ignores PageToken, MaxResults and TimeZone and never sets NextPageToken,
            /// so every matching instance comes back on one page. The Calendar API pages instances
            /// and returns their times in the requested zone. Without OriginalStart, only instances
            /// already stored with this RecurringEventId are returned; the recurrence is not
            /// expanded.
            /// </summary>
            protected internal override Events Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                Event master = server.GetEvent(Service.Name, calendar, EventId);
                IEnumerable<Event> instances = OriginalStart != null
                    ? new[] { server.Occurrence(calendar, master, OriginalStart) }.Where(e => e != null)!
                    : calendar.Events.Values.Where(e => e.RecurringEventId == EventId);
                return new Events
                {
                    Items = instances.Where(e => ShowDeleted == true || e.Status != "cancelled").ToList(),
                    TimeZone = calendar.Calendar.TimeZone,
                    Updated = server.LastStamp,
                    Summary = calendar.Calendar.Summary,
                    AccessRole = calendar.Entry.AccessRole
                };
            }
        }

        public class ListRequest(CalendarService service, string calendarId) : ServiceRequest<Events>(service, "calendar.events.list")
        {
            public string CalendarId { get; } = calendarId;
            public string? TimeZone { get; set; }
            public string? ICalUID { get; set; }
            public bool? ShowDeleted { get; set; }
            public string? UpdatedMin { get; set; }
            public string? PageToken { get; set; }
            public int? MaxResults { get; set; }
            public string? TimeMin { get; set; }
            public string? TimeMax { get; set; }

            /// <summary>
            /// PageToken, MaxResults and TimeZone are ignored here and NextPageToken stays null, so
            /// all matches come back at once. The Calendar API pages results by MaxResults and
            /// PageToken. Recurring masters pass the TimeMin and TimeMax filters whatever their
            /// dates.
            /// </summary>
            protected internal override Events Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                IEnumerable<Event> events = calendar.Events.Values;
                if (ICalUID != null)
                    events = events.Where(e => e.ICalUID == ICalUID);
                if (UpdatedMin != null)
                    events = events.Where(e => GoogleServer.Parse(e.Updated!) >= GoogleServer.Parse(UpdatedMin));
                if (ShowDeleted != true)
                    events = events.Where(e => e.Status != "cancelled");
                if (TimeMin != null)
                    events = events.Where(e => e.Recurrence != null || e.End == null || GoogleServer.Start(e.End) > GoogleServer.Parse(TimeMin));
                if (TimeMax != null)
                    events = events.Where(e => e.Recurrence != null || e.Start == null || GoogleServer.Start(e.Start) < GoogleServer.Parse(TimeMax));
                return new Events
                {
                    Items = events.ToList(),
                    TimeZone = calendar.Calendar.TimeZone,
                    Updated = server.LastStamp,
                    Summary = calendar.Calendar.Summary,
                    AccessRole = calendar.Entry.AccessRole,
                    DefaultReminders = calendar.Entry.DefaultReminders
                };
            }
        }

        public class DeleteRequest(CalendarService service, string calendarId, string eventId) : ServiceRequest<string>(service, "calendar.events.delete")
        {
            public string CalendarId { get; } = calendarId;
            public string EventId { get; } = eventId;
            public bool? SendNotifications { get; set; }

            protected internal override string Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                Event stored = server.FindEvent(calendar, EventId)
                    ?? (server.InstanceOf(calendar, EventId) is Event occurrence ? server.Store(calendar, occurrence, occurrence.Id!, null) : server.GetEvent(Service.Name, calendar, EventId));
                if (stored.Status == "cancelled")
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.Gone, "deleted", "Resource has been deleted");
                server.Cancel(calendar, stored);
                return string.Empty;
            }
        }

        public class UpdateRequest(CalendarService service, Event body, string calendarId, string eventId) : ServiceRequest<Event>(service, "calendar.events.update")
        {
            public Event Body { get; } = body;
            public string CalendarId { get; } = calendarId;
            public string EventId { get; } = eventId;
            public bool? SendNotifications { get; set; }

            protected internal override Event Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                Event? existing = server.FindEvent(calendar, EventId) ?? server.InstanceOf(calendar, EventId);
                if (existing == null)
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.NotFound, "notFound", "Not Found");
                return server.Store(calendar, Body, EventId, existing);
            }
        }

        public class ImportRequest(CalendarService service, Event body, string calendarId) : ServiceRequest<Event>(service, "calendar.events.import")
        {
            public Event Body { get; } = body;
            public string CalendarId { get; } = calendarId;

            /// <summary>Imports a private copy: the event of the same iCalUID is replaced, else one is added.</summary>
            protected internal override Event Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                Event? existing = calendar.Events.Values.FirstOrDefault(e => Body.ICalUID != null && e.ICalUID == Body.ICalUID && e.RecurringEventId == Body.RecurringEventId);
                return server.Store(calendar, Body, existing?.Id ?? GoogleServer.NewId(), existing);
            }
        }

        public class InsertRequest(CalendarService service, Event body, string calendarId) : ServiceRequest<Event>(service, "calendar.events.insert")
        {
            public Event Body { get; } = body;
            public string CalendarId { get; } = calendarId;
            public bool? SendNotifications { get; set; }

            /// <summary>Adds the event; an iCalUID the calendar already holds is a conflict.</summary>
            protected internal override Event Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                if (Body.ICalUID != null && calendar.Events.Values.Any(e => e.ICalUID == Body.ICalUID && e.RecurringEventId == null && e.Status != "cancelled"))
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.Conflict, "duplicate", "The requested identifier already exists.");
                string id = Body.Id ?? GoogleServer.NewId();
                if (server.FindEvent(calendar, id) != null)
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.Conflict, "duplicate", "The requested identifier already exists.");
                return server.Store(calendar, Body, id, null);
            }
        }
    }

    public class CalendarsResource(CalendarService service)
    {
        public GetRequest Get(string calendarId) => new(service, calendarId);

        public InsertRequest Insert(Data.Calendar body) => new(service, body);

        public PatchRequest Patch(Data.Calendar body, string calendarId) => new(service, body, calendarId);

        public DeleteRequest Delete(string calendarId) => new(service, calendarId);

        public class GetRequest(CalendarService service, string calendarId) : ServiceRequest<Data.Calendar>(service, "calendar.calendars.get")
        {
            public string CalendarId { get; } = calendarId;

            protected internal override Data.Calendar Execute(GoogleServer server) => server.Calendar(Service.Name, CalendarId).Calendar;
        }

        public class InsertRequest(CalendarService service, Data.Calendar body) : ServiceRequest<Data.Calendar>(service, "calendar.calendars.insert")
        {
            public Data.Calendar Body { get; } = body;

            protected internal override Data.Calendar Execute(GoogleServer server) => server.AddCalendar(Body).Calendar;
        }

        public class PatchRequest(CalendarService service, Data.Calendar body, string calendarId) : ServiceRequest<Data.Calendar>(service, "calendar.calendars.patch")
        {
            public Data.Calendar Body { get; } = body;
            public string CalendarId { get; } = calendarId;

            protected internal override Data.Calendar Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                server.PatchCalendar(calendar, Body);
                return calendar.Calendar;
            }
        }

        public class DeleteRequest(CalendarService service, string calendarId) : ServiceRequest<string>(service, "calendar.calendars.delete")
        {
            public string CalendarId { get; } = calendarId;

            /// <summary>Deletes a secondary calendar with its events; the primary one cannot be deleted.</summary>
            protected internal override string Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                if (calendar.Calendar.Id == server.User)
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.BadRequest, "cannotDeletePrimaryCalendar", "Cannot delete primary calendar.");
                server.Calendars.Remove(calendar.Calendar.Id!);
                return string.Empty;
            }
        }
    }

    public class CalendarListResource(CalendarService service)
    {
        public ListRequest List() => new(service);

        public GetRequest Get(string calendarId) => new(service, calendarId);

        public PatchRequest Patch(CalendarListEntry body, string calendarId) => new(service, body, calendarId);

        public DeleteRequest Delete(string calendarId) => new(service, calendarId);

        public class ListRequest(CalendarService service) : ServiceRequest<CalendarList>(service, "calendar.calendarList.list")
        {
            public string? PageToken { get; set; }
            public int? MaxResults { get; set; }
            public bool? ShowHidden { get; set; }
            public string? MinAccessRole { get; set; }

            /// <summary>
            /// MinAccessRole, MaxResults and PageToken are ignored in this stub, so all entries
            /// come back in one list whatever their role. The Calendar API filters by MinAccessRole
            /// and pages its results.
            /// </summary>
            protected internal override CalendarList Execute(GoogleServer server) =>
                new CalendarList { Items = server.Calendars.Values.Where(c => ShowHidden == true || c.Entry.Hidden != true).Select(c => c.Entry).ToList() };
        }

        public class GetRequest(CalendarService service, string calendarId) : ServiceRequest<CalendarListEntry>(service, "calendar.calendarList.get")
        {
            public string CalendarId { get; } = calendarId;

            protected internal override CalendarListEntry Execute(GoogleServer server) => server.Calendar(Service.Name, CalendarId).Entry;
        }

        public class PatchRequest(CalendarService service, CalendarListEntry body, string calendarId) : ServiceRequest<CalendarListEntry>(service, "calendar.calendarList.patch")
        {
            public CalendarListEntry Body { get; } = body;
            public string CalendarId { get; } = calendarId;
            public bool? ColorRgbFormat { get; set; }

            protected internal override CalendarListEntry Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                server.PatchEntry(calendar, Body);
                return calendar.Entry;
            }
        }

        public class DeleteRequest(CalendarService service, string calendarId) : ServiceRequest<string>(service, "calendar.calendarList.delete")
        {
            public string CalendarId { get; } = calendarId;

            /// <summary>Takes the calendar off the user's list (here the user's own calendars are the list).</summary>
            protected internal override string Execute(GoogleServer server)
            {
                var calendar = server.Calendar(Service.Name, CalendarId);
                if (calendar.Calendar.Id == server.User)
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.BadRequest, "cannotDeletePrimaryCalendar", "Cannot delete primary calendar.");
                // Removing the entry here also drops the calendar and all its events from the
                // stored calendars. The Calendar API only unsubscribes the user, and the calendar
                // itself stays.
                server.Calendars.Remove(calendar.Calendar.Id!);
                return string.Empty;
            }
        }
    }

    public class FreebusyResource(CalendarService service)
    {
        public QueryRequest Query(FreeBusyRequest body) => new(service, body);

        public class QueryRequest(CalendarService service, FreeBusyRequest body) : ServiceRequest<FreeBusyResponse>(service, "calendar.freebusy.query")
        {
            public FreeBusyRequest Body { get; } = body;

            /// <summary>The busy times of the user's calendars asked for (others are not found), between TimeMin and TimeMax.</summary>
            protected internal override FreeBusyResponse Execute(GoogleServer server)
            {
                DateTime min = GoogleServer.Parse(Body.TimeMin!), max = GoogleServer.Parse(Body.TimeMax!);
                var calendars = new Dictionary<string, FreeBusyCalendar>();
                foreach (var item in Body.Items ?? new List<FreeBusyRequestItem>())
                {
                    string id = item.Id == "primary" ? server.User : item.Id!;
                    if (!server.Calendars.TryGetValue(id, out var calendar))
                    {
                        calendars[item.Id!] = new FreeBusyCalendar { Busy = new List<TimePeriod>(), Errors = new List<Error> { new Error { Domain = "global", Reason = "notFound" } } };
                        continue;
                    }
                    // Busy periods come from each stored event's own Start and End, so a recurring
                    // event counts only for its first occurrence. The Calendar API expands
                    // recurrences. TimeZone and the expansion limits are ignored, and Groups is
                    // never filled.
                    calendars[item.Id!] = new FreeBusyCalendar
                    {
                        Busy = calendar.Events.Values
                            .Where(e => e.Status != "cancelled" && e.Transparency != "transparent" && e.Start != null && e.End != null)
                            .Select(e => (Start: GoogleServer.Start(e.Start!), End: GoogleServer.Start(e.End!)))
                            .Where(p => p.End > min && p.Start < max)
                            .Select(p => new TimePeriod { Start = p.Start.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", System.Globalization.CultureInfo.InvariantCulture), End = p.End.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", System.Globalization.CultureInfo.InvariantCulture) })
                            .ToList()
                    };
                }
                return new FreeBusyResponse { Calendars = calendars, TimeMin = Body.TimeMin, TimeMax = Body.TimeMax, Kind = "calendar#freeBusy" };
            }
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    public class Event
    {
        public bool? AnyoneCanAddSelf { get; set; }
        public IList<EventAttendee>? Attendees { get; set; }
        public bool? AttendeesOmitted { get; set; }
        public string? ColorId { get; set; }
        public string? Created { get; set; }
        public CreatorData? Creator { get; set; }
        public string? Description { get; set; }
        public EventDateTime? End { get; set; }
        public bool? EndTimeUnspecified { get; set; }
        public string? ETag { get; set; }
        public ExtendedPropertiesData? ExtendedProperties { get; set; }
        public GadgetData? Gadget { get; set; }
        public bool? GuestsCanInviteOthers { get; set; }
        public bool? GuestsCanModify { get; set; }
        public bool? GuestsCanSeeOtherGuests { get; set; }
        public string? HangoutLink { get; set; }
        public string? HtmlLink { get; set; }
        public string? ICalUID { get; set; }
        public string? Id { get; set; }
        public string? Kind { get; set; }
        public string? Location { get; set; }
        public bool? Locked { get; set; }
        public OrganizerData? Organizer { get; set; }
        public EventDateTime? OriginalStartTime { get; set; }
        public bool? PrivateCopy { get; set; }
        public IList<string>? Recurrence { get; set; }
        public string? RecurringEventId { get; set; }
        public RemindersData? Reminders { get; set; }
        public int? Sequence { get; set; }
        public EventDateTime? Start { get; set; }
        public string? Status { get; set; }
        public string? Summary { get; set; }
        public string? Transparency { get; set; }
        public string? Updated { get; set; }
        public string? Visibility { get; set; }

        public class CreatorData
        {
            public string? DisplayName { get; set; }
            public string? Email { get; set; }
            public string? Id { get; set; }
            public bool? Self { get; set; }
        }

        public class OrganizerData
        {
            public string? DisplayName { get; set; }
            public string? Email { get; set; }
            public string? Id { get; set; }
            public bool? Self { get; set; }
        }

        public class ExtendedPropertiesData
        {
            public PrivateData? Private { get; set; }
            public SharedData? Shared { get; set; }

            /// <summary>Properties private to this copy of the event.</summary>
            public class PrivateData : Dictionary<string, string>
            {
            }

            /// <summary>Properties shared between the copies of the event on the attendees' calendars.</summary>
            public class SharedData : Dictionary<string, string>
            {
            }
        }

        public class GadgetData
        {
            public string? Display { get; set; }
            public int? Height { get; set; }
            public string? IconLink { get; set; }
            public string? Link { get; set; }
            public IDictionary<string, string>? Preferences { get; set; }
            public string? Title { get; set; }
            public string? Type { get; set; }
            public int? Width { get; set; }
        }

        public class RemindersData
        {
            public IList<EventReminder>? Overrides { get; set; }
            public bool? UseDefault { get; set; }
        }
    }

    public class Events
    {
        public string? AccessRole { get; set; }
        public IList<EventReminder>? DefaultReminders { get; set; }
        public string? Description { get; set; }
        public string? ETag { get; set; }
        public IList<Event>? Items { get; set; }
        public string? Kind { get; set; }
        public string? NextPageToken { get; set; }
        public string? NextSyncToken { get; set; }
        public string? Summary { get; set; }
        public string? TimeZone { get; set; }
        public string? Updated { get; set; }
    }

    public class EventDateTime
    {
        public string? Date { get; set; }
        public string? DateTime { get; set; }
        public string? TimeZone { get; set; }
    }

    public class EventAttendee
    {
        public int? AdditionalGuests { get; set; }
        public string? Comment { get; set; }
        public string? DisplayName { get; set; }
        public string? Email { get; set; }
        public string? Id { get; set; }
        public bool? Optional { get; set; }
        public bool? Organizer { get; set; }
        public bool? Resource { get; set; }
        public string? ResponseStatus { get; set; }
        public bool? Self { get; set; }
    }

    public class EventReminder
    {
        public string? Method { get; set; }
        public long? Minutes { get; set; }
    }

    public class Calendar
    {
        public string? Description { get; set; }
        public string? ETag { get; set; }
        public string? Id { get; set; }
        public string? Kind { get; set; }
        public string? Location { get; set; }
        public string? Summary { get; set; }
        public string? TimeZone { get; set; }
    }

    public class CalendarListEntry
    {
        public string? AccessRole { get; set; }
        public string? BackgroundColor { get; set; }
        public string? ColorId { get; set; }
        public IList<EventReminder>? DefaultReminders { get; set; }
        public string? Description { get; set; }
        public string? ETag { get; set; }
        public string? ForegroundColor { get; set; }
        public bool? Hidden { get; set; }
        public string? Id { get; set; }
        public string? Kind { get; set; }
        public string? Location { get; set; }
        public bool? Primary { get; set; }
        public bool? Selected { get; set; }
        public string? Summary { get; set; }
        public string? SummaryOverride { get; set; }
        public string? TimeZone { get; set; }
    }

    public class CalendarList
    {
        public string? ETag { get; set; }
        public IList<CalendarListEntry>? Items { get; set; }
        public string? Kind { get; set; }
        public string? NextPageToken { get; set; }
    }

    public class FreeBusyRequest
    {
        public int? CalendarExpansionMax { get; set; }
        public int? GroupExpansionMax { get; set; }
        public IList<FreeBusyRequestItem>? Items { get; set; }
        public string? TimeMax { get; set; }
        public string? TimeMin { get; set; }
        public string? TimeZone { get; set; }
    }

    public class FreeBusyRequestItem
    {
        public string? Id { get; set; }
    }

    public class FreeBusyResponse
    {
        public IDictionary<string, FreeBusyCalendar>? Calendars { get; set; }
        public IDictionary<string, FreeBusyGroup>? Groups { get; set; }
        public string? Kind { get; set; }
        public string? TimeMax { get; set; }
        public string? TimeMin { get; set; }
    }

    public class FreeBusyCalendar
    {
        public IList<TimePeriod>? Busy { get; set; }
        public IList<Error>? Errors { get; set; }
    }

    public class FreeBusyGroup
    {
        public IList<string>? Calendars { get; set; }
        public IList<Error>? Errors { get; set; }
    }

    public class TimePeriod
    {
        public string? End { get; set; }
        public string? Start { get; set; }
    }

    public class Error
    {
        public string? Domain { get; set; }
        public string? Reason { get; set; }
    }
}
