using System.Text.RegularExpressions;
using RenriVel.Attachments;
using RenriVel.HtmlConversion;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Resources;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Schedule.Utils;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;
using Action = RenriVel.VObject.CalendarProperties.Action;
using Date = RenriVel.VObject.Values.Date;
using Integer = RenriVel.VObject.Values.Integer;
using Text = RenriVel.VObject.Values.Text;
using TzId = RenriVel.VObject.CalendarParameters.TzId;

namespace RenriVel.Schedule;

public partial class ScheduleConvert
{

    /// <summary>
    /// Together with TaskStatusWaiting, this marks a task as waiting on others. On import, a STATUS
    /// of NEEDS-ACTION that carries this parameter with the value WAITING (in any case) becomes
    /// WaitingOnOthers. CreateWaitingStatus writes the same pair back on export.
    /// </summary>
    private const string TaskStatusParameterName = "X-EM-STATUS";
    private const string TaskStatusWaiting = "WAITING";

    /// <summary>
    /// A fixed UTC instant compared with the next reminder of a primary absolute alarm on import.
    /// The reminder is cleared to the UTC maximum when three things hold: the alarm has an
    /// X-APPLE-STRUCTURED-LOCATION property, its next reminder equals this instant, and that
    /// instant is already past.
    /// </summary>
    private static readonly DateTime locationBasedEmptyTriggerValue = new DateTime(1976, 4, 1, 0, 55, 45, DateTimeKind.Utc);

    /// <summary>
    /// Maps category names to the numeric label written as X-OUTLOOK-APPOINTMENT-COLOR on export.
    /// Keys match exactly and case-sensitively. The first of an object's categories found here
    /// picks the label; for example, categories Work and Personal give "3".
    /// </summary>
    private static Dictionary<string, string> categoryToLabel = new Dictionary<string, string>
    {
        { "Important", "1" },
        { "Business", "2" },
        { "Personal", "3" },
        { "Vacation", "4" },
        { "Must Attend", "5" },
        { "Travel Required", "6" },
        { "Needs Preparation", "7" },
        { "Birthday", "8" },
        { "Anniversary", "9" },
        { "Phone Call", "10" },
    };

    /// <summary>
    /// Inverse of categoryToLabel, used on import to turn an X-OUTLOOK-APPOINTMENT-COLOR text value
    /// back into a category name. An unknown label adds no category. The two tables must stay in
    /// step for a category to survive a round trip.
    /// </summary>
    private static Dictionary<string, string> labelToCategory = new Dictionary<string, string>
    {
        { "1", "Important" },
        { "2", "Business" },
        { "3", "Personal" },
        { "4", "Vacation" },
        { "5", "Must Attend" },
        { "6", "Travel Required" },
        { "7", "Needs Preparation" },
        { "8", "Birthday" },
        { "9", "Anniversary" },
        { "10", "Phone Call" },
    };

    /// <summary>
    /// Matches links on any zoom.us host, subdomains included, whose path starts with /j/. The
    /// captured remainder stops at whitespace, a double quote or an angle bracket, so a link inside
    /// HTML attributes or markup ends before the markup.
    /// </summary>
    private static Regex ZoomRegex { get; } = new(@"https:\/\/([A-Za-z0-9\.-]*)zoom\.us\/j\/([^\s""><]*)", RegexOptions.IgnoreCase);
    /// <summary>
    /// Case sensitivity is switched piece by piece. The scheme, the host suffix, php and the MTID
    /// name match in any case, while the rest must match exactly. The \1 back-reference requires
    /// the first path segment to repeat the subdomain captured before the host.
    /// </summary>
    private static Regex WebexRegex { get; } = new(@"(?i)https(?-i):\/\/([A-Za-z0-9\.-]*)(?i).webex.com(?-i)\/\1\/[Jj]\.(?i)php(?-i)\?(?i)MTID(?-i)=([^\s""><]*)");
    /// <summary>
    /// Matches http or https links on the meetn.com host; the path is captured up to whitespace, a
    /// double quote or an angle bracket.
    /// </summary>
    private static Regex MeetnRegex { get; } = new(@"https?:\/\/meetn.com\/([^\s""><]*)", RegexOptions.IgnoreCase);
    /// <summary>
    /// Matches a link on any host whose path is /interface/meeting#/ followed by the meeting part;
    /// both the host and that part are captured.
    /// </summary>
    private static Regex SmarterMailRegex { get; } = new(@"https?://([A-Za-z0-9\.-]*)/interface/meeting#/([^\s""><]*)", RegexOptions.IgnoreCase);
    /// <summary>
    /// Besides whitespace, quotes and angle brackets, the captured path here also stops at a dollar
    /// sign.
    /// </summary>
    private static Regex SuitConferenceRegex { get; } = new(@"https?:\/\/([A-Za-z0-9\.-]*)\.conference\.istesuit\.com\/([^\s""><$]*)", RegexOptions.IgnoreCase);
    /// <summary>
    /// Matches links on the fixed kmeet.infomaniak.com host, capturing the path up to whitespace, a
    /// quote or an angle bracket.
    /// </summary>
    private static Regex KMeetRegEx { get; } = new(@"https?:\/\/kmeet\.infomaniak\.com\/([^\s""><]*)", RegexOptions.IgnoreCase);

    /// <summary>
    /// Fallback providers, tried only after the fixed-prefix searches in
    /// ExtractOnlineMeetingUriFromDescription. Each regex runs over the whole description, and the
    /// whole match (trimmed) is returned if it parses as an absolute URI. The first entry that
    /// yields such a URI wins.
    /// </summary>
    private static readonly Dictionary<string, Regex> regexOnlineMeetingProvider = new Dictionary<string, Regex>
    {
        { "Zoom", ZoomRegex },
        { "Webex", WebexRegex },
        { "Meetn", MeetnRegex },
        { "SmarterMail", SmarterMailRegex },
        { "SuitConference", SuitConferenceRegex },
        { "kMeet", KMeetRegEx },
    };

    /// <summary>
    /// Prefers the plain-text DESCRIPTION; the HTML alternate description is scanned only when the
    /// plain text is null or whitespace. Returns null when both are blank.
    /// </summary>
    public static Uri? ExtractOnlineMeetingUriFromDescription(ScheduleComponent component)
    {
        if (string.IsNullOrWhiteSpace(component.Description))
        {
            if (string.IsNullOrWhiteSpace(component.HtmlDescription))
            {
                return null;
            }
            return ExtractOnlineMeetingUriFromDescription(component.HtmlDescription.Text);
        }
        return ExtractOnlineMeetingUriFromDescription(component.Description.Text);
    }

