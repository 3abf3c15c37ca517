/*
 * Imports Lightning tasks from a Thunderbird profile's local SQLite calendar store into task
 * folders of a target account. Import walks the calendar ids listed in the profile preferences'
 * sort order, keeps storage calendars that match the base path and hands each one to
 * ImportFromFile. That method reads the calendar's cal_todos rows in two passes: top-level rows
 * first, so recurring roots can be recorded by component UID, then rows carrying a recurrence id,
 * which look up a recorded parent. CreateTaskComposer turns each row into a TaskComposer, and the
 * counter and BackgroundWorker fields carry progress and cancellation across all calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Importers.Thunderbird.Ini;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Attachments;
using RenriVel.Schedule;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.VObject;
using System.Data.SQLite;
using static RenriVel.Utils.Tracing;

namespace RenriVel.Importers.Thunderbird.Lightning
{
    public class ThunderbirdTaskImport
    {
        /// <summary>
        /// Subfolder of the profile directory that holds local.sqlite.
        /// </summary>
        private const string CALENDAR_DIRECTORY = "calendar-data";
        private string ProfilePath { get; set; }

        /// <summary>
        /// Polled for CancellationPending and used for ReportProgress; on cancel,
        /// workerEventArgs.Cancel is set so the worker's caller sees the run as cancelled.
        /// </summary>
        private BackgroundWorker worker { get; set; }
        private DoWorkEventArgs workerEventArgs;

        /// <summary>
        /// Progress counters: totalItemCount is set per calendar by the COUNT query,
        /// importedItemCount grows by one per imported row, and lastImportedItemCount holds the
        /// value at the last report.
        /// </summary>
        private long totalItemCount;
        private long importedItemCount;
        private long lastImportedItemCount;

        /// <summary>
        /// Stores the profile root and the worker pair used for progress and cancellation; nothing
        /// is read until Import runs.
        /// </summary>
        public ThunderbirdTaskImport(string profilePath, BackgroundWorker worker, DoWorkEventArgs args)
        {
            this.ProfilePath = profilePath;
            this.worker = worker;
            this.workerEventArgs = args;
        }

        /// <summary>
        /// Returns without importing when the calendar-data directory or its local.sqlite file is
        /// absent, or when the preferences have no calendar.list.sortOrder entry.
        /// </summary>
        public void Import(Dictionary<string, string> ProfilePrefs, IAccountWithFolder targetAccount, string[] basePath, string[] targetPath)
        {
            var calendarDirectory = Path.Combine(ProfilePath, CALENDAR_DIRECTORY);
            if (!Directory.Exists(calendarDirectory))
                return;

            // The file name is fixed, so this one database is read for every calendar id.
            string file = Path.Combine(calendarDirectory, "local.sqlite");
            if (!File.Exists(file))
                return;

            if (!Directory.Exists(Path.Combine(ProfilePath, CALENDAR_DIRECTORY)))
                return;

            if (ProfilePrefs.ContainsKey("calendar.list.sortOrder"))
            {
                // The sort order is a space-separated list of calendar ids; each id keys the
                // calendar.registry.{id}.type and .name preferences.
                foreach (var id in ProfilePrefs["calendar.list.sortOrder"].Split(' '))
                {
                    // Cancellation is checked before each calendar; setting Cancel and returning
                    // skips the remaining calendars.
                    if (worker.CancellationPending)
                    {
                        workerEventArgs.Cancel = true;
                        return;
                    }

                    // Only calendars whose type is storage, compared case-insensitively, are read
                    // from local.sqlite; other types are skipped.
                    if (ProfilePrefs.ContainsKey(string.Format("calendar.registry.{0}.type", id)) &&
                        ProfilePrefs[string.Format("calendar.registry.{0}.type", id)].Equals("storage", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A missing name preference gives an empty name, which still reaches the
                        // basePath test below.
                        string name = ProfilePrefs.ContainsKey(string.Format("calendar.registry.{0}.name", id)) ?
                            ProfilePrefs[string.Format("calendar.registry.{0}.name", id)] : string.Empty;

                        // Repeats until no doubled backslash remains, so four consecutive
                        // backslashes become two and then one.
                        while (name.Contains("\\\\"))
                        {
                            name = name.Replace("\\\\", "\\");
                        }

                        // An empty basePath imports every storage calendar; otherwise only the
                        // calendar whose name equals basePath[0] exactly, with a case-sensitive
                        // comparison, is imported.
                        if (basePath.Length == 0 || basePath[0].Equals(name))
                        {
                            // Got folder in sort order
                            ImportFromFile(file, id, name, targetAccount, basePath, targetPath);
                        }
                    }
                }
            }
        }

        private void ImportFromFile(string SqliteFileName, string calendarId, string calendarName, IAccountWithFolder targetAccount, string[] basePath, string[] targetPath)
        {
            // The folder path is basePath followed by the calendar name, with Union dropping
            // duplicates, so basePath ["Work"] and calendar "Work" give just ["Work"].
            Folder parentFolder = ImportUtils.GetOrCreateFolderForImport(FolderType.Tasks, basePath.Union(new string[] { calendarName }).ToArray(), targetAccount, targetPath);
            Dictionary<string, TaskItem> ParentTaskDictionary = new Dictionary<string, TaskItem>();

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + SqliteFileName))
                {
                    conn.Open();

                    string sql = "SELECT COUNT(*) FROM cal_todos WHERE cal_id = @cal_id";

                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("@cal_id", calendarId);
                        // COUNT(*) covers both passes, since no recurrence_id filter is applied
                        // here.
                        totalItemCount = (Int64)command.ExecuteScalar();
                    }

                    // Find top level tasks
                    sql = "SELECT * FROM cal_todos WHERE cal_id = @cal_id AND recurrence_id is NULL";

                    // Each pass gets its own queue, which is disposed when the pass ends; both
                    // queues target the same folder.
                    using (ImportQueue queue = new ImportQueue(parentFolder, 1000, 1000000, int.MaxValue))
                    {
                        using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                        {
                            command.Parameters.AddWithValue("@cal_id", calendarId);

                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Breaking leaves the loop and disposes the reader and queue;
                                    // the recurrence pass checks the same flag on its first row.
                                    if (worker.CancellationPending)
                                    {
                                        workerEventArgs.Cancel = true;
                                        break;
                                    }

                                    // Top-level rows get a null parent, so CreateTaskComposer uses
                                    // only the row's own values.
                                    LiteTask liteTask = new LiteTask(conn, reader);
                                    TaskItem taskItem = new TaskItem((CreateTaskComposer(conn, liteTask, null)));
                                    // The queue weight is 100 plus the summed attachment sizes,
                                    // cast to int; for example, attachments of 300 and 700 give
                                    // 1100.
                                    queue.Add(taskItem, 100 + (int)taskItem.Attachments.Sum(a => a.Size));
                                    queue.ConditionalFlush();

                                    // Only recurring roots with a component UID are recorded, and
                                    // a later row with the same UID replaces the earlier entry.
                                    if (taskItem.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Root && taskItem.ComponentUid != null)
                                    {
                                        // Save parent id to use for recurring items
                                        ParentTaskDictionary[taskItem.ComponentUid] = taskItem;
                                    }

                                    importedItemCount++;
                                    ReportProgress();
                                }
                            }
                        }
                    }

                    // Find recurring tasks
                    sql = "SELECT * FROM cal_todos WHERE cal_id = @cal_id AND recurrence_id IS NOT NULL";

                    using (ImportQueue queue = new ImportQueue(parentFolder, 1000, 1000000, int.MaxValue))
                    {
                        using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                        {
                            command.Parameters.AddWithValue("@cal_id", calendarId);

                            using (SQLiteDataReader reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    if (worker.CancellationPending)
                                    {
                                        workerEventArgs.Cancel = true;
                                        break;
                                    }

                                    LiteTask liteTask = new LiteTask(conn, reader);
                                    TaskItem parent;
                                    // Not sure if the parent will always exist
                                    ParentTaskDictionary.TryGetValue(liteTask.id, out parent);
                                    // When TryGetValue finds no entry for liteTask.id, parent
                                    // stays null and the row is built like a top-level task with
                                    // no inherited values.
                                    TaskItem taskItem = new TaskItem((CreateTaskComposer(conn, liteTask, parent)));
                                    queue.Add(taskItem, 100 + (int)taskItem.Attachments.Sum(a => a.Size));
                                    queue.ConditionalFlush();
                                    importedItemCount++;
                                    ReportProgress();
                                }
                            }
                        }
                    }
                }
            }
            catch (IOException e)
            {
                // Only IOException is caught, and it is written to the trace under category
                // THUNDERBIRD when verbose tracing is on; other exceptions propagate to the
                // caller.
                Trace.WriteLineIf(ImportTrace.TraceVerbose, e.ToString(), "THUNDERBIRD");
            }
        }

        /// <summary>
        /// Reports whenever at least one percent of totalItemCount has been imported since the last
        /// report, using integer division. With 250 items the step is 2, so reports come at 2, 4
        /// and so on, and 125 items reports 50 percent. With fewer than 100 items the step is 0, so
        /// every item reports.
        /// </summary>
        private void ReportProgress()
        {
            if (importedItemCount - lastImportedItemCount >= totalItemCount / 100)
            {
                // The percentage is computed in long before the int cast and truncates, so 3 of 7
                // gives 42.
                worker.ReportProgress((int)((importedItemCount * 100) / totalItemCount), string.Format(Resources.Importers.Thunderbird.TaskImportProgress, importedItemCount, totalItemCount));
                lastImportedItemCount = importedItemCount;
            }
        }

        /// <summary>
        /// Maps one LiteTask row to a TaskComposer. With a non-null parent, categories,
        /// transparency, reminder advance and attachments fall back to the parent's values unless
        /// the row has its own, and the recurring instance time comes from recurrence_id.
        /// </summary>
        private TaskComposer CreateTaskComposer(SQLiteConnection conn, LiteTask task, TaskItem parent)
        {
            bool userDefinedReminder;

            TimeZoneInfo startDateTimeZone = LightningHelper.GetTimeZoneInfo(task.todo_entry_tz);
            TimeZoneInfo endDateTimeZone = LightningHelper.GetTimeZoneInfo(task.todo_due_tz);
            TimeZoneInfo recurrenceIdTimeZone = LightningHelper.GetTimeZoneInfo(task.recurrence_id_tz);

            ScheduleStatus status;
            // Maps iCalendar STATUS text case-insensitively; a null, empty or unrecognised value
            // becomes NoState.
            if (string.IsNullOrEmpty(task.ical_status))
            {
                status = ScheduleStatus.NoState;
            }
            else if (task.ical_status.Equals("NEEDS-ACTION", StringComparison.InvariantCultureIgnoreCase))
            {
                status = ScheduleStatus.NotStarted;
            }
            else if (task.ical_status.Equals("IN-PROCESS", StringComparison.InvariantCultureIgnoreCase))
            {
                status = ScheduleStatus.InProgress;
            }
            else if (task.ical_status.Equals("COMPLETED", StringComparison.InvariantCultureIgnoreCase))
            {
                status = ScheduleStatus.Completed;
            }
            else if (task.ical_status.Equals("CANCELLED", StringComparison.InvariantCultureIgnoreCase))
            {
                status = ScheduleStatus.Cancelled;
            }
            else
            {
                status = ScheduleStatus.NoState;
            }

            List<string> categories = new List<string>();
            // The whole CATEGORIES property becomes a single entry and is not split.
            if (task.properties.ContainsKey("CATEGORIES"))
            {
                string category = task.properties["CATEGORIES"];
                categories.Add(category);
            }

            Uri organizerUri;
            string organizerName;
            var attendees = new List<Attendee>();
            LightningHelper.FetchAttendees(attendees, conn, task.id, task.recurrence_id, task.cal_id, out organizerUri, out organizerName);

            var scheduleClass = LightningHelper.GetSchedule(task.privacy);
            var scheduleTransparency = LightningHelper.GetTransparency(task.properties);

            // userDefinedReminder decides below whether this row's reminder or the parent's is
            // used.
            var reminderAdvance = LightningHelper.GetReminderAdvance(task.id, task.cal_id, task.recurrence_id, conn, out userDefinedReminder);

            var attachments = new List<IAttachment>();
            LightningHelper.AddAttachments(attachments, task.attachments);

            TaskComposer composer = null;
            // PERCENT-COMPLETE goes through int.Parse, which throws on non-integer text; a missing
            // property gives 0. For rows without a parent, the recurring instance is
            // DateTime.MinValue.
            composer = new TaskComposer(
                parent, //parent
                null, // recurrence rule
                task.time_created, // created
                task.todo_entry, // start datetime
                TimeZoneConvert.ConvertTimeToUtc(task.todo_entry, startDateTimeZone), // start datetime utc
                startDateTimeZone, // start datetime timezone
                task.todo_due, // end datetime
                TimeZoneConvert.ConvertTimeToUtc(task.todo_due, endDateTimeZone), // end datetime utc
                endDateTimeZone, // end datetime timezone
                task.todo_completed, // complete datetime
                task.properties.ContainsKey("PERCENT-COMPLETE") ? int.Parse(task.properties["PERCENT-COMPLETE"]) : 0, // complete percentage
                status, // status
                task.title, // subject
                task.properties.ContainsKey("DESCRIPTION") ? task.properties["DESCRIPTION"] : string.Empty, // body
                task.properties.ContainsKey("LOCATION") ? task.properties["LOCATION"] : string.Empty, // location
                null, // calendar
                task.properties.ContainsKey("CATEGORIES") ? categories : parent != null ? parent.CategoryNames.ToList() : categories, // categories
                attendees, // attendees
                organizerName, // organizer
                organizerUri, // organizer email
                scheduleClass, // schedule class
                task.properties.ContainsKey("TRANSP") ? scheduleTransparency : parent != null ? parent.Transparency : scheduleTransparency, // transparency
                userDefinedReminder ? reminderAdvance : parent != null ? parent.ReminderAdvance : reminderAdvance, // reminder advance
                DateTime.MinValue, // dismissed reminder time
                parent != null ? LightningHelper.GetUnixTime(task.recurrence_id) : DateTime.MinValue, // recurring instance
                TimeZoneConvert.ConvertTimeFromUtc(recurrenceIdTimeZone, parent != null ? LightningHelper.GetUnixTime(task.recurrence_id) : DateTime.MinValue), // original date time floating
                TimeZoneConvert.Floating, // original date time floating timezone
                parent == null || task.attachments.Count > 0 ? attachments : (ICollection<IAttachment>)parent.Attachments // attachments
                );

            // Flag bit 16 marks a recurring task; its raw recurrence lines are wrapped in a
            // minimal VCALENDAR/VTODO so the Calendar parser can read them.
            if ((task.flags & 16) != 0) // recurring task
            {
                Calendar recurrenceCalendar = null;
                var sw = new StringWriter();

                sw.WriteLine("BEGIN:VCALENDAR");
                sw.WriteLine("BEGIN:VTODO");
                sw.WriteLine(task.recurrence);
                sw.WriteLine("END:VTODO");
                sw.WriteLine("END:VCALENDAR");

                try
                {
                    // A FormatException leaves recurrenceCalendar null, and the composer is then
                    // returned without recurrence data.
                    recurrenceCalendar = new Calendar(new StringReader(sw.ToString()));
                }
                catch(FormatException)
                {
                    //Ignore this exception
                }

                if (recurrenceCalendar != null)
                {
                    VObject.CalendarComponents.Todo component = (VObject.CalendarComponents.Todo)recurrenceCalendar.Components.First();
                    VObject.CalendarComponents.TimeZone timeZone = TimeZoneConvert.ToiCalendar(startDateTimeZone);
                    component.Start = new VObject.CalendarProperties.DtStart(timeZone, TimeZoneConvert.ConvertTimeFromUtc(composer.StartUtc, startDateTimeZone));
                    if (timeZone != null)
                        recurrenceCalendar.AddTimeZone(timeZone);
                    // Update the all day and recurrence
                    ScheduleConvert.UpdateRecurrence(composer, recurrenceCalendar, component);
                    // Rule boundaries are computed after UpdateRecurrence has filled
                    // composer.Recurrence.
                    composer.Recurrence.CalculateRuleBoundaries();
                        
                }
            }

            return composer;
        }
    }
}
