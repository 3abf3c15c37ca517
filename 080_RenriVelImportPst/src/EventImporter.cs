/*
 * Turns an appointment read from a PST store into calendar EventItem objects for import.
 * CreateEventItem first decodes the appointment's recurrence data into a RecurrencePattern. It
 * then builds the series item with attendees, categories, attachments and an HTML description, and
 * attaches the pattern when the appointment recurs. The caller gets the pattern through the out
 * parameter and passes it, with that series item, to ImportEventException. That method appends
 * deleted occurrences to the series' exception ids and queues one new EventItem per modified
 * occurrence. Starts, ends and recurrence ids are treated as wall-clock times in
 * TimeZoneInfo.Local and converted to UTC from there.
 */
using RenriVel.Attachments;
using RenriVel.Filters;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using static RenriVel.Import.Pst.Helper;

namespace RenriVel.Import.Pst;

static class EventImporter
{
    /// <summary>
    /// Returns the series or single item. The pattern comes back null when the appointment is not
    /// recurring or has no recurrence data, and then no recurrence is set. The pattern is built
    /// first because the item's start and end days are taken from it.
    /// </summary>
    public static EventItem CreateEventItem(
        Dto.AppointmentDto appointment,
        out RecurrencePattern pattern)
    {
        ReportTrace("Creating event for import");
        pattern = CreateRecurrencePattern(appointment);

        EventItem eventItem = ImportEventItem(appointment, pattern);

        if (appointment.IsRecurring && pattern != null)
        {
            ReportTrace("Imporing exceptions started");
            // Kind is cleared so the start stays a local wall-clock value. The duration is one
            // occurrence's length: a common start at 09:00 and end at 10:30 give 1:30:00.
            eventItem.Recurrence.RecurrenceStart = DateTime.SpecifyKind(appointment.CommonStart, DateTimeKind.Unspecified);
            eventItem.Recurrence.RecurrenceDuration = appointment.CommonEnd - appointment.CommonStart;

            eventItem.SetRecurrence(pattern);
        }
        return eventItem;
    }

