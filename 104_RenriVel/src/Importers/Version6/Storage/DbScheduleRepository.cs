/*
 * Reads schedule items from a version 6 store using three tables: an index table, a data table and
 * an attendees table. The constructor resolves the index table's column positions once into the
 * ordinal fields. LoadProperty pulls raw byte blobs from the data table by item id and property
 * name, and LoadCalendar parses the stored "calendar" blob. LoadAttendees reads the attendees
 * table by parent id, and the comma-list helpers turn packed column text into arrays of dates,
 * integers, week-day numbers and URIs. The two prepared commands are shared by all callers, so
 * each use takes the database read lock, locks the command, binds its parameters and clears them
 * afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.TimeZone.Data;
using RenriVel.Storage.Schedule.TimeZone;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.VObject;
using RenriVel.Streams;

namespace RenriVel.Importers.Version6.Storage
{
    /// <summary>
    /// The schedule repository.
    /// </summary>
    internal class DbScheduleRepository : DbItemRepository<IScheduleRepositoryItem>
    {
        /// <summary>
        /// Kind passed to every Uri this class builds. It is UriKind.RelativeOrAbsolute unless the
        /// type Mono.Runtime can be loaded; in that case the numeric value 300 cast to UriKind is
        /// used instead. It is evaluated once, when the class is initialized.
        /// </summary>
        private static readonly UriKind UriKindRelativeOrAbsolute = Type.GetType("Mono.Runtime") == null ? UriKind.RelativeOrAbsolute : (UriKind)300;

        /// <summary>
        /// Field for <see cref="loadDataCommand"/>.
        /// </summary>
        private readonly IDbCommand loadDataCommand;

        /// <summary>
        /// Field for load attendee command.
        /// </summary>
        private readonly IDbCommand loadAttendeeCommand;

        // Ordinal fields
        private readonly int ordinalId,
            ordinalFlags,
            ordinalType,
            ordinalCreated,
            ordinalStart,
            ordinalStartUtc,
            ordinalStartTzId,
            ordinalEnd,
            ordinalEndUtc,
            ordinalEndTzId,
            ordinalCompleted,
            ordinalSummary,
            ordinalDescription,
            ordinalLocation,
            ordinalScheduleClass,
            ordinalTransparency,
            ordinalReminderAdvance,
            ordinalNextReminder,
            ordinalPercentComplete,
            ordinalStatus,
            ordinalFolder,
            ordinalParent,
            ordinalRecurrenceStart,
            ordinalRecurrenceDuration,
            ordinalFrequency,
            ordinalUntil,
            ordinalCount,
            ordinalInterval,
            ordinalBySecond,
            ordinalByMinute,
            ordinalByHour,
            ordinalByDay,
            ordinalByMonthDay,
            ordinalByYearDay,
            ordinalByWeekNo,
            ordinalByMonth,
            ordinalBySetPos,
            ordinalWeekStart,
            ordinalRecurrenceId,
            ordinalRecurrenceIdUtc,
            ordinalRecurrenceIdTzId,
            ordinalExceptionRecurrenceIds,
            ordinalOverriddenRecurrenceIds,
            ordinalUniqueId,
            ordinalVersionId,
            ordinalSyncFlags,
            ordinalSyncFolder,
            ordinalNextRemindedOccurrence,
            ordinalComponentUid,
            ordinalComponentSequence,
            ordinalComponentDtStamp,
            ordinalLastModified,
            ordinalOrganizerDisplayName,
            ordinalOrganizerAddress,
            ordinalOrganizerSentBy,
            ordinalMethod;

        /// <summary>
        /// Field for attendee table name.
        /// </summary>
        private string attendeesTable;

        /// <summary>
        /// Field for <see cref="timeZoneRegistry"/>.
        /// </summary>
        private readonly TimeZoneRegistry timeZoneRegistry;

        /// <summary>
        /// Constructs a schedule repository.
        /// </summary>
        public DbScheduleRepository(DataStore dataStore, ITimeZoneRepository timeZoneRepository, string indexFile, string dataFile,
            string indexTable, string dataTable, string attendeesTable, ulong categoryParentTypes) :
            base(dataStore, "", categoryParentTypes,
                 indexFile + '.' + indexTable, new[] { indexFile, dataFile }, new[] { "folders", "category_index" })
        {
            // Qualified with the index file name, as the index table is in the base call; the
            // attendee query below is built from this field, so it must be set first.
            this.attendeesTable = indexFile + '.' + attendeesTable;

            // Created and prepared once, then reused by every LoadProperty call; because it
            // carries per-call parameters, LoadProperty locks on it before binding @id and
            // @propertyName.
            loadDataCommand = databaseConnection.CreateCommand();
            // The data table lives in the data file, so it is qualified with dataFile rather than
            // indexFile; a row must match both the item id and the property name.
            loadDataCommand.CommandText = "SELECT \"properties\" FROM " + dataFile + '.' + dataTable + " WHERE id=@id and propertyName = @propertyName";
            loadDataCommand.Prepare();

            // Reused by every LoadAttendees call, which binds @parentId each time and clears it
            // once its reader is done.
            loadAttendeeCommand = databaseConnection.CreateCommand();
            loadAttendeeCommand.CommandText = "SELECT * FROM " + this.attendeesTable + " WHERE parentId=@parentId";
            loadAttendeeCommand.Prepare();

            // Built from the supplied time zone repository and kept for the lifetime of this
            // repository.
            timeZoneRegistry = new TimeZoneRegistry(timeZoneRepository);

            // Column positions are looked up once here rather than per row: the query opens a
            // reader over the whole index table only to read its schema, and no row is read.
            // GetOrdinal fails for a missing column name, so an index table lacking any of these
            // columns makes construction fail.
            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                // this.indexTable is the base-class member, not the unqualified indexTable
                // parameter of this constructor.
                command.CommandText = "SELECT * FROM " + this.indexTable;
                using (IDataReader reader = command.ExecuteReader())
                {
                    // Each ordinal field is an index into the index table's column list; the
                    // fields are readonly, so only this constructor can assign them.
                    ordinalId = reader.GetOrdinal("id");
                    ordinalFlags = reader.GetOrdinal("flags");
                    ordinalType = reader.GetOrdinal("type");
                    ordinalCreated = reader.GetOrdinal("created");
                    ordinalStart = reader.GetOrdinal("start");
                    ordinalStartUtc = reader.GetOrdinal("startUtc");
                    ordinalStartTzId = reader.GetOrdinal("startTzId");
                    ordinalEnd = reader.GetOrdinal("end");
                    ordinalEndUtc = reader.GetOrdinal("endUtc");
                    ordinalEndTzId = reader.GetOrdinal("endTzId");
                    ordinalCompleted = reader.GetOrdinal("completed");
                    ordinalSummary = reader.GetOrdinal("summary");
                    ordinalDescription = reader.GetOrdinal("description");
                    ordinalLocation = reader.GetOrdinal("location");
                    ordinalScheduleClass = reader.GetOrdinal("scheduleClass");
                    ordinalTransparency = reader.GetOrdinal("transparency");
                    ordinalReminderAdvance = reader.GetOrdinal("reminderAdvance");
                    ordinalNextReminder = reader.GetOrdinal("nextReminder");
                    ordinalPercentComplete = reader.GetOrdinal("percentComplete");
                    ordinalStatus = reader.GetOrdinal("status");
                    ordinalFolder = reader.GetOrdinal("folder");
                    ordinalParent = reader.GetOrdinal("parent");
                    ordinalRecurrenceStart = reader.GetOrdinal("recurrenceStart");
                    ordinalRecurrenceDuration = reader.GetOrdinal("recurrenceDuration");
                    ordinalFrequency = reader.GetOrdinal("frequency");
                    ordinalUntil = reader.GetOrdinal("until");
                    ordinalCount = reader.GetOrdinal("count");
                    ordinalInterval = reader.GetOrdinal("interval");
                    ordinalBySecond = reader.GetOrdinal("bySecond");
                    ordinalByMinute = reader.GetOrdinal("byMinute");
                    ordinalByHour = reader.GetOrdinal("byHour");
                    ordinalByDay = reader.GetOrdinal("byDay");
                    ordinalByMonthDay = reader.GetOrdinal("byMonthDay");
                    ordinalByYearDay = reader.GetOrdinal("byYearDay");
                    ordinalByWeekNo = reader.GetOrdinal("byWeekNo");
                    ordinalByMonth = reader.GetOrdinal("byMonth");
                    ordinalBySetPos = reader.GetOrdinal("bySetPos");
                    ordinalWeekStart = reader.GetOrdinal("weekStart");
                    ordinalRecurrenceId = reader.GetOrdinal("recurrenceId");
                    ordinalRecurrenceIdUtc = reader.GetOrdinal("recurrenceIdUtc");
                    ordinalRecurrenceIdTzId = reader.GetOrdinal("recurrenceIdTzId");
                    ordinalExceptionRecurrenceIds = reader.GetOrdinal("exceptionRecurrenceIds");
                    ordinalOverriddenRecurrenceIds = reader.GetOrdinal("overriddenRecurrenceIds");
                    ordinalUniqueId = reader.GetOrdinal("uniqueId");
                    ordinalVersionId = reader.GetOrdinal("versionId");
                    ordinalSyncFlags = reader.GetOrdinal("syncFlags");
                    ordinalSyncFolder = reader.GetOrdinal("syncFolder");
                    ordinalNextRemindedOccurrence = reader.GetOrdinal("nextRemindedOccurrence");
                    ordinalComponentUid = reader.GetOrdinal("componentUid");
                    ordinalComponentSequence = reader.GetOrdinal("componentSequence");
                    ordinalComponentDtStamp = reader.GetOrdinal("componentDtStamp");
                    ordinalLastModified = reader.GetOrdinal("lastModified");
                    ordinalOrganizerDisplayName = reader.GetOrdinal("organizerDisplayName");
                    ordinalOrganizerAddress = reader.GetOrdinal("organizerAddress");
                    ordinalOrganizerSentBy = reader.GetOrdinal("organizerSentBy");
                    ordinalMethod = reader.GetOrdinal("method");
                }
            }
        }

        /// <summary>
        /// Override for <see cref="Dispose(bool)"/>.
        /// </summary>
        /// <param name="disposing">Set to <c>true</c> when disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Both prepared commands are owned by this repository and are disposed before handing
            // on to base.Dispose; the null checks let disposal go ahead even if a command was
            // never assigned.
            if (loadDataCommand != null)
                loadDataCommand.Dispose();

            if (loadAttendeeCommand != null)
                loadAttendeeCommand.Dispose();

            base.Dispose(disposing);
        }

        #region LoadProperty()
        /// <summary>
        /// Loads a property value from the schedule data table.
        /// </summary>
        /// <param name="itemId">The item identity.</param>
        /// <param name="propertyName">The property name to load.</param>
        /// <returns>Returns the property data, or <c>null</c>.</returns>
        public byte[] LoadProperty(ulong itemId, string propertyName)
        {
            // The database read lock is taken before the command lock, the same order
            // LoadAttendees uses; the command lock is needed because the prepared command and its
            // parameter collection are shared between callers.
            using (databaseLock.ReadLock())
            {
                lock (loadDataCommand)
                {
                    // Parameters are cleared in finally so the shared command starts without them
                    // on the next call, even if ExecuteScalar throws.
                    try
                    {
                        AddParameter(loadDataCommand, "@id", itemId);
                        AddParameter(loadDataCommand, "@propertyName", propertyName);
                        object result = loadDataCommand.ExecuteScalar();
                        // ExecuteScalar yields the first column of the first row, or null when no
                        // row matches; the as-cast also turns DBNull or any non-byte[] value into
                        // null, so callers only need to check for null.
                        return result as byte[];
                    }
                    finally
                    {
                        ClearParameters(loadDataCommand);
                    }
                }
            }
        }
        #endregion

        #region GetAttendeeUri()
        /// <summary>
        /// Gets attendee uri from given object.
        /// </summary>
        private Uri GetAttendeeUri(object dbValue)
        {
            // A DBNull column and an empty string both mean no address and map to null; any other
            // string is parsed with the kind held in UriKindRelativeOrAbsolute.
            if (dbValue is DBNull)
                return null;

            if (dbValue as string == "")
                return null;

            return new Uri(dbValue as string, UriKindRelativeOrAbsolute);
        }
        #endregion

        /// <summary>
        /// Loads the stored calendar data as VObject.Calendar
        /// </summary>
        /// <param name="id">The item id.</param>
        /// <returns>Returns a <see cref="VObject.Calendar"/>.</returns>
        public Calendar LoadCalendar(ulong id)
        {
            // load stream
            byte[] stream = LoadProperty(id, "calendar");
            // A missing property gives null from LoadProperty and skips parsing. A blob that the
            // Calendar constructor rejects with FormatException is swallowed and also yields null,
            // so callers cannot tell the two cases apart.
            if (stream != null)
            {
                // create reader from stream
                try
                {
                    // The byte array is wrapped in a ScatteredMemoryStream and read as text
                    // through StreamReader. StreamReader detects the encoding from a byte order
                    // mark and otherwise assumes UTF-8.
                    return new Calendar(new StreamReader(new ScatteredMemoryStream(stream)));
                }
                catch (FormatException)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Loads attendees for the event with the given id.
        /// </summary>
        /// <param name="id">The id of the event.</param>
        /// <returns>Returns the attendees.</returns>
        public List<Attendee> LoadAttendees(ulong id)
        {
            // The list is created before locking, so an item without attendee rows gets an empty
            // list rather than null.
            List<Attendee> attendees = new List<Attendee>();
            using (databaseLock.ReadLock())
            {
                lock (loadAttendeeCommand)
                {
                    // The unsigned id is cast to long before binding; values above long.MaxValue
                    // wrap, so ulong.MaxValue is bound as -1.
                    AddParameter(loadAttendeeCommand, "@parentId", (long)id);
                    using (IDataReader reader = loadAttendeeCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row becomes one Attendee, in the order the reader returns them.
                            // The boolean argument tests the bit with value 4 in flags: flags 6
                            // gives true and flags 3 gives false. DBNull in displayName or
                            // scheduleStatus becomes null through the as-cast, DBNull lastSequence
                            // becomes 0 and DBNull lastDtStamp becomes default(DateTime). flags
                            // and scheduleAgent are cast straight from long, so they must hold
                            // values.
                            attendees.Add(new Attendee(
                                reader["displayName"] as string,
                                GetAttendeeUri(reader["attendeeAddress"]),
                                AttendeeType.FromString(reader["type"] as string),
                                AttendeeRole.FromString(reader["role"] as string),
                                AttendeePartStatus.FromString(reader["partStatus"] as string),
                                ((long)reader["flags"] & 4L) != 0,
                                LoadUriArray(reader["delegatedTo"] as string),
                                LoadUriArray(reader["delegatedFrom"] as string),
                                GetAttendeeUri(reader["sentBy"]),
                                reader["lastSequence"] is DBNull ? 0 : (int)(long)reader["lastSequence"],
                                reader["lastDtStamp"] is DBNull ? new DateTime() : (DateTime)reader["lastDtStamp"],
                                reader["scheduleStatus"] as string,
                                (ScheduleAgent)(long)reader["scheduleAgent"]));
                        }
                    }
                    // Cleared only after the reader is closed, so the next caller of the shared
                    // command binds @parentId afresh.
                    ClearParameters(loadAttendeeCommand);
                }
            }
            return attendees;
        }

        #region Not used
        /// <summary>
        /// None of the write operations is supported here; each of these overrides throws
        /// NotSupportedException.
        /// </summary>
        protected override IScheduleRepositoryItem Store(IScheduleRepositoryItem evnt)
        {
            throw new NotSupportedException();
        }

        protected override void Update(IEnumerable<IScheduleRepositoryItem> eventItems, IEnumerable<string> propertyNames)
        {
            throw new NotSupportedException();
        }

        protected override void RemoveOids(object senderContext, string oidList)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Extra methods to extract array lists
        /// <summary>
        /// Loads DateTimes from ',' separated string.
        /// </summary>
        /// <param name="data">The ',' separated string.</param>
        /// <returns>Returns <see cref="DateTime[]"/>.</returns>
        private DateTime[] LoadDateTimeArray(string data)
        {
            // RemoveEmptyEntries drops empty pieces, so "5,,7," yields two elements and an empty
            // string yields an empty array. Each piece is parsed as a long and passed to
            // DateTime.FromBinary, and a piece that is not a valid long makes long.Parse throw.
            string[] elements = data.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);
            DateTime[] result = new DateTime[elements.Length];
            int c = 0;
            foreach (string element in elements)
                result[c++] = DateTime.FromBinary(long.Parse(element));
            return result;
        }

        /// <summary>
        /// Loads Int32s from ',' separated string.
        /// </summary>
        /// <param name="data">The ',' separated string.</param>
        /// <returns>Returns <see cref="int[]"/>.</returns>
        private int[] LoadIntArray(string data)
        {
            // Same splitting rules as LoadDateTimeArray: "1,,2," gives {1, 2}, and an element that
            // int.Parse rejects throws FormatException.
            string[] elements = data.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int[] result = new int[elements.Length];
            int c = 0;
            foreach (string element in elements)
                result[c++] = int.Parse(element);
            return result;
        }

        /// <summary>
        /// Loads WeekDayNums from ',' separated string.
        /// </summary>
        /// <param name="data">The ',' separated string.</param>
        /// <returns>Returns <see cref="WeekDayNum"/>.</returns>
        private WeekDayNum[] LoadWeekDayNumArray(string data)
        {
            string[] elements = data.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            WeekDayNum[] result = new WeekDayNum[elements.Length];
            int c = 0;
            foreach (string element in elements)
            {
                // Each element is "number;day", where day is the integer value of DayOfWeek: "1;1"
                // gives WeekDayNum(1, DayOfWeek.Monday) and "-1;5" gives WeekDayNum(-1,
                // DayOfWeek.Friday). An element without ';' makes elem[1] throw
                // IndexOutOfRangeException.
                string[] elem = element.Split(';');
                result[c++] = new WeekDayNum(int.Parse(elem[0]), (DayOfWeek)int.Parse(elem[1]));
            }
            return result;
        }

        /// <summary>
        /// Loads uris from the database string.
        /// </summary>
        /// <returns>Returns <see cref="Uri[]"/>.</returns>
        private Uri[] LoadUriArray(string data)
        {
            // Unlike the other helpers, this one honours escapes: a backslash takes the next
            // character literally, so an escaped comma stays inside a URI instead of splitting it.
            // For example, a\,b,c gives the two URIs "a,b" and "c".
            List<Uri> list = new List<Uri>();
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // A backslash as the last character has no following character, so it falls
                // through to the final branch and is kept as a literal backslash.
                if (data[i] == '\\' && i + 1 < data.Length)
                {
                    builder.Append(data[i + 1]);
                    i++;
                }
                else if (data[i] == ',')
                {
                    // A comma ends the current URI; the builder is reset by setting its length to
                    // 0 so it can collect the next one.
                    list.Add(new Uri(builder.ToString(), UriKindRelativeOrAbsolute));
                    builder.Length = 0;
                }
                else builder.Append(data[i]);
            }
            // Text after the last comma forms the final URI. A trailing comma leaves the builder
            // empty, so "a," gives a single URI, and an empty input gives an empty array.
            if (builder.Length > 0)
                list.Add(new Uri(builder.ToString(), UriKindRelativeOrAbsolute));
            return list.ToArray();
        }
        #endregion
    }
}
