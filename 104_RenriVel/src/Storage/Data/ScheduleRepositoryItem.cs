/*
 * Keeps the stored state of one schedule item (times, texts, attendees, organizer, iCalendar
 * identity, recurrence, reminders, folder and synchronization data, and category links) as a
 * mutable record behind the repository interfaces. Both constructors only assign fields; the one
 * without an id passes 0, and Copy does the same, so a copy carries id 0. Nearly every property is
 * a plain get/set over one field, with no validation and no link between related values. Attendees
 * and category relations are exposed read-only, and the Add, Remove and internal category methods
 * change the underlying lists in place.
 */
using System;
using System.Collections.Generic;

using RenriVel.Mail;
using RenriVel.Utils;
using RenriVel.Categories;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.iCalendar;
using System.Linq;

namespace RenriVel.Storage.Data
{
    public class ScheduleRepositoryItem : RepositoryItem, IScheduleRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem, ICategorizableRepositoryItemInternal, ICategorizableRepositoryItem, IRepositoryItem
	{
		#region Fields

		/// <summary>
		/// Exposed through InstanceLock for callers to synchronize on; no member of this class
		/// takes the lock itself.
		/// </summary>
		protected object instanceLock = new object();

        protected ulong parentItem;
        protected ScheduleObjectFlags flags;
        protected RecurringItemType type;
        protected IRepositoryRecurrenceRule recurrence;
        protected DateTime created;
        /// <summary>
        /// Start is kept in three forms that are set separately; nothing here derives startUtc or
        /// startLocal from start and startTimeZone, so callers must keep them consistent.
        /// </summary>
        protected DateTime start;
        protected DateTime startUtc;
        protected DateTime startLocal;
        protected TimeZoneInfo startTimeZone;
        /// <summary>
        /// The end time follows the same three-form rule as the start time.
        /// </summary>
        protected DateTime end;
        protected DateTime endUtc;
        protected DateTime endLocal;
        protected TimeZoneInfo endTimeZone;
        protected DateTime completed;
        protected string summary;
        protected string description;
        protected string location;
        protected List<Attendee> attendees;
        protected string organizerDisplayName;
        protected Uri organizerAddress;
        protected Uri organizerSentBy;
        private ScheduleClass scheduleClass;
        private ScheduleTransparency transparency;
        protected TimeSpan reminderAdvance;
        protected DateTime nextReminder;
        /// <summary>
        /// Byte range is 0 to 255; nothing here limits it to 100.
        /// </summary>
        protected byte percentComplete;
        protected ScheduleStatus status;
        protected string componentUid;
        protected int componentSequence;
        protected DateTime componentDtStamp;
        protected DateTime lastModified;
        protected Calendar calendar;
        protected string method;
        /// <summary>
        /// The recurrence id follows the same separately-set pattern as start and end.
        /// </summary>
        protected DateTime recurrenceId;
        protected DateTime recurrenceIdUtc;
        protected TimeZoneInfo recurrenceIdTimeZone;

        protected string accountId;
        protected ulong folderId;
        /// <summary>
        /// Untyped synchronization identifiers; Copy passes the same object references on to the
        /// new item.
        /// </summary>
        protected object uniqueId;
        protected object versionId;
        protected ulong synchronizationFlags;
        protected ulong oldFolderId;

        /// <summary>
        /// May be null; the getter, SortCategories and the internal methods handle that, but
        /// AddCategoryRelation and RemoveCategoryRelation need a list.
        /// </summary>
        protected CategoryRelationList categoryRelations;

        /// <summary>
        /// Not set by either constructor and not carried over by Copy, so it starts at 0 on every
        /// new item and on every copy.
        /// </summary>
        private ulong moveFolderId;
		#endregion

		#region Constructors