    /// <summary>
    /// Builds the item for one modified occurrence of the series parent. Subject, body, location,
    /// reminder minutes, reminder switch and busy status are each read from modified.ModifiedValues
    /// when that key exists, and otherwise fall back to the parent. The stored objects are cast
    /// directly, so a ReminderDelta must be a boxed int, a Reminder a bool and a BusyStatus a
    /// BusyStatus.
    /// </summary>
    private static EventItem ImportEventItem(Dto.AppointmentDto originalItem, RecurrencePatternModified modified, EventItem parent, DateTime recurrenceId)
    {
        TimeZoneInfo localTimezone = TimeZoneInfo.Local;

        DateTime recurrenceIdUTC = TimeZoneConvert.ConvertTimeToUtc(recurrenceId, localTimezone);
        ScheduleStatus status = GetScheduleStatus(originalItem.MeetingStatus);

        string subject = modified.ModifiedValues.ContainsKey(ModifiedItemType.Subject)
            ? modified.ModifiedValues[ModifiedItemType.Subject].ToString()
            : parent.Summary;

        string body = modified.ModifiedValues.ContainsKey(ModifiedItemType.ExceptionalBody)
            ? modified.ModifiedValues[ModifiedItemType.ExceptionalBody].ToString()
            : parent.Description;

        string location = modified.ModifiedValues.ContainsKey(ModifiedItemType.Location)
            ? modified.ModifiedValues[ModifiedItemType.Location].ToString()
            : parent.Location;

        // TotalMinutes is truncated by the cast, so a parent advance of 15.5 minutes becomes 15.
        int reminderDeltaMinutes = modified.ModifiedValues.ContainsKey(ModifiedItemType.ReminderDelta)
            ? (int)modified.ModifiedValues[ModifiedItemType.ReminderDelta]
            : (int)parent.ReminderAdvance.TotalMinutes;

        // Null means the reminder switch was not overridden; then only originalItem.IsReminderSet
        // decides below whether a reminder is set.
        bool? isReminderOn = modified.ModifiedValues.ContainsKey(ModifiedItemType.Reminder)
            ? (bool?)modified.ModifiedValues[ModifiedItemType.Reminder]
            : null;

        BusyStatus? busyStatus = modified.ModifiedValues.ContainsKey(ModifiedItemType.BusyStatus)
            ? (BusyStatus?)modified.ModifiedValues[ModifiedItemType.BusyStatus]
            : null;

        ReportTrace("ImportEventItem - Fetched modified values");

        // Start and end come from the modified instance, not the parent. Categories and attendees
        // are passed from the parent, the class is Public, and transparency comes from the parent
        // unless busy status is overridden. With a reminder, a delta of 30 gives 00:30:00; without
        // one the advance is TimeSpan.Zero.
        EventComposer eventComposer = new(
            parent, // Event
            null, // Recurrence Rule
            originalItem.CreationTime, //  Created in Utc
            DateTime.SpecifyKind(modified.StartDateTime, DateTimeKind.Unspecified),
            TimeZoneConvert.ConvertTimeToUtc(modified.StartDateTime, localTimezone), // Start in Utc
            localTimezone,
            DateTime.SpecifyKind(modified.EndDateTime, DateTimeKind.Unspecified),
            TimeZoneConvert.ConvertTimeToUtc(modified.EndDateTime, localTimezone),
            localTimezone,
            status, // ScheduleStatus 
            subject, // Summary
            body, // Description
            location, // Location
            null, // Calendar
            parent.CategoryNames, // ICollection<string> cateogires
            parent.Attendees, // ICollection<Attendee> attendees
            originalItem.SenderName ?? string.Empty, // Organizer Name
            !string.IsNullOrEmpty(originalItem.SenderEmailAddress) && Uri.IsWellFormedUriString("mailto:" + originalItem.SenderEmailAddress, UriKind.Absolute)
                ? new Uri("mailto:" + originalItem.SenderEmailAddress) // Organizer uri
                : null,
            new ScheduleClass(StandardScheduleClass.Public), // Schedule Class
            !busyStatus.HasValue
                ? parent.Transparency
                : Helper.GetScheduleTransparency(busyStatus), // ScheduleTransparency
            originalItem.IsReminderSet || (isReminderOn.HasValue && isReminderOn.Value)
                ? new TimeSpan(0, reminderDeltaMinutes, 0)
                : TimeSpan.Zero, // Reminder Advance
            new DateTime(), // ReminderReferenceTime
            recurrenceId, // recurrenceId
            recurrenceIdUTC, // recurrenceIdUTC
            localTimezone, // recurrenceIdTimeZone
            null);

        ReportTrace("ImportEventItem - EventComposer created");

        EventItem eventItem = new(eventComposer, false);
        return eventItem;
    }
    /// <summary>
    /// Builds the series or single item from the appointment's own values. Attendees, categories
    /// and attachments are gathered through Helper methods before the composer is built. Its
    /// recurrence ids are DateTime.MinValue, unlike the exception items built by the other
    /// overload.
    /// </summary>
    private static EventItem ImportEventItem(Dto.AppointmentDto app, RecurrencePattern pattern)
    {
        TimeZoneInfo localTimezone = TimeZoneInfo.Local;
        ScheduleStatus status = GetScheduleStatus(app.MeetingStatus);

        // Parse attendees 
        List<Attendee> attendees = [];

        FetchAttendee(app, attendees);

        ReportTrace("ImportEventItem - Attendees fetched");

        // Parse categories
        HashSet<string> categories = new(StringComparer.OrdinalIgnoreCase);

        // The set compares case-insensitively, so categories that differ only in letter case are
        // kept once.
        FetchCategories(app, categories);
        ReportTrace("ImportEventItem - Categories fetched");

        // Parse attachment
        IMimePart bodyContent;
        List<IAttachment> attachments = FetchAttachments(app, null, null, out bodyContent);
        ReportTrace("ImportEventItem - Attachments fetched");

        // For a recurring appointment with a pattern, the start is the pattern's first day at the
        // appointment's time of day. For example, a 09:30:15 start becomes the pattern start day
        // at 09:30:15. Milliseconds are dropped, and Kind is Unspecified either way.
        DateTime cleanStart = app.IsRecurring && pattern != null
            ? new DateTime(
                pattern.StartDate.Year,
                pattern.StartDate.Month,
                pattern.StartDate.Day,
                app.StartTime.Hour,
                app.StartTime.Minute,
                app.StartTime.Second)
            : DateTime.SpecifyKind(app.StartTime, DateTimeKind.Unspecified);

        // The recurring end takes the series' last day from pattern.EndDate with the appointment's
        // end time, so the item's end spans the whole series. The length of one occurrence is set
        // as RecurrenceDuration in CreateEventItem. Without an end date, the appointment's own end
        // is used.
        DateTime cleanEnd = app.IsRecurring && pattern?.EndDate != null
            ? new DateTime(
                pattern.EndDate.Value.Year,
                pattern.EndDate.Value.Month,
                pattern.EndDate.Value.Day,
                app.EndTime.Hour,
                app.EndTime.Minute,
                app.EndTime.Second)
            : DateTime.SpecifyKind(app.EndTime, DateTimeKind.Unspecified);

        string description = ComposeBodyHtml(app, true);

        // No reminder is passed as new TimeSpan(-1), a one-tick negative span; a set reminder
        // becomes whole minutes, so 15 gives 00:15:00. The class is Private only for a private
        // appointment. The organizer URI is null unless the sender address forms a well-formed
        // absolute mailto URI.
        EventComposer eventComposer = new(
            null, // Event
            null, // Recurrence Rule
            app.CreationTime, //  Created in Utc
            cleanStart,
            TimeZoneConvert.ConvertTimeToUtc(cleanStart, localTimezone),
            localTimezone,
            cleanEnd,
            TimeZoneConvert.ConvertTimeToUtc(cleanEnd, localTimezone),
            localTimezone,
            status, // ScheduleStatus 
            app.Subject ?? string.Empty, // Summary
            description, // Description
            app.Location ?? string.Empty, // Location
            null, // Calendar
            categories, // ICollection<string> cateogires
            attendees, // ICollection<Attendee> attendees
            app.SenderName ?? string.Empty, // Organizer Name
            string.IsNullOrEmpty(app.SenderEmailAddress) ? null : Uri.IsWellFormedUriString("mailto:" + app.SenderEmailAddress, UriKind.Absolute)
                ? new Uri("mailto:" + app.SenderEmailAddress) // Organizer uri
                : null,
            new ScheduleClass(app.IsPrivate ? StandardScheduleClass.Private : StandardScheduleClass.Public), // Schedule Class
            Helper.GetScheduleTransparency(app.BusyStatus), // ScheduleTransparency
            app.IsReminderSet ? new TimeSpan(0, (int)app.ReminderMinutesBeforeStart, 0) : new TimeSpan(-1), // Reminder Advance
            new DateTime(), // ReminderReferenceTime
            DateTime.MinValue, // recurrenceId
            DateTime.MinValue, // recurrenceIdUTC
            localTimezone, // recurrenceIdTimeZone
            attachments);

        ReportTrace("ImportEventItem - Composer created");

        EventItem eventItem = new(eventComposer, false);

        return eventItem;
    }

