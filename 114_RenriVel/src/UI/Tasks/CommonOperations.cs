/*
 * Applies bulk edits to tasks (due date, status and reminder) and maps each filter type to the
 * query condition that selects its tasks. Each bulk method copies its input into a list first and
 * then changes the tasks one at a time. SetDueDate collects per-task update failures and keeps
 * going.
 */
using RenriVel.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.TimeZone;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Note.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Task.Query;
using RenriVel.UI.Tasks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace RenriVel.UI.Tasks
{
    public static class CommonOperations
    {
        #region Folder Operations

        /// <summary>
        /// Returns the exception for each task that failed to update, in input order. An empty list
        /// means every task was changed.
        /// </summary>
        public static IReadOnlyList<CanUpdateItemFailedException> SetDueDate(IEnumerable<TaskItem> tasks, DateTime dueDate)
        {
            List<CanUpdateItemFailedException> errors = new List<CanUpdateItemFailedException>();

            // Only the kind is relabelled as Unspecified; the clock value is not shifted. This
            // matches the floating time zone assigned below.
            DateTime floatingEndDate = DateTime.SpecifyKind(dueDate, DateTimeKind.Unspecified);

            foreach (var task in tasks.ToList())
            {
                try
                {
                    task.BeginUpdate();
                    // If a task starts on day 10 and gets a due date on day 8, both its start and
                    // end become day 8, so the start never ends up after the end.
                    if (floatingEndDate < task.StartLocal)
                    {
                        task.StartTimeZone = TimeZoneConvert.Floating;
                        task.Start = floatingEndDate;
                    }

                    task.EndTimeZone = TimeZoneConvert.Floating;
                    task.End = floatingEndDate;

                    task.EndUpdate();
                }
                catch (CanUpdateItemFailedException ex)
                {
                    errors.Add(ex);
                }
            }

            return errors;
        }
        /// <summary>
        /// Unlike SetDueDate, this sets EndLocal directly with the date marked Local and leaves the
        /// start unchanged.
        /// </summary>
        public static void SetCustomDueDate(IEnumerable<TaskItem> tasks, DateTime dueDate)
        {
            foreach (var task in tasks.ToList())
            {
                task.EndLocal = DateTime.SpecifyKind(dueDate, DateTimeKind.Local);
            }
        }

        public static void SetStatus(IEnumerable<TaskItem> tasks, ScheduleStatus status)
        {
            foreach (var task in tasks.ToList())
            {
                // Tasks in read-only folders are skipped, and nothing is reported for them.
                if (!task.Folder.IsReadOnly)
                {
                    task.UserStatus = status;
                }
            }
        }

        public static void SetReminder(IEnumerable<TaskItem> tasks, TimeSpan reminderAdvance)
        {
            var t = tasks.ToList();

            // An advance of exactly -1 tick dismisses existing reminders instead of scheduling new
            // ones.
            if (reminderAdvance.Ticks == -1)
            {
                foreach (var task in t)
                {
                    if (task.HasReminder)
                    {
                        task.DismissReminder();
                    }
                }
                return;
            }

            // Now is read once, so every task gets the same instant: a 15-minute advance at 9:00
            // sets all reminders to 9:15.
            var nextAlarm = DateTime.Now + reminderAdvance;

            foreach (var task in t)
            {
                task.NextReminderLocal = nextAlarm;
            }
        }

        #endregion

        #region Tasks

        #region Pseudo Folders

        public static QueryCondition GetQueryForFilteredFolderType(this FilterType type, Settings.Settings settings)
        {
            switch (type)
            {
                case FilterType.Upcoming:
                    int range = settings.ShowUpcomingTasksWithin;
                    // int.MaxValue means no limit, and checking for it keeps AddDays from throwing
                    // on an out-of-range date. With a range of 7, only tasks due before midnight
                    // seven days from today match.
                    QueryCondition getRange = range == int.MaxValue ?
                        (QueryCondition)new TrueQuery() :
                        new DueBeforeQuery(DateTime.Today.AddDays(range));
                    return BooleanQuery.MatchAll(
                        new NotQuery(new StatusQuery(ScheduleStatus.Cancelled)),
                        new NotQuery(new StatusQuery(ScheduleStatus.Completed)),
                        getRange
                    );
                case FilterType.All:
                    {
                        if (!settings.ShowCompletedTasksInAll)
                        {
                            return new NotQuery(new StatusQuery(ScheduleStatus.Completed));
                        }

                        // When completed tasks are shown, All adds no condition at all.
                        return null;
                    }
                // Cancelled tasks match here, even though Upcoming excludes them.
                case FilterType.OnHold:
                    return BooleanQuery.MatchAny(
                        new StatusQuery(ScheduleStatus.Deferred),
                        new StatusQuery(ScheduleStatus.Cancelled)
                    );
                case FilterType.Completed:
                    // Completed is matched by the IsCompleted flag rather than by status, unlike the
                    // other filters.
                    return new ItemFlagsQuery((ItemFlags)RenriVel.Storage.Schedule.ScheduleObjectFlags.IsCompleted);
                // Unknown filter types get no condition.
                default:
                    return null;
            }
        }

        #endregion

        #endregion
    }
}
