/*
 * Represents a schedule item stored in a DbScheduleRepository, loading its larger parts from the
 * store only when they are first read. Description and Comment are loaded on first read under the
 * instance lock and kept in a LazyText. LazyText holds database values only weakly, so memory can
 * be reclaimed and the text read again later. The parsed calendar is cached through a weak
 * reference and re-parsed from the stored "calendar" property once it has been collected. Setting
 * the calendar writes its serialized form back at once when a store is present.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenriVel.Collections;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Data;
using RenriVel.Streams;

namespace RenriVel.Storage.Schedule.Data;

internal class DbScheduleRepositoryItem : ScheduleRepositoryItem {
    public DbScheduleRepositoryItem(ulong oid, ulong parentItem, DbScheduleRepository store, ScheduleObjectFlags flags, RecurringItemType type, IRepositoryRecurrenceRule recurrence,
        DateTime created, DateTime start, DateTime startUtc, DateTime startLocal, TimeZoneInfo startTimeZone, DateTime end, DateTime endUtc, DateTime endLocal,
        TimeZoneInfo endTimeZone, DateTime completed, string summary, string location, ImmutableValueCollection<Attendee> attendees, string organizerDisplayName,
        Uri organizerAddress, Uri organizerSentBy, ScheduleClass scheduleClass, ISet<string> categoryNames, ScheduleTransparency transparency, DateTime nextReminder,
        byte percentComplete, ScheduleStatus status, string componentUid, int componentSequence, DateTime componentDtStamp, DateTime lastModified, string onlineMeetingConfigurationUid,
        object onlineMeetingId, Uri onlineMeetingUri, RenriVel.VObject.Calendar calendar, string method, DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone,
        ulong folderId, UniqueId uniqueId, VersionId versionId, ulong synchronizationFlags, ulong oldFolderId) : base(oid, parentItem, flags, type, recurrence, created, start, startUtc,
        startLocal, startTimeZone, end, endUtc, endLocal, endTimeZone, completed, summary, null, location, attendees, organizerDisplayName, organizerAddress, organizerSentBy,
        scheduleClass, categoryNames, transparency, nextReminder, percentComplete, status, componentUid, componentSequence, componentDtStamp, lastModified, onlineMeetingConfigurationUid,
        onlineMeetingId, onlineMeetingUri, null, null, method, recurrenceId, recurrenceIdUtc, recurrenceIdTimeZone, folderId, uniqueId, versionId, synchronizationFlags, oldFolderId) {
        // The store may be null. Description and Comment then read as null, and the Calendar
        // setter skips the write.
        this.store = store;
        // With no calendar, calendarCache stays null, so the first Calendar read goes straight to
        // the store.
        if (calendar is not null)
            calendarCache = new WeakReference(calendar);
    }

    /// <summary>
    /// The stored form of <paramref name="item"/> under its new key, with the stored categories and attendees and
    /// copies of its reminders.
    /// </summary>
    public DbScheduleRepositoryItem(ulong oid, DbScheduleRepository store, IScheduleRepositoryItem item, ISet<string> categoryNames, ImmutableValueCollection<Attendee> attendees)
        : this(oid, item.ParentItem, store, item.Flags, item.Type, item.Recurrence == null ? null : new RepositoryRecurrenceRule(item.Recurrence), item.Created,
            item.Start, item.StartUtc, item.StartLocal, item.StartTimeZone, item.End, item.EndUtc, item.EndLocal, item.EndTimeZone, item.Completed,
            item.Summary, item.Location, attendees, item.OrganizerDisplayName, item.OrganizerAddress, item.OrganizerSentBy, item.Class, categoryNames,
            item.Transparency, item.NextReminder, item.PercentComplete, item.Status, item.ComponentUid, item.ComponentSequence, item.ComponentDtStamp,
            item.LastModified, item.OnlineMeetingConfigurationUid, item.OnlineMeetingId, item.OnlineMeetingUri, item.Calendar, item.Method,
            item.RecurrenceId, item.RecurrenceIdUtc, item.RecurrenceIdTimeZone, item.FolderId, item.UniqueId, item.VersionId, item.SynchronizationFlags, item.OldFolderId) {
        // Clears whatever the list already holds so the new item ends up with exactly the source
        // item's reminders. Each reminder goes through Copy rather than being shared with the
        // source.
        ScheduleReminders.Clear();
        foreach (ScheduleReminder reminder in item.ScheduleReminders)
            ScheduleReminders.Add(reminder.Copy());
    }

    private readonly DbScheduleRepository store;
    /// <summary>
    /// Holds the parsed calendar only weakly, so the garbage collector may drop it. The Calendar
    /// getter then rebuilds it from the stored bytes.
    /// </summary>
    protected WeakReference? calendarCache;

    /// <summary>
    /// Each text field gets its own LazyText. Both are read and written only while instanceLock is
    /// held.
    /// </summary>
    private readonly LazyText descriptionText = new();
    private readonly LazyText commentText = new();

    public override string? Description {
        get {
            // The lock covers both the cache check and the load, so concurrent readers do not each
            // load the text and overwrite each other's cache entry.
            using (instanceLock.EnterScope()) {
                if (descriptionText.TryGet(out var text))
                    return text;

                // On the first read, or after the weakly held text was collected, the text is
                // fetched again. Example: first read loads "abc" and caches it weakly; a later
                // read returns the cached "abc" without a load while the string is still alive.
                var value = store?.LoadDescription(Oid);
                descriptionText.CacheFromDatabase(value);
                return value;
            }
        }
        set {
            using (instanceLock.EnterScope()) descriptionText.Set(value);
        }
    }

    public override string? Comment {
        get {
            using (instanceLock.EnterScope()) {
                if (commentText.TryGet(out var text))
                    return text;

                var value = store?.LoadComment(Oid);
                commentText.CacheFromDatabase(value);
                return value;
            }
        }
        set {
            using (instanceLock.EnterScope()) commentText.Set(value);
        }
    }

    public override RenriVel.VObject.Calendar? Calendar {
        get {
            RenriVel.VObject.Calendar? calendar = null;

            // && binds tighter than ||, so the store is read when no cache exists, or when the
            // target is gone and the reference is no longer alive. Otherwise the live target is
            // returned without a load.
            if (calendarCache is null || (calendar = calendarCache.Target as RenriVel.VObject.Calendar) is null && !calendarCache.IsAlive) {
                // Reads the bytes from the same "calendar" key that the setter writes.
                var buffer = store.LoadProperty(Oid, "calendar");

                // Sanity check - does the calendar really exist?
                if (buffer != null)
                    calendar = new RenriVel.VObject.Calendar(new StreamReader(new ReadOnlyMemoryStream(buffer)));
                else
                    return null;

                // Update the weak reference's target to point to the new calendar
                calendarCache = new WeakReference(calendar);
            }

            return calendar;
        }
        set {
            // The cache is replaced even when nothing is stored. A null value leaves a reference
            // to nothing, so the next read goes back to the store.
            calendarCache = new WeakReference(value);

            // If the store is null, we'll need to store the property persistently later on
            if (store != null) {
                // Serializes the calendar as UTF-8 without a byte-order mark. A null value writes
                // nothing, so an empty array is stored.
                var streamBuffer = new ScatteredMemoryStream();
                using (var streamWriter = new StreamWriter(streamBuffer, new UTF8Encoding(false)))
                    value?.Write(streamWriter);

                store.StoreProperty(Oid, "calendar", streamBuffer.ToArray());
            }
        }
    }

    /// <summary>
    /// Tracks a text in three states: unknown (load needed), known and held strongly, or loaded and
    /// held weakly until collected.
    /// </summary>
    private sealed class LazyText {
        private string? strongValue;
        private WeakReference<string>? weakValue;
        /// <summary>
        /// True when strongValue is the final answer, including a final null.
        /// </summary>
        private bool resolved;

        public void CacheFromDatabase(string? value) {
            // A null from the database is cached as resolved, so a missing text is not looked up
            // again until Set replaces it.
            if (value is null) {
                strongValue = null;
                weakValue = null;
                resolved = true;
                return;
            }

            strongValue = null;
            weakValue = new WeakReference<string>(value);
            resolved = false;
        }

        /// <summary>
        /// An assigned value is held strongly so it cannot be collected and then silently replaced
        /// by the database value on the next read.
        /// </summary>
        public void Set(string? value) {
            strongValue = value;
            weakValue = null;
            resolved = true;
        }

        /// <summary>
        /// Returns true when the value is known, which may be null. False tells the caller to load
        /// from the store.
        /// </summary>
        public bool TryGet(out string? value) {
            if (resolved) {
                value = strongValue;
                return true;
            }

            if (weakValue is not null && weakValue.TryGetTarget(out var alive)) {
                value = alive;
                return true;
            }

            value = null;
            return false;
        }
    }
}
