/*
 * Maps Exchange appointments to the program's event items and back. On download, GetPropertySet
 * picks the properties to load, and the iterator ConvertApplicationData yields the series master
 * or single event, then binds each modified occurrence from the server and yields it as an
 * exception; ConvertAppointment builds one EventComposer per appointment. On upload, the other
 * ConvertApplicationData binds or creates an appointment, sends this account's meeting reply, and
 * writes zones, times, recurrence, text, categories, attendees and flags. CommitUpload then
 * deletes occurrences listed as exceptions and stores the server's sequence number.
 * PerformImportAsync replies to a meeting request that arrived as mail.
 */
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.TimeZone;
using RenriVel.Schedule.TimeZone;
using RenriVel.Utils;
using Microsoft.Exchange.WebServices.Data;
using Attendee = Microsoft.Exchange.WebServices.Data.Attendee;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;

namespace RenriVel.Protocols.Exchange
{
    /// <summary>
    /// Calendar synchronizer for Microsoft Exchange.
    /// </summary>
    internal class ExchangeCalendarSynchronizer
        : ExchangeScheduleSynchronizer<EventItem>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeCalendarSynchronizer"/> class.
        /// </summary>
        /// <param name="account">The account.</param>
        public ExchangeCalendarSynchronizer(ExchangeAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// Gets the property set for the <see cref="ExchangeService.FindItems(FolderId, SearchFilter, ItemView)"/>
        /// or <see cref="ExchangeService.GetItems(IEnumerable{ItemId}, PropertySet)"/> operation.
        /// </summary>
        /// <param name="service">The exchange service.</param>
        /// <param name="itemClass">The exchange item class.</param>
        /// <returns>
        /// A collection of names of the properties to retrieve.
        /// </returns>
        protected override PropertySet GetPropertySet(ExchangeService service, string itemClass)
        {
            // The same base set is built whatever itemClass is passed; only the time zone
            // properties below depend on the server version.
            var ps = new PropertySet(
                    ItemSchema.ItemClass,
                    AppointmentSchema.IsAllDayEvent,
                    ItemSchema.DateTimeCreated,
                    AppointmentSchema.Start,
                    AppointmentSchema.End,
                    ItemSchema.Body,
                    ItemSchema.Subject,
                    AppointmentSchema.Location,
                    ItemSchema.Categories,
                    ItemSchema.Sensitivity,
                    AppointmentSchema.ICalUid,
                    AppointmentSchema.ICalRecurrenceId,
                    AppointmentSchema.ICalDateTimeStamp,
                    AppointmentSchema.IsRecurring,
                    AppointmentSchema.Recurrence,
                    AppointmentSchema.ModifiedOccurrences,
                    AppointmentSchema.DeletedOccurrences,
                    AppointmentSchema.Organizer,
                    AppointmentSchema.OptionalAttendees,
                    AppointmentSchema.RequiredAttendees,
                    AppointmentSchema.Resources,
                    AppointmentSchema.MyResponseType,
                    AppointmentSchema.AppointmentSequenceNumber,
                    AppointmentSchema.AppointmentState,
                    AppointmentSchema.AppointmentType,
                    AppointmentSchema.LegacyFreeBusyStatus,
                    ItemSchema.IsReminderSet,
                    ItemSchema.ReminderMinutesBeforeStart);

            // Exchange 2010 and later keep separate start and end zones. Older schemas have only
            // the single TimeZone property, so the two zone properties are not requested there.
            if (service.RequestedServerVersion >= ExchangeVersion.Exchange2010)
            {
                ps.Add(AppointmentSchema.StartTimeZone);
                ps.Add(AppointmentSchema.EndTimeZone);
            }
            else
            {
                // Pre-2010 servers report one zone for the whole appointment.
                ps.Add(AppointmentSchema.TimeZone);
            }

            return ps;
        }

        /// <summary>
        /// Converts an Exchange appointment into event items: the event (or the series master)
        /// first, then, for a series, each modified occurrence bound from the server as an
        /// exception whose parent is the master.
        /// </summary>
        protected override IEnumerable<EventItem> ConvertApplicationData(ExchangeService service, Storage.Application.Folder folder, Item item, CancellationToken cancellationToken)
        {
            // Any other item kind yields an empty sequence, so the caller stores nothing for it.
            if (!(item is Appointment appointment))
                yield break;

            // All-day events are kept floating; other times come in UTC and are shown in the
            // appointment's own zone (UTC when the server gives none).
            var appointmentTimeZone = appointment.StartTimeZone ?? TimeZoneInfo.Utc;
            var startTimeZone = appointment.IsAllDayEvent ? TimeZoneConvert.Floating : appointmentTimeZone;
            // With no EndTimeZone from the server, the end falls back to the start's zone (itself
            // UTC when missing), so a missing end zone never differs from the start zone.
            var endTimeZone = appointment.IsAllDayEvent ? TimeZoneConvert.Floating : (appointment.EndTimeZone ?? appointmentTimeZone);

            // Only recurring appointments get a rule; the occurrence lists and the first
            // instance's start and end go along so the rule can take the deleted and modified
            // instances into account.
            var recurrence = appointment.IsRecurring
                ? ConvertRecurrence(service.RequestedServerVersion, appointment.Recurrence, appointment.DeletedOccurrences, appointment.ModifiedOccurrences, appointment.Start, appointment.End, startTimeZone, appointmentTimeZone)
                : null;

            // DateTime.MinValue as recurrence id is how ConvertAppointment tells the master (or a
            // single event) from an exception.
            var master = new EventItem(ConvertAppointment(null, appointment, recurrence, startTimeZone, endTimeZone, DateTime.MinValue, appointmentTimeZone), item.Id.UniqueId, item.Id.ChangeKey);
            // The master is yielded before any occurrence is bound, so a caller that stops after
            // the first element causes no extra server calls.
            yield return master;

            // Exceptions are produced only for a series that has modified occurrences.
            if (recurrence != null && appointment.ModifiedOccurrences != null)
            {
                foreach (OccurrenceInfo occurrence in appointment.ModifiedOccurrences)
                {
                    // Each exception costs one Bind round trip, so cancellation is checked before
                    // every bind, not once per appointment.
                    cancellationToken.ThrowIfCancellationRequested();
                    // The same property set as for a normal appointment is requested, so the
                    // exception carries every field ConvertAppointment reads.
                    var exception = Appointment.Bind(service, occurrence.ItemId, GetPropertySet(service, "IPM.Appointment"));
                    // Exceptions reuse the master's zones and the series' item id and change key,
                    // pass no rule of their own, and take the occurrence's original start as their
                    // recurrence id.
                    yield return new EventItem(ConvertAppointment(master, exception, null, startTimeZone, endTimeZone, occurrence.OriginalStart, appointmentTimeZone), item.Id.UniqueId, item.Id.ChangeKey);
                }
            }
        }

        /// <summary>
        /// Composes one event from an appointment. An exception (parent set) carries the
        /// original start of the occurrence it replaces as its recurrence id.
        /// </summary>
        private EventComposer ConvertAppointment(IEvent parent, Appointment appointment, IRecurrenceRule recurrence, TimeZoneInfo startTimeZone, TimeZoneInfo endTimeZone, DateTime recurrenceIdUtc, TimeZoneInfo appointmentTimeZone)
        {
            // Exchange returns all-day bounds as calendar dates and timed bounds as UTC; each
            // branch takes the given pair as authoritative and derives the other.
            DateTime startUtc, startLocal, endUtc, endLocal;
            if (appointment.IsAllDayEvent)
            {
                // All-day times are wall-clock dates, as the upload writes them.
                startLocal = DateTime.SpecifyKind(appointment.Start, DateTimeKind.Unspecified);
                endLocal = DateTime.SpecifyKind(appointment.End, DateTimeKind.Unspecified);
                // For all-day events both zones are floating, so the UTC value is derived from the
                // wall-clock date through TimeZoneConvert and not from any real offset.
                startUtc = TimeZoneConvert.ConvertTimeToUtc(startLocal, startTimeZone);
                endUtc = TimeZoneConvert.ConvertTimeToUtc(endLocal, endTimeZone);
            }
            else
            {
                // The kind is forced to Utc so the zone conversion below reads the value as UTC
                // whatever kind the library reported.
                startUtc = DateTime.SpecifyKind(appointment.Start, DateTimeKind.Utc);
                endUtc = DateTime.SpecifyKind(appointment.End, DateTimeKind.Utc);
                // For example, a start of 14:00 UTC in a zone at UTC+2 with no daylight saving
                // gives a local start of 16:00.
                startLocal = startTimeZone.ConvertTimeFromUtc(startUtc);
                endLocal = endTimeZone.ConvertTimeFromUtc(endUtc);
            }

            // Attendees whose address forms no URI are left out.
            var attendees = appointment.RequiredAttendees.Select(a => TryCreateAttendee(a, new AttendeeRole(StandardAttendeeRole.RequiredParticipant), StandardAttendeeType.Individual))
                .Concat(appointment.OptionalAttendees.Select(a => TryCreateAttendee(a, new AttendeeRole(StandardAttendeeRole.OptionalParticipant), StandardAttendeeType.Individual)))
                .Concat(appointment.Resources.Select(a => TryCreateAttendee(a, new AttendeeRole(StandardAttendeeRole.NonParticipant), StandardAttendeeType.Resource)))
                .Where(a => a != null)
                .ToList();

            // Missing subject, body and location become empty strings, so stored events never hold
            // null text there.
            var composer = new EventComposer(
                parent,
                recurrence,
                appointment.DateTimeCreated,
                startLocal,
                startUtc,
                startTimeZone,
                endLocal,
                endUtc,
                endTimeZone,
                ConvertAppointmentState(appointment.AppointmentState),
                appointment.Subject ?? string.Empty,
                GetBody(appointment) ?? string.Empty,
                appointment.Location ?? string.Empty,
                null,
                appointment.Categories?.ToList(),
                attendees,
                appointment.Organizer?.Name,
                appointment.Organizer != null ? EmailAddressToUri(appointment.Organizer) : null,
                SensitivityToScheduleClass(appointment.Sensitivity),
                BusyStatusToScheduleTransparency(appointment.LegacyFreeBusyStatus),
                appointment.IsReminderSet ? TimeSpan.FromMinutes(appointment.ReminderMinutesBeforeStart) : new TimeSpan(-1),
                DateTime.MaxValue,
                recurrenceIdUtc == DateTime.MinValue ? DateTime.MinValue : appointmentTimeZone.ConvertTimeFromUtc(recurrenceIdUtc),
                recurrenceIdUtc,
                appointmentTimeZone,
                null,
                appointment.ICalUid,
                appointment.AppointmentSequenceNumber,
                appointment.ICalDateTimeStamp ?? DateTime.MinValue,
                appointment.LastModifiedTime);

            // Only a series master has a rule here, since exceptions are composed with a null
            // recurrence.
            if (composer.Recurrence != null)
                composer.Recurrence.CalculateRuleBoundaries();

            return composer;
        }

        /// <summary>
        /// The appointment state is read as bit flags; only the bit named as cancelled counts, so a
        /// state of 7 gives Cancelled and a state of 3 gives NoStatus.
        /// </summary>
        private ScheduleStatus ConvertAppointmentState(int appointmentState)
        {
            const int AppointmentStateCancelled = 4;

            if ((appointmentState & AppointmentStateCancelled) != 0)
            {
                return ScheduleStatus.Cancelled;
            }

            return ScheduleStatus.NoStatus;
        }

        /// <summary>
        /// Busy, Free, OOF and Tentative each map to one transparency; any other status becomes
        /// None.
        /// </summary>
        private ScheduleTransparency BusyStatusToScheduleTransparency(LegacyFreeBusyStatus status)
        {
            if (status == LegacyFreeBusyStatus.Busy)
            {
                return ScheduleTransparency.Opaque;
            }

            if (status == LegacyFreeBusyStatus.Free)
            {
                return ScheduleTransparency.Transparent;
            }

            if (status == LegacyFreeBusyStatus.OOF)
            {
                return ScheduleTransparency.OutOfOffice;
            }

            if (status == LegacyFreeBusyStatus.Tentative)
            {
                return ScheduleTransparency.Tentative;
            }

            return ScheduleTransparency.None;
        }
        
        /// <summary>
        /// This reverses BusyStatusToScheduleTransparency for the four named values; None and any
        /// other transparency become NoData, which maps back to None on the next download.
        /// </summary>
        private LegacyFreeBusyStatus ScheduleTransparencyToBusyStatus(ScheduleTransparency transparency)
        {
            if (transparency == ScheduleTransparency.Opaque)
            {
                return LegacyFreeBusyStatus.Busy;
            }

            if (transparency == ScheduleTransparency.Transparent)
            {
                return LegacyFreeBusyStatus.Free;
            }

            if (transparency == ScheduleTransparency.OutOfOffice)
            {
                return LegacyFreeBusyStatus.OOF;
            }

            if (transparency == ScheduleTransparency.Tentative)
            {
                return LegacyFreeBusyStatus.Tentative;
            }

            return LegacyFreeBusyStatus.NoData;
        }

        /// <summary>
        /// Responses other than the four listed, such as Organizer or Unknown, get no standard
        /// status.
        /// </summary>
        private AttendeePartStatus MeetingResponseTypeToAttendeePartStatus(MeetingResponseType responseType)
        {
            switch (responseType)
            {
                case MeetingResponseType.Tentative:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
                case MeetingResponseType.Accept:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
                case MeetingResponseType.Decline:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Declined);
                case MeetingResponseType.NoResponseReceived:
                    return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
                default:
                    return new AttendeePartStatus(StandardAttendeePartStatus.None);
            }
        }

