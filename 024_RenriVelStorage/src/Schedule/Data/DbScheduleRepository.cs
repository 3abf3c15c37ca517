/*
 * Stores schedule items in SQLite and rebuilds them from it. Each item has one wide index-table
 * row and a full-text row that shares its id, and attendees, reminders and named binary properties
 * live in side tables keyed by that id. Store inserts a new item and its dependents, and Update
 * rewrites only the columns and collections named by the caller. FindByOids serves items from the
 * shared object cache and loads misses through one reusable 20-slot query, building each item in
 * Load. List values are flattened to comma-separated text by the Save helpers and parsed back by
 * the matching Load helpers, so each pair must keep the same format.
 */
using RenriVel.HtmlConversion;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Schedule.Utils;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.TimeZone.Data;
using RenriVel.Streams;
using RenriVel.Utils.Text;
using Microsoft.Data.Sqlite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using StringComparer = System.StringComparer;

namespace RenriVel.Storage.Schedule.Data;

public abstract partial class DbScheduleRepository : DbItemRepository<IScheduleRepositoryItem>, IRepositoryWithLocalTimeCache
{
    /// <summary>
    /// Table names from the constructor are spliced straight into SQL text, both by the
    /// Replace-attributed statements and by the string building in Update, RemoveOids and
    /// FindCallback.
    /// </summary>
    private readonly string indexTable;
    private readonly string dataTable;
    /// <summary>
    /// Used on the left of MATCH in FindCallback, while fullTextIndexTable is used after FROM; the
    /// constructor sets both to the same name.
    /// </summary>
    private readonly string fullTextIndexTableName;
    private readonly string fullTextIndexTable;
    private readonly string attendeesTable;
    private readonly string remindersTable;
    /// <summary>
    /// Derived from the index table name in the constructor and only read by FindCallback for
    /// NonUploadedAndMarkedForDeleteQuery.
    /// </summary>
    private readonly string? nonUploadedAndDeletedTable;
    /// <summary>
    /// Turns TimeZoneInfo values into the long ids kept in the startTzId, endTzId and
    /// recurrenceIdTzId columns, and turns those ids back into zones on load.
    /// </summary>
    private readonly TimeZoneRegistry timeZoneRegistry;

    /// <summary>
    /// Created on the first cache miss in FindByOids and reused afterwards with its twenty
    /// positional parameters; OnDisposingGeneratedCode disposes it.
    /// </summary>
    private SqliteCommand? loadOidsCommand;

    /// <summary>
    /// UriKind used for attendee, organizer and delegate URIs: RelativeOrAbsolute normally, and a
    /// different numeric UriKind value when a type named Mono.Runtime can be loaded.
    /// </summary>
    private readonly static UriKind UriKindRelativeOrAbsolute = Type.GetType("Mono.Runtime") == null
      ? UriKind.RelativeOrAbsolute
      : (UriKind)300;

    /// <summary>
    /// Maps each oid that FindByOids is loading to its slot in the caller's items array. It is
    /// cleared on every load and only touched under the objectCache lock, and its capacity matches
    /// the 20-oid batch limit.
    /// </summary>
    private readonly Dictionary<ulong, int> oidsToIndex = new Dictionary<ulong, int>(20);

    /// <summary>
    /// Passes the index and data files and the category table to the base repository, then keeps
    /// the table names that the generated statements and the hand-built SQL below read.
    /// </summary>
    public DbScheduleRepository(DataStore dataStore, string dbLocation, ITimeZoneRepository timeZoneRepository,
      SingleFileDatabaseContext singleFileDatabaseContext, string indexFile, string dataFile, string indexTable,
      string dataTable, string attendeesTable, string remindersTable, string categoryNamesTable, string fullTextIndexTable)
      : base(dataStore, dbLocation, categoryNamesTable, indexTable, singleFileDatabaseContext, [indexFile, dataFile],
        ["folders"])
    {
        this.indexTable = indexTable;
        this.dataTable = dataTable;
        this.attendeesTable = attendeesTable;
        this.remindersTable = remindersTable;
        // For example, an index table named "Events" gives "NonUploadedAndMarkedForDeleteEvents".
        this.nonUploadedAndDeletedTable = "NonUploadedAndMarkedForDelete" + indexTable;
        this.fullTextIndexTableName = fullTextIndexTable;
        this.fullTextIndexTable = fullTextIndexTableName;
        // A single registry is shared by Store, Update and Load, so a zone stored under one id
        // resolves back to the same zone.
        this.timeZoneRegistry = new TimeZoneRegistry(timeZoneRepository);
    }

    /// <summary>
    /// Inserts the index row and the full-text row in one command. The full-text ROWID is set to
    /// the item id, which lets FindCallback, Update and RemoveOids reach it by id; the summary and
    /// the plain-text description are the only searchable fields.
    /// </summary>
    [Replace("indexTable")]
    [Replace("fullTextIndexTable")]
    [ExecuteDbCommand("INSERT INTO $indexTable (\"id\", \"flags\", \"type\", \"created\", \"start\", \"startUtc\", \"startTzId\", \"end\", \"endUtc\", \"endTzId\", \"completed\", \"summary\", \"description\",\"location\",\"category\", \"scheduleClass\", \"transparency\", \"nextReminder\", \"percentComplete\", \"status\", \"folder\", \"parent\", \"recurrenceStart\", \"recurrenceDuration\", \"frequency\", \"until\", \"count\", \"interval\", \"bySecond\", \"byMinute\", \"byHour\", \"byDay\", \"byMonthDay\", \"byYearDay\", \"byWeekNo\", \"byMonth\", \"bySetPos\", \"weekStart\", \"recurrenceId\", \"recurrenceIdUtc\", \"recurrenceIdTzId\", \"exceptionRecurrenceIds\",\"overriddenRecurrenceIds\", \"uniqueId\", \"versionId\", \"syncFlags\", \"syncFolder\", \"componentUid\", \"componentSequence\", \"componentDtStamp\", \"organizerDisplayName\", \"organizerAddress\", \"organizerSentBy\", \"method\", \"lastModified\", \"onlineMeetingConfigurationUid\", \"onlineMeetingId\", \"onlineMeetingUri\", \"comment\") VALUES (@id, @flags, @type, @created, @start, @startUtc, @startTzId, @end, @endUtc, @endTzId, @completed, @summary, @description, @location, @category, @scheduleClass, @transparency, @nextReminder, @percentComplete, @status, @folder, @parent, @recurrenceStart, @recurrenceDuration, @frequency, @until, @count, @interval, @bySecond, @byMinute, @byHour, @byDay, @byMonthDay, @byYearDay, @byWeekNo, @byMonth, @bySetPos, @weekStart, @recurrenceId, @recurrenceIdUtc, @recurrenceIdTzId, @exceptionRecurrenceIds,@overriddenRecurrenceIds, @uniqueId, @versionId, @syncFlags, @syncFolder, @componentUid, @componentSequence, @componentDtStamp, @organizerDisplayName, @organizerAddress, @organizerSentBy, @method, @lastModified, @onlineMeetingConfigurationUid, @onlineMeetingId, @onlineMeetingUri, @comment); INSERT INTO $fullTextIndexTable (ROWID, summary, plainTextDescription) VALUES (@id, @summary, @plainTextDescription)")]
    private partial void Add(ulong id, ScheduleObjectFlags flags, RecurringItemType type, DateTime? created,
        DateTime? start, DateTime? startUtc, long? startTzId, DateTime? end, DateTime? endUtc, long? endTzId, DateTime? completed, string? summary, string? description,
        string? location, string? category, string? scheduleClass, ScheduleTransparency? transparency, DateTime? nextReminder, byte? percentComplete, ScheduleStatus? status,
        ulong folder, ulong parent, DateTime? recurrenceStart, TimeSpan? recurrenceDuration, RecurrenceFrequency? frequency, DateTime? until, int? count, int? interval, string? bySecond,
        string? byMinute, string? byHour, string? byDay, string? byMonthDay, string? byYearDay, string? byWeekNo, string? byMonth, string? bySetPos, DayOfWeek? weekStart,
        DateTime? recurrenceId, DateTime? recurrenceIdUtc, long? recurrenceIdTzId, string? exceptionRecurrenceIds, string? overriddenRecurrenceIds, UniqueId? uniqueId,
        VersionId? versionId, ulong syncFlags, ulong syncFolder, string? componentUid, int componentSequence, DateTime? componentDtStamp, string? organizerDisplayName,
        string? organizerAddress, string? organizerSentBy, string? method, DateTime? lastModified, string? onlineMeetingConfigurationUid, object? onlineMeetingId,
        string? onlineMeetingUri, string? comment, string? plainTextDescription);

