/*
 * Builds two sample tasks by filling a TaskComposer and wrapping it in a TaskItem. One started a
 * day ago and is due now, and the other starts in five hours and is due a day after that. Unlike
 * the event samples, these keep the current time of day. The due time goes into the end arguments.
 * Times are passed both as Unspecified wall-clock values beside TimeZoneInfo.Local and as UTC.
 */
using System;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.VObject;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    public static class TaskItemProvider
    {
        public static TaskItem GetTaskItem()
        {
            // The clock is read once so start and due come from the same instant. DateTime.Now has
            // Local kind, so ToUniversalTime below converts from the local zone.
            DateTime now = DateTime.Now;

            DateTime start = now.AddDays(-1);
            // Called at 14:00 on day D, start is 14:00 on D-1 and due is 14:00 on D, which is the
            // moment of the call, so the task is at or past due once shown.
            DateTime due = start.AddDays(1);

            // Categories are an empty array but attendees are null, and percent starts at 0.
            return new TaskItem(new TaskComposer(
                parentTask: null,
                recurrence: null,

                created: DateTime.UtcNow,

                start: DateTime.SpecifyKind(start, DateTimeKind.Unspecified),
                startUtc: start.ToUniversalTime(),
                startTimeZone: TimeZoneInfo.Local,

                end: DateTime.SpecifyKind(due, DateTimeKind.Unspecified),
                endUtc: due.ToUniversalTime(),
                endTimeZone: TimeZoneInfo.Local,

                DateTime.MinValue,
                percent: 0,
                status: ScheduleStatus.Tentative,
                summary: "Task 1",
                description: "Task description",
                location: string.Empty,
                calendar: null,
                categoryNames: new string[0],
                attendees: null,
                organizerDisplayName: string.Empty,
                organizerAddress: null,
                scheduleClass: ScheduleClass.None,
                transparency: ScheduleTransparency.Transparent,
                new TimeSpan(-1),
                nextReminder: DateTime.MaxValue,
                recurrenceId: DateTime.MinValue,
                recurrenceIdUtc: DateTime.MinValue,
                recurrenceIdTimeZone: TimeZoneInfo.Local,
                new RenriVel.Attachments.IAttachment[0]
            ));
        }

        public static TaskItem GetTaskItem2()
        {
            DateTime now = DateTime.Now;

            DateTime start = now.AddHours(5);
            // Called at 14:00, start is 19:00 the same day and due is 19:00 the next day. Called
            // after 19:00, the start rolls into the next day.
            DateTime due = start.AddDays(1);

            return new TaskItem(new TaskComposer(
                parentTask: null,
                recurrence: null,

                created: DateTime.UtcNow,

                start: DateTime.SpecifyKind(start, DateTimeKind.Unspecified),
                startUtc: start.ToUniversalTime(),
                startTimeZone: TimeZoneInfo.Local,

                end: DateTime.SpecifyKind(due, DateTimeKind.Unspecified),
                endUtc: due.ToUniversalTime(),
                endTimeZone: TimeZoneInfo.Local,

                DateTime.MinValue,
                percent: 0,
                status: ScheduleStatus.Tentative,
                summary: "Task 2",
                description: "Task description",
                location: string.Empty,
                calendar: null,
                categoryNames: new string[0],
                attendees: null,
                organizerDisplayName: string.Empty,
                organizerAddress: null,
                scheduleClass: ScheduleClass.None,
                transparency: ScheduleTransparency.Transparent,
                new TimeSpan(-1),
                nextReminder: DateTime.MaxValue,
                recurrenceId: DateTime.MinValue,
                recurrenceIdUtc: DateTime.MinValue,
                recurrenceIdTimeZone: TimeZoneInfo.Local,
                new RenriVel.Attachments.IAttachment[0]
            ));
        }
    }
}