        /// <summary>
        /// A missing response type becomes the enum's default value before it is mapped, so the
        /// attendee's status comes from the default branch of
        /// MeetingResponseTypeToAttendeePartStatus.
        /// </summary>
        private RenriVel.Schedule.Attendee.Attendee TryCreateAttendee(Attendee a, AttendeeRole role, StandardAttendeeType type)
        {
            try
            {
                // A missing name becomes an empty string and a missing response time becomes
                // DateTime.MinValue, so the attendee never receives null for either.
                return new RenriVel.Schedule.Attendee.Attendee(a.Name ?? "", EmailAddressToUri(a), new AttendeeType(type), role,
                    MeetingResponseTypeToAttendeePartStatus(a.ResponseType.GetValueOrDefault()), true, new Uri[0], new Uri[0], null, int.MinValue, a.LastResponseTime.GetValueOrDefault());
            }
            catch (UriFormatException)
            {
                // A null result here is filtered out by ConvertAppointment, so one bad address
                // drops one attendee, not the whole event.
                return null;
            }
        }

        private Attendee ToExchangeAttendee(RenriVel.Schedule.Attendee.Attendee attendee)
        {
            // The display name goes with the address, and AttendeeEqualityComparer compares both,
            // so a renamed attendee does not count as equal to the old one.
            var ea = UriToEmailAddress(attendee.DisplayName, attendee.AttendeeAddress);
            return new Attendee(ea);
        }