    /// <summary>
    /// Only called by StoreProperty, and only after UpdateData has reported that no row exists for
    /// this id and property name.
    /// </summary>
    [Replace("dataTable")]
    [ExecuteDbCommand("INSERT INTO $dataTable (\"id\", \"propertyName\", \"properties\") VALUES (@id, @propertyName, @properties)")]
    private partial void AddData(ulong id, string propertyName, byte[] properties);

    /// <summary>
    /// Reads the blob stored under one (id, propertyName) pair; LoadProperty calls it under the
    /// read lock.
    /// </summary>
    [Replace("dataTable")]
    [ExecuteDbCommand("SELECT \"properties\" FROM $dataTable WHERE id=@id and propertyName = @propertyName")]
    private partial byte[]? LoadData(ulong id, string propertyName);

    /// <summary>
    /// The returned row count tells StoreProperty whether the property already existed; zero means
    /// it must be inserted.
    /// </summary>
    [Replace("dataTable")]
    [ExecuteDbCommand("UPDATE $dataTable SET \"properties\" = @properties WHERE id=@id and propertyName = @propertyName")]
    private partial RowCount UpdateData(ulong id, string propertyName, byte[] properties);

    /// <summary>
    /// The bulk SELECT in FindByOids leaves out the description and comment columns, so these two
    /// single-column reads fetch them on demand through LoadDescription and LoadComment.
    /// </summary>
    [Replace("indexTable")]
    [ExecuteDbCommand("SELECT \"description\" FROM $indexTable WHERE id=@id")]
    private partial string? LoadDescriptionColumn(ulong id);

    [Replace("indexTable")]
    [ExecuteDbCommand("SELECT \"comment\" FROM $indexTable WHERE id=@id")]
    private partial string? LoadCommentColumn(ulong id);

    /// <summary>
    /// Builds one repository item from the raw column values read in FindByOids. Parameters marked
    /// [Unspecified] are wall-clock values that the reader gives DateTimeKind.Unspecified, while
    /// the other dates arrive as UTC. Each call also runs its own queries for attendees, category
    /// names and reminders.
    /// </summary>
    private IScheduleRepositoryItem Load(ulong id, ScheduleObjectFlags flags, RecurringItemType type, [Unspecified] DateTime? created,

        [Unspecified] DateTime? start, DateTime? startUtc, long? startTzId, [Unspecified] DateTime? end, DateTime? endUtc, long? endTzId, DateTime? completed,
        string? summary, string? location, string? scheduleClass, ScheduleTransparency? transparency, DateTime? nextReminder, byte? percentComplete, ScheduleStatus? status, ulong folder,
        ulong parent, [Unspecified] DateTime? recurrenceStart, TimeSpan? recurrenceDuration, RecurrenceFrequency? frequency, DateTime? until, int? count, int? interval, string? bySecond,
        string? byMinute, string? byHour, string? byDay, string? byMonthDay, string? byYearDay, string? byWeekNo, string? byMonth, string? bySetPos, DayOfWeek? weekStart,
        string? exceptionRecurrenceIds, string? overriddenRecurrenceIds, string? componentUid, int? componentSequence, DateTime? componentDtStamp, string? organizerDisplayName,
        string? organizerAddress, string? organizerSentBy, string? onlineMeetingConfigurationUid, object? onlineMeetingId, string? onlineMeetingUri, string? method,
        [Unspecified] DateTime? recurrenceId, DateTime? recurrenceIdUtc, long? recurrenceIdTzId, UniqueId? uniqueId, VersionId? versionId, ulong syncFlags,
        ulong syncFolder, DateTime? lastModified)
    {
        var primaryKey = id;
        var folderId = folder;
        var parentUid = parent;

        RepositoryRecurrenceRule? recurrenceRule;

        // Overridden occurrences carry no recurrence rule, which matches Store's default branch
        // leaving all rule columns empty.
        if (type == RecurringItemType.Overridden)
        {
            recurrenceRule = default;
        }
        else
        {
            DateTime effectiveUntil;

            // When the start zone id is -2 and until has no time-of-day part, until is used as
            // read. Otherwise it goes through SpecifyUtc, and a missing until becomes
            // DateTime.MaxValue, meaning the rule has no end date.
            if (startTzId == -2 && until is { TimeOfDay.Ticks: 0 })
            {
                effectiveUntil = until.Value;
            }
            else
            {
                effectiveUntil = until == null ? DateTime.MaxValue : until.Value.SpecifyUtc();
            }
            // Missing rule parts get neutral values: a null count becomes Int32.MaxValue, and
            // interval is clamped to at least 1 (a stored 0 or -3 both become 1). Missing lists
            // become empty arrays and a missing week start becomes Monday.
            recurrenceRule = new RepositoryRecurrenceRule(
                recurrenceStart ?? default,
                recurrenceDuration ?? TimeSpan.Zero,
                frequency ?? default,
                effectiveUntil,
                count ?? Int32.MaxValue,
                Math.Max(interval ?? 1, 1),
                    LoadIntArray(bySecond) ?? Array.Empty<int>(),
                    LoadIntArray(byMinute) ?? Array.Empty<int>(),
                    LoadIntArray(byHour) ?? Array.Empty<int>(),
                    LoadWeekDayNumArray(byDay) ?? Array.Empty<WeekDayNum>(),
                    LoadIntArray(byMonthDay) ?? Array.Empty<int>(),
                    LoadIntArray(byYearDay) ?? Array.Empty<int>(),
                    LoadIntArray(byWeekNo) ?? Array.Empty<int>(),
                    LoadIntArray(byMonth) ?? Array.Empty<int>(),
                    LoadIntArray(bySetPos) ?? Array.Empty<int>(),
                weekStart ?? DayOfWeek.Monday,
                LoadDateTimeArray(exceptionRecurrenceIds) ?? Array.Empty<DateTime>(),
                LoadDateTimeArray(overriddenRecurrenceIds) ?? Array.Empty<DateTime>()
            );
        }

        // Zone ids that the registry cannot resolve fall back to UTC. Attendees arrive as an
        // attendee-to-row-id map, so a later Commit can delete the exact attendee rows. The
        // organizer URIs use the platform UriKind, while the online meeting URI must be absolute,
        // and a null componentUid becomes an empty string.
        var item = new DbScheduleRepositoryItem(
            primaryKey, parentUid, this, flags, type, recurrenceRule, created.GetValueOrDefault(), start.GetValueOrDefault(), startUtc.GetValueOrDefault(), default,
            timeZoneRegistry.RetrieveTimeZone(startTzId.GetValueOrDefault()) ?? TimeZoneInfo.Utc, end.GetValueOrDefault(), endUtc.GetValueOrDefault(), default, timeZoneRegistry.RetrieveTimeZone(endTzId.GetValueOrDefault()) ?? TimeZoneInfo.Utc,
            completed.GetValueOrDefault(), summary, location, new ImmutableValueCollection<Attendee>(LoadAttendees(id)), 
            organizerDisplayName, NewUri(organizerAddress, UriKindRelativeOrAbsolute), NewUri(organizerSentBy, UriKindRelativeOrAbsolute),
            ScheduleClass.FromString(scheduleClass),
            new ImmutableValueSet<string>(LoadCategoryNames(id)),
            transparency.GetValueOrDefault(), nextReminder.GetValueOrDefault(), percentComplete.GetValueOrDefault(), status.GetValueOrDefault(),
            componentUid ?? "", componentSequence.GetValueOrDefault(), componentDtStamp.GetValueOrDefault(), lastModified.GetValueOrDefault(),
            onlineMeetingConfigurationUid, onlineMeetingId, NewUri(onlineMeetingUri, UriKind.Absolute),
            default, method, recurrenceId.GetValueOrDefault(), recurrenceIdUtc.GetValueOrDefault(), timeZoneRegistry.RetrieveTimeZone(recurrenceIdTzId.GetValueOrDefault()) ?? TimeZoneInfo.Utc,
            folderId, uniqueId, versionId, syncFlags, syncFolder);

        // Local start and end are derived after construction from each zone and wall-clock time;
        // InvalidateLocalTimeCache later tells cached items to react when zones change.
        item.StartLocal = TimeZoneConvert.ConvertTimeToLocalTimeZone(item.StartTimeZone, item.Start);
        item.EndLocal   = TimeZoneConvert.ConvertTimeToLocalTimeZone(item.EndTimeZone, item.End);

        // Fills the item's own reminder list in place; with no stored reminders the list keeps
        // whatever the constructor put there.
        this.LoadReminders(id, item.ScheduleReminders);

        return item;
    }

