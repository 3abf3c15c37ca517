/*
 * Converts tasks read from a PST store into the application's TaskItem objects, including their
 * recurrence and its exceptions. CreateTaskItem builds the master task from the PST task and its
 * MSG form, and returns through an out parameter the recurrence pattern parsed by
 * CreateRecurrencePattern. CreateRecurringTaskItem takes that pattern together with the master. It
 * records deleted occurrences as exception dates and builds one TaskItem per modified occurrence
 * through ImportTaskItem, then adds those items to the target folder. All dates are read in the
 * local time zone, and each step writes verbose trace output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Independentsoft.Msg;

using Independentsoft.Pst;
using RenriVel.Storage.Application;
using RenriVel.Schedule;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Schedule;
using RenriVel.VObject;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Task;
using static RenriVel.Utils.Tracing;

namespace RenriVel.Importers.Pst
{
    /// <summary>
    /// Task Importer
    /// </summary>
    internal static class TaskImporter
    {
        #region Properties
        /// <summary>
        /// Identifies the binary extended property that CreateRecurrencePattern reads from the MSG
        /// form. When it is missing or has no value, the task is treated as not recurring.
        /// </summary>
        private static readonly ExtendedPropertyId PidLidTaskRecurrenceId = new ExtendedPropertyId(0x8116, StandardPropertySet.Task, PropertyType.Binary);
        #endregion


        /// <summary>
        /// Method is responsible for creating the TaskItem with all the desired properties
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static TaskItem CreateTaskItem(Independentsoft.Pst.Item item, out RecurrencePattern pattern, bool importCategories)
        {
            RenriVel.Storage.Application.Task.TaskItem wrapper;            

            // The cast throws InvalidCastException for any item that is not a PST task, so only
            // task items may be passed in.
            Independentsoft.Pst.Task pstWrapper = (Independentsoft.Pst.Task)item;

            // Get MSG File for supplemental properties
            Independentsoft.Msg.Message msgMessage = pstWrapper.GetMessageFile();

            ReportTrace("Creating task");

            DateTime startDate, dueDate, doneDate;            

            startDate = pstWrapper.StartDate;
            

            // if there is no due date, set to datetime min.  If there is no done date set it to datetime max
            dueDate = pstWrapper.DueDate == DateTime.MinValue ? DateTime.MinValue : pstWrapper.DueDate;
            // A missing due date stays MinValue and a missing completion date becomes MaxValue.
            // Both sentinels reach the composer unchanged, and the due date is also converted to
            // UTC.
            doneDate = pstWrapper.DateCompleted == DateTime.MinValue ? DateTime.MaxValue : pstWrapper.DateCompleted;
            

            // Default to the local timezone
            TimeZoneInfo timezone = TimeZoneInfo.Local;            

            // Convert status
            ScheduleStatus status;

            // The same status table appears in ImportTaskItem, so the two must be changed
            // together. Any status value not listed falls back to NotStarted.
            switch (pstWrapper.Status)
            {
                case Independentsoft.Pst.TaskStatus.NotStarted:
                    status = ScheduleStatus.NotStarted;
                    break;
                case Independentsoft.Pst.TaskStatus.InProgress:
                    status = ScheduleStatus.InProcess;
                    break;
                case Independentsoft.Pst.TaskStatus.Complete:
                    status = ScheduleStatus.Completed;
                    break;
                case Independentsoft.Pst.TaskStatus.WaitingOnObtuseParty:
                    status = ScheduleStatus.Cancelled;
                    break;
                case Independentsoft.Pst.TaskStatus.Delegated:
                    status = ScheduleStatus.Tentative;
                    break;
                default:
                    status = ScheduleStatus.NotStarted;
                    break;
            }

            var categories = new List<string>();            
            // With importCategories false, an empty list is passed, so the task gets no
            // categories.
            if (importCategories)
            {
                ReportTrace("Fetching task categories");
                Helper.FetchCategories(pstWrapper, categories);
            }
            
            ReportTrace("Fetching task attachments");
            List<RenriVel.Attachments.IAttachment> attachments = new List<RenriVel.Attachments.IAttachment>();
            // Attachments and attendees are always fetched, whatever the category flag says.
            Helper.FetchAttachments(pstWrapper, attachments);            

            ReportTrace("Fetching Attendees");
            List<RenriVel.Schedule.Attendee.Attendee> attendees = new List<RenriVel.Schedule.Attendee.Attendee>();
            Helper.FetchAttendee(pstWrapper, attendees);
            
           
            Uri organizerMailTo = null;
            // If "mailto:" plus the sender address does not form a valid absolute URI, TryCreate
            // returns false and leaves organizerMailTo null. The composer then receives null
            // rather than an exception being thrown.
            Uri.TryCreate("mailto:" + msgMessage.SenderEmailAddress, UriKind.Absolute, out organizerMailTo);

            // The master gets no uid and no recurrence rule here; recurrence is applied to the
            // built item afterwards. Start and due dates are read as local time and converted to
            // UTC with that same zone. PercentComplete is a fraction, scaled and truncated, so
            // 0.755 gives 75. Without a reminder, the delta is one negative tick and the reminder
            // time is default(DateTime).
            TaskComposer composer = new TaskComposer(
                uid: null,
                recurrenceRule: null,
                //-------------
                created:  pstWrapper.CreationTime,

                startLocal: startDate,
                startTime: TimeZoneConvert.ConvertTimeToUtc(startDate, timezone),
                startTimeZone: timezone,
                //--
                endDateLocal: dueDate,
                endDateTime: TimeZoneConvert.ConvertTimeToUtc(dueDate, timezone),
                endDateTimeZone: timezone,

                //--
                completeDate: doneDate,

                //--
                percentComplete: (int)(pstWrapper.PercentComplete * 100),

                //--
                status: status,

                //--
                summary: pstWrapper.Subject ?? String.Empty,

                //--
                description: pstWrapper.Body ?? String.Empty,
                //--
                location: String.Empty,
                //--
                categories: categories,

                //--
                calendar: null,
                attendees: attendees,

                //--
                organizerName: msgMessage.SenderName ?? String.Empty,
                organizerEmailAddress: organizerMailTo,

                //--
                scheduleClass: new ScheduleClass(StandardScheduleClass.Public),
                transparency: ScheduleTransparency.Opaque,

                //--
                remindDelta: pstWrapper.IsReminderSet ? new TimeSpan(0, pstWrapper.ReminderMinutesBeforeStart, 0) : new TimeSpan(-1),
                remindTime: pstWrapper.IsReminderSet ? pstWrapper.ReminderTime : default(DateTime),
                originalStartTimeLocal: default(DateTime),
                originalStartTimeUtc: default(DateTime),
                originalStartTimeZone: TimeZoneConvert.Floating,
                attachments: attachments);
            ReportTrace("Task Composer created");


            wrapper = new TaskItem(composer);
            // The out parameter is always assigned, and it is null for a task without recurrence
            // data.
            pattern = CreateRecurrencePattern(pstWrapper);

            // Add the recurrence on the new wrapper
            if (pattern != null)
            {
                // SpecifyKind keeps the parsed clock value but clears any UTC or Local tag.
                wrapper.Recurrence.RecurrenceStart = DateTime.SpecifyKind(pattern.StartDate, DateTimeKind.Unspecified);
                // A duration is set only when the pattern has an end date and is not never-ending.
                // For example, an end ten days after the start gives a ten-day duration. Otherwise
                // the TaskItem's own value is left in place.
                if (pattern.EndDate != null && pattern.EndType != EndType.NeverEnd)
                {
                    wrapper.Recurrence.RecurrenceDuration = pattern.EndDate.Value - pattern.StartDate;
                }
                // Start and duration are set before the rest of the pattern is applied.
                Helper.SetRecurrence(wrapper, pattern);
            }

            // Apply reminders
            if (pstWrapper.IsReminderSet)
            {
                // For a task with a reminder, the reminder is dismissed right after the item is
                // built, while the delta and time still come from the composer.
                wrapper.DismissReminder();
            }

            return wrapper;
        }

        /// <summary>
        /// Create recurrence pattern for the given item.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static RecurrencePattern CreateRecurrencePattern(Independentsoft.Pst.Task item)
        {
            Independentsoft.Msg.Message msgMessage = item.GetMessageFile();
            // Read from the MSG form, since the recurrence blob is an extended property there.
            var taskRecurrenceId = msgMessage.ExtendedProperties[PidLidTaskRecurrenceId];

            if (taskRecurrenceId != null && taskRecurrenceId.Value != null)
            {
                int offset;
                RecurrencePattern repeat = new RecurrencePattern();
                repeat.Parse(taskRecurrenceId.Value, out offset);


                ReportTrace("TASK : removing modified items from deleted");
                // Deleted entries are matched to modified instances by calendar day only, ignoring
                // the time. For example, an instance whose original start was day D at 09:00
                // removes a deleted entry for day D at any time. The occurrence is then recorded
                // as an override rather than also as a deletion.
                if (repeat.ModifiedDates != null && repeat.DeletedDates != null)
                {

                    for (int i = 0; i < repeat.ModifiedInstances.Length; i++)
                    {
                        DateTime checkModified = repeat.ModifiedInstances[i].OriginalStartDate;
                        repeat.DeletedDates.RemoveAll(deleted =>
                        {
                            return deleted.Year == checkModified.Year &&
                                deleted.Month == checkModified.Month &&
                                deleted.Day == checkModified.Day;
                        });
                    }
                }

                return repeat;
            }

            return null;
        }

        public static void CreateRecurringTaskItem(Independentsoft.Pst.Task task, RenriVel.Storage.Application.Folder target, TaskItem parent, RecurrencePattern recurrencePattern)
        {
            // A null pattern, as returned for non-recurring tasks, leaves the parent unchanged.
            if (recurrencePattern != null)
            {
                ReportTrace("TASK : adding deleted ");
                if (recurrencePattern.DeletedDates != null)
                {
                    foreach (DateTime date in recurrencePattern.DeletedDates)
                    {
                        // Each deleted date grows ExceptionRecurrenceIds by one through
                        // Array.Resize and writes the new array back. The parent's recurrence
                        // arrays must therefore be non-null before this runs.
                        int current = parent.Recurrence.ExceptionRecurrenceIds.Length;
                        DateTime[] deletedDates = parent.Recurrence.ExceptionRecurrenceIds;
                        Array.Resize(ref deletedDates, current + 1);
                        // The date comes from the deleted entry and the time of day from the task
                        // start. For example, day D with a start at 14:30:00 gives D 14:30:00,
                        // with milliseconds dropped.
                        deletedDates[current] = new DateTime(date.Year, date.Month, date.Day, task.StartDate.Hour, task.StartDate.Minute, task.StartDate.Second);
                        parent.Recurrence.ExceptionRecurrenceIds = deletedDates;
                    }
                }

                ReportTrace("TASK : adding modified items");
                if (recurrencePattern.ModifiedDates != null)
                {
                    // Created items are added to the folder in one AddRange after the loop, so an
                    // exception partway through adds none of them to the folder.
                    List<TaskItem> created = new List<TaskItem>();
                    foreach (RecurrencePatternModifiedInstance modified in recurrencePattern.ModifiedInstances)
                    {
                        TaskItem item = ImportTaskItem(task, modified, parent, modified.OriginalStartDate);
                        created.Add(item);

                        // Appends the occurrence's original start to OverriddenRecurrenceIds,
                        // matching the originalStartTime given to the separate item built just
                        // above.
                        int current = parent.Recurrence.OverriddenRecurrenceIds.Length;
                        DateTime[] origDates = parent.Recurrence.OverriddenRecurrenceIds;
                        Array.Resize(ref origDates, current + 1);
                        parent.Recurrence.OverriddenRecurrenceIds = origDates;
                        parent.Recurrence.OverriddenRecurrenceIds[current] = modified.OriginalStartDate;
                    }
                    target.TaskItems.AddRange(created);
                }
            }
        }

        /// <summary>
        /// Builds the item for one modified occurrence. Dates, status and the reminder base come
        /// from the original PST task, fields present in the modified values override the parent's,
        /// and the remaining fields are taken from the parent.
        /// </summary>
        public static TaskItem ImportTaskItem(Independentsoft.Pst.Task originalItem, RecurrencePatternModifiedInstance modified, TaskItem parent, DateTime originalDate)
        {
            // Default to the local timezone
            TimeZoneInfo timezone = TimeZoneInfo.Local;

            ReportTrace("Creating modified task");
            DateTime startDate, dueDate, doneDate;

            startDate = originalItem.StartDate;
            
            // if there is no due date or no done date, set it to datetime max
            dueDate = originalItem.DueDate == DateTime.MinValue ? DateTime.MaxValue : originalItem.DueDate;
            // Unlike CreateTaskItem, a missing due date becomes MaxValue here, so the master and
            // its occurrences can carry different sentinels.
            doneDate = originalItem.DateCompleted == DateTime.MinValue ? DateTime.MaxValue : originalItem.DateCompleted;

            // Convert status
            ScheduleStatus status;

            // Same status table as in CreateTaskItem.
            switch (originalItem.Status)
            {
                case Independentsoft.Pst.TaskStatus.NotStarted:
                    status = ScheduleStatus.NotStarted;
                    break;
                case Independentsoft.Pst.TaskStatus.InProgress:
                    status = ScheduleStatus.InProcess;
                    break;
                case Independentsoft.Pst.TaskStatus.Complete:
                    status = ScheduleStatus.Completed;
                    break;
                case Independentsoft.Pst.TaskStatus.WaitingOnObtuseParty:
                    status = ScheduleStatus.Cancelled;
                    break;
                case Independentsoft.Pst.TaskStatus.Delegated:
                    status = ScheduleStatus.Tentative;
                    break;
                default:
                    status = ScheduleStatus.NotStarted;
                    break;
            }

            // Set modified values
            ReportTrace("Changing modified values");
            // Each field uses the modified value when its key is present and otherwise the
            // parent's current value. The text fields are taken through ToString.
            string subject = modified.ModifiedValues.ContainsKey(ModifiedItemType.Subject) ? modified.ModifiedValues[ModifiedItemType.Subject].ToString() : parent.Summary;
            string body = modified.ModifiedValues.ContainsKey(ModifiedItemType.ExceptionalBody) ? modified.ModifiedValues[ModifiedItemType.ExceptionalBody].ToString() : parent.Description;
            string location = modified.ModifiedValues.ContainsKey(ModifiedItemType.Location) ? modified.ModifiedValues[ModifiedItemType.Location].ToString() : parent.Location;
            // The stored delta is unboxed as int. The fallback uses only the Minutes component of
            // the parent's advance, so an advance of 1 h 30 min gives 30.
            int reminderTime = modified.ModifiedValues.ContainsKey(ModifiedItemType.ReminderDelta) ? (int)modified.ModifiedValues[ModifiedItemType.ReminderDelta] : parent.ReminderAdvance.Minutes;
            // These stay null when the occurrence does not override them, which keeps "unchanged"
            // distinct from an explicit false or status.
            bool? reminderSet = modified.ModifiedValues.ContainsKey(ModifiedItemType.Reminder) ? (bool?)modified.ModifiedValues[ModifiedItemType.Reminder] : null;
            BusyStatus? busyStatus = modified.ModifiedValues.ContainsKey(ModifiedItemType.BusyStatus) ? (BusyStatus?)modified.ModifiedValues[ModifiedItemType.BusyStatus] : null;

            // Get MSG File for supplemental properties
            Independentsoft.Msg.Message pstMessage = originalItem.GetMessageFile();
            Uri organizerMailTo = null;
            // As in CreateTaskItem, an address that does not form a valid URI leaves
            // organizerMailTo null.
            Uri.TryCreate("mailto:" + pstMessage.SenderEmailAddress, UriKind.Absolute, out organizerMailTo);

            // Categories, attendees and attachments are taken from the parent. Transparency
            // follows an overridden busy status, or the parent's otherwise. A reminder delta is
            // set when either the original or the override enables a reminder, but the reminder
            // time comes only from the original. The original start is converted with the local
            // zone and identifies which occurrence this item replaces.
            TaskComposer composer = new TaskComposer(
                uid: parent,
                recurrenceRule: null,
                //-------------
                created: originalItem.CreationTime,

                startLocal: startDate,
                startTime: TimeZoneConvert.ConvertTimeToUtc(startDate, timezone),
                startTimeZone: timezone,
                //--
                endDateLocal: dueDate,
                endDateTime: TimeZoneConvert.ConvertTimeToUtc(dueDate, timezone),
                endDateTimeZone: timezone,

                //--
                completeDate: doneDate,

                //--
                percentComplete: (int)(originalItem.PercentComplete * 100),

                //--
                status: status,

                //--
                summary: subject,

                //--
                description: body,
                //--
                location: location,
                //--
                categories: parent.CategoryNames,

                //--
                calendar: null,
                attendees: parent.Attendees,

                //--
                organizerName: originalItem.SenderName ?? String.Empty,
                organizerEmailAddress: organizerMailTo,

                //--
                scheduleClass: new ScheduleClass(StandardScheduleClass.Public),
                transparency: busyStatus != null ? Helper.GetScheduleTransparency(busyStatus) : parent.Transparency,

                //--
                remindDelta: originalItem.IsReminderSet || (reminderSet ?? false) ? new TimeSpan(0, reminderTime, 0) : new TimeSpan(-1),
                remindTime: originalItem.IsReminderSet ? originalItem.ReminderTime : default(DateTime),

                //--
                originalStartTimeLocal: originalDate,
                originalStartTimeUtc: TimeZoneConvert.ConvertTimeToUtc(originalDate, timezone),
                originalStartTimeZone: timezone,

                attachments: parent.Attachments);
            ReportTrace("TaskComposer for modified item created");

            TaskItem wrapper = new TaskItem(composer);
            
            // Apply reminders
            if (originalItem.IsReminderSet)
            {
                // As for the master, a task with a reminder has it dismissed once the item is
                // built.
                wrapper.DismissReminder();
            }

            return wrapper;
        }

        private static void ReportTrace(string message)
        {
            // Writes only when ImportTrace.TraceVerbose is true, under this class's category.
            // Because this method belongs to the class, calls here resolve to it rather than to
            // the statically imported Tracing members.
            Trace.WriteLineIf(ImportTrace.TraceVerbose, message, "PST Import - TaskImporter");
        }
    }
}
