/*
 * Builds sample events for previews. Two fall on today, one at 08:00 for one hour and one at 10:00
 * for two and a half hours, and an invitation falls three days ahead at 10:00. Each method fills
 * an EventComposer and wraps it in an EventItem. Times are made as local wall-clock values, then
 * passed twice: once with their kind set to Unspecified beside TimeZoneInfo.Local, and once
 * converted to UTC. All three share the other settings: no parent, recurrence, calendar or
 * categories, tentative status, transparent, and no attachments. Only the invitation has an
 * attendee and an organizer address.
 */
using System;
using System.Collections.Generic;
using RenriVel.Mail;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.VObject;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    public static class EventItemProvider
    {
        public static EventItem GetEventItem()
        {
            // Takes today's date from the clock but fixes the time at 08:00, so the event lands at
            // the same spot in a day view whenever the preview is built.
            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 08, 00, 00);

            // The event lasts one hour, so it ends at 09:00.
            DateTime end = now.AddHours(1);

            // The constructed DateTime has Unspecified kind, which ToUniversalTime treats as
            // local. In a zone at UTC+2, 08:00 gives a startUtc of 06:00. The attendee list is
            // empty but not null, and unlike the invitation below, organizerAdddress is null.
            return new EventItem(new EventComposer(
                parentEvent: null,
                recurrence: null,

                created: DateTime.UtcNow,

                start: DateTime.SpecifyKind(now, DateTimeKind.Unspecified),
                startUtc: now.ToUniversalTime(),
                startTimeZone: TimeZoneInfo.Local,

                end: DateTime.SpecifyKind(end, DateTimeKind.Unspecified),
                endUtc: end.ToUniversalTime(),
                endTimeZone: TimeZoneInfo.Local,

                status: ScheduleStatus.Tentative,
                summary: "event 1",
                description: string.Empty,
                location: string.Empty,
                calendar: null,
                categoryNames: null,
                attendees: new List<RenriVel.Schedule.Attendee.Attendee>(),
                organizerDisplayName: string.Empty,
                organizerAdddress: null,
                scheduleClass: ScheduleClass.None,
                transparency: ScheduleTransparency.Transparent,
                new TimeSpan(-1),
                nextReminder: DateTime.MaxValue,
                recurrenceId: DateTime.MinValue,
                recurrenceIdUtc: DateTime.MinValue,
                recurrenceIdTimeZone: TimeZoneInfo.Local,
                new RenriVel.Attachments.IAttachment[0]
            ), false);
        }

        public static EventItem GetEventItem2()
        {
            // This falls on the same day as the first sample but at 10:00, so the two events don't
            // overlap in the preview.
            DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 10, 00, 00);

            // The event lasts 2.5 hours, so it ends at 12:30.
            DateTime end = now.AddHours(2.5);

            return new EventItem(new EventComposer(
                parentEvent: null,
                recurrence: null,

                created: DateTime.UtcNow,

                start: DateTime.SpecifyKind(now, DateTimeKind.Unspecified),
                startUtc: now.ToUniversalTime(),
                startTimeZone: TimeZoneInfo.Local,

                end: DateTime.SpecifyKind(end, DateTimeKind.Unspecified),
                endUtc: end.ToUniversalTime(),
                endTimeZone: TimeZoneInfo.Local,

                status: ScheduleStatus.Tentative,
                summary: "event 2",
                description: string.Empty,
                location: string.Empty,
                calendar: null,
                categoryNames: null,
                attendees: new List<RenriVel.Schedule.Attendee.Attendee>(),
                organizerDisplayName: string.Empty,
                organizerAdddress: null,
                scheduleClass: ScheduleClass.None,
                transparency: ScheduleTransparency.Transparent,
                new TimeSpan(-1),
                nextReminder: DateTime.MaxValue,
                recurrenceId: DateTime.MinValue,
                recurrenceIdUtc: DateTime.MinValue,
                recurrenceIdTimeZone: TimeZoneInfo.Local,
                new RenriVel.Attachments.IAttachment[0]
            ), false);
        }

        public static EventItem GetInvitation()
        {
            // This is three days from the current moment, and only the date is kept, because the
            // next line resets the time to 10:00.
            DateTime now = DateTime.Now.AddDays(3);

            DateTime start = new DateTime(now.Year, now.Month, now.Day, 10, 00, 00);

            DateTime end = start.AddHours(2.5);

            // The single attendee, named me, has a tentative part status and uses
            // MailAddress.Invalid's address in both of its mailto URIs. Its type and role are
            // parsed from empty strings. The organizer address is a fixed sample mailto URI, and
            // together with the attendee it sets this item apart from the two plain events.
            return new EventItem(new EventComposer(
                parentEvent: null,
                recurrence: null,

                created: DateTime.UtcNow,

                start: DateTime.SpecifyKind(start, DateTimeKind.Unspecified),
                startUtc: start.ToUniversalTime(),
                startTimeZone: TimeZoneInfo.Local,

                end: DateTime.SpecifyKind(end, DateTimeKind.Unspecified),
                endUtc: end.ToUniversalTime(),
                endTimeZone: TimeZoneInfo.Local,

                status: ScheduleStatus.Tentative,
                summary: "invitation",
                description: string.Empty,
                location: string.Empty,
                calendar: null,
                categoryNames: null,
                attendees: new List<RenriVel.Schedule.Attendee.Attendee> {
                    new RenriVel.Schedule.Attendee.Attendee(
                        "me",
                        new Uri("mailto:" + MailAddress.Invalid.Address),
                        AttendeeType.FromString(""),
                        AttendeeRole.FromString(""),
                        new AttendeePartStatus(StandardAttendeePartStatus.Tentative),
                        true,
                        new Uri [0],
                        new Uri [0],
                        new Uri("mailto:" + MailAddress.Invalid.Address),
                        0,
                        DateTime.Now)
                },
                organizerDisplayName: string.Empty,
                organizerAdddress: new Uri("mailto:organizer@sample.example"),
                scheduleClass: ScheduleClass.None,
                transparency: ScheduleTransparency.Transparent,
                new TimeSpan(-1),
                nextReminder: DateTime.MaxValue,
                recurrenceId: DateTime.MinValue,
                recurrenceIdUtc: DateTime.MinValue,
                recurrenceIdTimeZone: TimeZoneInfo.Local,
                new RenriVel.Attachments.IAttachment[0]
            ), false);
        }
    }
}