    /// <summary>
    /// Blank input gives null. Otherwise the text is percent-unescaped first, so "a%20b" is parsed
    /// as "a b", and text that still fails to parse becomes a fixed fallback mailto URI instead of
    /// throwing during a load.
    /// </summary>
    [return: NotNullIfNotNull("s")]
    private static Uri? NewUri(string? s, UriKind kind) =>
        string.IsNullOrWhiteSpace(s)
          ? null
          : Uri.TryCreate(Uri.UnescapeDataString(s), kind, out var uri)
            ? uri
            : new Uri("mailto:nobody@invalid.invalid", UriKind.Absolute);

    /// <summary>
    /// Reads under the read lock and returns null instead of throwing once the repository is
    /// disposed.
    /// </summary>
    public byte[]? LoadProperty(ulong itemId, string propertyName)
    {
        using (this.databaseLock.ReadLock())
        {
            if (IsDisposed)
            {
                return default;
            }

            return LoadData(itemId, propertyName);
        }
    }

    /// <summary>
    /// Fetches the description text that the bulk load in FindByOids does not read; returns null
    /// after disposal.
    /// </summary>
    public string? LoadDescription(ulong itemId)
    {
        using (this.databaseLock.ReadLock())
        {
            if (IsDisposed)
            {
                return default;
            }

            return LoadDescriptionColumn(itemId);
        }
    }

    /// <summary>
    /// Fetches the comment text that the bulk load in FindByOids does not read; returns null after
    /// disposal.
    /// </summary>
    public string? LoadComment(ulong itemId)
    {
        using (this.databaseLock.ReadLock())
        {
            if (IsDisposed)
            {
                return default;
            }

            return LoadCommentColumn(itemId);
        }
    }

    /// <summary>
    /// A null column gives an empty relative URI, or null when canBeNull is set, which is how an
    /// absent SentBy stays absent. A value that is not a string or does not parse falls back to a
    /// fixed mailto URI.
    /// </summary>
    private Uri GetAttendeeUri(object? dbValue, bool canBeNull = false)
    {
        if (dbValue == null)
        {
            if (!canBeNull) return new Uri("", UriKind.Relative);
            return null!;
        }
        return Uri.TryCreate(dbValue as string, DbScheduleRepository.UriKindRelativeOrAbsolute, out var uri)
          ? uri
          : new Uri("mailto:nobody@invalid.invalid", DbScheduleRepository.UriKindRelativeOrAbsolute);
    }

    /// <summary>
    /// Returns the new row id via last_insert_rowid; the attendee collections keep that id so a
    /// later Commit can remove the row.
    /// </summary>
    [Replace("attendeesTable")]
    [ExecuteDbCommand("INSERT INTO $attendeesTable (\"parentId\", \"flags\", \"attendeeAddress\", \"displayName\", \"type\", \"role\", \"partStatus\", \"delegatedTo\", \"delegatedFrom\", \"sentBy\", \"lastSequence\", \"lastDtStamp\", \"scheduleStatus\", \"scheduleAgent\") VALUES (@parentId, @flags, @attendeeAddress, @displayName, @type, @role, @partStatus, @delegatedTo, @delegatedFrom, @sentBy, @lastSequence, @lastDtStamp, @scheduleStatus, @scheduleAgent); SELECT last_insert_rowid()")]
    private partial ulong AddAttendee(ulong parentId, long flags,
      string attendeeAddress, string? displayName, string type, string role, string partStatus, string? delegatedTo, string? delegatedFrom,
      string? sentBy, int? lastSequence, DateTime? lastDtStamp, string? scheduleStatus, long scheduleAgent);

    /// <summary>
    /// Reads every attendee row of one parent item; LoadAttendees consumes the reader and disposes
    /// it.
    /// </summary>
    [Replace("attendeesTable")]
    [ExecuteDbCommand("SELECT * FROM $attendeesTable WHERE \"parentId\"=@parentId")]
    private partial ITypedDataReader<AttendeeRow> LoadAttendee(ulong parentId);

    [Replace("remindersTable")]
    [ExecuteDbCommand("INSERT INTO $remindersTable (\"parentId\", \"type\", \"reminderAdvance\", \"nextReminder\", \"action\", \"description\", \"acknowledged\", \"nextRemindedOccurrence\") VALUES (@parentId, @type, @reminderAdvance, @nextReminder, @action, @description, @acknowledged, @nextRemindedOccurrence)")]
    private partial void AddReminder(ulong parentId, string type, TimeSpan reminderAdvance,
      DateTime nextReminder, string? action, string? description, DateTime acknowledged, DateTime? nextRemindedOccurrence);

    /// <summary>
    /// Ordering by nextReminder hands reminders to the item in the order they fire.
    /// </summary>
    [Replace("remindersTable")]
    [ExecuteDbCommand("SELECT * FROM $remindersTable WHERE \"parentId\"=@parentId ORDER BY \"nextReminder\"")]
    private partial ITypedDataReader<ReminderRow> LoadReminder(ulong parentId);

    /// <summary>
    /// Clears the full reminder set of one item; StoreReminders always rewrites the set from
    /// scratch.
    /// </summary>
    [Replace("remindersTable")]
    [ExecuteDbCommand("DELETE FROM $remindersTable WHERE \"parentId\"=@parentId")]
    private partial void RemoveReminders(ulong parentId);

    /// <summary>
    /// Keyed by the rebuilt Attendee with the row id as value. If two rows produce attendees that
    /// compare equal, the indexer assignment keeps only the id of the later row.
    /// </summary>
    private Dictionary<Attendee, ulong> LoadAttendees(ulong parentId)
    {
        Dictionary<Attendee, ulong> attendees = new Dictionary<Attendee, ulong>();

        LoadAttendee(parentId).ForEachAndDispose(row =>
        {
            // Bit value 4 in the flags is the RSVP flag, matching the 1 << 2 written by
            // StoreAttendee. Delegate lists are unescaped by LoadUriArray, and a null display name
            // or schedule status becomes an empty string.
            attendees[new Attendee(
              row.DisplayName ?? string.Empty,
              GetAttendeeUri(row.AttendeeAddress),
              AttendeeType.FromString(row.Type),
              AttendeeRole.FromString(row.Role),
              AttendeePartStatus.FromString(row.PartStatus),
              (row.Flags & 4) != 0,
              LoadUriArray(row.DelegatedTo),
              LoadUriArray(row.DelegatedFrom),
              GetAttendeeUri(row.SentBy, true),
              row.LastSequence ?? 0,
              row.LastDtStamp ?? default,
              row.ScheduleStatus ?? string.Empty,
              row.ScheduleAgent
            )] = row.Id;
        });
        return attendees;
    }

    /// <summary>
    /// Row shape of the attendee table; LastDtStamp is read as a wall-clock value with unspecified
    /// kind.
    /// </summary>
    private record AttendeeRow(ulong Id, long Flags, string? DisplayName, string? AttendeeAddress, string Type,
      string Role, string PartStatus, string? DelegatedTo, string? DelegatedFrom, string? SentBy,
      int? LastSequence, [Unspecified] DateTime? LastDtStamp, string? ScheduleStatus, ScheduleAgent ScheduleAgent);

    /// <summary>
    /// Collects the rows first and replaces the target list only when at least one row exists.
    /// Missing values default to type "DISPLAY", an advance of -1 tick and a next reminder of
    /// DateTime.MaxValue.
    /// </summary>
    private void LoadReminders(ulong parentId, IList<ScheduleReminder> reminders)
    {
        List<ScheduleReminder> loadedReminders = new List<ScheduleReminder>();

        LoadReminder(parentId).ForEachAndDispose(row =>
        {
            loadedReminders.Add(new ScheduleReminder(
              row.Type ?? "DISPLAY",
              row.ReminderAdvance ?? TimeSpan.FromTicks(-1),
              row.NextReminder ?? DateTime.MaxValue,
              row.Action,
              row.Description,
              row.Acknowledged ?? default,
              row.NextRemindedOccurrence ?? default
            ));
        });

        if (loadedReminders.Count == 0) return;

        reminders.Clear();
        foreach (var reminder in loadedReminders)
        {
            reminders.Add(reminder);
        }
    }

    /// <summary>
    /// Row shape of the reminder table; NextRemindedOccurrence is read with unspecified kind, and a
    /// null column maps back to DateTime.MinValue through default.
    /// </summary>
    private record ReminderRow(ulong Id, ulong ParentId, string Type, TimeSpan? ReminderAdvance,
      DateTime? NextReminder, string? Action, string? Description, DateTime? Acknowledged,
      [Unspecified] DateTime? NextRemindedOccurrence);