        /// <summary>
        /// Assigns every field as given; reference values are stored rather than copied, so the
        /// caller's attendees and categoryRelations lists become this item's own lists.
        /// </summary>
        public ScheduleRepositoryItem(
            UInt64 oid, UInt64 parentItem, ScheduleObjectFlags flags, 
            RecurringItemType type, IRepositoryRecurrenceRule recurrence, DateTime created,
            DateTime start, DateTime startUtc, DateTime startLocal, TimeZoneInfo startTimeZone, 
            DateTime end, DateTime endUtc, DateTime endLocal, TimeZoneInfo endTimeZone, 
            DateTime completed, string summary, string description, string location,
            List<Attendee> attendees, string organizerDisplayName, Uri organizerAddress,
            Uri organizerSentBy, ScheduleClass scheduleClass, CategoryRelationList categoryRelations,
            ScheduleTransparency transparency, TimeSpan reminderAdvance, DateTime nextReminder, byte percentComplete, ScheduleStatus status,
            string componentUid, int componentSequence, DateTime componentDtStamp, DateTime lastModified, Calendar calendar, string method,
            DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone,
            string accountId, ulong folderId, object uniqueId, object versionId, ulong synchronizationFlags, ulong oldFolderId) : base(oid)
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
            this.reminderAdvance = reminderAdvance;
            this.nextReminder = nextReminder;
            this.attendees = attendees;
            this.organizerDisplayName = organizerDisplayName;
            this.organizerAddress = organizerAddress;
            this.organizerSentBy = organizerSentBy;
            this.scheduleClass = scheduleClass;
            this.categoryRelations = categoryRelations;
            this.transparency = transparency;
            this.percentComplete = percentComplete;
            this.status = status;
            this.componentUid = componentUid;
            this.componentSequence = componentSequence;
            this.componentDtStamp = componentDtStamp;
            this.lastModified = lastModified;
            this.calendar = calendar;
            this.method = method;
            this.recurrenceId = recurrenceId;
            this.recurrenceIdUtc = recurrenceIdUtc;
            this.recurrenceIdTimeZone = recurrenceIdTimeZone;
            this.accountId = accountId;
            this.folderId = folderId;
            this.versionId = versionId;
            this.uniqueId = uniqueId;
            this.synchronizationFlags = synchronizationFlags;
            this.oldFolderId = oldFolderId;

			this.DebugConsistencyCheck();
        }

        /// <summary>
        /// Same as the constructor above with id 0.
        /// </summary>
        public ScheduleRepositoryItem(
            UInt64 parentItem, ScheduleObjectFlags flags, 
            RecurringItemType type, IRepositoryRecurrenceRule recurrence, DateTime created,
            DateTime start, DateTime startUtc, DateTime startLocal, TimeZoneInfo startTimeZone, 
            DateTime end, DateTime endUtc, DateTime endLocal, TimeZoneInfo endTimeZone, 
            DateTime completed, string summary, string description, string location,
            List<Attendee> attendees, string organizerDisplayName, Uri organizerAddress,
            Uri organizerSentBy, ScheduleClass scheduleClass, CategoryRelationList categoryRelations,
            ScheduleTransparency transparency, TimeSpan reminderAdvance, DateTime nextReminder, byte percentComplete, ScheduleStatus status,
            string componentUid, int componentSequence, DateTime componentDtStamp, DateTime lastModified, Calendar calendar, string method,
            DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone,
            string accountId, ulong folderId, object uniqueId, object versionId, ulong synchronizationFlags, ulong oldFolderId) :
            this(0, parentItem, flags, type, recurrence, created, start, startUtc, startLocal, startTimeZone, end, endUtc, endLocal, endTimeZone, completed, 
            summary, description, location, attendees, organizerDisplayName, organizerAddress, organizerSentBy, scheduleClass, categoryRelations,
            transparency, reminderAdvance, nextReminder, percentComplete, status, componentUid, componentSequence, componentDtStamp, lastModified, calendar, method, recurrenceId, recurrenceIdUtc, recurrenceIdTimeZone, accountId, folderId, 
                  uniqueId, versionId, synchronizationFlags, oldFolderId)
        {
        }

        #endregion

		#region Methods
        public void DebugConsistencyCheck()
        {
        }

		public void DebugConsistencyCheck(IEnumerable<CategoryRelation> relations)
		{
        }

		#endregion

        #region IScheduleRepositoryItem Members

        public object InstanceLock
        {
            get { return instanceLock; }
        }

        public ScheduleObjectFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        /// <summary>
        /// The synchronization interface sees the same field through a numeric cast to ItemFlags,
        /// so both enums must use the same bit values for a flag to mean the same thing in either
        /// view.
        /// </summary>
        ItemFlags ISynchronizableRepositoryItem.Flags
        {
            get { return (ItemFlags)flags; }
            set { flags = (ScheduleObjectFlags)value; }
        }

        public RecurringItemType Type
        {
            get { return type; }
            set { type = value; }
        }

