using System;
using System.Collections;
using System.Collections.Generic;
using RenriVel.Collections;

namespace RenriVel.Storage.Views
{
    /// <summary>
    /// Class that implements the ReadOnlyObservableCollection interface to
    /// provide a read-only observable list of Item objects.  The ListCollectionView
    /// wraps an ICollection object that may be modifiable and can auto update
    /// when the type implements a notifyable list collection type.
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    public class ListCollectionView<TItem> : BaseCollectionView<TItem>
    {
        #region Private Fields

        /// <summary>
        /// The wrapped list is not owned by the view. Only the view's event handler is attached and
        /// removed.
        /// </summary>
        private readonly IList<TItem> items;

        /// <summary>
        /// Callback to create sort keys.
        /// </summary>
        private readonly Func<TItem, SortKey> createSortKey;

        /// <summary>
        /// Callback to filter items
        /// </summary>
        private readonly Func<TItem, bool> filterCallback;

        #endregion

        #region Constructor and Disposal

        /// <summary>
        /// A read-only collection view of all the items, none filtered out.
        /// </summary>
        public ListCollectionView(IList<TItem> items,
            IUIDispatcher dispatcher, Func<TItem, SortKey> createSortKey, Comparison<SortKey> comparer)
            : this(items, dispatcher, createSortKey, null, comparer)
        {
        }

        /// <summary>
        /// Constructor for making a read-only collection view of an IEnumerable type.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="dispatcher"></param>
        /// <param name="createSortKey"></param>
        /// <param name="filterCallback">delegate to filter items out of the resulting
        /// view.  If the filter returns true then the item will not be included in the view,
        /// otherwise it will be included.</param>
        /// <param name="comparer"></param>
        public ListCollectionView(IList<TItem> items,
            IUIDispatcher dispatcher, Func<TItem, SortKey> createSortKey,
            Func<TItem, bool> filterCallback, Comparison<SortKey> comparer)
            : base(dispatcher, new ComparisonComparer(comparer))
        {
            this.items = items;
            this.createSortKey = createSortKey;
            this.filterCallback = filterCallback;

            // Notifications are registered before the scan, so a change made during construction
            // is queued and not lost.
            var sortKeys = new List<SortKey>();

            // Register for notifications for all items
            RegisterNotifications(items);

            // Both branches exclude items exactly when filterCallback returns true, which is the
            // same rule IsFilteredOutItem applies.
            if (filterCallback == null)
            {
                foreach (TItem item in items)
                {
                    sortKeys.Add(createSortKey(item));
                }
            }
            else if (filterCallback != null)
            {
                foreach (TItem item in items)
                {
                    if (!filterCallback(item))
                    {
                        sortKeys.Add(createSortKey(item));
                    }
                }
            }

            // Sorting uses the caller's comparison wrapped as an IComparer. That comparison must
            // be consistent with later inserts.
            sortKeys.Sort(SortKeyComparer);

            SetSortKeys(sortKeys);
        }

        /// <summary>
        /// Dispose objects
        /// </summary>
        public override void Dispose()
        {
            // Only the handler is detached; the wrapped list is neither cleared nor disposed.
            UnregisterNotifications(items);

            base.Dispose();
        }

        #endregion

        #region BaseCollectionView Methods

        /// <summary>
        /// Creates a sort key based on the item.
        /// </summary>
        /// <param name="item">The item to create the sort key for.</param>
        /// <returns>A sort key for the item.</returns>
        public override SortKey CreateSortKey(TItem item)
        {
            return this.createSortKey(item);
        }

        /// <summary>
        /// Function to determine if an item is filtered out or not
        /// using the filter callback.
        /// </summary>
        /// <param name="item">The item to test for filtering.</param>
        /// <returns>True if the item is to be filtered out, otherwise false if
        /// it should be included in the collection view.</returns>
        protected virtual bool IsFilteredOutItem(TItem item)
        {
            return this.filterCallback != null && this.filterCallback(item);
        }
        #endregion

        #region Private Methods
        private void RegisterNotifications(ICollection<TItem> items)
        {
            // Lists that do not raise change notifications give a static view, which changes only
            // on Resort.
            var notifyItems = items as INotifyCollectionChanged<TItem>;

            if (notifyItems != null)
            {
                notifyItems.CollectionChanged += notifyItems_CollectionChanged;
            }
        }

        private void UnregisterNotifications(ICollection<TItem> items)
        {
            var notifyItems = items as INotifyCollectionChanged<TItem>;

            if (notifyItems != null)
            {
                notifyItems.CollectionChanged -= notifyItems_CollectionChanged;
            }
        }

        private void notifyItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<TItem> e)
        {
            // Change events may come from any thread. They go through the dispatcher queue so that
            // UpdateAndNotify runs on the UI thread.
            this.DispatcherQueue.Dispatch(
                new UpdateAndNotifyDelegate(this.UpdateAndNotify), e);
        }
        #endregion

        #region Comparison Comparer

        private class ComparisonComparer : IComparer<SortKey>
        {
            private readonly Comparison<SortKey> comparison;

            public ComparisonComparer(Comparison<SortKey> comparison)
            {
                this.comparison = comparison;
            }

            public int Compare(SortKey x, SortKey y)
            {
                return this.comparison(x, y);
            }
        }
        #endregion
    }
}