    public static Uri? ExtractOnlineMeetingUriFromDescription(string description)
    {
        // Try to guess the meeting URI from the description.
        // First try to catch Google Meet URIs.
        if (description == null)
        {
            return null;
        }
        // Google Meet is checked first, and once its prefix is found it alone decides the result.
        // The link must end at the first newline or <br; otherwise null is returned without trying
        // any other provider.
        var index = description.IndexOf("https://meet.google.com", 0, StringComparison.OrdinalIgnoreCase);
        if (index != -1)
        {
            var sub = description.Substring(index);
            Match m = Regex.Match(sub, "(\n|<br)");
            if (!m.Success)
            {
                return null;
            }
            int crIndex = m.Index;
            if (crIndex != -1)
            {
                sub = sub.Substring(0, crIndex);
                if (Uri.TryCreate(sub, UriKind.Absolute, out Uri result))
                {
                    return result;
                }
            }
            return null;
        }

        // The Teams join prefix is searched before the lync prefix, and the first one found starts
        // the candidate. As with Google Meet, a found prefix settles the result.
        index = description.IndexOf("https://teams.microsoft.com/l/meetup-join/", 0, StringComparison.OrdinalIgnoreCase);
        if (index == -1)
        {
            index = description.IndexOf("https://meet.lync.com/", 0, StringComparison.OrdinalIgnoreCase);
        }

        // Then try to catch Microsoft Teams URIs.
        if (index != -1)
        {
            // Whether the text contains an <html> tag changes one cut rule below: a trailing } is
            // used as an end marker only in non-HTML text.
            bool html = description.Contains("<html>", StringComparison.OrdinalIgnoreCase);
            var sub = description.Substring(index);
            // The first cut is at the first whitespace or at the end of the text; $ lets the
            // pattern match even when no whitespace follows.
            var m = Regex.Match(sub, @"(\s|$)");
            if (!m.Success)
            {
                return null;
            }
            sub = sub.Substring(0, m.Index);
            // Next, markup attached to the link is trimmed. The markers are tried in this order:
            // an escaped >, a quote followed by >, then <, then >. The first marker found in that
            // order decides, even if a later marker occurs earlier in the string. For example, a
            // join link followed by "> is cut just before the quote.
            int endIndex = sub.IndexOf("&gt;", StringComparison.Ordinal);
            if (endIndex == -1)
            {
                endIndex = sub.IndexOf("\">", StringComparison.Ordinal);
            }
            if (endIndex == -1)
            {
                endIndex = sub.IndexOf("<", StringComparison.Ordinal);
            }
            if (endIndex == -1)
            {
                endIndex = sub.IndexOf(">", StringComparison.Ordinal);
            }
            // In plain text, a link followed by brace-delimited data ends just after its last },
            // and the brace itself is kept, so a trailing context object stays part of the link.
            if (!html && endIndex == -1)
            {
                endIndex = sub.LastIndexOf("}", StringComparison.Ordinal);
                if (endIndex != -1)
                {
                    endIndex++;
                }
            }
            // As last resorts, the link is cut at the final double quote, or otherwise kept whole:
            // after the earlier Substring, m.Index equals the current length.
            if (endIndex == -1)
            {
                endIndex = sub.LastIndexOf("\"");
            }
            if (endIndex == -1)
            {
                endIndex = m.Index;
            }
            sub = sub.Substring(0, endIndex);
            if (Uri.TryCreate(sub, UriKind.Absolute, out Uri result))
            {
                return result;
            }
            return null;
        }

        
        // Try to find simple regex online meeting providers
        var simpleRegexOnlineMeetingProviderstartIndex = new List<string>
        {
            "https://8x8.vc/",
            "https://chime.aws/",
            "https://bluejeans.com/",
            "https://join.skype.com/",
            "https://global.gotomeeting.com/join/",
            "https://meet.goto.com/"
        };

        // Providers recognised by a fixed prefix are checked in list order. For each one, the
        // first occurrence is taken and cut at the first whitespace, double quote or end of text.
        // Unlike the earlier branches, a candidate that fails to parse does not stop the search.
        foreach (var item in simpleRegexOnlineMeetingProviderstartIndex)
        {
            index = description.IndexOf(item, 0, StringComparison.OrdinalIgnoreCase);
            if (index != -1)
            {
                var sub = description.Substring(index);
                var m = Regex.Match(sub, @"(\s|""|$)");
                if (m.Success)
                {
                    var indexOfSpace = m.Index;
                    sub = sub.Substring(0, indexOfSpace);
                    if (Uri.TryCreate(sub, UriKind.Absolute, out Uri result))
                    {
                        return result;
                    }
                }
            }
        }

        // Try to find other regex online meeting providers
        foreach (var onlineMeetingProvider in regexOnlineMeetingProvider)
        {
            Match m = onlineMeetingProvider.Value.Match(description);

            // Group 0 is the full match, not just the captured host or meeting part, so the
            // returned URI keeps its scheme and path.
            if (m.Success && Uri.TryCreate(m.Groups[0].Value.Trim(), UriKind.Absolute, out var result))
            {
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Alarms whose ACTION is NONE (in any case) are skipped on import and are neither reused nor
    /// removed on export. An alarm with no ACTION at all is kept.
    /// </summary>
    private static IEnumerable<Alarm> GetActiveAlarms(ScheduleComponent component)
    {
        return component.Components.OfType<Alarm>().Where(alarm =>
            !string.Equals(alarm.Action, "NONE", StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Picks the display alarm that drives the object's main ReminderAdvance and NextReminder.
    /// Because of GetAlarmSortKey, a relative trigger beats an absolute one, and an alarm without a
    /// TRIGGER is chosen only when no other display alarm exists. Returns null when there are no
    /// display alarms.
    /// </summary>
    public static Alarm? GetPrimaryDisplayAlarm(IEnumerable<Alarm> alarms)
    {
        return alarms.Where(IsDisplayAlarm).OrderBy(GetAlarmSortKey).FirstOrDefault();
    }

    /// <summary>
    /// ACTION is compared case-insensitively, so "display" also counts.
    /// </summary>
    private static bool IsDisplayAlarm(Alarm alarm)
    {
        return string.Equals(alarm.Action, "DISPLAY", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Tuples compare element by element. Group 0 holds relative triggers ordered by their signed
    /// duration, so -PT30M sorts before -PT10M. Group 1 holds absolute triggers ordered by time.
    /// Group 2 holds alarms without a trigger. Slots a group does not use get constants, so they
    /// never change the order within it.
    /// </summary>
    private static (int Group, TimeSpan Advance, DateTime NextReminder) GetAlarmSortKey(Alarm alarm)
    {
        Trigger? trigger = alarm.Trigger;
        if (trigger == null)
        {
            return (2, TimeSpan.Zero, DateTime.MaxValue);
        }

        if (trigger.IsDuration)
        {
            return (0, trigger.Duration, DateTime.MaxValue);
        }

        return (1, TimeSpan.Zero, trigger.DateTime);
    }

    /// <summary>
    /// A snooze alarm is recognised only next to a relative primary display alarm: it is the first
    /// other display alarm with an absolute trigger. UpdatePrimaryDisplaySnoozeAlarm writes exactly
    /// this shape, so the pair round-trips. When the primary is absolute, no alarm counts as a
    /// snooze.
    /// </summary>
    private static Alarm? FindSnoozeAlarm(IEnumerable<Alarm> alarms, Alarm? primaryDisplayAlarm)
    {
        if (primaryDisplayAlarm?.Trigger?.IsDuration != true)
        {
            return null;
        }

        return alarms.FirstOrDefault(alarm =>
            alarm != primaryDisplayAlarm &&
            IsDisplayAlarm(alarm) &&
            alarm.Trigger != null &&
            !alarm.Trigger.IsDuration);
    }

    /// <summary>
    /// Rebuilds the whole reminder list from the alarms. The primary alarm's values are those the
    /// caller has just put on scheduleObject. The primary occurrence is read before Clear, because
    /// afterwards GetPrimaryDisplayReminder no longer finds the old reminder.
    /// </summary>
    private static void UpdateScheduleRemindersFromAlarms(IScheduleObject scheduleObject, ScheduleComponent component, IEnumerable<Alarm> alarms, Alarm? primaryDisplayAlarm, Alarm? snoozeAlarm)
    {
        TimeSpan reminderAdvance = scheduleObject.ReminderAdvance;
        DateTime nextReminder = scheduleObject.NextReminder;
        DateTime primaryOccurrence = scheduleObject.ScheduleReminders.GetPrimaryDisplayReminder()?.NextRemindedOccurrence ?? DateTime.MinValue;
        // The calculation context is created once and reused for every relative display alarm in
        // the loop.
        ScheduleReminderCalculationContext calculationContext = ScheduleReminderCalculator.CreateContext(scheduleObject);
        scheduleObject.ScheduleReminders.Clear();
        foreach (Alarm alarm in alarms)
        {
            Trigger? trigger = alarm.Trigger;
            // Alarms without a trigger and the snooze alarm produce no reminder of their own; the
            // snooze time is already carried by the primary reminder's NextReminder.
            if (trigger == null || alarm == snoozeAlarm)
            {
                continue;
            }

            string type = alarm.Action ?? "DISPLAY";
            // The acknowledgement boundary is the latest of three values: the alarm's
            // X-MOZ-LASTACK, its ACKNOWLEDGED and the component-level X-MOZ-LASTACK. Missing
            // values count as DateTime.MinValue.
            DateTime lastAck = alarm.Properties.Find<XMozLastAck>() ?? DateTime.MinValue;
            if (alarm.Acknowledged > lastAck)
            {
                lastAck = alarm.Acknowledged;
            }

            DateTime componentLastAck = component.Properties.Find<XMozLastAck>() ?? DateTime.MinValue;
            if (componentLastAck > lastAck)
            {
                lastAck = componentLastAck;
            }

            // The defaults mean absolute and never firing: a -1 tick advance marks an absolute
            // reminder, and the UTC maximum means nothing is pending. A relative non-display alarm
            // gets an advance but keeps the UTC maximum as its next time.
            TimeSpan reminderAdvanceForAlarm = new TimeSpan(-1);
            DateTime nextReminderForAlarm = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
            DateTime primaryOccurrenceForAlarm = DateTime.MinValue;
            // The primary alarm reuses the values the caller already computed, including snooze
            // handling, instead of recalculating them.
            if (alarm == primaryDisplayAlarm)
            {
                reminderAdvanceForAlarm = reminderAdvance;
                nextReminderForAlarm = nextReminder;
                primaryOccurrenceForAlarm = primaryOccurrence;
            }
            else if (trigger.IsDuration)
            {
                reminderAdvanceForAlarm = GetReminderAdvance(scheduleObject, trigger);
                if (ScheduleReminder.NormalizeType(type) == "DISPLAY")
                {
                    // For other relative display alarms, the next firing is computed from the
                    // advance, searching after the acknowledgement boundary. The occurrence that
                    // firing belongs to is kept alongside it.
                    var calculated = ScheduleReminderCalculator.Calculate(calculationContext, reminderAdvanceForAlarm, GetReminderBoundary(scheduleObject, lastAck), ReminderBoundaryType.Reminder, ScheduleReminderCalculationOptions.None);
                    nextReminderForAlarm = calculated.NextReminder;
                    primaryOccurrenceForAlarm = calculated.Occurrence;
                }
            }
            else
            {
                // An absolute trigger fires at its own time, no matter whether it was
                // acknowledged.
                nextReminderForAlarm = trigger.DateTime;
            }

            scheduleObject.ScheduleReminders.Add(new ScheduleReminder(type, reminderAdvanceForAlarm, nextReminderForAlarm, type, alarm.Description?.Text, lastAck, primaryOccurrenceForAlarm));
        }
        // The change notification is raised once, after the whole list is rebuilt, rather than
        // once per Add.
        scheduleObject.OnScheduleRemindersChanged();
    }

    /// <summary>
    /// Turns an acknowledgement time into the instant after which the next reminder is searched. No
    /// acknowledgement means now. A year above 9990 counts as acknowledged for good and yields
    /// DateTime.MaxValue. Otherwise the stored UTC value is converted to local time, except for
    /// floating items, whose value is used unchanged.
    /// </summary>
    private static DateTime GetReminderBoundary(IScheduleObject scheduleObject, DateTime lastAck)
    {
        if (lastAck == default)
        {
            return DateTime.Now;
        }

        if (lastAck.Year > 9990)
        {
            return DateTime.MaxValue;
        }

        return scheduleObject.StartTimeZone.Equals(TimeZoneConvert.Floating)
            ? lastAck
            : TimeZoneConvert.ConvertTimeToLocalTimeZone(TimeZoneInfo.Utc, lastAck);
    }

    /// <summary>
    /// Converts a relative trigger into ReminderAdvance, where a positive value means before the
    /// start. Related to START, -PT15M gives 15 minutes. Related to END, the offset is re-based on
    /// the start: for a 10:00-11:00 item and -PT15M, End plus the duration is 10:45, and 10:00
    /// minus 10:45 gives -45 minutes, i.e. 45 minutes after the start.
    /// </summary>
    private static TimeSpan GetReminderAdvance(IScheduleObject scheduleObject, Trigger trigger)
    {
        // The RELATED value must be exactly "END"; any other value, or none, is treated as
        // relative to the start.
        if (trigger.RelatedTo != null && trigger.RelatedTo.Value == "END")
        {
            if (scheduleObject.Type != RecurringItemType.Recurring)
            {
                return scheduleObject.Start - (scheduleObject.End - trigger.Duration.Negate());
            }

            // Recurring items use RecurrenceDuration in place of End - Start. A 60-minute duration
            // with -PT15M gives (60 - 15) negated, so the same -45 minutes.
            return scheduleObject.Recurrence.RecurrenceDuration.Add(trigger.Duration).Negate();
        }

        return trigger.Duration.Negate();
    }

    public static void UpdateScheduleObjectFromComponent(IScheduleObject scheduleObject, RenriVel.VObject.Calendar calendar, ScheduleComponent updatingComponent, ScheduleConvertOptions options)
    {
        // With TaskStartFromDueIfMissing, a task lacking DTSTART gets one copied from DUE. This
        // happens only when DUE carries a time zone component, and the parsed component itself is
        // modified.
        if ((options & ScheduleConvertOptions.TaskStartFromDueIfMissing) > 0 && updatingComponent is Todo due && due.Start == null)
        {
            if (due.Due?.TimeZone != null)
            {
                updatingComponent.Start = new DtStart(due.Due.TimeZone, due.Due.DateTime);
            }
        }

        // Recurring objects keep their start in Recurrence.RecurrenceStart instead of Start. The
        // value is stored with Unspecified kind, while its zone lives separately in StartTimeZone.
        // A missing DTSTART gives a floating DateTime.MinValue start.
        if (updatingComponent.Start != null)
        {
            scheduleObject.StartTimeZone = GetTimeZone(updatingComponent.Start);
            if (scheduleObject.Type == RecurringItemType.Recurring)
            {
                scheduleObject.Recurrence.RecurrenceStart = ((DateTime)updatingComponent.Start).SpecifyKind(DateTimeKind.Unspecified);
            }
            else
            {
                scheduleObject.Start = ((DateTime)updatingComponent.Start).SpecifyKind(DateTimeKind.Unspecified);
            }
        }
        else
        {
            scheduleObject.StartTimeZone = TimeZoneConvert.Floating;
            if (scheduleObject.Type == RecurringItemType.Recurring)
            {
                scheduleObject.Recurrence.RecurrenceStart = DateTime.MinValue;
            }
            else
            {
                scheduleObject.Start = DateTime.MinValue;
            }
        }

        if (scheduleObject is IEvent evt)
        {
            UpdateEventFromComponent(evt, calendar, (VObject.CalendarComponents.Event)updatingComponent);
        }
        else if (scheduleObject is ITask task)
        {
            UpdateTaskFromComponent(task, (Todo)updatingComponent, options);
        }
        scheduleObject.Created = updatingComponent.Created;
        scheduleObject.Summary = updatingComponent.Summary != null ? updatingComponent.Summary.Text : string.Empty;
        // The description is stored as HTML text; GetValidDescription decides between the
        // alternate HTML and the escaped plain text.
        scheduleObject.Description = GetValidDescription(calendar, updatingComponent);
        scheduleObject.Location = updatingComponent.Location != null ? updatingComponent.Location.Text : string.Empty;
        // CLASS is upper-cased before mapping, so lowercase values still reach the standard
        // classes. Any other text becomes a custom class.
        scheduleObject.Class = ScheduleClassFromString((updatingComponent.Class != null ? updatingComponent.Class.Text : string.Empty).ToUpperInvariant());
        string status = (updatingComponent.Status != null ? updatingComponent.Status.Text : string.Empty).ToUpperInvariant();
        // Task status is decided in this order. With no STATUS, the MissingTaskStatusAsWaiting
        // option makes the task waiting, even if COMPLETED is set. With NEEDS-ACTION, the
        // X-EM-STATUS=WAITING parameter makes it waiting. Otherwise, a task with no STATUS but a
        // COMPLETED time is completed and takes that time. Every other case goes through
        // StatusToScheduleStatus.
        if (scheduleObject is ITask && (status.Length == 0
                ? options.HasFlag(ScheduleConvertOptions.MissingTaskStatusAsWaiting)
                : status == "NEEDS-ACTION" && IsWaitingStatus(updatingComponent.Status)))
        {
            scheduleObject.Status = ScheduleStatus.WaitingOnOthers;
        }
        else if (status.Length == 0 &&
            updatingComponent is Todo todo &&
            todo.Completed != null &&
            scheduleObject is ITask completedTask)
        {
            scheduleObject.Status = ScheduleStatus.Completed;
            completedTask.Completed = todo.Completed;
        }
        else
        {
            scheduleObject.Status = StatusToScheduleStatus(status);
        }

        // Attendees are merged, not replaced. An existing attendee that equals the converted one
        // under its Equals is kept as the same object. Existing attendees left unmatched are
        // removed after the loop, and new ones are appended. Each existing attendee matches at
        // most once, so a duplicate in the component is added again.
        var attendeesToRemove = new List<Attendee.Attendee>(scheduleObject.Attendees);
        foreach (VObject.CalendarProperties.Attendee item in updatingComponent.Attendees)
        {
            // An ATTENDEE whose address is just the bare mailto: has no recipient and is dropped.
            if (item.Address?.OriginalString == "mailto:")
            {
                continue;
            }

            Attendee.Attendee? oldAttendee = null;
            var convertedAttended = ConvertAttendee(item);

            foreach (Attendee.Attendee att in attendeesToRemove)
            {
                if (object.Equals(att, convertedAttended))
                {
                    oldAttendee = att;
                    attendeesToRemove.Remove(att);
                    break;
                }
            }

            if (oldAttendee == null)
            {
                scheduleObject.Attendees.Add(convertedAttended);
            }
        }
        foreach (var attToBeRemoved in attendeesToRemove)
        {
            scheduleObject.Attendees.Remove(attToBeRemoved);
        }

        Organizer? organizer = updatingComponent.Organizer;
        // An organizer counts as absent when it is missing, its address is empty, or its address
        // is just mailto:. In that case all three organizer fields are cleared together.
        bool organizerEmpty = organizer == null || string.IsNullOrEmpty(organizer.Address.OriginalString) || organizer.Address.OriginalString == "mailto:";
        scheduleObject.OrganizerAddress = organizerEmpty ? null : organizer.Address;
        scheduleObject.OrganizerDisplayName = organizerEmpty ? null : organizer.CommonName;
        scheduleObject.OrganizerSentBy = organizerEmpty ? null : organizer.SentBy;
        // This flag is sticky: once any attendee was present it stays set, even if a later update
        // removes every attendee.
        scheduleObject.PreviouslyScheduled |= scheduleObject.Attendees.Count > 0;
        // The recurrence is recomputed only for Single and Recurring items, so other item types
        // keep their recurrence data. CalculateRuleBoundaries runs after the rule and the
        // exception dates have been copied in.
        if (scheduleObject.Type == RecurringItemType.Single || scheduleObject.Type == RecurringItemType.Recurring)
        {
            UpdateRecurrence(scheduleObject, calendar, updatingComponent);
            scheduleObject.Recurrence.CalculateRuleBoundaries();
        }

        // Active alarms are materialised once, so the primary, snooze and per-alarm reminder steps
        // see the same alarm instances and their identity comparisons line up.
        var activeAlarms = GetActiveAlarms(updatingComponent).ToArray();
        Alarm? primaryDisplayAlarm = GetPrimaryDisplayAlarm(activeAlarms);
        Alarm? snoozeAlarm = FindSnoozeAlarm(activeAlarms, primaryDisplayAlarm);
        if (primaryDisplayAlarm != null)
        {
            if (primaryDisplayAlarm.Trigger is Trigger trigger)
            {
                // The primary acknowledgement is the latest of the component's X-MOZ-LASTACK, the
                // alarm's X-MOZ-LASTACK and the alarm's ACKNOWLEDGED.
                DateTime lastAck = updatingComponent.Properties.Find<XMozLastAck>() ?? DateTime.MinValue;
                DateTime alarmLastAck = primaryDisplayAlarm.Properties.Find<XMozLastAck>() ?? DateTime.MinValue;
                if (primaryDisplayAlarm.Acknowledged > alarmLastAck)
                {
                    alarmLastAck = primaryDisplayAlarm.Acknowledged;
                }

                if (lastAck > alarmLastAck)
                {
                    alarmLastAck = lastAck;
                }

                // The component-level X-MOZ-SNOOZE-TIME; DateTime.MinValue means no snooze.
                DateTime snoozeTime = updatingComponent.Properties.Find<XMozSnoozeTime>() ?? DateTime.MinValue;

                // For an absolute primary, a snooze time wins. Without one, the trigger fires
                // unless it was already acknowledged after the trigger time, in which case nothing
                // is pending (the UTC maximum). For example, a trigger at 09:00 acknowledged at
                // 09:01 with no snooze gives no next reminder.
                if (!trigger.IsDuration)
                {
                    scheduleObject.ReminderAdvance = new TimeSpan(-1);
                    scheduleObject.NextReminder = snoozeTime == default ?
                        alarmLastAck > trigger.DateTime ?
                        DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc) :
                        trigger.DateTime :
                        snoozeTime;

                    // A reminder already in the past is dropped in two cases: when the item has
                    // both started and ended, or when it is the location-based alarm whose time
                    // equals locationBasedEmptyTriggerValue.
                    if (scheduleObject.NextReminder < DateTime.UtcNow &&
                        ((scheduleObject.StartLocal < DateTime.Now && scheduleObject.EndLocal < DateTime.Now)
                        || (primaryDisplayAlarm.Properties.Find<XAppleStructuredLocation>() != null && scheduleObject.NextReminder == locationBasedEmptyTriggerValue)))
                    {
                        scheduleObject.NextReminder = DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);
                    }
                }
                else
                {
                    // For a relative primary, the next reminder is computed from the advance,
                    // searching after the acknowledgement boundary. A pending snooze then
                    // overrides it, and the snooze alarm's absolute trigger takes precedence over
                    // X-MOZ-SNOOZE-TIME. The year check skips the snooze override when the
                    // boundary means acknowledged for good.
                    scheduleObject.ReminderAdvance = GetReminderAdvance(scheduleObject, trigger);
                    DateTime boundary = GetReminderBoundary(scheduleObject, alarmLastAck);
                    scheduleObject.UpdateNextReminder(boundary, ReminderBoundaryType.Reminder);
                    if (alarmLastAck.Year < 9990)
                    {
                        DateTime snoozeAlarmTime = snoozeAlarm?.Trigger is Trigger snoozeAlarmTrigger ? snoozeAlarmTrigger.DateTime : DateTime.MinValue;
                        if (snoozeAlarmTime != default)
                        {
                            scheduleObject.NextReminder = snoozeAlarmTime;
                        }
                        else if (snoozeTime != default)
                        {
                            scheduleObject.NextReminder = snoozeTime;
                        }
                    }
                }
            }
            else
            {
                // A display alarm without a TRIGGER marks the main reminder as absolute and leaves
                // NextReminder as it was.
                scheduleObject.ReminderAdvance = new TimeSpan(-1);
            }
        }
        else if (!options.HasFlag(ScheduleConvertOptions.DoNotRemoveReminders))
        {
            // With no display alarm at all, the main reminder is switched off, unless
            // DoNotRemoveReminders asks to keep what the object already has. That option also
            // skips rebuilding the reminder list below.
            scheduleObject.ReminderAdvance = new TimeSpan(-1);
        }

        if (!options.HasFlag(ScheduleConvertOptions.DoNotRemoveReminders))
        {
            UpdateScheduleRemindersFromAlarms(scheduleObject, updatingComponent, activeAlarms, primaryDisplayAlarm, snoozeAlarm);
        }

        // A RECURRENCE-ID is copied only with the UpdateRecurrenceId option. Without one, the same
        // option aligns RecurrenceIdTimeZone with the start zone and leaves RecurrenceId as it
        // was.
        if (updatingComponent.RecurrenceId != null && (DateTime)updatingComponent.RecurrenceId != DateTime.MinValue)
        {
            if ((options & ScheduleConvertOptions.UpdateRecurrenceId) != 0)
            {
                scheduleObject.RecurrenceIdTimeZone = GetTimeZone(updatingComponent.RecurrenceId);
                scheduleObject.RecurrenceId = ((DateTime)updatingComponent.RecurrenceId).SpecifyKind(DateTimeKind.Unspecified);
            }
        }
        else if ((options & ScheduleConvertOptions.UpdateRecurrenceId) != 0)
        {
            scheduleObject.RecurrenceIdTimeZone = scheduleObject.StartTimeZone;
        }

        // Attachments are merged like attendees: each incoming ATTACH looks for an existing
        // attachment of the same kind and content, and only unmatched ones are created.
        // attachmentNumber counts created attachments only and is used to number default file
        // names.
        List<IAttachment> attachmentsToBeRemoved = new List<IAttachment>(scheduleObject.Attachments);
        int attachmentNumber = 1;
        foreach (var attach in updatingComponent.Attachments)
        {
            IAttachment? existingAttachment = null;
            foreach (var scheduleObjectAttachment in attachmentsToBeRemoved)
            {
                // An inline ATTACH can only match a Local attachment, and a URI ATTACH only a
                // Reference attachment, which is compared by exact URI string.
                if (scheduleObjectAttachment.AttachmentType == (attach.IsUri ? AttachmentType.Reference : AttachmentType.Local))
                {
                    if (scheduleObjectAttachment.AttachmentType == AttachmentType.Local)
                    {
                        // Local attachments are compared byte by byte in chunks, using pooled
                        // buffers that the finally block returns even if a stream throws. Both
                        // streams are disposed after each comparison.
                        byte[] bufferScheduleObjectStream = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);
                        byte[] bufferAttachmentStream = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);
                        try
                        {
                            using (Stream scheduleObjectStream = scheduleObjectAttachment.ContentStream)
                            using (Stream attachmentStream = attach.GetStream())
                            {
                                int readScheduleObjectStream;
                                int readAttachmentStream;

                                bool differ;
                                // Each pass reads one chunk from both streams. Different read
                                // counts end the comparison as unequal. Zero bytes from both at
                                // once means both ended with identical content, which records the
                                // match. Any differing byte ends the loop as unequal.
                                do
                                {
                                    readScheduleObjectStream = scheduleObjectStream.Read(bufferScheduleObjectStream, 0, bufferScheduleObjectStream.Length);
                                    readAttachmentStream = attachmentStream.Read(bufferAttachmentStream, 0, bufferAttachmentStream.Length);
                                    if (readScheduleObjectStream != readAttachmentStream)
                                    {
                                        break;
                                    }

                                    if (readScheduleObjectStream == 0)
                                    {
                                        existingAttachment = scheduleObjectAttachment;
                                        break;
                                    }

                                    differ = false;
                                    for (int i = 0; i < readScheduleObjectStream; i++)
                                    {
                                        if (bufferScheduleObjectStream[i] != bufferAttachmentStream[i])
                                        {
                                            differ = true;
                                            break;
                                        }
                                    }
                                } while (differ == false);
                            }
                        }
                        finally
                        {
                            System.Buffers.ArrayPool<byte>.Shared.Return(bufferAttachmentStream);
                            System.Buffers.ArrayPool<byte>.Shared.Return(bufferScheduleObjectStream);
                        }
                    }
                    else if (scheduleObjectAttachment.ReferenceUri == attach.UriString)
                    {
                        existingAttachment = scheduleObjectAttachment;
                    }
                }
                // The break right after the Remove ends the enumeration, so the list is not
                // enumerated again once changed. A matched attachment is kept and cannot match a
                // second ATTACH.
                if (existingAttachment != null)
                {
                    attachmentsToBeRemoved.Remove(scheduleObjectAttachment);
                    break;
                }
            }

            if (existingAttachment == null)
            {
                string? filename = null;
                // File name parameters are tried in this order, and the first one present wins.
                // The export writes FILENAME and X-ORACLE-FILENAME.
                XParameter? attachFilename = attach.Parameters.Find<XParameter>("FILENAME")
                    ?? attach.Parameters.Find<XParameter>("X-ORACLE-FILENAME")
                    ?? attach.Parameters.Find<XParameter>("X-FILENAME")
                    ?? attach.Parameters.Find<XParameter>("X-APPLE-FILENAME");
                if (attachFilename != null)
                {
                    filename = attachFilename.Value;
                }

                string? fmtType = attach.Parameters.Find<FmtType>()?.Value;
                // The generic binary content type is dropped, leaving the content type unset.
                if (fmtType == "application/octet-stream")
                {
                    fmtType = null;
                }

                if (!attach.IsUri)
                {
                    if (filename == null)
                    {
                        // An unnamed inline attachment gets a numbered name from the Attachment
                        // resource format; for example, the third newly created attachment is
                        // formatted with 3.
                        filename = string.Format(RenriVel.Schedule.Resources.ScheduleConvert.Attachment, attachmentNumber);
                    }

                    scheduleObject.Attachments.Add(new AttachmentComposer(AttachmentType.Local, filename, "", attach.GetStream(), null, fmtType));
                }
                else
                {
                    VObject.Values.Uri uri = (VObject.Values.Uri)attach.Value;
                    if (filename == null && uri.IsValid && uri.Address.IsAbsoluteUri)
                    {
                        if (uri.Address.Segments.Length > 0)
                        {
                            filename = uri.Address.Segments[uri.Address.Segments.Length - 1];
                        }
                    }

                    if (filename == null)
                    {
                        filename = string.Format(RenriVel.Schedule.Resources.ScheduleConvert.Attachment, attachmentNumber);
                    }

                    XParameter? size = attach.Parameters.Find<XParameter>("X-SIZE");
                    long sizeL = 0;
                    if (size != null)
                    {
                        // X-SIZE is optional. A missing or unparsable value leaves the size at 0,
                        // because long.TryParse outputs 0 when it fails.
                        long.TryParse(size.Value, out sizeL);
                    }

                    scheduleObject.Attachments.Add(new AttachmentComposer(AttachmentType.Reference, filename, "", attach.UriString, null, fmtType, sizeL));
                }
                attachmentNumber++;
            }
        }
        // Existing attachments left unmatched no longer appear in the component and are removed.
        foreach (IAttachment removedAttachment in attachmentsToBeRemoved)
        {
            scheduleObject.Attachments.Remove(removedAttachment);
        }

        // Categories are replaced, not merged. An X-OUTLOOK-APPOINTMENT-COLOR label is turned into
        // its category and appended only if CATEGORIES does not already name it (compared
        // case-insensitively). For example, label "2" with CATEGORIES Team adds Business, while
        // CATEGORIES business adds nothing.
        scheduleObject.CategoryNames.Clear();
        bool notModifyColor = false;
        XProperty outlookColor = updatingComponent.Properties.Find<XProperty>("X-OUTLOOK-APPOINTMENT-COLOR");
        string? categoryOfColor = null;
        if (outlookColor != null)
        {
            if (outlookColor.Value is Text t)
            {
                // TryGetValue leaves categoryOfColor null for an unknown label, so nothing extra
                // is added.
                labelToCategory.TryGetValue(t.Value, out categoryOfColor);
            }
        }
        foreach (VObject.CalendarProperties.Categories category in updatingComponent.Properties.FindAll<VObject.CalendarProperties.Categories>())
        {
            foreach (string s in category.Text)
            {
                if (categoryOfColor != null && s.Equals(categoryOfColor, StringComparison.OrdinalIgnoreCase))
                {
                    notModifyColor = true;
                }

                scheduleObject.CategoryNames.Add(s);
            }
        }

        if (!notModifyColor && categoryOfColor != null)
        {
            scheduleObject.CategoryNames.Add(categoryOfColor);
        }
    }

    /// <summary>
    /// Returns the description as HTML. The alternate HTML description is used verbatim through its
    /// ToString when present. Otherwise the plain DESCRIPTION, or an empty string, is HTML-escaped.
    /// </summary>
    private static string GetValidDescription(RenriVel.VObject.Calendar calendar, ScheduleComponent component)
    {
        AlternateDescription? descriptionAlt = component.HtmlDescription;
        var description = component.Description != null ? component.Description.Text : string.Empty;
        if (descriptionAlt != null)
        {
            return descriptionAlt.ToString();
        }

        // The exception below needs both a PRODID containing "google" (in any case) and a < in the
        // text; the text is then kept unescaped.
        bool escapeHtml = true;
        //sometimes is in Google Calendar email an invalid description with html tags
        if (calendar.ProductId?.Text.ToLower().Contains("google") == true && description.Contains("<"))
        {
            escapeHtml = false;
        }

        if (escapeHtml)
        {
            description = HtmlConversion.HtmlConversion.HtmlEscape(description);
        }
        return description;
    }

    /// <summary>
    /// Builds an in-memory attendee from an ATTENDEE property. Missing parameters fall back to
    /// defaults: an empty common name, RSVP false, no delegation addresses, an empty schedule
    /// status and the Server schedule agent. SCHEDULE-AGENT values other than CLIENT and NONE (in
    /// any case) also mean Server, matching how the export omits Server.
    /// </summary>
    public static Attendee.Attendee ConvertAttendee(RenriVel.VObject.CalendarProperties.Attendee attendee)
    {
        XParameter? scheduleStatusParameter = attendee.Parameters.Find<XParameter>("SCHEDULE-STATUS");
        XParameter? scheduleAgentParameter = attendee.Parameters.Find<XParameter>("SCHEDULE-AGENT");

        string scheduleStatus = scheduleStatusParameter == null ? string.Empty : scheduleStatusParameter.Value;
        ScheduleAgent scheduleAgent;
        if (scheduleAgentParameter == null)
        {
            scheduleAgent = ScheduleAgent.Server;
        }
        else if (scheduleAgentParameter.Value.Equals("CLIENT", StringComparison.OrdinalIgnoreCase))
        {
            scheduleAgent = ScheduleAgent.Client;
        }
        else if (scheduleAgentParameter.Value.Equals("NONE", StringComparison.OrdinalIgnoreCase))
        {
            scheduleAgent = ScheduleAgent.None;
        }
        else
        {
            scheduleAgent = ScheduleAgent.Server;
        }

        var converted = new Attendee.Attendee(
            attendee.CommonName ?? (Cn)string.Empty,
            attendee.Address,
            AttendeeTypeFromString(attendee.UserType),
            AttendeeRoleFromString(attendee.Role),
            AttendeePartStatusFromString(attendee.ParticipationStatus),
            attendee.Rsvp ?? false,
            attendee.DelegatedTo == null ? Array.Empty<Uri>() : attendee.DelegatedTo.Addresses,
            attendee.DelegatedFrom == null ? Array.Empty<Uri>() : attendee.DelegatedFrom.Addresses,
            attendee.SentBy,
            int.MinValue,
            DateTime.MinValue,
            scheduleStatus,
            scheduleAgent);
        return converted;
    }

    /// <summary>
    /// Maps a CLASS value that the caller has already upper-cased; any other text, including an
    /// empty string, becomes a custom class.
    /// </summary>
    private static ScheduleClass ScheduleClassFromString(string scheduleClassString)
    {
        switch (scheduleClassString)
        {
            case "PUBLIC":
                return new ScheduleClass(StandardScheduleClass.Public);
            case "PRIVATE":
                return new ScheduleClass(StandardScheduleClass.Private);
            case "CONFIDENTIAL":
                return new ScheduleClass(StandardScheduleClass.Confidential);
            case null: // According to the standard it should have the public value by default.
                return new ScheduleClass(StandardScheduleClass.Public);
            default:
                return new ScheduleClass(scheduleClassString);
        }
    }

    /// <summary>
    /// Maps STATUS text that the caller has already upper-cased; matching is exact. Unknown or null
    /// values, as well as NEEDS-ACTION, give NoStatus.
    /// </summary>
    public static ScheduleStatus StatusToScheduleStatus(string? status)
    {
        return status switch
        {
            "NEEDS-ACTION" => ScheduleStatus.NoStatus,
            "COMPLETED" => ScheduleStatus.Completed,
            "IN-PROCESS" => ScheduleStatus.InProcess,
            "CANCELLED" => ScheduleStatus.Cancelled,
            "TENTATIVE" => ScheduleStatus.Tentative,
            "CONFIRMED" => ScheduleStatus.Confirmed,
            _ => ScheduleStatus.NoStatus,
        };
    }

    /// <summary>
    /// CUTYPE matching is case-sensitive. Unrecognised text is kept as a custom type, and
    /// UpdateAttendeesFromScheduleObject writes it back unchanged.
    /// </summary>
    private static AttendeeType AttendeeTypeFromString(string attendeeTypeString)
    {
        switch (attendeeTypeString)
        {
            case "INDIVIDUAL":
                return new AttendeeType(StandardAttendeeType.Individual);
            case "GROUP":
                return new AttendeeType(StandardAttendeeType.Group);
            case "RESOURCE":
                return new AttendeeType(StandardAttendeeType.Resource);
            case "ROOM":
                return new AttendeeType(StandardAttendeeType.Room);
            case "UNKNOWN":
                return new AttendeeType(StandardAttendeeType.Unknown);
            case null: // According to the ISO standard it should be individual by default.
                return new AttendeeType(StandardAttendeeType.Individual);
            default:
                return new AttendeeType(attendeeTypeString);
        }
    }

    /// <summary>
    /// ROLE mapping. On export, RequiredParticipant is written as no ROLE parameter, and the null
    /// case here reads that back the same way.
    /// </summary>
    private static AttendeeRole AttendeeRoleFromString(string attendeeRoleString)
    {
        switch (attendeeRoleString)
        {
            case "CHAIR":
                return new AttendeeRole(StandardAttendeeRole.Chair);
            case "REQ-PARTICIPANT":
                return new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
            case "REQ_PARTICIPANT": // Some MS Exchange servers have this typo
                return new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
            case "OPT-PARTICIPANT":
                return new AttendeeRole(StandardAttendeeRole.OptionalParticipant);
            case "NON-PARTICIPANT":
                return new AttendeeRole(StandardAttendeeRole.NonParticipant);
            case null: // According to the ISO standard it should be required participant by default.
                return new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
            default:
                return new AttendeeRole(attendeeRoleString);
        }
    }

    /// <summary>
    /// PARTSTAT mapping. On export, NeedsAction is written as no parameter, and the null case here
    /// restores it.
    /// </summary>
    private static AttendeePartStatus AttendeePartStatusFromString(string attendeePartStatusString)
    {
        switch (attendeePartStatusString)
        {
            case "NEEDS-ACTION":
                return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
            case "ACCEPTED":
                return new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
            case "DECLINED":
                return new AttendeePartStatus(StandardAttendeePartStatus.Declined);
            case "TENTATIVE":
                return new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
            case "DELEGATED":
                return new AttendeePartStatus(StandardAttendeePartStatus.Delegated);
            case "IN-PROCESS":
                return new AttendeePartStatus(StandardAttendeePartStatus.InProcess);
            case "COMPLETED":
                return new AttendeePartStatus(StandardAttendeePartStatus.Completed);
            case null: // According to the ISO standard it should be need action by default.
                return new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction);
            default:
                return new AttendeePartStatus(attendeePartStatusString);
        }
    }

    /// <summary>
    /// Derives the event end, in order of preference: from DTEND; from DURATION added to the start
    /// already loaded; or from the start itself, one day later for a DATE start and zero length
    /// otherwise. It then maps TRANSP plus the busy-status extensions and picks the online meeting
    /// link.
    /// </summary>
    private static void UpdateEventFromComponent(IEvent scheduleObject, RenriVel.VObject.Calendar calendar, VObject.CalendarComponents.Event updatingComponent)
    {
        DateTime endTime;
        // A DTEND equal to DateTime.MinValue counts as missing and falls through to DURATION.
        if (updatingComponent.End != null && (endTime = updatingComponent.End) != DateTime.MinValue)
        {
            scheduleObject.EndTimeZone = GetTimeZone(updatingComponent.End);
        }
        else if (updatingComponent.Duration is Duration duration)
        {
            scheduleObject.EndTimeZone = scheduleObject.StartTimeZone;
            // Uses the start stored earlier by UpdateScheduleObjectFromComponent, so this end is
            // in the start's zone, which EndTimeZone is set to.
            endTime = GetLoadedStart(scheduleObject) + duration.DurationValue;
        }
        else
        {
            scheduleObject.EndTimeZone = scheduleObject.StartTimeZone;
            if (updatingComponent.Start != null && updatingComponent.Start.IsDate)
            {
                DateTime loadedStart = GetLoadedStart(scheduleObject);
                endTime = loadedStart.AddDays(1);
            }
            else
            {
                endTime = GetLoadedStart(scheduleObject);
            }
        }
        endTime = endTime.SpecifyKind(DateTimeKind.Unspecified);

        if (scheduleObject.Type == RecurringItemType.Recurring)
        {
            // Recurring events store a length, not an end. The end is first converted into the
            // start's zone, so a DTEND in another zone still yields the right span. For example, a
            // 09:00 start and a 10:30 end in the same zone give 1:30.
            scheduleObject.Recurrence.RecurrenceDuration = TimeZoneConvert.ConvertTimeToTimeZone(scheduleObject.EndTimeZone, endTime, scheduleObject.StartTimeZone) - scheduleObject.Recurrence.RecurrenceStart;
        }
        else // non-recurring
        {
            scheduleObject.End = endTime;
        }

        // TRANSP is upper-cased first. An unknown value throws FormatException, while a missing
        // TRANSP means opaque.
        switch (updatingComponent.Transparency?.Text?.ToUpperInvariant())
        {
            case "OPAQUE":
                // For opaque events, X-MICROSOFT-CDO-BUSYSTATUS is consulted first, and when it
                // holds text it alone decides. Only without it does X-OUTLOOK-BUSY-STATUS apply.
                XProperty busyStatusProperty = updatingComponent.Properties.Find<XProperty>("X-MICROSOFT-CDO-BUSYSTATUS");
                if (busyStatusProperty != null && busyStatusProperty.Value is Text t)
                {
                    switch (t.Value.ToUpperInvariant())
                    {
                        case "TENTATIVE":
                            scheduleObject.Transparency = ScheduleTransparency.Tentative;
                            break;
                        case "OOF":
                            scheduleObject.Transparency = ScheduleTransparency.OutOfOffice;
                            break;
                        case "WORKINGELSEWHERE":
                            scheduleObject.Transparency = ScheduleTransparency.WorkingElsewhere;
                            break;
                        default:
                            scheduleObject.Transparency = ScheduleTransparency.Opaque;
                            break;
                    }
                    break;
                }
                XProperty outlookBusyStatusProperty = updatingComponent.Properties.Find<XProperty>("X-OUTLOOK-BUSY-STATUS");
                if (outlookBusyStatusProperty != null)
                {
                    // The Outlook status may arrive as an integer or as text. Unparsable text or
                    // any other value type counts as 0, which falls into the opaque default.
                    int value = outlookBusyStatusProperty.Value is Integer i ? i.Value : (outlookBusyStatusProperty.Value is Text tInt ? (int.TryParse(tInt.Value, out int intInt) ? intInt : 0) : 0);
                    switch (value)
                    {
                        case 1: // BusyTentative
                            scheduleObject.Transparency = ScheduleTransparency.Tentative;
                            break;
                        case 3: // BusyOutOfOffice
                            scheduleObject.Transparency = ScheduleTransparency.OutOfOffice;
                            break;
                        case 4: // WorkingElsewhere
                            scheduleObject.Transparency = ScheduleTransparency.WorkingElsewhere;
                            break;
                        case 2: // Busy
                        default:
                            scheduleObject.Transparency = ScheduleTransparency.Opaque;
                            break;
                    }
                    break;
                }
                scheduleObject.Transparency = ScheduleTransparency.Opaque; // Full day events in Outlook
                break;
            case "TRANSPARENT":
                scheduleObject.Transparency = ScheduleTransparency.Transparent;
                break;
            case null:
                scheduleObject.Transparency = ScheduleTransparency.Opaque;
                break;
            default:
                throw new FormatException("The TRANSP property has incorrect value " + updatingComponent.Transparency?.Text?.ToUpperInvariant());
        }

        // An explicit online meeting property wins, then the second meeting URL property. The
        // description is scanned only when neither exists and no link is set yet, so a guessed
        // link never replaces an existing one.
        if (updatingComponent.OnlineMeeting != null)
        {
            scheduleObject.OnlineMeetingUri = updatingComponent.OnlineMeeting;
        }
        else if (updatingComponent.IceWarpOnlineMeetingUrl != null)
        {
            scheduleObject.OnlineMeetingUri = updatingComponent.IceWarpOnlineMeetingUrl.Address;
        }
        else if (scheduleObject.OnlineMeetingUri == null)
        {
            Uri? newUri = ExtractOnlineMeetingUriFromDescription(updatingComponent);
            if (newUri != null)
            {
                scheduleObject.OnlineMeetingUri = newUri;
            }
        }
    }

    /// <summary>
    /// Derives the task end, in order of preference: DUE; DURATION added to the start already
    /// loaded; a DTEND property when TaskDueCompatDtEnd is set; otherwise no due date. A recurring
    /// task without end information gets a zero-length span from a date-time start. A DATE start,
    /// or a non-recurring task, gets DateTime.MinValue, meaning no due date.
    /// </summary>
    private static void UpdateTaskFromComponent(ITask scheduleObject, Todo updatingComponent, ScheduleConvertOptions options)
    {
        DateTime endTime;
        Due? due = updatingComponent.Due;
        if (due != null)
        {
            scheduleObject.EndTimeZone = GetTimeZone(due);
            endTime = due.DateTime;
        }
        else if (updatingComponent.Duration is Duration duration)
        {
            scheduleObject.EndTimeZone = scheduleObject.StartTimeZone;
            endTime = GetLoadedStart(scheduleObject) + duration.DurationValue;
        }
        else
        {
            if ((options & ScheduleConvertOptions.TaskDueCompatDtEnd) > 0 && updatingComponent.Properties.Find<VObject.CalendarProperties.DtEnd>() is VObject.CalendarProperties.DtEnd dtEndProp)
            {
                scheduleObject.EndTimeZone = GetTimeZone(dtEndProp);
                endTime = dtEndProp.DateTime;
            }
            else
            {
                scheduleObject.EndTimeZone = scheduleObject.StartTimeZone;
                bool repeatable = updatingComponent.RecurrenceRule != null;
                if (repeatable)
                {
                    if (updatingComponent.Start is DtStart start)
                    {
                        endTime = !start.IsDate ? GetLoadedStart(scheduleObject) : DateTime.MinValue;
                    }
                    else
                    {
                        endTime = GetLoadedStart(scheduleObject);
                    }
                }
                else
                {
                    endTime = DateTime.MinValue;
                }
            }
        }
        endTime = endTime.SpecifyKind(DateTimeKind.Unspecified);

        if (scheduleObject.Type == RecurringItemType.Recurring)
        {
            // As for events, the end is converted into the start zone before the span is taken.
            scheduleObject.Recurrence.RecurrenceDuration = TimeZoneConvert.ConvertTimeToTimeZone(scheduleObject.EndTimeZone, endTime, scheduleObject.StartTimeZone) - scheduleObject.Recurrence.RecurrenceStart;
        }
        else if (options.HasFlag(ScheduleConvertOptions.TaskDueWithTime) && due != null && !due.IsDate && endTime != DateTime.MinValue && endTime.TimeOfDay >= new TimeSpan(23, 59, 59))
        {
            // Hack for Outlook - Outlook sends full time tasks with the hour 23:59:00, however calendar components are rounded to full minutes.
            // For this reason we will round it to the exact end of the day
            scheduleObject.End = endTime.Date.AddDays(1);
            // Both ends become floating, so the rounded day boundaries do not shift with a zone.
            // For example, a DUE at 23:59:59 gives an end at midnight of the next day, and an
            // 08:00 start on that day becomes midnight of that same day.
            scheduleObject.EndTimeZone = TimeZoneConvert.Floating;

            if (updatingComponent.Start != null)
            {
                scheduleObject.Start = updatingComponent.Start.DateTime.Date;
                scheduleObject.StartTimeZone = TimeZoneConvert.Floating;
            }
        }
        else // non-recurring
        {
            scheduleObject.End = endTime;
        }

        // A missing COMPLETED, read as DateTime.MinValue, is stored as DateTime.MaxValue.
        // UpdateComponentFromTask writes no COMPLETED for DateTime.MaxValue, so the pair
        // round-trips.
        scheduleObject.Completed = (DateTime)updatingComponent.Completed == DateTime.MinValue ? DateTime.MaxValue : updatingComponent.Completed;
        // PERCENT-COMPLETE is clamped to 0..100; for example, 150 gives 100 and -5 gives 0.
        scheduleObject.PercentComplete = Math.Min(100, Math.Max(0, updatingComponent.PercentComplete));
    }

    /// <summary>
    /// Returns whichever field the start was loaded into: the recurrence start for recurring
    /// objects, Start otherwise.
    /// </summary>
    private static DateTime GetLoadedStart(IScheduleObject scheduleObject)
    {
        return scheduleObject.Type == RecurringItemType.Recurring ?
            scheduleObject.Recurrence.RecurrenceStart :
            scheduleObject.Start;
    }

    /// <summary>
    /// Keeps the object's type and the component's RRULE consistent, then copies the rule. When a
    /// recurring object loses its RRULE, the recurrence start and duration become Start and End.
    /// When a single object gains one, Start and the Start-to-End span move into the recurrence.
    /// The rule parts, exception dates and overridden occurrence ids are then copied from the
    /// component and the calendar.
    /// </summary>
    public static void UpdateRecurrence(IScheduleObject scheduleObject, RenriVel.VObject.Calendar calendar, ScheduleComponent updatingComponent)
    {
        var type = scheduleObject.Type;
        if (type == RecurringItemType.Recurring && (object)updatingComponent.RecurrenceRule == null)
        {
            scheduleObject.Recurrence.Frequency = RecurrenceFrequency.NoRecurrence;
            scheduleObject.Start = scheduleObject.Recurrence.RecurrenceStart;
            // The end is rebuilt as start plus duration in the start zone, then expressed in the
            // end zone.
            scheduleObject.End = TimeZoneConvert.ConvertTimeToTimeZone(scheduleObject.StartTimeZone,
                scheduleObject.Recurrence.RecurrenceStart + scheduleObject.Recurrence.RecurrenceDuration,
                scheduleObject.EndTimeZone).SpecifyKind(DateTimeKind.Unspecified);
        }
        else if (type == RecurringItemType.Single && (object)updatingComponent.RecurrenceRule != null)
        {
            scheduleObject.Recurrence.RecurrenceStart = scheduleObject.Start.SpecifyKind(DateTimeKind.Unspecified);
            // A DateTime.MinValue end means there is none, and RecurrenceDuration is left
            // unchanged.
            if (scheduleObject.End != DateTime.MinValue)
            {
                scheduleObject.Recurrence.RecurrenceDuration = TimeZoneConvert.ConvertTimeToTimeZone(scheduleObject.EndTimeZone, scheduleObject.End, scheduleObject.StartTimeZone) - scheduleObject.Recurrence.RecurrenceStart;
            }
        }
        if ((object)updatingComponent.RecurrenceRule != null)
        {
            // A recurrence needs an anchor, so an RRULE without DTSTART throws FormatException.
            if ((object)updatingComponent.Start == null)
            {
                throw new FormatException(RenriVel.Schedule.Resources.ScheduleConvert.RecurringComponentMustHave);
            }

            // The composer reads the RRULE value in the context of this object, and each rule part
            // is copied across.
            RecurrenceRuleComposer composer = new RecurrenceRuleComposer(scheduleObject, updatingComponent.RecurrenceRule.Rule);
            scheduleObject.Recurrence.Frequency = composer.Frequency;
            scheduleObject.Recurrence.Until = composer.Until;
            scheduleObject.Recurrence.Count = composer.Count;
            scheduleObject.Recurrence.Interval = composer.Interval;
            scheduleObject.Recurrence.BySecond = composer.BySecond;
            scheduleObject.Recurrence.ByMinute = composer.ByMinute;
            scheduleObject.Recurrence.ByHour = composer.ByHour;
            scheduleObject.Recurrence.ByDay = composer.ByDay;
            scheduleObject.Recurrence.ByMonthDay = composer.ByMonthDay;
            scheduleObject.Recurrence.ByYearDay = composer.ByYearDay;
            scheduleObject.Recurrence.ByWeekNo = composer.ByWeekNo;
            scheduleObject.Recurrence.ByMonth = composer.ByMonth;
            scheduleObject.Recurrence.BySetpos = composer.BySetpos;
            scheduleObject.Recurrence.WeekStart = composer.WeekStart;

            List<DateTime> exdates = new List<DateTime>();
            foreach (ExDate exdate in updatingComponent.Properties.FindAll<ExDate>())
            {
                var exdateTZ = GetTimeZone(exdate.TimeZone, exdate);
                foreach (DateTime datetime in exdate.DateTimes)
                {
                    // UTC EXDATE values are converted from UTC. Others are converted from the
                    // EXDATE's own time zone, or as floating when it has none. All end up in the
                    // start zone, like RecurrenceStart.
                    var timeZone = (datetime.Kind == DateTimeKind.Utc ? TimeZoneInfo.Utc : (exdateTZ ?? TimeZoneConvert.Floating));
                    exdates.Add(TimeZoneConvert.ConvertTimeToTimeZone(timeZone, datetime, scheduleObject.StartTimeZone));
                }
            }
            // Duplicates across several EXDATE lines are removed, and the result is sorted
            // ascending.
            scheduleObject.Recurrence.ExceptionRecurrenceIds = exdates.Distinct().OrderBy(i => i).ToArray();
            // Occurrences overridden by other components sharing this UID in the calendar are
            // collected the same way, in the start zone, de-duplicated and sorted.
            scheduleObject.Recurrence.OverriddenRecurrenceIds = ScheduleUtils.GetCalendarRecurrenceIds(calendar, updatingComponent.Uid, scheduleObject.StartTimeZone).Distinct().OrderBy(i => i).ToArray();
        }
        else
        {
            scheduleObject.Recurrence.Frequency = RecurrenceFrequency.NoRecurrence;
        }
    }

    /// <summary>
    /// Creates a calendar with one component and the time zones. Removes a METHOD property when removeMethod is set.
    /// </summary>
    public static RenriVel.VObject.Calendar CreateScheduleObjectCalendar(RenriVel.VObject.Calendar calendar, ScheduleComponent updatingComponent, bool removeMethod)
    {
        // Only the time zone components and the given component are carried over, each through
        // Clone and in their original order; all other components are left out.
        RenriVel.VObject.Calendar updatingCalendar = new RenriVel.VObject.Calendar();
        foreach (Property property in calendar.Properties)
        {
            if (property is RenriVel.VObject.CalendarProperties.Method && removeMethod)
            {
                continue;
            }

            updatingCalendar.Properties.Add(property.Clone());
        }
        foreach (Component cmpt in calendar.Components)
        {
            if (cmpt is RenriVel.VObject.CalendarComponents.TimeZone || cmpt == updatingComponent)
            {
                updatingCalendar.Components.Add(cmpt.Clone());
            }
        }
        return updatingCalendar;
    }

    public static TimeZoneInfo? GetTimeZone(RenriVel.VObject.CalendarComponents.TimeZone? timeZone, Property dtProperty)
    {
        // A TZID that TimeZoneConvert recognises wins over the embedded VTIMEZONE. Otherwise the
        // VTIMEZONE is converted. A TZID with no VTIMEZONE behind it throws FormatException, and a
        // value with neither yields null.
        var timeZoneId = dtProperty.Parameters.Find<TzId>();
        if (timeZoneId != null && TimeZoneConvert.TryGetTimeZoneInfo(timeZoneId, out TimeZoneInfo result))
        {
            return result;
        }

        if (timeZoneId != null || timeZone != null)
        {
            if (timeZone != null)
            {
                return TimeZoneConvert.FromiCalendar(timeZone);
            }
            throw new FormatException(string.Format(RenriVel.Schedule.Resources.ScheduleConvert.TheCalendarDoesntContainATimezone, timeZoneId));
        }
        return null;
    }

    /// <summary>
    /// Resolves the zone of a date-time value. A UTC kind gives UTC, a TZID or VTIMEZONE follows
    /// the overload above, and a value with neither is floating.
    /// </summary>
    public static TimeZoneInfo? GetTimeZone(DateTimeProperty dtProperty)
    {
        if (dtProperty.DateTime.Kind == DateTimeKind.Utc)
        {
            return TimeZoneInfo.Utc;
        }
        var tzInfo = GetTimeZone(dtProperty.TimeZone, dtProperty);
        return tzInfo ?? TimeZoneConvert.Floating;
    }

    public static bool UpdateComponentFromScheduleObject(ref ScheduleComponent? component, ref RenriVel.VObject.Calendar? calendar, IScheduleObject updatingObject)
    {
        // Same as the overload below with ScheduleConvertOptions.None.
        return UpdateComponentFromScheduleObject(ref component, ref calendar, updatingObject, ScheduleConvertOptions.None);
    }

    public static bool UpdateComponentFromScheduleObject(ref ScheduleComponent? component, ref RenriVel.VObject.Calendar? calendar, IScheduleObject updatingObject, ScheduleConvertOptions options)
    {
        bool fullyUpdateRequired = false;
        if (component == null)
        {
            if (calendar == null)
            {
                calendar = new RenriVel.VObject.Calendar();
            }

            if (updatingObject is IEvent)
            {
                component = new VObject.CalendarComponents.Event();
            }
            else if (updatingObject is ITask)
            {
                component = new Todo();
            }
            calendar.Components.Add(component);
            fullyUpdateRequired = true;
        }
        // VERSION and PRODID are overwritten on every call, including calendars that were parsed
        // from elsewhere.
        calendar.Version = RenriVel.VObject.CalendarProperties.Version.TwoPointZero;
        calendar.ProductId = RenriVel.VObject.CalendarProperties.ProdId.RenriVelVObject;

        // RECURRENCE-ID is written only for occurrence objects. Its DATE form follows the parent's
        // all-day start, so it matches the parent's DTSTART value type.
        if (updatingObject.RecurrenceId != DateTime.MinValue)
        {
            RecurrenceId recurId = new RecurrenceId(updatingObject.RecurrenceId);
            // The original RECURRENCE-ID is passed in, so an unchanged zone keeps its existing
            // VTIMEZONE or TZID.
            SetPropertyTimeZone(calendar, component.RecurrenceId, recurId, updatingObject.RecurrenceIdTimeZone, options, updatingObject.Start);
            if (updatingObject.ParentItem is IScheduleObject parentScheduleObj)
            {
                recurId.IsDate = StartValueAsDate(parentScheduleObj, options);
            }
            component.RecurrenceId = recurId;
        }

        component.Uid = new Uid(updatingObject.ComponentUid);
        // A zero sequence is written as no SEQUENCE property.
        component.Sequence = updatingObject.ComponentSequence == 0 ? null : new Sequence(updatingObject.ComponentSequence);

        if (updatingObject is IEvent)
        {
            fullyUpdateRequired |= UpdateComponentFromEvent((VObject.CalendarComponents.Event)component, calendar, (IEvent)updatingObject, options);
        }
        else if (updatingObject is ITask)
        {
            fullyUpdateRequired |= UpdateComponentFromTask((Todo)component, calendar, (ITask)updatingObject, options);
        }

        component.LastModified = new LastModified(updatingObject.LastModified.ToUniversalTime());
        component.Stamp = new DtStamp(updatingObject.ComponentDtStamp);
        // CREATED is written as UTC, and omitted when Created is DateTime.MinValue.
        component.Created = updatingObject.Created != DateTime.MinValue ? new Created(updatingObject.Created.SpecifyKind(DateTimeKind.Utc)) : null;

        component.Summary = new Summary(updatingObject.Summary);
        // The stored description is HTML, and it is also converted to plain text for DESCRIPTION.
        // If escaping that plain text reproduces the stored HTML exactly, the HTML holds nothing
        // beyond escaping, and no alternate HTML description is written. Otherwise both forms are
        // written.
        if (!string.IsNullOrEmpty(updatingObject.Description))
        {
            string plainDescription = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(updatingObject.Description, false);
            if (HtmlConversion.HtmlConversion.HtmlEscape(plainDescription) == updatingObject.Description)
            {
                component.Description = new Description(plainDescription);
                component.HtmlDescription = null;
            }
            else
            {
                component.Description = new Description(plainDescription);
                component.HtmlDescription = new AlternateDescription(updatingObject.Description);
            }
        }
        else
        {
            component.Description = null;
            component.HtmlDescription = null;
        }


        // A null comment leaves COMMENT untouched. An empty or whitespace comment removes all
        // comments. Otherwise a single COMMENT replaces them.
        if(updatingObject.Comment != null)
        {
            component.Comments = string.IsNullOrWhiteSpace(updatingObject.Comment) ? Array.Empty<Comment>() : new[] { new Comment(updatingObject.Comment) };
        }

        RenriVel.VObject.CalendarProperties.Location? location = component.Location;
        // A location change triggers a full update. The comparison is on the text, with a missing
        // LOCATION treated as an empty string.
        if ((location != null ? (string)location : string.Empty) != updatingObject.Location)
        {
            fullyUpdateRequired = true;
        }
        component.Location = string.IsNullOrEmpty(updatingObject.Location) ? null : new RenriVel.VObject.CalendarProperties.Location(updatingObject.Location);
        fullyUpdateRequired |= UpdateAttendeesFromScheduleObject(component, updatingObject);

        // An existing ORGANIZER property is updated in place, so its other parameters survive. A
        // null address removes it.
        if (updatingObject.OrganizerAddress != null)
        {
            Organizer? organizer = component.Organizer;
            if (organizer == null)
            {
                component.Organizer = organizer = new Organizer(updatingObject.OrganizerAddress);
            }
            else
            {
                organizer.Address = updatingObject.OrganizerAddress;
            }

            organizer.CommonName = updatingObject.OrganizerDisplayName;
            organizer.SentBy = updatingObject.OrganizerSentBy;
            // With IceWarpInvitationForward, the forward marker is added once, and only when
            // attendees exist; nothing here removes it again.
            if (options.HasFlag(ScheduleConvertOptions.IceWarpInvitationForward) && component.Properties.Find<RenriVel.VObject.CalendarProperties.XIceWarpAttendeeAutomaticForward>() == null && updatingObject.Attendees.Count > 0)
            {
                component.Properties.Add(new RenriVel.VObject.CalendarProperties.XIceWarpAttendeeAutomaticForward(1));
            }
        }
        else
        {
            component.Organizer = null;
        }

        component.Class = ScheduleClassToClass(updatingObject.Class);
        // Waiting tasks get NEEDS-ACTION with X-EM-STATUS=WAITING, or no STATUS at all when
        // MissingTaskStatusAsWaiting is set, mirroring how the import reads them. Events go
        // through ScheduleStatusToStatus.
        component.Status = updatingObject.Status == ScheduleStatus.WaitingOnOthers && component is VObject.CalendarComponents.Todo
            ? CreateWaitingStatus(options)
            : ScheduleStatusToStatus(updatingObject.Status, component is VObject.CalendarComponents.Todo);

        // Writes CATEGORIES, and derives X-OUTLOOK-APPOINTMENT-COLOR from the first category that
        // has a label. With no labelled category, the Replace with null removes the colour
        // property. For example, Work and Business give "2".
        Property? categoriesProperty = null;
        if (updatingObject.CategoryNames.Count == 0)
        {
            component.Properties.Replace("CATEGORIES", (Property?)null);
        }
        else
        {
            string[] categories = updatingObject.CategoryNames.ToArray();
            component.Properties.Replace("CATEGORIES", categories.Length == 0 ? null : new VObject.CalendarProperties.Categories(categories));
            foreach (string category in categories)
            {
                if (categoryToLabel.ContainsKey(category))
                {
                    categoriesProperty = new RenriVel.VObject.Properties.XProperty("X-OUTLOOK-APPOINTMENT-COLOR", new Text(categoryToLabel[category]));
                    break;
                }
            }
        }

        component.Properties.Replace("X-OUTLOOK-APPOINTMENT-COLOR", categoriesProperty);
        // Only the reminders that Active() returns are exported; see UpdateAlarmsFromReminders.
        UpdateAlarmsFromReminders(component, updatingObject, GetExportReminders(updatingObject).ToArray(), options);

        if (updatingObject.Type == RecurringItemType.Recurring)
        {
            // A changed or newly added RRULE forces a full update.
            RenriVel.VObject.CalendarProperties.RRule? recurrenceRule = ConvertRecurrence(updatingObject.Recurrence);
            if (component.RecurrenceRule == null || !component.RecurrenceRule.Rule.Equals(recurrenceRule.Rule))
            {
                fullyUpdateRequired = true;
            }

            component.RecurrenceRule = recurrenceRule;
            // EXDATEs reuse the VTIMEZONE that the event or task writer above has already attached
            // to DTSTART, so that writer must run first. UTC and floating starts use no zone.
            VObject.CalendarComponents.TimeZone? timeZone = null;
            if (updatingObject.StartTimeZone != TimeZoneInfo.Utc && updatingObject.StartTimeZone != TimeZoneConvert.Floating)
            {
                timeZone = ((DateTimeProperty)component.Start)?.TimeZone;
            }

            component.Properties.RemoveAll("EXDATE");
            foreach (DateTime exdate in updatingObject.Recurrence.ExceptionRecurrenceIds)
            {
                ExDate exdateProp = new ExDate(timeZone);
                // All-day items write DATE values. UTC items write UTC date-times, and others
                // write date-times in the DTSTART zone.
                if (ScheduleUtils.IsAllDay(updatingObject))
                {
                    exdateProp.Value = new Date(exdate);
                }
                else
                {
                    exdateProp.Value = new VObject.Values.DateTime(updatingObject.StartTimeZone == TimeZoneInfo.Utc ? exdate.SpecifyKind(DateTimeKind.Utc) : exdate.SpecifyKind(DateTimeKind.Unspecified));
                }

                component.Properties.Add(exdateProp);
            }
        }
        else
        {
            // Dropping an RRULE also forces a full update, and every EXDATE goes with it.
            if (component.RecurrenceRule != null)
            {
                fullyUpdateRequired = true;
            }

            component.RecurrenceRule = null;
            component.Properties.RemoveAll("EXDATE");
        }

        UpdateAttachmentsFromScheduleObject(component, updatingObject);
        // The meeting flags are written only when the link's scheme, host and path equal those of
        // ScheduleUtils.IceWarpBookIndicationUri; anything after the path is ignored in this
        // check. The options are then read from the link. Each optional flag is removed when not
        // requested, and the password also needs a requested value.
        if (updatingObject.OnlineMeetingUri != null && updatingObject.OnlineMeetingUri.GetLeftPart(UriPartial.Path) == ScheduleUtils.IceWarpBookIndicationUri.GetLeftPart(UriPartial.Path))
        {
            OnlineMeetingOptions onlineMeetingOptions = ScheduleUtils.GetOnlineMeetingOptionsFromUri(updatingObject.OnlineMeetingUri);
            OnlineMeetingProperties onlineMeetingProperties = onlineMeetingOptions.OnlineMeetingProperties;

            component.Properties.Replace("X-ICEWARP-MEETING", new XIceWarpMeeting("1"));
            component.Properties.Replace("X-ICEWARP-AUTO-MEETING-RECORDING", onlineMeetingProperties.HasFlag(OnlineMeetingProperties.Recording) ? new XIceWarpMeetingAutoMeetingRecording("1") : null);
            component.Properties.Replace("X-ICEWARP-AUTO-MEETING-LOBBY", onlineMeetingProperties.HasFlag(OnlineMeetingProperties.Lobby) ? new XIceWarpMeetingAutoMeetingLobby("1") : null);
            component.Properties.Replace("X-ICEWARP-MEETING-PASSWORD", onlineMeetingProperties.HasFlag(OnlineMeetingProperties.SetPassword) && onlineMeetingOptions.RequestedPassword != null ? new XIceWarpMeetingAutoMeetingPassword(onlineMeetingOptions.RequestedPassword) : null);
        }

        // Links using the "zaltavik" scheme are never written as the online-meeting property.
        component.OnlineMeeting = updatingObject.OnlineMeetingUri != null && updatingObject.OnlineMeetingUri.Scheme != "zaltavik"
                ? new XRenriVelOnlineMeeting(updatingObject.OnlineMeetingUri)
                : null;

        return fullyUpdateRequired;
    }

    private static IEnumerable<ScheduleReminder> GetExportReminders(IScheduleObject updatingObject)
    {
        // Export works on the reminders that Active() returns, not on the whole list.
        return updatingObject.ScheduleReminders.Active();
    }

    /// <summary>
    /// Rewrites VALARMs from reminders, reusing existing alarms so their UIDs and other properties
    /// persist. Location-based alarms and ACTION:NONE alarms are left alone. The previous snooze
    /// alarm is held back from reuse and passed to the snooze step, which updates or removes it.
    /// Alarms that no reminder claims are deleted.
    /// </summary>
    private static void UpdateAlarmsFromReminders(ScheduleComponent component, IScheduleObject updatingObject, IReadOnlyList<ScheduleReminder> reminders, ScheduleConvertOptions options)
    {
        ScheduleReminder? primaryDisplayReminder = reminders.GetPrimaryDisplayReminder();
        // With no reminders, every removable alarm and both X-MOZ compatibility properties are
        // deleted.
        if (reminders.Count == 0)
        {
            RemoveAlarms(component);
            component.Properties.RemoveAll("X-MOZ-LASTACK");
            component.Properties.RemoveAll("X-MOZ-SNOOZE-TIME");
            return;
        }

        List<Alarm> reusableAlarms = GetUpdatableAlarms(component);
        Alarm? previousSnoozeAlarm = FindSnoozeAlarm(reusableAlarms, GetPrimaryDisplayAlarm(reusableAlarms));
        if (previousSnoozeAlarm != null)
        {
            reusableAlarms.Remove(previousSnoozeAlarm);
        }

        Alarm? primaryAlarm = null;
        // The primary display reminder goes first, so it claims the best-matching existing alarm
        // before any other reminder can.
        foreach (ScheduleReminder reminder in OrderRemindersForExport(reminders, primaryDisplayReminder))
        {
            Alarm? updatedAlarm = UpdateReminderAlarm(component, updatingObject, reminder, reusableAlarms, options);
            if (updatedAlarm != null)
            {
                reusableAlarms.Remove(updatedAlarm);
                if (reminder == primaryDisplayReminder)
                {
                    primaryAlarm = updatedAlarm;
                }
            }
        }

        foreach (Alarm unusedAlarm in reusableAlarms)
        {
            component.Components.Remove(unusedAlarm);
        }

        UpdatePrimaryDisplayReminderCompatibility(component, updatingObject, primaryDisplayReminder, primaryAlarm, previousSnoozeAlarm, options);
    }

    private static IEnumerable<ScheduleReminder> OrderRemindersForExport(IReadOnlyList<ScheduleReminder> reminders, ScheduleReminder? primaryDisplayReminder)
    {
        if (primaryDisplayReminder == null)
        {
            return reminders;
        }

        return new[] { primaryDisplayReminder }.Concat(reminders.Where(reminder => reminder != primaryDisplayReminder));
    }

    /// <summary>
    /// Alarms carrying X-APPLE-STRUCTURED-LOCATION are excluded, so they are neither reused nor
    /// deleted.
    /// </summary>
    private static List<Alarm> GetUpdatableAlarms(ScheduleComponent component)
    {
        return GetActiveAlarms(component)
            .Where(alarm => alarm.Properties.Find<XAppleStructuredLocation>() == null)
            .ToList();
    }

    /// <summary>
    /// Returns null when the reminder cannot be expressed under the options. No alarm is then
    /// created or claimed, and an old alarm that matched it is deleted as unused.
    /// </summary>
    private static Alarm? UpdateReminderAlarm(ScheduleComponent component, IScheduleObject updatingObject, ScheduleReminder reminder, IEnumerable<Alarm> reusableAlarms, ScheduleConvertOptions options)
    {
        Trigger? trigger = CreateReminderTrigger(updatingObject, reminder, options);
        if (trigger == null)
        {
            return null;
        }

        Alarm? alarm = FindReusableAlarm(reminder, trigger, reusableAlarms);
        if (alarm == null)
        {
            alarm = new Alarm();
            component.Components.Add(alarm);
        }

        alarm.Action = new Action(reminder.Action ?? reminder.Type);
        // A reminder without a description keeps the alarm's existing one; a new alarm gets
        // "Alarm" as its DESCRIPTION.
        if (reminder.Description != null || alarm.Description == null)
        {
            alarm.Description = new Description(reminder.Description ?? "Alarm");
        }

        alarm.Trigger = trigger;
        DateTime? acknowledged = GetAcknowledgedValue(reminder, options);
        if (acknowledged.HasValue)
        {
            SetAlarmAcknowledged(alarm, reminder, acknowledged.Value);
        }

        // Runs last, so newly created alarms also get an identity.
        EnsureAlarmUid(alarm);
        return alarm;
    }

    /// <summary>
    /// A -1 tick advance marks an absolute reminder, which becomes a date-time trigger unless
    /// AvoidAbsoluteAlarms is set or there is no valid next time. With AvoidRelativeTaskAlarms,
    /// tasks also get absolute triggers at their next reminder, with Local kind for floating tasks.
    /// Otherwise the trigger is relative to the start; an advance of 15 minutes gives -PT15M.
    /// </summary>
    private static Trigger? CreateReminderTrigger(IScheduleObject updatingObject, ScheduleReminder reminder, ScheduleConvertOptions options)
    {
        if (reminder.ReminderAdvance.Ticks == -1)
        {
            if ((options & ScheduleConvertOptions.AvoidAbsoluteAlarms) != 0 || !reminder.HasValidNextReminder())
            {
                return null;
            }

            return new Trigger(reminder.NextReminder);
        }

        if (updatingObject is ITask && (options & ScheduleConvertOptions.AvoidRelativeTaskAlarms) != 0)
        {
            if (!reminder.HasValidNextReminder())
            {
                return null;
            }

            return new Trigger(
                updatingObject.StartTimeZone == TimeZoneConvert.Floating
                ? DateTime.SpecifyKind(reminder.NextReminder, DateTimeKind.Local)
                : reminder.NextReminder);
        }

        return new Trigger(reminder.ReminderAdvance.Negate()) { RelatedTo = (Related)"START" };
    }

    /// <summary>
    /// First prefers an alarm with the same action and an identical trigger, then any alarm with
    /// the same action and the same kind of trigger. For example, a 10-minute reminder reuses an
    /// existing -PT10M alarm, or else a -PT30M one, which then receives the new trigger.
    /// </summary>
    private static Alarm? FindReusableAlarm(ScheduleReminder reminder, Trigger trigger, IEnumerable<Alarm> reusableAlarms)
    {
        var candidates = reusableAlarms.Where(alarm => HasSameAction(alarm, reminder)).ToArray();
        return candidates.FirstOrDefault(alarm => HasSameTrigger(alarm, trigger))
            ?? candidates.FirstOrDefault(alarm => alarm.Trigger?.IsDuration == trigger.IsDuration);
    }

    private static bool HasSameAction(Alarm alarm, ScheduleReminder reminder)
    {
        // An alarm without ACTION is treated as a display alarm.
        string action = alarm.Action;
        if (string.IsNullOrEmpty(action))
        {
            return reminder.IsDisplay;
        }

        return string.Equals(action, reminder.Action ?? reminder.Type, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Triggers are the same only when they are of the same kind and have an equal duration, or an
    /// equal date-time for absolute triggers.
    /// </summary>
    private static bool HasSameTrigger(Alarm alarm, Trigger trigger)
    {
        if (alarm.Trigger is not Trigger existing || existing.IsDuration != trigger.IsDuration)
        {
            return false;
        }

        return trigger.IsDuration
            ? existing.Duration == trigger.Duration
            : existing.DateTime == trigger.DateTime;
    }

    /// <summary>
    /// X-MOZ-LASTACK stays on the component only with LastAckInMainComponent and a written primary
    /// alarm; otherwise it is removed.
    /// </summary>
    private static void UpdatePrimaryDisplayReminderCompatibility(ScheduleComponent component, IScheduleObject updatingObject, ScheduleReminder? primaryDisplayReminder, Alarm? primaryAlarm, Alarm? snoozeAlarm, ScheduleConvertOptions options)
    {
        if (primaryDisplayReminder != null && primaryAlarm != null && (options & ScheduleConvertOptions.LastAckInMainComponent) != 0)
        {
            var acknowledged = GetAcknowledgedValue(primaryDisplayReminder, options);
            component.Properties.Replace("X-MOZ-LASTACK", acknowledged.HasValue ? new XMozLastAck(acknowledged.Value) : null);
        }
        else
        {
            component.Properties.RemoveAll("X-MOZ-LASTACK");
        }

        UpdatePrimaryDisplaySnoozeAlarm(component, updatingObject, primaryDisplayReminder, primaryAlarm, snoozeAlarm, options);
    }

    /// <summary>
    /// Writes the snooze as X-MOZ-SNOOZE-TIME plus a separate absolute display alarm. This happens
    /// only when the object is snoozed and its exported primary reminder is relative; in every
    /// other case both are removed. With AvoidAbsoluteAlarms, only the property is written.
    /// </summary>
    private static void UpdatePrimaryDisplaySnoozeAlarm(ScheduleComponent component, IScheduleObject updatingObject, ScheduleReminder? primaryDisplayReminder, Alarm? primaryAlarm, Alarm? snoozeAlarm, ScheduleConvertOptions options)
    {
        if (primaryDisplayReminder == null
            || primaryAlarm == null
            || primaryDisplayReminder.ReminderAdvance.Ticks == -1
            || (updatingObject is ITask && (options & ScheduleConvertOptions.AvoidRelativeTaskAlarms) != 0)
            || !updatingObject.IsSnoozed())
        {
            component.Properties.RemoveAll("X-MOZ-SNOOZE-TIME");
            if (snoozeAlarm != null)
            {
                component.Components.Remove(snoozeAlarm);
            }
            return;
        }

        component.Properties.Replace("X-MOZ-SNOOZE-TIME", new XMozSnoozeTime(primaryDisplayReminder.NextReminder));
        if ((options & ScheduleConvertOptions.AvoidAbsoluteAlarms) != 0)
        {
            if (snoozeAlarm != null)
            {
                component.Components.Remove(snoozeAlarm);
            }
            return;
        }

        if (snoozeAlarm == null)
        {
            snoozeAlarm = new Alarm()
            {
                Action = Action.Display,
                Description = new Description("Alarm"),
            };
            // Inserted right after the primary alarm. On import, FindSnoozeAlarm looks for a
            // display alarm with an absolute trigger next to a relative primary, which is the
            // shape created here.
            component.Components.Insert(component.Components.IndexOf(primaryAlarm) + 1, snoozeAlarm);
        }

        snoozeAlarm.Trigger = new Trigger(primaryDisplayReminder.NextReminder);
        var acknowledged = GetAcknowledgedValue(primaryDisplayReminder, options);
        if (acknowledged.HasValue)
        {
            SetAlarmAcknowledged(snoozeAlarm, primaryDisplayReminder, acknowledged.Value);
        }
        else
        {
            // Without an acknowledgement, stale acknowledgement data is cleared from a reused
            // snooze alarm.
            snoozeAlarm.Properties.Replace("X-MOZ-LASTACK", (Property?)null);
            snoozeAlarm.Acknowledged = null;
        }
    }

    /// <summary>
    /// Without a stored acknowledgement, one minute before the next reminder is used; for example,
    /// a next reminder at 10:00 gives 09:59. DateTime.MinValue and DateTime.MaxValue return null.
    /// With AvoidAcknowledgedFutureValue, a future value is clamped to now.
    /// </summary>
    private static DateTime? GetAcknowledgedValue(ScheduleReminder reminder, ScheduleConvertOptions options)
    {
        DateTime acknowledged = reminder.Acknowledged == default
            ? (reminder.HasValidNextReminder() ? reminder.NextReminder.AddMinutes(-1) : default)
            : reminder.Acknowledged;
        if (acknowledged == DateTime.MinValue || acknowledged == DateTime.MaxValue)
        {
            return null;
        }

        if (acknowledged > DateTime.UtcNow && (options & ScheduleConvertOptions.AvoidAcknowledgedFutureValue) != 0)
        {
            acknowledged = DateTime.UtcNow;
        }

        return acknowledged;
    }

    /// <summary>
    /// Only display reminders carry X-MOZ-LASTACK, and it is removed from others; ACKNOWLEDGED is
    /// set for every kind.
    /// </summary>
    private static void SetAlarmAcknowledged(Alarm alarm, ScheduleReminder reminder, DateTime acknowledged)
    {
        if (reminder.IsDisplay)
        {
            alarm.Properties.Replace("X-MOZ-LASTACK", new XMozLastAck(acknowledged));
        }
        else
        {
            alarm.Properties.Replace("X-MOZ-LASTACK", (Property?)null);
        }

        alarm.Acknowledged = new Acknowledged(acknowledged);
    }

    /// <summary>
    /// Gives each exported alarm an identity once. An existing X-WR-ALARMUID or UID is kept, so
    /// reused alarms keep theirs.
    /// </summary>
    private static void EnsureAlarmUid(Alarm alarm)
    {
        if (!alarm.Properties.Exists(p => p.Name == "X-WR-ALARMUID" || p.Name == "UID"))
        {
            alarm.Properties.Add(new VObject.Properties.XProperty("X-WR-ALARMUID", new Text(Guid.NewGuid().ToString())));
        }
    }

    /// <summary>
    /// Removes the same set that GetUpdatableAlarms would reuse: VALARMs that are neither NONE nor
    /// location-based. The cast follows the name check.
    /// </summary>
    private static void RemoveAlarms(ScheduleComponent component)
    {
        component.Components.RemoveAll(subcmpt => subcmpt.Name == "VALARM" &&
                                                  !string.Equals(((Alarm)subcmpt).Action, "NONE",
                                                                 StringComparison.InvariantCultureIgnoreCase) &&
                                                  subcmpt.Properties.Find<XAppleStructuredLocation>() == null);
        component.Properties.RemoveAll("X-MOZ-LASTACK");
    }

    /// <summary>
    /// Returns null for NoRecurrence or any frequency not listed. UNTIL is omitted when it is
    /// DateTime.MinValue, and COUNT when it is below 1. The other parts pass through unchanged,
    /// except ByDay, which is converted item by item.
    /// </summary>
    public static RenriVel.VObject.CalendarProperties.RRule? ConvertRecurrence(IRecurrenceRule rule)
    {
        VObject.Values.RecurrenceFrequency freq;
        switch (rule.Frequency)
        {
            case RecurrenceFrequency.Daily:
                freq = VObject.Values.RecurrenceFrequency.Daily;
                break;
            case RecurrenceFrequency.Hourly:
                freq = VObject.Values.RecurrenceFrequency.Hourly;
                break;
            case RecurrenceFrequency.Minutely:
                freq = VObject.Values.RecurrenceFrequency.Minutely;
                break;
            case RecurrenceFrequency.Monthly:
                freq = VObject.Values.RecurrenceFrequency.Monthly;
                break;
            case RecurrenceFrequency.Secondly:
                freq = VObject.Values.RecurrenceFrequency.Secondly;
                break;
            case RecurrenceFrequency.Weekly:
                freq = VObject.Values.RecurrenceFrequency.Weekly;
                break;
            case RecurrenceFrequency.Yearly:
                freq = VObject.Values.RecurrenceFrequency.Yearly;
                break;
            default:
                return null;
        }

        VObject.Values.WeekDayNum[]? byDay = null;
        if (rule.ByDay != null)
        {
            byDay = new VObject.Values.WeekDayNum[rule.ByDay.Length];
            for (var i = 0; i < byDay.Length; i++)
            {
                byDay[i] = new VObject.Values.WeekDayNum(rule.ByDay[i].OrderWeek, rule.ByDay[i].Day);
            }
        }

        return new VObject.CalendarProperties.RRule(
            new VObject.Values.Recur(freq,
                                     rule.Until != DateTime.MinValue ? rule.Until : null,
                                     rule.Count >= 1 ? rule.Count : null,
                                     rule.Interval,
                                     rule.BySecond,
                                     rule.ByMinute,
                                     rule.ByHour,
                                     byDay,
                                     rule.ByMonthDay,
                                     rule.ByYearDay,
                                     rule.ByWeekNo,
                                     rule.ByMonth,
                                     rule.BySetpos,
                                     rule.WeekStart));
    }

    /// <summary>
    /// ATTACH properties are rebuilt from scratch on every export; on import, the content
    /// comparison matches them back to the existing attachments.
    /// </summary>
    private static void UpdateAttachmentsFromScheduleObject(ScheduleComponent component, IScheduleObject updatingObject)
    {
        component.Properties.RemoveAll("ATTACH");
        foreach (var attachment in updatingObject.Attachments)
        {
            RenriVel.VObject.CalendarProperties.Attach attach;
            if (attachment.AttachmentType == AttachmentType.Local)
            {
                var stream = attachment.ContentStream;
                // Content equal to Stream.Null is written as an empty inline attachment.
                if (stream == Stream.Null)
                {
                    attach = new RenriVel.VObject.CalendarProperties.Attach(Array.Empty<byte>());
                }
                else
                {
                    attach = new RenriVel.VObject.CalendarProperties.Attach(stream);
                }
            }
            else
            {
                attach = new RenriVel.VObject.CalendarProperties.Attach(attachment.ReferenceUri);
            }

            // Double quotes are stripped because iCalendar parameter values cannot contain them.
            // The name goes into both FILENAME and X-ORACLE-FILENAME, which the import reads.
            attach.Parameters.Add(new XParameter("FILENAME", attachment.Filename.Replace("\"", "")));
            attach.Parameters.Add(new XParameter("X-ORACLE-FILENAME", attachment.Filename.Replace("\"", "")));

            if (attachment.ContentType != null)
            {
                attach.Parameters.Add(new FmtType(attachment.ContentType));
            }

            component.Properties.Add(attach);
        }
    }

    /// <summary>
    /// Rebuilds the ATTENDEE properties, reusing the previous property object for each address so
    /// its other parameters survive. Returns true when an attendee was added or the set shrank. If
    /// the component had more attendees than the object, the object's list is used as it is.
    /// Otherwise the list is de-duplicated by address, with the first entry winning.
    /// </summary>
    private static bool UpdateAttendeesFromScheduleObject(ScheduleComponent component, IScheduleObject updatingObject)
    {
        bool needsFullUpdate = false;
        Dictionary<string, RenriVel.VObject.CalendarProperties.Attendee> originalAttendees = new Dictionary<string, RenriVel.VObject.CalendarProperties.Attendee>();
        foreach (RenriVel.VObject.CalendarProperties.Attendee attendee in component.Properties.FindAll<RenriVel.VObject.CalendarProperties.Attendee>())
        {
            // When the component holds duplicates, the first ATTENDEE for each address is the one
            // that gets reused.
            if (!originalAttendees.ContainsKey(attendee.Address.OriginalString))
            {
                originalAttendees.Add(attendee.Address.OriginalString, attendee);
            }
        }


        component.Properties.RemoveAll("ATTENDEE");

        ICollection<Attendee.Attendee> attendeesToBeRendered;
        if (originalAttendees.Count > updatingObject.Attendees.Count)
        {
            needsFullUpdate = true;  
            attendeesToBeRendered = updatingObject.Attendees;
        }
        else
        {
            Dictionary<string, Attendee.Attendee> updatingAttendees = new Dictionary<string, Attendee.Attendee>();
            foreach (var item in updatingObject.Attendees)
            {
                if (!updatingAttendees.ContainsKey(item.AttendeeAddress.OriginalString))
                {
                    updatingAttendees.Add(item.AttendeeAddress.OriginalString, item);
                }
            }
            attendeesToBeRendered = updatingAttendees.Values;
            if (originalAttendees.Count > attendeesToBeRendered.Count)
            {
                needsFullUpdate = true;
            }
        }
        
        foreach (Attendee.Attendee att in attendeesToBeRendered)
        {
            if (!originalAttendees.TryGetValue(att.AttendeeAddress.OriginalString, out RenriVel.VObject.CalendarProperties.Attendee convertedAttendee))
            {
                convertedAttendee = new RenriVel.VObject.CalendarProperties.Attendee(att.AttendeeAddress);
                needsFullUpdate = true;
            }

            if (!string.IsNullOrEmpty(att.DisplayName))
            {
                convertedAttendee.CommonName = new Cn(att.DisplayName);
            }
            else
            {
                convertedAttendee.CommonName = null;
            }

            // Defaults are omitted: Individual, RequiredParticipant and NeedsAction are written
            // without their parameter, and the import maps that back to the same values. Values
            // outside the handled enums throw ArgumentOutOfRangeException.
            switch (att.Type.Type)
            {
                case StandardAttendeeType.Individual:
                    convertedAttendee.UserType = null;
                    break;
                case StandardAttendeeType.Group:
                    convertedAttendee.UserType = CuType.Group;
                    break;
                case StandardAttendeeType.Resource:
                    convertedAttendee.UserType = CuType.Resource;
                    break;
                case StandardAttendeeType.Room:
                    convertedAttendee.UserType = CuType.Room;
                    break;
                case StandardAttendeeType.Unknown:
                    convertedAttendee.UserType = CuType.Unknown;
                    break;
                case StandardAttendeeType.None:
                    if (att.Type.CustomType == null)
                    {
                        convertedAttendee.UserType = null;
                    }
                    else
                    {
                        convertedAttendee.UserType = new CuType(att.Type.CustomType);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(updatingObject));
            }

            switch (att.Role.Role)
            {
                case StandardAttendeeRole.None:
                    if (att.Role.CustomRole != null)
                    {
                        convertedAttendee.Role = att.Role.CustomRole;
                    }
                    else
                    {
                        convertedAttendee.Role = null;
                    }
                    break;
                case StandardAttendeeRole.Chair:
                    convertedAttendee.Role = VObject.CalendarParameters.Role.Chair;
                    break;
                case StandardAttendeeRole.RequiredParticipant:
                    convertedAttendee.Role = null;
                    break;
                case StandardAttendeeRole.OptionalParticipant:
                    convertedAttendee.Role = VObject.CalendarParameters.Role.OptionalParticipant;
                    break;
                case StandardAttendeeRole.NonParticipant:
                    convertedAttendee.Role = VObject.CalendarParameters.Role.NonParticipant;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(updatingObject));
            }

            switch (att.PartStatus.PartStatus)
            {
                case StandardAttendeePartStatus.None:
                    if (att.PartStatus.CustomPartStatus != null)
                    {
                        convertedAttendee.ParticipationStatus = att.PartStatus.CustomPartStatus;
                    }
                    else
                    {
                        convertedAttendee.ParticipationStatus = null;
                    }
                    break;
                case StandardAttendeePartStatus.NeedsAction:
                    convertedAttendee.ParticipationStatus = null;
                    break;
                case StandardAttendeePartStatus.Accepted:
                    convertedAttendee.ParticipationStatus = PartStat.Accepted;
                    break;
                case StandardAttendeePartStatus.Declined:
                    convertedAttendee.ParticipationStatus = PartStat.Declined;
                    break;
                case StandardAttendeePartStatus.Tentative:
                    convertedAttendee.ParticipationStatus = PartStat.Tentative;
                    break;
                case StandardAttendeePartStatus.Delegated:
                    convertedAttendee.ParticipationStatus = PartStat.Delegated;
                    break;
                case StandardAttendeePartStatus.InProcess:
                    convertedAttendee.ParticipationStatus = PartStat.InProcess;
                    break;
                case StandardAttendeePartStatus.Completed:
                    convertedAttendee.ParticipationStatus = PartStat.Completed;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(updatingObject));
            }

            // RSVP is written only when true, SCHEDULE-STATUS only when non-empty, and
            // SCHEDULE-AGENT is omitted for Server, the import default. Replace with null removes
            // a leftover parameter from a reused property.
            convertedAttendee.Rsvp = att.Rsvp ? Rsvp.True : null;
            XParameter? scheduleStatus = string.IsNullOrEmpty(att.ScheduleStatus) ? null : new XParameter("SCHEDULE-STATUS", att.ScheduleStatus);
            XParameter? scheduleAgent = att.ScheduleAgent == ScheduleAgent.Server ? null : new XParameter("SCHEDULE-AGENT", att.ScheduleAgent == ScheduleAgent.Client ? "CLIENT" : "NONE");
            convertedAttendee.Parameters.Replace("SCHEDULE-STATUS", scheduleStatus);
            convertedAttendee.Parameters.Replace("SCHEDULE-AGENT", scheduleAgent);

            convertedAttendee.DelegatedFrom = att.DelegatedFrom.Length == 0 ? null : att.DelegatedFrom;
            convertedAttendee.DelegatedTo = att.DelegatedTo.Length == 0 ? null : att.DelegatedTo;
            convertedAttendee.SentBy = att.SentBy;
            component.Properties.Add(convertedAttendee);
        }

        return needsFullUpdate;
    }

    private static bool IsWaitingStatus(VObject.CalendarProperties.Status? status)
    {
        // The STATUS property's X-EM-STATUS parameter is read; a missing STATUS or parameter means
        // not waiting.
        string? statusValue = ((Property?)status)?.Parameters.Find<XParameter>(TaskStatusParameterName)?.Value;
        return statusValue != null && statusValue.Equals(TaskStatusWaiting, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// With MissingTaskStatusAsWaiting, no STATUS is written at all, which that option reads back
    /// as waiting.
    /// </summary>
    private static VObject.CalendarProperties.Status? CreateWaitingStatus(ScheduleConvertOptions options)
    {
        if (options.HasFlag(ScheduleConvertOptions.MissingTaskStatusAsWaiting))
        {
            return null;
        }

        var parameters = new ParameterCollection
        {
            new XParameter(TaskStatusParameterName, TaskStatusWaiting),
        };
        return new VObject.CalendarProperties.Status(parameters, "NEEDS-ACTION");
    }

    /// <summary>
    /// NoStatus becomes NEEDS-ACTION for tasks but no STATUS for events. Any status not listed
    /// gives no STATUS.
    /// </summary>
    private static VObject.CalendarProperties.Status? ScheduleStatusToStatus(ScheduleStatus scheduleStatus, bool isTask)
    {
        return scheduleStatus switch
        {
            ScheduleStatus.NoStatus => isTask ? VObject.CalendarProperties.Status.NeedsAction : null,
            ScheduleStatus.Completed => VObject.CalendarProperties.Status.Completed,
            ScheduleStatus.InProcess => VObject.CalendarProperties.Status.InProcess,
            ScheduleStatus.Cancelled => VObject.CalendarProperties.Status.Cancelled,
            ScheduleStatus.Tentative => VObject.CalendarProperties.Status.Tentative,
            ScheduleStatus.Confirmed => VObject.CalendarProperties.Status.Confirmed,
            _ => null,
        };
    }

    /// <summary>
    /// A custom class is written as it is, and an empty one gives no CLASS. The standard classes
    /// use the shared property values.
    /// </summary>
    private static RenriVel.VObject.CalendarProperties.Class? ScheduleClassToClass(ScheduleClass scheduleClass)
    {
        switch (scheduleClass.Class)
        {
            case StandardScheduleClass.None:
                if (!string.IsNullOrEmpty(scheduleClass.CustomClass))
                {
                    return new RenriVel.VObject.CalendarProperties.Class(scheduleClass.CustomClass);
                }
                return null;
            case StandardScheduleClass.Confidential:
                return RenriVel.VObject.CalendarProperties.Class.Confidential;
            case StandardScheduleClass.Private:
                return RenriVel.VObject.CalendarProperties.Class.Private;
            case StandardScheduleClass.Public:
                return RenriVel.VObject.CalendarProperties.Class.Public;
            default:
                return null;
        }
    }

    /// <summary>
    /// Writes DTSTART and DTEND. A recurring event uses its first generated occurrence as DTSTART,
    /// and that occurrence plus the duration, expressed in the end zone, as DTEND. If no occurrence
    /// is generated, both stay DateTime.MinValue. The times are compared with the current
    /// properties before the DATE flags are applied, and any difference forces a full update.
    /// </summary>
    private static bool UpdateComponentFromEvent(VObject.CalendarComponents.Event component, RenriVel.VObject.Calendar calendar, IEvent updatingObject, ScheduleConvertOptions convertOptions)
    {
        bool fullyUpdateRequired = false;
        DtStart start = new DtStart(DateTime.MinValue);
        DtEnd end = new DtEnd(DateTime.MinValue);
        if (updatingObject.Type == RecurringItemType.Recurring)
        {
            var occurrences = updatingObject.Recurrence.GenerateOccurrences(new[] { new TimeInterval(DateTime.MinValue, DateTime.MaxValue) }, null, 1, true, false);
            foreach (DateTime occurrence in occurrences)
            {
                start.DateTime = occurrence;
                end.DateTime = TimeZoneConvert.ConvertTimeToTimeZone(updatingObject.StartTimeZone, occurrence + updatingObject.Recurrence.RecurrenceDuration, updatingObject.EndTimeZone);
                break;
            }
        }
        else
        {
            start.DateTime = updatingObject.Start;
            end.DateTime = updatingObject.End;
        }

        SetPropertyTimeZone(calendar, component.Start, start, updatingObject.StartTimeZone, convertOptions, updatingObject.Start);
        SetPropertyTimeZone(calendar, component.End, end, updatingObject.EndTimeZone, convertOptions, updatingObject.Start);
        if (!object.Equals(component.Start, start) || !object.Equals(component.End, end))
        {
            fullyUpdateRequired = true;
        }

        if (ScheduleUtils.IsAllDay(updatingObject))
        {
            // All-day events also get X-MICROSOFT-CDO-ALLDAYEVENT:TRUE, and other events lose it.
            component.Properties.Replace("X-MICROSOFT-CDO-ALLDAYEVENT", new RenriVel.VObject.Properties.XProperty("X-MICROSOFT-CDO-ALLDAYEVENT", new Text("TRUE")));
        }
        else
        {
            component.Properties.RemoveAll("X-MICROSOFT-CDO-ALLDAYEVENT");
        }

        // DTEND is always written, and iCalendar forbids DTEND together with DURATION, so DURATION
        // is removed.
        component.Properties.RemoveAll("DURATION");
        start.IsDate = StartValueAsDate(updatingObject, convertOptions);
        component.Start = start;
        end.IsDate = EndValueAsDate(updatingObject, convertOptions);
        component.End = end;

        // Transparency is mapped to both busy-status conventions. For example, Tentative gives
        // TRANSP:OPAQUE, Outlook code 1 and CDO TENTATIVE. Transparent leaves code 0 and no CDO
        // value.
        string? busyStatusMicrosoft = null;
        int busyStatusOutlook = 0;
        switch (updatingObject.Transparency)
        {
            case ScheduleTransparency.Opaque:
                component.Transparency = RenriVel.VObject.CalendarProperties.Transp.Opaque;
                busyStatusOutlook = 2;
                busyStatusMicrosoft = "BUSY";
                break;
            case ScheduleTransparency.Tentative:
                component.Transparency = RenriVel.VObject.CalendarProperties.Transp.Opaque;
                busyStatusOutlook = 1;
                busyStatusMicrosoft = "TENTATIVE";
                break;
            case ScheduleTransparency.OutOfOffice:
                component.Transparency = RenriVel.VObject.CalendarProperties.Transp.Opaque;
                busyStatusOutlook = 3;
                busyStatusMicrosoft = "OOF";
                break;
            case ScheduleTransparency.WorkingElsewhere:
                component.Transparency = RenriVel.VObject.CalendarProperties.Transp.Opaque;
                busyStatusOutlook = 4;
                busyStatusMicrosoft = "WORKINGELSEWHERE";
                break;
            case ScheduleTransparency.Transparent:
                component.Transparency = RenriVel.VObject.CalendarProperties.Transp.Transparent;
                break;
        }

        // Only one convention is written, chosen by XOutlookBusyStatus. The other one, and
        // X-MICROSOFT-CDO-INTENDEDSTATUS, are removed.
        if ((convertOptions & ScheduleConvertOptions.XOutlookBusyStatus) != 0)
        {
            component.Properties.Replace("X-OUTLOOK-BUSY-STATUS", new RenriVel.VObject.Properties.XProperty("X-OUTLOOK-BUSY-STATUS", new Integer(busyStatusOutlook)));
            component.Properties.RemoveAll("X-MICROSOFT-CDO-BUSYSTATUS");
            component.Properties.RemoveAll("X-MICROSOFT-CDO-INTENDEDSTATUS");
        }
        else
        {
            component.Properties.Replace("X-MICROSOFT-CDO-BUSYSTATUS", busyStatusMicrosoft == null ? null : new RenriVel.VObject.Properties.XProperty("X-MICROSOFT-CDO-BUSYSTATUS", new Text(busyStatusMicrosoft)));
            component.Properties.RemoveAll("X-OUTLOOK-BUSY-STATUS");
            component.Properties.RemoveAll("X-MICROSOFT-CDO-INTENDEDSTATUS");
        }

        return fullyUpdateRequired;
    }

    /// <summary>
    /// Prepares a date-time property's zone. UTC and floating only set the DateTime kind. For a
    /// real zone, the value becomes Unspecified. If the original property is missing or used a
    /// different zone, a new VTIMEZONE is generated and added to the calendar. Otherwise the
    /// original VTIMEZONE, or failing that its TZID parameter, is reused.
    /// </summary>
    private static void SetPropertyTimeZone(RenriVel.VObject.Calendar calendar, DateTimeProperty? originalProperty, DateTimeProperty newProperty, TimeZoneInfo updatingTimeZone, ScheduleConvertOptions convertOptions, DateTime? startTime = null)
    {
        if (updatingTimeZone == TimeZoneInfo.Utc)
        {
            newProperty.DateTime = newProperty.DateTime.SpecifyKind(DateTimeKind.Utc);
            return;
        }
        if (updatingTimeZone == TimeZoneConvert.Floating)
        {
            newProperty.DateTime = newProperty.DateTime.SpecifyKind(DateTimeKind.Unspecified);
            return;
        }

        newProperty.DateTime = newProperty.DateTime.SpecifyKind(DateTimeKind.Unspecified);
        if (originalProperty == null || !GetTimeZone(originalProperty).Equals(updatingTimeZone))
        {
            // minYear is the first year covered by the generated VTIMEZONE. TrimTimeZone uses the
            // start year, and MinTimeZoneYear uses the start year or 1980, whichever is earlier;
            // 1980 is used when no start is passed. For example, a 2015 start gives 2015 with
            // TrimTimeZone and 1980 with MinTimeZoneYear, and a 1975 start gives 1975 with both.
            int minYear = 1;
            if ((convertOptions & ScheduleConvertOptions.TrimTimeZone) != 0)
            {
                minYear = startTime?.Year ?? 1980;
            }
            else if ((convertOptions & ScheduleConvertOptions.MinTimeZoneYear) != 0)
            {
                minYear = Math.Min(startTime?.Year ?? 1980, 1980);
            }
            VObject.CalendarComponents.TimeZone tz = TimeZoneConvert.ToiCalendar(updatingTimeZone, minYear);
            // With RenameTimezonesToOlson, the TZID is replaced by the Olson name when
            // TimeZoneConvert knows one; otherwise the generated id stays.
            if ((convertOptions & ScheduleConvertOptions.RenameTimezonesToOlson) != 0 && TimeZoneConvert.TryGetOlsonName(updatingTimeZone.Id, out string olsonName))
            {
                tz.Id = new VObject.CalendarProperties.TzId(olsonName);
            }

            newProperty.TimeZone = tz;
            // The generated VTIMEZONE is added to the calendar as well, so the TZID reference can
            // be resolved.
            calendar.AddTimeZone(tz);
        }
        else
        {
            if (originalProperty.TimeZone != null)
            {
                newProperty.TimeZone = originalProperty.TimeZone;
            }
            else
            {
                TzId timeZoneId = originalProperty.Parameters.Find<TzId>();
                if (timeZoneId != null)
                {
                    newProperty.Parameters.Add(new TzId(timeZoneId));
                }
            }
        }
    }

    /// <summary>
    /// An all-day item is written as DATE when AllDayAsDate is set or its start zone is floating;
    /// all-day items in a real zone keep date-time values.
    /// </summary>
    private static bool StartValueAsDate(IScheduleObject scheduleObject, ScheduleConvertOptions convertOptions)
    {
        if (ScheduleUtils.IsAllDay(scheduleObject))
        {
            if ((convertOptions & ScheduleConvertOptions.AllDayAsDate) != 0)
            {
                return true;
            }
            else if (scheduleObject.StartTimeZone == TimeZoneConvert.Floating)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same rule as StartValueAsDate, but using the end zone.
    /// </summary>
    private static bool EndValueAsDate(IScheduleObject scheduleObject, ScheduleConvertOptions convertOptions)
    {
        if (ScheduleUtils.IsAllDay(scheduleObject))
        {
            if ((convertOptions & ScheduleConvertOptions.AllDayAsDate) != 0)
            {
                return true;
            }
            else if (scheduleObject.EndTimeZone == TimeZoneConvert.Floating)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes DTSTART and DUE for a task. A recurring task takes its first occurrence, and gets a
    /// DUE only when its duration is non-zero. Each value is marked DATE when it is floating and
    /// exactly at midnight.
    /// </summary>
    private static bool UpdateComponentFromTask(Todo component, RenriVel.VObject.Calendar calendar, ITask updatingObject, ScheduleConvertOptions convertOptions)
    {
        bool fullyUpdateRequired = false;
        DtStart start = new DtStart(DateTime.MinValue);
        Due due = new Due(DateTime.MinValue);
        if (updatingObject.Type == RecurringItemType.Recurring)
        {
            var occurrences = updatingObject.Recurrence.GenerateOccurrences(new[] { new TimeInterval(DateTime.MinValue, DateTime.MaxValue) }, 1);
            foreach (DateTime occurrence in occurrences)
            {
                start.DateTime = occurrence;
                if (updatingObject.Recurrence.RecurrenceDuration != TimeSpan.Zero)
                {
                    due.DateTime = TimeZoneConvert.ConvertTimeToTimeZone(updatingObject.StartTimeZone, occurrence + updatingObject.Recurrence.RecurrenceDuration, updatingObject.EndTimeZone);
                }

                break;
            }
        }
        else
        {
            start.DateTime = updatingObject.Start;
            due.DateTime = updatingObject.End;
        }

        DtStart newStart = start;
        newStart.IsDate = start.DateTime.TimeOfDay == TimeSpan.Zero && object.Equals(updatingObject.StartTimeZone, TimeZoneConvert.Floating);
        Due newDue = due;
        newDue.IsDate = due.DateTime.TimeOfDay == TimeSpan.Zero && object.Equals(updatingObject.EndTimeZone, TimeZoneConvert.Floating);

        // TaskDueWithTime reverses the import rounding. A DATE due becomes a local date-time one
        // second earlier; for example, a floating due at midnight starting day D becomes 23:59:59
        // on the previous day. The start is forced to a date-time, and both are tied to the local
        // zone.
        if (convertOptions.HasFlag(ScheduleConvertOptions.TaskDueWithTime) && newDue.IsDate && newDue.DateTime != DateTime.MinValue)
        {
            newStart.IsDate = false;
            newDue = new Due(TimeZoneConvert.ConvertTimeToLocalTimeZone(updatingObject.EndTimeZone, newDue.DateTime.AddSeconds(-1)));
            SetPropertyTimeZone(calendar, component.Due, newDue, TimeZoneInfo.Local, convertOptions);
            SetPropertyTimeZone(calendar, component.Start, newStart, TimeZoneInfo.Local, convertOptions);
        }
        else
        {
            // iCalendar requires DTSTART and DUE to share a value type, so when both exist and
            // only one would be DATE, both become date-times.
            if (newStart.IsDate != newDue.IsDate && start.DateTime != DateTime.MinValue && due.DateTime != DateTime.MinValue)
            {
                newStart.IsDate = false;
                newDue.IsDate = false;
            }

            SetPropertyTimeZone(calendar, component.Start, newStart, updatingObject.StartTimeZone, convertOptions);
            SetPropertyTimeZone(calendar, component.Due, newDue, updatingObject.EndTimeZone, convertOptions);
        }

        // Any difference from the current DTSTART or DUE forces a full update.
        if (!object.Equals(component.Start, newStart) || !object.Equals(component.Due, newDue))
        {
            fullyUpdateRequired = true;
        }

        component.Properties.RemoveAll("X-MICROSOFT-CDO-ALLDAYEVENT");
        // DateTime.MinValue times are omitted, and X-MICROSOFT-CDO-ALLDAYEVENT is never kept on
        // tasks. A DateTime.MaxValue completion means no COMPLETED, matching the import.
        component.Start = newStart.DateTime == DateTime.MinValue ? null : newStart;
        component.Due = newDue.DateTime == DateTime.MinValue ? null : newDue;
        component.Completed = updatingObject.Completed == DateTime.MaxValue ? null : new Completed(updatingObject.Completed);
        component.PercentComplete = new PercentComplete(updatingObject.PercentComplete);
        return fullyUpdateRequired;
    }
}
