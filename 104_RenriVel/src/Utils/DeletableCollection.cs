/*
 * Keeps a bindable list that records, in Deleted, every item that leaves it through clear, remove
 * or replace. An item that is inserted again, or set back into the list, is taken out of Deleted.
 * This means an item removed and later re-added is not reported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenriVel.Collections;

namespace RenriVel.Utils
{
    /// <summary>
    /// Collection class that also provides keeps track of removed items
    /// </summary>
    public class DeletableCollection<TItem> : BindableList<TItem>
    {
        Collection<TItem> deleted;

        #region Constructors

        public DeletableCollection(IList<TItem> items) :
            base(items)
        {
            this.Init();
        }

        public DeletableCollection()
        {
            this.Init();
        }

        private void Init()
        {
            deleted = new Collection<TItem>();
        }

        #endregion
        public Collection<TItem> Deleted
        {
            get { return deleted; }
        }

        private void AddDeleted(TItem item)
        {
            // Deleted holds each item at most once, with duplicates found by Contains.
            if (!deleted.Contains(item))
            {
                deleted.Add(item);
            }
        }

        private void RemoveDeleted(TItem item)
        {
            // Removing an item that was never recorded leaves Deleted unchanged.
            deleted.Remove(item);
        }

        protected override void ClearItems()
        {
            // Items are recorded before the base call empties the list.
            foreach (var item in this)
            {
                AddDeleted(item);
            }
            base.ClearItems();
        }

        protected override void InsertItem(int index, TItem item)
        {
            RemoveDeleted(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal, because after removal the index refers to another
            // item.
            AddDeleted(this[index]);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, TItem item)
        {
            // When A at index 2 is replaced by B, A is added to Deleted and B is removed from it.
            // Setting an item to itself adds it and then removes it, so it is not recorded.
            AddDeleted(this[index]);
            RemoveDeleted(item);
            base.SetItem(index, item);
        }
    }
}