    /// <summary>
    /// Applies the series' exceptions to current, which must already have a Recurrence with a
    /// non-null ExceptionRecurrenceIds array. Deleted dates are appended there. Each modified
    /// instance becomes its own EventItem built against current and is added to importQueue.
    /// </summary>
    public static void ImportEventException(
        Dto.AppointmentDto app,
        ImportQueue importQueue,
        EventItem current,
        RecurrencePattern recurrencePattern)
    {
        ReportTrace("Importing deleted recurrence tasks");
        if (recurrencePattern.DeletedDates != null)
        {
            foreach (DateTime deletedException in recurrencePattern.DeletedDates)
            {
                // Array.Resize allocates a larger array and copies the ids, so the result must be
                // assigned back to the property. The new id is the deleted day at the
                // appointment's start time: a 14:00 start gives that day at 14:00:00. Duplicates
                // are not checked.
                int count = current.Recurrence.ExceptionRecurrenceIds.Length;
                DateTime[] exceptions = current.Recurrence.ExceptionRecurrenceIds;
                Array.Resize(ref exceptions, count + 1);
                exceptions[count] = new DateTime(
                    deletedException.Year,
                    deletedException.Month,
                    deletedException.Day,
                    app.StartTime.Hour, // recurrence start time must match with the occurrence time. Hope timezone will not interfere
                    app.StartTime.Minute,
                    app.StartTime.Second);

                current.Recurrence.ExceptionRecurrenceIds = exceptions;
            }
        }

        ReportTrace("Importing modified recurrence tasks");

        if (recurrencePattern.ModifiedInstances == null)
        {
            return;
        }

        foreach (RecurrencePatternModified modifiedInstance in recurrencePattern.ModifiedInstances)
        {
            // Null entries are skipped. The occurrence's original start becomes the new item's
            // recurrence id.
            if (modifiedInstance != null)
            {

                EventItem exceptionInstanceEventItem = ImportEventItem(
                    app,
                    modifiedInstance,
                    current,
                    modifiedInstance.OriginalStartDate);

                importQueue.Add(exceptionInstanceEventItem, 100);
            }
        }
    }