        public IRepositoryRecurrenceRule Recurrence
        {
            get { return recurrence; }
            set { recurrence = value; }
        }

        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }

        public DateTime Start
        {
            get { return start; }
            set { start = value; }
        }

        public DateTime StartUtc
        {
            get { return startUtc; }
            set { startUtc = value; }
        }

        public DateTime StartLocal
        {
            get { return startLocal; }
            set { startLocal = value; }
        }

        /// <summary>
        /// Virtual so a subclass can supply the time zone another way; here it only returns the
        /// field.
        /// </summary>
        public virtual TimeZoneInfo StartTimeZone
        {
            get { return startTimeZone; }
            set { startTimeZone = value; }
        }

        public DateTime End
        {
            get { return end; }
            set { end = value; }
        }

        public virtual TimeZoneInfo EndTimeZone
        {
            get { return endTimeZone; }
            set { endTimeZone = value; }
        }

        public DateTime EndUtc
        {
            get { return endUtc; }
            set { endUtc = value; }
        }

        public DateTime EndLocal
        {
            get { return endLocal; }
            set { endLocal = value; }
        }

        public DateTime Completed
        {
            get { return completed; }
            set { completed = value; }
        }

        public string Summary
        {
            get { return summary; }
            set { summary = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// Returns a read-only wrapper; a null list is replaced by an empty one, so callers never
        /// get null but cannot add through it.
        /// </summary>
        public virtual ICollection<Attendee> Attendees
        {
            get { return (attendees ?? new List<Attendee>()).AsReadOnly(); }
        }

        public string OrganizerDisplayName
        {
            get { return organizerDisplayName; }
            set { organizerDisplayName = value; }
        }

        public Uri OrganizerAddress
        {
            get { return organizerAddress; }
            set { organizerAddress = value; }
        }

        public Uri OrganizerSentBy
        {
            get { return organizerSentBy; }
            set { organizerSentBy = value; }
        }

        public ScheduleClass Class
        {
            get { return scheduleClass; }
            set { scheduleClass = value; }
        }

        public ScheduleTransparency Transparency
        {
            get { return transparency; }
            set { transparency = value; }
        }

        public TimeSpan ReminderAdvance
        {
            get { return reminderAdvance; }
            set { reminderAdvance = value; }
        }

        /// <summary>
        /// Stored next to ReminderAdvance but never recomputed from it or from Start here.
        /// </summary>
        public DateTime NextReminder
        {
            get { return nextReminder;}
            set { nextReminder = value; }
        }

        public byte PercentComplete
        {
            get { return percentComplete; }
            set { percentComplete = value; }
        }

        public ScheduleStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public string ComponentUid
        {
            get { return componentUid; }
            set { componentUid = value; }
        }

        /// <summary>
        /// No setter here raises the sequence; callers that change the item decide whether to
        /// increment it.
        /// </summary>
        public int ComponentSequence
        {
            get { return componentSequence; }
            set { componentSequence = value; }
        }

        public DateTime ComponentDtStamp
        {
            get { return componentDtStamp; }
            set { componentDtStamp = value; }
        }

        /// <summary>
        /// Not updated automatically when other setters run.
        /// </summary>
        public DateTime LastModified
        {
            get { return lastModified; }
            set { lastModified = value; }
        }

        public virtual Calendar Calendar
        {
            get { return calendar; }
            set { calendar = value; }
        }

        public string Method
        {
            get { return method; }
            set { method = value; }
        }

        public string AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public UInt64 FolderId
        {
            get { return folderId; }
            set { folderId = value; }
        }

        public object UniqueId
        {
            get { return uniqueId; }
            set { uniqueId = value; }
        }

        public object VersionId
        {
            get { return versionId; }
            set { versionId = value; }
        }


        /// <summary>
        /// Kept in its own field, apart from Flags.
        /// </summary>
        public UInt64 SynchronizationFlags
        {
            get { return synchronizationFlags; }
            set { synchronizationFlags = value; }
        }

        /// <summary>
        /// Set only by callers; changing FolderId does not fill it.
        /// </summary>
        public UInt64 OldFolderId
        {
            get { return oldFolderId; }
            set { oldFolderId = value; }
        }

        /// <summary>
        /// Appends to the underlying list and returns the same sequence, with no duplicate check;
        /// the list must be non-null, since only the getter substitutes an empty one.
        /// </summary>
        public virtual IEnumerable<Attendee> AddAttendee(IEnumerable<Attendee> items)
        {
            attendees.AddRange(items);

            return items;
        }

        /// <summary>
        /// Returns true when at least one item was not found, not when removal succeeded, and found
        /// items are removed either way: removing {a, x} when only a is present removes a and
        /// returns true.
        /// </summary>
        public virtual bool RemoveAttendee(IEnumerable<Attendee> items)
        {
            bool failed = false;

            foreach (Attendee relation in items)
            {
                if (!attendees.Remove(relation))
                    failed = true;
            }

            return failed;
        }

        #endregion

        #region IScheduleRepositoryItem Members


        public UInt64 ParentItem
        {
            get { return parentItem; }
            set { parentItem = value; }
        }

        #endregion

        #region IScheduleItemOccurrence Members


        public DateTime RecurrenceId
        {
            get { return recurrenceId; }
            set { recurrenceId = value; }
        }

        public DateTime RecurrenceIdUtc
        {
            get { return recurrenceIdUtc; }
            set { recurrenceIdUtc = value; }
        }

        public virtual TimeZoneInfo RecurrenceIdTimeZone
        {
            get { return recurrenceIdTimeZone; }
            set { recurrenceIdTimeZone = value; }
        }

        #endregion


        #region ICategorizableRepositoryItemInternal Members

        public virtual CategoryParentTypes CategoryParentType
        {
            get { throw new NotImplementedException("ScheduleRepositoryItem has no CategoryParentType"); }
        }

        /// <summary>
        /// Same null-to-empty, read-only pattern as Attendees.
        /// </summary>
        public virtual ICollection<CategoryRelation> CategoryRelations
        {
			get
			{
				DebugConsistencyCheck();

				return (categoryRelations ?? new CategoryRelationList()).AsReadOnly();
            }
        }

        /// <summary>
        /// Appends with no duplicate check; categoryRelations must be non-null.
        /// </summary>
        public virtual IEnumerable<CategoryRelation> AddCategoryRelation(IEnumerable<CategoryRelation> items)
        {
            categoryRelations.AddRange(items);
			this.DebugConsistencyCheck();
            return items;
        }

        /// <summary>
        /// As with RemoveAttendee, true means at least one relation was missing.
        /// </summary>
        public virtual bool RemoveCategoryRelation(IEnumerable<CategoryRelation> items)
        {
            bool failed = false;

            foreach (CategoryRelation relation in items)
            {
                if (!categoryRelations.Remove(relation))
                    failed = true;
            }

			this.DebugConsistencyCheck();
            return failed;
        }

        /// <summary>
        /// Sorts in place by the list type's own ordering; does nothing when there is no list.
        /// </summary>
        public void SortCategories()
        {
            if (this.categoryRelations != null)
            {
                // category relations sort
                this.categoryRelations.Sort();
            }
        }

        /// <summary>
        /// Unlike the public Add, these internal methods skip silently when categoryRelations is
        /// null, so the change is dropped instead of raising an error.
        /// </summary>
        public void AddCategoryRelationInternal(CategoryRelation relation)
        {
            if (this.categoryRelations != null)
            {
                this.categoryRelations.Add(relation);
            }

			this.DebugConsistencyCheck();
        }

        /// <summary>
        /// Leaves finding the existing entry to CategoryRelationList.Replace.
        /// </summary>
        public void ModifyCategoryRelationInternal(CategoryRelation relation)
        {
            if (this.categoryRelations != null)
            {
                this.categoryRelations.Replace(relation);
            }

			this.DebugConsistencyCheck();
        }

        public void RemoveCategoryRelationInternal(CategoryRelation relation)
        {
            if (this.categoryRelations != null)
            {
                this.categoryRelations.Remove(relation);
            }

			this.DebugConsistencyCheck();
        }

        #endregion

        #region ICopyable<IRepositoryItem> Members

        /// <summary>
        /// Builds a separate item with id 0. Attendees and category relations are rebuilt through
        /// the read-only getters, so a null list becomes an empty one. The recurrence rule goes
        /// into a new RepositoryRecurrenceRule and the calendar is cloned. All other values,
        /// including time zones, organizer URIs, uniqueId and versionId, are shared with the
        /// source, and MoveFolderId is not copied.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            List<Attendee> attendeesCopy = new List<Attendee>(this.Attendees.Count);
            foreach (Attendee a in this.Attendees)
            {
                // Each attendee is rebuilt from the original with id 0; with two attendees the
                // copy gets two new Attendee objects and the source list stays untouched.
                attendeesCopy.Add(new Attendee(0, a));
            }

            CategoryRelationList categoryRelationsCopy = new CategoryRelationList(this.CategoryRelations.Count);
            foreach (CategoryRelation c in this.CategoryRelations)
            {
                // Both leading ids are 0 for every copied relation.
                categoryRelationsCopy.Add(new CategoryRelation(0, 0, c));
            }

            return new ScheduleRepositoryItem(0, this.parentItem, this.flags, this.type, this.recurrence == null ? null : new RepositoryRecurrenceRule(this.recurrence), this.created,
             this.start, this.startUtc, this.startLocal, this.startTimeZone, this.end, this.endUtc, this.endLocal, this.endTimeZone, this.completed, this.summary, 
                          this.description, this.location, attendeesCopy, this.organizerDisplayName, this.organizerAddress, this.organizerSentBy, this.scheduleClass, categoryRelationsCopy,
                          this.transparency, this.reminderAdvance, this.nextReminder, this.percentComplete, this.status, this.componentUid, this.componentSequence, this.componentDtStamp, this.lastModified,
                          this.calendar == null ? null : (Calendar)this.calendar.Clone(), this.method, this.recurrenceId, this.recurrenceIdUtc, this.recurrenceIdTimeZone, this.accountId, this.folderId, this.uniqueId, 
				this.versionId, this.synchronizationFlags, this.oldFolderId);
        }

        #endregion
	
        /// <summary>
        /// Plain property over moveFolderId; unlike OldFolderId it is not passed through either
        /// constructor.
        /// </summary>
        public ulong MoveFolderId { get { return moveFolderId; } set { moveFolderId = value; } }
    }
}
