/*
 * Keeps one Google Calendar calendar, addressed by the folder's unique id, in step with local
 * schedule items through the Calendar v3 API. Synchronize pages through the event list, either in
 * full or only for changes since the stored feed timestamp, and hands converted events to the sync
 * context. Upload and Delete push local changes back, picking an instance update, update, import
 * or insert for each item and reporting each outcome through the upload or delete context. When an
 * upload fails, GetItem or GetItemByICalUid reload the server copy or find an existing event id
 * before a retry. GetFreeBusy queries busy periods for mailto attendees and reports them per
 * group.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources.Protocols;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Utils;
using Attendee = RenriVel.Schedule.Attendee;

namespace RenriVel.Protocols.Gdata
{
    /// <summary>
    /// Event items pair a converted IEvent with the Google event id as unique id and the event's
    /// Updated string as version id, which Synchronize compares to detect changes.
    /// </summary>
    class CalendarItemSynchronizer : ItemSynchronizer<EventItem, IScheduleRepositoryItem>
    {
        /// <summary>
        /// Bit 16 of the item's Flags; Upload skips any item with this bit set and never sends it
        /// to the server.
        /// </summary>
        private const int LockedItemFlag = 0x10000;
        /// <summary>
        /// Bit in an item's SynchronizationFlags that asks for attendee notifications on the next
        /// delete or upload request; Upload clears it after a successful request so later uploads
        /// of the same item do not notify again.
        /// </summary>
        internal const ulong SchedulingMessageFlag = 2;

        public CalendarItemSynchronizer(GdataAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// Every request in this class goes through this service, so it has to be assigned before
        /// Synchronize, Upload, Delete or GetFreeBusy run.
        /// </summary>
        public Google.Apis.Calendar.v3.CalendarService Service { get; set; }

        /// <summary>
        /// Wraps the action in a GenericGapiCommand bound to this account, carrying the error
        /// format and parameters used to build its failure message.
        /// </summary>
        protected override Command CreateRequestCommand(Action<Commands.WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new GenericGapiCommand(
                (GdataAccount)account,
                action,
                cancellationToken,
                errorFormat,
                errorParams
            );
        }

        /// <summary>
        /// Loads one event by id and, for a recurring master, fills its exception list from the
        /// server's cancelled instances; returns null when the event is missing, gone or the fetch
        /// yields nothing.
        /// </summary>
        private EventItem GetItem(Folder folder, String uniqueId, CancellationToken cancellationToken)
        {
            try
            {
                var request = Service.Events.Get((string)folder.dataObject.UniqueId, uniqueId);
                // Asking for times in UTC matches the UTC default time zone passed to ConvertEvent
                // below.
                request.TimeZone = "Etc/UTC";
                var evnt = request
                    .FetchWithCancellation(cancellationToken);
                if (evnt == null) return null;
                var item = new EventItem(ConvertEvent(folder, evnt, TimeZoneInfo.Utc), evnt.Id, evnt.Updated);
                if (evnt.Recurrence != null)
                {
                    var instancasRequest = Service.Events.Instances((string)folder.dataObject.UniqueId, uniqueId);
                    instancasRequest.ShowDeleted = true;
                    var events = instancasRequest
                        .FetchWithCancellation(cancellationToken);
                    if (events != null && events.Items != null)
                    {
                        var items = events.Items.ToArray();
                        // Only cancelled instances with a recurring event id count as exceptions;
                        // each original start is read as UTC, moved into the master's start time
                        // zone and marked Unspecified, so it is stored as wall-clock time in that
                        // zone.
                        item.Recurrence.ExceptionRecurrenceIds =
                            items.Where(i => i.Status == "cancelled" && i.RecurringEventId != null)
                                 .Select(i => DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(EventConvert.ConvertDateTime(i.OriginalStartTime, out _), item.StartTimeZone), DateTimeKind.Unspecified))
                                 .ToArray();
                    }
                }
                return item;
            }
            catch (Google.GoogleApiRequestException ex)
            {
                // Only NotFound and Gone mean "no such event"; every other API error reaches the
                // caller.
                if (ex.HttpStatusCode != System.Net.HttpStatusCode.NotFound && ex.HttpStatusCode != System.Net.HttpStatusCode.Gone) throw;
                return null;
            }
        }

        /// <summary>
        /// Lists every event that shares the iCalendar UID (a master and its overrides can share
        /// one) and returns the one whose converted recurrence id equals recurrenceIdUtc. It
        /// returns null when nothing matches or when the API reports any request error.
        /// </summary>
        private EventItem GetItemByICalUid(Folder folder, String iCalUid, DateTime recurrenceIdUtc, CancellationToken cancellationToken)
        {
            try
            {
                var request = Service.Events.List((string)folder.dataObject.UniqueId);
                request.TimeZone = "Etc/UTC";
                request.ICalUID = iCalUid;
                var events = request.FetchWithCancellation(cancellationToken);

                if (events.Items != null)
                {
                    // The feed's own time zone is the default for converting its events; an
                    // unparsable or missing name falls back to UTC.
                    TimeZoneInfo defaultTimezone = EventConvert.ParseTimeZone(events.TimeZone) ?? TimeZoneInfo.Utc;
                    var evnt = events.Items.Where(item => EventConvert.ConvertEvent(folder, item, defaultTimezone).RecurrenceIdUtc == recurrenceIdUtc)
                                           .FirstOrDefault();
                    if (evnt != null)
                    {
                        return new EventItem(EventConvert.ConvertEvent(folder, evnt, defaultTimezone), evnt.Id, evnt.Updated);
                    }
                }
                return null;
            }
            catch (Google.GoogleApiRequestException)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes each item on the server and commits or reverts it in the delete context one item
        /// at a time, so items handled before an error or a cancellation keep their outcome.
        /// </summary>
        protected override void Delete(IItemDeleteContext<EventItem> deleteContext, Folder folder, IEnumerable<EventItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                if (cancellationToken.IsCancellationRequested) throw new CommandAbortedException();
                try
                {
                    var request = Service.Events.Delete((string)folder.dataObject.UniqueId, (string)item.DataObject.UniqueId);
                    // Attendees are notified only when the item carries the scheduling message
                    // flag.
                    request.SendNotifications = (item.SynchronizationFlags & SchedulingMessageFlag) != 0;
                    request.FetchWithCancellation(cancellationToken);
                    deleteContext.Commit(item);
                }
                catch (Google.GoogleApiRequestException ex)
                {
                    // An event that is already missing or gone counts as deleted, so the local
                    // delete is committed anyway.
                    if (ex.HttpStatusCode == System.Net.HttpStatusCode.NotFound || ex.HttpStatusCode == System.Net.HttpStatusCode.Gone)
                    {
                        deleteContext.Commit(item);
                    }
                    else if (ex.HttpStatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        // Forbidden means this account may not delete the event, so the local item
                        // is restored instead; any other status stops the loop by rethrowing.
                        deleteContext.Revert(item);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Before upload, makes sure the event names the calendar owner when the account is not its
        /// organizer. As an attendee, the organizer becomes "mailto:" plus the calendar id, and the
        /// first attendee that had the old organizer address gets the new address with all other
        /// fields kept. As an independent user, the owner is added as a required attendee whose
        /// status is needs-action. Organizer events are left unchanged.
        /// </summary>
        private void PatchOrganizer(Folder folder, EventItem eventItem)
        {
            if (eventItem.OrganizerAddress != null)
            {
                Attendee.Attendee attendee;
                var role = Accounts.AccountScheduleRole.GetRoleForAccount(eventItem, (Accounts.ISchedulingAccount)account, out attendee);

                if (role != ScheduleUserRole.Organizer)
                {
                    // Scheduling is suspended and the update opened before any change, then closed
                    // in reverse order at the end, so all edits apply as one update.
                    eventItem.SuspendScheduling();
                    eventItem.BeginUpdate();
                    if (role == ScheduleUserRole.Attendee)
                    {
                        var oldOrganizerAddress = eventItem.OrganizerAddress;
                        // If the calendar id does not form a valid URI, organizerAddress is null;
                        // the organizer is then cleared and the attendee swap below is skipped.
                        Uri.TryCreate("mailto:" + (string)folder.dataObject.UniqueId, UriKind.Absolute, out Uri organizerAddress);
                        eventItem.OrganizerAddress = organizerAddress;
                        if (organizerAddress != null)
                        {
                            foreach (var att in eventItem.Attendees)
                            {
                                if (UriCompare.UriEquals(att.AttendeeAddress, oldOrganizerAddress))
                                {
                                    eventItem.Attendees.Remove(att);
                                    eventItem.Attendees.Add(new Attendee.Attendee(
                                        att.DisplayName,
                                        organizerAddress,
                                        att.Type,
                                        att.Role,
                                        att.PartStatus,
                                        att.Rsvp,
                                        att.DelegatedTo,
                                        att.DelegatedFrom,
                                        att.SentBy,
                                        att.LastSequence,
                                        att.LastDtStamp,
                                        att.ScheduleStatus,
                                        att.ScheduleAgent
                                    ));
                                    // Leaving the loop right after Remove and Add means
                                    // enumeration never continues over the changed collection, and
                                    // only the first match is replaced.
                                    break;
                                }
                            }
                        }
                    }
                    else if (role == ScheduleUserRole.Independent)
                    {
                        Uri.TryCreate("mailto:" + (string)folder.dataObject.UniqueId, UriKind.Absolute, out Uri organizerAddress);
                        eventItem.Attendees.Add(new Attendee.Attendee("", organizerAddress, new Attendee.AttendeeType(Attendee.StandardAttendeeType.Individual), new Attendee.AttendeeRole(Attendee.StandardAttendeeRole.RequiredParticipant), new Attendee.AttendeePartStatus(Attendee.StandardAttendeePartStatus.NeedsAction), false, new Uri[] { }, new Uri[] { }, null, int.MinValue, DateTime.MinValue, "", Attendee.ScheduleAgent.Client));
                    }

                    eventItem.EndUpdate();
                    eventItem.ResumeScheduling();
                }
            }
        }

        /// <summary>
        /// Uploads each item in a retry loop: a continue inside the catch block repeats the attempt
        /// with an adopted server id, and any break moves on to the next item. The organizer patch
        /// is applied again on every attempt.
        /// </summary>
        protected override void Upload(IItemUploadContext<EventItem> uploadContext, Folder folder, IEnumerable<EventItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                if (((int)item.Flags & LockedItemFlag) != 0) continue;
                // An overridden instance with no parent item cannot be matched to a recurring
                // event id, so it is skipped.
                if (item.ParentItem == null && item.Type == RecurringItemType.Overridden) continue;
                if (cancellationToken.IsCancellationRequested) throw new CommandAbortedException();
                while (true)
                {
                    PatchOrganizer(folder, item);
                    try
                    {
                        var evnt = ConvertEvent(folder, item);

                        Google.Apis.Requests.ServiceRequest<Google.Apis.Calendar.v3.Data.Event> req;
                        bool sendNotifications = (((ISynchronizableRepositoryItem)item.DataObject).SynchronizationFlags & SchedulingMessageFlag) != 0;

                        // An instance of a recurring event is updated through the server instance
                        // whose original start matches its recurrence id, not through its own id.
                        if (item.ParentItem != null)
                        {
                            var instancesRequest = Service.Events.Instances((string)folder.dataObject.UniqueId, evnt.RecurringEventId);
                            // A floating recurrence id at midnight counts as a date-only instance
                            // and is sent as yyyy-MM-dd; any other value is sent as a full UTC
                            // timestamp with a trailing Z.
                            if (object.Equals(item.RecurrenceIdTimeZone, TimeZoneConvert.Floating) && item.RecurrenceIdUtc.TimeOfDay == TimeSpan.Zero)
                            {
                                instancesRequest.OriginalStart = item.RecurrenceIdUtc.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                instancesRequest.OriginalStart = item.RecurrenceIdUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);
                            }

                            var instances = instancesRequest.FetchWithCancellation(cancellationToken).Items;

                            // No matching instance means the occurrence no longer exists on the
                            // server, so the item is reverted by reloading the server copy through
                            // GetItem.
                            if (instances == null || instances.FirstOrDefault() == null)
                            {
                                // Deleted
                                uploadContext.Revert(item, id => GetItem(folder, (string)id, cancellationToken));
                                break;
                            }

                            var instance = instances.First();
                            evnt.Id = instance.Id;
                            // The sequence sent is never lower than the server's; for example,
                            // local 3 and server 5 send 5.
                            evnt.Sequence = Math.Max(item.ComponentSequence, instance.Sequence.Value);
                            var upRequest = Service.Events.Update(evnt, (string)folder.dataObject.UniqueId, instance.Id);
                            upRequest.SendNotifications = sendNotifications;
                            req = upRequest;
                        }
                        else if (item.DataObject.UniqueId != null)
                        {
                            var upRequest = Service.Events.Update(evnt, (string)folder.dataObject.UniqueId, (string)item.DataObject.UniqueId);
                            upRequest.SendNotifications = sendNotifications;
                            req = upRequest;
                        }
                        else if (evnt.Organizer != null && !Object.Equals(item.OrganizerAddress, new Uri("mailto:" + (string)folder.dataObject.UniqueId)))
                        {
                            req = Service.Events.Import(evnt, (string)folder.dataObject.UniqueId);
                        }
                        else
                        {
                            var inRequest = Service.Events.Insert(evnt, (string)folder.dataObject.UniqueId);
                            inRequest.SendNotifications = sendNotifications;
                            req = inRequest;
                        }

                        if (account.Configuration.EnableLog)
                        {
                            Trace.WriteLine("Event: " + this.Service.SerializeObject(evnt));
                        }
                        // The response is limited to the fields read below.
                        req.FieldsMask = "id,updated,etag,sequence";
                        var response = req.FetchWithCancellation(cancellationToken);
                        item.DataObject.UniqueId = response.Id;
                        item.DataObject.VersionId = response.Updated;
                        var lowestSynchronizationFlags = item.DataObject.SynchronizationFlags;
                        // The scheduling message flag is cleared now that the request has been
                        // sent, so a later upload does not notify attendees again.
                        item.DataObject.SynchronizationFlags = lowestSynchronizationFlags & ~SchedulingMessageFlag;
                        if (response.Sequence != null)
                        {
                            item.DataObject.ComponentSequence = (int)response.Sequence;
                        }
                        // The commit passes "componentSequence" together with the item, whose
                        // sequence was just updated from the response.
                        uploadContext.Commit(item, "componentSequence");
                        break;
                    }
                    catch (Google.GoogleApiRequestException ex)
                    {
                        // Forbidden means the server refused the change, so the item is reverted
                        // to the server copy through GetItem.
                        if (ex.HttpStatusCode == System.Net.HttpStatusCode.Forbidden)
                        {
                            uploadContext.Revert(item, id => GetItem(folder, (string)id, cancellationToken));
                            break;
                        }
                        else if (ex.HttpStatusCode == System.Net.HttpStatusCode.BadRequest)
                        {
                            // A bad request is handled as a possible clash with an event that
                            // already exists under the same UID and recurrence id. When one is
                            // found, the item takes its id and its X-GOOGLE properties in place of
                            // its own, is committed, and the loop retries, now as an update. When
                            // none is found, the error is rethrown.
                            var existingItem = GetItemByICalUid(folder, item.ComponentUid, item.RecurrenceId, cancellationToken);
                            if (existingItem != null)
                            {
                                item.DataObject.UniqueId = existingItem.DataObject.UniqueId;

                                var existingEvent = item.Calendar;
                                existingEvent.Components.Find<VObject.CalendarComponents.ScheduleComponent>().Properties.RemoveAll(prop => prop.Name.StartsWith("X-GOOGLE", StringComparison.OrdinalIgnoreCase));
                                existingEvent.Components.Find<VObject.CalendarComponents.ScheduleComponent>().Properties.AddRange(existingItem.Calendar.Components.Find<VObject.CalendarComponents.ScheduleComponent>().Properties.Where(prop => prop.Name.StartsWith("X-GOOGLE", StringComparison.OrdinalIgnoreCase)).Select(p => p.Clone()));
                                item.DataObject.Calendar = existingEvent;
                                uploadContext.Commit(item);
                                continue;
                            }
                            else
                                throw;
                        }
                        else if (ex.HttpStatusCode == System.Net.HttpStatusCode.Conflict)
                        {
                            // On a conflict the UID is looked up, including deleted events.
                            // Exactly one match gives the id to retry with and raises the local
                            // sequence to at least the server's. Zero or several matches fall
                            // through to the break below, and the item is neither committed nor
                            // reverted.
                            var request = Service.Events.List((string)folder.dataObject.UniqueId);
                            request.ICalUID = item.ComponentUid;
                            request.ShowDeleted = true;
                            var response = request.FetchWithCancellation(cancellationToken);
                            if (response.Items != null && response.Items.Count == 1)
                            {
                                // Retry with put
                                item.DataObject.UniqueId = response.Items[0].Id;
                                item.DataObject.ComponentSequence = Math.Max(item.DataObject.ComponentSequence, (int)response.Items[0].Sequence);
                                continue;
                            }
                        }
                        else if (ex.HttpStatusCode == System.Net.HttpStatusCode.PreconditionFailed)
                        {
                            // The error is recorded on the item with its summary, start, folder
                            // path and the server's message, and the loop then moves on to the
                            // next item.
                            uploadContext.Error(item, String.Format(global::RenriVel.Resources.Protocols.Gdata_base.UploadEventError, item.Summary, item.StartLocal, folder.DisplayPath, ex.RequestError.Message), true);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // Reached after a precondition failure or a conflict that could not be
                    // resolved; successful and reverted paths have already left the loop.
                    break;
                }
            }
        }

        private Google.Apis.Calendar.v3.Data.Event ConvertEvent(Folder folder, IEvent evnt)
        {
            return EventConvert.ConvertEvent(folder, evnt);
        }

        private IEvent ConvertEvent(Folder folder, Google.Apis.Calendar.v3.Data.Event evnt, TimeZoneInfo defaultTimezone)
        {
            return EventConvert.ConvertEvent(folder, evnt, defaultTimezone);
        }

        /// <summary>
        /// Converts lazily: each event becomes an EventItem only as the caller enumerates, using
        /// the feed's time zone or UTC when it is absent or unparsable.
        /// </summary>
        private IEnumerable<EventItem> EventsToItems(Folder folder, IEnumerable<Google.Apis.Calendar.v3.Data.Event> events, String defaultTimezoneName)
        {
            var defaultTimezone = EventConvert.ParseTimeZone(defaultTimezoneName) ?? TimeZoneInfo.Utc;

            foreach (var evnt in events)
            {
                var item = new EventItem(ConvertEvent(folder, evnt, defaultTimezone), evnt.Id, evnt.Updated);
                yield return item;
            }
        }

        /// <summary>
        /// Reads the event list page by page and feeds each page to the sync context. The stored
        /// content version holds the UTC ticks of the last complete feed's Updated time and decides
        /// between a full and an incremental run.
        /// </summary>
        protected override void Synchronize(IItemSynchronizeContext<EventItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
        {
            var request = Service.Events.List((string)folder.dataObject.UniqueId);

            DateTime updatedMinUtc;
            SynchronizationType synchronizationType;
            // A missing or non-Int64 version, or one more than 27 days old, forces a full run; a
            // version 20 days old gives an incremental run, while one 30 days old lies 3 days past
            // the limit and does not.
            if (!(folder.dataObject.ContentVersionId is Int64) ||
                !((updatedMinUtc = new DateTime((Int64)folder.dataObject.ContentVersionId, DateTimeKind.Utc)).AddDays(27) >= DateTime.UtcNow)) // Expires at 28 days
            {
                synchronizationType = SynchronizationType.Slow;
            }
            else
            {
                request.UpdatedMin = updatedMinUtc.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffK", CultureInfo.InvariantCulture);
                synchronizationType = SynchronizationType.Incremental;
            }

            // Deleted events must be listed so that incremental runs can see removals.
            request.ShowDeleted = true;
            request.TimeZone = "Etc/UTC";

            while (true)
            {
                try
                {
                    Google.Apis.Calendar.v3.Data.Events feed = request.FetchWithCancellation(cancellationToken);

                    if (feed.Items != null)
                    {
                        synchronizeContext.ItemCountEstimate += feed.Items.Count;
                        // Changes are detected by comparing each event's Updated string to the
                        // stored version. Only cancelled events without a recurring event id are
                        // reported as deletions, so cancelled instances of recurring events are
                        // not treated as whole-item deletions.
                        synchronizeContext.Synchronize(
                            synchronizationType,
                            feed.Items,
                            e => e.Id,
                            e => null,
                            (e, v) => !Object.Equals(e.Updated, v),
                            e => e.Status == "cancelled" && e.RecurringEventId == null,
                            e => EventsToItems(folder, e, feed.TimeZone)
                        );
                    }

                    // Later pages are passed to the context as incremental, and UpdatedMin is
                    // cleared because the page token is used to continue the listing.
                    if (feed.NextPageToken != null)
                    {
                        synchronizationType = SynchronizationType.Incremental;
                        request.PageToken = feed.NextPageToken;
                        request.UpdatedMin = null;
                    }
                    else
                    {
                        // Only the final page's Updated time is stored, as UTC ticks, so an
                        // interrupted run leaves the old version in place for the next attempt.
                        synchronizeContext.ContentVersionId = DateTime.Parse(feed.Updated,
                            System.Globalization.DateTimeFormatInfo.InvariantInfo,
                            System.Globalization.DateTimeStyles.AdjustToUniversal).Ticks;

                        break;
                    }
                }
                catch (Google.GoogleApiRequestException ex)
                {
                    // The Gone reason for an UpdatedMin that is too old restarts the listing as a
                    // full run. The UpdatedMin check lets this happen at most once, so a second
                    // such error is rethrown.
                    if (ex.HttpStatusCode == System.Net.HttpStatusCode.Gone &&
                        ex.RequestError.Errors.Count > 0 &&
                        ex.RequestError.Errors[0].Reason == "updatedMinTooLongAgo" &&
                        request.UpdatedMin != null)
                    {
                        // Sync token expired, perform a full sync
                        request.UpdatedMin = null;
                        synchronizationType = SynchronizationType.Slow;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a free/busy query as a command; the action fills freebusyInfo, and the completion
        /// callback hands it over only when the command ran to completion, otherwise it passes the
        /// failure arguments on.
        /// </summary>
        public void GetFreeBusy(DateTime startUtc, DateTime endUtc, Uri[] attendees, String maskUid, CancellationToken cancellationToken1, Action<FreeBusyCompletionEventArgs> completed)
        {
            var freebusyInfo = new List<IFreebusy>();
            RunRequest(
                (status, cancellationToken) =>
                {
                    // Only mailto attendees are queried; Substring(7) drops the seven characters
                    // of "mailto:" to get the calendar id.
                    var query = new Google.Apis.Calendar.v3.Data.FreeBusyRequest()
                    {
                        TimeMin = startUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture),
                        TimeMax = endUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture),
                        Items = attendees.Where(a => a.Scheme == "mailto").Select(a => new Google.Apis.Calendar.v3.Data.FreeBusyRequestItem() { Id = a.OriginalString.Substring(7) }).ToList()
                    };
                    var request = Service.Freebusy.Query(query);
                    var response = request.FetchWithCancellation(cancellationToken);

                    // Maps each calendar id to its group key; calendars in no group map to
                    // themselves, so each result belongs to exactly one key for the grouping
                    // below.
                    var calendarToGroup = new Dictionary<string, string>();

                    if (response.Groups != null)
                    {
                        foreach (var group in response.Groups)
                        {
                            foreach (var calendar in group.Value.Calendars)
                            {
                                calendarToGroup.Add(calendar, group.Key);
                            }
                        }
                    }

                    foreach (var calendar in response.Calendars)
                    {
                        if (!calendarToGroup.ContainsKey(calendar.Key))
                        {
                            calendarToGroup.Add(calendar.Key, calendar.Key);
                        }
                    }

                    var calendarGroups = response.Calendars.GroupBy(c => calendarToGroup[c.Key]);

                    foreach (var calendarGroup in calendarGroups)
                    {
                        var periods = new List<IFreebusyPeriod>();
                        // Status strings take the form code;text. The first calendar in a group
                        // that reports errors sets a failure status from its error domain and ends
                        // the group, and busy periods gathered before it are kept.
                        var requestStatus = "2.0;Success";

                        foreach (var calendar in calendarGroup)
                        {
                            if (calendar.Value.Errors != null && calendar.Value.Errors.Count > 0)
                            {
                                requestStatus = "5.3;" + calendar.Value.Errors[0].Domain;
                                break;
                            }
                            // Busy times are parsed in exact UTC form and kept as UTC values.
                            periods.AddRange(calendar.Value.Busy.Select(p => new FreebusyPeriod(DateTime.ParseExact(p.Start, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal), DateTime.ParseExact(p.End, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal), new FreebusyType(StandardFreebusyType.Busy))));
                        }

                        // One free/busy entry is produced per group key, addressed as a mailto URI
                        // and covering the whole requested range.
                        freebusyInfo.Add(new Freebusy(new Uri("mailto:" + calendarGroup.Key), startUtc, endUtc, periods, requestStatus));
                    }
                },
                cancellationToken1,
                completionEventArgs =>
                {
                    if (completed != null)
                    {
                        if (completionEventArgs.CompletionStatus != CompletionStatus.RanToCompletion)
                        {
                            completed(new FreeBusyCompletionEventArgs(completionEventArgs));
                        }
                        else
                        {
                            completed(new FreeBusyCompletionEventArgs(freebusyInfo.ToArray()));
                        }
                    }
                },
                global::RenriVel.Resources.Protocols.Gdata_base.FreeBusyError
            );
        }
    }
}
