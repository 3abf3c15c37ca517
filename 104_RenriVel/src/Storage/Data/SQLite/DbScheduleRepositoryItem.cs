/*
 * Represents a schedule item backed by a SQLite schedule repository. It loads attendees, category
 * relations and the calendar only when they are first read, and writes changes through to the
 * store. Attendees and category relations are cached in the inherited fields under instanceLock
 * and handed out as read-only copies. The calendar is held only through a WeakReference and is
 * reloaded from the store's "calendar" property after that reference is collected. When store is
 * null the item acts detached: reads give empty lists or a new Calendar, and adds and removes
 * touch only in-memory lists.
 */
using System;
using System.Collections.Generic;
using RenriVel.Collections;
using RenriVel.DataAccess;
using RenriVel.iCalendar;
using RenriVel.Interop;
using RenriVel.Mail;
using RenriVel.Mail.Streams;
using RenriVel.ProgressReporting;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.UI;
using RenriVel.Categories;
using RenriVel.Net;

namespace RenriVel.Storage.Data.SQLite
{
    class DbScheduleRepositoryItem : ScheduleRepositoryItem
    {
        /// <summary>
        /// Null means a detached item; members that reach storage check it first.
        /// </summary>
        internal DbScheduleRepository store;
        /// <summary>
        /// Used only to load category relations on first read; adds and removes go through store
        /// instead.
        /// </summary>
        internal ICategoryRepository categoryStore;

        /// <summary>
        /// Weak, so a parsed calendar can be collected; the Calendar getter reloads it from the
        /// store when the target is gone.
        /// </summary>
        protected WeakReference calendarCache;
        private CategoryParentTypes categoryParentType = CategoryParentTypes.All;


        /// <summary>
        /// The base receives a null calendar and the item keeps it only in the weak cache. A null
        /// calendar leaves the cache empty, so the first read loads it from the store.
        /// </summary>
        public DbScheduleRepositoryItem(ulong oid, ulong parentItem, DbScheduleRepository store, ICategoryRepository categoryStore,
            CategoryParentTypes categoryParentType,
            ScheduleObjectFlags flags, RecurringItemType type, IRepositoryRecurrenceRule recurrence, DateTime created,
            DateTime start, DateTime startUtc, DateTime startLocal, TimeZoneInfo startTimeZone,
            DateTime end, DateTime endUtc, DateTime endLocal, TimeZoneInfo endTimeZone, DateTime completed,
            string summary, string description, string location, List<Attendee> attendees,
            string organizerDisplayName, Uri organizerAddress, Uri organizerSentBy, ScheduleClass scheduleClass,
            CategoryRelationList categoryRelations,
            ScheduleTransparency transparency, TimeSpan reminderAdvance, DateTime nextReminder, byte percentComplete,
            ScheduleStatus status, string componentUid, int componentSequence, DateTime componentDtStamp,
            DateTime lastModified, Calendar calendar,
            string method, DateTime recurrenceId, DateTime recurrenceIdUtc, TimeZoneInfo recurrenceIdTimeZone,
            string accountId, ulong folderId, object uniqueId, object versionId, ulong synchronizationFlags, ulong oldFolderId)
            : base(oid, parentItem,
            flags, type, recurrence, created,
            start, startUtc, startLocal, startTimeZone,
            end, endUtc, endLocal, endTimeZone, completed,
            summary, description, location, attendees,
            organizerDisplayName, organizerAddress, organizerSentBy, scheduleClass, categoryRelations,
            transparency, reminderAdvance, nextReminder, percentComplete,
            status, componentUid, componentSequence, componentDtStamp, lastModified, null,
            method, recurrenceId, recurrenceIdUtc, recurrenceIdTimeZone, accountId, folderId, uniqueId, versionId, synchronizationFlags, oldFolderId)
        {
            this.store = store;
            this.categoryStore = categoryStore;
            this.categoryParentType = categoryParentType;

            if (calendar != null)
                calendarCache = new WeakReference(calendar);
        }

