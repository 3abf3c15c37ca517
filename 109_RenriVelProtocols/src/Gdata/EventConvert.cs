/*
 * Converts calendar events in both directions between the application's schedule event model and
 * the Google Calendar API's Event data object. The outbound ConvertEvent copies the core fields,
 * expands recurrence into RRULE and EXDATE strings, and stores details the API has no field for
 * (reminder acknowledgement time, categories, leftover X- properties) in private extended
 * properties. The inbound ConvertEvent reads those same extended properties back, rebuilds an
 * iCalendar VEVENT holding alarms, recurrence rules, gadget data and guest flags, and passes it
 * with the parsed times to an EventComposer. The two directions share property names,
 * extended-property keys and a first-alarm convention, so a change to one side needs the matching
 * change on the other to keep round trips lossless.
 */
using RenriVel.iCalendar;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using Google.Apis.Calendar.v3.Data;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using RenriVel.VObject.Values;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Event = Google.Apis.Calendar.v3.Data.Event;
using Calendar = RenriVel.VObject.Calendar;
using DateTime = System.DateTime;
using Uri = System.Uri;
using Alarm = RenriVel.VObject.CalendarComponents.Alarm;
using PropertyCollection = RenriVel.VObject.PropertyCollection;
using TzId = RenriVel.VObject.CalendarParameters.TzId;
using XParameter = RenriVel.VObject.SharedParameters.XParameter;

namespace RenriVel.Protocols.Gdata
{
    using TimeZone = RenriVel.Schedule.TimeZone.TimeZoneConvert;

    internal static class EventConvert
    {
        /// <summary>
        /// True when the id ends in an underscore followed by 16 characters (a yyyyMMdd'T'HHmmss'Z'
        /// timestamp) or 8 characters (a yyyyMMdd date), the two suffix shapes the inbound
        /// converter parses for cancelled occurrences. Expects a non-null id.
        /// </summary>
        public static bool IsOccurrenceId(string id)
        {
            int i = id.LastIndexOf('_');
            return i == id.Length - 17 || i == id.Length - 9;
        }

