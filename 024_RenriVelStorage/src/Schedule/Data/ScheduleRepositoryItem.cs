/*
 * Holds one schedule entry as the storage layer keeps it: times in stored, UTC and local form with
 * their zones, organizer and attendee data, categories, sync identifiers and a reminder list. Most
 * members are plain field accessors; the logic sits in the reminder handling, the recurrence guard
 * and Copy. The constructor builds an empty reminder list, seeds it from the legacy nextReminder
 * value and hands that same list to the recurrence rule, so the item and its rule work on one list
 * instance. Copy rebuilds a detached item with oid 0, fresh collections and copied reminders.
 */
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Data;
using RenriVel.VObject;
using System;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.Storage.Schedule.Data
{
    public class ScheduleRepositoryItem : RepositoryItem, IScheduleRepositoryItem, IRepositoryItemWithFolder
    {
        /// <summary>
        /// One negative tick, returned by ReminderAdvance when no primary display reminder exists
        /// and passed to the legacy sync together with nextReminder.
        /// </summary>
        private static readonly TimeSpan NoReminderAdvance = new(-1);

        /// <summary>
        /// System.Threading.Lock object exposed through InstanceLock; no member of this class
        /// acquires it, so code that shares an item takes it itself.
        /// </summary>
        protected Lock instanceLock = new();

        /// <summary>
        /// Stores every argument as given except nextReminder, and sets recurrence directly, so the
        /// Type check in the Recurrence setter does not run here. Passing oid 0 is what the second
        /// constructor and Copy do.
        /// </summary>
        public ScheduleRepositoryItem(UInt64 oid, UInt64 parentItem, ScheduleObjectFlags flags,
            RecurringItemType type, IRepositoryRecurrenceRule recurrence, DateTime created,
            DateTime start, DateTime startUtc, DateTime startLocal, TimeZoneInfo startTimeZone,
            DateTime end, DateTime endUtc, DateTime endLocal, TimeZoneInfo endTimeZone, DateTime completed,
            String summary, String description, String location, ICollection<Attendee> attendees,
            String organizerDisplayName, Uri organizerAddress, Uri organizerSentBy, ScheduleClass scheduleClass,
            ISet<String> categoryNames, ScheduleTransparency transparency, DateTime nextReminder, byte percentComplete,
            ScheduleStatus status, String componentUid, int componentSequence, DateTime componentDtStamp,
            DateTime lastModified, String onlineMeetingConfigurationUid, Object onlineMeetingId, Uri onlineMeetingUri,
            String comment, Calendar calendar, String method, DateTime recurrenceId, DateTime recurrenceIdUtc,
            TimeZoneInfo recurrenceIdTimeZone, UInt64 folderId, UniqueId uniqueId, VersionId versionId,
            UInt64 synchronizationFlags, UInt64 oldFolderId) : base(oid)
        {
            this.parentItem = parentItem;
            this.flags = flags;

            this.type = type;
            this.recurrence = recurrence;
            this.created = created;
            this.start = start;
            this.startUtc = startUtc;
            this.startLocal = startLocal;
            this.startTimeZone = startTimeZone;
            this.end = end;
            this.endUtc = endUtc;
            this.endLocal = endLocal;
            this.endTimeZone = endTimeZone;
            this.completed = completed;
            this.summary = summary;
            this.description = description;
            this.location = location;

            // SpecifyKind only relabels the value: 09:00 of Local kind stays 09:00, now marked
            // Utc, with no offset applied. This must come before the sync below, which reads the
            // field.
            this.nextReminder = DateTime.SpecifyKind(nextReminder, DateTimeKind.Utc);
            // The list exists before the sync and the attach call so both work on this one
            // instance; it is readonly, so that shared reference never changes afterwards.
            scheduleReminders = new List<ScheduleReminder>();
            SyncPrimaryDisplayReminderFromLegacy();
            (this.recurrence as RepositoryRecurrenceRule)?.AttachReminders(scheduleReminders);

            this.attendees = attendees;
            this.organizerDisplayName = organizerDisplayName;
            this.organizerAddress = organizerAddress;
            this.organizerSentBy = organizerSentBy;
            this.scheduleClass = scheduleClass;
            this.categoryNames = categoryNames;
            this.transparency = transparency;
            this.percentComplete = percentComplete;
            this.status = status;
            this.componentUid = componentUid;
            this.componentSequence = componentSequence;
            this.componentDtStamp = componentDtStamp;
            this.lastModified = lastModified;
            this.onlineMeetingConfigurationUid = onlineMeetingConfigurationUid;
            this.onlineMeetingId = onlineMeetingId;
            this.onlineMeetingUri = onlineMeetingUri;
            this.comment = comment;
            this.calendar = calendar;
            this.method = method;
            this.recurrenceId = recurrenceId;
            this.recurrenceIdUtc = recurrenceIdUtc;
            this.recurrenceIdTimeZone = recurrenceIdTimeZone;

            this.folderId = folderId;
            this.versionId = versionId;
            this.uniqueId = uniqueId;
            this.synchronizationFlags = synchronizationFlags;
            this.oldFolderId = oldFolderId;
        }

        /// <summary>
        /// Builds an item that has no oid yet by passing 0 to the main constructor; all other
        /// arguments are forwarded in order.
        /// </summary>
        public ScheduleRepositoryItem(UInt64 parentItem, ScheduleObjectFlags flags,
            RecurringItemType type, IRepositoryRecurrenceRule recurrence, DateTime created,
            DateTime start, DateTime startUtc, DateTime startLocal, TimeZoneInfo startTimeZone,
            DateTime end, DateTime endUtc, DateTime endLocal, TimeZoneInfo endTimeZone, DateTime completed,
            String summary, String description, String location, ICollection<Attendee> attendees,
            String organizerDisplayName, Uri organizerAddress, Uri organizerSentBy, ScheduleClass scheduleClass,
            ISet<String> categoryNames, ScheduleTransparency transparency, DateTime nextReminder, byte percentComplete,
            ScheduleStatus status, String componentUid, int componentSequence, DateTime componentDtStamp,
            DateTime lastModified, String onlineMeetingConfigurationUid, Object onlineMeetingId, Uri onlineMeetingUri,
            String comment, Calendar calendar, String method, DateTime recurrenceId, DateTime recurrenceIdUtc,
            TimeZoneInfo recurrenceIdTimeZone, UInt64 folderId, UniqueId uniqueId, VersionId versionId,
            UInt64 synchronizationFlags, UInt64 oldFolderId) : this(0, parentItem, flags, type, recurrence, created,
                start, startUtc, startLocal, startTimeZone, end, endUtc, endLocal, endTimeZone, completed,
                summary, description, location, attendees, organizerDisplayName, organizerAddress, organizerSentBy,
                scheduleClass, categoryNames, transparency, nextReminder, percentComplete, status, componentUid,
                componentSequence, componentDtStamp, lastModified, onlineMeetingConfigurationUid, onlineMeetingId,
                onlineMeetingUri, comment, calendar, method, recurrenceId, recurrenceIdUtc, recurrenceIdTimeZone,
                folderId, uniqueId, versionId, synchronizationFlags, oldFolderId)
        {
        }

        public Lock InstanceLock => instanceLock;

        protected UInt64 parentItem;
        protected ScheduleObjectFlags flags;

        protected RecurringItemType type;
        protected IRepositoryRecurrenceRule recurrence;
        protected DateTime created, start, startUtc, startLocal;
        protected TimeZoneInfo startTimeZone;
        protected DateTime end, endUtc, endLocal;
        protected TimeZoneInfo endTimeZone;
        protected DateTime completed;
        protected String summary;

        public ScheduleObjectFlags Flags
        {
            get => flags;
            set => flags = value;
        }

        /// <summary>
        /// The interface view casts the enum's raw value both ways, so every bit set through either
        /// Flags property shows up unchanged in the other.
        /// </summary>
        ItemFlags ISynchronizableRepositoryItem.Flags
        {
            get => (ItemFlags)flags;
            set => flags = (ScheduleObjectFlags)value;
        }

        public RecurringItemType Type
        {
            get => type;
            set => type = value;
        }

        public virtual String Description
        {
            get => description;
            set => description = value;
        }

        protected String description, location;
        protected ICollection<Attendee> attendees;
        protected String organizerDisplayName;
        protected Uri organizerAddress, organizerSentBy;
        private ScheduleClass scheduleClass;
        private ScheduleTransparency transparency;
        protected DateTime nextReminder;
        private readonly List<ScheduleReminder> scheduleReminders;
        protected byte percentComplete;
        protected ScheduleStatus status;
        protected String componentUid;
        protected int componentSequence;
        protected DateTime componentDtStamp;
        protected DateTime lastModified;
        protected String onlineMeetingConfigurationUid;
        protected Object onlineMeetingId;
        protected Uri onlineMeetingUri;
        protected String comment;
        protected Calendar calendar;
        protected String method;
        protected DateTime recurrenceId, recurrenceIdUtc;
        protected TimeZoneInfo recurrenceIdTimeZone;

        public IRepositoryRecurrenceRule Recurrence
        {
            // Occurrence and Overridden items refuse to expose a rule and throw
            // InvalidOperationException; every other type, including Single, returns the stored
            // rule, which may be null.
            get => Type switch
            {
                RecurringItemType.Occurrence or RecurringItemType.Overridden =>
                    throw new InvalidOperationException($"Cannot provide recurrence rule for {Type} item."),
                _ => recurrence
            };
            set
            {
                // Same guard as the getter, so callers must set Type to something other than
                // Occurrence or Overridden before assigning a rule.
                if (Type is RecurringItemType.Occurrence or RecurringItemType.Overridden)
                {
                    throw new InvalidOperationException($"Cannot set recurrence rule for {Type} item.");
                }
                // After storing, a RepositoryRecurrenceRule is bound to this item's reminder list;
                // other IRepositoryRecurrenceRule implementations are stored without that step.
                recurrence = value;
                (value as RepositoryRecurrenceRule)?.AttachReminders(scheduleReminders);
            }
        }

        public DateTime Created
        {
            get => created;
            set => created = value;
        }

        public DateTime Start
        {
            get => start;
            set => start = value;
        }

        public System.DateTime StartUtc
        {
            get => startUtc;
            set => startUtc = value;
        }

        public System.DateTime StartLocal
        {
            get => startLocal;
            set => startLocal = value;
        }

        public virtual TimeZoneInfo StartTimeZone
        {
            get => startTimeZone;
            set => startTimeZone = value;
        }

        public DateTime End
        {
            get => end;
            set => end = value;
        }

        public virtual TimeZoneInfo EndTimeZone
        {
            get => endTimeZone;
            set => endTimeZone = value;
        }

        public System.DateTime EndUtc
        {
            get => endUtc;
            set => endUtc = value;
        }

        public System.DateTime EndLocal
        {
            get => endLocal;
            set => endLocal = value;
        }

        public DateTime Completed
        {
            get => completed;
            set => completed = value;
        }

        public String Summary
        {
            get => summary;
            set => summary = value;
        }

        public String Location
        {
            get => location;
            set => location = value;
        }

        /// <summary>
        /// Getter only; the collection itself is returned, so callers add or remove attendees on it
        /// directly.
        /// </summary>
        public virtual ICollection<Attendee> Attendees => attendees;

        public String OrganizerDisplayName
        {
            get => organizerDisplayName;
            set => organizerDisplayName = value;
        }

        public Uri OrganizerAddress
        {
            get => organizerAddress;
            set => organizerAddress = value;
        }

        public Uri OrganizerSentBy
        {
            get => organizerSentBy;
            set => organizerSentBy = value;
        }

        public ScheduleClass Class
        {
            get => scheduleClass;
            set => scheduleClass = value;
        }

        public ScheduleTransparency Transparency
        {
            get => transparency;
            set => transparency = value;
        }

        /// <summary>
        /// Advance of the primary display reminder in the list, or the one-tick negative sentinel
        /// when there is none.
        /// </summary>
        public TimeSpan ReminderAdvance => GetPrimaryDisplayReminder()?.ReminderAdvance ?? NoReminderAdvance;

        public System.DateTime NextReminder
        {
            // An active display reminder in the list takes precedence and the time comes from the
            // list; only otherwise is the stored legacy value returned.
            get => scheduleReminders.HasActiveDisplayReminder() ? scheduleReminders.GetNextReminder() : nextReminder;
            // The setter writes only the legacy field, relabelled as Utc, and leaves the list
            // alone, so while an active display reminder exists the getter keeps returning the
            // list's time.
            set => nextReminder = DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        /// <summary>
        /// The live list, not a copy; it is the same instance that was passed to AttachReminders.
        /// </summary>
        public IList<ScheduleReminder> ScheduleReminders => scheduleReminders;

        public byte PercentComplete
        {
            get => percentComplete;
            set => percentComplete = value;
        }

        public ScheduleStatus Status
        {
            get => status;
            set => status = value;
        }

        public String ComponentUid
        {
            get => componentUid;
            set => componentUid = value;
        }

        public int ComponentSequence
        {
            get => componentSequence;
            set => componentSequence = value;
        }

        public System.DateTime ComponentDtStamp
        {
            get => componentDtStamp;
            set => componentDtStamp = value;
        }

        public System.DateTime LastModified
        {
            get => lastModified;
            set => lastModified = value;
        }

        public String OnlineMeetingConfigurationUid
        {
            get => onlineMeetingConfigurationUid;
            set => onlineMeetingConfigurationUid = value;
        }

        public Object OnlineMeetingId
        {
            get => onlineMeetingId;
            set => onlineMeetingId = value;
        }

        public Uri OnlineMeetingUri
        {
            get => onlineMeetingUri;
            set => onlineMeetingUri = value;
        }

        public virtual String Comment
        {
            get => comment;
            set => comment = value;
        }

        public virtual Calendar Calendar
        {
            get => calendar;
            set => calendar = value;
        }

        public String Method
        {
            get => method;
            set => method = value;
        }

        protected UInt64 folderId;
        protected UniqueId uniqueId;
        protected VersionId versionId;
        protected UInt64 synchronizationFlags;

        protected UInt64 oldFolderId;

        protected ISet<String> categoryNames;

        public UInt64 FolderId
        {
            get => folderId;
            set => folderId = value;
        }

        public UniqueId UniqueId
        {
            get => uniqueId;
            set => uniqueId = value;
        }

        public VersionId VersionId
        {
            get => versionId;
            set => versionId = value;
        }

        public UInt64 SynchronizationFlags
        {
            get => synchronizationFlags;
            set => synchronizationFlags = value;
        }

        public UInt64 OldFolderId
        {
            get => oldFolderId;
            set => oldFolderId = value;
        }

        public UInt64 ParentItem
        {
            get => parentItem;
            set => parentItem = value;
        }

        public DateTime RecurrenceId
        {
            get => recurrenceId;
            set => recurrenceId = value;
        }

        public DateTime RecurrenceIdUtc
        {
            get => recurrenceIdUtc;
            set => recurrenceIdUtc = value;
        }

        public virtual TimeZoneInfo RecurrenceIdTimeZone
        {
            get => recurrenceIdTimeZone;
            set => recurrenceIdTimeZone = value;
        }

        /// <summary>
        /// Returned as stored; Copy converts it to a case-insensitive HashSet.
        /// </summary>
        public virtual ISet<String> CategoryNames => categoryNames;

        /// <summary>
        /// Produces a new, unsaved item: oid 0, its own attendee list, category set and reminder
        /// list, a new recurrence rule and a cloned Calendar, while the remaining reference values
        /// such as time zones, URIs and OnlineMeetingId are shared with this item.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            // New list, but the Attendee objects themselves are the same ones.
            var attendees = new List<Attendee>(Attendees);
            // Either way the copy's set compares case-insensitively by ordinal, whatever comparer
            // the source set used; an ImmutableValueSet provides its own ToHashSet for this.
            var categoryNames = (this.categoryNames as ImmutableValueSet<String>)?.ToHashSet(StringComparer.OrdinalIgnoreCase) ?? new HashSet<String>(this.categoryNames, StringComparer.OrdinalIgnoreCase);
            var calendar = Calendar;

            // The field recurrence is read rather than the property, so copying an Occurrence or
            // Overridden item does not hit the property's exception. NextReminder passes the
            // effective time, which may come from the reminder list rather than the legacy field.
            var item = new ScheduleRepositoryItem(0, ParentItem, Flags, Type, recurrence == null ? null : new RepositoryRecurrenceRule(recurrence), Created, Start, StartUtc, StartLocal, StartTimeZone,
                End, EndUtc, EndLocal, EndTimeZone, Completed, Summary, Description, Location, attendees, OrganizerDisplayName,
                OrganizerAddress, OrganizerSentBy, Class, categoryNames, Transparency,
                NextReminder, PercentComplete, Status, ComponentUid, ComponentSequence, ComponentDtStamp, LastModified, OnlineMeetingConfigurationUid, OnlineMeetingId, OnlineMeetingUri,
                Comment, calendar == null ? null : (Calendar)calendar.Clone(), Method, RecurrenceId, RecurrenceIdUtc, RecurrenceIdTimeZone, FolderId, UniqueId, VersionId, SynchronizationFlags, OldFolderId);
            // The constructor has already run the legacy sync on the new list; clearing it and
            // adding a Copy of each reminder makes it match this one entry for entry, and changing
            // it in place rather than replacing it keeps it the instance the new rule was given.
            item.ScheduleReminders.Clear();
            foreach (ScheduleReminder reminder in ScheduleReminders)
            {
                item.ScheduleReminders.Add(reminder.Copy());
            }

            return item;
        }

        /// <summary>
        /// Not a constructor argument and not carried over by Copy, so a copy starts with 0 here.
        /// </summary>
        private UInt64 moveFolderId;

        public UInt64 MoveFolderId
        {
            get => moveFolderId;
            set => moveFolderId = value;
        }

        /// <summary>
        /// Turns the item into a standalone Single entry: it keeps an existing ComponentUid,
        /// generates a GUID string when the uid is null or empty, and installs a fresh recurrence
        /// rule built from default, zero and empty values.
        /// </summary>
        public void HackForOrphanedItems()
        {
            // Type has to change first: the Recurrence setter below throws for Occurrence and
            // Overridden items.
            Type = RecurringItemType.Single;
            if (String.IsNullOrEmpty(ComponentUid))
            {
                ComponentUid = Guid.NewGuid().ToString();
            }
            // Goes through the property setter, so the new rule is also bound to this item's
            // reminder list.
            Recurrence = new RepositoryRecurrenceRule(default, TimeSpan.Zero, RecurrenceFrequency.Secondly, DateTime.MinValue,
                0, 1, [], [], [], [], [], [], [], [], [], DayOfWeek.Monday, [], []);
        }

        /// <summary>
        /// Delegates to the list extension; null means the list has no primary display reminder.
        /// </summary>
        private ScheduleReminder? GetPrimaryDisplayReminder()
        {
            return scheduleReminders.GetPrimaryDisplayReminder();
        }

        /// <summary>
        /// Feeds the legacy nextReminder and the sentinel advance into the reminder list; the
        /// constructor calls it once, right after creating the empty list.
        /// </summary>
        private void SyncPrimaryDisplayReminderFromLegacy()
        {
            scheduleReminders.SyncPrimaryDisplayReminderFromLegacy(NoReminderAdvance, nextReminder);
        }
    }
}