        /// <summary>
        /// Wraps any repository item under a new oid. Attendees and category relations are passed
        /// as null so that they load from store on first read. The recurrence rule is copied, so
        /// this item does not share its arrays with the source.
        /// </summary>
        public DbScheduleRepositoryItem(ulong oid, DbScheduleRepository store, ICategoryRepository categoryStore, CategoryParentTypes categoryParentType, IScheduleRepositoryItem item)
            : this(
                oid, item.ParentItem,
                store, categoryStore, categoryParentType, item.Flags, item.Type, item.Recurrence == null ? null : new RepositoryRecurrenceRule(item.Recurrence), item.Created,
                item.Start, item.StartUtc, item.StartLocal, item.StartTimeZone,
                item.End, item.EndUtc, item.EndLocal, item.EndTimeZone, item.Completed,
                item.Summary, item.Description, item.Location, null,
                item.OrganizerDisplayName, item.OrganizerAddress, item.OrganizerSentBy,
                item.Class, null,
                item.Transparency, item.ReminderAdvance, item.NextReminder, item.PercentComplete,
                item.Status, item.ComponentUid, item.ComponentSequence, item.ComponentDtStamp, item.LastModified, null,
                item.Method, item.RecurrenceId, item.RecurrenceIdUtc, item.RecurrenceIdTimeZone, item.AccountId, item.FolderId,
                item.UniqueId, item.VersionId, item.SynchronizationFlags, item.OldFolderId)
        {
            Calendar cal = item.Calendar;
            if (cal != null)
                calendarCache = new WeakReference(cal);
        }


        public override ICollection<Attendee> Attendees
        {
            get
            {
                // With no store, an empty read-only list is returned even if attendees were
                // supplied to the constructor.
                if (store == null)
                    return new List<Attendee>().AsReadOnly();

                lock (instanceLock)
                {
                    // Loaded once; later reads reuse the cached list until SetAttendees replaces
                    // it.
                    if (attendees == null)
                        attendees = store.LoadAttendees(this);

                    // A read-only wrapper around a copy, so callers can neither edit the cache nor
                    // see later changes to it.
                    return new List<Attendee>(attendees).AsReadOnly();
                }
            }
        }
        /// <summary>
        /// Replaces the cache without taking instanceLock and without writing to the store.
        /// </summary>
        internal void SetAttendees(List<Attendee> attendees)
        {
            this.attendees = attendees;
        }

        public override ICollection<CategoryRelation> CategoryRelations
        {
            get
            {
                if (store == null)
                    return new List<CategoryRelation>().AsReadOnly();

                lock (instanceLock)
                {
                    // Loaded through categoryStore on the first read, then reused on later reads.
                    if (categoryRelations == null)
                        categoryRelations = categoryStore.LoadRelations(this);

                    DebugConsistencyCheck();

                    return new List<CategoryRelation>(categoryRelations).AsReadOnly();
                }
            }
        }
        internal void SetCategoryRelations(CategoryRelationList categoryRelations)
        {
            this.categoryRelations = categoryRelations;
        }
        /// <summary>
        /// With a store, the store adds the relations and its own result is returned, which can
        /// differ from items. Without one, items are appended to the cached list only if that list
        /// was already loaded, and are returned unchanged.
        /// </summary>
        public override IEnumerable<CategoryRelation> AddCategoryRelation(IEnumerable<CategoryRelation> items)
        {
            lock (instanceLock)
            {
                DebugConsistencyCheck(items);

                if (store != null)
                {
                    IEnumerable<CategoryRelation> rvalue = store.AddCategoryRelations(this, items, null);

                    DebugConsistencyCheck(rvalue);

                    return rvalue;
                }
                else
                {
                    if (categoryRelations != null)
                        categoryRelations.AddRange(items);
                    return items;
                }
            }
        }
        public override bool RemoveCategoryRelation(IEnumerable<CategoryRelation> items)
        {
            lock (instanceLock)
            {
                DebugConsistencyCheck(items);

                if (store != null)
                {
                    return store.RemoveCategoryRelations(items);
                }
                else
                {
                    // True means at least one item was not found in the cache. For example,
                    // removing A and B when only A is cached returns true. With nothing cached,
                    // the result stays false.
                    bool missingItems = false;
                    if (categoryRelations != null)
                        foreach (CategoryRelation item in items)
                            if (!this.categoryRelations.Remove(item))
                                missingItems = true;

                    return missingItems;
                }
            }
        }