    /// <summary>
    /// Resolves zone ids first, allocates the key and inserts the main row. It then saves the
    /// optional calendar blob, category names, attendees and reminders, and returns a new item that
    /// wraps the input with the stored collections.
    /// </summary>
    protected override IScheduleRepositoryItem Store(IScheduleRepositoryItem item)
    {
        // The registry may add a new zone here, which is why zone ids are resolved before any row
        // that references them is written.
        long? startTzId = timeZoneRegistry.StoreTimeZone(item.StartTimeZone);
        long? endTzId = timeZoneRegistry.StoreTimeZone(item.EndTimeZone);
        long? recurrenceIdTzId = timeZoneRegistry.StoreTimeZone(item.RecurrenceIdTimeZone);

        // This key becomes the index-row id, the full-text ROWID and the parentId of every
        // dependent row written below.
        var eventId = GetPrimaryKey();
        switch (item.Type)
        {
            case RecurringItemType.Single:
            case RecurringItemType.Recurring:
                // The Related flag is never persisted; it is masked out here and again in Update.
                // Items other than single and recurring ones (overridden occurrences) take the default branch, which writes no
                // recurrence-rule columns but keeps the recurrence id.
                this.Add(eventId, item.Flags & ~ScheduleObjectFlags.Related, item.Type,
                    item.Created, item.Start, item.StartUtc, startTzId, item.End,
                    item.EndUtc, endTzId, item.Completed, item.Summary, item.Description,
                    item.Location, default, item.Class?.ToString(), item.Transparency,
                    item.NextReminder, item.PercentComplete, item.Status, item.FolderId, item.ParentItem,
                    item.Recurrence.RecurrenceStart, item.Recurrence.RecurrenceDuration, item.Recurrence.Frequency, item.Recurrence.Until,
                    item.Recurrence.Count, item.Recurrence.Interval, SaveIntArray(item.Recurrence.BySecond), SaveIntArray(item.Recurrence.ByMinute),
                    SaveIntArray(item.Recurrence.ByHour), SaveWeekDayNumArray(item.Recurrence.ByDay), SaveIntArray(item.Recurrence.ByMonthDay), SaveIntArray(item.Recurrence.ByYearDay), SaveIntArray(item.Recurrence.ByWeekNo), SaveIntArray(item.Recurrence.ByMonth),
                    SaveIntArray(item.Recurrence.BySetpos), item.Recurrence.WeekStart, item.RecurrenceId, item.RecurrenceIdUtc, recurrenceIdTzId, SaveDateTimeArray(item.Recurrence.ExceptionRecurrenceIds), SaveDateTimeArray(item.Recurrence.OverriddenRecurrenceIds),
                    item.UniqueId, item.VersionId, item.SynchronizationFlags, item.OldFolderId, item.ComponentUid, item.ComponentSequence, item.ComponentDtStamp,
                    item.OrganizerDisplayName, item.OrganizerAddress?.OriginalString, item.OrganizerSentBy?.OriginalString, item.Method,
                    item.LastModified,
                    item.OnlineMeetingConfigurationUid, item.OnlineMeetingId?.ToString(), item.OnlineMeetingUri?.ToString(), item.Comment,
                    item.Description.MakePlainText(true));
                break;

            default:
                // As in the other branch, the category column is left empty because category names
                // go to their own table through StoreCategoryName, and the plain text of the
                // description feeds the full-text row.
                this.Add(eventId, item.Flags & ~ScheduleObjectFlags.Related, item.Type,
                    item.Created, item.Start, item.StartUtc, startTzId, item.End,
                    item.EndUtc, endTzId, item.Completed, item.Summary, item.Description,
                    item.Location, default, item.Class?.ToString(), item.Transparency,
                    item.NextReminder, item.PercentComplete, item.Status, item.FolderId, item.ParentItem,
                    default, default, default, default,
                    default, default, default, default, default, default, default,
                    default, default, default, default, default,
                    item.RecurrenceId, item.RecurrenceIdUtc, recurrenceIdTzId, default, default,
                    item.UniqueId, item.VersionId, item.SynchronizationFlags, item.OldFolderId, item.ComponentUid, item.ComponentSequence, item.ComponentDtStamp,
                    item.OrganizerDisplayName, item.OrganizerAddress?.OriginalString, item.OrganizerSentBy?.OriginalString, item.Method,
                    item.LastModified,
                    item.OnlineMeetingConfigurationUid, item.OnlineMeetingId?.ToString(), item.OnlineMeetingUri?.ToString(), item.Comment,
                    item.Description.MakePlainText(true));
                break;
        }

        // The calendar is written as UTF-8 without a byte-order mark. Ending the writer's using
        // block flushes all text into the stream before ToArray reads it, and the result goes
        // under the "calendar" property key.
        if (item.Calendar != null)
        {
            ScatteredMemoryStream sms = new ScatteredMemoryStream();
            using (var sw = new StreamWriter(sms, new UTF8Encoding(false)))
            {
                item.Calendar.Write(sw);
            }
            this.StoreProperty(eventId, "calendar", sms.ToArray());
        }

        // From calls StoreCategoryName once per name and keeps the row ids it returns; names are
        // compared ignoring case.
        var categories = ImmutableValueSet<string>.From(item.CategoryNames, i =>
                this.StoreCategoryName(eventId, i), StringComparer.OrdinalIgnoreCase);

        // Each attendee becomes one row through StoreAttendee, which takes the write lock itself.
        var attendees = ImmutableValueCollection<Attendee>.From(item.Attendees, a =>
                this.StoreAttendee(eventId, a));

        // Deletes any reminder rows for this id, then inserts the item's current reminders.
        StoreReminders(eventId, item);

        return new DbScheduleRepositoryItem(eventId, this, item, categories, attendees);
    }

    /// <summary>
    /// Works as an upsert: an UPDATE runs first, and a new row is inserted only when no row
    /// matched. It signals activity before taking the write lock and silently does nothing once the
    /// repository is disposed.
    /// </summary>
    public void StoreProperty(ulong itemId, string propertyName, byte[] propertyData)
    {
        if (propertyName == "uniqueId")
        {
            Console.WriteLine("StoreProperty");
        }
        NotifyActivity();
        using (databaseLock.WriteLock())
        {
            if (IsDisposed)
            {
                return;
            }

            if (UpdateData(itemId, propertyName, propertyData) != 0)
                return;

            AddData(itemId, propertyName, propertyData);
        }
    }

    /// <summary>
    /// Takes the write lock and throws once disposed. RSVP is written as flag bit 4, a missing
    /// address as an empty string, delegate lists as escaped comma-separated text and the schedule
    /// agent as its integer value.
    /// </summary>
    private ulong StoreAttendee(ulong parentId, Attendee attendee)
    {
        using (databaseLock.WriteLock())
        {
            ThrowIfDisposed();
            return AddAttendee(parentId, attendee.Rsvp ? 1 << 2 : 0, attendee.AttendeeAddress?.OriginalString ?? string.Empty, attendee.DisplayName,
              attendee.Type.ToString(), attendee.Role.ToString(), attendee.PartStatus.ToString(),
              SaveUriArray(attendee.DelegatedTo), SaveUriArray(attendee.DelegatedFrom),
              attendee.SentBy?.OriginalString, attendee.LastSequence, attendee.LastDtStamp,
              attendee.ScheduleStatus, (int)attendee.ScheduleAgent);
        }
    }

