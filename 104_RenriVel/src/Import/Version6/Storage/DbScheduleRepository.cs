/*
 * Reads calendar items from the old store layout. Each index table row supplies an item's scalar
 * fields and its recurrence rule, a property table in a second data file holds the serialized
 * calendar, and an attendees table holds one row per attendee keyed by parentId. The constructor
 * prepares two lookup commands and caches the index table's column ordinals once. Load then uses
 * those ordinals for every row the base class hands it, and for each item it calls LoadAttendees,
 * LoadCategoryNames and LoadCalendar. Comma-separated columns become arrays through the Load…Array
 * helpers, and time zone ids are resolved through a registry built over the given time zone
 * repository.
 */
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.TimeZone.Data;
using RenriVel.Streams;
using System.Data;
using System.Globalization;
using System.Text;
using VObject = RenriVel.VObject;

namespace RenriVel.Import.Version6.Storage;

internal class DbScheduleRepository : DbItemRepository<IScheduleRepositoryItem>
{
	/// <summary>
	/// Picked once per process: UriKind.RelativeOrAbsolute normally, and a different cast value
	/// when the Mono.Runtime type is found. Every Uri this class builds, for organizers, sent-by
	/// addresses and delegation lists, uses it.
	/// </summary>
	private static readonly UriKind UriKindRelativeOrAbsolute = Type.GetType("Mono.Runtime") == null ? UriKind.RelativeOrAbsolute : (UriKind)300;
	private readonly IDbCommand loadDataCommand;
	private readonly IDbCommand loadAttendeeCommand;
	/// <summary>
	/// Column positions in the index table, found once in the constructor so that Load reads by
	/// ordinal instead of looking up names on every row.
	/// </summary>
	private readonly int ordinalId;
	private readonly int ordinalFlags;
	private readonly int ordinalType;
	private readonly int ordinalCreated;

	private readonly int ordinalStart;
	private readonly int ordinalStartUtc;
	private readonly int ordinalStartTzId;

	private readonly int ordinalEnd;
	private readonly int ordinalEndUtc;
	private readonly int ordinalEndTzId;

	private readonly int ordinalCompleted;

	private readonly int ordinalSummary;
	private readonly int ordinalDescription;
	private readonly int ordinalLocation;

	private readonly int ordinalScheduleClass;
	private readonly int ordinalTransparency;

	private readonly int ordinalReminderAdvance;
	private readonly int ordinalNextReminder;

	private readonly int ordinalPercentComplete;
	private readonly int ordinalStatus;

	private readonly int ordinalFolder;

	private readonly int ordinalParent;

	/// <summary>
	/// Recurrence rule columns. The By… columns hold comma-separated lists that LoadIntArray and
	/// LoadWeekDayNumArray parse.
	/// </summary>
	private readonly int ordinalRecurrenceStart;
	private readonly int ordinalRecurrenceDuration;
	private readonly int ordinalFrequency;
	private readonly int ordinalUntil;
	private readonly int ordinalCount;
	private readonly int ordinalInterval;
	private readonly int ordinalBySecond;
	private readonly int ordinalByMinute;
	private readonly int ordinalByHour;
	private readonly int ordinalByDay;
	private readonly int ordinalByMonthDay;
	private readonly int ordinalByYearDay;
	private readonly int ordinalByWeekNo;
	private readonly int ordinalByMonth;
	private readonly int ordinalBySetPos;
	private readonly int ordinalWeekStart;

	private readonly int ordinalRecurrenceId;
	private readonly int ordinalRecurrenceIdUtc;
	private readonly int ordinalRecurrenceIdTzId;

	/// <summary>
	/// Comma-separated integers in the form DateTime.FromBinary accepts, read by LoadDateTimeArray.
	/// </summary>
	private readonly int ordinalExceptionRecurrenceIds;
	private readonly int ordinalOverriddenRecurrenceIds;

	private readonly int ordinalUniqueId;
	private readonly int ordinalVersionId;

	private readonly int ordinalSyncFlags;
	private readonly int ordinalSyncFolder;

	private readonly int ordinalNextRemindedOccurrence;

	private readonly int ordinalComponentUid;
	private readonly int ordinalComponentSequence;
	private readonly int ordinalComponentDtStamp;
	private readonly int ordinalLastModified;

	private readonly int ordinalOrganizerDisplayName;
	private readonly int ordinalOrganizerAddress;
	private readonly int ordinalOrganizerSentBy;

