/*
 * Stores schedule items from a synchronization in three passes: masters and single items first,
 * then non-cancelled occurrences linked to their master, then cancelled occurrences recorded as
 * exception ids on their master. An occurrence whose master is neither in the batch nor in the
 * folder is kept in an in-memory orphan map keyed by ComponentUid. When a later StoreItems call
 * brings that master, the orphans' recurrence ids are merged into it, and once the master has an
 * Oid their repository rows are turned into occurrences under it. Removal also removes child
 * occurrences of removed masters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.Query;

namespace RenriVel.Protocols.Common
{
    public class ScheduleItemSynchronizeContext<TItem> :
        ItemSynchronizeContext<TItem, IScheduleRepositoryItem> where TItem : ScheduleItem<TItem>,
            IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        /// <summary>
        /// Lives as long as this context, so orphans carry over between StoreItems calls; an entry
        /// is taken out when a recurring master with the same ComponentUid arrives.
        /// </summary>
        private readonly Dictionary<string, List<TItem>> orphanedOccurrences = new Dictionary<string, List<TItem>>();

        public ScheduleItemSynchronizeContext(WorkerStatus workerStatus, Folder folder) :
            base(workerStatus, folder)
        {
        }

        /// <summary>
        /// Creates the list on the first orphan of a series and appends; the same item added twice
        /// is kept twice.
        /// </summary>
        private void AddOrphanedOccurrence(TItem item)
        {
            if (!orphanedOccurrences.TryGetValue(item.ComponentUid, out List<TItem> items))
            {
                orphanedOccurrences[item.ComponentUid] = items = [];
            }

            items.Add(item);
        }

        private void AdoptOrphanedOccurrences(TItem master, List<TItem> orphans)
        {
            // An Oid of 0 means the master has no repository row yet, so there is no parent Oid to
            // point the orphans at.
            if (master.DataObject.Oid == 0)
            {
                // master hasn't been stored yet, data object modified is read-only here,
                // orphaned masters will be processed during the next synchronization
                return;
            }

            List<IScheduleRepositoryItem> updatedOrphans = [];
            foreach (var orphan in orphans)
            {
                // Skips cancelled orphans, which only reach the master as exception ids through
                // FixupItem. Also skips orphans never stored and rows whose stored type is no
                // longer Single, such as ones already adopted.
                if (orphan.Status != ScheduleStatus.Cancelled && orphan.DataObject.Oid != 0 &&
                    Repository.FindByOid(orphan.DataObject.Oid) is IScheduleRepositoryItem current &&
                    current.Type == RecurringItemType.Single)
                {
                    current.Type = RecurringItemType.Occurrence;
                    current.ParentItem = master.DataObject.Oid;
                    updatedOrphans.Add(current);
                }
            }

            if (updatedOrphans.Count > 0)
            {
                // One batch write that touches only the type and parent fields of the reloaded
                // rows.
                Repository.Modify(null, updatedOrphans, ["type", "parent"]);
            }
        }

        /// <summary>
        /// Merges the recurrence ids of every entry sharing the master's ComponentUid into the
        /// master's lists. Cancelled entries go to the exception ids and the others to the
        /// overridden ids, and ids already listed are skipped.
        /// </summary>
        private void FixupItem(TItem evnt, TItem[] entries)
        {
            if (evnt.Recurrence != null)
            {
                List<DateTime> overriddenIds = new List<DateTime>(evnt.Recurrence.OverriddenRecurrenceIds);
                List<DateTime> exceptionIds = new List<DateTime>(evnt.Recurrence.ExceptionRecurrenceIds);
                // Entries whose RecurrenceIdUtc is DateTime.MinValue carry no recurrence id and
                // are left out.
                foreach (var relatedEvent in entries.Where(i => i.ComponentUid == evnt.ComponentUid &&
                                                                i.RecurrenceIdUtc != DateTime.MinValue))
                {
                    DateTime id;
                    // Ids are compared in the master's start time zone. For example, 10:00 in a
                    // zone one hour ahead of the master's zone is stored as 09:00.
                    if (!Equals(relatedEvent.RecurrenceIdTimeZone, evnt.StartTimeZone))
                    {
                        id = TimeZoneConvert.ConvertTime(relatedEvent.RecurrenceId, relatedEvent.RecurrenceIdTimeZone,
                            evnt.StartTimeZone);
                    }
                    else
                    {
                        id = relatedEvent.RecurrenceId;
                    }

                    if (relatedEvent.Status == ScheduleStatus.Cancelled)
                    {
                        if (!exceptionIds.Contains(id))
                        {
                            exceptionIds.Add(id);
                        }
                    }
                    else if (!overriddenIds.Contains(id))
                    {
                        overriddenIds.Add(id);
                    }
                }

                // Both arrays are replaced even when nothing was added, and then the subclass hook
                // runs on the updated master.
                evnt.Recurrence.ExceptionRecurrenceIds = exceptionIds.ToArray();
                evnt.Recurrence.OverriddenRecurrenceIds = overriddenIds.ToArray();
                HandleExceptionIDs(evnt);
            }
        }

        private TItem FindMaster(ScheduleItem<TItem> item)
        {
            // Queries by ComponentUid with a DateTime.MinValue recurrence id and returns the first
            // match, or null when the folder has none.
            var folder = Folder.CreateFilteredFolder(new UidQuery(item.ComponentUid, DateTime.MinValue), false);

            foreach (var i in folder.GetItems<TItem>())
            {
                return i;
            }

            return default;
        }

        protected override void StoreItems(SynchronizationType synchronizationType, IEnumerable<TItem> newItems,
            Dictionary<UniqueId, VersionId> uniqueIdToVersionId, Dictionary<UniqueId, ulong> uniqueIdToOid)
        {
            // Ensure we query Storage.Folders.Folder.Items only once
            TItem[] newItemsArray = newItems.ToArray();

            // Store masters and occurrences in the same call so we're
            // doing a single query when listing masters by ComponentUid
            var masters = new Dictionary<string, TItem>();
            // Filled only while base.StoreItems enumerates the lazy Select below, so it is empty
            // until that call returns.
            var mastersWithOrphans = new List<(TItem Master, List<TItem> Orphans)>();

            // base.StoreItems with modified items here to ensure AddedItems includes
            // only newly added items
            base.StoreItems(
                synchronizationType,
                newItemsArray
                    .Where(e => e.Type == RecurringItemType.Recurring || e.Type == RecurringItemType.Single)
                    .Select(e =>
                    {
                        // For a master with pending orphans, the orphans are appended so FixupItem
                        // also records their ids, even though the orphans are not in this batch.
                        TItem[] newItemsArray2Use = newItemsArray;
                        if (e.Type == RecurringItemType.Recurring)
                        {
                            masters[e.ComponentUid] = e;
                            if (orphanedOccurrences.Remove(e.ComponentUid, out var orphans))
                            {
                                mastersWithOrphans.Add((e, orphans));
                                newItemsArray2Use = [..newItemsArray2Use, ..orphans];
                            }
                        }

                        // fixup recurrences
                        FixupItem(e, newItemsArray2Use);
                        return e;
                    }),
                uniqueIdToVersionId, uniqueIdToOid);

            // handle formerly orphaned recurring instances
            foreach (var (item, orphans) in mastersWithOrphans)
            {
                // Runs after the first store so a newly stored master can already carry an Oid.
                AdoptOrphanedOccurrences(item, orphans);
            }

            // handle recurring instances
            base.StoreItems(
                synchronizationType,
                newItemsArray
                    .Where(e => e.Type == RecurringItemType.Occurrence && e.Status != ScheduleStatus.Cancelled)
                    .Select(e =>
                    {
                        // find master for item
                        if (!masters.TryGetValue(e.ComponentUid, out var master))
                        {
                            // Falls back to the folder when the master was not part of this batch,
                            // and caches a hit for later occurrences of the same series.
                            master = FindMaster(e);
                            if (master != null)
                            {
                                // store master for faster lookup
                                masters[e.ComponentUid] = master;
                            }
                        }

                        if (master != null)
                        {
                            // update parent item in data object
                            e.ParentItem = master;
                            
                            // add overridden recurrence id
                            var overriddenId = TimeZoneConvert.ConvertTimeFromUtc(e.RecurrenceIdUtc,
                                master.StartTimeZone);
                            // The UTC recurrence id is converted into the master's start time zone
                            // before the lookup, to match how FixupItem stores ids.
                            if (!master.Recurrence.OverriddenRecurrenceIds.Contains(overriddenId))
                            {
                                // this happens when only updates to relevant occurrence were made,
                                // i.e. reminder time or similar for regular calendar user
                                List<DateTime> overriddenIds = new List<DateTime>(master.Recurrence.OverriddenRecurrenceIds);

                                overriddenIds.Add(overriddenId);
                                // The list is sorted here, while FixupItem appends without
                                // sorting.
                                overriddenIds.Sort();
                                // The edit is nested inside SuspendScheduling/ResumeScheduling and
                                // BeginUpdate/EndUpdate, in that order.
                                using (new ThreadSynchronizerContext(updateInEditOnly:true))
                                {
                                    master.SuspendScheduling();

                                    master.BeginUpdate();
                                    master.Recurrence.OverriddenRecurrenceIds = overriddenIds.ToArray();
                                    master.EndUpdate();

                                    master.ResumeScheduling();
                                }
                            }
                        }
                        else
                        {
                            // store occurrence as orphan
                            e.DataObject.Type = RecurringItemType.Single;
                            // The type is changed on the data object before the base store writes
                            // it, so the occurrence is stored as Single until a master adopts it.
                            AddOrphanedOccurrence(e);
                        }

                        return e;
                    }),
                uniqueIdToVersionId, uniqueIdToOid);

            // handle canceled recurring instances
            foreach (var e in newItemsArray.Where(e => e.Type == RecurringItemType.Occurrence &&
                                                       e.Status == ScheduleStatus.Cancelled))
            {
                // find master for item
                TItem master;
                // Cancelled occurrences are never passed to the base store; they either change
                // their master or wait as orphans.
                if (!masters.TryGetValue(e.ComponentUid, out master))
                {
                    master = FindMaster(e);
                    if (master != null)
                    {
                        // store master for faster lookup
                        masters[e.ComponentUid] = master;
                    }
                }

                if (master == null)
                {
                    // store occurrence as orphan
                    AddOrphanedOccurrence(e);
                }
                else if (synchronizationType != SynchronizationType.Outgoing)
                {
                    var canceledId = TimeZoneConvert.ConvertTimeFromUtc(e.RecurrenceIdUtc,
                        master.StartTimeZone);
                    if (!master.Recurrence.ExceptionRecurrenceIds.Contains(canceledId))
                    {
                        // this happens when only updates to relevant occurrence were made,
                        // i.e. reminder time or similar for regular calendar user
                        List<DateTime> exceptionIds =
                            new List<DateTime>(master.Recurrence.ExceptionRecurrenceIds) { canceledId };
                        // Unlike the overridden-id path, the exception list is not sorted, and the
                        // hook runs inside the BeginUpdate/EndUpdate pair.
                        using (new ThreadSynchronizerContext(updateInEditOnly: true))
                        {
                            master.SuspendScheduling();

                            master.BeginUpdate();
                            master.Recurrence.ExceptionRecurrenceIds = exceptionIds.ToArray();
                            HandleExceptionIDs(master);
                            master.EndUpdate();

                            master.ResumeScheduling();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Widens the removal to child occurrences of the obsolete masters, then deletes any
        /// children that remain.
        /// </summary>
        protected override void RemoveItems(IReadOnlyCollection<UniqueId> obsoleteItems,
            Dictionary<UniqueId, VersionId> uniqueIdToVersionId, Dictionary<UniqueId, ulong> uniqueIdToOid)
        {
            // find items with given uniqueIds
            var uids = new List<string>();
            uids.AddRange(obsoleteItems.Select(i => i.StringValue));
            var uidQuery = new UniqueIdQuery<string>(uids);
            // Finds the rows for the obsolete unique ids within this folder's condition with sync
            // folder id 0. Their Oids serve as parent ids for the queries below.
            List<SortKey> masterOids = Repository.FindOids(BooleanQuery
                    .MatchAll(Folder.Query.Condition, uidQuery, new SyncFolderIdQuery(0)),
                CancellationToken.None);

            // find child occurrences with uniqueIds
            List<SortKey> occurrenceOids = Repository.FindOids(BooleanQuery
                .MatchAll(
                    Folder.Query.Condition,
                    new ParentQuery(masterOids.Select(k => k.Oid).ToArray()),
                    new SyncFolderIdQuery(0),
                    new NotQuery(new EmptyUniqueIdQuery())
                ), CancellationToken.None, new SortField("uniqueId", SortField.SortOrder.Ascending));
            // Capacity covers the given ids plus one id for each child found.
            List<UniqueId> obsoleteUids = new List<UniqueId>(obsoleteItems.Count + occurrenceOids.Count);
            obsoleteUids.AddRange(obsoleteItems);
            foreach (var k in occurrenceOids)
            {
                // The first sort key is the uniqueId sort field requested above, so it is cast
                // back to a UniqueId.
                var uid = (UniqueId)(string)k.Keys[0];
                obsoleteUids.Add(uid);
            }

            // remove obsolete items from the folder
            // this triggers update of Siblings
            base.RemoveItems(obsoleteUids, uniqueIdToVersionId, uniqueIdToOid);

            // remove remaining child items of the found items
            var masters = Repository
                .Find(BooleanQuery.MatchAll(Folder.Query.Condition,
                    new ParentQuery(masterOids.Select(k => k.Oid).ToArray()), new SyncFolderIdQuery(0)));
            // Picks up children the id-based removal did not reach, such as those with an empty
            // unique id, which the earlier query excluded.
            Repository.Remove(masters);
        }

        /// <summary>
        /// Hook with an empty default, called after a master's exception ids are replaced, both in
        /// FixupItem and for cancelled occurrences.
        /// </summary>
        protected virtual void HandleExceptionIDs(TItem item)
        {
        }
    }
}