    /// <summary>
    /// For each item, builds at most two UPDATE statements that cover only the named properties:
    /// one for the index row and one for the full-text row. Collection properties are committed
    /// through their own Commit callbacks, reminders are rewritten as a whole, and an unrecognised
    /// property name throws NotSupportedException.
    /// </summary>
    protected override void Update(IEnumerable<IScheduleRepositoryItem> eventItems, IEnumerable<string> propertyNames)
    {
        foreach (var eventItem in eventItems)
        {
            // One command per item carries the parameters for both UPDATE statements, so the
            // full-text update reuses the same bound values, including @id.
            using (var sqliteCommand = databaseConnection.CreateCommand())
            {
                StringBuilder itemFields = new StringBuilder();
                StringBuilder textFields = new StringBuilder();
                bool reminders = false;

                foreach (var name in propertyNames)
                {
                    // Names with no column handled here are skipped without touching the command.
                    if (name == "isDeleted")
                    {
                        continue;
                    }
                    else if (name == "categoryNames")
                    {
                        ((ImmutableValueSet<string>)eventItem.CategoryNames).Commit(ids =>
                        {
                            RemoveCategoryNames(ids);
                        }, value =>
                        {
                            return StoreCategoryName(eventItem.Oid, value);
                        });
                        continue;
                    }
                    else if (name == "attendees")
                    {
                        ((ImmutableValueCollection<Attendee>)eventItem.Attendees).Commit(ids =>
                        {
                            RemoveDependentItems(attendeesTable, ids);
                        }, value =>
                        {
                            return StoreAttendee(eventItem.Oid, value);
                        });
                        continue;
                    }
                    else if (name == "scheduleReminders" || name == nameof(IScheduleRepositoryItem.ScheduleReminders))
                    {
                        reminders = true;
                        continue;
                    }

                    // The property name serves as both the column name and the parameter name, so
                    // callers must pass column names; "summary", for example, adds
                    // "summary=@summary," to the SET list.
                    string param = "@" + name;
                    itemFields.AppendFormat("{0}={1},", name, param);

                    switch (name)
                    {
                        case "flags":
                            // Related is masked out exactly as in Store.
                            AddParameter(sqliteCommand, param, (int)(eventItem.Flags & ~ScheduleObjectFlags.Related));
                            break;
                        case "type":
                            AddParameter(sqliteCommand, param, (int)eventItem.Type);
                            break;
                        case "created":
                            AddParameter(sqliteCommand, param, eventItem.Created);
                            break;
                        case "start":
                            AddParameter(sqliteCommand, param, eventItem.Start);
                            break;
                        case "startUtc":
                            AddParameter(sqliteCommand, param, eventItem.StartUtc);
                            break;
                        case "startTzId":
                            // Zones go back through the registry so the column keeps an id and not
                            // the zone itself.
                            AddParameter(sqliteCommand, param, timeZoneRegistry.StoreTimeZone(eventItem.StartTimeZone));
                            break;
                        case "end":
                            AddParameter(sqliteCommand, param, eventItem.End);
                            break;
                        case "endUtc":
                            AddParameter(sqliteCommand, param, eventItem.EndUtc);
                            break;
                        case "endTzId":
                            AddParameter(sqliteCommand, param, timeZoneRegistry.StoreTimeZone(eventItem.EndTimeZone));
                            break;
                        case "completed":
                            AddParameter(sqliteCommand, param, eventItem.Completed);
                            break;
                        case "summary":
                            AddParameter(sqliteCommand, param, eventItem.Summary);
                            // The summary also lands in the full-text SET list. Every name that
                            // adds to textFields has already added to itemFields, so @id is always
                            // bound before the full-text update runs.
                            textFields.AppendFormat("{0} = {1},", name, param);
                            break;
                        case "description":
                            AddParameter(sqliteCommand, param, eventItem.Description);
                            // The full-text row indexes the plain-text form of the description, so
                            // changing the description also rewrites plainTextDescription.
                            AddParameter(sqliteCommand, "@plainTextDescription", eventItem.Description.MakePlainText(true));
                            textFields.Append("plainTextDescription = @plainTextDescription,");
                            break;
                        case "location":
                            AddParameter(sqliteCommand, param, eventItem.Location);
                            break;
                        case "scheduleClass":
                            AddParameter(sqliteCommand, param, eventItem.Class?.ToString());
                            break;
                        case "transparency":
                            AddParameter(sqliteCommand, param, (int)eventItem.Transparency);
                            break;
                        case "nextReminder":
                            // A change to the next reminder also triggers a rewrite of the
                            // reminder rows.
                            reminders = true;
                            AddParameter(sqliteCommand, param, eventItem.NextReminder);
                            break;
                        case "percentComplete":
                            AddParameter(sqliteCommand, param, eventItem.PercentComplete);
                            break;
                        case "status":
                            AddParameter(sqliteCommand, param, eventItem.Status);
                            break;
                        case "folder":
                            AddParameter(sqliteCommand, param, eventItem.FolderId);
                            break;
                        case "recurrenceStart":
                            // Recurrence may be null, for example on overridden occurrences, which
                            // binds null here; frequency and weekStart instead fall back to enum
                            // value 0.
                            AddParameter(sqliteCommand, param, eventItem.Recurrence?.RecurrenceStart);
                            break;
                        case "recurrenceDuration":
                            // Duration is stored as a tick count, and FindByOids reads it back
                            // with new TimeSpan(ticks).
                            AddParameter(sqliteCommand, param, eventItem.Recurrence?.RecurrenceDuration.Ticks);
                            break;
                        case "frequency":
                            AddParameter(sqliteCommand, param, (int)(eventItem.Recurrence?.Frequency ?? default));
                            break;
                        case "until":
                            AddParameter(sqliteCommand, param, eventItem.Recurrence?.Until);
                            break;
                        case "count":
                            AddParameter(sqliteCommand, param, eventItem.Recurrence?.Count);
                            break;
                        case "interval":
                            AddParameter(sqliteCommand, param, eventItem.Recurrence?.Interval);
                            break;
                        case "bySecond":
                            AddParameter(sqliteCommand, param, SaveIntArray(eventItem.Recurrence?.BySecond));
                            break;
                        case "byMinute":
                            AddParameter(sqliteCommand, param, SaveIntArray(eventItem.Recurrence?.ByMinute));
                            break;
                        case "byHour":
                            AddParameter(sqliteCommand, param, SaveIntArray(eventItem.Recurrence?.ByHour));
                            break;
                        case "byDay":
                            AddParameter(sqliteCommand, param, SaveWeekDayNumArray(eventItem.Recurrence?.ByDay));
                            break;
                        case "byMonthDay":
                            AddParameter(sqliteCommand, param, SaveIntArray(eventItem.Recurrence?.ByMonthDay));
                            break;
                        case "byYearDay":
                            AddParameter(sqliteCommand, param, SaveIntArray(eventItem.Recurrence?.ByYearDay));
                            break;
                        case "byWeekNo":
                            AddParameter(sqliteCommand, param, SaveIntArray(eventItem.Recurrence?.ByWeekNo));
                            break;
                        case "byMonth":
                            AddParameter(sqliteCommand, param, SaveIntArray(eventItem.Recurrence?.ByMonth));
                            break;
                        // The parameter and column text is "bySetpos" while the insert names the
                        // column "bySetPos"; SQLite matches column names without regard to case.
                        case "bySetpos":
                            AddParameter(sqliteCommand, param, SaveIntArray(eventItem.Recurrence?.BySetpos));
                            break;
                        case "weekStart":
                            AddParameter(sqliteCommand, param, (int)(eventItem.Recurrence?.WeekStart ?? default));
                            break;
                        case "recurrenceId":
                            AddParameter(sqliteCommand, param, eventItem.RecurrenceId);
                            break;
                        case "recurrenceIdUtc":
                            AddParameter(sqliteCommand, param, eventItem.RecurrenceIdUtc);
                            break;
                        case "recurrenceIdTzId":
                            AddParameter(sqliteCommand, param, timeZoneRegistry.StoreTimeZone(eventItem.RecurrenceIdTimeZone));
                            break;
                        case "exceptionRecurrenceIds":
                            AddParameter(sqliteCommand, param, SaveDateTimeArray(eventItem.Recurrence?.ExceptionRecurrenceIds));
                            break;
                        case "overriddenRecurrenceIds":
                            AddParameter(sqliteCommand, param, SaveDateTimeArray(eventItem.Recurrence?.OverriddenRecurrenceIds));
                            break;
                        case "uniqueId":
                            AddParameter(sqliteCommand, param, eventItem.UniqueId);
                            break;
                        case "versionId":
                            AddParameter(sqliteCommand, param, eventItem.VersionId);
                            break;
                        case "syncFlags":
                            AddParameter(sqliteCommand, param, eventItem.SynchronizationFlags);
                            break;
                        case "syncFolder":
                            AddParameter(sqliteCommand, param, eventItem.OldFolderId);
                            break;
                        case "componentUid":
                            AddParameter(sqliteCommand, param, eventItem.ComponentUid);
                            break;
                        case "componentSequence":
                            AddParameter(sqliteCommand, param, eventItem.ComponentSequence);
                            break;
                        case "componentDtStamp":
                            AddParameter(sqliteCommand, param, eventItem.ComponentDtStamp);
                            break;
                        case "lastModified":
                            AddParameter(sqliteCommand, param, eventItem.LastModified);
                            break;
                        case "onlineMeetingConfigurationUid":
                            AddParameter(sqliteCommand, param, eventItem.OnlineMeetingConfigurationUid);
                            break;
                        case "onlineMeetingId":
                            AddParameter(sqliteCommand, param, eventItem.OnlineMeetingId?.ToString());
                            break;
                        case "onlineMeetingUri":
                            AddParameter(sqliteCommand, param, eventItem.OnlineMeetingUri?.ToString());
                            break;
                        case "comment":
                            AddParameter(sqliteCommand, param, eventItem.Comment);
                            break;
                        case "organizerDisplayName":
                            AddParameter(sqliteCommand, param, eventItem.OrganizerDisplayName);
                            break;
                        case "organizerAddress":
                            AddParameter(sqliteCommand, param, eventItem.OrganizerAddress?.OriginalString);
                            break;
                        case "organizerSentBy":
                            AddParameter(sqliteCommand, param, eventItem.OrganizerSentBy?.OriginalString);
                            break;
                        case "parent":
                            AddParameter(sqliteCommand, param, eventItem.ParentItem);
                            break;
                        // Any column not listed above is rejected instead of being written
                        // blindly.
                        default:
                            throw new NotSupportedException();
                    }
                }

                // Reminders are rewritten before the column updates run.
                if (reminders)
                {
                    this.StoreReminders(eventItem.Oid, eventItem);
                }

                if (itemFields.Length > 0)
                {
                    // Drops the trailing comma, so "summary=@summary,flags=@flags," becomes
                    // "summary=@summary,flags=@flags".
                    itemFields.Remove(itemFields.Length - 1, 1);
                    // The table name is spliced into the text, and the SET list holds only the
                    // names seen in this call.
                    sqliteCommand.CommandText = $"UPDATE {indexTable} SET {itemFields} WHERE id=@id";
                    AddParameter(sqliteCommand, "@id", eventItem.Oid);
                    sqliteCommand.ExecuteNonQuery();
                }

                if (textFields.Length > 0)
                {
                    textFields.Remove(textFields.Length - 1, 1);
                    // The full-text row is addressed by ROWID, which Add set equal to the item id.
                    sqliteCommand.CommandText = $"UPDATE {fullTextIndexTable} SET {textFields} WHERE ROWID = @id";
                    sqliteCommand.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>
    /// After the base removes the main rows, this deletes the data blobs, attendees, reminders and
    /// full-text rows whose id or parentId appears in oidList. oidList is spliced into the SQL as a
    /// comma-separated list, and the four statements run in one command.
    /// </summary>
    protected override void RemoveOids(object? senderContext, string oidList)
    {
        base.RemoveOids(senderContext, oidList);

        using (var sqliteCommand = databaseConnection.CreateCommand())
        {
            sqliteCommand.CommandText = "DELETE FROM " + dataTable + " WHERE id IN (" + oidList +  ");" +
                    "DELETE FROM " + attendeesTable + " WHERE parentId IN (" + oidList +  ");" +
                    "DELETE FROM " + remindersTable + " WHERE parentId IN (" + oidList +  ");" +
                    "DELETE FROM " + fullTextIndexTable + " WHERE ROWID IN (" + oidList + ");";
            sqliteCommand.ExecuteScalar();
        }
    }

    /// <summary>
    /// After the base invalidation, each item gets the Deleted flag set in memory.
    /// </summary>
    protected override void Invalidate(IEnumerable<IScheduleRepositoryItem> items)
    {
        base.Invalidate(items);

        foreach (var item in items)
        {
            item.Flags |= ScheduleObjectFlags.Deleted;
        }
    }

    /// <summary>
    /// Each entry is the long produced by DateTime.ToBinary in SaveDateTimeArray, so both ticks and
    /// Kind round-trip.
    /// </summary>
    [return: NotNullIfNotNull("data")]
    private DateTime[]? LoadDateTimeArray(string? data)
    {
        if (data == null)
            return null;
        return data.AsSpan().Split(',', StringSplitOptions.RemoveEmptyEntries, (s, _, _) => DateTime.FromBinary(long.Parse(s.ToString())));
    }

    /// <summary>
    /// Parses comma-separated integers such as "0,30" into [0, 30]; a null column gives null so
    /// callers can supply a default.
    /// </summary>
    [return: NotNullIfNotNull("data")]
    private int[]? LoadIntArray(string? data)
    {
        if (data == null)
            return null;

        return data.AsSpan().Split(',', StringSplitOptions.RemoveEmptyEntries, (s, _, _) => Int32.Parse(s.ToString()));
    }

    /// <summary>
    /// Each entry is "order;day". For example, "2;1,-1;5" gives (2, Monday) and (-1, Friday); the
    /// order part is parsed with the invariant culture and NumberStyles.Any.
    /// </summary>
    [return: NotNullIfNotNull("data")]
    private WeekDayNum[]? LoadWeekDayNumArray(string? data)
    {
        if (data == null)
            return null;

        return data.AsSpan().Split(',', StringSplitOptions.RemoveEmptyEntries, (s, _, _) =>
        {
            var offset = s.IndexOf(';');
            return new WeekDayNum(Int32.Parse(s.Slice(0, offset).ToString(), NumberStyles.Any, CultureInfo.InvariantCulture), (DayOfWeek)Int32.Parse(s.Slice(offset + 1).ToString()));
        });
    }

    /// <summary>
    /// Writes the ToBinary value of each date, comma-separated; a null or empty array gives "".
    /// </summary>
    private string SaveDateTimeArray(DateTime[]? data)
    {
        if (data == null || data.Length == 0)
            return "";

        StringBuilder sb = new StringBuilder();
        foreach (var dt in data)
        {
            sb.AppendFormat("{0},", dt.ToBinary());
        }

        if (sb.Length > 0)
            sb.Remove(sb.Length - 1, 1);

        return sb.ToString();
    }

    /// <summary>
    /// Each element goes through Convert.ToInt32, so the input can be any convertible element type;
    /// for example [0, 30] gives "0,30", and a null or empty array gives "".
    /// </summary>
    private string SaveIntArray<TInput>(TInput[]? data)
    {
        if (data == null || data.Length == 0)
            return "";

        StringBuilder sb = new StringBuilder();
        foreach(var i in data)
        {
            sb.AppendFormat("{0},", Convert.ToInt32(i));
        }

        if (sb.Length > 0)
            sb.Remove(sb.Length - 1, 1);

        return sb.ToString();
    }

    /// <summary>
    /// Writes "order;day" pairs with the day as its integer value; for example (1, Monday) and (-1,
    /// Sunday) give "1;1,-1;0".
    /// </summary>
    private string SaveWeekDayNumArray(WeekDayNum[]? data)
    {
        if (data == null || data.Length == 0)
            return "";

        StringBuilder sb = new StringBuilder();
        foreach(var wd in data)
        {
            sb.AppendFormat("{0};{1},", wd.OrderWeek, (int)wd.Day);
        }

        if (sb.Length > 0)
            sb.Remove(sb.Length - 1, 1);

        return sb.ToString();
    }

    /// <summary>
    /// Rewrites the whole set: every existing row is deleted and each current reminder is inserted.
    /// A NextRemindedOccurrence of DateTime.MinValue is stored as null, which LoadReminders maps
    /// back to default, that is MinValue.
    /// </summary>
    private void StoreReminders(ulong parentId, IScheduleRepositoryItem item)
    {
        RemoveReminders(parentId);

        foreach (var reminder in item.ScheduleReminders)
        {
            AddReminder(parentId, reminder.Type, reminder.ReminderAdvance, reminder.NextReminder, reminder.Action,
              reminder.Description, reminder.Acknowledged,
              reminder.NextRemindedOccurrence == DateTime.MinValue ? default(DateTime?) : reminder.NextRemindedOccurrence);
        }
    }

    /// <summary>
    /// Reverses SaveUriArray: a backslash takes the next character literally and a bare comma ends
    /// an entry, so "a\,b,c" gives "a,b" and "c". A final backslash with nothing after it is kept
    /// as an ordinary character, and null or blank input gives an empty array.
    /// </summary>
    private Uri[] LoadUriArray(string? data)
    {
        List<Uri> uris = new List<Uri> { };
        if (!string.IsNullOrWhiteSpace(data))
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] == '\\' && i + 1 < data.Length)
                {
                    sb.Append(data[i + 1]);
                    i++;
                }
                else if (data[i] == ',')
                {
                    uris.Add(new Uri(sb.ToString(), DbScheduleRepository.UriKindRelativeOrAbsolute));
                    sb.Length = 0;
                }
                else
                    sb.Append(data[i]);

            }

            // The last entry has no comma after it, so it is added here when it is non-empty.
            if (sb.Length > 0)
            {
                uris.Add(new Uri(sb.ToString(), DbScheduleRepository.UriKindRelativeOrAbsolute));
            }
        }
        return uris.ToArray();
    }