        /// <summary>
        /// Converts an Email Address to an Uri.
        /// </summary>
        /// <param name="emailAddress">The Email Address.</param>
        private Uri EmailAddressToUri(EmailAddress emailAddress)
        {
            // A null address becomes a fixed placeholder URN that UriToEmailAddress turns back
            // into a null address. URN routing or a urn:uuid: prefix uses the address as the URI
            // as it is; any other address gets a mailto: prefix. An address that forms no URI
            // throws UriFormatException.
            if (emailAddress.Address == null)
            {
                return new Uri("urn:x-empty");
            }
            else if (emailAddress.RoutingType == "URN" || emailAddress.Address.StartsWith("urn:uuid:"))
            {
                return new Uri(emailAddress.Address);
            }
            else
            {
                return new Uri("mailto:" + emailAddress.Address);
            }
        }

        /// <summary>
        /// Converts an Uri to an Email Address.
        /// </summary>
        /// <param name="name">The name associated with the uri.</param>
        /// <param name="uri">The Uri.</param>
        private EmailAddress UriToEmailAddress(string name, Uri uri)
        {
            // This reverses EmailAddressToUri: the placeholder gives a null address, and a mailto
            // URI loses its first seven characters, the length of the mailto: prefix. Any other
            // URI is sent in full with URN routing.
            if (uri.OriginalString == "urn:x-empty")
            {
                return new EmailAddress(name, null);
            }
            else if (uri.Scheme == "mailto")
            {
                return new EmailAddress(name, uri.OriginalString.Substring(7));
            }
            else
            {
                return new EmailAddress(name, uri.OriginalString, "URN");
            }
        }

