/*
 * Turns a task read from a PST file into the application's TaskItem and rebuilds its recurrence.
 * CreateTaskItem maps the PST fields into a TaskComposer, then parses the task's binary recurrence
 * property through CreateRecurrencePattern, and hands the parsed pattern back to the caller. The
 * caller then passes that pattern and the new parent item to CreateRecurringTaskItem. That method
 * writes each deleted occurrence as an exception id on the parent and builds every modified
 * occurrence with ImportTaskItem, which starts from the parent's values and takes the instance's
 * overrides. The resulting items are queued for import.
 */
using System.Collections.Generic;
using System.Diagnostics;
using RenriVel.Attachments;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.VObject;
using TaskStatus = Independentsoft.Pst.TaskStatus;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using System;

namespace RenriVel.Import.Pst
{
    /// <summary>
    /// Stateless helper whose only shared data is the read-only property id at the bottom, used to
    /// locate the recurrence blob.
    /// </summary>
    static class TaskImporter
    {
        /// <summary>
        /// Creates Task Item from pst item
        /// </summary>
        /// <param name="item">Pst item</param>
        /// <out name="pattern">New Task recurrence pattern or null</out>
        public static TaskItem CreateTaskItem(Independentsoft.Pst.Item item, out RecurrencePattern pattern)
        {
            // The cast throws if the item is not a PST task, so callers must only route task items
            // here.
            Independentsoft.Pst.Task importItem = (Independentsoft.Pst.Task)item;
            Independentsoft.Msg.Message message = item.GetMessageFile();
            ReportTrace("Creating task");
            DateTime startDate = importItem.StartDate;
            // A missing due date stays DateTime.MinValue and is passed on unchanged to the
            // composer's end fields.
            DateTime dueDate = importItem.DueDate == DateTime.MinValue ? DateTime.MinValue : importItem.DueDate;
            // A missing completion date, which the PST item reports as DateTime.MinValue, is
            // stored as DateTime.MaxValue.
            DateTime dateCompleted = importItem.DateCompleted == DateTime.MinValue
                ? DateTime.MaxValue
                : importItem.DateCompleted;
            // Every PST time is read as local wall-clock time, and the matching UTC values are
            // derived from the machine's local zone.
            TimeZoneInfo timezoneInfo = TimeZoneInfo.Local;

            // Maps the PST status onto ScheduleStatus with the pairs listed below; any other value
            // falls back to NeedsAction.
            ScheduleStatus status;
            switch (importItem.Status)
            {
                case TaskStatus.NotStarted:
                    status = ScheduleStatus.NeedsAction;
                    break;
                case TaskStatus.InProgress:
                    status = ScheduleStatus.InProcess;
                    break;
                case TaskStatus.WaitingOnSomeoneElse:
                    status = ScheduleStatus.Cancelled;
                    break;
                case TaskStatus.Deferred:
                    status = ScheduleStatus.Completed;
                    break;
                case TaskStatus.Completed:
                    status = ScheduleStatus.Passed;
                    break;
                default:
                    status = ScheduleStatus.NeedsAction;
                    break;
            }
            // The helpers fill these lists in place, and the lists are then handed to the
            // composer.
            List<string> categories = new List<string>();
            ReportTrace("Fetching task categories");
            Helper.FetchCategories(importItem, categories);
            ReportTrace("Fetching task attachments");
            List<IAttachment> attachments = new List<IAttachment>();
            Helper.FetchAttachments(importItem, attachments);
            ReportTrace("Fetching Attendees");
            List<Attendee> attendees = new List<Attendee>();
            Helper.FetchAttendee(importItem, attendees);
            Uri uri = null;
            // The result of TryCreate is ignored: if the sender address does not form an absolute
            // URI, uri is left null and the task gets no originator URI.
            Uri.TryCreate("mailto:" + message.SenderEmailAddress, UriKind.Absolute, out uri);

            // A null first argument makes this a top-level item, unlike ImportTaskItem, which
            // passes the parent here. The fraction complete is scaled to a whole percentage, so
            // 0.5 becomes 50. Without a reminder, the advance is a TimeSpan of minus one tick and
            // the reminder time is default(DateTime).
            TaskComposer task = new TaskComposer(
                null,
                null,
                item.CreationTime,
                startDate, // Dtstart
                TimeZoneConvert.ConvertTimeToUtc(startDate, timezoneInfo),
                timezoneInfo,
                dueDate, // Dtend
                TimeZoneConvert.ConvertTimeToUtc(dueDate, timezoneInfo),
                timezoneInfo,
                dateCompleted,
                (int) (importItem.PercentComplete * 100),
                status,
                item.Subject ?? string.Empty, // Summary
                item.Body ?? string.Empty, // Description
                string.Empty, // location
                null,
                categories,
                attendees,
                (message.SenderName ?? string.Empty), // Originator
                uri, //OriginatorUri
                new ScheduleClass(StandardScheduleClass.Public), // Class
                ScheduleTransparency.Transparent, // Transparency
                importItem.IsReminderSet
                    ? TimeSpan.FromMinutes(importItem.ReminderMinutesBeforeStart)
                    : new TimeSpan(-1),
                importItem.IsReminderSet ? importItem.ReminderTime : new DateTime(),
                DateTime.MinValue, // Recurrenceid
                DateTime.MinValue, // Eventstamp
                TimeZoneConvert.Floating,
                attachments,
                item.LastModificationTime
                );

            ReportTrace("Task Composer created");
            TaskItem importedItem = new TaskItem(task);
        
            // The pattern is also returned through the out parameter so the caller can later pass
            // it to CreateRecurringTaskItem together with this item.
            pattern = CreateRecurrencePattern(importItem);
            if (pattern != null)
            {
                // Only the DateTimeKind is cleared; the clock value of the recurrence start is
                // kept as parsed.
                importedItem.Recurrence.RecurrenceStart = DateTime.SpecifyKind(pattern.StartDate, DateTimeKind.Unspecified);
                // A duration is set only for a pattern that has an end date and does not run
                // forever; for example, a start on day 1 and an end on day 11 give a duration of
                // ten days.
                if (pattern.EndDate != null && pattern.EndType != EndType.NeverEnd)
                {
                    importedItem.Recurrence.RecurrenceDuration = pattern.EndDate.Value - pattern.StartDate;
                }
                Helper.SetRecurrence(importedItem, pattern);
            }
            if (importItem.IsReminderSet)
            {
                // When the PST task has a reminder, the reminder of the new item is dismissed
                // right after it is created.
                importedItem.DismissReminder();
            }

            return importedItem;
        }

