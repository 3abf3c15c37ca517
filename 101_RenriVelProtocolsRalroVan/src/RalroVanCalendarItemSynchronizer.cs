/*
 * Keeps the events of one calendar folder in step with the RalroVan REST API and answers free/busy
 * queries. The base synchronizer calls Synchronize, Upload and Delete, and each of them blocks on
 * the account's shared HttpClient. Synchronize turns server details into EventItems through
 * ConvertAppointment. Upload and Delete write the server's invitation id and revision back onto
 * the local item, so a later listing matches it. Every request is addressed on behalf of
 * OwnerEmail, so a delegate account reads and writes the owner's calendar.
 */
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.RalroVan.Calendar;
using RenriVel.Protocols.RalroVan.Calendar.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Schedule.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using StorageFolder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// The events of a RalroVan calendar folder: the folder's appointments are listed (their ids as a change list
    /// against nothing), their details read in one bulk request and stored by their invitation id ("item-invitation")
    /// and revision; a new or changed event goes up as the form the conversions fill, a removed one as a delete
    /// request. The free/busy look-up asks once per attendee, its free, busy, tentative and unavailable slots turned
    /// into free/busy periods (slots without data give no period).
    /// </summary>
    internal class RalroVanCalendarItemSynchronizer : ItemSynchronizer<EventItem, IScheduleRepositoryItem>
    {
        private RalroVanAccount RalroVanAccount => (RalroVanAccount)Account;

        public RalroVanCalendarItemSynchronizer(RalroVanAccount account) : base(account) { }

        /// <summary>
        /// True for a delegate account, which only opens another user's calendar.
        /// </summary>
        protected override bool IsReadOnly => RalroVanAccount.IsReadOnly;

        /// <summary>The events are stored through the RalroVan context, which keeps the exception dates of a series.</summary>
        protected override ItemSynchronizeContext<EventItem, IScheduleRepositoryItem> GetCustomSynchronizeContext(WorkerStatus workerStatus, StorageFolder folder)
            => new RalroVanScheduleItemSynchronizeContext<EventItem>(workerStatus, folder);

        /// <summary>
        /// Uses the delegate owner when one is configured, else the first (primary) user address,
        /// else an empty string. For example, with no delegate and addresses [p, q], requests go
        /// out for p.
        /// </summary>
        private string OwnerEmail => RalroVanAccount.RalroVanAccountConfiguration.DelegateCalendarAccount ?? RalroVanAccount.RalroVanAccountConfiguration.UserAddressSet.FirstOrDefault() ?? string.Empty;

        protected override void Synchronize(IItemSynchronizeContext<EventItem> synchronizeContext, StorageFolder folder, CancellationToken cancellationToken)
        {
            // The diff is asked for against no earlier state, so it lists every appointment of the
            // folder; a null body counts as no appointments.
            var diffs = RalroVanAccount.HttpClient.GetFromJsonAsync<List<AppointmentDiff>>($"calendars/appointment/diff?folder_id={Uri.EscapeDataString((string)folder.dataObject.UniqueId)}", cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult() ?? new List<AppointmentDiff>();
            var request = new BulkDetailRequest();
            // Deleted entries are left out, and each kept one is asked for by its id joined to its
            // invitation id with a dash. Distinct drops repeats only as far as BulkDetailItem's
            // equality recognizes them.
            request.Data.AddRange(diffs.Where(d => d.EventType != Objects.EventType.DELETE).Select(d => new BulkDetailItem { Id = d.Id + "-" + d.InviteId, OwnerEmail = OwnerEmail }).Distinct());
            var details = new List<AppointmentDetail>();
            // With nothing to ask for, no bulk request is sent, and the context receives an empty
            // list.
            if (request.Data.Count > 0)
            {
                using var response = RalroVanAccount.HttpClient.PostAsJsonAsync("calendars/appointment/bulk/details", request, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();
                // A null body keeps the empty list rather than passing null on.
                details = response.Content.ReadFromJsonAsync<List<AppointmentDetail>>(cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult() ?? details;
            }

            synchronizeContext.ItemCountEstimate = details.Count;
            // A slow synchronization over the full list; items are matched by invitation id and
            // versioned by revision id, the same pair ConvertAppointment gives each EventItem.
            synchronizeContext.Synchronize(
                SynchronizationType.Slow,
                details,
                d => d.InviteId,
                d => d.RevisionId,
                null,
                d => false,
                d => d.Select(ConvertAppointment));
        }

        /// <summary>
        /// Builds an EventItem from one server appointment. It picks times and zones first, then
        /// recurrence, then the composer.
        /// </summary>
        private EventItem ConvertAppointment(AppointmentDetail detail)
        {
            DateTime startUtc = detail.StartDateTime.EpochTimeDateTime, endUtc = detail.EndDateTime.EpochTimeDateTime;
            TimeZoneInfo startTimeZone, endTimeZone;
            // Only the value 1 marks an all-day event; any other value takes the timed branch.
            if (detail.AllDay == 1)
            {
                // An all-day event is a floating span of dates.
                startTimeZone = endTimeZone = TimeZoneConvert.Floating;
                startUtc = DateTime.SpecifyKind(DateTime.ParseExact(detail.AllDayInfo.Start, "yyyyMMdd", CultureInfo.InvariantCulture), DateTimeKind.Utc);
                // One day is added, so the end falls at midnight after the last date and the span
                // is end-exclusive. Upload undoes this by subtracting a second before formatting.
                endUtc = DateTime.SpecifyKind(DateTime.ParseExact(detail.AllDayInfo.End, "yyyyMMdd", CultureInfo.InvariantCulture).AddDays(1), DateTimeKind.Utc);
            }
            else
            {
                // An unknown start zone falls back to UTC. An unknown end zone falls back to the
                // start zone, so a timed event always has two zones.
                startTimeZone = TimeZoneConvert.TryGetTimeZoneInfo(detail.StartDateTime.TimeZone, out var startZone) ? startZone : TimeZoneInfo.Utc;
                endTimeZone = TimeZoneConvert.TryGetTimeZoneInfo(detail.EndDateTime.TimeZone, out var endZone) ? endZone : startTimeZone;
            }

            // A floating time keeps the UTC clock digits as they are; any other zone is converted
            // from UTC. Both results are marked Unspecified, as local wall-clock times.
            DateTime ToZone(TimeZoneInfo zone, DateTime utc) => zone == TimeZoneConvert.Floating ? DateTime.SpecifyKind(utc, DateTimeKind.Unspecified) : DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(zone, utc), DateTimeKind.Unspecified);

            // The recurrence is derived from the already resolved UTC bounds, so all-day events
            // use the date-based span set above.
            var recurrence = FromRalroVanConversion.ConvertRecurrence(detail, startUtc, endUtc, startTimeZone);
            var composer = new EventComposer(null, recurrence, detail.CreatedDateTime,
                ToZone(startTimeZone, startUtc), startUtc, startTimeZone,
                ToZone(endTimeZone, endUtc), endUtc, endTimeZone,
                FromRalroVanConversion.ConvertStatus(detail.Status), detail.Subject, detail.Description, detail.Location, null,
                new List<string>(), FromRalroVanConversion.ConvertAttendees(detail.Attendees, detail.CreatedDateTime),
                detail.OrganizerName, string.IsNullOrEmpty(detail.OrganizerEmail) ? null : FromRalroVanConversion.EmailAddressToUri(detail.OrganizerEmail),
                FromRalroVanConversion.ConvertScheduleClass(detail.Class), FromRalroVanConversion.ConvertScheduleTransparency(detail.Availability),
                TimeSpan.FromTicks(-1), DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, startTimeZone, null,
                detail.Uid, detail.Sequence, DateTime.UtcNow);
            // Only single and recurring items get their rule boundaries computed here.
            if (composer.Type is Schedule.Recurrence.RecurringItemType.Single or Schedule.Recurrence.RecurringItemType.Recurring)
                composer.Recurrence.CalculateRuleBoundaries();

            return new EventItem(composer, detail.InviteId, detail.RevisionId);
        }

        /// <summary>
        /// Sends each new or changed event as a multipart form and stores the server's answer on
        /// the item before committing it.
        /// </summary>
        protected override void Upload(IItemUploadContext<EventItem> uploadContext, StorageFolder folder, IEnumerable<EventItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Changed occurrences of a series are not sent on their own.
                if (item.ParentItem != null)
                    continue;

                bool allDay = item.IsAllDay();
                using var form = new MultipartFormDataContent();
                form.Add(new StringContent((string)folder.dataObject.UniqueId), "folder_id");
                form.Add(new StringContent(item.Summary ?? string.Empty), "subject");
                form.Add(new StringContent(item.Description ?? string.Empty), "content");
                form.Add(new StringContent(item.Location ?? string.Empty), "location");
                form.Add(new StringContent(item.ComponentUid ?? string.Empty), "uid");
                form.Add(new StringContent(allDay ? "1" : "0"), "all_day");
                // The start goes as Unix milliseconds of StartUtc taken as UTC.
                form.Add(new StringContent(new DateTimeOffset(DateTime.SpecifyKind(item.StartUtc, DateTimeKind.Utc)).ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture)), "start_time");
                // A floating (all-day) event sends an empty zone id.
                form.Add(new StringContent(item.StartTimeZone == TimeZoneConvert.Floating ? string.Empty : item.StartTimeZone.Id), "timezone");
                // All-day events also send their start date as yyyyMMdd next to the millisecond
                // time.
                if (allDay)
                    form.Add(new StringContent(item.Start.ToString("yyyyMMdd", CultureInfo.InvariantCulture)), "start_time_all_day");
                if (item.Recurrence.Frequency == Schedule.Recurrence.RecurrenceFrequency.NoRecurrence)
                {
                    // The conversion writes the end only for a series.
                    form.Add(new StringContent(new DateTimeOffset(DateTime.SpecifyKind(item.EndUtc, DateTimeKind.Utc)).ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture)), "end_time");
                    if (allDay)
                        form.Add(new StringContent(item.End.AddSeconds(-1).ToString("yyyyMMdd", CultureInfo.InvariantCulture)), "end_time_all_day");
                }
                // Recurrence fields are written here; for a series this includes its end.
                ToRalroVanConversion.ConvertRecurrence(form, item, allDay);
                form.Add(new StringContent(ToRalroVanConversion.ConvertScheduleClass(item.Class)), "class");
                form.Add(new StringContent(ToRalroVanConversion.ConvertScheduleTransparency(item.Transparency)), "availability_status");
                form.Add(new StringContent(OwnerEmail), "owner_email");

                // An item without a server id has never been uploaded and is created; one with an
                // id is posted to its own address.
                string? inviteId = (string?)item.DataObject.UniqueId;
                using var response = RalroVanAccount.HttpClient.PostAsync(inviteId == null ? "calendars/appointment" : "calendars/appointment/" + Uri.EscapeDataString(inviteId), form, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                if (inviteId != null && response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    // Removed on the server meanwhile: the local copy goes too.
                    uploadContext.Revert(item, _ => null!);
                    continue;
                }
                response.EnsureSuccessStatusCode();
                // The reply carries the new invitation id, revision and sequence. Storing them
                // lets the next diff see this item as up to date rather than as changed.
                var change = response.Content.ReadFromJsonAsync<ChangeAppointmentResponse>(cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult()!;
                item.DataObject.UniqueId = change.InviteId;
                item.DataObject.VersionId = change.RevisionId.ToString(CultureInfo.InvariantCulture);
                item.DataObject.ComponentSequence = change.Sequence;
                // The commit names componentSequence, the field set just above from the reply.
                uploadContext.Commit(item, "componentSequence");
            }
        }

        /// <summary>
        /// Removes each item on the server, then commits the removal locally.
        /// </summary>
        protected override void Delete(IItemDeleteContext<EventItem> deleteContext, StorageFolder folder, IEnumerable<EventItem> items, CancellationToken cancellationToken)
        {
            foreach (var item in items)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // An item without a server id never reached the server, so only the local removal
                // is committed.
                if (item.DataObject.UniqueId != null)
                {
                    var request = new DeleteAppointment
                    {
                        InviteId = (string)item.DataObject.UniqueId,
                        RevisionId = item.DataObject.VersionId?.ToString() ?? string.Empty,
                        Subject = item.Summary ?? string.Empty,
                        OwnerEmail = OwnerEmail,
                    };
                    using var response = RalroVanAccount.HttpClient.PostAsJsonAsync("calendars/appointment/delete", request, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    // Not Found counts as already removed; any other failure throws before the
                    // commit.
                    if (response.StatusCode != System.Net.HttpStatusCode.NotFound)
                        response.EnsureSuccessStatusCode();
                }
                deleteContext.Commit(item);
            }
        }

        /// <summary>
        /// Requests run as GenericRalroVanCommand, the same command type the account uses for its
        /// rules requests.
        /// </summary>
        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
            => new GenericRalroVanCommand(RalroVanAccount, action, cancellationToken, errorFormat, errorParams);

        /// <summary>
        /// Collects one Freebusy per mailto attendee and reports them together only if the whole
        /// request ran to completion; otherwise the completion carries the failure.
        /// </summary>
        public void GetFreeBusy(DateTime startUtc, DateTime endUtc, Uri[] attendees, string maskUid, Action<FreeBusyCompletionEventArgs> completed, CancellationToken cancellationToken)
        {
            var freebusyInfo = new List<IFreebusy>();
            RunRequest(
                (w, ct) =>
                {
                    // The bounds are taken as UTC whatever their Kind, and sent as Unix
                    // milliseconds.
                    long start = new DateTimeOffset(startUtc, TimeSpan.Zero).ToUnixTimeMilliseconds();
                    long end = new DateTimeOffset(endUtc, TimeSpan.Zero).ToUnixTimeMilliseconds();
                    foreach (var attendee in attendees.Where(a => a.Scheme == Uri.UriSchemeMailto))
                    {
                        // Seven characters is the length of the scheme prefix "mailto:", so only
                        // the address part is sent.
                        string email = attendee.OriginalString.Substring(7);
                        var freeBusy = RalroVanAccount.HttpClient.GetFromJsonAsync<FreeBusy>($"calendars/freebusy?email={Uri.EscapeDataString(email)}&start_time={start}&end_time={end}", ct).ConfigureAwait(false).GetAwaiter().GetResult();
                        // A null answer leaves this attendee out of the result instead of giving
                        // an empty entry.
                        if (freeBusy == null)
                            continue;

                        var periods = new List<IFreebusyPeriod>();
                        AddPeriods(periods, freeBusy.FreeSlot, StandardFreebusyType.Free);
                        AddPeriods(periods, freeBusy.BusySlot, StandardFreebusyType.Busy);
                        AddPeriods(periods, freeBusy.TentativeSlots, StandardFreebusyType.BusyTentative);
                        AddPeriods(periods, freeBusy.UnavailableSlot, StandardFreebusyType.BusyUnavailable);
                        freebusyInfo.Add(new Freebusy(attendee, startUtc, endUtc, periods));
                    }
                },
                cancellationToken,
                e => completed(e.CompletionStatus == CompletionStatus.RanToCompletion ? new FreeBusyCompletionEventArgs(freebusyInfo.ToArray()) : new FreeBusyCompletionEventArgs(e)),
                "{0}");
        }

        private static void AddPeriods(List<IFreebusyPeriod> periods, List<Slot> slots, StandardFreebusyType type)
        {
            // Each slot becomes one period of the given type, with its start and end unchanged.
            periods.AddRange(slots.Select(s => new FreebusyPeriod(s.StartTimeDateTime, s.EndTimeDateTime, new FreebusyType(type))));
        }
    }
}
