/*
 * Presents a collection view of a derived item type as a read-only view of a base type, forwarding
 * reads, sort keys, resorting and disposal to the wrapped view. Members that take a base-typed
 * item first check that it is of the item type, and answer "not found" or throw if it is not.
 * Every list-editing member throws NotSupportedException. Change events are relayed lazily: the
 * adapter listens to the wrapped view only while it has handlers of its own, and wraps each
 * event's item lists in a nested read-only adapter so they read as the base type.
 */
using System;
using System.Collections.Generic;
using RenriVel.Collections;

namespace RenriVel.Storage.Views
{
    /// <summary>
    /// Adapts a collection view of one type to a collection view of another base type.
    /// </summary>
    /// <typeparam name="TItem">The item type of underlying collection.</typeparam>
    /// <typeparam name="TBaseItem">The base type.</typeparam>
    public sealed class CollectionViewAdapter<TItem, TBaseItem> : ICollectionView<TBaseItem>
        where TItem : TBaseItem
    {
        /// <summary>
        /// The wrapped view that every read is delegated to; Dispose disposes it, so the adapter
        /// owns it from construction on.
        /// </summary>
        private readonly ICollectionView<TItem> itemCollectionView;

        public CollectionViewAdapter(ICollectionView<TItem> itemCollectionView)
        {
            this.itemCollectionView = itemCollectionView;
        }

        public IComparer<SortKey> SortKeyComparer
        {
            get { return itemCollectionView.SortKeyComparer; }
        }

        /// <summary>
        /// A live non-generic view of this list for data binding.
        /// </summary>
        public System.Collections.IList AsNonGeneric() => new RenriVel.Common.UI.Controls.ControlDataGrid.NonGenericList<TBaseItem>(this);

        public IList<SortKey> SortKeys
        {
            get { return itemCollectionView.SortKeys; }
        }

        /// <summary>
        /// A null item or one of another subtype fails the type test and throws ArgumentException;
        /// after the test, the cast through object cannot fail.
        /// </summary>
        public SortKey CreateSortKey(TBaseItem item)
        {
            if (item is TItem == false)
                throw new ArgumentException();
            return itemCollectionView.CreateSortKey((TItem)(object)item);
        }

        public void Resort()
        {
            itemCollectionView.Resort();
        }

        /// <summary>
        /// Returns -1 without asking the wrapped view when the item is null or not of the item
        /// type.
        /// </summary>
        public int IndexOf(TBaseItem item)
        {
            if (item is TItem == false)
                return -1;
            return itemCollectionView.IndexOf((TItem)(object)item);
        }

        public void Insert(int index, TBaseItem item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The getter upcasts the wrapped view's item implicitly; the setter throws like every
        /// other mutator.
        /// </summary>
        public TBaseItem this[int index]
        {
            get { return itemCollectionView[index]; }
            set { throw new NotSupportedException(); }
        }

        public void Add(TBaseItem item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A mismatched or null item is reported as absent rather than raising an error.
        /// </summary>
        public bool Contains(TBaseItem item)
        {
            if (item is TItem == false)
                return false;
            return itemCollectionView.Contains((TItem)(object)item);
        }

        /// <summary>
        /// Writes Count items starting at arrayIndex with no bounds check up front, so with 3 items
        /// and arrayIndex 2 the array needs a length of at least 5 or indexing throws partway
        /// through.
        /// </summary>
        public void CopyTo(TBaseItem[] array, int arrayIndex)
        {
            foreach (var item in itemCollectionView)
            {
                array[arrayIndex++] = item;
            }
        }

        public int Count
        {
            get { return itemCollectionView.Count; }
        }

        /// <summary>
        /// Always true, matching the mutators that throw.
        /// </summary>
        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(TBaseItem item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A lazy iterator over the wrapped view, upcasting each item as it is yielded.
        /// </summary>
        public IEnumerator<TBaseItem> GetEnumerator()
        {
            foreach (var item in itemCollectionView)
            {
                yield return item;
            }
        }

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator comes straight from the wrapped view, yielding the same items
        /// without passing through the iterator above.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<TItem>)itemCollectionView).GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Read-only base-typed view over an event's item list, so change notifications can be
        /// re-raised without copying items; reads pass through to the wrapped list.
        /// </summary>
        private struct ReadOnlyListAdapter : IList<TBaseItem>
        {
            private IList<TItem> list;

            public ReadOnlyListAdapter(IList<TItem> list)
            {
                this.list = list;
            }
            

            #region IList<TBaseItem> Members

            public int IndexOf(TBaseItem item)
            {
                if (item is TItem == false)
                    return -1;
                return list.IndexOf((TItem)(object)item);
            }

            public void Insert(int index, TBaseItem item)
            {
                throw new NotSupportedException();
            }

            public void RemoveAt(int index)
            {
                throw new NotSupportedException();
            }

            public TBaseItem this[int index]
            {
                get { return list[index]; }
                set { throw new NotSupportedException(); }
            }

            #endregion

            #region ICollection<TBaseItem> Members

            public void Add(TBaseItem item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Goes through IndexOf, so the same type test decides mismatched items.
            /// </summary>
            public bool Contains(TBaseItem item)
            {
                return IndexOf(item) >= 0;
            }

            public void CopyTo(TBaseItem[] array, int arrayIndex)
            {
                foreach (var item in list)
                {
                    array[arrayIndex++] = item;
                }
            }

            public int Count
            {
                get { return list.Count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public bool Remove(TBaseItem item)
            {
                throw new NotSupportedException();
            }

            #endregion

            #region IEnumerable<TBaseItem> Members

            public IEnumerator<TBaseItem> GetEnumerator()
            {
                foreach (var item in list)
                {
                    yield return item;
                }
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion
        }

        #region INotifyCollectionChanged<TBaseItem> Members

        /// <summary>
        /// Translates each change event from the wrapped view into one typed by the base type,
        /// keeping the action and indexes.
        /// </summary>
        public void itemCollectionView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<TItem> e)
        {
            NotifyCollectionChangedEventArgs<TBaseItem> args;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    args = new NotifyCollectionChangedEventArgs<TBaseItem>(e.Action, new ReadOnlyListAdapter(e.NewItems), e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    args = new NotifyCollectionChangedEventArgs<TBaseItem>(e.Action, new ReadOnlyListAdapter(e.OldItems), e.OldStartingIndex);    
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Move carries the moved items with the new index given before the old one.
                    args = new NotifyCollectionChangedEventArgs<TBaseItem>(e.Action, new ReadOnlyListAdapter(e.OldItems), e.NewStartingIndex, e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Replace carries both the old and the new items, positioned by the old
                    // starting index.
                    args = new NotifyCollectionChangedEventArgs<TBaseItem>(e.Action, new ReadOnlyListAdapter(e.OldItems), new ReadOnlyListAdapter(e.NewItems), e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                // Reset and any unrecognised action become a plain Reset carrying no items or
                // indexes.
                default:
                    args = new NotifyCollectionChangedEventArgs<TBaseItem>(NotifyCollectionChangedAction.Reset);
                    break;
            }

            collectionChanged(this, args);
        }

        /// <summary>
        /// Backing delegate for CollectionChanged; null means no subscribers and that the adapter
        /// is detached from the wrapped view.
        /// </summary>
        private EventHandler<NotifyCollectionChangedEventArgs<TBaseItem>> collectionChanged;
        public event EventHandler<NotifyCollectionChangedEventArgs<TBaseItem>> CollectionChanged
        {
            add
            {
                // The first subscriber attaches the adapter to the wrapped view's event, so
                // relaying only happens while someone is listening.
                if (collectionChanged == null)
                {
                    itemCollectionView.CollectionChanged += itemCollectionView_CollectionChanged;
                }
                collectionChanged += value;
            }
            remove
            {
                collectionChanged -= value;
                // Once the last subscriber leaves, the adapter unsubscribes, so the wrapped view's
                // event no longer holds a reference to it.
                if (collectionChanged == null)
                {
                    itemCollectionView.CollectionChanged -= itemCollectionView_CollectionChanged;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the wrapped view, not only the adapter; the wrapped view must not be used
        /// elsewhere after this.
        /// </summary>
        public void Dispose()
        {
            itemCollectionView.Dispose();
        }

        #endregion
    }
}