    /// <summary>
    /// Backslashes are doubled before commas are escaped; the other order would double the
    /// backslash just added in front of each comma. For example "x,y" is written as "x\,y".
    /// </summary>
    private string SaveUriArray(ICollection<Uri>? data)
    {
        if (data == null || data.Count == 0)
            return "";

        StringBuilder sb = new StringBuilder();
        foreach (var uri in data)
        {
            var s = uri.OriginalString;
            s = s.Replace("\\", "\\\\").Replace(",", "\\,");
            sb.AppendFormat("{0},", s);
        }

        if (sb.Length > 0)
            sb.Remove(sb.Length - 1, 1);

        return sb.ToString();
    }

    /// <summary>
    /// A match-all boolean query that contains a UidQuery gets an index hint named from the index
    /// table with a "ComponentUid" suffix, set on a copy of the base context made with the record
    /// with expression.
    /// </summary>
    protected override QueryContext GetQueryContext(QueryCondition condition)
    {
        if (condition is BooleanQuery query && query.IsMatchAll &&
            query.Conditions.OfType<UidQuery>().Any())
        {
            var queryContext = base.GetQueryContext(condition);
            queryContext = queryContext with { IndexedBy = "idx_" + indexTable + "ComponentUid" };
            return queryContext;
        }

        return base.GetQueryContext(condition);
    }

