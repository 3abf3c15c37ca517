/*
 * Implements the repository's partial database commands for schedule items. Each method binds its
 * arguments as named parameters and runs one SQL text through ExecuteDbCommand, ExecuteDbScalar or
 * ExecuteDbReader, with null as the first argument. Table names come from the fields indexTable,
 * fullTextIndexTable, dataTable, attendeesTable and remindersTable, interpolated into the text,
 * while all values travel only as parameters. An item has a row in the index table and a matching
 * full-text row. Extra property blobs sit in the data table, keyed by id and property name.
 * Attendees and reminders sit in child tables keyed by parentId. The readers rebuild DateTime and
 * TimeSpan values from stored tick counts.
 */
namespace RenriVel.Storage.Schedule.Data;

using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Data;
using System;

/// <summary>
/// The bodies of the [ExecuteDbCommand] methods; their command texts are those of the attributes.
/// </summary>
public abstract partial class DbScheduleRepository
{
    /// <summary>
    /// One command text holds two INSERTs: the item row, then a full-text row whose ROWID is the
    /// same id, so a text-search hit maps straight back to the item. The caller supplies the id;
    /// the database does not generate it. summary is written to both tables. plainTextDescription
    /// is written only to the full-text table and has no column in the index table.
    /// </summary>
    private partial void Add(ulong id, ScheduleObjectFlags flags, RecurringItemType type, DateTime? created,
        DateTime? start, DateTime? startUtc, long? startTzId, DateTime? end, DateTime? endUtc, long? endTzId, DateTime? completed, string? summary, string? description,
        string? location, string? category, string? scheduleClass, ScheduleTransparency? transparency, DateTime? nextReminder, byte? percentComplete, ScheduleStatus? status,
        ulong folder, ulong parent, DateTime? recurrenceStart, TimeSpan? recurrenceDuration, RecurrenceFrequency? frequency, DateTime? until, int? count, int? interval, string? bySecond,
        string? byMinute, string? byHour, string? byDay, string? byMonthDay, string? byYearDay, string? byWeekNo, string? byMonth, string? bySetPos, DayOfWeek? weekStart,
        DateTime? recurrenceId, DateTime? recurrenceIdUtc, long? recurrenceIdTzId, string? exceptionRecurrenceIds, string? overriddenRecurrenceIds, UniqueId? uniqueId,
        VersionId? versionId, ulong syncFlags, ulong syncFolder, string? componentUid, int componentSequence, DateTime? componentDtStamp, string? organizerDisplayName,
        string? organizerAddress, string? organizerSentBy, string? method, DateTime? lastModified, string? onlineMeetingConfigurationUid, object? onlineMeetingId,
        string? onlineMeetingUri, string? comment, string? plainTextDescription)
        => ExecuteDbCommand(null, $"INSERT INTO {indexTable} (\"id\", \"flags\", \"type\", \"created\", \"start\", \"startUtc\", \"startTzId\", \"end\", \"endUtc\", \"endTzId\", \"completed\", \"summary\", \"description\",\"location\",\"category\", \"scheduleClass\", \"transparency\", \"nextReminder\", \"percentComplete\", \"status\", \"folder\", \"parent\", \"recurrenceStart\", \"recurrenceDuration\", \"frequency\", \"until\", \"count\", \"interval\", \"bySecond\", \"byMinute\", \"byHour\", \"byDay\", \"byMonthDay\", \"byYearDay\", \"byWeekNo\", \"byMonth\", \"bySetPos\", \"weekStart\", \"recurrenceId\", \"recurrenceIdUtc\", \"recurrenceIdTzId\", \"exceptionRecurrenceIds\",\"overriddenRecurrenceIds\", \"uniqueId\", \"versionId\", \"syncFlags\", \"syncFolder\", \"componentUid\", \"componentSequence\", \"componentDtStamp\", \"organizerDisplayName\", \"organizerAddress\", \"organizerSentBy\", \"method\", \"lastModified\", \"onlineMeetingConfigurationUid\", \"onlineMeetingId\", \"onlineMeetingUri\", \"comment\") VALUES (@id, @flags, @type, @created, @start, @startUtc, @startTzId, @end, @endUtc, @endTzId, @completed, @summary, @description, @location, @category, @scheduleClass, @transparency, @nextReminder, @percentComplete, @status, @folder, @parent, @recurrenceStart, @recurrenceDuration, @frequency, @until, @count, @interval, @bySecond, @byMinute, @byHour, @byDay, @byMonthDay, @byYearDay, @byWeekNo, @byMonth, @bySetPos, @weekStart, @recurrenceId, @recurrenceIdUtc, @recurrenceIdTzId, @exceptionRecurrenceIds,@overriddenRecurrenceIds, @uniqueId, @versionId, @syncFlags, @syncFolder, @componentUid, @componentSequence, @componentDtStamp, @organizerDisplayName, @organizerAddress, @organizerSentBy, @method, @lastModified, @onlineMeetingConfigurationUid, @onlineMeetingId, @onlineMeetingUri, @comment); INSERT INTO {fullTextIndexTable} (ROWID, summary, plainTextDescription) VALUES (@id, @summary, @plainTextDescription)",
            ("@id", id), ("@flags", flags), ("@type", type), ("@created", created), ("@start", start), ("@startUtc", startUtc), ("@startTzId", startTzId), ("@end", end), ("@endUtc", endUtc), ("@endTzId", endTzId), ("@completed", completed), ("@summary", summary), ("@description", description), ("@location", location), ("@category", category), ("@scheduleClass", scheduleClass), ("@transparency", transparency), ("@nextReminder", nextReminder), ("@percentComplete", percentComplete), ("@status", status), ("@folder", folder), ("@parent", parent), ("@recurrenceStart", recurrenceStart), ("@recurrenceDuration", recurrenceDuration), ("@frequency", frequency), ("@until", until), ("@count", count), ("@interval", interval), ("@bySecond", bySecond), ("@byMinute", byMinute), ("@byHour", byHour), ("@byDay", byDay), ("@byMonthDay", byMonthDay), ("@byYearDay", byYearDay), ("@byWeekNo", byWeekNo), ("@byMonth", byMonth), ("@bySetPos", bySetPos), ("@weekStart", weekStart), ("@recurrenceId", recurrenceId), ("@recurrenceIdUtc", recurrenceIdUtc), ("@recurrenceIdTzId", recurrenceIdTzId), ("@exceptionRecurrenceIds", exceptionRecurrenceIds), ("@overriddenRecurrenceIds", overriddenRecurrenceIds), ("@uniqueId", uniqueId), ("@versionId", versionId), ("@syncFlags", syncFlags), ("@syncFolder", syncFolder), ("@componentUid", componentUid), ("@componentSequence", componentSequence), ("@componentDtStamp", componentDtStamp), ("@organizerDisplayName", organizerDisplayName), ("@organizerAddress", organizerAddress), ("@organizerSentBy", organizerSentBy), ("@method", method), ("@lastModified", lastModified), ("@onlineMeetingConfigurationUid", onlineMeetingConfigurationUid), ("@onlineMeetingId", onlineMeetingId), ("@onlineMeetingUri", onlineMeetingUri), ("@comment", comment), ("@plainTextDescription", plainTextDescription));

