/*
 * Imports one Thunderbird calendar from the profile's SQLite store into the application's import
 * queue, covering both events (cal_events) and tasks (cal_todos). Each database row is rebuilt as
 * iCalendar text from its key/value properties and linked child rows, parsed into a Calendar, then
 * overlaid with the typed column values such as times, title and status. Master rows
 * (recurrence_id NULL) are loaded before exception rows so each exception can be attached to its
 * recurring parent through a per-pass dictionary. A single running counter is shared across the
 * event and task passes so progress keeps climbing across both.
 */
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.VObject;
using Microsoft.Data.Sqlite;
using RenriVel.Abstractions;
using RenriVel.Import;
using RenriVel.Logging;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CalTimeZone = RenriVel.VObject.CalendarComponents.TimeZone;

/*
 * SQLite Releationship diagram can be found here:
 * https://hg.mozilla.org/comm-central/rev/6cd049bfd34e
 */

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Imports a Thunderbird Calendar.
    /// </summary>
    class ThunderbirdCalendarImport : Importer
    {
        /// <summary>
        /// Root of the Thunderbird profile; the database is looked up under its calendar-data
        /// folder.
        /// </summary>
        private readonly string profilePath;
        /// <summary>
        /// Value matched against the cal_id column in every query, so only rows of this one
        /// calendar are read.
        /// </summary>
        private readonly string calendarId;

        public ThunderbirdCalendarImport(string profilePath, string calendarId)
        {
            this.profilePath = profilePath;
            this.calendarId = calendarId;
        }

        /// <summary>
        /// Returns silently when the database file is absent or the schema version is below 22.
        /// Events are imported before tasks, and both passes feed the same queue and counter.
        /// </summary>
        public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
        {
            // Resolves to <profile>/calendar-data/local.Sqlite.
            string databasePath = Path.Combine(
                Path.Combine(profilePath, "calendar-data"), "local.Sqlite");

            if (!File.Exists(databasePath))
                return;

            // The queue is disposed on every exit path, including the early return for an
            // unsupported version.
            using (var importQueue = target.GetImportQueue(RenriVel.Storage.Application.FolderType.None, Array.Empty<string>()))
            {
                try
                {
                    long totalItemCount = 0;
                    long importedItemCount = 0;

                    // Open Database
                    using (var conn = new SqliteConnection("Data Source=" + databasePath))
                    {
                        // Reads the schema version first, because the item queries rely on the
                        // recurrence_id columns checked below.
                        conn.Open();

                        // Get Version
                        long dataVersion;

                        using (var command = new SqliteCommand("SELECT version FROM cal_calendar_schema_version", conn))
                            dataVersion = (long)command.ExecuteScalar();

                        // Versions below 22 skip the import entirely and only log a warning for
                        // this calendar.
                        if (dataVersion >= 22)
                        {
                            // Calendar data version 22 (Thunderbird 3.3) added recurrence ids to recurrence exceptions

                            // Count total amount of items
                            using (var command = new SqliteCommand("SELECT COUNT(*) FROM cal_events WHERE cal_id = @cal_id", conn))
                            {
                                command.Parameters.AddWithValue("@cal_id", calendarId);
                                totalItemCount = (long)command.ExecuteScalar();
                            }

                            using (var command = new SqliteCommand("SELECT COUNT(*) FROM cal_todos WHERE cal_id = @cal_id", conn))
                            {
                                command.Parameters.AddWithValue("@cal_id", calendarId);
                                totalItemCount += (long)command.ExecuteScalar();
                            }

                            // importedItemCount is passed by ref, so the task pass continues from
                            // where the event pass stopped: with 10 events it reports 11 through
                            // 15 for five tasks.
                            ImportEvents(conn, cancellationToken, importQueue, progress, totalItemCount, ref importedItemCount);
                            ImportTasks(conn, cancellationToken, importQueue, progress, totalItemCount, ref importedItemCount);
                        }
                        else
                        {
                            progress.LogWarning(calendarId, "Calendar not imported, unsupported Lightning data version");
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown while reading or importing, including the
                    // OperationCanceledException from the loops, ends here and is only written to
                    // the trace output.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "THUNDERBIRD");
                }
            }
        }

        /// <summary>
        /// Runs two passes over cal_events. The first adds master items and remembers the recurring
        /// ones by component UID, and the second adds exception rows with their parent looked up
        /// from that map. The order matters: an exception read before its master would find no
        /// parent.
        /// </summary>
        private void ImportEvents(SqliteConnection conn, CancellationToken cancellationToken, ImportQueue importQueue, IImportProgress progress, long totalItemCount, ref long importedItemCount)
        {
            // Maps component UID to the recurring master item; it is filled only during the first
            // pass and read only during the second.
            var recurrenceDictionary = new Dictionary<string, EventItem>();

            // First, import all recurring event lists (recurrenceId is NULL)
            using (var command = new SqliteCommand("SELECT * FROM cal_events WHERE cal_id = @cal_id AND recurrence_id is NULL", conn))
            {
                command.Parameters.AddWithValue("@cal_id", calendarId);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Checked once per row, so cancellation stops the import between items
                        // rather than partway through one.
                        cancellationToken.ThrowIfCancellationRequested();

                        // A null parent marks this row as a master or standalone item.
                        var composer = CreateEventComposer(conn, reader, null);
                        var item = new EventItem(composer, false);
                        // The queue weight is a base of 100 plus the summed attachment sizes. For
                        // example, two attachments of 2,000 and 500 give 2,600.
                        importQueue.Add(item, 100 + (int)item.Attachments.Sum(a => a.Size));

                        // Only recurring items with a non-empty UID can become parents; a later
                        // item with the same UID replaces an earlier one.
                        if (item.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Recurring && !String.IsNullOrEmpty(item.ComponentUid))
                            recurrenceDictionary[item.ComponentUid] = item;

                        importedItemCount++;
                        progress.Report(importedItemCount, totalItemCount, String.Format(Resources.Importers.Thunderbird.CalendarImportProgress, importedItemCount, totalItemCount));
                    }
                }
            }

            // Then, import exceptions (cal_events where recurrenceId IS NOT NULL)
            using (var command = new SqliteCommand("SELECT * FROM cal_events WHERE cal_id = @cal_id AND recurrence_id IS NOT NULL", conn))
            {
                command.Parameters.AddWithValue("@cal_id", calendarId);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // The exception row's id column is used as the lookup key. When no
                        // recurring master was stored under it, parent stays null and the item is
                        // composed without one.
                        string id = (string)reader["id"];
                        recurrenceDictionary.TryGetValue(id, out EventItem? parent);
                        var composer = CreateEventComposer(conn, reader, parent);
                        var item = new EventItem(composer, false);
                        importQueue.Add(item, 100 + (int)item.Attachments.Sum(a => a.Size));

                        importedItemCount++;
                        progress.Report(importedItemCount, totalItemCount, String.Format(Resources.Importers.Thunderbird.CalendarImportProgress, importedItemCount, totalItemCount));
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same two-pass pattern as ImportEvents over cal_todos, with TaskItem and the
        /// task progress message instead.
        /// </summary>
        private void ImportTasks(SqliteConnection conn, CancellationToken cancellationToken, ImportQueue importQueue, IImportProgress progress, long totalItemCount, ref long importedItemCount)
        {
            // Separate from the event map, so task exceptions are only matched to task masters.
            var recurrenceDictionary = new Dictionary<string, TaskItem>();

            // First, import all recurring event lists (recurrenceId is NULL)
            using (var command = new SqliteCommand("SELECT * FROM cal_todos WHERE cal_id = @cal_id AND recurrence_id is NULL", conn))
            {
                command.Parameters.AddWithValue("@cal_id", calendarId);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        var composer = CreateTaskComposer(conn, reader, null);
                        // Unlike EventItem, TaskItem is constructed from the composer alone.
                        var item = new TaskItem(composer);
                        importQueue.Add(item, 100 + (int)item.Attachments.Sum(a => a.Size));

                        if (item.Type == RenriVel.Schedule.Recurrence.RecurringItemType.Recurring && !String.IsNullOrEmpty(item.ComponentUid))
                            recurrenceDictionary[item.ComponentUid] = item;

                        importedItemCount++;
                        progress.Report(importedItemCount, totalItemCount, String.Format(Resources.Importers.Thunderbird.TaskImportProgress, importedItemCount, totalItemCount));
                    }
                }
            }

            // Then, import exceptions (cal_todos where recurrenceId IS NOT NULL)
            using (var command = new SqliteCommand("SELECT * FROM cal_todos WHERE cal_id = @cal_id AND recurrence_id IS NOT NULL", conn))
            {
                command.Parameters.AddWithValue("@cal_id", calendarId);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // Uses the same parent lookup as the event exception pass: the key is the
                        // row id, and a miss leaves parent null.
                        string id = (string)reader["id"];
                        recurrenceDictionary.TryGetValue(id, out TaskItem? parent);
                        var composer = CreateTaskComposer(conn, reader, parent);
                        var item = new TaskItem(composer);
                        importQueue.Add(item, 100 + (int)item.Attachments.Sum(a => a.Size));

                        importedItemCount++;
                        progress.Report(importedItemCount, totalItemCount, String.Format(Resources.Importers.Thunderbird.TaskImportProgress, importedItemCount, totalItemCount));
                    }
                }
            }
        }

        /// <summary>
        /// Maps a stored time zone id to a TimeZoneInfo. A null or empty id, or an id that
        /// TimeZoneConvert cannot resolve, falls back to the machine's local zone.
        /// </summary>
        private TimeZoneInfo GetTimeZone(string timeZone)
        {
            if (String.IsNullOrEmpty(timeZone))
                return TimeZoneInfo.Local;

            // This comparison ignores case, whereas the callers only filter the exact lowercase
            // "floating" before calling here.
            if (timeZone.Equals("floating", StringComparison.OrdinalIgnoreCase))
                return TimeZoneConvert.Floating;

            if (TimeZoneConvert.TryGetTimeZoneInfo(timeZone, out var info))
                return info;

            return TimeZoneInfo.Local;
        }

        /// <summary>
        /// Builds the iCalendar object for the current reader row and wraps its first VEVENT, which
        /// LoadBaseCalendar always emits, in a composer.
        /// </summary>
        private EventComposer CreateEventComposer(SqliteConnection conn, SqliteDataReader reader, EventItem? parent)
        {
            Calendar calendar = LoadEventCalendar(conn, reader);
            return new EventComposer(calendar, calendar.Components.OfType<Event>().First(), parent, true);
        }

        /// <summary>
        /// Does the same for tasks as CreateEventComposer, taking the first VTODO and using no
        /// extra conversion options.
        /// </summary>
        private TaskComposer CreateTaskComposer(SqliteConnection conn, SqliteDataReader reader, TaskItem? parent)
        {
            Calendar calendar = LoadTodoCalendar(conn, reader);
            return new TaskComposer(calendar, calendar.Components.OfType<Todo>().First(), parent, true, RenriVel.Schedule.ScheduleConvertOptions.None);
        }

        public static DateTime GetUnixTime(long seconds, DateTimeKind kind)
        {
            // The stored value is divided by 1,000,000, so the input is in microseconds, and
            // integer division drops any fraction of a second. For example, 1,500,000 gives
            // 00:00:01 on 1 January 1970, and 86,400,000,000 gives 2 January 1970.
            return new DateTime(1970, 1, 1, 0, 0, 0, 0, kind).AddSeconds(seconds / 1000000);
        }

        /// <summary>
        /// Returns null for a database NULL instead of throwing, which is why every optional column
        /// is read through this helper.
        /// </summary>
        public static long? GetInt64(SqliteDataReader reader, string name)
        {
            int ordinal = reader.GetOrdinal(name);
            return reader.IsDBNull(ordinal) ? null : reader.GetInt64(ordinal);
        }

        /// <summary>
        /// Chooses the DateTime kind from the stored zone. A missing id or zone gives UTC,
        /// "floating" gives Unspecified with the raw value, and any other zone converts the UTC
        /// instant into local time of that zone.
        /// </summary>
        public static DateTime ConvertUnixTime(long seconds, string? tzId, TimeZoneInfo? timeZoneInfo)
        {
            if (tzId == null || timeZoneInfo == null)
            {
                // Note: the event/task time is already stored in UTC
                return GetUnixTime(seconds, DateTimeKind.Utc);
            }

            // The local stored time is UTC using the time zone ID
            if (tzId == "floating")
                return GetUnixTime(seconds, DateTimeKind.Unspecified);

            // For example, a stored instant of 12:00 UTC with a zone at UTC+2 in effect yields
            // 14:00 wall-clock time in that zone.
            return TimeZoneConvert.ConvertTimeFromUtc(GetUnixTime(seconds, DateTimeKind.Utc), timeZoneInfo);
        }

        /// <summary>
        /// Reads all needed columns from the current row before running any other command, then
        /// builds the base calendar from property rows. The typed column values are written
        /// afterwards, so they replace any matching properties parsed from the text.
        /// </summary>
        private Calendar LoadEventCalendar(SqliteConnection connection, SqliteDataReader reader)
        {
            string calendarId = (string)reader["cal_id"];
            string itemId = (string)reader["id"];
            long? created = GetInt64(reader, "time_created");
            long? lastModification = GetInt64(reader, "last_modified");
            string? title = reader["title"] as string;
            long? priority = GetInt64(reader, "priority");
            string? privacy = reader["privacy"] as string;
            string? status = reader["ical_status"] as string;
            long flags = (long)reader["flags"];
            long eventStart = (long)reader["event_start"];
            long eventEnd = (long)reader["event_end"];
            long? eventStamp = GetInt64(reader, "event_stamp");
            string? eventStartTz = reader["event_start_tz"] as string;
            string? eventEndTz = reader["event_end_tz"] as string;
            long? recurrenceId = GetInt64(reader, "recurrence_id");
            string? recurrenceIdTz = reader["recurrence_id_tz"] as string;

            // The recurrence id restricts the property and child-row queries to this exact
            // instance, or to the master when it is null.
            var calendar = LoadBaseCalendar(connection, calendarId, itemId, recurrenceId, "VEVENT");
            var c = calendar.Components.OfType<Event>().First();

            // These zone values default to Floating, so a null or "floating" id leaves a non-null
            // zone. ConvertUnixTime then decides the kind from the id string alone.
            var eventStartZone = TimeZoneConvert.Floating;
            var eventEndZone = TimeZoneConvert.Floating;
            var recurrenceTimeZoneInfo = TimeZoneConvert.Floating;
            CalTimeZone? eventStartTimeZone = null;
            CalTimeZone? eventEndTimeZone = null;
            CalTimeZone? recurrenceTimeZone = null;

            // The created, modified and stamp times are always treated as UTC, whatever zone the
            // event uses.
            if (created != null)
                c.Created = new Created(GetUnixTime(created.Value, DateTimeKind.Utc));

            if (lastModification != null)
                c.LastModified = new LastModified(GetUnixTime(lastModification.Value, DateTimeKind.Utc));

            // Summary is always set, using an empty string when the title column is NULL.
            c.Summary = new Summary(title ?? "");

            if (priority != null)
                c.Priority = new Priority((int)priority.Value);

            if (privacy != null)
                c.Class = new Class(privacy);

            if (status != null)
                c.Status = new Status(status);

            // For a real zone id, the resolved TimeZoneInfo is kept for the conversion and also
            // turned into an iCalendar time zone component for DtStart. Floating or missing ids
            // leave that component null.
            if (eventStartTz != null && eventStartTz != "floating")
                eventStartTimeZone = TimeZoneConvert.ToiCalendar(eventStartZone = GetTimeZone(eventStartTz));

            if (eventEndTz != null && eventEndTz != "floating")
                eventEndTimeZone = TimeZoneConvert.ToiCalendar(eventEndZone = GetTimeZone(eventEndTz));

            if (recurrenceIdTz != null && recurrenceIdTz != "floating")
                recurrenceTimeZone = TimeZoneConvert.ToiCalendar(recurrenceTimeZoneInfo = GetTimeZone(recurrenceIdTz));

            // Start and end are always written, because event_start and event_end are read as
            // non-nullable columns.
            c.Start = new DtStart(eventStartTimeZone, ConvertUnixTime(eventStart, eventStartTz, eventStartZone));
            c.End = new DtEnd(eventEndTimeZone, ConvertUnixTime(eventEnd, eventEndTz, eventEndZone));

            if (eventStamp != null)
                c.Stamp = new DtStamp(GetUnixTime(eventStamp.Value, DateTimeKind.Utc));

            // The row id becomes the UID, overriding any UID property read from cal_properties.
            c.Uid = new Uid(itemId);

            // Only exception rows carry a recurrence id, converted with its own zone column.
            if (recurrenceId != null)
                c.RecurrenceId = new RecurrenceId(recurrenceTimeZone, ConvertUnixTime(recurrenceId.Value, recurrenceIdTz, recurrenceTimeZoneInfo));

            return calendar;
        }

        /// <summary>
        /// Mirrors LoadEventCalendar for cal_todos. Here entry, due and completed are all optional
        /// and only set when present, and completed is always treated as UTC.
        /// </summary>
        private Calendar LoadTodoCalendar(SqliteConnection connection, SqliteDataReader reader)
        {
            string calendarId = (string)reader["cal_id"];
            string itemId = (string)reader["id"];
            long? created = GetInt64(reader, "time_created");
            long? lastModification = GetInt64(reader, "last_modified");
            string? title = reader["title"] as string;
            long? priority = GetInt64(reader, "priority");
            string? privacy = reader["privacy"] as string;
            string? status = reader["ical_status"] as string;
            long flags = (long)reader["flags"];
            long? todoEntry = GetInt64(reader, "todo_entry");
            long? todoDue = GetInt64(reader, "todo_due");
            long? todoCompleted = GetInt64(reader, "todo_completed");
            string? todoEntryTz = reader["todo_entry_tz"] as string;
            string? todoDueTz = reader["todo_due_tz"] as string;
            long? recurrenceId = GetInt64(reader, "recurrence_id");
            string? recurrenceIdTz = reader["recurrence_id_tz"] as string;
            long? todoStamp = GetInt64(reader, "todo_stamp");

            var calendar = LoadBaseCalendar(connection, calendarId, itemId, recurrenceId, "VTODO");
            var c = calendar.Components.OfType<Todo>().First();

            // Unlike the event loader, these zones start as null and are only assigned when the id
            // names a real zone.
            TimeZoneInfo? todoEntryZone = null;
            TimeZoneInfo? todoDueZone = null;
            TimeZoneInfo? recurrenceZone = null;
            CalTimeZone? todoEntryTimeZone = null;
            CalTimeZone? todoDueTimeZone = null;
            CalTimeZone? recItemTimeZone = null;

            if (created != null)
                c.Created = new Created(GetUnixTime(created.Value, DateTimeKind.Utc));

            if (lastModification != null)
                c.LastModified = new LastModified(GetUnixTime(lastModification.Value, DateTimeKind.Utc));

            c.Summary = new Summary(title ?? "");

            if (priority != null)
                c.Priority = new Priority((int)priority.Value);

            if (privacy != null)
                c.Class = new Class(privacy);

            if (status != null)
                c.Status = new Status(status);

            if (todoEntryTz != null && todoEntryTz != "floating")
                todoEntryTimeZone = TimeZoneConvert.ToiCalendar(todoEntryZone = GetTimeZone(todoEntryTz));

            if (todoDueTz != null && todoDueTz != "floating")
                todoDueTimeZone = TimeZoneConvert.ToiCalendar(todoDueZone = GetTimeZone(todoDueTz));

            if (recurrenceIdTz != null && recurrenceIdTz != "floating")
                recItemTimeZone = TimeZoneConvert.ToiCalendar(recurrenceZone = GetTimeZone(recurrenceIdTz));

            if (todoEntry != null)
                c.Start = new DtStart(todoEntryTimeZone, ConvertUnixTime(todoEntry.Value, todoEntryTz, todoEntryZone));

            if (todoDue != null)
                c.Due = new Due(todoDueTimeZone, ConvertUnixTime(todoDue.Value, todoDueTz, todoDueZone));

            if (todoCompleted != null)
                c.Completed = new Completed(GetUnixTime(todoCompleted.Value, DateTimeKind.Utc));

            if (todoStamp != null)
                c.Stamp = new DtStamp(GetUnixTime(todoStamp.Value, DateTimeKind.Utc));

            c.Uid = new Uid(itemId);

            if (recurrenceId != null)
                c.RecurrenceId = new RecurrenceId(recItemTimeZone, ConvertUnixTime(recurrenceId.Value, recurrenceIdTz, recurrenceZone));

            return calendar;
        }

        /// <summary>
        /// Rebuilds an item as iCalendar text. Its cal_properties rows come first as KEY:VALUE
        /// lines, then the stored iCalString rows from the attachment, relation, alarm and attendee
        /// tables, and for master items the recurrence rows, all inside BEGIN/END lines for the
        /// given component. The text is then parsed into a Calendar.
        /// </summary>
        private Calendar LoadBaseCalendar(SqliteConnection connection, string calendarId, string itemId, long? recurrenceId, string componentName)
        {
            // The item database stores key/value pairs for its properties. The value may be stored as a blob but we
            // need it to be loaded as a string.

            var builder = new StringWriter();
            // The shared filter selects the master with recurrence_id IS NULL, or one exception by
            // its exact recurrence_id.
            string whereClause = " WHERE item_id = @item_id AND cal_id = @cal_id"
                 + (!recurrenceId.HasValue ? " AND recurrence_id IS NULL" : " AND recurrence_id = @recurrence_id");

            // The component is wrapped in a VCALENDAR so that the parser receives a complete
            // calendar document.
            builder.WriteLine("BEGIN:VCALENDAR");
            builder.WriteLine("BEGIN:" + componentName);

            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT key, value FROM cal_properties" + whereClause;
                command.Parameters.AddWithValue("@item_id", itemId);
                command.Parameters.AddWithValue("@cal_id", calendarId);

                if (recurrenceId != null)
                {
                    command.Parameters.AddWithValue("@recurrence_id", recurrenceId);
                }

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each property row becomes one line in the form key followed by a colon
                        // and the value.
                        string key = ((string)reader[0]);

                        builder.Write(key + ":");

                        // Blob values are decoded as UTF-8, and any other type, such as NULL,
                        // produces an empty value after the colon.
                        if (reader[1] is string)
                            builder.WriteLine((string)reader[1]);
                        else if (reader[1] is byte[])
                            builder.WriteLine(Encoding.UTF8.GetString((byte[])reader[1]));
                        else
                            builder.WriteLine();
                    }
                }
            }

            // Rows in these tables already hold complete iCalendar fragments, which are copied
            // verbatim into the component.
            var tables = new[]
            {
                "cal_attachments",
                "cal_relations",
                "cal_alarms",
                "cal_attendees"
            };

            foreach (string table in tables)
            {
                using (var command = connection.CreateCommand())
                {
                    // The table name comes from the fixed list above, while item, calendar and
                    // recurrence values are bound as parameters.
                    command.CommandText = "SELECT iCalString FROM " + table + whereClause;
                    command.Parameters.AddWithValue("@item_id", itemId);
                    command.Parameters.AddWithValue("@cal_id", calendarId);

                    if (recurrenceId != -1)
                        command.Parameters.AddWithValue("@recurrence_id", recurrenceId);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            builder.WriteLine(reader[0]);
                        }
                    }
                }
            }

            // Recurrence rules are attached only to master items; exception instances never
            // receive cal_recurrence rows.
            if (recurrenceId == null)
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT iCalString FROM cal_recurrence WHERE item_id = @item_id AND cal_id = @cal_id";
                    command.Parameters.AddWithValue("@item_id", itemId);
                    command.Parameters.AddWithValue("@cal_id", calendarId);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            builder.WriteLine(reader[0]);
                        }
                    }
                }
            }

            // The closing lines must mirror the opening BEGIN lines in reverse order for the text
            // to parse.
            builder.WriteLine("END:" + componentName);
            builder.WriteLine("END:VCALENDAR");

            return new Calendar(new StringReader(builder.ToString()));
        }
    }
}
