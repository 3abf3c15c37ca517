/*
 * Keeps a Google Calendar folder and local schedule items in step through the Calendar v3 API.
 * Synchronize reads the folder's events page by page, either incrementally from the stored content
 * version or as a full slow sync. It hands each page to the synchronize context, which matches
 * events by Google id, treats a changed Updated stamp as a change and builds EventItem objects
 * through EventsToItems. Upload and Delete send local changes back and commit or revert each item
 * on their context; after refusals they reload server state with GetItem or look events up by
 * iCalendar UID. GetFreeBusy queries busy periods for mailto attendees and reports them through a
 * callback, and the Service property is read by every request without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Data;
using RenriVel.Utils;
using RenriVel.iCalendar;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Freebusy;
using RenriVel.TimeZone;
using MailExceptions;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using GEvent = Google.Apis.Calendar.v3.Data.Event;
using JsonEvent = Newtonsoft.Json.Linq.JObject;
using IEvent = RenriVel.Schedule.Event.IEvent;
using RenriVel.Mail;
using Google.Apis.Requests;
using RenriVel.Stores;
using System.Threading;
using RenriVel.ExceptionUtils;
using RenriVel.Storage.Application.Recurrence;

namespace RenriVel.Protocols.Gdata
{
    /// <summary>
    /// Item synchronizer for Google calendar folders; each event request uses the folder's UniqueId
    /// as the calendar id, and that id prefixed with mailto: is also treated as the calendar's own
    /// address.
    /// </summary>
    internal class CalendarItemSynchronizer : ItemSynchronizer<EventItem, IScheduleRepositoryItem>
    {
        #region Properties

        /// <summary>
        /// Google Calendar API client shared by every request in this class; nothing here assigns
        /// it, so it has to be set before any synchronization, upload, delete or free/busy call.
        /// </summary>
        public CalendarService Service { get; set; }

        #endregion  // Properties

        #region Constructors

        /// <summary>
        /// The account is kept by the base class and later cast back to GdataAccount for commands
        /// and for the organizer role check.
        /// </summary>
        public CalendarItemSynchronizer(GdataAccount account)
            : base(account)
        {
        }

        #endregion  // Constructors

        /// <override></override>
        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            // Every request action runs inside a GenericGapiCommand bound to this account, which
            // also receives the cancellation token and the error format with its parameters.
            return new GenericGapiCommand((GdataAccount)account, action, cancellationToken, errorFormat, errorParams);
        }

        /// <summary>
        /// Retrieves a Google Event as an EventItem.
        /// </summary>
        /// <param name="uniqueId">The unique ID.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns></returns>
        private EventItem GetItem(Folder folder, string uniqueId, CancellationToken cancellationToken)
        {
            // Fetches one event with times in UTC and wraps it as an EventItem keyed by the Google
            // id and the Updated stamp. For a recurring event it also lists the instances,
            // including deleted ones, so that cancelled instances become the exception recurrence
            // ids. It returns null when the fetch yields nothing or the server answers 404 or 410;
            // Upload passes it to Revert as the callback that reloads an item.
            try
            {
                var request = Service.Events.Get((string)folder.dataObject.UniqueId, uniqueId);
                // Requesting times in UTC matches the Utc default zone handed to ConvertEvent
                // below.
                request.TimeZone = "Etc/UTC";
                var evnt = FetchHelper.FetchWithCancellation(request, cancellationToken);
                if (evnt == null)
                    return null;
                var item = new EventItem(ConvertEvent(folder, evnt, System.TimeZoneInfo.Utc), account, evnt.Id, evnt.Updated);
                // Only an event with recurrence rules has instances, so single events skip the
                // second request.
                if (evnt.Recurrence != null)
                {
                    var instancesRequest = Service.Events.Instances((string)folder.dataObject.UniqueId, uniqueId);
                    instancesRequest.ShowDeleted = true;
                    var instances = FetchHelper.FetchWithCancellation(instancesRequest, cancellationToken);
                    if (instances != null && instances.Items != null)
                    {
                        var defaultTimezone = (EventConvert.ParseTimeZone(instances.TimeZone) ?? System.TimeZoneInfo.Utc);
                        var items = instances.Items.ToArray();
                        // Only cancelled entries that belong to a series (RecurringEventId set)
                        // count as excluded occurrences; live instances are ignored here.
                        item.Recurrence.ExceptionRecurrenceIds = items.Where(i => i.Status == "cancelled" && i.RecurringEventId != null).Select(i =>
                            {
                                System.TimeZoneInfo tzi;
                                DateTime date = EventConvert.ConvertDateTime(i.OriginalStartTime, out tzi);
                                // The original start is treated as UTC, moved into the master's
                                // start zone and marked Unspecified, so it is stored as a
                                // wall-clock time. For example, 14:00 UTC with a start zone at
                                // UTC+2 becomes 16:00.
                                date = DateTime.SpecifyKind(System.TimeZoneInfo.ConvertTimeFromUtc(date, item.StartTimeZone), DateTimeKind.Unspecified);
                                return date;
                            }).ToArray();
                    }
                }
                return item;
            }
            catch (Google.GoogleApiRequestException e)
            {
                // 404 and 410 both mean the event no longer exists on the server and give null;
                // any other API error propagates to the caller.
                if (e.HttpStatusCode != System.Net.HttpStatusCode.NotFound && e.HttpStatusCode != System.Net.HttpStatusCode.Gone)
                    throw;
                return null;
            }
        }

        /// <summary>
        /// Gets the event by Ical Uid.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="iCalUid">The iCalendar UID.</param>
        /// <param name="recurrenceIdUtc">The recurrence ID in UTC.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        private EventItem GetItemByICalUid(Folder folder, string iCalUid, DateTime recurrenceIdUtc, CancellationToken cancellationToken)
        {
            // Finds the event in the folder that has the given iCalendar UID and recurrence id. A
            // series master and its exceptions share one UID, so every listed event is converted
            // and compared on RecurrenceIdUtc, and the first match wins. Unlike GetItem, it
            // returns null on any API error.
            try
            {
                var request = Service.Events.List((string)folder.dataObject.UniqueId);
                request.TimeZone = "Etc/UTC";
                request.ICalUID = iCalUid;
                var events = FetchHelper.FetchWithCancellation(request, cancellationToken);
                // When Items is null there is no candidate and the method returns null.
                if (events.Items != null)
                {
                    // The calendar time zone in the response fills in for times that carry no zone
                    // of their own; when ParseTimeZone yields null, UTC is used.
                    var defaultTimezone = (EventConvert.ParseTimeZone(events.TimeZone) ?? System.TimeZoneInfo.Utc);
                    var evnt = events.Items.Where(item => EventConvert.ConvertEvent(folder, item, defaultTimezone).RecurrenceIdUtc == recurrenceIdUtc).FirstOrDefault();
                    if (evnt != null)
                        return new EventItem(EventConvert.ConvertEvent(folder, evnt, defaultTimezone), account, evnt.Id, evnt.Updated);
                }
                return null;
            }
            catch (Google.GoogleApiRequestException)
            {
                return null;
            }
        }

        /// <override></override>
        protected override void Delete(IItemDeleteContext<EventItem> deleteContext, Folder folder,
            IEnumerable<EventItem> items, CancellationToken cancellationToken)
        {
            // Deletes the items one request at a time and checks cancellation before each one. A
            // success, 404 or 410 commits the deletion, because the event is gone from Google in
            // all three cases. A 403 reverts the item on the context and moves on, while any other
            // error is rethrown and leaves the remaining items unprocessed.
            foreach (var item in items)
            {
                if(cancellationToken.IsCancellationRequested)
                    throw new CommandAbortedException();
                try
                {
                    var deleteRequest = Service.Events.Delete((string)folder.dataObject.UniqueId, (string)item.DataObject.UniqueId);
                    // Bit 0x02 of the item's synchronization flags controls whether Google sends
                    // notifications for this deletion.
                    deleteRequest.SendNotifications = ((item.SynchronizationFlags & (ulong)0x02) != 0ul);
                    var t = FetchHelper.FetchWithCancellation(deleteRequest, cancellationToken);
                    deleteContext.Commit(item);
                }
                catch (Google.GoogleApiRequestException e)
                {
                    if (e.HttpStatusCode == System.Net.HttpStatusCode.NotFound ||
                        e.HttpStatusCode == System.Net.HttpStatusCode.Gone)
                    {
                        deleteContext.Commit(item);
                        continue;
                    }
                    else if (e.HttpStatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        deleteContext.Revert(item);
                        continue;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Patches the organizer to be the same as the account address
        /// if the calendar is the owner.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="eventItem"></param>
        private void PatchOrganizer(Folder folder, EventItem eventItem)
        {
            // Runs only when the event has an organizer, and acts on the account's role as
            // reported by ScheduleUtils. As Organizer, the organizer address becomes mailto: plus
            // the calendar id, and attendee entries that carried the old address follow it. As
            // None, the calendar is added as an attendee; as Attendee, the event is left
            // untouched. The edits sit inside SuspendScheduling/BeginUpdate and
            // EndUpdate/ResumeScheduling so they are applied as one update.
            if (eventItem.OrganizerAddress != null)
            {
                IAttendee accountAttendee;
                var role = ScheduleUtils.GetRoleForAccount(eventItem, (GdataAccount)account, out accountAttendee);
                if (role != ScheduleUserRole.Attendee)
                {
                    eventItem.SuspendScheduling();
                    eventItem.BeginUpdate();
                    if (role == ScheduleUserRole.Organizer)
                    {
                        var oldOrganizerAddress = eventItem.OrganizerAddress;
                        Uri newOrganizerAddress;
                        // TryCreate leaves the address null when the calendar id does not form an
                        // absolute URI; the organizer is then set to null and the attendee loop is
                        // skipped.
                        Uri.TryCreate("mailto:" + folder.dataObject.UniqueId, UriKind.Absolute, out newOrganizerAddress);
                        eventItem.OrganizerAddress = newOrganizerAddress;
                        if (newOrganizerAddress != null)
                        {
                            // Keep the organizer's own attendee entry in sync with the new address
                            foreach (IAttendee attendee in eventItem.Attendees)
                            {
                                if (UriCompare.Equals(attendee.AttendeeAddress, oldOrganizerAddress))
                                    attendee.AttendeeAddress = newOrganizerAddress;
                            }
                        }
                    }
                    else if (role == ScheduleUserRole.None)
                    {
                        Uri calendarAddress;
                        Uri.TryCreate("mailto:" + folder.dataObject.UniqueId, UriKind.Absolute, out calendarAddress);
                        // The added attendee has no contact, an empty name, role and participation
                        // status None, and empty or minimum values for the remaining fields.
                        eventItem.Attendees.Add(new AttendeeComposer((RenriVel.Contact.IContact)null, "", calendarAddress,
                            new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.None),
                            new AttendeePartStatus(StandardAttendeePartStatus.None), false, new Uri[0], new Uri[0], null,
                            int.MinValue, DateTime.MinValue, "", ScheduleAgent.None));
                    }
                    // These calls close the pair opened above, in reverse order.
                    eventItem.EndUpdate();
                    eventItem.ResumeScheduling();
                }
            }
        }

        /// <override></override>
        protected override void Upload(IItemUploadContext<EventItem> uploadContext, Folder folder, IEnumerable<EventItem> items, CancellationToken cancellationToken)
        {
            // Each eligible item goes through a retry loop: patch the organizer, convert, choose
            // an instance update, update, import or insert, then send the request with a field
            // mask. On success the returned id, Updated stamp and sequence are stored and the item
            // is committed. The loop repeats only when a 400 is recovered through a UID lookup or
            // a 409 resolves to exactly one existing event; every other outcome breaks or throws.
            foreach (var item in items)
            {
                if (
                    // Do not upload events marked for deletion
                    (item.Flags & ScheduleObjectFlags.Deleted) == 0 &&
                    // Ignore exceptions discovered on disk of a recurring event
                    (item.ParentItem != null || item.Type != RenriVel.Schedule.Recurrence.RecurringItemType.Overridden))
                {
                    if(cancellationToken.IsCancellationRequested)
                        throw new CommandAbortedException();

                    // Every retry starts again from PatchOrganizer and ConvertEvent, so a UniqueId
                    // or sequence changed by a recovery step is part of the next request.
                    for (;;)
                    {
                        PatchOrganizer(folder, item);
                        try
                        {
                            var evnt = ConvertEvent(folder, (IEvent)item);
                            // This is the same notification bit that Delete reads; after a
                            // successful upload it is cleared so that notifications are not
                            // requested again.
                            var sendNotifications = ((item.DataObject.SynchronizationFlags & (ulong)0x02) != 0ul);
                            ServiceRequest<GEvent> request;
                            if (item.ParentItem != null)
                            {
                                // An exception of a series is sent as an update of the matching
                                // Google instance, found by querying the instances at the item's
                                // original start.
                                var instanceRequest = Service.Events.Instances((string)folder.dataObject.UniqueId, evnt.RecurringEventId);
                                // A floating recurrence id at midnight is sent as a date only
                                // (yyyy-MM-dd), as for all-day events; any other value is sent as
                                // a full UTC timestamp ending in Z.
                                instanceRequest.OriginalStart = item.RecurrenceIdTimeZone.Equals(TimeZone.TimeZoneConvert.Floating) && item.RecurrenceIdUtc.TimeOfDay == System.TimeSpan.Zero ? item.RecurrenceIdUtc.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture) : item.RecurrenceIdUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);
                                var instance = FetchHelper.FetchWithCancellation(instanceRequest, cancellationToken);
                                // If Google has no instance at that start, the item is reverted
                                // and reloaded through GetItem, and this item is abandoned.
                                if (instance == null || instance.Items == null || instance.Items.FirstOrDefault() == null)
                                {
                                    uploadContext.Revert(item, id => GetItem(folder, (string)id, cancellationToken));
                                    break;
                                }
                                var exevent = instance.Items.First();
                                evnt.Id = exevent.Id;
                                // Taking the larger of the local and server sequence keeps the
                                // value sent from dropping below the one Google already holds.
                                evnt.Sequence = Math.Max(item.ComponentSequence, exevent.Sequence.Value);
                                request = Service.Events.Update(evnt, (string)folder.dataObject.UniqueId, exevent.Id);
                                ((EventsResource.UpdateRequest)request).SendNotifications = sendNotifications;
                            }
                            else if (item.DataObject.UniqueId != null)
                            {
                                // Update existing item
                                request = Service.Events.Update(evnt, (string)folder.dataObject.UniqueId, (string)item.DataObject.UniqueId);
                                ((EventsResource.UpdateRequest)request).SendNotifications = sendNotifications;
                            }
                            else if (evnt.Organizer != null && !UriCompare.Equals(item.OrganizerAddress, new System.Uri("mailto:" + (string)folder.dataObject.UniqueId)))
                            {
                                // Import invitations from other organizers
                                request = Service.Events.Import(evnt, (string)folder.dataObject.UniqueId);
                            }
                            else
                            {
                                // Add new item to Google
                                request = Service.Events.Insert(evnt, (string)folder.dataObject.UniqueId);
                                ((EventsResource.InsertRequest)request).SendNotifications = sendNotifications;
                            }
                            // With logging enabled, the whole serialized event is written to trace
                            // output before it is sent.
                            if (account.Configuration.EnableLog)
                                System.Diagnostics.Trace.WriteLine("Event: " + Service.SerializeObject(evnt));

                            // The field mask trims the response; the code below reads only id,
                            // updated and sequence from it.
                            request.FieldsMask = "id,updated,etag,sequence";
                            var retVal = FetchHelper.FetchWithCancellation(request, cancellationToken);
                            // Storing the server id and Updated stamp lets the next Synchronize
                            // recognise this version as unchanged.
                            item.DataObject.UniqueId = retVal.Id;
                            item.DataObject.VersionId = retVal.Updated;
                            item.DataObject.SynchronizationFlags &= ~(ulong)0x02;
                            if(retVal.Sequence.HasValue)
                                item.DataObject.ComponentSequence = (int)retVal.Sequence.Value;
                            // componentSequence is listed as a changed field because it may just
                            // have been replaced by the server's value.
                            uploadContext.Commit(item, new string[] { "componentSequence" });
                            break;
                        }
                        catch (Google.GoogleApiRequestException e)
                        {
                            // On a 403 the local change is reverted and the item is reloaded from
                            // Google through GetItem.
                            if (e.HttpStatusCode == System.Net.HttpStatusCode.Forbidden)
                            {
                                uploadContext.Revert(item, id => GetItem(folder, (string)id, cancellationToken));
                                break;
                            }
                            else if (e.HttpStatusCode == System.Net.HttpStatusCode.BadRequest)
                            {
                                // Cannot find the event. It might be created by an attendee of the event.
                                EventItem gevent = GetItemByICalUid(folder, item.ComponentUid, item.RecurrenceId, cancellationToken);
                                // When an event with the same UID and recurrence id is found, the
                                // item takes its Google id and its X-GOOGLE properties. Local
                                // X-GOOGLE properties are removed first so they are not
                                // duplicated. The item is then committed and the loop retries,
                                // this time as an update of that event; if nothing is found, the
                                // 400 is rethrown.
                                if (gevent != null)
                                {
                                    // Update UID
                                    item.DataObject.UniqueId = gevent.DataObject.UniqueId;
                                    var calendar = item.Calendar;
                                    calendar.GetFirstScheduleComponent().Properties.RemoveAll(prop => prop.Name.StartsWith("X-GOOGLE", StringComparison.OrdinalIgnoreCase));
                                    calendar.GetFirstScheduleComponent().Properties.AddRange(gevent.Calendar.GetFirstScheduleComponent().Properties.Where(prop => prop.Name.StartsWith("X-GOOGLE", StringComparison.OrdinalIgnoreCase)));
                                    item.DataObject.Calendar = calendar;
                                    uploadContext.Commit(item, new string[0]);
                                    continue;
                                }
                                throw;
                            }
                            else if (e.HttpStatusCode == System.Net.HttpStatusCode.Conflict)
                            {
                                // On a 409, events with the same iCalendar UID are listed,
                                // including deleted ones. With exactly one match, the item adopts
                                // its id and the higher sequence and retries as an update;
                                // otherwise the item is left without a commit or a revert.
                                var eventsRequest = Service.Events.List((string)folder.dataObject.UniqueId);
                                eventsRequest.ICalUID = item.ComponentUid;
                                eventsRequest.ShowDeleted = true;
                                var events = FetchHelper.FetchWithCancellation(eventsRequest, cancellationToken);
                                if (events.Items != null && events.Items.Count == 1)
                                {
                                    item.DataObject.UniqueId = events.Items[0].Id;
                                    item.DataObject.ComponentSequence = Math.Max(item.DataObject.ComponentSequence, (int)events.Items[0].Sequence.Value);
                                    continue;
                                }
                                break;
                            }
                            else if (e.HttpStatusCode == System.Net.HttpStatusCode.PreconditionFailed)
                            {
                                // A 412 is reported to the current worker status with the event
                                // summary, local start, folder path and server message, and
                                // processing moves on to the next item.
                                WorkerStatus.ThreadInstance.ReportException(new OperationException(String.Format(RenriVel.Resources.Protocols.Gdata_base.UploadEventError, item.Summary, item.StartLocal, folder.DisplayPath, e.RequestError.Message)));
                                break;
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the event to a Google event.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="evnt">The event to convert.</param>
        /// <returns></returns>
        private GEvent ConvertEvent(Folder folder, IEvent evnt)
        {
            return EventConvert.ConvertEvent(folder, evnt);
        }

        /// <summary>
        /// Converts the Google event to a schedule event.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="evnt">The event to convert.</param>
        /// <returns></returns>
        private IEvent ConvertEvent(Folder folder, GEvent evnt, System.TimeZoneInfo defaultTimezone)
        {
            return EventConvert.ConvertEvent(folder, evnt, defaultTimezone);
        }

        /// <summary>
        /// Converts factory events to item events.
        /// </summary>
        /// <param name="events">The events.</param>
        /// <returns></returns>
        private IEnumerable<EventItem> EventsToItems(Folder folder, IEnumerable<GEvent> events, string defaultTimezoneName)
        {
            var defaultTimezone = (EventConvert.ParseTimeZone(defaultTimezoneName) ?? System.TimeZoneInfo.Utc);
            foreach (var item in events)
                yield return new EventItem(ConvertEvent(folder, item, defaultTimezone), account, item.Id, item.Updated);
        }

        /// <override></override>
        protected override void Synchronize(IItemSynchronizeContext<EventItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
        {
            // Lists the folder's events with deleted ones included and times in UTC. The content
            // version holds the ticks of the last feed's Updated time, and a value under 27 days
            // old turns this into an incremental request through UpdatedMin. Otherwise, or when no
            // version is stored, the whole list is read as a slow sync. Pages are followed through
            // NextPageToken, and only the last page saves a new content version.
            var request = Service.Events.List((string)folder.dataObject.UniqueId);
            var type = SynchronizationType.None;
            // No CtagId (version ID) means that we should do a slow sync, so don't restrict the time min
            if (folder.dataObject.ContentVersionId is long)
            {
                // Example: a version from 10 days ago gives an incremental sync, while one from 30
                // days ago fails the 27-day check and gives a slow sync.
                var updatedMin = new DateTime((long)folder.dataObject.ContentVersionId, DateTimeKind.Utc);
                // Do a slow sync when the last synchronization is more than 27 days old
                if (updatedMin.AddDays(27) >= DateTime.UtcNow)
                {
                    // The K specifier appends Z for a UTC value, giving an RFC 3339 timestamp with
                    // milliseconds.
                    request.UpdatedMin = updatedMin.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffK", CultureInfo.InvariantCulture);
                    type = SynchronizationType.Incremental;
                }
                else
                {
                    type = SynchronizationType.Slow;
                }
            }
            else
            {
                type = SynchronizationType.Slow;
            }
            // Including deleted events makes cancellations arrive in the feed so the context can
            // remove them locally.
            request.ShowDeleted = true;
            request.TimeZone = "Etc/UTC";
            for (;;)
            {
                try
                {
                    var feed = FetchHelper.FetchWithCancellation(request, cancellationToken);
                    if (feed.Items != null)
                    {
                        // The estimate grows page by page because the total count is not known in
                        // advance.
                        synchronizeContext.ItemCountEstimate += feed.Items.Count;
                        // The context matches events by Google id and treats a different Updated
                        // stamp as a change. It treats only cancelled events without a
                        // RecurringEventId as deletions, and builds items using the page's
                        // calendar time zone.
                        synchronizeContext.Synchronize(type, feed.Items, e => e.Id, (e, v) => !object.Equals(e.Updated, v), e => e.Status == "cancelled" && e.RecurringEventId == null, e => EventsToItems(folder, e, feed.TimeZone));
                    }
                    if (feed.NextPageToken == null)
                    {
                        // Saving the version only after the last page means an interrupted sync
                        // starts again from the previous version; the feed's Updated time is
                        // parsed as UTC, and its ticks become the next run's UpdatedMin.
                        synchronizeContext.ContentVersionId = DateTime.Parse(feed.Updated, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal).Ticks;
                        break;
                    }
                    // Later pages are passed as Incremental, so only the first page of a slow sync
                    // is marked Slow; UpdatedMin is cleared and the page token alone selects the
                    // next page.
                    type = SynchronizationType.Incremental;
                    request.PageToken = feed.NextPageToken;
                    request.UpdatedMin = null;
                }
                catch (Google.GoogleApiRequestException e)
                {
                    // A 410 with reason updatedMinTooLongAgo, while UpdatedMin is set, means the
                    // server refuses the window; the loop repeats the request without UpdatedMin
                    // as a slow sync. Any other error, including this one on a later page where
                    // UpdatedMin is already null, is rethrown.
                    if (e.HttpStatusCode == System.Net.HttpStatusCode.Gone &&
                        e.RequestError.Errors.Count > 0 && e.RequestError.Errors[0].Reason == "updatedMinTooLongAgo" && request.UpdatedMin != null)
                    {
                        request.UpdatedMin = null;
                        type = SynchronizationType.Slow;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <override></override>
        protected override bool ShouldSynchronize(Folder folder, SynchronizationPriority priority)
        {
            // For Foreground or High priority, the folder is synchronized when it has no
            // lastUpdated property or that value, read as ticks, is at least 15 minutes old. For
            // example, 10 minutes gives false. Other priorities are left to the base class.
            if (priority == SynchronizationPriority.Foreground || priority == SynchronizationPriority.High)
            {
                if (folder.dataObject.Properties.TryGetValue("lastUpdated", out object lastUpdated))
                {
                    return new DateTime((long)lastUpdated).AddMinutes(15) <= DateTime.UtcNow;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return base.ShouldSynchronize(folder, priority);
            }
        }

        /// <summary>
        /// Retrieves the free/busy information of the attendees.
        /// </summary>
        public void GetFreeBusy(DateTime startUtc, DateTime endUtc, Uri[] attendees, string maskUid, CancellationToken cancellationToken1, Action<FreeBusyCompletionEventArgs> completed)
        {
            // Runs a free/busy query as a request command. Only mailto attendees are sent, each
            // identified by the text after the seven characters of "mailto:". Calendars that
            // belong to a group in the response are reported under the group's key, and all others
            // under their own id. The busy periods collected in the closure's list reach the
            // completion callback.
            var freebusyInfo = new List<IFreebusy>();
            RunRequest(
                (status, cancellationToken) =>
                {
                    var request = new FreeBusyRequest()
                    {
                        TimeMin = startUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture),
                        TimeMax = endUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture),
                        Items = attendees.Where(a => a.Scheme == Uri.UriSchemeMailto).Select(a => new FreeBusyRequestItem() { Id = a.OriginalString.Substring(7) }).ToList()
                    };
                    var response = FetchHelper.FetchWithCancellation(Service.Freebusy.Query(request), cancellationToken);
                    // Maps each calendar id to the group that reports it; group membership is
                    // filled in first, so it takes precedence over the calendar's own id.
                    var calendarToGroup = new Dictionary<string, string>();
                    if (response.Groups != null)
                    {
                        foreach (var t1 in response.Groups)
                        {
                            foreach (var t2 in t1.Value.Calendars)
                                calendarToGroup.Add(t2, t1.Key);
                        }
                    }
                    foreach (var t1 in response.Calendars)
                    {
                        if (!calendarToGroup.ContainsKey(t1.Key))
                            calendarToGroup.Add(t1.Key, t1.Key);
                    }
                    // Example: calendars A and B listed in group G produce a single Freebusy for
                    // mailto:G that holds the busy periods of both.
                    foreach (var g in response.Calendars.GroupBy(c => calendarToGroup[c.Key]))
                    {
                        var busyInfo = new List<IFreebusyPeriod>();
                        var statusCode = "2.0;Success";
                        foreach (var t in g)
                        {
                            // The first calendar with errors sets status 5.3 with that error's
                            // domain and ends the group's loop; periods already collected from
                            // earlier calendars are kept.
                            if (t.Value.Errors != null && t.Value.Errors.Count > 0)
                            {
                                statusCode = "5.3;" + t.Value.Errors[0].Domain;
                                break;
                            }
                            // Busy bounds are parsed in the exact second-precision Z format and
                            // kept as UTC.
                            var array = t.Value.Busy.Select(p => new FreebusyPeriod(DateTime.ParseExact(p.Start, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal), DateTime.ParseExact(p.End, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal), new FreebusyType(StandardFreebusyType.Busy)));
                            busyInfo.AddRange(array);
                        }
                        freebusyInfo.Add(new RenriVel.Schedule.Freebusy.Freebusy(new Uri("mailto:" + g.Key), startUtc, endUtc, busyInfo, statusCode));
                    }
                },
                cancellationToken1,
                completionEventArgs =>
                {
                    // The callback is optional; a failed run passes the completion arguments on,
                    // and a successful one passes the collected array.
                    if (completed != null)
                    {
                        if (completionEventArgs.CompletionStatus != CompletionStatus.Success)
                            completed(new FreeBusyCompletionEventArgs(completionEventArgs));
                        else
                            completed(new FreeBusyCompletionEventArgs(freebusyInfo.ToArray()));
                    }
                },
                RenriVel.Resources.Protocols.Gdata_base.FreeBusyError);
        }
    }
}