    /// <summary>
    /// Rewrites query kinds that this repository knows into SQL conditions on "id" and hands every
    /// other condition to the base.
    /// </summary>
    protected override RewrittenCondition? FindCallback(QueryCondition query, QueryContext context)
    {
        if(query is ItemFlagsQuery itemFlagsQuery)
        {
            // Only a flags value exactly equal to IsCompleted is redirected to CompletedTaskItems;
            // any other flags value goes to the base handling.
            if(itemFlagsQuery.Value == (ulong)ScheduleObjectFlags.IsCompleted)
            {
              return $"\"id\" IN (SELECT \"id\" FROM CompletedTaskItems)";
            }
        }
        if (query is NonUploadedAndMarkedForDeleteQuery nonUploadedAndMarkedForDeleteQuery)
        {
            return $"\"id\" IN (SELECT \"id\" FROM {nonUploadedAndDeletedTable})";
        }

        // Summary text is searched with a MATCH on the summary column of the full-text table, with
        // single quotes doubled for the SQL literal. A row with a non-null summary column matches
        // on its own text, and a row whose summary column is null matches when its parent row
        // matches. Unsupported match types throw NotImplementedException.
        if (query is SummaryQuery summaryQuery)
        {
            var value = summaryQuery.Value;
            switch (summaryQuery.Match)
            {
                case QueryMatchType.MatchExact:
                case QueryMatchType.MatchStartsWith:
                    value = ProcessFulltext(value, true, true);
                    break;
                case QueryMatchType.MatchContains:
                case QueryMatchType.MatchNotContains:
                    value = ProcessFulltext(value, false, true);
                    break;
                default:
                    throw new NotImplementedException();
            }

            var select = $"\"id\" IN (SELECT \"ROWID\" FROM {fullTextIndexTable} WHERE {fullTextIndexTableName} MATCH 'summary:{value.Replace("'", "''")}')";

            return $"((\"{summaryQuery.Name}\" IS NOT NULL AND {select}) OR (\"{summaryQuery.Name}\" IS NULL AND \"parent\" IN (SELECT \"id\" FROM {indexTable} WHERE {select})))";
        }

        // Same rewrite as the summary case, aimed at the plainTextDescription column, with the
        // same rule that a null column falls back to the parent row.
        if (query is DescriptionQuery descriptionQuery)
        {
            var value = descriptionQuery.Value;
            switch (descriptionQuery.Match)
            {
                case QueryMatchType.MatchExact:
                case QueryMatchType.MatchStartsWith:
                    value = ProcessFulltext(value, true, true);
                    break;
                case QueryMatchType.MatchContains:
                case QueryMatchType.MatchNotContains:
                    value = ProcessFulltext(value, false, true);
                    break;
                default:
                    throw new NotImplementedException();
            }

            var select = $"\"id\" IN (SELECT \"ROWID\" FROM {fullTextIndexTable} WHERE {fullTextIndexTableName} MATCH 'plainTextDescription:{value.Replace("'", "''")}')";