    /// <summary>
    /// Stores one property blob per (id, propertyName) pair; an existing pair is changed through
    /// UpdateData instead.
    /// </summary>
    private partial void AddData(ulong id, string propertyName, byte[] properties)
        => ExecuteDbCommand(null, $"INSERT INTO {dataTable} (\"id\", \"propertyName\", \"properties\") VALUES (@id, @propertyName, @properties)", ("@id", id), ("@propertyName", propertyName), ("@properties", properties));

    /// <summary>
    /// The as cast yields null both when no row matches and when the column is NULL (DBNull), so
    /// callers cannot tell these two cases apart.
    /// </summary>
    private partial byte[]? LoadData(ulong id, string propertyName)
        => ExecuteDbScalar(null, $"SELECT \"properties\" FROM {dataTable} WHERE id=@id and propertyName = @propertyName", ("@id", id), ("@propertyName", propertyName)) as byte[];

    /// <summary>
    /// The UPDATE writes nothing when no row exists for the pair, so the returned count shows
    /// whether a blob was there to replace.
    /// </summary>
    private partial RowCount UpdateData(ulong id, string propertyName, byte[] properties)
        => ExecuteDbCommand(null, $"UPDATE {dataTable} SET \"properties\" = @properties WHERE id=@id and propertyName = @propertyName", ("@id", id), ("@propertyName", propertyName), ("@properties", properties));

