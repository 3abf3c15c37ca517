/*
 * Keeps the attachments of one calendar or task item in one of two modes. While the parent has no
 * stored data object (null or Oid 0), attachments live only in an in-memory prototype list.
 * Otherwise every read and write goes through the attachment repository of the parent's folder,
 * queried by the parent's Oid and item type. SavePrototypeAttachments writes the prototype list to
 * the repository and ends prototype mode by nulling the list. Stored-mode changes are wrapped in
 * BeginUpdate, UpdateField("attachments") and EndUpdate on the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Attachment.Query;
using RenriVel.Storage.Data;
namespace RenriVel.Storage.Application.Attachment
{
    using AttachmentsItemType = RenriVel.Storage.Attachment.AttachmentsItemType;

    public class AttachmentItemCollection<TItem, TStorageItem> :
        ICollection<IAttachment>
        where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, IAttachmentsItem, new()
        where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        protected TItem parentItem;
        protected List<IAttachment> prototypeItems;

        /// <summary>
        /// Caches one wrapper per repository item, so repeated enumerations yield the same
        /// IAttachment instance; Contains depends on that, because it compares by reference.
        /// </summary>
        internal Dictionary<RepositoryItem, IAttachment> items;

        private IItemRepositories itemRepositories => parentItem.Folder.ItemRepositories;

        public AttachmentItemCollection(TItem parentItem)
        {
            items = new Dictionary<RepositoryItem, IAttachment>();
            this.parentItem = parentItem;
            // Prototype mode is chosen only here. A new, unsaved item with Oid 0 gets a list; an
            // item loaded from storage gets none and uses the repository from the start.
            if (parentItem.DataObject == null || parentItem.DataObject.Oid == 0)
            {
                prototypeItems = new List<IAttachment>();
            }
        }

        internal void DependentObjectRemoved(RepositoryItem repositoryItem)
        {
            items.Remove(repositoryItem);
        }

        public void Add(IAttachment item)
        {
            if (prototypeItems != null)
            {
                if (parentItem.InUpdate)
                {
                    // In prototype mode only an occurrence of a recurring event or task that is
                    // inside an update marks the attachments field as changed; any other parent
                    // just gets the item added to the list.
                    if (parentItem is EventItem eventItem && eventItem.Type == RecurringItemType.Occurrence
                        || parentItem is TaskItem taskItem && taskItem.Type == RecurringItemType.Occurrence)
                    {
                        parentItem.UpdateField("attachments");
                    }
                }
                prototypeItems.Add(item);
            }
            else
            {
                parentItem.BeginUpdate();
                AddAttachment(CreateApplicationItem(item));
                parentItem.UpdateField("attachments");
                parentItem.EndUpdate();
            }
        }

        public void Clear()
        {
            if (prototypeItems != null)
            {
                prototypeItems.Clear();
            }
            else
            {
                parentItem.BeginUpdate();
                foreach (KeyValuePair<RepositoryItem, IAttachment> pair in items)
                {
                    // Only wrappers already cached by an earlier enumeration are in items, and
                    // each value is cast to the concrete AttachmentItem type.
                    RemoveAttachment((AttachmentItem<TItem, TStorageItem>) pair.Value);
                }
                parentItem.UpdateField("attachments");
                parentItem.EndUpdate();
            }
        }

        public bool Contains(IAttachment item)
        {
            // In stored mode this enumerates, which runs a repository query on every call.
            foreach (IAttachment child in this)
            {
                if (ReferenceEquals(child, item))
                {
                    return true;
                }
            }
            return false;
        }

        public void CopyTo(IAttachment[] array, int arrayIndex)
        {
            foreach (IAttachment child in this)
            {
                array[arrayIndex++] = child;
            }
        }

        public virtual int Count
        {
            get
            {
                if (prototypeItems != null)
                {
                    return prototypeItems.Count;
                }
                else
                {
                    // Runs a count query each time it is read and yields 0 when the folder has no
                    // attachment repository.
                    return (int) (itemRepositories.AttachmentRepository?.GetCount(new AttachmentItemIdQuery(
                        new[] {parentItem.DataObject.Oid}, AttachmentItem<TItem, TStorageItem>.GetItemType(typeof(TItem)))) ?? 0);
                }
            }
        }

        public bool IsReadOnly => false;

        public virtual bool Remove(IAttachment item)
        {
            if (prototypeItems != null)
            {
                return prototypeItems.Remove(item);
            }
            else
            {
                parentItem.BeginUpdate();
                // The cast requires a wrapper produced by this collection; in stored mode the
                // method reports true without checking whether the item was present.
                RemoveAttachment((AttachmentItem<TItem, TStorageItem>) item);
                parentItem.UpdateField("attachments");
                parentItem.EndUpdate();
                return true;
            }
        }

        public virtual IEnumerator<IAttachment> GetEnumerator()
        {
            if (prototypeItems != null)
            {
                foreach (IAttachment item in prototypeItems)
                {
                    yield return item;
                }
            }
            else
            {
                // A missing attachment repository produces an empty sequence; results that are not
                // AttachmentRepositoryItem instances are skipped.
                foreach (IAttachmentRepositoryItem attachment in itemRepositories.AttachmentRepository?.Find(
                    new AttachmentItemIdQuery(
                        new[] {parentItem.DataObject.Oid}, AttachmentItem<TItem, TStorageItem>.GetItemType(typeof(TItem)))) ?? Enumerable.Empty<IAttachmentRepositoryItem>())
                {
                    if (attachment is AttachmentRepositoryItem item)
                    {
                        // Reuses the cached wrapper so identity stays stable across enumerations;
                        // a new one is created and cached only on first sight.
                        if (!items.TryGetValue(item, out IAttachment value))
                        {
                            value = new AttachmentItem<TItem, TStorageItem>(item, parentItem);
                            items[item] = value;
                        }
                        yield return value;
                    }
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected AttachmentItem<TItem, TStorageItem> CreateApplicationItem(IAttachment item)
        {
            return new AttachmentItem<TItem, TStorageItem>(item, parentItem);
        }

        internal void SavePrototypeAttachments()
        {
            if (prototypeItems != null)
            {
                // An empty prototype list is left in place, so the collection stays in prototype
                // mode until at least one attachment has been saved.
                if (prototypeItems.Count > 0)
                {
                    foreach (IAttachment item in prototypeItems)
                    {
                        AddAttachment(CreateApplicationItem(item));
                    }
                    // Nulling the list switches Count, Add, Remove and enumeration over to the
                    // repository.
                    prototypeItems = null;
                }
            }
        }

        internal void AddAttachment(AttachmentItem<TItem, TStorageItem> attachment)
        {
            // The repository returns the stored items; each one replaces the wrapper's data
            // object, and the wrapper is tied to this parent.
            foreach (AttachmentRepositoryItem item in itemRepositories.AttachmentRepository.Add(new[] {attachment.dataObject}))
            {
                attachment.dataObject = item;
                attachment.parentItem = parentItem;
            }
        }

        internal void RemoveAttachment(AttachmentItem<TItem, TStorageItem> attachment)
        {
            // The items cache is not touched here; entries leave it through
            // DependentObjectRemoved.
            itemRepositories.AttachmentRepository.Remove(new IAttachmentRepositoryItem[] { attachment.dataObject });
        }
    }
}