            return $"((\"{descriptionQuery.Name}\" IS NOT NULL AND {select}) OR (\"{descriptionQuery.Name}\" IS NULL AND \"parent\" IN (SELECT \"id\" FROM {indexTable} WHERE {select})))";
        }

        // An item has attendees when at least one attendee row carries its id as parentId.
        if (query is HasAttendeesQuery)
        {
            return $"\"id\" IN (SELECT DISTINCT(parentId) FROM {attendeesTable})";
        }

        return base.FindCallback(query, context);
    }

    /// <summary>
    /// Rejects an item that has a non-empty UniqueId, no VersionId and an OldFolderId of 0, before
    /// the base checks run.
    /// </summary>
    protected override void Validate(IScheduleRepositoryItem item)
    {
        if (!string.IsNullOrEmpty(item.UniqueId?.StringValue) &&
            item.VersionId == null &&
            item.OldFolderId == 0)
        {
            throw new ArgumentException("versionId is NULL");
        }
        base.Validate(item);
    }

    /// <summary>
    /// Asks each cached item to react to a time zone change, so its local times are derived again
    /// from its zones.
    /// </summary>
    public void InvalidateLocalTimeCache()
    {
        foreach (var item in objectCache)
        {
            item.Value.OnTimeZoneChanged();
        }
    }

    /// <summary>
    /// Fills items[i] for each oids[i], accepting at most 20 oids and requiring items to be at
    /// least as long as oids. It serves cache hits under the cache lock and loads misses with one
    /// query; an oid with no row leaves its slot null.
    /// </summary>
    public sealed override void FindByOids(IList<ulong> oids, IScheduleRepositoryItem[] items)
    {
        ThrowIfDisposed();

        var count = oids.Count;
        if (count > 20 || items.Length < count)
        {
            throw new NotSupportedException();
        }

        var notFound = false;
        lock (objectCache)
        {
            for (int i = 0; i < count; i++)
            {
                // notFound becomes true if even one oid misses, which sends the whole call down
                // the database path.
                notFound |= !objectCache.TryGetValue(oids[i], out items[i]);
            }
        }

        if (notFound)
        {
            using (databaseLock.ReadLock())
            {
                ThrowIfDisposed();

                // The read lock is taken before the cache lock, and the cache is checked again
                // below because another caller may have loaded the item in the meantime.
                lock (objectCache)
                {
                    if (loadOidsCommand == null)
                    {
                        loadOidsCommand = databaseConnection.CreateCommand();
                        loadOidsCommand.CommandText = @"SELECT ""id"", ""flags"", ""type"", ""created"", ""start"", ""startUtc"", ""startTzId"", ""end"", ""endUtc"", ""endTzId"", ""completed"", ""summary"", ""location"", ""scheduleClass"", ""transparency"", ""nextReminder"", ""percentComplete"", ""status"", ""folder"", ""parent"", ""recurrenceStart"", ""recurrenceDuration"", ""frequency"", ""until"", ""count"", ""interval"", ""bySecond"", ""byMinute"", ""byHour"", ""byDay"", ""byMonthDay"", ""byYearDay"", ""byWeekNo"", ""byMonth"", ""bySetPos"", ""weekStart"", ""exceptionRecurrenceIds"", ""overriddenRecurrenceIds"", ""componentUid"", ""componentSequence"", ""componentDtStamp"", ""organizerDisplayName"", ""organizerAddress"", ""organizerSentBy"", ""onlineMeetingConfigurationUid"", ""onlineMeetingId"", ""onlineMeetingUri"", ""method"", ""recurrenceId"", ""recurrenceIdUtc"", ""recurrenceIdTzId"", ""uniqueId"", ""versionId"", ""syncFlags"", ""syncFolder"", ""lastModified"" FROM " + indexTable + " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";

                        for (int i = 1; i <= 20; i++)
                        {
                            // Parameters are added in order, so Parameters[j] is @id{j+1}; the
                            // fill loop below depends on this positional match.
                            loadOidsCommand.AddParameter($"@id{i}", 0);
                        }
                    }

                    oidsToIndex.Clear();

                    var j = 0;
                    for (int i = 0; i < count; i++)
                    {
                        if (items[i] == null)
                        {
                            objectCache.TryGetValue(oids[i], out items[i]);
                            if (items[i] == null)
                            {
                                // Misses are packed into the first j parameter slots, and
                                // oidsToIndex remembers which result slot each one belongs to.
                                loadOidsCommand.Parameters[j++].Value = oids[i];
                                oidsToIndex[oids[i]] = i;
                            }
                        }
                    }

                    if (j != 0)
                    {
                        // Unused slots are set to -1 so values left over from an earlier call
                        // cannot pull in rows that were not asked for; with three misses, slots 0
                        // to 2 hold real ids and slots 3 to 19 hold -1.
                        for (int k = j; k < 20; k++)
                        {
                            loadOidsCommand.Parameters[k].Value = -1;
                        }

                        loadOidsCommand.Transaction = null;

                        using (var reader = loadOidsCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Column positions 0 to 55 must follow the SELECT list exactly.
                                // Dates are stored as tick counts: local wall-clock columns are
                                // read with unspecified kind and the others as UTC.
                                var id = (ulong)reader.GetInt64(0);
                                var flags = (ScheduleObjectFlags)reader.GetInt32(1);
                                var type = (RecurringItemType)reader.GetInt32(2);
                                DateTime? created = reader.IsDBNull(3) ? default(DateTime?) : new DateTime(reader.GetInt64(3),
                                  DateTimeKind.Unspecified);
                                DateTime? start = reader.IsDBNull(4) ? default(DateTime?) : new DateTime(reader.GetInt64(4),
                                  DateTimeKind.Unspecified);
                                DateTime? startUtc = reader.IsDBNull(5) ? default(DateTime?) : new DateTime(reader.GetInt64(5), DateTimeKind.Utc);
                                long? startTzId = reader.IsDBNull(6) ? default(long?) : reader.GetInt64(6);
                                DateTime? end = reader.IsDBNull(7) ? default(DateTime?) : new DateTime(reader.GetInt64(7), DateTimeKind.Unspecified);
                                DateTime? endUtc = reader.IsDBNull(8) ? default(DateTime?) : new DateTime(reader.GetInt64(8), DateTimeKind.Utc);
                                long? endTzId = reader.IsDBNull(9) ? default(long?) : reader.GetInt64(9);
                                DateTime? completed = reader.IsDBNull(10) ? default(DateTime?) : new DateTime(reader.GetInt64(10), DateTimeKind.Utc);
                                var summary = reader.IsDBNull(11) ? default(string?) : reader.GetString(11);
                                string? location = reader.IsDBNull(12) ? default(string?) : reader.GetString(12);
                                string? scheduleClass = reader.IsDBNull(13) ? default(string?) : reader.GetString(13);
                                ScheduleTransparency? transparency = reader.IsDBNull(14) ? default(ScheduleTransparency?) : (ScheduleTransparency?)reader.GetInt32(14);
                                DateTime? nextReminder = reader.IsDBNull(15) ? default(DateTime?) : new DateTime(reader.GetInt64(15), DateTimeKind.Utc);
                                byte? percentComplete = reader.IsDBNull(16) ? default(byte?) : reader.GetByte(16);
                                ScheduleStatus? status = reader.IsDBNull(17) ? default(ScheduleStatus?) : (ScheduleStatus?)reader.GetInt32(17);
                                var folder = (ulong)reader.GetInt64(18);
                                var parent = (ulong)reader.GetInt64(19);
                                DateTime? recurrenceStart = reader.IsDBNull(20) ? default(DateTime?) : new DateTime(reader.GetInt64(20), DateTimeKind.Unspecified);
                                TimeSpan? recurrenceDuration = reader.IsDBNull(21) ? default(TimeSpan?) : new TimeSpan(reader.GetInt64(21));
                                RecurrenceFrequency? frequency = reader.IsDBNull(22) ? default(RecurrenceFrequency?) : (RecurrenceFrequency?)reader.GetInt32(22);
                                DateTime? until = reader.IsDBNull(23) ? default(DateTime?) : new DateTime(reader.GetInt64(23), DateTimeKind.Utc);
                                int? recurrenceCount = reader.IsDBNull(24) ? default(int?) : reader.GetInt32(24);
                                int? interval = reader.IsDBNull(25) ? default(int?) : reader.GetInt32(25);
                                string? bySecond = reader.IsDBNull(26) ? default(string?) : reader.GetString(26);
                                string? byMinute = reader.IsDBNull(27) ? default(string?) : reader.GetString(27);
                                string? byHour = reader.IsDBNull(28) ? default(string?) : reader.GetString(28);
                                string? byDay = reader.IsDBNull(29) ? default(string?) : reader.GetString(29);
                                string? byMonthDay = reader.IsDBNull(30) ? default(string?) : reader.GetString(30);
                                string? byYearDay = reader.IsDBNull(31) ? default(string?) : reader.GetString(31);
                                string? byWeekNo = reader.IsDBNull(32) ? default(string?) : reader.GetString(32);
                                string? byMonth = reader.IsDBNull(33) ? default(string?) : reader.GetString(33);
                                string? byWetPos = reader.IsDBNull(34) ? default(string?) : reader.GetString(34);
                                DayOfWeek? weekStart = reader.IsDBNull(35) ? default(DayOfWeek?) : (DayOfWeek?)reader.GetInt32(35);
                                string? exceptionRecurrenceIds = reader.IsDBNull(36) ? default(string?) : reader.GetString(36);
                                string? overriddenRecurrenceIds = reader.IsDBNull(37) ? default(string?) : reader.GetString(37);
                                string? componentUid = reader.IsDBNull(38) ? default(string?) : reader.GetString(38);
                                int? componentSequence = reader.IsDBNull(39) ? default(int?) : reader.GetInt32(39);
                                DateTime? componentDtStamp = reader.IsDBNull(40) ? default(DateTime?) : new DateTime(reader.GetInt64(40), DateTimeKind.Utc);
                                string? organizerDisplayName = reader.IsDBNull(41) ? default(string?) : reader.GetString(41);
                                string? organizerAddress = reader.IsDBNull(42) ? default(string?) : reader.GetString(42);
                                string? organizerSentBy = reader.IsDBNull(43) ? default(string?) : reader.GetString(43);
                                string? onlineMeetingConfigurationUid = reader.IsDBNull(44) ? default(string?) : reader.GetString(44);
                                object? onlineMeetingId = reader.IsDBNull(45) ? default(object?) : reader.GetValue(45);
                                string? onlineMeetingUri = reader.IsDBNull(46) ? default(string?) : reader.GetString(46);
                                string? method = reader.IsDBNull(47) ? default(string?) : reader.GetString(47);
                                DateTime? recurrenceId = reader.IsDBNull(48) ? default(DateTime?) : new DateTime(reader.GetInt64(48), DateTimeKind.Unspecified);
                                DateTime? recurrenceIdUtc = reader.IsDBNull(49) ? default(DateTime?) : new DateTime(reader.GetInt64(49), DateTimeKind.Utc);
                                long? recurrenceIdTzId = reader.IsDBNull(50) ? default(long?) : reader.GetInt64(50);
                                // Unique and version ids are read through the reader's own
                                // extension methods instead of an IsDBNull check.
                                var uniqueId = reader.GetUniqueId(51);
                                var versionId = reader.GetVersionId(52);
                                var syncFlags = (ulong)reader.GetInt64(53);
                                var syncFolder = (ulong)reader.GetInt64(54);
                                DateTime? lastModified = reader.IsDBNull(55) ? default(DateTime?) : new DateTime(reader.GetInt64(55), DateTimeKind.Utc);

                                // Load runs its own attendee, category and reminder queries while
                                // this reader is still open.
                                var item = Load(id, flags, type, created, start, startUtc, startTzId, end, endUtc, endTzId, completed, summary, location,
                                    scheduleClass, transparency, nextReminder, percentComplete, status, folder, parent, recurrenceStart, recurrenceDuration,
                                    frequency, until, recurrenceCount, interval, bySecond, byMinute, byHour, byDay, byMonthDay, byYearDay, byWeekNo, byMonth, byWetPos, weekStart,
                                    exceptionRecurrenceIds, overriddenRecurrenceIds, componentUid, componentSequence, componentDtStamp, organizerDisplayName,
                                    organizerAddress, organizerSentBy, onlineMeetingConfigurationUid, onlineMeetingId, onlineMeetingUri, method,
                                    recurrenceId, recurrenceIdUtc, recurrenceIdTzId, uniqueId, versionId, syncFlags, syncFolder, lastModified);

                                // The row is placed in the caller's slot for its oid and added to
                                // the shared cache, so later calls find it without a query.
                                var idx = oidsToIndex[item.Oid];
                                items[idx] = item;
                                objectCache[item.Oid] = item;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Disposes the reusable load command after the base disposal of the generated code; the
    /// command is null when no cache miss ever happened.
    /// </summary>
    protected override void OnDisposingGeneratedCode()
    {
        base.OnDisposingGeneratedCode();
        loadOidsCommand?.Dispose();
    }
}