    /// <summary>
    /// Returns null for a missing item and for a NULL column alike, because DBNull fails the as
    /// string cast.
    /// </summary>
    private partial string? LoadDescriptionColumn(ulong id)
        => ExecuteDbScalar(null, $"SELECT \"description\" FROM {indexTable} WHERE id=@id", ("@id", id)) as string;

    /// <summary>
    /// Same null handling as LoadDescriptionColumn, applied to the comment column.
    /// </summary>
    private partial string? LoadCommentColumn(ulong id)
        => ExecuteDbScalar(null, $"SELECT \"comment\" FROM {indexTable} WHERE id=@id", ("@id", id)) as string;

    /// <summary>
    /// The attendee INSERT is followed by SELECT last_insert_rowid() in the same text, which
    /// returns the new row id. The scalar comes back boxed as a long. It is unboxed to long first
    /// and then converted to ulong, because casting the boxed object straight to ulong would throw
    /// InvalidCastException.
    /// </summary>
    private partial ulong AddAttendee(ulong parentId, long flags,
      string attendeeAddress, string? displayName, string type, string role, string partStatus, string? delegatedTo, string? delegatedFrom,
      string? sentBy, int? lastSequence, DateTime? lastDtStamp, string? scheduleStatus, long scheduleAgent)
        => (ulong)(long)ExecuteDbScalar(null, $"INSERT INTO {attendeesTable} (\"parentId\", \"flags\", \"attendeeAddress\", \"displayName\", \"type\", \"role\", \"partStatus\", \"delegatedTo\", \"delegatedFrom\", \"sentBy\", \"lastSequence\", \"lastDtStamp\", \"scheduleStatus\", \"scheduleAgent\") VALUES (@parentId, @flags, @attendeeAddress, @displayName, @type, @role, @partStatus, @delegatedTo, @delegatedFrom, @sentBy, @lastSequence, @lastDtStamp, @scheduleStatus, @scheduleAgent); SELECT last_insert_rowid()",
            ("@parentId", parentId), ("@flags", flags), ("@attendeeAddress", attendeeAddress), ("@displayName", displayName), ("@type", type), ("@role", role),
            ("@partStatus", partStatus), ("@delegatedTo", delegatedTo), ("@delegatedFrom", delegatedFrom), ("@sentBy", sentBy), ("@lastSequence", lastSequence),
            ("@lastDtStamp", lastDtStamp), ("@scheduleStatus", scheduleStatus), ("@scheduleAgent", scheduleAgent))!;

