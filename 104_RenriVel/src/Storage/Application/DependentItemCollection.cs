/*
 * Base collection for child objects of an item, such as attendees, that caches one application
 * wrapper per repository record. Every change goes through the parent item. Add, Clear and Remove
 * each call UpdateAdd or UpdateRemove on the parent between its BeginUpdate and EndUpdate.
 * Subclasses supply Count, enumeration and the wrapper factory, and Contains and CopyTo simply
 * walk that enumeration.
 */
using System.Collections.Generic;

using RenriVel.Storage.Data;
using RenriVel.Common;
using RenriVel.Sync;

namespace RenriVel.Storage.Application
{
    using RenriVel.Categories;

    public abstract class DependentItemCollection<TDependentItem, TItem, TStorageItem> : ICollection<TDependentItem> where TItem : Item<TItem, TStorageItem>, ICategorizableItem, new() where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem where TDependentItem : class
    {
        /// <summary>
        /// Maps each repository record to its wrapper; subclasses fill it while enumerating, and
        /// DependentObjectRemoved drops entries.
        /// </summary>
        internal Dictionary<RepositoryItem, TDependentItem> items = new Dictionary<RepositoryItem, TDependentItem>();
        protected TItem parentItem;

        public DependentItemCollection(TItem parentItem)
        {
            this.parentItem = parentItem;
        }

        internal void DependentObjectRemoved(RepositoryItem repositoryItem)
        {
            items.Remove(repositoryItem);
        }

        public virtual void Add(TDependentItem item)
        {
            parentItem.BeginUpdate();

            // The parent receives a fresh wrapper from CreateApplicationItem, not the caller's
            // object.
            parentItem.UpdateAdd(CreateApplicationItem(item));

            parentItem.EndUpdate();
        }

        public virtual void Clear()
        {
            parentItem.BeginUpdate();

            // Each enumerated child is passed to UpdateRemove inside a single
            // BeginUpdate/EndUpdate bracket.
            foreach (var item in this)
            {
                parentItem.UpdateRemove(item);
            }

            parentItem.EndUpdate();
        }

        public bool Contains(TDependentItem item)
        {
            foreach (var i in this)
            {
                // With the class constraint this is a reference comparison, so a distinct object
                // with equal content is not found.
                if (i == item) return true;
            }

            return false;
        }

        public void CopyTo(TDependentItem[] array, int arrayIndex)
        {
            foreach (var item in this)
            {
                // No bounds check is made; an array that is too short throws part way, after some
                // elements are already written.
                array[arrayIndex++] = item;
            }
        }

        public bool IsReadOnly { get { return false; } }

        public virtual bool Remove(TDependentItem item)
        {
            parentItem.BeginUpdate();

            parentItem.UpdateRemove(item);

            parentItem.EndUpdate();

            // Returns true whether or not the item was in the collection.
            return true;
        }

        protected abstract TDependentItem CreateApplicationItem(TDependentItem item);

        public abstract int Count { get; }

        public abstract IEnumerator<TDependentItem> GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