        private static RecurrencePattern CreateRecurrencePattern(Independentsoft.Pst.Task item)
        {
            // The value is looked up by the binary Task-set property id declared at the end of the
            // class; when it is absent or empty, the method returns null and the task is treated
            // as non-recurring.
            var data = item.GetMessageFile().ExtendedProperties[PidLidTaskRecurrenceId];
            if (data != null && data.Value != null)
            {
                int start = 0;
                RecurrencePattern rp = new RecurrencePattern();
                // The out offset from Parse is not used.
                rp.Parse(data.Value, out start);

                // remove deleted events so we don't add exceptions to calendar
                ReportTrace("TASK : removing modified items from deleted");
                if (rp.ModifiedDates != null && rp.DeletedDates != null)
                {
                    // A deleted date is dropped when it falls on the same year, month and day as a
                    // modified instance's original start, whatever the time of day.
                    for (int i = 0; i < rp.ModifiedInstances.Length; i++)
                    {
                        DateTime dt = rp.ModifiedInstances[i].OriginalStartDate;
                        rp.DeletedDates.RemoveAll((deleted) => deleted.Year == dt.Year && deleted.Month == dt.Month && deleted.Day == dt.Day);
                    }
                }

                return rp;
            }
            return null;
        }

        /// <summary>
        /// Creates recurring task item
        /// </summary>
        /// <param name="task">Pst Task</param>
        /// <param name="parent">Recurring Task</param>
        public static void CreateRecurringTaskItem(Independentsoft.Pst.Task task, ImportQueue importQueue, TaskItem parent, RecurrencePattern recurrencePattern)
        {
            // A null pattern adds nothing to the parent.
            if (recurrencePattern != null)
            {
                ReportTrace("TASK : adding deleted ");
                if (recurrencePattern.DeletedDates != null)
                {
                    foreach (DateTime date in recurrencePattern.DeletedDates)
                    {
                        // recurrence ids are saved just with date and time events
                        int length = parent.Recurrence.ExceptionRecurrenceIds.Length;
                        DateTime[] newRecurrences = parent.Recurrence.ExceptionRecurrenceIds;
                        Array.Resize(ref newRecurrences, length + 1);
                        newRecurrences[length] = new DateTime(date.Year, date.Month, date.Day, task.StartDate.Hour, task.StartDate.Minute,
                            task.StartDate.Second);
                        parent.Recurrence.ExceptionRecurrenceIds = newRecurrences;
                    }
                }
                ReportTrace("TASK : adding modified items");
                if (recurrencePattern.ModifiedDates != null)
                {
                    // add modified events
                    foreach (RecurrencePatternModifiedInstance instance in recurrencePattern.ModifiedInstances)
                    {
                    // Each modified occurrence becomes its own TaskItem tied to the parent through
                    // its original start date and is queued with the value 100.
                    TaskItem modifiedEvent = ImportTaskItem(task, instance, parent, instance.OriginalStartDate);
                    importQueue.Add(modifiedEvent, 100);
                    }
                }
            }
        }