    /// <summary>
    /// Columns are mapped by position, so any change to the SELECT list must move these indexes
    /// too. displayName is column 2 and attendeeAddress is column 3, the reverse of their insert
    /// order. type, role and partStatus are read without a null check, so a NULL there throws.
    /// lastDtStamp is rebuilt from ticks with DateTimeKind.Unspecified, and scheduleAgent is cast
    /// from its stored long.
    /// </summary>
    private partial ITypedDataReader<AttendeeRow> LoadAttendee(ulong parentId)
        => ExecuteDbReader(null, $"SELECT \"id\", \"flags\", \"displayName\", \"attendeeAddress\", \"type\", \"role\", \"partStatus\", \"delegatedTo\", \"delegatedFrom\", \"sentBy\", \"lastSequence\", \"lastDtStamp\", \"scheduleStatus\", \"scheduleAgent\" FROM {attendeesTable} WHERE \"parentId\"=@parentId",
            r => new AttendeeRow((ulong)r.GetInt64(0), r.GetInt64(1), r.IsDBNull(2) ? null : r.GetString(2), r.IsDBNull(3) ? null : r.GetString(3), r.GetString(4),
                r.GetString(5), r.GetString(6), r.IsDBNull(7) ? null : r.GetString(7), r.IsDBNull(8) ? null : r.GetString(8), r.IsDBNull(9) ? null : r.GetString(9),
                r.IsDBNull(10) ? null : r.GetInt32(10), r.IsDBNull(11) ? null : new DateTime(r.GetInt64(11), DateTimeKind.Unspecified),
                r.IsDBNull(12) ? null : r.GetString(12), (ScheduleAgent)r.GetInt64(13)),
            ("@parentId", parentId));

    /// <summary>
    /// acknowledged and nextReminder are required here. LoadReminder reads reminderAdvance and the
    /// three dates back as tick counts, so they must be stored in that form.
    /// </summary>
    private partial void AddReminder(ulong parentId, string type, TimeSpan reminderAdvance,
      DateTime nextReminder, string? action, string? description, DateTime acknowledged, DateTime? nextRemindedOccurrence)
        => ExecuteDbCommand(null, $"INSERT INTO {remindersTable} (\"parentId\", \"type\", \"reminderAdvance\", \"nextReminder\", \"action\", \"description\", \"acknowledged\", \"nextRemindedOccurrence\") VALUES (@parentId, @type, @reminderAdvance, @nextReminder, @action, @description, @acknowledged, @nextRemindedOccurrence)",
            ("@parentId", parentId), ("@type", type), ("@reminderAdvance", reminderAdvance), ("@nextReminder", nextReminder), ("@action", action),
            ("@description", description), ("@acknowledged", acknowledged), ("@nextRemindedOccurrence", nextRemindedOccurrence));

    /// <summary>
    /// Rows come back ordered by nextReminder, earliest first; in SQLite's ascending order, NULLs
    /// come first. nextReminder and acknowledged are rebuilt as UTC and nextRemindedOccurrence as
    /// Unspecified. reminderAdvance is rebuilt as a TimeSpan of ticks, so a stored 9000000000
    /// becomes 15 minutes.
    /// </summary>
    private partial ITypedDataReader<ReminderRow> LoadReminder(ulong parentId)
        => ExecuteDbReader(null, $"SELECT \"id\", \"parentId\", \"type\", \"reminderAdvance\", \"nextReminder\", \"action\", \"description\", \"acknowledged\", \"nextRemindedOccurrence\" FROM {remindersTable} WHERE \"parentId\"=@parentId ORDER BY \"nextReminder\"",
            r => new ReminderRow((ulong)r.GetInt64(0), (ulong)r.GetInt64(1), r.GetString(2), r.IsDBNull(3) ? null : new TimeSpan(r.GetInt64(3)),
                r.IsDBNull(4) ? null : new DateTime(r.GetInt64(4), DateTimeKind.Utc), r.IsDBNull(5) ? null : r.GetString(5), r.IsDBNull(6) ? null : r.GetString(6),
                r.IsDBNull(7) ? null : new DateTime(r.GetInt64(7), DateTimeKind.Utc), r.IsDBNull(8) ? null : new DateTime(r.GetInt64(8), DateTimeKind.Unspecified)),
            ("@parentId", parentId));

    /// <summary>
    /// Removes every reminder of the parent. A parent with no reminders simply affects zero rows.
    /// </summary>
    private partial void RemoveReminders(ulong parentId)
        => ExecuteDbCommand(null, $"DELETE FROM {remindersTable} WHERE \"parentId\"=@parentId", ("@parentId", parentId));
}
