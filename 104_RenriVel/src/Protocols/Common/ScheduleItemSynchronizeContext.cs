/*
 * Stores synchronized schedule items so that recurring series stay consistent with their exception
 * instances. StoreItems makes three passes over the incoming items: masters and singles first,
 * with each master's overridden and exception date lists extended from the incoming instances;
 * then non-cancelled overridden instances, linked to their master and added to its overridden
 * dates; then, unless the type is NoRemove, cancelled instances, which only add an exception date
 * to their master. Masters are sought first in this batch and then in the folder, and found ones
 * are cached by ComponentUid. RemoveItems widens removal of obsolete uids to the children of those
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.TimeZone;

namespace RenriVel.Protocols.Common
{
    internal class ScheduleItemSynchronizeContext<TItem> : ItemSynchronizeContext<TItem, IScheduleRepositoryItem>
        where TItem : ScheduleItem<TItem>, new()
    {
        public ScheduleItemSynchronizeContext(Folder folder) 
            : base(folder)
        {
        }

        /// <summary>
        /// Appends every instance in entries that shares the master's ComponentUid to a copy of the
        /// master's exception list if it is cancelled, or of its overridden list otherwise, and
        /// assigns both copies back. Items without a Recurrence are left unchanged.
        /// </summary>
        private void FixupItem(TItem evnt, TItem[] entries)
        {
            if (evnt.Recurrence != null)
            {
                List<DateTime> overriddenRecurrenceIds =
                    new List<DateTime>(evnt.Recurrence.OverriddenRecurrenceIds);

                List<DateTime> exceptionRecurrenceIds =
                    new List<DateTime>(evnt.Recurrence.ExceptionRecurrenceIds);

                // The filter skips items whose RecurrenceIdUtc is DateTime.MinValue, the same
                // value FindMaster uses to recognize a master, so the master itself is never
                // added.
                foreach (TItem i in
                    from i in entries
                    where i.ComponentUid == evnt.ComponentUid
                    && i.RecurrenceIdUtc != DateTime.MinValue
                    select i)
                {
                    DateTime dt;

                    // Convert to the timezone of the master item:
                    if (!object.Equals(i.RecurrenceIdTimeZone, evnt.StartTimeZone))
                    {
                        // In different timezones:
                        dt = TimeZoneConvert.ConvertTime(i.RecurrenceId, i.RecurrenceIdTimeZone, evnt.StartTimeZone);
                    }
                    else
                    {
                        dt = i.RecurrenceId;
                    }

                    // Add the overridden recurrence id to the list:
                    if (i.Status == ScheduleStatus.Cancelled)
                    {
                        exceptionRecurrenceIds.Add(dt);
                    }
                    else
                    {
                        overriddenRecurrenceIds.Add(dt);
                    }
                }

                evnt.Recurrence.ExceptionRecurrenceIds = exceptionRecurrenceIds.ToArray();
                evnt.Recurrence.OverriddenRecurrenceIds = overriddenRecurrenceIds.ToArray();
            }
        }

        /// <summary>
        /// Queries the folder for an item with the same ComponentUid and a RecurrenceIdUtc of
        /// DateTime.MinValue; the loop returns its first result, so at most one item is read, and
        /// null means no master is stored.
        /// </summary>
        private TItem FindMaster(ScheduleItem<TItem> item)
        {
            foreach (TItem mItem in
                from m in Folder.CreateFilteredFolder(
                              new QueryDefinition(
                                  new BooleanQuery(true,
                                      new FieldQuery("componentUid", item.ComponentUid),
                                      new DateQuery("recurrenceIdUtc", DateTime.MinValue))))
                    .GetItems<TItem>()
                select m)
            {
                return mItem;
            }

            return null;
        }

        protected override void StoreItems(SynchronizationType type, IEnumerable<TItem> newItems)
        {
            // Materialized once because the sequence is filtered three times and also handed to
            // FixupItem for every master.
            TItem[] newItemsArray = newItems.ToArray();

            // Caches masters by ComponentUid so a found master is not queried again; a failed
            // lookup is not cached and is repeated for each further instance of that series.
            Dictionary<string, TItem> masters = new Dictionary<string, TItem>();

            // Store masters and singles:
            base.StoreItems(type,
                (from e in newItemsArray
                 where (e.Type == RecurringItemType.Recurring || e.Type == RecurringItemType.Single)
                 select e)
                .Select(e =>
                {
                    // This lambda runs lazily while base.StoreItems enumerates the sequence; a
                    // master not recorded here is found later through FindMaster instead.
                    if (e.Type == RecurringItemType.Recurring)
                    {
                        masters[e.ComponentUid] = e;
                    }

                    FixupItem(e, newItemsArray);
                    return e;
                }));


            // Store exception instances which are **not** deleted:
            base.StoreItems(type,
                (from e in newItemsArray
                 where (e.Type == RecurringItemType.Overridden && e.Status != ScheduleStatus.Cancelled)
                 select e)
                .Select(e =>
                {
                    TItem m;
                    if (!masters.TryGetValue(e.ComponentUid, out m))
                    {
                        m = FindMaster(e);
                        if (m != null)
                        {
                            masters[e.ComponentUid] = m;
                        }
                    }

                    if (m != null)
                    {
                        e.ParentItem = m;

                        // The instance's UTC recurrence id is expressed in the master's start zone
                        // so it compares with the master's overridden ids; the array is copied,
                        // extended and reassigned only when that id is new.
                        DateTime dt =
                            TimeZoneConvert.ConvertTimeFromUtc(e.RecurrenceIdUtc, m.StartTimeZone);

                        if (!m.Recurrence.OverriddenRecurrenceIds.Contains(dt))
                        {
                            List<DateTime> newOverriddenRecurrenceIds =
                                new List<DateTime>(m.Recurrence.OverriddenRecurrenceIds);

                            newOverriddenRecurrenceIds.Add(dt);

                            m.SuspendScheduling();
                            m.Recurrence.OverriddenRecurrenceIds = newOverriddenRecurrenceIds.ToArray();
                            m.ResumeScheduling();
                        }
                    }
                    else
                    {
                        // With no master in the batch or the folder, the instance is stored as a
                        // standalone single item.
                        e.DataObject.Type = RecurringItemType.Single;
                    }

                    return e;
                }));

            // Store exception instances which **are** deleted:
            if (type != SynchronizationType.NoRemove)
            {
                foreach (TItem e in
                    from e in newItemsArray
                    where (e.Type == RecurringItemType.Overridden && e.Status == ScheduleStatus.Cancelled)
                    select e)
                {
                    TItem m;
                    if (!masters.TryGetValue(e.ComponentUid, out m))
                    {
                        m = FindMaster(e);
                        if (m != null)
                        {
                            masters[e.ComponentUid] = m;
                        }
                    }

                    if (m != null)
                    {
                        DateTime dt =
                            TimeZoneConvert.ConvertTimeFromUtc(e.RecurrenceIdUtc, m.StartTimeZone);

                        if (!m.Recurrence.ExceptionRecurrenceIds.Contains(dt))
                        {
                            List<DateTime> newExRecurrenceIds =
                                new List<DateTime>(m.Recurrence.ExceptionRecurrenceIds);

                            newExRecurrenceIds.Add(dt);

                            m.SuspendScheduling();
                            m.Recurrence.ExceptionRecurrenceIds = newExRecurrenceIds.ToArray();
                            m.ResumeScheduling();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All three queries are limited to this folder and to items with syncFolder 0. Parents are
        /// the items carrying the obsolete uids. Children of those parents that have a uid go to
        /// the base removal together with the obsolete uids, and whatever children are still found
        /// afterwards are removed directly from the repository.
        /// </summary>
        protected override void RemoveItems(IEnumerable<object> obsoleteItems)
        {
            // Remove all items with given uids plus all child-items of
            // those items with uids that are not in the list of synchronized uids
            var parents = Repository.FindOids(new BooleanQuery(true,
                Folder.Query.Condition,
                new ListQuery("uniqueId", obsoleteItems.Select(i => i.ToString())),
                new FieldQuery("syncFolder", 0U)),
                CancellationToken.None,
                new SortField[0]);

            var childen = Repository.FindOids(new BooleanQuery(true,
                Folder.Query.Condition,
                new IntegerListQuery("parent", parents.Select(k => k.Oid)),
                new FieldQuery("syncFolder", 0U),
                new NotQuery(new FieldQuery("uniqueId", (string)null))),
                CancellationToken.None,
                new[] { new SortField("uniqueId", SortField.SortOrder.Ascending) });

            // Keys[0] is the first key of each child result, whose query sorts by uniqueId; Union
            // passes a value listed in both sequences only once.
            base.RemoveItems(obsoleteItems.Union(childen.Select(k => k.Keys[0])));

            // Remove all other child-items without uid:
            var children = Repository.Find(new QueryDefinition(new BooleanQuery(true,
                Folder.Query.Condition,
                new IntegerListQuery("parent", parents.Select(k => k.Oid)),
                new FieldQuery("syncFolder", 0U))));

            Repository.Remove(children);
        }
    }
}