        /// <summary>
        /// Imports recurring modified task
        /// </summary>
        /// <param name="originalItem">Original pst item</param>
        /// <param name="modified">modified item</param>
        /// <param name="parent">parent recurring event</param>
        /// <param name="originalDate">Original date of modified event</param>
        public static TaskItem ImportTaskItem(
            Independentsoft.Pst.Task originalItem,
            RecurrencePatternModifiedInstance modified,
            TaskItem parent,
            DateTime originalDate)
        {
            // Start, due and completion dates are taken from the original PST task, not from the
            // modified instance.
            TimeZoneInfo timezoneInfo = TimeZoneInfo.Local;
            ReportTrace("Creating modified task");
            DateTime startDate = originalItem.StartDate;
            // Unlike CreateTaskItem, a missing due date here becomes DateTime.MaxValue.
            DateTime dueDate = originalItem.DueDate == DateTime.MinValue ? DateTime.MaxValue : originalItem.DueDate;
            DateTime dateCompleted = originalItem.DateCompleted == DateTime.MinValue
                ? DateTime.MaxValue
                : originalItem.DateCompleted;
            ScheduleStatus status;
            switch (originalItem.Status)
            {
                case TaskStatus.NotStarted:
                    status = ScheduleStatus.NeedsAction;
                    break;
                case TaskStatus.InProgress:
                    status = ScheduleStatus.InProcess;
                    break;
                case TaskStatus.WaitingOnSomeoneElse:
                    status = ScheduleStatus.Cancelled;
                    break;
                case TaskStatus.Deferred:
                    status = ScheduleStatus.Completed;
                    break;
                case TaskStatus.Completed:
                    status = ScheduleStatus.Passed;
                    break;
                default:
                    status = ScheduleStatus.NeedsAction;
                    break;
            }
            ReportTrace("Changing modified values");
            // Each field uses the instance's override when the dictionary holds that key and
            // otherwise falls back to the parent item.
            string summary = modified.ModifiedValues.ContainsKey(ModifiedItemType.Subject)
                ? modified.ModifiedValues[ModifiedItemType.Subject].ToString()
                : parent.Summary;
            string description = modified.ModifiedValues.ContainsKey(ModifiedItemType.ExceptionalBody)
                ? modified.ModifiedValues[ModifiedItemType.ExceptionalBody].ToString()
                : parent.Description;
            string location = modified.ModifiedValues.ContainsKey(ModifiedItemType.Location)
                ? modified.ModifiedValues[ModifiedItemType.Location].ToString()
                : parent.Location;
            // Without an override, the parent's reminder advance is used in whole minutes, so a
            // 15-minute advance gives 15.
            int minutes = modified.ModifiedValues.ContainsKey(ModifiedItemType.ReminderDelta)
                ? (int)modified.ModifiedValues[ModifiedItemType.ReminderDelta]
                : (int)parent.ReminderAdvance.TotalMinutes;
            // Reminder and busy status stay null when not overridden, which lets the composer
            // arguments tell "no override" from an explicit value.
            bool? reminder = modified.ModifiedValues.ContainsKey(ModifiedItemType.Reminder)
                ? (bool?)modified.ModifiedValues[ModifiedItemType.Reminder]
                : null;
            BusyStatus? busyStatus = modified.ModifiedValues.ContainsKey(ModifiedItemType.BusyStatus)
                ? (BusyStatus?)modified.ModifiedValues[ModifiedItemType.BusyStatus]
                : null;

            Independentsoft.Msg.Message message = originalItem.GetMessageFile();
            Uri uri = null;
            Uri.TryCreate("mailto:" + message.SenderEmailAddress, UriKind.Absolute, out uri);


            // The reminder advance is set when the original task has a reminder or the override
            // turns one on; otherwise it is minus one tick. The recurrence id is the original
            // occurrence date, and its UTC form is passed as the event stamp. Categories,
            // attendees and attachments are those of the parent.
            TaskComposer task = new TaskComposer(
                parent,
                null,
                originalItem.CreationTime,
                startDate, // Dtstart
                TimeZoneConvert.ConvertTimeToUtc(startDate, timezoneInfo),
                timezoneInfo,
                dueDate, // Dtend
                TimeZoneConvert.ConvertTimeToUtc(dueDate, timezoneInfo),
                timezoneInfo,
                dateCompleted,
                (int) (originalItem.PercentComplete * 100),
                status,
                summary, // Summary
                description, // Description
                location, // location
                null,
                parent.CategoryNames,
                parent.Attendees,
                (originalItem.SenderName ?? string.Empty), // Originator
                uri,
                new ScheduleClass(StandardScheduleClass.Public), // Class
                busyStatus.HasValue ? Helper.GetScheduleTransparency(busyStatus) : parent.Transparency,
                (originalItem.IsReminderSet || (reminder != null && reminder.Value))
                    ? new TimeSpan(0, minutes, 0)
                    : new TimeSpan(-1),
                originalItem.IsReminderSet ? originalItem.ReminderTime : new DateTime(),
                originalDate, // Recurrenceid
                TimeZoneConvert.ConvertTimeToUtc(originalDate, timezoneInfo), // Eventstamp
                timezoneInfo,
                parent.Attachments
                );
            ReportTrace("TaskComposer for modified item created");
            TaskItem importedItem = new TaskItem(task);
            if (originalItem.IsReminderSet)
            {
                importedItem.DismissReminder();
            }
            return importedItem;
        }

        /// <summary>
        /// Logs trace messages
        /// </summary>
        /// <param name="message"></param>
        static void ReportTrace(string message)
        {
            // The message is written only when the import trace switch is at verbose level, under
            // the given category.
            Trace.WriteLineIf(ImportTrace.TraceSwitch.TraceVerbose, message, "PST Import - TaskImporter");
        }

        /// <summary>
        /// Binary property in the Task property set that holds the recurrence blob parsed by
        /// CreateRecurrencePattern.
        /// </summary>
        static readonly Independentsoft.Msg.ExtendedPropertyId PidLidTaskRecurrenceId =
           new Independentsoft.Msg.ExtendedPropertyId(33046, Independentsoft.Msg.StandardPropertySet.Task, Independentsoft.Msg.PropertyType.Binary);
    }
}
