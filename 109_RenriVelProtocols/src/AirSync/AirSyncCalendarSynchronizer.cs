/*
 * Converts calendar events between the scheduling model's EventItem and AirSync "Calendar"
 * application data in both directions. Outgoing items are built as CalendarWritable and
 * serialized. Incoming data is read as Calendar and turned into EventItem objects. The outbound
 * ConvertApplicationData fills the writable record field by field. For a recurring item, it also
 * adds a recurrence block and an exception list made from the item's children and its deleted
 * recurrence ids. The inbound ConvertApplicationData works in reverse: it yields the master event
 * first, then one child event per non-deleted exception. Small private helpers translate the
 * numeric AirSync codes to and from the schedule enums and are used by both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenriVel.Protocols.AirSync.Protocol;
using System.Xml.Serialization;
using RenriVel.Protocols.AirSync.ApplicationData;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.TimeZone;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Schedule.Data;
using System.Threading;
using RenriVel.Accounts;

namespace RenriVel.Protocols.AirSync
{
    /// <summary>
    /// Synchronizes the AirSync Calendar class, pairing EventItem with IScheduleRepositoryItem in
    /// the generic item synchronizer.
    /// </summary>
    class AirSyncCalendarSynchronizer : AirSyncItemSynchronizer<EventItem, IScheduleRepositoryItem>
    {
        public AirSyncCalendarSynchronizer(AirSyncAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// Class name that the base synchronizer places in requests for this data type.
        /// </summary>
        protected override string ApplicationDataClass
        {
            get
            {
                return "Calendar";
            }
        }

        protected override IXmlCommandRequest CreateASRequest(string command)
        {
            return base.CreateASRequest(command);
        }

        /// <summary>
        /// Outgoing data uses CalendarWritable while incoming data uses Calendar, so serializer and
        /// deserializer are built for different types.
        /// </summary>
        protected override XmlSerializer CreateApplicationDataSerializer()
        {
            return new XmlSerializer(typeof(CalendarWritable));
        }

        protected override XmlSerializer CreateApplicationDataDeserializer()
        {
            return new XmlSerializer(typeof(Calendar));
        }

        /// <summary>
        /// Turns an empty string into null so the field is left out of the record; a null argument
        /// would throw on Length.
        /// </summary>
        private static string NullIfEmpty(string a)
        {
            if (a.Length == 0)
                return null;
            else
                return a;
        }

        /// <summary>
        /// Maps a participation status to an AirSync attendee status code: Accepted 2, Declined 3,
        /// Tentative 4, and every other status 5. AttendeeStatusToAttendeePartStatus reads these
        /// codes back.
        /// </summary>
        private byte ConvertAttendeeStatus(AttendeePartStatus status)
        {
            switch (status.PartStatus)
            {
                case StandardAttendeePartStatus.Accepted:
                    return 2;
                case StandardAttendeePartStatus.Declined:
                    return 3;
                case StandardAttendeePartStatus.Tentative:
                    return 4;
                default:
                    return 5;
            }
        }

        /// <summary>
        /// Resource attendees get 3 whatever their role, required participants 2, and all other
        /// roles 1. AttendeeTypeToAttendeeRole maps 1 and 3 back to optional and 2 to required.
        /// </summary>
        private byte ConvertAttendeeType(AttendeeType type, AttendeeRole role)
        {
            if (type.Type == StandardAttendeeType.Resource)
                return 3;
            else if (role.Role == StandardAttendeeRole.RequiredParticipant)
                return 2;
            else if (role.Role == StandardAttendeeRole.OptionalParticipant)
                return 1;
            else
                return 1;
        }

        /// <summary>
        /// Extracts an embedded text uid from a hex-encoded uid that starts with the fixed prefix
        /// and is longer than 104 hex characters (more than 52 bytes). Any other input is returned
        /// unchanged.
        /// </summary>
        protected string OutlookUidToUid(string uid)
        {
            if (uid.StartsWith("040000008200E00074C5B7101A82E0080000000000000000000000000000000000000000") && uid.Length > 104)
            {
                var uidRaw = HexConvert.FromHex(uid);
                // The embedded form is accepted only when three checks pass: the 32-bit value at
                // byte 36 equals the total length minus 40, the 8 bytes at 40 read "vCal-Uid", and
                // the value at 48 is 1. The text then starts at byte 52 and the final byte is
                // dropped.
                if (BitConverter.ToUInt32(uidRaw, 36) == uidRaw.Length - 40 && Encoding.ASCII.GetString(uidRaw, 40, 8) == "vCal-Uid" && BitConverter.ToUInt32(uidRaw, 48) == 1)
                    return Encoding.UTF8.GetString(uidRaw, 52, uidRaw.Length - 53);
            }

            return uid;
        }

        /// <summary>
        /// Gives the child's value only where it differs from the series value, and the type's
        /// default (null or 0) otherwise, so an exception carries just the fields it overrides.
        /// </summary>
        private T OverriddenValueOrDefault<T>(T overriddenValue, T originalValue)
        {
            if (!object.Equals(overriddenValue, originalValue))
                return overriddenValue;
            else
                return default(T);
        }

        /// <summary>
        /// A TimeSpan of -1 ticks means no reminder and gives null. Otherwise whole minutes are
        /// used, so an advance of 15 minutes 40 seconds becomes "15".
        /// </summary>
        private string ConvertReminder(TimeSpan reminderAdvance)
        {
            if (reminderAdvance.Ticks != -1)
                return ((int)reminderAdvance.TotalMinutes).ToString();
            else
                return null;
        }

        /// <summary>
        /// An empty category set gives null, so no Categories element is written.
        /// </summary>
        private RenriVel.Protocols.AirSync.ApplicationData.CalendarCategories ConvertCategories(ICollection<string> categoryNames)
        {
            if (categoryNames.Count > 0)
            {
                return new RenriVel.Protocols.AirSync.ApplicationData.CalendarCategories
                {
                    Categories = categoryNames.ToArray(),
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the outgoing record from an event. getChildren supplies the overridden instances
        /// of a recurring item, and version gates fields that only newer protocol versions accept.
        /// </summary>
        protected override object ConvertApplicationData(EventItem item, Func<EventItem, IEnumerable<EventItem>> getChildren, Version version)
        {
            var calendar = new CalendarWritable();

            calendar.StartTime = ScheduleUtils.IsAllDay(item) ? item.StartLocal : item.StartUtc;
            calendar.EndTime = ScheduleUtils.IsAllDay(item) ? item.EndLocal : item.EndUtc;
            calendar.Subject = NullIfEmpty(item.Summary);
            calendar.Location = item.Location;
            calendar.Reminder = ConvertReminder(item.ReminderAdvance);
            calendar.AllDayEvent = ScheduleUtils.IsAllDay(item) ? (byte)1 : (byte)0;
            calendar.BusyStatus = ScheduleTransparencyToBusyStatus(item.Transparency);
            calendar.Sensitivity = ScheduleClassToSensitivity(item.Class);
            calendar.DtStamp = item.ComponentDtStamp;

            Attendee.Attendee account;
            // Finds the current user's role in the event by matching the binding account's
            // addresses, if it is a scheduling account, against the event's participants. With no
            // such account the address list is empty. The role decides the MeetingStatus code.
            ScheduleUserRole userRole = AccountScheduleRole.GetRoleForAddress(item, (Account.BindingAccount as ISchedulingAccount) != null ? (Account.BindingAccount as ISchedulingAccount).UserAddresses : Enumerable.Empty<Uri>(), out account);

            // Only attendees whose address begins with "mailto:" are sent, and Substring(7)
            // removes those seven characters to leave the bare email. Status and type are filled
            // only when the protocol major version is 14 or above. An event with no attendees gets
            // null.
            calendar.Attendees = (item.Attendees.Count > 0 ? new CalendarAttendees
            {
                Attendees = item.Attendees
                    .Where(a => a.AttendeeAddress.OriginalString.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                    .Select(a =>
                        new CalendarAttendee
                        {
                            Name = a.DisplayName,
                            Email = a.AttendeeAddress.OriginalString.Substring(7),
                            AttendeeStatus = version.Major >= 14 ? ConvertAttendeeStatus(a.PartStatus) : (byte?)null,
                            AttendeeType = version.Major >= 14 ? ConvertAttendeeType(a.Type, a.Role) : (byte?)null,
                        })
                    .ToArray(),
            } : null);

            calendar.Categories = ConvertCategories(item.CategoryNames);
            calendar.MeetingStatus = ScheduleStatusToMeetingStatus(item.Status, item.OrganizerAddress, userRole);

            // SetBody chooses between the Body and BodyOld fields by protocol version; an empty
            // description is passed as null.
            SetBody(NullIfEmpty(item.Description), version, ref calendar.Body, ref calendar.BodyOld);

            // A floating start zone has no zone of its own, so the machine's local zone is sent
            // instead. The zone is encoded as time-zone information bytes in Base64.
            if (Equals(item.StartTimeZone, TimeZoneConvert.Floating))
                calendar.Timezone = Convert.ToBase64String(TimeZoneConvert.ToTimeZoneInformation(TimeZoneInfo.Local));
            else
                calendar.Timezone = Convert.ToBase64String(TimeZoneConvert.ToTimeZoneInformation(item.StartTimeZone));

            // Organizer fields are filled only for a mailto organizer and only when the item's
            // data object has no UniqueId; Substring(7) drops the "mailto:" scheme.
            if (item.OrganizerAddress != null && item.OrganizerAddress.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase) && item.DataObject.UniqueId == null)
            {
                calendar.OrganizerName = NullIfEmpty(item.OrganizerDisplayName);
                calendar.OrganizerEmail = item.OrganizerAddress.OriginalString.Substring(7);
            }

            calendar.Uid = UidToOutlookUid(item.ComponentUid);

            // Recurrence and exceptions are written only for items of type RecurrenceInstance.
            if (item.Type == RecurringItemType.RecurrenceInstance)
            {
                // WeekOfMonth is taken from the first ByDay entry: none gives 0, an ordinal of -1
                // (last week) gives 5, and any other ordinal is sent as is. DayOfMonth and
                // MonthOfYear use only the first value of their lists, or 0 when the list is
                // empty.
                calendar.Recurrence = new CalendarRecurrence
                {
                    Type = RecurrenceFrequencyToType(item.Recurrence),
                    Interval = (ushort)item.Recurrence.Interval,
                    Until = item.Recurrence.Until,
                    Occurrences = (ushort)item.Recurrence.Count,
                    DayOfWeek = ByDayToDayOfWeek(item.Recurrence.ByDay),
                    DayOfMonth = (byte)item.Recurrence.ByMonthDay.FirstOrDefault(),
                    MonthOfYear = (byte)item.Recurrence.ByMonth.FirstOrDefault(),
                    WeekOfMonth = item.Recurrence.ByDay.Length == 0 ? (byte)0 : item.Recurrence.ByDay[0].OrderWeek == -1 ? (byte)5 : (byte)item.Recurrence.ByDay[0].OrderWeek,
                };

                // For a series, start and end replace the values set above. The rule's start is
                // converted from the event's zone to UTC, and the end is that start plus the
                // rule's duration.
                calendar.StartTime = TimeZoneConvert.ConvertTimeToUtc(item.Recurrence.RecurrenceStart, item.StartTimeZone);
                calendar.EndTime = calendar.StartTime + item.Recurrence.RecurrenceDuration;

                var exceptions = new List<CalendarException>();

                // Each child becomes a non-deleted exception keyed by its recurrence id in UTC.
                // Start and end are always sent, while every other field is compared against the
                // series and left at its default when unchanged.
                foreach (var child in getChildren(item))
                {
                    exceptions.Add(new CalendarException
                    {
                        Deleted = 0,
                        ExceptionStartTime = child.RecurrenceIdUtc,
                        StartTime = child.StartUtc,
                        EndTime = child.EndUtc,

                        Subject = OverriddenValueOrDefault(child.Summary, item.Summary),
                        Location = OverriddenValueOrDefault(child.Location, item.Location),
                        Reminder = OverriddenValueOrDefault(ConvertReminder(child.ReminderAdvance), calendar.Reminder),
                        AllDayEvent = OverriddenValueOrDefault(ScheduleUtils.IsAllDay(child) ? (byte)1 : (byte)0, calendar.AllDayEvent),
                        BusyStatus = OverriddenValueOrDefault(ScheduleTransparencyToBusyStatus(child.Transparency), calendar.BusyStatus),
                        Sensitivity = OverriddenValueOrDefault(ScheduleClassToSensitivity(child.Class), calendar.Sensitivity),
                        DtStamp = OverriddenValueOrDefault(child.ComponentDtStamp, item.ComponentDtStamp),
                        Categories = OverriddenValueOrDefault(ConvertCategories(child.CategoryNames), calendar.Categories),

                        BodyOld = OverriddenValueOrDefault(child.Description, item.Description),
                    });
                }

                // Each excluded occurrence becomes a deleted exception holding only its start,
                // converted from the event's zone to UTC.
                foreach (var deletedException in item.Recurrence.ExceptionRecurrenceIds)
                {
                    exceptions.Add(new CalendarException
                        {
                            Deleted = 1,
                            ExceptionStartTime = TimeZoneConvert.ConvertTimeToUtc(deletedException, item.StartTimeZone),
                        });
                }

                // The Exceptions element is written only when at least one exception exists.
                if (exceptions.Count > 0)
                    calendar.Exceptions = new CalendarExceptions { Exceptions = exceptions.ToArray() };
            }

            return calendar;
        }

        /// <summary>
        /// Reads an AirSync recurrence type: 0 daily, 1 weekly, 2 and 3 monthly, 5 and 6 yearly.
        /// Any other value, 4 included, throws FormatException.
        /// </summary>
        private RecurrenceFrequency TypeToRecurrenceFrequency(byte type)
        {
            switch (type)
            {
                case 0:
                    return RecurrenceFrequency.Daily;
                case 1:
                    return RecurrenceFrequency.Weekly;
                case 2:
                    return RecurrenceFrequency.Monthly;
                case 3:
                    return RecurrenceFrequency.Monthly;
                case 5:
                    return RecurrenceFrequency.Yearly;
                case 6:
                    return RecurrenceFrequency.Yearly;
                default:
                    throw new FormatException();
            }
        }

        /// <summary>
        /// Chooses the AirSync type for a rule. Monthly gives 3 when there is exactly one month
        /// day, or when none of the listed By parts is used; otherwise it gives 2. Yearly gives 5
        /// under the same tests plus a single month, and 6 otherwise. Any other frequency throws.
        /// </summary>
        private byte RecurrenceFrequencyToType(IRecurrenceRule rule)
        {
            switch (rule.Frequency)
            {
                case RecurrenceFrequency.Daily:
                    return 0;
                case RecurrenceFrequency.Weekly:
                    return 1;
                case RecurrenceFrequency.Monthly:
                    if (rule.ByMonthDay.Length == 1)
                        return 3;
                    else if (rule.ByHour.Length == 0 && rule.ByMinute.Length == 0 && rule.ByMonth.Length == 0 && rule.BySecond.Length == 0 && rule.BySetpos.Length == 0 && rule.ByWeekNo.Length == 0 && rule.ByYearDay.Length == 0)
                        return 3;
                    else
                        return 2;
                case RecurrenceFrequency.Yearly:
                    if (rule.ByMonthDay.Length == 1 && rule.ByMonth.Length == 1)
                        return 5;
                    else if (rule.ByHour.Length == 0 && rule.ByMinute.Length == 0 && rule.ByMonth.Length == 0 && rule.BySecond.Length == 0 && rule.BySetpos.Length == 0 && rule.ByWeekNo.Length == 0 && rule.ByYearDay.Length == 0)
                        return 5;
                    else
                        return 6;
                default:
                    throw new FormatException();
            }
        }

        /// <summary>
        /// Expands the day bitmask into ByDay entries, one per set bit from bit 0 (Sunday) to bit
        /// 6. Week 5 is turned into -1 (last). Example: mask 10 with week 2 sets bits 1 and 3,
        /// giving second Monday and second Wednesday.
        /// </summary>
        private WeekDayNum[] DayOfWeekToByDay(byte dayOfWeek, int weekOfMonth)
        {
            if (weekOfMonth == 5)
                weekOfMonth = -1;

            return Enumerable.Range(0, 7)
                .Where(i => (dayOfWeek & (1 << i)) != 0)
                .Select(i => new WeekDayNum(weekOfMonth, (DayOfWeek)i))
                .ToArray();
        }

        /// <summary>
        /// Reverse of DayOfWeekToByDay: each day sets bit (int)Day, so Monday and Wednesday give 2
        /// + 8 = 10. Ordinals are dropped, and a repeated day would be added twice.
        /// </summary>
        private byte ByDayToDayOfWeek(WeekDayNum[] weekDayNums)
        {
            return (byte)weekDayNums
                .Select(w => (1 << (int)w.Day))
                .Sum();
        }

        /// <summary>
        /// Codes 0 to 3 map to Free, Tentative, Opaque and OutOfOffice; anything else gives
        /// Default.
        /// </summary>
        private ScheduleTransparency BusyStatusToScheduleTransparency(byte busyStatus)
        {
            switch (busyStatus)
            {
                case 0:
                    return ScheduleTransparency.Free;
                case 1:
                    return ScheduleTransparency.Tentative;
                case 2:
                    return ScheduleTransparency.Opaque;
                case 3:
                    return ScheduleTransparency.OutOfOffice;
                default:
                    return ScheduleTransparency.Default;
            }
        }

        /// <summary>
        /// Default and any unlisted value are sent as 2, the same as Opaque.
        /// </summary>
        private byte ScheduleTransparencyToBusyStatus(ScheduleTransparency transparency)
        {
            switch (transparency)
            {
                case ScheduleTransparency.Free:
                    return 0;
                case ScheduleTransparency.Tentative:
                    return 1;
                case ScheduleTransparency.Opaque:
                    return 2;
                case ScheduleTransparency.OutOfOffice:
                    return 3;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// Codes 1 and 2 both read as Private, and unknown codes give Default.
        /// </summary>
        private ScheduleClass SensitivityToScheduleClass(byte sensitivity)
        {
            switch (sensitivity)
            {
                case 0:
                    return new ScheduleClass(StandardScheduleClass.Public);
                case 1:
                    return new ScheduleClass(StandardScheduleClass.Private);
                case 2:
                    return new ScheduleClass(StandardScheduleClass.Private);
                case 3:
                    return new ScheduleClass(StandardScheduleClass.Secret);
                default:
                    return new ScheduleClass(StandardScheduleClass.Default);
            }
        }

        /// <summary>
        /// Public and Default both give 0, Private gives 2 and Secret gives 3, so a received 1
        /// comes back as 2.
        /// </summary>
        private byte ScheduleClassToSensitivity(ScheduleClass scheduleClass)
        {
            switch (scheduleClass.Class)
            {
                case StandardScheduleClass.Public:
                case StandardScheduleClass.Default:
                    return 0;
                case StandardScheduleClass.Private:
                    return 2;
                case StandardScheduleClass.Secret:
                    return 3;
                default:
                    return 0;
            }
        }

        private AttendeeType AttendeeTypeToAttendeeType(byte? attendeeType)
        {
            if (attendeeType == 3)
                return new AttendeeType(StandardAttendeeType.Resource);
            else
                return new AttendeeType(StandardAttendeeType.Individual);
        }

        /// <summary>
        /// Codes 1 and 3 give an optional participant and 2 a required one; null or any other value
        /// gives Chair.
        /// </summary>
        private AttendeeRole AttendeeTypeToAttendeeRole(byte? attendeeType)
        {
            if (attendeeType == 3 || attendeeType == 1)
                return new AttendeeRole(StandardAttendeeRole.OptionalParticipant);

            if (attendeeType == 2)
                return new AttendeeRole(StandardAttendeeRole.RequiredParticipant);

            return new AttendeeRole(StandardAttendeeRole.Chair);
        }

        /// <summary>
        /// Codes 2 to 5 map to Accepted, Declined, Tentative and NeedsAction; null or anything else
        /// gives Unknown.
        /// </summary>
        private AttendeePartStatus AttendeeStatusToAttendeePartStatus(byte? attendeeStatus)
        {
            switch (attendeeStatus)
            {
                case 2:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
                case 3:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Declined);
                case 4:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
                case 5:
                    return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
                default:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Unknown);
            }
        }
        
        /// <summary>
        /// Codes 5, 7, 13 and 15 are read as Confirmed and all others as Tentative. The outbound
        /// mapping below sends only 0, 1, 3, 5 and 7.
        /// </summary>
        private ScheduleStatus MeetingStatusToScheduleStatus(byte meetingStatus)
        {
            switch (meetingStatus)
            {
                case 5:
                case 7:
                case 13:
                case 15:
                    return ScheduleStatus.Confirmed;
                default:
                    return ScheduleStatus.Tentative;
            }
        }

        /// <summary>
        /// With no organizer the item is sent as an appointment (0). An attendee gets 5 when
        /// confirmed and 1 otherwise; any other role gets 7 or 3.
        /// </summary>
        private byte ScheduleStatusToMeetingStatus(ScheduleStatus scheduleStatus, Uri organizerAddress, ScheduleUserRole userRole)
        {
            if (organizerAddress == null)
                return 0;
            else if (userRole == ScheduleUserRole.Attendee)
                return scheduleStatus == ScheduleStatus.Confirmed ? (byte)5 : (byte)1;
            else
                return scheduleStatus == ScheduleStatus.Confirmed ? (byte)7 : (byte)3;
        }

        /// <summary>
        /// Builds an attendee from a received entry with RSVP set and empty delegate lists. An
        /// email that does not form a valid mailto URI is logged when a log stream exists, and the
        /// attendee becomes null.
        /// </summary>
        private Attendee.Attendee TryCreateAttendee(CalendarAttendee a)
        {
            try
            {
                return new Attendee.Attendee(a.Name ?? "", new Uri("mailto:" + a.Email), AttendeeTypeToAttendeeType(a.AttendeeType), AttendeeTypeToAttendeeRole(a.AttendeeType), AttendeeStatusToAttendeePartStatus(a.AttendeeStatus), true, new Uri[0], new Uri[0], null, int.MinValue, DateTime.MinValue);
            }
            catch (UriFormatException)
            {
                if (account.LoggingStream != null)
                    account.LoggingStream.WriteLine("Invalid attendee email: " + a.Email);

                return null;
            }
        }

        /// <summary>
        /// Turns one received Calendar record into events. As an iterator it does no work until
        /// enumerated, and it yields the master first so each exception can take it as its parent.
        /// </summary>
        protected override IEnumerable<EventItem> ConvertApplicationData(string serverId, object applicationData, CancellationToken cancellationToken)
        {
            var calendar = (Calendar)applicationData;
            // With no Timezone element, all times are treated as UTC.
            var tzi = TimeZoneInfo.Utc;
            if (calendar.Timezone != null)
                tzi = TimeZoneConvert.FromTimeZoneInformation(Convert.FromBase64String(calendar.Timezone));

            RecurrenceRuleComposer recurrence = null;
            ICollection<Attendee.Attendee> attendees = null;
            List<string> categories = new List<string>();

            if (calendar.Recurrence != null)
            {
                // Deleted exceptions become excluded occurrences and the others become series
                // exceptions. Both are converted from UTC into the event's zone.
                var exceptions = calendar.Exceptions == null || calendar.Exceptions.Exceptions == null ? new DateTime[0] :
                    calendar.Exceptions.Exceptions.Where(e => e.Deleted != 0).Select(e => TimeZoneConvert.ConvertTimeFromUtc(tzi, e.ExceptionStartTime)).ToArray();
                var seriesExceptions = calendar.Exceptions == null || calendar.Exceptions.Exceptions == null ? new DateTime[0] :
                    calendar.Exceptions.Exceptions.Where(e => e.Deleted == 0).Select(e => TimeZoneConvert.ConvertTimeFromUtc(tzi, e.ExceptionStartTime)).ToArray();

                recurrence = new RecurrenceRuleComposer(
                    TypeToRecurrenceFrequency(calendar.Recurrence.Type),
                    calendar.Recurrence.Until,
                    calendar.Recurrence.Occurrences,
                    calendar.Recurrence.Interval,
                    daysOfWeek: DayOfWeekToByDay(calendar.Recurrence.DayOfWeek, calendar.Recurrence.WeekOfMonth),
                    daysOfMonth: calendar.Recurrence.DayOfMonth == 0 ? null : new int[] { calendar.Recurrence.DayOfMonth },
                    monthsOfYear: calendar.Recurrence.MonthOfYear == 0 ? null : new int[] { calendar.Recurrence.MonthOfYear },
                    weeksOfMonth: calendar.Recurrence.WeekOfMonth == 5 ? new[] { -1 } : null,
                    exceptions: exceptions,
                    seriesExceptions: seriesExceptions,
                    firstDayOfWeek: (DayOfWeek)calendar.Recurrence.FirstDayOfWeek);

                // The duration is taken from the master's start and end, and the rule start is
                // kept as an unspecified-kind wall-clock time in the event's zone.
                recurrence.RecurrenceDuration = calendar.EndTime - calendar.StartTime;
                recurrence.RecurrenceStart = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(tzi, calendar.StartTime), DateTimeKind.Unspecified);
            }

            if (calendar.Attendees != null && calendar.Attendees.Attendees != null)
                attendees = calendar.Attendees.Attendees.Select(a => TryCreateAttendee(a)).Where(a => a != null).ToList();

            if (calendar.Categories != null && calendar.Categories.Categories != null)
                categories.AddRange(calendar.Categories.Categories);

            Uri organizerUri = null;
            // TryCreate leaves organizerUri null when the address cannot form an absolute URI, so
            // a bad organizer is dropped rather than thrown.
            if (calendar.OrganizerEmail != null)
                Uri.TryCreate("mailto:" + calendar.OrganizerEmail, UriKind.Absolute, out organizerUri);

            var compose = new
            {
                recurrence = recurrence,
                attendees = attendees,
                categories = categories,
                organizerUri = organizerUri,
            };

            // Missing subject, body and location become empty strings. Missing meeting status,
            // sensitivity and busy status are read as code 0. An empty reminder becomes -1 ticks,
            // and "15" becomes 15 minutes. With no Uid, the all-zero Guid text is used.
            var composer = new EventComposer(
                    null,
                    compose.recurrence,
                    calendar.DtStamp,
                    TimeZoneConvert.ConvertTimeFromUtc(tzi, calendar.StartTime),
                    calendar.StartTime,
                    tzi,
                    TimeZoneConvert.ConvertTimeFromUtc(tzi, calendar.EndTime),
                    calendar.EndTime,
                    tzi,
                    MeetingStatusToScheduleStatus(calendar.MeetingStatus ?? 0),
                    calendar.Subject ?? string.Empty,
                    GetBody(calendar.Body, calendar.BodyOld) ?? string.Empty,
                    calendar.Location ?? string.Empty,
                    null,
                    compose.categories,
                    compose.attendees,
                    calendar.OrganizerName,
                    compose.organizerUri,
                    SensitivityToScheduleClass(calendar.Sensitivity ?? 0),
                    BusyStatusToScheduleTransparency(calendar.BusyStatus ?? 0),
                    (!string.IsNullOrEmpty(calendar.Reminder)) ? new TimeSpan(int.Parse(calendar.Reminder) * TimeSpan.TicksPerMinute) : new TimeSpan(-1),
                    DateTime.MaxValue,
                    DateTime.MinValue,
                    DateTime.MinValue,
                    TimeZoneInfo.Utc,
                    null,
                    calendar.Uid == null ? default(Guid).ToString() : OutlookUidToUid(calendar.Uid),
                    0,
                    calendar.DtStamp);
            // Rule boundaries are computed only when a recurrence was composed.
            if (calendar.Recurrence != null)
                composer.Recurrence.CalculateRuleBoundaries();

            var item = new EventItem(composer, serverId, "");

            Attendee.Attendee account;
            AccountScheduleRole.GetRoleForAddress(item, (Account.BindingAccount as ISchedulingAccount) != null ? (Account.BindingAccount as ISchedulingAccount).UserAddresses : Enumerable.Empty<Uri>(), out account);
            // When the server's ResponseRequested differs from the user's own attendee entry, that
            // entry is replaced by a copy with the new RSVP flag and the same part status.
            if (calendar.ResponseRequested != null && account != null && account.Rsvp != calendar.ResponseRequested.Value)
            {
                item.Attendees.Remove(account);
                item.Attendees.Add(account.WithPartStatusAndRsvp(account.PartStatus, calendar.ResponseRequested.Value));
            }

            yield return item;

            if (calendar.Recurrence != null && calendar.Exceptions != null && calendar.Exceptions.Exceptions != null)
            {
                // Each non-deleted exception becomes a child event of the master. Its own
                // recurrence id comes from ExceptionStartTime.
                foreach (var exception in calendar.Exceptions.Exceptions.Where(e => e.Deleted == 0))
                {
                    // An exception without its own start or end inherits the series values.
                    var startTime = exception.StartTime == default(DateTime) ? calendar.StartTime : exception.StartTime;
                    var endTime = exception.EndTime == default(DateTime) ? calendar.EndTime : exception.EndTime;

                    yield return new EventItem(new EventComposer(
                        item,
                        null,
                        exception.DtStamp,
                        TimeZoneConvert.ConvertTimeFromUtc(tzi, startTime),
                        startTime,
                        tzi,
                        TimeZoneConvert.ConvertTimeFromUtc(tzi, endTime),
                        endTime,
                        tzi,
                        MeetingStatusToScheduleStatus(exception.MeetingStatus ?? calendar.MeetingStatus ?? 0),
                        exception.Subject,
                        exception.BodyOld,
                        exception.Location,
                        null,
                        null,
                        null,
                        null,
                        null,
                        SensitivityToScheduleClass(exception.Sensitivity ?? calendar.Sensitivity ?? 0),
                        BusyStatusToScheduleTransparency(exception.BusyStatus ?? calendar.BusyStatus ?? 0),
                        exception.Reminder != null ? ((!string.IsNullOrEmpty(exception.Reminder)) ? new TimeSpan(int.Parse(exception.Reminder) * TimeSpan.TicksPerMinute) : new TimeSpan(-1)) : item.ReminderAdvance,
                        DateTime.MaxValue,
                        TimeZoneConvert.ConvertTimeFromUtc(tzi, exception.ExceptionStartTime),
                        exception.ExceptionStartTime,
                        tzi,
                        null,
                        null,
                        0,
                        exception.DtStamp), serverId, "");
                }
            }
        }
    }
}