        public override CategoryParentTypes CategoryParentType
        {
            get { return categoryParentType; }
        }
        public override Calendar Calendar
        {
            get
            {
                Calendar cal = null;

                // Copied to a local so that a concurrent setter replacing the field cannot change
                // which reference is tested.
                WeakReference calCache = calendarCache;

                // && binds tighter than ||, so a reload happens when there is no cache, or when
                // Target is null and the reference is no longer alive. Reading Target into cal
                // first keeps a live calendar strongly held until it is returned.
                if (calCache == null || (cal = calCache.Target as Calendar) == null && !calCache.IsAlive)
                {
                    // A detached item gets a new empty Calendar on each such read, and that
                    // Calendar is not cached.
                    if (store == null)
                        return new Calendar();

                    byte[] data = store.LoadProperty(Oid, "calendar");

                    // A missing property leaves cal null. The cached WeakReference to null then
                    // reports not alive, so the next read tries the store again.
                    if (data != null)
                        cal = new Calendar(new ScatteredMemoryStream(data));

                    this.calendarCache = new WeakReference(cal);
                }                

                return cal;
            }
            set
            {
                // The cache is updated before the store write, so readers see the new calendar
                // even if Compose or StoreProperty throws.
                this.calendarCache = new WeakReference(value);

                if (store != null)
                {
                    ScatteredMemoryStream calendar = new ScatteredMemoryStream();
                    // Serialized in full and written as the "calendar" property that the getter
                    // reads back. With a store, value must not be null, because Compose is called
                    // on it.
                    value.Compose(calendar);

                    store.StoreProperty(Oid, "calendar", calendar.ToArray());
                }
            }
        }

        public override IEnumerable<Attendee> AddAttendee(IEnumerable<Attendee> items)
        {
            lock (instanceLock)
            {
                if (store != null)
                {
                    // The cache is loaded before the add so that the store receives the current
                    // list along with the new items; the store's result is returned.
                    if (attendees == null)
                        attendees = store.LoadAttendees(this);

                    IEnumerable<Attendee> rvalue = store.AddAttendee(this, items, attendees);

                    return rvalue;
                }
                else
                {
                    // Without a store, items join the cache only if it is loaded, and are returned
                    // as given.
                    if (attendees != null)
                        attendees.AddRange(items);

                    return items;
                }
            }
        }

        public override bool RemoveAttendee(IEnumerable<Attendee> items)
        {
            lock (instanceLock)
            {
                bool missingItems = false;

                // The cache is updated first, then the store if there is one. The result reflects
                // only the cache, so with nothing cached it is false.
                if (attendees != null)
                    foreach (Attendee item in items)
                        if (!this.attendees.Remove(item))
                            missingItems = true;

                if (store != null)
                    store.RemoveAttendees(items);

                return missingItems;
            }
        }
        public override IRepositoryItem Copy()
        {
            // Attendees and CategoryRelations are read through their getters, so an item that has
            // not loaded them yet loads them from the store, and each read returns a fresh copy.
            List<Attendee> attendees = new List<Attendee>(Attendees.Count);
            foreach (Attendee attendee in Attendees)
                attendees.Add(new Attendee(0, attendee));

            CategoryRelationList categoryRelations = new CategoryRelationList(CategoryRelations.Count);

            foreach (CategoryRelation categoryRelation in CategoryRelations)
                categoryRelations.Add(new CategoryRelation(0, 0, categoryRelation));

            // The result is a plain ScheduleRepositoryItem with oid 0 and no store. Its recurrence
            // is copied with fresh arrays and its calendar is cloned.
            return new ScheduleRepositoryItem(0, ParentItem, Flags, Type, Recurrence == null ? null : new RepositoryRecurrenceRule(Recurrence), Created,
                Start, StartUtc, StartLocal, StartTimeZone, End, EndUtc, EndLocal, EndTimeZone, Completed,
                Summary, Description, Location, attendees, OrganizerDisplayName, OrganizerAddress, OrganizerSentBy, Class, categoryRelations,
                Transparency, ReminderAdvance, NextReminder, PercentComplete, Status, ComponentUid, ComponentSequence, ComponentDtStamp,
                LastModified, Calendar == null ? null : (Calendar)Calendar.Clone(), Method, RecurrenceId, RecurrenceIdUtc, RecurrenceIdTimeZone,
                AccountId, FolderId, UniqueId, VersionId, SynchronizationFlags, OldFolderId);
        }
    }
}
