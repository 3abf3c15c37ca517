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
        /// <summary>
        /// Builds a task that started a day ago and is due now, so at any later moment the preview
        /// shows it as reaching or past its due time.
        /// </summary>
        public static TaskItem GetTaskItem()
        {
            DateTime now = DateTime.Now;

            DateTime start = now.AddDays(-1);
            // Due is start plus one day, which is the current time; for example, start at 09:00
            // yesterday gives due at 09:00 today.
            DateTime due = start.AddDays(1);

            return new TaskItem(new TaskComposer(
                original: null,
                recurrenceRule: null,

                dateCreated: DateTime.UtcNow,

                startDate: DateTime.SpecifyKind(start, DateTimeKind.Unspecified),
                startDateUtc: start.ToUniversalTime(),
                startTimeZone: TimeZoneInfo.Local,

                dueDate: DateTime.SpecifyKind(due, DateTimeKind.Unspecified),
                dueDateUtc: due.ToUniversalTime(),
                dueTimeZone: TimeZoneInfo.Local,

                DateTime.MinValue,
                progress: 0,
                status: ScheduleStatus.Tentative,
                summary: "Task 1",
                description: "Task description",
                location: string.Empty,
                icalResource: null,
                categories: new string[0],
                attendees: null,
                organizer: string.Empty,
                organizerUrl: null,
                scheduleClass: ScheduleClass.None,
                transparency: ScheduleTransparency.Transparent,
                new TimeSpan(-1),
                lastUpdate: DateTime.MaxValue,
                lastOccurrence: DateTime.MinValue,
                recurrenceId: DateTime.MinValue,
                recurrenceIdTimeZone: TimeZoneInfo.Local,
                new RenriVel.Attachments.IAttachment[0]
            ));
        }

        /// <summary>
        /// Builds a task starting five hours from now and due a day after that, so it shows as
        /// upcoming and not yet due.
        /// </summary>
        public static TaskItem GetTaskItem2()
        {
            DateTime now = DateTime.Now;

            DateTime start = now.AddHours(5);
            // For example, if now is 09:00, start is 14:00 today and due is 14:00 tomorrow.
            DateTime due = start.AddDays(1);

            return new TaskItem(new TaskComposer(
                original: null,
                recurrenceRule: null,

                dateCreated: DateTime.UtcNow,

                startDate: DateTime.SpecifyKind(start, DateTimeKind.Unspecified),
                startDateUtc: start.ToUniversalTime(),
                startTimeZone: TimeZoneInfo.Local,

                dueDate: DateTime.SpecifyKind(due, DateTimeKind.Unspecified),
                dueDateUtc: due.ToUniversalTime(),
                dueTimeZone: TimeZoneInfo.Local,

                DateTime.MinValue,
                progress: 0,
                status: ScheduleStatus.Tentative,
                summary: "Task 2",
                description: "Task description",
                location: string.Empty,
                icalResource: null,
                categories: new string[0],
                attendees: null,
                organizer: string.Empty,
                organizerUrl: null,
                scheduleClass: ScheduleClass.None,
                transparency: ScheduleTransparency.Transparent,
                new TimeSpan(-1),
                lastUpdate: DateTime.MaxValue,
                lastOccurrence: DateTime.MinValue,
                recurrenceId: DateTime.MinValue,
                recurrenceIdTimeZone: TimeZoneInfo.Local,
                new RenriVel.Attachments.IAttachment[0]
            ));
        }
    }
}