    #region Private Stuffs

    /// <summary>
    /// Returns null for a non-recurring appointment or one without recurrence data. Otherwise it
    /// decodes the data using the appointment's text encoding.
    /// </summary>
    internal static RecurrencePattern CreateRecurrencePattern(Dto.AppointmentDto app)
    {
        if (!app.IsRecurring || app.Recurrence == null)
        {
            return null;
        }

        Encoding ansiEncoding = GetAnsiEncoding(app);

        RecurrencePattern pattern = RecurrencePatternModifiedParser.ParseAppointmentRecurrence(app.Recurrence, ansiEncoding);

        // Modified occurrences are listed among the deleted dates as well; keep them out of the deleted ones
        if (pattern.ModifiedInstances != null)
        {
            for (int i = 0; i < pattern.ModifiedInstances.Length; i++)
            {
                if (pattern.ModifiedInstances[i] != null)
                {
                    DateTime originalStart = pattern.ModifiedInstances[i].OriginalStartDate;
                    if (pattern.DeletedDates != null)
                    {
                        // Matching is by calendar day only, so every deleted entry on a modified
                        // occurrence's original day is removed whatever its time. For example, an
                        // occurrence moved from 09:00 to 11:00 leaves DeletedDates and is later
                        // queued as a modified item instead.
                        pattern.DeletedDates.RemoveAll(deleted =>
                            deleted.Year == originalStart.Year
                            && deleted.Month == originalStart.Month
                            && deleted.Day == originalStart.Day);
                    }
                }
            }
        }

        GetRecurrenceBody(app, pattern);
        return pattern;
    }

    /// <summary>
    /// Maps the message code page to an Encoding; a code page number that is invalid or not
    /// available on this runtime falls back to Latin-1 instead of failing the import.
    /// </summary>
    private static Encoding GetAnsiEncoding(Dto.AppointmentDto app)
    {
        try
        {
            return Encoding.GetEncoding((int)app.MessageCodepage);
        }
        catch (Exception ex) when (ex is ArgumentException or NotSupportedException)
        {
            return Encoding.Latin1;
        }
    }

    /// <summary>
    /// Only a canceled meeting status maps to Cancelled; every other value becomes Confirmed.
    /// </summary>
    private static ScheduleStatus GetScheduleStatus(XstReader.MeetingStatus meetingStatus)
    {
        switch (meetingStatus)
        {
            case XstReader.MeetingStatus.Canceled:
                return ScheduleStatus.Cancelled;
            default:
                return ScheduleStatus.Confirmed;
        }
    }

    private static void GetRecurrenceBody(Dto.AppointmentDto app, RecurrencePattern pattern)
    {
        IEnumerable<XstReader.Attachment> inlineBodyAttachment = app.Attachments.Where(a => a.IsEmail);

        foreach (XstReader.Attachment attachment in inlineBodyAttachment)
        {
        }
    }

    /// <summary>
    /// Writes only when the import trace switch is at verbose level, under a fixed category naming
    /// this importer.
    /// </summary>
    private static void ReportTrace(string message)
    {
        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, message, "PST Import - EventImporter");
    }
    #endregion
}