        /// <summary>
        /// Finds a time zone by its name.
        /// </summary>
        /// <param name="timeZone">The name of the time zone to retrieve.</param>
        /// <returns>The indicated time zone.</returns>
        protected System.TimeZoneInfo FindTimeZone(string timeZone)
        {
            // The name is tried as a Windows or IANA time zone id; any name that cannot be resolved
            // falls back to UTC instead of throwing.
            return TimeZoneConvert.TryGetTimeZoneInfo(timeZone, out System.TimeZoneInfo? tz) ? tz : System.TimeZoneInfo.Utc;
        }

        /// <summary>
        /// Updates the attendees.
        /// </summary>
        /// <param name="old">The old.</param>
        /// <param name="new">The new.</param>
        protected void UpdateAttendees(AttendeeCollection old, IEnumerable<Attendee> @new)
        {
            // Additions and removals are applied directly to the appointment's attendee
            // collection, with members matched by AttendeeEqualityComparer.
            UpdateListProperty(old, @new, a => old.Add(a), a => old.Remove(a), AttendeeEqualityComparer.Instance);
        }

        /// <summary>
        /// A type of comparer for <see cref="Attendee"/> objects.
        /// </summary>
        private class AttendeeEqualityComparer
            : IEqualityComparer<Attendee>
        {
            /// <summary>
            /// An instance of this class.
            /// </summary>
            public static AttendeeEqualityComparer Instance = new AttendeeEqualityComparer();

            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <param name="x">The first Attendee to compare.</param>
            /// <param name="y">The second Attendee to compare.</param>
            /// <returns>True if the specified objects are equal; otherwise, false.</returns>
            public bool Equals(Attendee x, Attendee y)
            {
                // Attendee is cast to its EmailAddress base; the static object.Equals lets null
                // ids, addresses or names compare equal to each other.
                return Equals(((EmailAddress)x).Id, ((EmailAddress)y).Id) &&
                       Equals(((EmailAddress)x).Address, ((EmailAddress)y).Address) &&
                       Equals(((EmailAddress)x).Name, ((EmailAddress)y).Name);
            }

            /// <summary>
            /// Returns a hash code for the specified object.
            /// </summary>
            /// <param name="obj">The Attendee for which a hash code is to be returned.</param>
            /// <returns>A hash code for the specified object.</returns>
            public int GetHashCode(Attendee obj)
            {
                // The hash uses the first non-null of address, id and name, or an empty string;
                // equal attendees have all three fields equal and therefore the same hash.
                return ((object)((EmailAddress)obj).Address ?? ((EmailAddress)obj).Id ?? (object)((EmailAddress)obj).Name ?? "").GetHashCode();
            }
        }