        /// <summary>
        /// Builds a Google API Event from a schedule event; folder supplies the default reminder
        /// advance that decides whether the reminder is sent as "use default" or as an explicit
        /// popup override.
        /// </summary>
        public static Event ConvertEvent(Storage.Application.Folder folder, Schedule.Event.IEvent evnt)
        {
            // A Transparency of None is sent as null so the API field stays unset; the inbound
            // converter maps null back to None.
            var data = new Event
            {
                Summary = evnt.Summary,
                Description = evnt.Description,
                Location = evnt.Location,
                Sequence = evnt.ComponentSequence,
                ICalUID = evnt.ComponentUid,
                Visibility = ScheduleClassToVisibility(evnt.Class.Class),
                Transparency = evnt.Transparency == ScheduleTransparency.None ? null : (evnt.Transparency == ScheduleTransparency.Opaque ? "opaque" : "transparent")
            };
            // NoStatus and any other status not listed in ScheduleStatusToStatus are sent as
            // "confirmed".
            data.Status = ScheduleStatusToStatus(evnt.Status);
            // The private extended-property bag is always created because later steps write
            // reminder, category and stashed-property keys into it unconditionally.
            data.ExtendedProperties = new Event.ExtendedPropertiesData();
            data.ExtendedProperties.Private = new Event.ExtendedPropertiesData.PrivateData();
            // Only absolute organizer URIs are mapped: a mailto URI becomes an email by dropping
            // the 7-character "mailto:" prefix, and a profile URI becomes an Id by dropping the
            // 24-character profile prefix; any other scheme leaves Organizer unset.
            if (evnt.OrganizerAddress != null && evnt.OrganizerAddress.IsAbsoluteUri)
            {
                if (evnt.OrganizerAddress.Scheme == "mailto")
                {
                    data.Organizer = new Event.OrganizerData
                    {
                        Email = evnt.OrganizerAddress.OriginalString.Substring(7),
                        DisplayName = evnt.OrganizerDisplayName
                    };
                }
                else if (evnt.OrganizerAddress.OriginalString.StartsWith("https://plus.google.com/"))
                {
                    data.Organizer = new Event.OrganizerData
                    {
                        Id = evnt.OrganizerAddress.OriginalString.Substring(24),
                        DisplayName = evnt.OrganizerDisplayName
                    };
                }
            }
            // Attendees whose address is relative or uses a scheme other than mailto or the
            // profile prefix are dropped, so the API list can be shorter than the source list.
            if (evnt.Attendees.Count > 0)
            {
                data.Attendees = new List<EventAttendee>();
                foreach (var attendee in evnt.Attendees)
                {
                    if (attendee.AttendeeAddress.IsAbsoluteUri)
                    {
                        var attendeeData = new EventAttendee
                        {
                            DisplayName = attendee.DisplayName,
                            Resource = attendee.Type.Type == StandardAttendeeType.Resource,
                            Optional = attendee.Role.Role == StandardAttendeeRole.OptionalParticipant,
                            ResponseStatus = PartStatusToResponseStatus(attendee.PartStatus.PartStatus)
                        };
                        if (attendee.AttendeeAddress.Scheme == "mailto")
                        {
                            attendeeData.Email = attendee.AttendeeAddress.OriginalString.Substring(7);
                            data.Attendees.Add(attendeeData);
                        }
                        else if (attendee.AttendeeAddress.OriginalString.StartsWith("https://plus.google.com/"))
                        {
                            attendeeData.Id = attendee.AttendeeAddress.OriginalString.Substring(24);
                            data.Attendees.Add(attendeeData);
                        }
                    }
                }
            }
            // For a recurring master the start and end come from the recurrence pattern, not from
            // a single occurrence; both are converted to UTC before the date/time choice is made.
            if (evnt.Type == Schedule.Recurrence.RecurringItemType.Recurring)
            {
                var start = TimeZone.ConvertTimeToUtc(evnt.Recurrence.RecurrenceStart, evnt.StartTimeZone);
                var end = TimeZone.ConvertTimeToUtc(evnt.Recurrence.RecurrenceStart + evnt.Recurrence.RecurrenceDuration, evnt.EndTimeZone);
                // The event is treated as all-day only when both UTC times fall exactly on
                // midnight; for example a start at 00:00 UTC with a 24-hour duration gives two
                // midnight values and date-only output.
                var useDate = start.TimeOfDay == TimeSpan.Zero && end.TimeOfDay == TimeSpan.Zero;
                data.Start = ConvertDateTime(start, evnt.StartTimeZone, useDate);
                data.End = ConvertDateTime(end, evnt.EndTimeZone, useDate);
                // All-day recurring events get an explicit UTC zone on both ends, replacing the
                // zone ConvertDateTime set or left empty.
                if (useDate)
                {
                    data.Start.TimeZone = "Etc/UTC";
                    data.End.TimeZone = "Etc/UTC";
                }
                data.Recurrence = new List<string>();
                // The rule is composed as an iCalendar property line and trailing line breaks are
                // trimmed because the API expects each recurrence entry as a bare string.
                var rrule = ScheduleConvert.ConvertRecurrence(evnt.Recurrence);
                data.Recurrence.Add(rrule.ComposeCalendar().TrimEnd());
                foreach (var exId in evnt.Recurrence.ExceptionRecurrenceIds)
                {
                    // All-day exceptions are written as plain date EXDATE values; timed exceptions
                    // are written through an ExDate property carrying a TZID equal to the Olson
                    // zone chosen for the start.
                    if (useDate)
                    {
                        data.Recurrence.Add("EXDATE:" + exId.ToString("yyyyMMdd"));
                    }
                    else
                    {
                        var exDate = new ExDate(new[] { exId });
                        exDate.Parameters.Add(new TzId(data.Start.TimeZone));
                        data.Recurrence.Add(exDate.ComposeCalendar().TrimEnd());
                    }
                }
            }
            else
            {
                // Non-recurring events use their own UTC start and end; the all-day test is the
                // same midnight check as for recurring ones.
                var useDate = evnt.StartUtc.TimeOfDay == TimeSpan.Zero && evnt.EndUtc.TimeOfDay == TimeSpan.Zero;
                data.Start = ConvertDateTime(evnt.StartUtc, evnt.StartTimeZone, useDate);
                data.End = ConvertDateTime(evnt.EndUtc, evnt.EndTimeZone, useDate);
                // An overridden occurrence is linked to its series through the parent's unique id
                // and its original start time, which the API uses to identify the instance.
                if (evnt.Type == Schedule.Recurrence.RecurringItemType.Overridden)
                {
                    data.OriginalStartTime = ConvertDateTime(evnt.RecurrenceIdUtc, evnt.RecurrenceIdTimeZone, useDate);
                    data.RecurringEventId = (string)((Storage.Application.Event.EventItem)evnt.ParentItem).DataObject.UniqueId;
                }
                else if (evnt.RecurrenceId != DateTime.MinValue && evnt is Storage.Application.Event.EventItem) // cancelled instance
                {
                    // A cancelled instance without a parent carries the series id inside its own
                    // id; everything before the last underscore is the series id and the suffix is
                    // dropped.
                    var id = ((Storage.Application.Event.EventItem)evnt).DataObject.UniqueId?.StringValue;
                    if (id != null)
                    {
                        int i = id.LastIndexOf('_');
                        data.OriginalStartTime = ConvertDateTime(evnt.RecurrenceIdUtc, evnt.RecurrenceIdTimeZone, useDate);
                        data.RecurringEventId = id.Substring(0, i);
                    }
                }                
            }
            // Reminders are only sent when the advance lies between zero and 40320 minutes; a
            // negative advance (the inbound converter uses one tick below zero for "no reminder")
            // skips this block entirely.
            if (evnt.ReminderAdvance >= TimeSpan.Zero && evnt.ReminderAdvance.TotalMinutes <= 40320) // 28 days
            {
                data.Reminders = new Event.RemindersData();
                // When the advance equals the folder default the API's default reminder is
                // requested, otherwise a single popup override with the advance in whole minutes
                // is sent, so a 90-second advance becomes 1 minute.
                if (evnt.ReminderAdvance == folder.DefaultReminderAdvance)
                {
                    data.Reminders.UseDefault = true;
                }
                else
                {
                    data.Reminders.UseDefault = false;
                    data.Reminders.Overrides = new List<EventReminder>();
                    data.Reminders.Overrides.Add(new EventReminder
                    {
                        Method = "popup",
                        Minutes = (long)evnt.ReminderAdvance.TotalMinutes
                    });
                }
                // The next reminder time minus one minute is stored as X-MOZ-LASTACK; the inbound
                // converter reads this key back to restore the reminder schedule.
                data.ExtendedProperties.Private["X-MOZ-LASTACK"] = new DateTimeValue(evnt.NextReminder.AddMinutes(-1)).Compose();
            }
            if (evnt.CategoryNames.Count > 0)
            {
                // Categories are joined into one escaped string because extended properties only
                // hold string values.
                data.ExtendedProperties.Private["X-MOZ-CATEGORIES"] = ToXMozCategories(evnt.CategoryNames);
            }
            // The stored iCalendar VEVENT supplies properties that have no direct field on the
            // schedule event; this step requires the calendar to contain an Event component.
            var origEvent = evnt.Calendar.Components.Find<VObject.CalendarComponents.Event>();
            bool writePropertyData = false;
            var originalProperties = new PropertyCollection();
            // Each X- property is either mapped onto an API field, routed into an extended
            // property, consumed, or stashed for later serialisation; the else-if order matters
            // because the first matching branch wins.
            foreach (var property in origEvent.Properties)
            {
                // Gadget content properties are matched first so they are neither mapped nor added
                // to the stash.
                if (property.Name.StartsWith("X-GOOGLE-CALENDAR-CONTENT-", StringComparison.OrdinalIgnoreCase))
                {
                    writePropertyData = true;
                }
                else if (property.Name.Equals("X-GOOGLE-CALENDAR-GUESTS-CAN-INVITE-OTHERS", StringComparison.OrdinalIgnoreCase) && property.Value is VObject.Values.Boolean)
                {
                    data.GuestsCanInviteOthers = ((VObject.Values.Boolean)property.Value).Value;
                }
                else if (property.Name.Equals("X-GOOGLE-CALENDAR-GUESTS-CAN-MODIFY", StringComparison.OrdinalIgnoreCase) && property.Value is VObject.Values.Boolean)
                {
                    data.GuestsCanModify = ((VObject.Values.Boolean)property.Value).Value;
                }
                else if (property.Name.Equals("X-GOOGLE-CALENDAR-GUESTS-CAN-SEE-OTHER-GUESTS", StringComparison.OrdinalIgnoreCase) && property.Value is VObject.Values.Boolean)
                {
                    data.GuestsCanSeeOtherGuests = ((VObject.Values.Boolean)property.Value).Value;
                }
                else if (property.Name.Equals("X-GOOGLE-CALENDAR-ANYONE-CAN-ADD-SELF", StringComparison.OrdinalIgnoreCase) && property.Value is VObject.Values.Boolean)
                {
                    data.AnyoneCanAddSelf = ((VObject.Values.Boolean)property.Value).Value;
                }
                else if (property.Name.Equals("X-GOOGLE-CALENDAR-COLOR-ID", StringComparison.OrdinalIgnoreCase) && property.Value is Text)
                {
                    data.ColorId = ((Text)property.Value).Value;
                }
                else if (property.Name.Equals("X-GOOGLE-EXTPROP", StringComparison.OrdinalIgnoreCase) && property.Value is Text)
                {
                    // NAME and TYPE parameters are matched case-insensitively; TYPE is upper-cased
                    // so "shared" and "SHARED" compare equal.
                    string name = null, type = null;
                    foreach (var parameter in property.Parameters)
                    {
                        if (parameter.Name.Equals("NAME", StringComparison.OrdinalIgnoreCase))
                        {
                            name = parameter.Value;
                        }
                        else if (parameter.Name.Equals("TYPE", StringComparison.OrdinalIgnoreCase))
                        {
                            type = parameter.Value.ToUpperInvariant();
                        }
                    }
                    // Only TYPE=SHARED goes to the shared bag, created on first use; a missing or
                    // any other TYPE value goes to the private bag.
                    if (type == "SHARED")
                    {
                        if (data.ExtendedProperties.Shared == null)
                        {
                            data.ExtendedProperties.Shared = new Event.ExtendedPropertiesData.SharedData();
                        }
                        data.ExtendedProperties.Shared[name] = ((Text)property.Value).Value;
                    }
                    else
                    {
                        data.ExtendedProperties.Private[name] = ((Text)property.Value).Value;
                    }
                }
                else if (property.Name.StartsWith("X-", StringComparison.OrdinalIgnoreCase) &&
                    !property.Name.Equals("X-MICROSOFT-CDO-ALLDAYEVENT", StringComparison.OrdinalIgnoreCase) &&
                    !property.Name.Equals("X-MICROSOFT-CDO-BUSYSTATUS", StringComparison.OrdinalIgnoreCase) &&
                    !property.Name.Equals("X-MICROSOFT-CDO-BUSY-STATUS", StringComparison.OrdinalIgnoreCase))
                {
                    originalProperties.Add(property);
                }
            }
            // Stashed properties are written as iCalendar text and split into 1024-character
            // chunks; the first chunk uses the namespace key itself and later chunks append 1, 2,
            // and so on. For example 2500 characters yields chunks of 1024, 1024 and 452 under the
            // base key, base key plus "1" and base key plus "2".
            if (originalProperties.Count > 0)
            {
                var writer = new StringWriter();
                var calendarWriter = new CalendarWriter(writer);
                foreach (var p in originalProperties)
                {
                    calendarWriter.WriteProperty(p);
                }
                var value = writer.ToString();
                int j = 0;
                for (int i = 0; i < value.Length; i += 1024)
                {
                    string name = "http://zaltavik.com/ns/#calendar";
                    if (j > 0)
                    {
                        name += j.ToString(CultureInfo.InvariantCulture);
                    }
                    data.ExtendedProperties.Private[name] = value.Substring(i, Math.Min(1024, value.Length - i));
                    j++;
                }
            }
            // Extra alarms are only exported when the API default is not in use; Skip(1) leaves
            // out the first alarm, which the inbound converter creates from the popup reminder and
            // which is already represented by ReminderAdvance.
            if (data.Reminders == null || data.Reminders.UseDefault == false)
            {
                foreach (var alarm in origEvent.Components.FindAll<Alarm>().Skip(1)) // skip our reminder
                {
                    // Only relative triggers at or before the start and no more than 28 days
                    // earlier are exported; a trigger of minus 15 minutes becomes an override of
                    // 15 minutes.
                    if (alarm.Trigger != null && alarm.Trigger.IsDuration && alarm.Trigger.Duration.Ticks <= 0 && alarm.Trigger.Duration.TotalMinutes >= -40320)
                    {
                        // When no reminder block was created above, a fresh one is made here with
                        // UseDefault left unset and an empty override list.
                        if (data.Reminders == null)
                        {
                            data.Reminders = new Event.RemindersData();
                            data.Reminders.Overrides = new List<EventReminder>();
                        }
                        var reminder = new EventReminder { Minutes = -(long)alarm.Trigger.Duration.TotalMinutes };
                        // Alarms with actions other than DISPLAY, X-GOOGLE-SMS and X-GOOGLE-EMAIL
                        // are not exported.
                        switch ((string)alarm.Action)
                        {
                            case "DISPLAY":
                                reminder.Method = "popup";
                                data.Reminders.Overrides.Add(reminder);
                                break;
                            case "X-GOOGLE-SMS":
                                reminder.Method = "sms";
                                data.Reminders.Overrides.Add(reminder);
                                break;
                            case "X-GOOGLE-EMAIL":
                                reminder.Method = "email";
                                data.Reminders.Overrides.Add(reminder);
                                break;
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// DateTime cannot hold year 0, so a "0000" year prefix is replaced with "0001" before
        /// parsing; any offset in the string is converted to UTC.
        /// </summary>
        private static DateTime ParseDateTime(string dateTime)
        {
            if (dateTime.StartsWith("0000"))
                dateTime = "0001" + dateTime.Substring(4);
            return DateTime.Parse(dateTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// Returns null when the name is null, unknown or raises TimeZoneNotFoundException; callers
        /// substitute their own default zone for null.
        /// </summary>
        public static System.TimeZoneInfo ParseTimeZone(string timezoneName)
        {
            try
            {
                if (timezoneName != null && TimeZone.TryGetTimeZoneInfo(timezoneName, out var timeZoneInfo))
                    return timeZoneInfo;
            }
            catch (TimeZoneNotFoundException) { }
            return null; // use default
        }

        /// <summary>
        /// Treats two adjustment rules as equal when their DST delta and transition start and end
        /// match, ignoring the date ranges the rules apply to; two nulls compare equal and one null
        /// never does.
        /// </summary>
        private static bool FuzzyEqualsAdjustmentRule(System.TimeZoneInfo.AdjustmentRule rule1, System.TimeZoneInfo.AdjustmentRule rule2)
        {
            if (rule1 == null) return rule2 == null;
            if (rule2 == null) return rule1 == null;
            return rule1.DaylightDelta == rule2.DaylightDelta && rule1.DaylightTransitionStart == rule2.DaylightTransitionStart && rule1.DaylightTransitionEnd == rule2.DaylightTransitionEnd;
        }

        /// <summary>
        /// Looks up an Olson name in three passes: the zone's own id first, then a system zone with
        /// the same base offset, DST support and matching last adjustment rule, then one with just
        /// the same offset and DST support; if all fail, UTC is returned.
        /// </summary>
        private static string GetOlsonTimeZone(System.TimeZoneInfo timeZone)
        {
            string olsonName;
            if (TimeZone.TryGetOlsonName(timeZone.Id, out olsonName))
            {
                return olsonName;
            } // try to locate Olson zone with matching UTC offset, DST support and date of last DST change
            foreach (var systemTimeZone in System.TimeZoneInfo.GetSystemTimeZones())
            {
                if (systemTimeZone.BaseUtcOffset == timeZone.BaseUtcOffset && systemTimeZone.SupportsDaylightSavingTime == timeZone.SupportsDaylightSavingTime
                    && FuzzyEqualsAdjustmentRule(systemTimeZone.GetAdjustmentRules().LastOrDefault(), timeZone.GetAdjustmentRules().LastOrDefault()) && TimeZone.TryGetOlsonName(systemTimeZone.Id, out olsonName))
                {
                    return olsonName;
                }
            } // try hard(er) action - only UTC offset and DST support
            foreach (var systemTimeZone in System.TimeZoneInfo.GetSystemTimeZones())
            {
                if (systemTimeZone.BaseUtcOffset == timeZone.BaseUtcOffset && systemTimeZone.SupportsDaylightSavingTime == timeZone.SupportsDaylightSavingTime && TimeZone.TryGetOlsonName(systemTimeZone.Id, out olsonName))
                {
                    return olsonName;
                }
            } // resort to Olson's UTC time zone
            return "Etc/UTC";
        }

        /// <summary>
        /// The input is already UTC, so the output is written with a "Z" suffix or as the UTC
        /// calendar date, and the zone name is only added as a hint for the API.
        /// </summary>
        private static EventDateTime ConvertDateTime(DateTime dateTimeUtc, System.TimeZoneInfo timeZone, bool useDate)
        {
            var dateTime = new EventDateTime();

            // A floating timed value is paired with the machine's local zone so the API still gets
            // a zone name; floating all-day values keep no zone.
            if (object.Equals(timeZone, TimeZone.Floating) && !useDate)
            {
                timeZone = System.TimeZoneInfo.Local;
            }
            if (useDate)
            {
                dateTime.Date = dateTimeUtc.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);
            }
            else
            {
                dateTime.DateTime = dateTimeUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);
            }
            if (!object.Equals(timeZone, TimeZone.Floating))
            {
                dateTime.TimeZone = GetOlsonTimeZone(timeZone);
            }
            return dateTime;
        }

        /// <summary>
        /// Date-only values parse as floating; timed values take their zone from the name, which
        /// may come back null for an unknown or missing name.
        /// </summary>
        public static DateTime ConvertDateTime(EventDateTime dateTime, out System.TimeZoneInfo timeZone)
        {
            if (dateTime.Date != null)
            {
                timeZone = TimeZone.Floating;
                return ParseDateTime(dateTime.Date);
            }
            timeZone = ParseTimeZone(dateTime.TimeZone);
            return ParseDateTime(dateTime.DateTime);
        }

        /// <summary>
        /// Statuses other than the four listed, such as None or Delegated, map to null and leave
        /// the API response status unset.
        /// </summary>
        private static string PartStatusToResponseStatus(StandardAttendeePartStatus partStatus)
        {
            switch (partStatus)
            {
                case StandardAttendeePartStatus.NeedsAction:
                    return "needsAction";
                case StandardAttendeePartStatus.Tentative:
                    return "tentative";
                case StandardAttendeePartStatus.Declined:
                    return "declined";
                case StandardAttendeePartStatus.Accepted:
                    return "accepted";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unknown or null response statuses map to None.
        /// </summary>
        private static StandardAttendeePartStatus ResponseStatusToPartStatus(string partStatus)
        {
            switch (partStatus)
            {
                case "needsAction":
                    return StandardAttendeePartStatus.NeedsAction;
                case "tentative":
                    return StandardAttendeePartStatus.Tentative;
                case "declined":
                    return StandardAttendeePartStatus.Declined;
                case "accepted":
                    return StandardAttendeePartStatus.Accepted;
                default:
                    return StandardAttendeePartStatus.None;
            }
        }

        /// <summary>
        /// A class without a matching API visibility, such as None, yields null so the field stays
        /// unset.
        /// </summary>
        private static string ScheduleClassToVisibility(StandardScheduleClass scheduleClass)
        {
            switch (scheduleClass)
            {
                case StandardScheduleClass.Public:
                    return "public";
                case StandardScheduleClass.Private:
                    return "private";
                case StandardScheduleClass.Confidential:
                    return "confidential";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unknown values, including null and "default", map to None.
        /// </summary>
        private static StandardScheduleClass VisibilityToScheduleClass(string visibility)
        {
            switch (visibility)
            {
                case "public":
                    return StandardScheduleClass.Public;
                case "private":
                    return StandardScheduleClass.Private;
                case "confidential":
                    return StandardScheduleClass.Confidential;
                default:
                    return StandardScheduleClass.None;
            }
        }

        /// <summary>
        /// Any status other than the three listed, including null, maps to NoStatus.
        /// </summary>
        private static ScheduleStatus StatusToScheduleStatus(string status)
        {
            switch (status)
            {
                case "confirmed":
                    return ScheduleStatus.Confirmed;
                case "tentative":
                    return ScheduleStatus.Tentative;
                case "cancelled":
                    return ScheduleStatus.Cancelled;
                default:
                    return ScheduleStatus.NoStatus;
            }
        }

        /// <summary>
        /// Every status that is neither tentative nor cancelled is sent as "confirmed".
        /// </summary>
        private static string ScheduleStatusToStatus(ScheduleStatus scheduleStatus)
        {
            switch (scheduleStatus)
            {
                case ScheduleStatus.Tentative:
                    return "tentative";
                case ScheduleStatus.Cancelled:
                    return "cancelled";
                default:
                    return "confirmed";
            }
        }

        /// <summary>
        /// Email takes precedence; only when it is null is the attendee addressed through the
        /// profile prefix plus its Id, matching how the outbound converter splits the two schemes.
        /// </summary>
        private static Uri GetAttendeeUri(EventAttendee attendee)
        {
            if (attendee.Email != null)
            {
                return new Uri("mailto:" + attendee.Email);
            }
            else
            {
                return new Uri("https://plus.google.com/" + attendee.Id);
            }
        }

        /// <summary>
        /// Joins category names with commas, escaping each comma or backslash inside a name with a
        /// backslash; for example names "a,b" and "c\d" become "a\,b,c\\d".
        /// </summary>
        private static string ToXMozCategories(IEnumerable<string> categoryNames)
        {
            var result = new StringBuilder();
            bool isFirst = true;
            foreach (var category in categoryNames)
            {
                if (isFirst)
                    isFirst = false;
                else
                    result.Append(",");
                foreach (char c in category)
                {
                    if (c == ',' || c == '\\')
                        result.Append("\\" + c);
                    else
                        result.Append(c);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Reverses ToXMozCategories: a backslash takes the next character literally and an
        /// unescaped comma ends a name, so "a\,b,c\\d" yields "a,b" and "c\d".
        /// </summary>
        private static IEnumerable<string> ParseXMozCategories(string categories)
        {
            var result = new StringBuilder();
            for (int i = 0; i < categories.Length; i++)
            {
                // A backslash at the very end has no following character, so it is kept as a
                // literal backslash.
                if (categories[i] == '\\' && i + 1 < categories.Length)
                {
                    result.Append(categories[++i]);
                    continue;
                }
                if (categories[i] == ',')
                {
                    yield return result.ToString();
                    result.Length = 0;
                    continue;
                }
                result.Append(categories[i]);
            }
            // An empty final segment is not yielded, so an empty input or a trailing comma
            // produces no empty category, while ",," in the middle does yield an empty name.
            if (result.Length > 0)
            {
                yield return result.ToString();
            }
        }

        /// <summary>
        /// Builds a schedule event from a Google API Event; defaultTimezone fills in any start, end
        /// or recurrence-id zone the API data leaves null.
        /// </summary>
        public static Schedule.Event.IEvent ConvertEvent(Storage.Application.Folder folder, Event evnt, System.TimeZoneInfo defaultTimezone)
        {
            System.TimeZoneInfo startTimezone = null, endTimezone = null;
            // A missing start becomes DateTime.MinValue; an unspecified end reuses the start, and
            // a missing end becomes DateTime.MaxValue.
            var start = evnt.Start == null ? DateTime.MinValue : ConvertDateTime(evnt.Start, out startTimezone);
            var end = evnt.EndTimeUnspecified == true ? start : evnt.End == null ? DateTime.MaxValue : ConvertDateTime(evnt.End, out endTimezone);
            // A date-only start already got the floating zone, so the default only replaces a null
            // from a missing or unknown zone name.
            if (startTimezone == null)
            {
                startTimezone = defaultTimezone;
            }
            if (endTimezone == null)
            {
                endTimezone = defaultTimezone;
            }
            var attendees = new List<Schedule.Attendee.Attendee>();
            var categories = new List<string>();
            // One tick below zero marks "no reminder"; the check near the end tests for exactly -1
            // ticks, and the outbound converter skips any negative advance.
            var reminderAdvance = new TimeSpan(-1);
            var scheduleStatus = StatusToScheduleStatus(evnt.Status);
            // The iCalendar calendar and its single VEVENT are created lazily by whichever step
            // first needs to store data, so calendar stays null when nothing needs storing.
            Calendar calendar = null;
            VObject.CalendarComponents.Event calendarEvent = null;
            if (evnt.Attendees != null)
            {
                foreach (var attendee in evnt.Attendees)
                {
                    // Every attendee gets a URI from GetAttendeeUri; a missing display name
                    // becomes an empty string and missing resource or optional flags default to
                    // individual and required.
                    attendees.Add(new Schedule.Attendee.Attendee(attendee.DisplayName ?? "", GetAttendeeUri(attendee), new Schedule.Attendee.AttendeeType(attendee.Resource == true ? StandardAttendeeType.Resource : StandardAttendeeType.Individual), new Schedule.Attendee.AttendeeRole(attendee.Optional == true ? StandardAttendeeRole.OptionalParticipant : StandardAttendeeRole.RequiredParticipant), new Schedule.Attendee.AttendeePartStatus(ResponseStatusToPartStatus(attendee.ResponseStatus)), true, new Uri[0], new Uri[0], null, int.MinValue, DateTime.MinValue));
                }
            }
            if (evnt.Reminders != null)
            {
                if (calendar == null)
                {
                    calendar = new Calendar();
                    calendarEvent = new VObject.CalendarComponents.Event();
                    calendar.Components.Add(calendarEvent);
                }
                // UseDefault takes the folder's default advance and adds no alarm; otherwise the
                // first popup override sets the advance and becomes the first alarm, which the
                // outbound converter skips when exporting extra alarms.
                if (evnt.Reminders.UseDefault == true)
                {
                    reminderAdvance = folder.DefaultReminderAdvance;
                }
                else if (evnt.Reminders.Overrides != null)
                {
                    var popup = evnt.Reminders.Overrides.FirstOrDefault((r) => r.Method == "popup");
                    if (popup != null)
                    {
                        // Ticks per minute are 10000 per millisecond times 60000 milliseconds, so
                        // 10 minutes gives 6,000,000,000 ticks.
                        reminderAdvance = new TimeSpan(popup.Minutes.Value * 10000L * 60000L);
                        var alarm = new Alarm { Action = VObject.CalendarProperties.Action.Display, Trigger = new Trigger(-reminderAdvance) };
                        calendarEvent.Components.Add(alarm);
                    }
                    // All other overrides become further alarms in order; a method other than
                    // email, sms or popup leaves the alarm action unset.
                    foreach (var reminder in evnt.Reminders.Overrides)
                    {
                        if (reminder != popup)
                        {
                            var alarm = new Alarm();
                            switch (reminder.Method)
                            {
                                case "email":
                                    alarm.Action = new VObject.CalendarProperties.Action("X-GOOGLE-EMAIL");
                                    break;
                                case "sms":
                                    alarm.Action = new VObject.CalendarProperties.Action("X-GOOGLE-SMS");
                                    break;
                                case "popup":
                                    alarm.Action = VObject.CalendarProperties.Action.Display;
                                    break;
                            }
                            alarm.Trigger = new Trigger(System.TimeSpan.FromMinutes(-reminder.Minutes.Value));
                            calendarEvent.Components.Add(alarm);
                        }
                    }
                }
            }
            var recurrenceId = DateTime.MinValue;
            System.TimeZoneInfo recurrenceIdTimezone = null;
            // An exception instance carries its series link and original start directly.
            if (evnt.RecurringEventId != null && evnt.OriginalStartTime != null)
            {
                recurrenceId = ConvertDateTime(evnt.OriginalStartTime, out recurrenceIdTimezone);
            }
            else if (IsOccurrenceId(evnt.Id) && evnt.Status == "cancelled")
            {
                //"cancelled" instances are missing RecurringEventId and OriginalStartTime
                int i = evnt.Id.LastIndexOf("_");
                // Both timestamp and date-only suffixes are accepted; only the 8-character date
                // form is marked floating, and a failed parse leaves recurrenceId at MinValue.
                if (DateTime.TryParseExact(evnt.Id.Substring(i + 1), new[] { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd" }, null, DateTimeStyles.AdjustToUniversal, out recurrenceId) && i == evnt.Id.Length - 9)
                {
                    recurrenceIdTimezone = TimeZone.Floating; // for all-day events
                }
            }
            if (recurrenceIdTimezone == null)
            {
                recurrenceIdTimezone = defaultTimezone;
            }
            var reminderNextReminder = DateTime.MinValue;
            var reminderSnoozeTime = DateTime.MinValue;
            if (evnt.ExtendedProperties != null)
            {
                bool hasPrivateExtProp = evnt.ExtendedProperties.Private != null;
                bool hasSharedExtProp = evnt.ExtendedProperties.Shared != null;
                string textValue;
                // Each special key is read from the private bag first and from the shared bag only
                // if the private bag lacks it; malformed date values are ignored and leave the
                // MinValue default.
                if (hasPrivateExtProp && evnt.ExtendedProperties.Private.TryGetValue("X-MOZ-LASTACK", out textValue) ||
                    hasSharedExtProp && evnt.ExtendedProperties.Shared.TryGetValue("X-MOZ-LASTACK", out textValue))
                {
                    try
                    {
                        reminderNextReminder = new DateTimeValue(textValue).DateTimeData;
                    }
                    catch (FormatException) { }
                }
                if (hasPrivateExtProp && evnt.ExtendedProperties.Private.TryGetValue("X-MOZ-SNOOZE-TIME", out textValue) ||
                    hasSharedExtProp && evnt.ExtendedProperties.Shared.TryGetValue("X-MOZ-SNOOZE-TIME", out textValue))
                {
                    try
                    {
                        reminderSnoozeTime = new DateTimeValue(textValue).DateTimeData;
                    }
                    catch (FormatException) { }
                }
                if (hasPrivateExtProp && evnt.ExtendedProperties.Private.TryGetValue("X-MOZ-CATEGORIES", out textValue) ||
                    hasSharedExtProp && evnt.ExtendedProperties.Shared.TryGetValue("X-MOZ-CATEGORIES", out textValue))
                {
                    categories.AddRange(ParseXMozCategories(textValue));
                }
                // The stashed X- properties written by the outbound converter are reassembled
                // here; continuation chunks (base key plus 1, 2, ...) are only looked up in the
                // private bag and stop at the first missing number.
                if (hasPrivateExtProp && evnt.ExtendedProperties.Private.TryGetValue("http://zaltavik.com/ns/#calendar", out textValue) ||
                    hasSharedExtProp && evnt.ExtendedProperties.Shared.TryGetValue("http://zaltavik.com/ns/#calendar", out textValue))
                {
                    if (calendar == null)
                    {
                        calendar = new Calendar();
                        calendarEvent = new VObject.CalendarComponents.Event();
                        calendar.Components.Add(calendarEvent);
                    }
                    if (hasPrivateExtProp)
                    {
                        int i = 1;
                        string b;
                        while (evnt.ExtendedProperties.Private.TryGetValue("http://zaltavik.com/ns/#calendar" + i.ToString(CultureInfo.InvariantCulture), out b))
                        {
                            textValue += b;
                            i++;
                        }
                    }
                    
                    try
                    {
                        // The reassembled text is wrapped in a minimal VCALENDAR/VEVENT so the
                        // parser can read it; a FormatException discards the whole stash without
                        // failing the conversion.
                        var originalCalendar = new Calendar(new StringReader("BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\n" + textValue + "\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
                        calendarEvent.Properties.AddRange(originalCalendar.Components.First().Properties);
                    }
                    catch (FormatException) { }
                }
                // Remaining private keys become X-GOOGLE-EXTPROP properties with TYPE=PRIVATE,
                // which the outbound converter routes back into the private bag; keys starting
                // with the namespace key are excluded so chunks are not duplicated.
                if (hasPrivateExtProp)
                {
                    foreach (var extProp in evnt.ExtendedProperties.Private)
                    {
                        if (extProp.Key != "X-MOZ-LASTACK" && extProp.Key != "X-MOZ-SNOOZE-TIME" && extProp.Key != "X-MOZ-CATEGORIES" && !extProp.Key.StartsWith("http://zaltavik.com/ns/#calendar"))
                        {
                            if (calendar == null)
                            {
                                calendar = new Calendar();
                                calendarEvent = new VObject.CalendarComponents.Event();
                                calendar.Components.Add(calendarEvent);
                            }
                            var property = new VObject.Properties.XProperty("X-GOOGLE-EXTPROP", new Text(extProp.Value));
                            property.Parameters.Add(new XParameter("NAME", extProp.Key));
                            property.Parameters.Add(new XParameter("TYPE", "PRIVATE"));
                            calendarEvent.Properties.Add(property);
                        }
                    }
                }
                // Shared keys are copied the same way with TYPE=SHARED; only the exact namespace
                // key is excluded here, since chunks are only written to the private bag.
                if (hasSharedExtProp)
                {
                    foreach (var extProp in evnt.ExtendedProperties.Shared)
                    {
                        if (extProp.Key != "http://zaltavik.com/ns/#calendar")
                        {
                            if (calendar == null)
                            {
                                calendar = new Calendar();
                                calendarEvent = new VObject.CalendarComponents.Event();
                                calendar.Components.Add(calendarEvent);
                            }
                            var property = new VObject.Properties.XProperty("X-GOOGLE-EXTPROP", new Text(extProp.Value));
                            property.Parameters.Add(new XParameter("NAME", extProp.Key));
                            property.Parameters.Add(new XParameter("TYPE", "SHARED"));
                            calendarEvent.Properties.Add(property);
                        }
                    }
                }
            }
            // API recurrence strings are wrapped in a VEVENT and parsed so that RRULE, EXDATE and
            // RDATE become iCalendar properties on the rebuilt event.
            if (evnt.Recurrence != null)
            {
                if (calendar == null)
                {
                    calendar = new Calendar();
                    calendarEvent = new VObject.CalendarComponents.Event();
                    calendar.Components.Add(calendarEvent);
                }
                var writer = new StringWriter();
                writer.WriteLine("BEGIN:VCALENDAR");
                writer.WriteLine("BEGIN:VEVENT");
                foreach (var recurrenceString in evnt.Recurrence)
                {
                    // Entries ending in a colon have an empty value and are skipped before
                    // parsing.
                    if (!recurrenceString.EndsWith(":")) // final gstring from Google = "RDATE;VALUE=DATE:"
                    {
                        writer.WriteLine(recurrenceString);
                    }
                }
                writer.WriteLine("END:VEVENT");
                writer.WriteLine("END:VCALENDAR");
                try
                {
                    var originalCalendar = new Calendar(new StringReader(writer.ToString()));
                    calendarEvent.Properties.AddRange(originalCalendar.Components.First().Properties);
                }
                catch (FormatException) { }
                // UTC and floating zones get no VTIMEZONE; any other zone is converted to an
                // iCalendar time zone, attached to DTSTART/DTEND and added to the calendar.
                var startTz = startTimezone != System.TimeZoneInfo.Utc && startTimezone != TimeZone.Floating ? TimeZone.ToiCalendar(startTimezone) : null;
                var endTz = endTimezone != System.TimeZoneInfo.Utc && endTimezone != TimeZone.Floating ? TimeZone.ToiCalendar(endTimezone) : null;
                calendarEvent.Start = new DtStart(startTz, TimeZone.ConvertTimeFromUtc(start, startTimezone));
                calendarEvent.End = new DtEnd(endTz, TimeZone.ConvertTimeFromUtc(end, endTimezone));
                if (startTz != null) calendar.AddTimeZone(startTz);
                if (endTz != null) calendar.AddTimeZone(endTz);
            }
            if (evnt.Gadget != null)
            {
                if (calendar == null)
                {
                    calendar = new Calendar();
                    calendarEvent = new VObject.CalendarComponents.Event();
                    calendar.Components.Add(calendarEvent);
                }
                // Gadget fields become X-GOOGLE-CALENDAR-CONTENT properties; each is added only
                // when set, and width and height are stored as integers.
                if (evnt.Gadget.Type != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-CONTENT-TYPE", new Text(evnt.Gadget.Type)));
                if (evnt.Gadget.Title != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-CONTENT-TITLE", new Text(evnt.Gadget.Title)));
                if (evnt.Gadget.Link != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-CONTENT-URL", new Text(evnt.Gadget.Link)));
                if (evnt.Gadget.IconLink != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-CONTENT-ICON", new Text(evnt.Gadget.IconLink)));
                if (evnt.Gadget.Width != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-CONTENT-WIDTH", new Integer((int)evnt.Gadget.Width)));
                if (evnt.Gadget.Height != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-CONTENT-HEIGHT", new Integer((int)evnt.Gadget.Height)));
                if (evnt.Gadget.Display != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-CONTENT-DISPLAY", new Text(evnt.Gadget.Display)));
                if (evnt.Gadget.Preferences != null)
                {
                    foreach (var pref in evnt.Gadget.Preferences)
                    {
                        var property = new XProperty("X-GOOGLE-CALENDAR-CONTENT-GADGET-PREF", new Text(pref.Value));
                        property.Parameters.Add(new XParameter("NAME", pref.Key));
                        calendarEvent.Properties.Add(property);
                    }
                }
            }
            // Guest permission flags and the colour id are kept as typed X- properties, which the
            // outbound converter maps back onto the API fields.
            if (evnt.GuestsCanInviteOthers != null || evnt.GuestsCanModify != null || evnt.GuestsCanSeeOtherGuests != null || evnt.AnyoneCanAddSelf != null || evnt.ColorId != null)
            {
                if (calendar == null)
                {
                    calendar = new Calendar();
                    calendarEvent = new VObject.CalendarComponents.Event();
                    calendar.Components.Add(calendarEvent);
                }
                if (evnt.GuestsCanInviteOthers != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-GUESTS-CAN-INVITE-OTHERS", new VObject.Values.Boolean(evnt.GuestsCanInviteOthers.Value)));
                if (evnt.GuestsCanModify != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-GUESTS-CAN-MODIFY", new VObject.Values.Boolean(evnt.GuestsCanModify.Value)));
                if (evnt.GuestsCanSeeOtherGuests != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-GUESTS-CAN-SEE-OTHER-GUESTS", new VObject.Values.Boolean(evnt.GuestsCanSeeOtherGuests.Value)));
                if (evnt.AnyoneCanAddSelf != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-ANYONE-CAN-ADD-SELF", new VObject.Values.Boolean(evnt.AnyoneCanAddSelf.Value)));
                if (evnt.ColorId != null)
                    calendarEvent.Properties.Add(new XProperty("X-GOOGLE-CALENDAR-COLOR-ID", new Text(evnt.ColorId)));
            }
            // Email takes precedence over Id; if Uri.TryCreate fails, organizerUri is left null.
            Uri organizerUri;
            if (evnt.Organizer != null)
            {
                if (evnt.Organizer.Email != null)
                {
                    Uri.TryCreate("mailto:" + evnt.Organizer.Email, UriKind.Absolute, out organizerUri);
                }
                else if (evnt.Organizer.Id != null)
                {
                    Uri.TryCreate("https://plus.google.com/" + evnt.Organizer.Id, UriKind.Absolute, out organizerUri);
                }
                else
                {
                    organizerUri = null;
                }
            }
            else
            {
                organizerUri = null;
            }
            DateTime dateCreated;
            DateTime dateModified;
            // Missing or unparsable created and updated stamps leave DateTime.MinValue.
            DateTime.TryParse(evnt.Created, null, DateTimeStyles.AdjustToUniversal, out dateCreated);
            DateTime.TryParse(evnt.Updated, null, DateTimeStyles.AdjustToUniversal, out dateModified);
            // Each time is passed both as zone-local wall-clock time with Unspecified kind and as
            // UTC, with its zone; the recurrence id uses the same pairing and stays MinValue for
            // non-instances.
            var e = new Schedule.Event.EventComposer(null, null, dateCreated, DateTime.SpecifyKind(TimeZone.ConvertTimeFromUtc(startTimezone, start), DateTimeKind.Unspecified), DateTime.SpecifyKind(start, DateTimeKind.Utc), startTimezone, DateTime.SpecifyKind(TimeZone.ConvertTimeFromUtc(endTimezone, end), DateTimeKind.Unspecified), DateTime.SpecifyKind(end, DateTimeKind.Utc), endTimezone, scheduleStatus, evnt.Summary ?? "", evnt.Description ?? "", evnt.Location  ?? "", calendar, categories, attendees, evnt.Organizer == null ? "" : evnt.Organizer.DisplayName, organizerUri, new Schedule.ScheduleClass(VisibilityToScheduleClass(evnt.Visibility)), evnt.Transparency == null ? ScheduleTransparency.None : (evnt.Transparency == "opaque" ? ScheduleTransparency.Opaque : ScheduleTransparency.Transparent), reminderAdvance, DateTime.MaxValue, DateTime.SpecifyKind(TimeZone.ConvertTimeFromUtc(recurrenceIdTimezone, recurrenceId), DateTimeKind.Unspecified), DateTime.SpecifyKind(recurrenceId, DateTimeKind.Utc), recurrenceIdTimezone, null, evnt.ICalUID, evnt.Sequence == null ? 0 : (int)evnt.Sequence, dateModified);
            // Recurrence rules are applied after construction because they are read from the
            // rebuilt calendar event, and rule boundaries are recalculated once the recurrence is
            // set.
            if (evnt.Recurrence != null)
            {
                ScheduleConvert.UpdateRecurrence(e, calendar, calendarEvent);
                e.Recurrence.CalculateRuleBoundaries();
            }
            // The reminder schedule is only restored when a reminder exists; without a stored
            // acknowledgement it is computed from now, an acknowledgement year above 9990 is
            // passed as DateTime.MaxValue, and otherwise the stored UTC time is converted to local
            // time first.
            if (reminderAdvance.Ticks != -1L)
            {
                if (reminderNextReminder == DateTime.MinValue)
                {
                    e.UpdateNextReminder(DateTime.Now, ReminderBoundaryType.Any);
                }
                else if (reminderNextReminder.Year > 9990)
                {
                    e.UpdateNextReminder(DateTime.MaxValue, ReminderBoundaryType.Any);
                }
                else
                {
                    e.UpdateNextReminder(TimeZone.ConvertTimeFromUtc(System.TimeZoneInfo.Local, reminderNextReminder), ReminderBoundaryType.Start);
                }
                // A stored snooze time overrides the computed next reminder.
                if (reminderSnoozeTime != DateTime.MinValue)
                {
                    e.NextReminder = reminderSnoozeTime;
                }
            }
            // Any event with attendees is flagged as previously scheduled; a flag already set by
            // the composer is kept.
            e.PreviouslyScheduled = e.PreviouslyScheduled || e.Attendees.Count > 0;
            return e;
        }
    }
}