	private readonly int ordinalMethod;

	/// <summary>
	/// Attendee table name prefixed with the index file name, the form the attendee query uses.
	/// </summary>
	private string attendeesTable;

	/// <summary>
	/// Turns stored time zone ids into TimeZoneInfo. Load falls back to UTC whenever it returns
	/// null.
	/// </summary>
	private readonly TimeZoneRegistry timeZoneRegistry;

	/// <summary>
	/// The base receives the index table prefixed with indexFile, both file names, and the folders
	/// and category_index tables. The constructor prepares the two commands first, then opens a
	/// SELECT * reader only to map column names. A missing column therefore makes construction fail
	/// in GetOrdinal, not later in Load.
	/// </summary>
	public DbScheduleRepository(DataStore dataStore, ITimeZoneRepository timeZoneRepository, string indexFile, string dataFile, string indexTable, string dataTable, string attendeesTable, ulong categoryParentTypes)
		: base(dataStore, "", categoryParentTypes, indexFile + "." + indexTable, [indexFile, dataFile], [ "folders", "category_index" ])
	{
		this.attendeesTable = indexFile + "." + attendeesTable;

		loadDataCommand = databaseConnection.CreateCommand();
		// Table names are concatenated from constructor arguments; only the id and the property
		// name are bound as parameters.
		loadDataCommand.CommandText = "SELECT \"properties\" FROM " + dataFile + "." + dataTable + " WHERE id=@id and propertyName = @propertyName";
		loadDataCommand.Prepare();

		loadAttendeeCommand = databaseConnection.CreateCommand();
		loadAttendeeCommand.CommandText = "SELECT * FROM " + this.attendeesTable + " WHERE parentId=@parentId";
		loadAttendeeCommand.Prepare();

		timeZoneRegistry = new(timeZoneRepository);

		using IDbCommand command = databaseConnection.CreateCommand();
		// No rows are read; the reader serves only for its column names and is disposed when the
		// constructor ends.
		command.CommandText = "SELECT * FROM " + this.indexTable;
		using IDataReader reader = command.ExecuteReader();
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

	/// <summary>
	/// Disposes the two prepared commands, then lets the base class run its own cleanup.
	/// </summary>
	protected override void OnDisposing()
	{
		loadDataCommand.Dispose();
		loadAttendeeCommand.Dispose();

		base.OnDisposing();
	}

	/// <summary>
	/// Makes a calendar item from the current index row, with its attendees, categories and stored
	/// calendar data. Time zone ids the registry cannot resolve fall back to UTC; empty rule columns
	/// give the rule's neutral values.
	/// </summary>
	protected override IScheduleRepositoryItem Load(IDataReader reader)
	{
		// id, type, flags and folder are read without a NULL check, so every index row must have
		// them.
		ulong id = (ulong)reader.GetInt64(ordinalId);
		var type = (RecurringItemType)reader.GetInt64(ordinalType);
		// A NULL zone id gives 0. The same value drives both the until handling below and the
		// start zone lookup.
		long startTzId = GetInt64OrDefault(reader, ordinalStartTzId);

		RepositoryRecurrenceRule? recurrence = null;
		// An exception (one overridden occurrence) carries no rule of its own.
		if (type != RecurringItemType.Overridden && !reader.IsDBNull(ordinalFrequency))
		{
			// Example: on an item with startTzId -2, an until at 00:00 stays Unspecified. The same
			// value on an item with any other zone is marked Utc, and an until at 09:30 on the -2
			// item is marked Utc too.
			DateTime until;
			// A floating (-2) item with an until at midnight keeps it as a date; any other until
			// is UTC, and none means no end.
			if (reader.IsDBNull(ordinalUntil))
				until = DateTime.MaxValue;
			else if (startTzId == -2 && reader.GetDateTime(ordinalUntil).TimeOfDay.Ticks == 0)
				until = reader.GetDateTime(ordinalUntil);
			else
				until = DateTime.SpecifyKind(reader.GetDateTime(ordinalUntil), DateTimeKind.Utc);

			// Defaults for empty columns: NULL count gives int.MaxValue, and NULL interval gives
			// 1. Any interval below 1 is raised to 1, so 0 becomes 1 while 3 stays 3. NULL week
			// start gives Monday, NULL duration gives zero ticks, and empty list columns give
			// empty arrays.
			recurrence = new RepositoryRecurrenceRule(
				GetDateTimeOrDefault(reader, ordinalRecurrenceStart, DateTimeKind.Unspecified),
				TimeSpan.FromTicks(GetInt64OrDefault(reader, ordinalRecurrenceDuration)),
				(RecurrenceFrequency)reader.GetInt64(ordinalFrequency),
				until,
				reader.IsDBNull(ordinalCount) ? int.MaxValue : (int)reader.GetInt64(ordinalCount),
				Math.Max((int)GetInt64OrDefault(reader, ordinalInterval, 1), 1),
				LoadIntArray(GetStringOrEmpty(reader, ordinalBySecond)),
				LoadIntArray(GetStringOrEmpty(reader, ordinalByMinute)),
				LoadIntArray(GetStringOrEmpty(reader, ordinalByHour)),
				LoadWeekDayNumArray(GetStringOrEmpty(reader, ordinalByDay)),
				LoadIntArray(GetStringOrEmpty(reader, ordinalByMonthDay)),
				LoadIntArray(GetStringOrEmpty(reader, ordinalByYearDay)),
				LoadIntArray(GetStringOrEmpty(reader, ordinalByWeekNo)),
				LoadIntArray(GetStringOrEmpty(reader, ordinalByMonth)),
				LoadIntArray(GetStringOrEmpty(reader, ordinalBySetPos)),
				reader.IsDBNull(ordinalWeekStart) ? DayOfWeek.Monday : (DayOfWeek)reader.GetInt64(ordinalWeekStart),
				LoadDateTimeArray(GetStringOrEmpty(reader, ordinalExceptionRecurrenceIds)),
				LoadDateTimeArray(GetStringOrEmpty(reader, ordinalOverriddenRecurrenceIds)));
		}

		// LoadAttendees and LoadCalendar run their own queries for each row while this reader is
		// still open. End and recurrence-id zones that cannot be resolved fall back to UTC, like
		// the start zone. The unique and version id columns may hold either text or an integer;
		// any other value, NULL included, gives null.
		var item = new ScheduleRepositoryItem(
			id,
			(ulong)GetInt64OrDefault(reader, ordinalParent),
			(RenriVel.Storage.Schedule.ScheduleObjectFlags)reader.GetInt64(ordinalFlags),
			type,
			recurrence,
			GetDateTimeOrDefault(reader, ordinalCreated, DateTimeKind.Utc),
			GetDateTimeOrDefault(reader, ordinalStart, DateTimeKind.Unspecified),
			GetDateTimeOrDefault(reader, ordinalStartUtc, DateTimeKind.Utc),
			default,
			timeZoneRegistry.RetrieveTimeZone(startTzId) ?? TimeZoneInfo.Utc,
			GetDateTimeOrDefault(reader, ordinalEnd, DateTimeKind.Unspecified),
			GetDateTimeOrDefault(reader, ordinalEndUtc, DateTimeKind.Utc),
			default,
			timeZoneRegistry.RetrieveTimeZone(GetInt64OrDefault(reader, ordinalEndTzId)) ?? TimeZoneInfo.Utc,
			GetDateTimeOrDefault(reader, ordinalCompleted, DateTimeKind.Utc),
			GetStringOrEmpty(reader, ordinalSummary),
			GetStringOrEmpty(reader, ordinalDescription),
			GetStringOrEmpty(reader, ordinalLocation),
			LoadAttendees(id),
			GetStringOrEmpty(reader, ordinalOrganizerDisplayName),
			GetAttendeeUri(reader.GetValue(ordinalOrganizerAddress)),
			GetAttendeeUri(reader.GetValue(ordinalOrganizerSentBy)),
			ScheduleClass.FromString(GetStringOrEmpty(reader, ordinalScheduleClass)),
			LoadCategoryNames(id),
			(ScheduleTransparency)GetInt64OrDefault(reader, ordinalTransparency),
			GetDateTimeOrDefault(reader, ordinalNextReminder, DateTimeKind.Utc),
			(byte)GetInt64OrDefault(reader, ordinalPercentComplete),
			(ScheduleStatus)GetInt64OrDefault(reader, ordinalStatus),
			GetStringOrEmpty(reader, ordinalComponentUid),
			(int)GetInt64OrDefault(reader, ordinalComponentSequence),
			GetDateTimeOrDefault(reader, ordinalComponentDtStamp, DateTimeKind.Utc),
			GetDateTimeOrDefault(reader, ordinalLastModified, DateTimeKind.Utc),
			null,
			null,
			null,
			string.Empty,
			LoadCalendar(id),
			reader.IsDBNull(ordinalMethod) ? null : reader.GetString(ordinalMethod),
			GetDateTimeOrDefault(reader, ordinalRecurrenceId, DateTimeKind.Unspecified),
			GetDateTimeOrDefault(reader, ordinalRecurrenceIdUtc, DateTimeKind.Utc),
			timeZoneRegistry.RetrieveTimeZone(GetInt64OrDefault(reader, ordinalRecurrenceIdTzId)) ?? TimeZoneInfo.Utc,
			(ulong)reader.GetInt64(ordinalFolder),
			reader.GetValue(ordinalUniqueId) switch { string s => new UniqueId(s), long l => new UniqueId(l), _ => null },
			reader.GetValue(ordinalVersionId) switch { string s => new VersionId(s), long l => new VersionId(l), _ => null },
			(ulong)GetInt64OrDefault(reader, ordinalSyncFlags),
			(ulong)GetInt64OrDefault(reader, ordinalSyncFolder));

		// The local-time copies follow from the resolved zones, as the current store computes them.
		item.StartLocal = TimeZoneConvert.ConvertTimeToLocalTimeZone(item.StartTimeZone, item.Start);
		item.EndLocal = TimeZoneConvert.ConvertTimeToLocalTimeZone(item.EndTimeZone, item.End);

		// The old layout keeps one reminder as an advance (in ticks, -1 for none) beside the next
		// reminder time.
		long reminderAdvance = GetInt64OrDefault(reader, ordinalReminderAdvance, -1);
		// A NULL advance passes -1 ticks. NextReminder has already been filled from the
		// nextReminder column through the constructor.
		item.ScheduleReminders.SyncPrimaryDisplayReminderFromLegacy(TimeSpan.FromTicks(reminderAdvance), item.NextReminder);

		return item;
	}

	/// <summary>
	/// These helpers map NULL to a fallback: 0 or the given default, the empty string, or
	/// default(DateTime). A date that is present only gets the requested Kind; its ticks are not
	/// converted.
	/// </summary>
	private static long GetInt64OrDefault(IDataReader reader, int ordinal, long defaultValue = 0) =>
		reader.IsDBNull(ordinal) ? defaultValue : reader.GetInt64(ordinal);

	private static string GetStringOrEmpty(IDataReader reader, int ordinal) =>
		reader.IsDBNull(ordinal) ? string.Empty : reader.GetString(ordinal);

	private static DateTime GetDateTimeOrDefault(IDataReader reader, int ordinal, DateTimeKind kind) =>
		reader.IsDBNull(ordinal) ? default : DateTime.SpecifyKind(reader.GetDateTime(ordinal), kind);

	/// <summary>
	/// Takes the shared database read lock, then the command lock, so two threads never interleave
	/// parameter setting and execution on the shared command. Any scalar result that is not a byte
	/// array, such as no row or a NULL value, comes back as null.
	/// </summary>
	public byte[] LoadProperty(ulong itemId, string propertyName)
	{
		using (databaseLock.ReadLock())
			lock (loadDataCommand)
			{
				AddParameter(loadDataCommand, "@id", itemId);
				AddParameter(loadDataCommand, "@propertyName", propertyName);
				return loadDataCommand.ExecuteScalarClearParams(_ => { }) as byte[];
			}
	}

	private Uri? GetAttendeeUri(object dbValue)
	{
		// NULL and empty text give no Uri. Any other value must be a string, or the cast throws.
		if (dbValue is DBNull)
			return null;
		if (dbValue as string == string.Empty)
			return null;

		return new Uri((string)dbValue, UriKindRelativeOrAbsolute);
	}

	public VObject.Calendar? LoadCalendar(ulong id)
	{
		// Reads the calendar property and parses it. A missing property or text that throws
		// FormatException gives null, while other parse errors propagate to Load.
		byte[]? calendar = LoadProperty(id, "calendar");
		if (calendar != null)
		{
			try
			{
				return new VObject.Calendar(new StreamReader(new ScatteredMemoryStream(calendar)));
			}
			catch (FormatException)
			{
			}
		}

		return null;
	}

	/// <summary>
	/// Takes only the command lock, not the database read lock that LoadProperty takes. Load calls
	/// it once per item with the item's id.
	/// </summary>
	public List<Attendee> LoadAttendees(ulong id)
	{
		List<Attendee> attendees = [];

		lock (loadAttendeeCommand)
		{
			AddParameter(loadAttendeeCommand, "@parentId", id);
			using IDataReader reader = loadAttendeeCommand.ExecuteReaderClearParams(_ => { });
			while (reader.Read())
			{
				Uri? address = GetAttendeeUri(reader["attendeeAddress"]);

				// Each attendee row gives one Attendee. Type, role and part status must be
				// non-null strings, and the flags bit with value 4 becomes the boolean argument. A
				// NULL lastSequence gives 0, a NULL lastDtStamp gives default(DateTime), and a
				// NULL scheduleStatus gives the empty string. scheduleAgent is read as a long and
				// narrowed to int before the cast.
				attendees.Add(new Attendee(
					reader["displayName"] as string,
					address,
					AttendeeType.FromString((string)reader["type"]),
					AttendeeRole.FromString((string)reader["role"]),
					AttendeePartStatus.FromString((string)reader["partStatus"]),
					((long)reader["flags"] & 4) != 0,
					LoadUriArray(reader["delegatedTo"] as string),
					LoadUriArray(reader["delegatedFrom"] as string),
					GetAttendeeUri(reader["sentBy"]),
					reader["lastSequence"] is DBNull ? 0 : (int)(long)reader["lastSequence"],
					reader["lastDtStamp"] is DBNull ? default : reader.GetDateTime(reader.GetOrdinal("lastDtStamp")),
					reader["scheduleStatus"] as string?? string.Empty,
					(ScheduleAgent)(int)(long)reader["scheduleAgent"])
				);
			}
		}
		return attendees;
	}

	private DateTime[] LoadDateTimeArray(string data)
	{
		// Each comma-separated entry is a signed integer passed to DateTime.FromBinary, which
		// restores both the ticks and the Kind. Empty entries are skipped, so an empty column
		// gives an empty array. The integer is parsed with no explicit culture.
		return data.AsSpan().Split(',', StringSplitOptions.RemoveEmptyEntries, (s, _, _) => DateTime.FromBinary(long.Parse(s.ToString(), NumberStyles.Integer)));
	}

	private int[] LoadIntArray(string data)
	{
		// Example: "1,,15" gives [1, 15] because empty entries are removed. Parsing uses the
		// invariant culture, and a non-numeric entry throws FormatException.
		return data.AsSpan().Split(',', StringSplitOptions.RemoveEmptyEntries, (s, _, _) => int.Parse(s.ToString(), CultureInfo.InvariantCulture));
	}

	private WeekDayNum[] LoadWeekDayNumArray(string data)
	{
		// Each entry has the form "number;day", where day is a DayOfWeek value, so "-1;5" gives
		// WeekDayNum(-1, Friday). Every entry must contain a semicolon for the two slices to be
		// valid.
		return data.AsSpan().Split(',', StringSplitOptions.RemoveEmptyEntries, (s, _, _) =>
		{
			int idx = s.IndexOf(';');
			return new WeekDayNum(int.Parse(s.Slice(0, idx).ToString(), CultureInfo.InvariantCulture), (DayOfWeek)int.Parse(s.Slice(idx + 1).ToString(), CultureInfo.InvariantCulture));
		});
	}

	/// <summary>
	/// Splits on unescaped commas, and a backslash takes the next character literally: "a\,b,c"
	/// gives the URIs "a,b" and "c". A backslash at the very end is kept as is. A trailing comma
	/// adds nothing, because the last segment is added only when it is non-empty. NULL or blank
	/// input gives an empty array.
	/// </summary>
	private Uri[] LoadUriArray(string? data)
	{
		List<Uri> uris = [];

		if (!string.IsNullOrWhiteSpace(data))
		{
			StringBuilder sb = new();

			for (int i = 0; i < data.Length; i++)
			{
				char c = data[i];
				if (c == '\\' && i + 1 < data.Length)
				{
					sb.Append(data[i + 1]);
					i++;
					continue;
				}
				if (c == ',')
				{
					uris.Add(new Uri(sb.ToString(), UriKindRelativeOrAbsolute));
					sb.Length = 0;
					continue;
				}

				sb.Append(c);
			}

			if (sb.Length > 0)
				uris.Add(new Uri(sb.ToString(), UriKindRelativeOrAbsolute));
		}

		return uris.ToArray();
	}	
}