        /// <summary>
        /// Returns true when the updated items are sent as invitations.
        /// </summary>
        /// <returns>True if the item has an organizer and is flagged to send invitations.</returns>
        protected override bool ShouldSendInvitations(EventItem item, Item exchangeItem)
        {
            // Both conditions are needed: an organizer address, and the flag bit with value 2.
            // Flags of 3 pass, flags of 1 do not.
            return item.OrganizerAddress != null && (item.SynchronizationFlags & 2ul) != 0;
        }

        /// <summary>
        /// Converts an item to an exchange item.
        /// </summary>
        /// <param name="service">The exchange service.</param>
        /// <param name="item">The item.</param>
        /// <param name="getChildren">A functions to get the child events associated with this event (only applicable with recurring events).</param>
        /// <returns>An exchange item.</returns>
        protected override Item ConvertApplicationData(ExchangeService service, EventItem item, Func<EventItem, IEnumerable<EventItem>> getChildren, out List<string> additionalProperties)
        {
            // No extra properties are reported from this conversion.
            additionalProperties = new List<string>();
            // Despite its name, this holds the property set used for every bind in this method.
            var exchangeItem = GetPropertySet(service, "IPM.Appointment");

            Appointment appointment;
            int position = -1;

            // Three paths: an edited occurrence of a series is bound by its index in the master
            // series, an event already on the server is bound by id, and anything else becomes a
            // new appointment.
            if (item.Type == RecurringItemType.Overridden &&
                item.ParentItem.Type == RecurringItemType.Recurring)
            {
                // An occurrence whose master has no server id yet cannot be bound, so null is
                // returned and nothing is built.
                if (((EventItem)item.ParentItem).DataObject.UniqueId == null)
                {
                    return null;
                }

                var pr = ConvertRecurrence(item.ParentItem.StartTimeZone, item.ParentItem.Recurrence);

                // The index comes from the master's start, its rule converted to Exchange form and
                // this occurrence's recurrence id; the same index is reused if the appointment
                // must be bound again below.
                position = CalculateOccurrenceNumber(item.ParentItem.Start, pr, item.RecurrenceId);

                appointment = Appointment.BindToOccurrence(service,
                    new ItemId((string)((EventItem)item.ParentItem).DataObject.UniqueId),
                    position,
                    exchangeItem);
            }
            else if (item.DataObject.UniqueId != null)
            {
                appointment = Appointment.Bind(service, new ItemId((string)item.DataObject.UniqueId), exchangeItem);
            }
            else
            {
                appointment = new Appointment(service);
            }

            RenriVel.Schedule.Attendee.Attendee? attendee;
            // Replies are sent only when the account takes part as an attendee, and only when the
            // stored status differs from the server's response, so a status already matching the
            // server does not send the same reply twice.
            if (AccountScheduleRole.GetRoleForAccount(item, ExchangeAccount, out attendee) == ScheduleUserRole.Attendee)
            {
                switch (attendee.PartStatus.PartStatus)
                {
                    case StandardAttendeePartStatus.Accepted:
                        if (appointment.MyResponseType != MeetingResponseType.Accept)
                        {
                            appointment = appointment.Accept(true).Appointment;
                        }
                        // NeedsAction and other statuses send no reply.
                        break;

                    case StandardAttendeePartStatus.Tentative:
                        if (appointment.MyResponseType != MeetingResponseType.Tentative)
                        {
                            appointment = appointment.AcceptTentatively(true).Appointment;
                        }
                        break;

                    case StandardAttendeePartStatus.Declined:
                        if (appointment.MyResponseType != MeetingResponseType.Decline)
                        {
                            appointment = appointment.Decline(true).Appointment;
                        }
                        break;
                }

                // The reply result may carry no appointment, so the item is bound again by the
                // same path as above before any properties are written.
                if (appointment == null)
                {
                    if (item.Type == RecurringItemType.Overridden &&
                        item.ParentItem.Type == RecurringItemType.Recurring)
                    {
                        appointment = Appointment.BindToOccurrence(service,
                            new ItemId((string)((EventItem)item.ParentItem).DataObject.UniqueId),
                            position,
                            exchangeItem);
                    }
                    else if (item.DataObject.UniqueId != null)
                    {
                        appointment = Appointment.Bind(service, new ItemId((string)item.DataObject.UniqueId),
                            exchangeItem);
                    }
                }
            }

            TimeZoneInfo tz;
            // For an existing appointment with a loaded start zone, the zone is rewritten only
            // when its rules differ from the item's; all-day appointments are compared as
            // floating, the way downloads read them.
            if (!appointment.IsNew &&
                appointment.TryGetProperty(AppointmentSchema.StartTimeZone, out tz))
            {
                var ctz = (appointment.IsAllDayEvent ? TimeZoneConvert.Floating : (tz ?? TimeZoneInfo.Utc));
                if (!ctz.HasSameRules(item.StartTimeZone))
                {
                    // Exchange has no floating zone, so a floating start is sent as the machine's
                    // local zone.
                    appointment.StartTimeZone = ReferenceEquals(item.StartTimeZone, TimeZoneConvert.Floating) //Schedule is Floating
                        ? TimeZoneInfo.Local : item.StartTimeZone;
                }
            }
            else
            {
                // New appointments, or ones without a loaded start zone, always get the item's
                // zone.
                appointment.StartTimeZone = ReferenceEquals(item.StartTimeZone, TimeZoneConvert.Floating) //Schedule is Floating
                    ? TimeZoneInfo.Local : item.StartTimeZone;
            }

            // End zones exist only from Exchange 2010, matching GetPropertySet; the check mirrors
            // the start zone logic.
            if (service.RequestedServerVersion >= ExchangeVersion.Exchange2010)
            {
                if (!appointment.IsNew)
                {
                    var ctz = (appointment.IsAllDayEvent ? TimeZoneConvert.Floating : (appointment.EndTimeZone ?? TimeZoneInfo.Utc));

                    if (!ctz.HasSameRules(item.EndTimeZone))
                    {
                        appointment.EndTimeZone = ReferenceEquals(item.EndTimeZone, TimeZoneConvert.Floating) //Schedule is Floating
                            ? TimeZoneInfo.Local : item.EndTimeZone;
                    }
                }
                else
                {
                    appointment.EndTimeZone = ReferenceEquals(item.EndTimeZone, TimeZoneConvert.Floating) //Schedule is Floating
                        ? TimeZoneInfo.Local : item.EndTimeZone;
                }
            }

            // The all-day flag is written first because the start, end and zone choices below read
            // appointment.IsAllDayEvent.
            UpdateProperty(appointment, AppointmentSchema.IsAllDayEvent, (i, v) => i.IsAllDayEvent = v, ScheduleUtils.IsAllDay(item));

            if (item.Type == RecurringItemType.Recurring)
            {
                // A series uses its rule start, turned into UTC unless all-day, and ends after one
                // occurrence's duration: a rule start of 09:00 in a zone at UTC+2 with a one-hour
                // duration gives 07:00 to 08:00 UTC.
                UpdateProperty(appointment, AppointmentSchema.Start, (i, v) => i.Start = v, (appointment.IsAllDayEvent ? item.Recurrence.RecurrenceStart :
                    TimeZoneConvert.ConvertTimeToUtc(item.Recurrence.RecurrenceStart, item.StartTimeZone)));
                UpdateProperty(appointment, AppointmentSchema.End, (i, v) => i.End = v, (appointment.Start + item.Recurrence.RecurrenceDuration));

                var recr = ConvertRecurrence(item.StartTimeZone, item.Recurrence);

                object e;
                // The rule is replaced only when the appointment has none or a different one, so
                // an unchanged series keeps its server rule.
                if (!appointment.TryGetProperty(AppointmentSchema.Recurrence, out e) || !recr.IsSame((Recurrence)e))
                {
                    appointment.Recurrence = recr;
                }
            }
            else
            {
                // A single event or an edited occurrence sends local dates when all-day and UTC
                // otherwise, the same values the download reads back, and carries no rule.
                UpdateProperty(appointment, AppointmentSchema.Start, (i, v) => i.Start = v, appointment.IsAllDayEvent ? item.StartLocal : item.StartUtc);
                UpdateProperty(appointment, AppointmentSchema.End, (i, v) => i.End = v, appointment.IsAllDayEvent ? item.EndLocal : item.EndUtc);
                UpdateProperty(appointment, AppointmentSchema.Recurrence, (i, v) => i.Recurrence = v, (Recurrence)null);
            }

            // Empty text is sent as null, the reverse of the download turning null into an empty
            // string.
            UpdateProperty(appointment, AppointmentSchema.Subject, (i, v) => i.Subject = v, NullIfEmpty(item.Summary));
            // The body is written as plain text when the appointment is new or its current body
            // text differs from the description.
            if (appointment.IsNew || !Equals(NullIfEmpty(item.Description), GetBody(appointment)))
            {
                appointment.Body = new MessageBody(BodyType.Text, NullIfEmpty(item.Description));
            }

            UpdateProperty(appointment, AppointmentSchema.Location, (i, v) => i.Location = v, NullIfEmpty(item.Location));

            // Category names are matched case-sensitively with the default string comparer.
            UpdateListProperty(appointment.Categories, item.CategoryNames.ToArray(),
                a => appointment.Categories.Add(a), a => appointment.Categories.Remove(a), EqualityComparer<string>.Default);

            var requiredAttendees = new List<Attendee>();
            var resources = new List<Attendee>();
            var optionalAttendees = new List<Attendee>();

            // Resource and room attendees go to Resources whatever their role; required
            // participants go to RequiredAttendees and every other role to OptionalAttendees.
            // Downloads mark resources as Resource type, so they return to Resources on the next
            // upload.
            foreach (var a in item.Attendees)
            {
                var ea = ToExchangeAttendee(a);
                if (ea != null)
                {
                    if (a.Type.Type == StandardAttendeeType.Resource || a.Type.Type == StandardAttendeeType.Room)
                    {
                        resources.Add(ea);
                    }
                    else if (a.Role.Role == StandardAttendeeRole.RequiredParticipant)
                    {
                        requiredAttendees.Add(ea);
                    }
                    else
                    {
                        optionalAttendees.Add(ea);
                    }
                }
            }

            UpdateAttendees(appointment.Resources, resources);
            UpdateAttendees(appointment.OptionalAttendees, optionalAttendees);
            UpdateAttendees(appointment.RequiredAttendees, requiredAttendees);

            // Class and transparency go through the converters that downloads use in reverse.
            UpdateProperty(appointment, AppointmentSchema.Sensitivity, (i, v) => i.Sensitivity = v, ScheduleClassToSensitivity(item.Class));
            UpdateProperty(appointment, AppointmentSchema.LegacyFreeBusyStatus, (i, v) => i.LegacyFreeBusyStatus = v, ScheduleTransparencyToBusyStatus(item.Transparency));

            if (item.HasReminder)
            {
                UpdateProperty(appointment, AppointmentSchema.IsReminderSet, (i, v) => i.IsReminderSet = v, true);
                // Minutes are truncated to whole numbers, so an advance of 90.5 minutes is sent as
                // 90.
                UpdateProperty(appointment, AppointmentSchema.ReminderMinutesBeforeStart, (i, v) => i.ReminderMinutesBeforeStart = v, (int)item.ReminderAdvance.TotalMinutes);
            }
            else
            {
                // Without a reminder only the flag is cleared; the stored minutes are left as they
                // are.
                UpdateProperty(appointment, AppointmentSchema.IsReminderSet, (i, v) => i.IsReminderSet = v, false);
            }

            // Only masters and single events write the iCalendar uid; an edited occurrence shares
            // its series' uid.
            if (item.Type == RecurringItemType.Recurring || item.Type == RecurringItemType.Single)
            {
                UpdateProperty(appointment, AppointmentSchema.ICalUid, (i, v) => i.ICalUid = v, item.ComponentUid);
            }

            return appointment;
        }

