/*
 * Translates calendar events between the internal EventItem model and AirSync Calendar application
 * data, in both directions, for the base item synchronizer. Outbound, one ConvertApplicationData
 * overload fills a CalendarWritable from an event and its child occurrences, and the serializer
 * factory writes it. Inbound, the deserializer reads a Calendar, and the other overload lazily
 * yields the master event first and then one child event per non-deleted exception. Pairs of small
 * private helpers map protocol byte codes to and from schedule enums; several of the pairs do not
 * round-trip exactly. The only shared state is the inherited account, used for logging and for
 * ApplySchedulingMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using RenriVel.Protocols.AirSync.ApplicationData;
using RenriVel.Protocols.AirSync.Protocol;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Event;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Storage.RawData;
using RenriVel.TimeZone;
using RenriVel.Accounts;
using RenriVel.Categories;
using Mono.Security.Cryptography;
using Calendar = RenriVel.Protocols.AirSync.ApplicationData.Calendar;

namespace RenriVel.Protocols.AirSync
{
    internal class AirSyncCalendarSynchronizer :
         AirSyncItemSynchronizer<EventItem, Storage.Data.IScheduleRepositoryItem>
    {
        public AirSyncCalendarSynchronizer(AirSyncAccount account)
            : base(account)
        {
        }

        protected override String ApplicationDataClass
        {
            get { return "Calendar"; }
        }

        protected override IXmlCommandRequest CreateASRequest(String command)
        {
            var request = base.CreateASRequest(command);
            return request;
        }

        protected override XmlSerializer CreateApplicationDataSerializer()
        {
            return new XmlSerializer(typeof(CalendarWritable));
        }

        protected override XmlSerializer CreateApplicationDataDeserializer()
        {
            return new XmlSerializer(typeof(ApplicationData.Calendar));
        }

        /// <summary>
        /// Maps an empty string to null so that empty fields are left out of the output. The input
        /// must not be null, because reading Length on null throws.
        /// </summary>
        private static String NullIfEmpty(String str)
        {
            return str.Length == 0 ? null : str;
        }

        /// <summary>
        /// Maps a participation status to its AttendeeStatus byte: Tentative 2, Accepted 3,
        /// Declined 4, NeedsAction 5. Every other status also becomes 5, so an unknown status is
        /// sent as NeedsAction. AttendeeStatusToAttendeePartStatus performs the reverse mapping.
        /// </summary>
        private Byte ConvertAttendeeStatus(Schedule.Attendee.AttendeePartStatus status)
        {
            switch (status.PartStatus)
            {
                default:
                    return 5;
                case StandardAttendeePartStatus.Tentative:
                    return 2;
                case StandardAttendeePartStatus.Accepted:
                    return 3;
                case StandardAttendeePartStatus.Declined:
                    return 4;
                case StandardAttendeePartStatus.NeedsAction:
                    return 5;
            }
        }

        /// <summary>
        /// Resource type wins over role, so a resource is always 3 even when it is optional.
        /// Otherwise optional is 2 and everything else is 1. Reading 3 back gives a Resource that
        /// is a RequiredParticipant, which loses an optional role.
        /// </summary>
        private Byte ConvertAttendeeType(AttendeeType type, AttendeeRole role)
        {
            if (type.Type == StandardAttendeeType.Resource)
                return 3;
            if (role.Role == StandardAttendeeRole.OptionalParticipant)
                return 2;
            if (role.Role == StandardAttendeeRole.RequiredParticipant)
                return 1;
            return 1;
        }

        /// <summary>
        /// Unwraps a UID sent as hex. The string must start with the fixed prefix and be longer
        /// than 104 characters. Its decoded bytes must then hold a 32-bit length at offset 36 equal
        /// to the byte count minus 40, the ASCII tag "vCal-Uid" at offset 40, and the value 1 at
        /// offset 48. Only then is the UTF-8 text from offset 48, minus the last byte, returned.
        /// Any other input comes back unchanged.
        /// </summary>
        protected String OutlookUidToUid(String uid)
        {
            if (uid.StartsWith("040000008200E00074C5B7101A82E0080000000000000000000000000000000000000000") && uid.Length > 104)
            {
                var bytes = CryptoConvert.FromHex(uid);
                if (BitConverter.ToUInt32(bytes, 36) == bytes.Length - 40 && Encoding.ASCII.GetString(bytes, 40, 8) == "vCal-Uid" && BitConverter.ToUInt32(bytes, 48) == 1)
                {
                    return Encoding.UTF8.GetString(bytes, 48, bytes.Length - 49);
                }
            }
            return uid;
        }

        /// <summary>
        /// Keeps a field on an exception only when it differs from the master. For example, a child
        /// Summary "Lunch" under a master "Lunch" gives null, while "Dinner" is kept. The
        /// comparison uses object.Equals, so Byte? values compare by value.
        /// </summary>
        private T OverriddenValueOrDefault<T>(T overriddenValue, T originalValue)
        {
            return Equals(overriddenValue, originalValue) ? default(T) : overriddenValue;
        }

        /// <summary>
        /// A span of exactly -1 ticks marks "no reminder" and maps to null; the inbound side builds
        /// that same span when Reminder is absent. Other spans are truncated to whole minutes, so
        /// 15 minutes gives "15" and 90 seconds gives "1".
        /// </summary>
        private String ConvertReminder(TimeSpan reminderAdvance)
        {
            return reminderAdvance.Ticks == -1 ? null : ((Int32)reminderAdvance.TotalMinutes).ToString();
        }

        /// <summary>
        /// Returns null rather than an empty wrapper, so events with no categories omit the
        /// element.
        /// </summary>
        private CalendarCategories ConvertCategories(ItemCategoryCollection categoryCollection)
        {
            return categoryCollection.Count > 0 ? new CalendarCategories
            {
                Categories = categoryCollection.Select(c => c.Name).ToArray()
            } : null;
        }

        /// <summary>
        /// Builds the outbound Calendar. All-day events carry local times and timed events carry
        /// UTC times. Attendee status and type are sent only when the protocol major version is 14
        /// or higher.
        /// </summary>
        protected override Object ConvertApplicationData(EventItem item, Func<EventItem, IEnumerable<EventItem>> getChildren, Version version)
        {
            Calendar applicationData = new CalendarWritable();
            applicationData.StartTime = Schedule.ScheduleUtils.IsAllDay(item) ? item.StartLocal : item.StartUtc;
            applicationData.EndTime = Schedule.ScheduleUtils.IsAllDay(item) ? item.EndLocal : item.EndUtc;
            applicationData.Subject = NullIfEmpty(item.Summary);
            applicationData.Location = item.Location;
            applicationData.Reminder = ConvertReminder(item.ReminderAdvance);
            applicationData.AllDayEvent = (Byte?)(Schedule.ScheduleUtils.IsAllDay(item) ? 1 : 0);
            applicationData.BusyStatus = (Byte?)ScheduleTransparencyToBusyStatus(item.Transparency);
            applicationData.Sensitivity = (Byte?)ScheduleClassToSensitivity(item.Class);
            applicationData.DtStamp = item.ComponentDtStamp;
            ISchedulingAccount organizerAccount;
            IAttendee sender;
            ScheduleUserRole userRole = item.GetScheduleUserRole(out organizerAccount, out sender);
            // Only mailto attendees are sent, and Substring(7) removes the seven-character
            // "mailto:" prefix. Attendees with other schemes are dropped silently, so the array
            // can be empty even when Attendees is not.
            applicationData.Attendees = item.Attendees.Count == 0 ? null :
                new CalendarAttendees
                {
                    Attendees = item.Attendees.Where(a => a.AttendeeAddress.OriginalString.StartsWith("mailto:",
                        StringComparison.OrdinalIgnoreCase)).Select(a => new CalendarAttendee
                    {
                        Name = a.DisplayName,
                        Email = a.AttendeeAddress.OriginalString.Substring(7),
                        AttendeeStatus = version.Major < 14 ? null : (Byte?)ConvertAttendeeStatus(a.PartStatus),
                        AttendeeType = version.Major < 14 ? null : (Byte?)ConvertAttendeeType(a.Type, a.Role)
                    }).ToArray()
                };
            applicationData.Categories = ConvertCategories(item.Categories);
            applicationData.MeetingStatus = (Byte?)ScheduleStatusToMeetingStatus(item.Status, item.OrganizerAddress, userRole);
            SetBody(NullIfEmpty(item.Description), version, ref applicationData.Body, ref applicationData.BodyOld);
            // A floating start zone has no zone of its own, so the machine's local zone is encoded
            // in its place.
            if (Equals(item.StartTimeZone, TimeZoneConvert.Floating))
            {
                applicationData.Timezone = Convert.ToBase64String(TimeZoneConvert.ToTimeZoneInformation(TimeZoneInfo.Local));
            }
            else
            {
                applicationData.Timezone = Convert.ToBase64String(TimeZoneConvert.ToTimeZoneInformation(item.StartTimeZone));
            }
            // Organizer fields are sent only for mailto organizers, and only while the data object
            // has no UniqueId.
            if (item.OrganizerAddress != null &&
                item.OrganizerAddress.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase) &&
                item.DataObject.UniqueId == null)
            {
                applicationData.OrganizerName = NullIfEmpty(item.OrganizerDisplayName);
                applicationData.OrganizerEmail = item.OrganizerAddress.OriginalString.Substring(7);
            }
            applicationData.Uid = UidToOutlookUid(item.ComponentUid);
            // For a recurring event the start and end set earlier are replaced: the start becomes
            // the recurrence start converted to UTC, and the end is that start plus the recurrence
            // duration.
            if (item.Type == RecurringItemType.Recurring)
            {
                applicationData.Recurrence = new CalendarRecurrence
                {
                    Type = RecurrenceFrequencyToType(item.Recurrence),
                    Interval = (UInt16)item.Recurrence.Interval,
                    Until = item.Recurrence.Until,
                    Occurrences = (UInt16)item.Recurrence.Count,
                    DayOfWeek = ByDayToDayOfWeek(item.Recurrence.ByDay),
                    DayOfMonth = (Byte)item.Recurrence.ByMonthDay.FirstOrDefault(),
                    MonthOfYear = (Byte)item.Recurrence.ByMonth.FirstOrDefault(),
                    WeekOfMonth = item.Recurrence.ByDay.Length > 0 ? item.Recurrence.ByDay[0].OrderWeek == -1 ? (Byte)5 : (Byte)item.Recurrence.ByDay[0].OrderWeek : (Byte)0,
                };
                applicationData.StartTime = TimeZoneConvert.ConvertTimeToUtc(item.Recurrence.RecurrenceStart, item.StartTimeZone);
                applicationData.EndTime = applicationData.StartTime + item.Recurrence.RecurrenceDuration;
                var exceptions = new List<CalendarException>();
                // Each modified child occurrence becomes a non-deleted exception. Its times are
                // always sent, and its other fields are nulled wherever they match the master.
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
                        Reminder = OverriddenValueOrDefault(ConvertReminder(child.ReminderAdvance), applicationData.Reminder),
                        AllDayEvent = OverriddenValueOrDefault((Byte?)(Schedule.ScheduleUtils.IsAllDay(child) ? 1 : 0), applicationData.AllDayEvent),
                        BusyStatus = OverriddenValueOrDefault((Byte?)ScheduleTransparencyToBusyStatus(child.Transparency), applicationData.BusyStatus),
                        Sensitivity = OverriddenValueOrDefault((Byte?)ScheduleClassToSensitivity(child.Class), applicationData.Sensitivity),
                        DtStamp = OverriddenValueOrDefault(child.ComponentDtStamp, item.ComponentDtStamp),
                        Categories = OverriddenValueOrDefault(ConvertCategories(child.Categories), applicationData.Categories),
                        BodyOld = OverriddenValueOrDefault(child.Description, item.Description)
                    });
                }
                // Each excluded occurrence becomes a deleted exception that carries only its UTC
                // start, converted from the event's start zone.
                foreach (var recurrenceId in item.Recurrence.ExceptionRecurrenceIds)
                {
                    exceptions.Add(new CalendarException
                    {
                        Deleted = 1,
                        ExceptionStartTime = TimeZoneConvert.ConvertTimeToUtc(recurrenceId, item.StartTimeZone)
                    });
                }
                // The Exceptions element is left out entirely when there are no exceptions to
                // send.
                if (exceptions.Count > 0)
                {
                    applicationData.Exceptions = new CalendarExceptions
                    {
                        Exceptions = exceptions.ToArray()
                    };
                }
            }
            return applicationData;
        }

        /// <summary>
        /// Reads the recurrence Type byte: 0 is daily, 1 weekly, 2 and 3 monthly, 5 and 6 yearly.
        /// Any other value, 4 included, throws FormatException.
        /// </summary>
        private RecurrenceFrequency TypeToRecurrenceFrequency(Byte type)
        {
            switch (type)
            {
                case 0:
                    return RecurrenceFrequency.Daily;
                case 1:
                    return RecurrenceFrequency.Weekly;
                case 2:
                case 3:
                    return RecurrenceFrequency.Monthly;
                case 5:
                case 6:
                    return RecurrenceFrequency.Yearly;
                default: throw new FormatException();
            }
        }

        /// <summary>
        /// Picks the Type byte. Weekly and daily map directly, and other frequencies throw
        /// FormatException.
        /// </summary>
        private Byte RecurrenceFrequencyToType(IRecurrenceRule rule)
        {
            switch (rule.Frequency)
            {
                case RecurrenceFrequency.Daily:
                    return 0;
                case RecurrenceFrequency.Weekly:
                    return 1;
                case RecurrenceFrequency.Monthly:
                    // Monthly gives 3 when there is exactly one month day or when none of the
                    // listed BY parts are used, and 2 otherwise. ByDay is not tested, so "second
                    // Tuesday" with no other parts gives 3, while adding BySetpos gives 2.
                    return (rule.ByMonthDay.Length == 1) || (rule.ByHour.Length == 0 &&
                        rule.ByMinute.Length == 0 &&
                        rule.ByMonth.Length == 0 &&
                        rule.BySecond.Length == 0 &&
                        rule.BySetpos.Length == 0 &&
                        rule.ByWeekNo.Length == 0 &&
                        rule.ByYearDay.Length == 0) ? (Byte)3 : (Byte)2;
                case RecurrenceFrequency.Yearly:
                    // Yearly gives 5 when there is one month day with one month, or when none of
                    // the listed parts are used; ByMonth is part of that second list. "March,
                    // first Sunday" has ByMonth but no month day, so it gives 6.
                    return (rule.ByMonthDay.Length == 1 && rule.ByMonth.Length == 1) || (rule.ByHour.Length == 0 &&
                        rule.ByMinute.Length == 0 &&
                        rule.ByMonth.Length == 0 &&
                        rule.BySecond.Length == 0 &&
                        rule.BySetpos.Length == 0 &&
                        rule.ByWeekNo.Length == 0 &&
                        rule.ByYearDay.Length == 0) ? (Byte)5 : (Byte)6;
                default: throw new FormatException();
            }
        }

        /// <summary>
        /// Bit i of the mask selects DayOfWeek i, with Sunday as bit 0. For example, mask 34 (bits
        /// 1 and 5) with week 2 gives second Monday and second Friday. A week value of 0 passes
        /// through unchanged.
        /// </summary>
        private WeekDayNum[] DayOfWeekToByDay(Byte dayOfWeek, Int32 weekOfMonth)
        {
            if (weekOfMonth == 5)
                weekOfMonth = -1;
            return Enumerable.Range(0, 7).Where(i => (dayOfWeek & (1 << i)) != 0).Select(i =>
                new WeekDayNum(weekOfMonth, (DayOfWeek)i)).ToArray();
        }

        /// <summary>
        /// Reverse of DayOfWeekToByDay. Each day adds its bit, so Monday plus Friday gives 2 + 32 =
        /// 34. Ordinals are ignored here and sent separately as WeekOfMonth.
        /// </summary>
        private Byte ByDayToDayOfWeek(WeekDayNum[] weekDayNums)
        {
            return (Byte)weekDayNums.Select(w => 1 << (Int32)w.Day).Sum();
        }

        /// <summary>
        /// BusyStatus 0 to 3 map to Transparent, Tentative, Opaque and OutOfOffice. Any other value
        /// gives None.
        /// </summary>
        private ScheduleTransparency BusyStatusToScheduleTransparency(Byte busyStatus)
        {
            switch (busyStatus)
            {
                case 0:
                    return ScheduleTransparency.Transparent;
                case 1:
                    return ScheduleTransparency.Tentative;
                case 2:
                    return ScheduleTransparency.Opaque;
                case 3:
                    return ScheduleTransparency.OutOfOffice;
                default:
                    return ScheduleTransparency.None;
            }
        }

        /// <summary>
        /// Uses the same table in reverse, but None and any other transparency are sent as 2, the
        /// same code as Opaque.
        /// </summary>
        private Byte ScheduleTransparencyToBusyStatus(ScheduleTransparency transparency)
        {
            switch (transparency)
            {
                case ScheduleTransparency.Transparent:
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
        /// Both 1 and 2 read as Private, and Private is written back as 2, so a value of 1 does not
        /// round-trip. Unknown values give None.
        /// </summary>
        private ScheduleClass SensitivityToScheduleClass(Byte sensitivity)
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
                    return new ScheduleClass(StandardScheduleClass.Confidential);
                default:
                    return new ScheduleClass(StandardScheduleClass.None);
            }
        }

        /// <summary>
        /// None and Public are both sent as 0, so None read back from 0 becomes Public.
        /// </summary>
        private Byte ScheduleClassToSensitivity(ScheduleClass scheduleClass)
        {
            switch (scheduleClass.Class)
            {
                case StandardScheduleClass.None:
                case StandardScheduleClass.Public:
                    return 0;
                case StandardScheduleClass.Private:
                    return 2;
                case StandardScheduleClass.Confidential:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only byte 3 marks a resource. Any other value, null included, gives type None; the role
        /// is read separately from the same byte.
        /// </summary>
        private AttendeeType AttendeeTypeToAttendeeType(Byte? attendeeType)
        {
            return attendeeType == 3 ? new AttendeeType(StandardAttendeeType.Resource) : new AttendeeType(StandardAttendeeType.None);
        }

        private AttendeeRole AttendeeTypeToAttendeeRole(Byte? attendeeType)
        {
            if (attendeeType == 3 || attendeeType == 1)
                return new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
            if (attendeeType == 2)
                return new AttendeeRole(StandardAttendeeRole.OptionalParticipant);
            return new AttendeeRole(StandardAttendeeRole.None);
        }

        /// <summary>
        /// Null is treated as 0 and, like any code outside 2 to 5, gives status None.
        /// </summary>
        private AttendeePartStatus AttendeeStatusToAttendeePartStatus(Byte? attendeeStatus)
        {
            switch (attendeeStatus ?? (Byte)0)
            {
                case 2:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
                case 3:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
                case 4:
                    return new AttendeePartStatus(StandardAttendeePartStatus.Declined);
                case 5:
                    return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
                default:
                    return new AttendeePartStatus(StandardAttendeePartStatus.None);
            }
        }

        /// <summary>
        /// Only 5, 7, 13 and 15 are treated as cancelled. Every other MeetingStatus, including the
        /// 1 and 3 written by ScheduleStatusToMeetingStatus, reads back as NoStatus.
        /// </summary>
        private ScheduleStatus MeetingStatusToScheduleStatus(Byte meetingStatus)
        {
            switch (meetingStatus)
            {
                case 5:
                case 7:
                case 13:
                case 15:
                    return ScheduleStatus.Cancelled;
            }
            return ScheduleStatus.NoStatus;
        }

        /// <summary>
        /// With no organizer the event is sent as a plain appointment (0). The organizer's own
        /// meetings are 1, or 5 when cancelled; anyone else's are 3, or 7 when cancelled.
        /// </summary>
        private Byte ScheduleStatusToMeetingStatus(ScheduleStatus scheduleStatus, Uri organizerAddress, ScheduleUserRole userRole)
        {
            if (organizerAddress == null)
                return 0;
            if (userRole == ScheduleUserRole.Organizer)
                return scheduleStatus == ScheduleStatus.Cancelled ? (Byte)5 : (Byte)1;
            else
                return scheduleStatus == ScheduleStatus.Cancelled ? (Byte)7 : (Byte)3;
        }

        /// <summary>
        /// Builds an attendee from its email with a mailto prefix. When the URI cannot be parsed,
        /// the address is logged if a logging stream exists and null is returned, and both callers
        /// filter out the null.
        /// </summary>
        private IAttendee TryCreateAttendee(CalendarAttendee a)
        {
            try
            {
                return new AttendeeComposer(null, a.Name ?? "", new Uri("mailto:" + a.Email), AttendeeTypeToAttendeeType(a.AttendeeType),
                    AttendeeTypeToAttendeeRole(a.AttendeeType),
                    AttendeeStatusToAttendeePartStatus(a.AttendeeStatus),
                    true, new Uri[0], new Uri[0], null, Int32.MinValue, DateTime.MinValue) ;
            }
            catch (UriFormatException)
            {
                if (account.LoggingStream != null)
                    account.LoggingStream.WriteLine("Invalid attendee email: " + a.Email);
                return null;
            }
        }

        /// <summary>
        /// This is an iterator, so nothing here runs, not even timezone decoding, until the caller
        /// starts enumerating. The master is yielded before its exceptions.
        /// </summary>
        protected override IEnumerable<EventItem> ConvertApplicationData(string serverId, object applicationData, CancellationToken cancellationToken)
        {
            var appData = (Calendar)applicationData;
            var tzi = TimeZoneConvert.FromTimeZoneInformation(Convert.FromBase64String(appData.Timezone), serverId);
            // An Interval of 0 is treated as 1. Month day and month become single-element arrays
            // when non-zero and stay empty when 0.
            var recurrenceComposer = appData.Recurrence == null ? null : new RecurrenceRuleComposer(RecurrenceFrequency.Yearly)
            {
                Frequency = TypeToRecurrenceFrequency(appData.Recurrence.Type),
                Until = appData.Recurrence.Until,
                WeekStart = System.DayOfWeek.Sunday,
                Interval = appData.Recurrence.Interval == 0 ? 1 : (int)appData.Recurrence.Interval,
                Count = (int)appData.Recurrence.Occurrences,
                ByDay = DayOfWeekToByDay(appData.Recurrence.DayOfWeek, appData.Recurrence.WeekOfMonth),
                ByMonthDay = appData.Recurrence.DayOfMonth != 0 ? new int[] { appData.Recurrence.DayOfMonth } : new int[0],
                ByMonth = appData.Recurrence.MonthOfYear != 0 ? new int[] { appData.Recurrence.MonthOfYear } : new int[0]
            };
            // The defaults of a freshly built EventItem are captured before any field is set.
            // Exceptions that omit a field fall back to these defaults, not to the master's
            // values.
            var item = new EventItem();
            var defaultReminderAdvance = item.ReminderAdvance;
            var defaultTransparency = item.Transparency;
            var defaultClass = item.Class;
            var defaultStatus = item.Status;
            var defaultOrgName = item.OrganizerDisplayName;
            var defaultOrgUri = item.OrganizerAddress;
            var defaultDescription = item.Description;
            var defaultAttendees = item.Attendees;
            var defaultCategories = item.Categories;
            item.ComponentUid = appData.Uid;
            item.ComponentDtStamp = appData.DtStamp;
            // Only the zone's base offset is applied. For example, a timed start of 09:00 UTC in a
            // zone with base offset +01:00 gives 10:00, while all-day times are used as received.
            var tz = tzi.BaseUtcOffset;
            item.ApplicableStart = appData.AllDayEvent != 0 ? appData.StartTime : appData.StartTime + tz;
            item.ApplicableEnd = appData.AllDayEvent != 0 ? appData.EndTime : appData.EndTime + tz;
            if (appData.AllDayEvent == 0)
                item.LocalTransitionPeriod = TimeSpan.Zero;
            item.StartTimeZone = tzi;
            item.Summary = appData.Subject;
            item.Location = appData.Location;
            // Int32.Parse throws on a non-numeric reminder. An absent reminder becomes the -1-tick
            // span that ConvertReminder maps back to null.
            item.ReminderAdvance = appData.Reminder == null ? new TimeSpan(-1) : TimeSpan.FromMinutes(Int32.Parse(appData.Reminder));
            item.Recurrence = recurrenceComposer;
            item.Transparency = appData.BusyStatus == null ? ScheduleTransparency.None : BusyStatusToScheduleTransparency(appData.BusyStatus.Value);
            item.Class = appData.Sensitivity == null ? new ScheduleClass(StandardScheduleClass.None) : SensitivityToScheduleClass(appData.Sensitivity.Value);
            item.Status = appData.MeetingStatus == null ? default(ScheduleStatus) : MeetingStatusToScheduleStatus(appData.MeetingStatus.Value);
            item.OrganizerDisplayName = appData.OrganizerName;
            item.OrganizerAddress = appData.OrganizerEmail == null ? null : new Uri("mailto:" + appData.OrganizerEmail);
            // The newer Body element wins over BodyOld, and an event with neither gets an empty
            // description.
            item.Description = appData.Body == null ? (appData.BodyOld ?? "") : appData.Body.Data;
            item.Attendees = Array.AsReadOnly(appData.Attendees == null ? new IAttendee[0] :
                appData.Attendees.Attendees.Select(this.TryCreateAttendee).Where(a => a != null).ToArray());
            item.Categories = CategoriesManager.Instance.GetItemCategoryCollection(appData.Categories == null ? new ICategory[0] : appData.Categories.Categories.Select(c => CategoriesManager.Instance.GetCategory(c, Categories.CategoryParentTypes.Calendar)).ToArray());
            item.ApplySchedulingMessage(account, serverId);
            yield return item;
            if (appData.Exceptions != null)
            {
                // Only exceptions with Deleted equal to 0 produce child events; entries with any
                // other value produce nothing here.
                foreach (var exception in appData.Exceptions.Exceptions.Where(e => e.Deleted == 0))
                {
                    // Each child starts from a copy built from the master, and the lines below
                    // override its occurrence-specific fields.
                    var childCalendar = new EventItem(item);
                    // The recurrence id is the exception's original UTC start converted into the
                    // event's zone.
                    childCalendar.RecurrenceId = TimeZoneConvert.ConvertTimeFromUtc(tzi, exception.ExceptionStartTime);
                    // All-day children reuse the master's start and end, so only timed exceptions
                    // take their own times.
                    childCalendar.ApplicableStart = appData.AllDayEvent != 0 ? appData.StartTime : exception.ExceptionStartTime + tz;
                    childCalendar.ApplicableEnd = appData.AllDayEvent != 0 ? appData.EndTime : exception.EndTime + tz;
                    if (appData.AllDayEvent == 0)
                        childCalendar.LocalTransitionPeriod = TimeSpan.Zero;
                    childCalendar.Summary = exception.Subject;
                    childCalendar.Location = OverriddenValueOrDefault(exception.Location, appData.Location);
                    childCalendar.ReminderAdvance = exception.Reminder == null ? defaultReminderAdvance : TimeSpan.FromMinutes(Int32.Parse(exception.Reminder));
                    childCalendar.Recurrence = null;
                    childCalendar.Transparency = exception.BusyStatus == null ? defaultTransparency : BusyStatusToScheduleTransparency(exception.BusyStatus.Value);
                    childCalendar.Class = exception.Sensitivity == null ? defaultClass : SensitivityToScheduleClass(exception.Sensitivity.Value);
                    childCalendar.Status = exception.MeetingStatus == null ? defaultStatus : MeetingStatusToScheduleStatus(exception.MeetingStatus.Value);
                    childCalendar.OrganizerDisplayName = OverriddenValueOrDefault(exception.OrganizerName, defaultOrgName);
                    childCalendar.OrganizerAddress = exception.OrganizerEmail == null ? defaultOrgUri : new Uri("mailto:" + exception.OrganizerEmail);
                    // Unlike the master, BodyOld is preferred here. A null or empty body falls
                    // back to the fresh-item default description.
                    var exceptionBody = exception.BodyOld ?? (exception.Body == null ? null : exception.Body.Data);
                    childCalendar.Description = (exceptionBody ?? "") != "" ? exceptionBody : defaultDescription;
                    // A missing attendee list keeps the default; a list that is present replaces
                    // it fully, with unparsable emails dropped.
                    childCalendar.Attendees = exception.Attendees == null ? defaultAttendees :
                        Array.AsReadOnly(exception.Attendees.Attendees.Select(this.TryCreateAttendee).Where(a => a != null).ToArray());
                    childCalendar.Categories = exception.Categories == null ? defaultCategories :
                        CategoriesManager.Instance.GetItemCategoryCollection(exception.Categories.Categories.Select(c => CategoriesManager.Instance.GetCategory(c, Categories.CategoryParentTypes.Calendar)).ToArray());
                    childCalendar.ApplySchedulingMessage(account, serverId);
                    yield return childCalendar;
                }
            }
        }
    }
}
