/*
 * Schedule variant of the upload context that handles recurring series: an item can have a parent
 * item, stored exceptions carry a parent field holding the series oid, and reverting an item
 * repairs the series' overridden and exception recurrence ids. Stored items are turned back into
 * TItem objects through a non-public constructor found by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Application;
using System.Reflection;
using RenriVel.Storage.Query;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Views;
using RenriVel.TimeZone;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Common
{
    class ScheduleItemUploadContext<TItem> : ItemUploadContext<TItem, IScheduleRepositoryItem> 
        where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        /// <summary>
        /// Static fields are shared per closed generic type, so every instance for a given TItem
        /// overwrites the same value; it stays null if TItem has no non-public (Folder,
        /// IScheduleRepositoryItem) constructor, and StorageItemToItem then fails.
        /// </summary>
        static ConstructorInfo itemConstructor;

        public ScheduleItemUploadContext(Commands.WorkerStatus workerStatus, Folder folder, IEnumerable<TItem> items)
            : base(workerStatus, folder, items)
        {
            itemConstructor = typeof(TItem).GetConstructor(BindingFlags.CreateInstance | BindingFlags.NonPublic | BindingFlags.Instance, null, 
                new Type[] { typeof(Folder), typeof(IScheduleRepositoryItem) }, null);
        }

        IRepository<IScheduleRepositoryItem> Repository
        {
            // Looked up from the folder on every access; the cast throws if the collection is not
            // a ScheduleItemCollection.
            get { return ((ScheduleItemCollection<TItem>)Folder.AllItems.GetItems<TItem>()).ItemRepository; }
        }

        void RemoveItems(IEnumerable<ulong> obsoleteItems)
        {
            // Queries stored items on both the id and the parent field against the given oids, and
            // copies the results into a list before removing them.
            Repository.Remove(new List<IScheduleRepositoryItem>(Repository.Find(new QueryDefinition(new BooleanQuery(false,
                new IntegerListQuery("id", obsoleteItems), 
                new IntegerListQuery("parent", obsoleteItems))))));
        }

        public override void Revert(TItem item, Func<object, TItem> getItem)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (getItem == null)
                throw new ArgumentNullException("getItem");

            TItem originalItem = item.DataObject.UniqueId != null ? getItem(item.DataObject.UniqueId) : null;

            // No original to restore: the item's stored data is deleted and, if the item was an
            // exception of a series, its recurrence id is dropped from the parent's overridden
            // ids.
            if (originalItem == null)
            {
                TItem parentAsItem = item.ParentItem as TItem;
                RemoveItems(new ulong[] { item.DataObject.Oid });
                if (parentAsItem != null)
                {
                    // RecurrenceIdUtc is converted to the parent's start time zone before it is
                    // compared with the parent's ids, and scheduling is suspended while the list
                    // changes.
                    DateTime recurrenceId = System.TimeZoneInfo.ConvertTimeFromUtc(item.RecurrenceIdUtc, parentAsItem.StartTimeZone);
                    parentAsItem.SuspendScheduling();
                    parentAsItem.Recurrence.OverriddenRecurrenceIds = parentAsItem.Recurrence.OverriddenRecurrenceIds.Where(i => i != recurrenceId).ToArray();
                    parentAsItem.ResumeScheduling();
                }
            }
            else if (originalItem.Type == RecurringItemType.Occurrence && originalItem.Status == ScheduleStatus.Cancelled)
            {
                TItem parentAsItem = item.ParentItem as TItem;
                if (parentAsItem != null)
                {
                    DateTime recurrenceId = System.TimeZoneInfo.ConvertTimeFromUtc(item.RecurrenceIdUtc, parentAsItem.StartTimeZone);
                    parentAsItem.SuspendScheduling();
                    parentAsItem.Recurrence.ExceptionRecurrenceIds = parentAsItem.Recurrence.ExceptionRecurrenceIds.Union(new DateTime[] { recurrenceId }).ToArray();
                    parentAsItem.ResumeScheduling();
                }
            }
            else
            {
                // Otherwise the original replaces the local item after taking over its link to the
                // series: an overridden original edited into a single item becomes single, an
                // exception keeps the local parent, and a recurring item keeps the local
                // overridden ids.
                if (originalItem.Type == RecurringItemType.Overridden && item.Type == RecurringItemType.Single)
                {
                    originalItem.DataObject.Type = RecurringItemType.Single;
                }
                else if (item.ParentItem != null)
                {
                    originalItem.ParentItem = item.ParentItem;
                }
                else if (item.Type == RecurringItemType.Recurring)
                {
                    originalItem.Recurrence.OverriddenRecurrenceIds = item.Recurrence.OverriddenRecurrenceIds;
                }

                item.DataObject.UniqueId = null;
                RemoveItems(new ulong[] { item.DataObject.Oid });
                Folder.GetItems<TItem>().Add(originalItem);
            }

            // Every branch ends by dropping the item from the pending map and advancing progress,
            // which the base Revert does not do.
            Remove(item);
        }

        #region Helper Methods

        protected TItem StorageItemToItem(Folder folder, IScheduleRepositoryItem storageItem)
        {
            return (TItem)itemConstructor.Invoke(new object[] { folder, storageItem });
        }
        
        #endregion Helper Methods

        public override TItem GetParent(TItem item)
        {
            return (TItem)item.ParentItem;
        }

        /// <summary>
        /// Returns the stored exception children.
        /// </summary>
        public override IEnumerable<TItem> GetChildren(TItem item)
        {
            // Lazily yields each stored item whose parent field equals this item's oid, wrapped
            // through the reflected constructor.
            foreach (IScheduleRepositoryItem repositoryItem in Repository.Find(new FieldQuery<ulong>("parent", item.DataObject.Oid)))
            {
                yield return StorageItemToItem(Folder, repositoryItem);
            }
        }
    }
}