        /// <summary>
        /// Commits changes of an item to the database and updates sequential number.
        /// </summary>
        /// <param name="uploadContext">The upload context.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="item">The item.</param>
        /// <param name="exchangeItem">The exchange item.</param>
        /// <param name="wasNew">True if the item is new.</param>
        protected override void CommitUpload(IItemUploadContext<EventItem> uploadContext, Storage.Application.Folder folder, EventItem item, Item exchangeItem, bool wasNew, IEnumerable<string>? additionalProperties = null)
        {
            // For a series, the server's deleted original starts (none for a new item) are
            // compared with the rule's exception recurrence ids, in the same old, new, add, remove
            // order that UpdateAttendees uses.
            if (item.Type == RecurringItemType.Recurring)
            {
                var a = (Appointment)exchangeItem;
                var parentRecurrence = ConvertRecurrence(item.StartTimeZone, item.Recurrence);
                UpdateListProperty(wasNew || a.DeletedOccurrences == null ? new DateTime[0] : a.DeletedOccurrences.Select(x => x.OriginalStart),
                    item.Recurrence.ExceptionRecurrenceIds,
                    t =>
                    {
                        // Each new exception id is turned into an occurrence index against the
                        // series start; an index of 0 deletes nothing.
                        int position = CalculateOccurrenceNumber(item.Start, parentRecurrence, t);
                        if (position != 0)
                        {
                            // The occurrence moves to Deleted Items, and cancellations are sent
                            // only when ShouldSendInvitations holds for this item.
                            exchangeItem.Service.DeleteItems(
                                new[]
                                {
                                    new AppointmentOccurrenceId((string) item.DataObject.UniqueId, position)
                                },
                                DeleteMode.MoveToDeletedItems,
                                ShouldSendInvitations(item, exchangeItem)
                                    ? SendCancellationsMode.SendToAllAndSaveCopy
                                    : SendCancellationsMode.SendToNone, null);
                        }
                    },
                    t =>
                    {
                    },
                    EqualityComparer<DateTime>.Default);
            }

            int pos;
            // The sequence number is read from the item just uploaded, with 0 when the server gave
            // none, and only that field is committed back to storage.
            if (exchangeItem.TryGetProperty(AppointmentSchema.AppointmentSequenceNumber, out pos))
            {
                item.DataObject.ComponentSequence = pos;
            }
            else
            {
                item.DataObject.ComponentSequence = 0;
            }
            uploadContext.Commit(item, new[] { "componentSequence" });
        }

        /// <summary>
        /// The reply runs through RunRequest at foreground priority with no cancellation token;
        /// completed receives the outcome.
        /// </summary>
        public void PerformImportAsync(ItipMessage result, ItipAction action, MailItem mail, Action<CompletionEventArgs> completed)
        {
            RunRequest((status, cancellationToken) =>
            {
                var service = ((ExchangeAccount)account).ExchangeService;

                // The mail's own server id is bound as the meeting request being answered.
                var mtgR = MeetingRequest.Bind(service, new ItemId((string)mail.DataObject.UniqueId));

                // Each reply sends a response to the organizer; any other action type binds the
                // request and sends nothing.
                switch (action.Type)
                {
                    case ItipActionType.ReplyAccept:
                        mtgR.Accept(true);
                        break;
                    case ItipActionType.ReplyTentative:
                        mtgR.AcceptTentatively(true);
                        break;
                    case ItipActionType.ReplyDecline:
                        mtgR.Decline(true);
                        break;
                }
            }, CancellationToken.None, OperationPriority.Foreground, completed, string.Empty);
        }
    }
}
