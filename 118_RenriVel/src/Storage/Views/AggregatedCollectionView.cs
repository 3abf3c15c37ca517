using RenriVel.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Storage.Views
{
    /// <summary>
    /// A read-only view over several child views (one per account or folder) whose items are merged
    /// into one list ordered by the given comparison. Changes of the child views are carried into
    /// the merged list and raised again with the merged indexes.
    /// </summary>
    public class AggregatedCollectionView<TItem> : IAggregatedCollectionView<TItem> where TItem : class
    {
        /// <summary>
        /// One entry of the merged list: the child view it comes from, its sort key there and, once
        /// loaded, the item.
        /// </summary>
        public sealed class AggregatedItem
        {
            internal AggregatedItem(ICollectionView<TItem> view, SortKey sortKey, TItem item)
            {
                View = view;
                SortKey = sortKey;
                Item = item;
            }

            public ICollectionView<TItem> View { get; }
            public SortKey SortKey { get; }
            public TItem Item { get; internal set; }
        }

        private readonly Comparison<AggregatedItem> comparison;
        private readonly TItem emptyItem;
        private readonly bool loadItem;
        private readonly List<ICollectionView<TItem>> views;
        private readonly List<List<AggregatedItem>> viewEntries;
        private List<AggregatedItem> merged;
        private bool isDisposed;

        /// <summary>
        /// With loadItem the items are taken from the child views as the entries are made; otherwise
        /// each is read from its view when first asked for. emptyItem stands for an item that its
        /// view no longer holds. The child views raise their changes on the dispatcher's UI thread,
        /// so they are merged there as they come.
        /// </summary>
        public AggregatedCollectionView(IUIDispatcher dispatcher, Comparison<AggregatedItem> comparison, TItem emptyItem, bool loadItem, IEnumerable<ICollectionView<TItem>> views)
        {
            this.comparison = comparison;
            this.emptyItem = emptyItem;
            this.loadItem = loadItem;
            this.views = views.ToList();
            SortKeyComparer = Comparer<SortKey>.Create((x, y) => comparison(new AggregatedItem(null, x, null), new AggregatedItem(null, y, null)));
            viewEntries = this.views.Select(CreateEntries).ToList();
            Merge();
            foreach (ICollectionView<TItem> view in this.views)
                view.CollectionChanged += View_CollectionChanged;
        }

        public event EventHandler<NotifyCollectionChangedEventArgs<TItem>>? CollectionChanged;

        public event EventHandler? Disposed;

        public IList<ICollectionView<TItem>> Views => views.AsReadOnly();

        public IComparer<SortKey> SortKeyComparer { get; }

        public IList<SortKey> SortKeys => merged.ConvertAll(a => a.SortKey).AsReadOnly();

        public int Count => merged.Count;

        public bool IsReadOnly => true;

        /// <summary>
        /// The items of every child view, view by view, without the merged order.
        /// </summary>
        public IEnumerable<TItem> UnorderedEnumerable() => views.SelectMany(v => v);

        /// <summary>
        /// The key of the view that holds the item, else of the first view.
        /// </summary>
        public SortKey CreateSortKey(TItem item) => (views.FirstOrDefault(v => v.Contains(item)) ?? views[0]).CreateSortKey(item);

        public void Resort()
        {
            foreach (ICollectionView<TItem> view in views)
                view.Resort();
            for (int i = 0; i < views.Count; i++)
                viewEntries[i] = CreateEntries(views[i]);
            Merge();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Reset));
        }

        private List<AggregatedItem> CreateEntries(ICollectionView<TItem> view)
        {
            IList<SortKey> keys = view.SortKeys;
            var entries = new List<AggregatedItem>(keys.Count);
            for (int i = 0; i < keys.Count; i++)
                entries.Add(new AggregatedItem(view, keys[i], loadItem ? view[i] : null));
            return entries;
        }

        /// <summary>
        /// OrderBy is stable, so entries that compare equal keep the order of their views.
        /// </summary>
        private void Merge()
        {
            merged = viewEntries.SelectMany(e => e).OrderBy(a => a, Comparer<AggregatedItem>.Create(comparison)).ToList();
        }

        /// <summary>
        /// The index after the last entry that does not sort after the given one.
        /// </summary>
        private int FindInsertIndex(AggregatedItem item)
        {
            int low = 0, high = merged.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (comparison(merged[middle], item) <= 0)
                    low = middle + 1;
                else
                    high = middle;
            }
            return low;
        }

        private TItem GetItem(AggregatedItem entry)
        {
            if (entry.Item == null)
            {
                int index = viewEntries[views.IndexOf(entry.View)].IndexOf(entry);
                entry.Item = index >= 0 ? entry.View[index] : null;
            }
            return entry.Item ?? emptyItem;
        }

        /// <summary>
        /// Added, removed and replaced items are carried over one by one at their merged indexes;
        /// any other change of a view rebuilds its entries and resets the merged list.
        /// </summary>
        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<TItem> e)
        {
            if (isDisposed)
                return;

            var view = (ICollectionView<TItem>)sender;
            int viewIndex = views.IndexOf(view);
            List<AggregatedItem> entries = viewEntries[viewIndex];

            // Items that stay next to each other in the merged list are raised as one change (the
            // occurrences of a recurring event would otherwise refresh the lists once each).
            var run = new List<TItem>();
            int runStart = -1;
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null && e.NewStartingIndex >= 0)
            {
                for (int i = 0; i < e.NewItems.Count && !isDisposed; i++)
                {
                    var entry = new AggregatedItem(view, view.SortKeys[e.NewStartingIndex + i], loadItem ? e.NewItems[i] : null);
                    entries.Insert(e.NewStartingIndex + i, entry);
                    int index = FindInsertIndex(entry);
                    if (run.Count > 0 && index != runStart + run.Count)
                        RaiseRun(NotifyCollectionChangedAction.Add, ref run, runStart);
                    if (run.Count == 0)
                        runStart = index;
                    merged.Insert(index, entry);
                    run.Add(e.NewItems[i]);
                }
                RaiseRun(NotifyCollectionChangedAction.Add, ref run, runStart);
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null && e.OldStartingIndex >= 0)
            {
                for (int i = 0; i < e.OldItems.Count && !isDisposed; i++)
                {
                    AggregatedItem entry = entries[e.OldStartingIndex];
                    entries.RemoveAt(e.OldStartingIndex);
                    int index = merged.IndexOf(entry);
                    if (run.Count > 0 && index != runStart)
                        RaiseRun(NotifyCollectionChangedAction.Remove, ref run, runStart);
                    if (run.Count == 0)
                        runStart = index;
                    merged.RemoveAt(index);
                    run.Add(e.OldItems[i]);
                }
                RaiseRun(NotifyCollectionChangedAction.Remove, ref run, runStart);
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Replace && e.NewItems != null && e.OldItems != null && e.NewStartingIndex >= 0)
            {
                for (int i = 0; i < e.NewItems.Count && !isDisposed; i++)
                {
                    AggregatedItem entry = entries[e.NewStartingIndex + i];
                    entry.Item = loadItem ? e.NewItems[i] : null;
                    int index = merged.IndexOf(entry);
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Replace, new List<TItem> { e.NewItems[i] }, new List<TItem> { e.OldItems[i] }, index));
                }
                return;
            }

            viewEntries[viewIndex] = CreateEntries(view);
            Merge();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Reset));
        }

        private void RaiseRun(NotifyCollectionChangedAction action, ref List<TItem> run, int index)
        {
            if (run.Count > 0 && !isDisposed)
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<TItem>(action, run, index));
            run = new List<TItem>();
        }

        /// <summary>
        /// Disposes the child views with the aggregate, then raises <see cref="Disposed"/>.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;
            foreach (ICollectionView<TItem> view in views)
            {
                view.CollectionChanged -= View_CollectionChanged;
                view.Dispose();
            }
            merged.Clear();
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        public TItem this[int index]
        {
            get => GetItem(merged[index]);
            set => throw new NotSupportedException();
        }

        public int IndexOf(TItem item)
        {
            for (int i = 0; i < merged.Count; i++)
            {
                if (Equals(GetItem(merged[i]), item))
                    return i;
            }
            return -1;
        }

        public bool Contains(TItem item) => views.Any(v => v.Contains(item));

        public void CopyTo(TItem[] array, int arrayIndex)
        {
            foreach (TItem item in this)
                array[arrayIndex++] = item;
        }

        /// <summary>
        /// Enumerates a snapshot, so changes made meanwhile do not break the loop.
        /// </summary>
        public IEnumerator<TItem> GetEnumerator()
        {
            foreach (AggregatedItem entry in merged.ToArray())
                yield return GetItem(entry);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IList AsNonGeneric() => new NonGenericListAdapter<TItem>(this);

        public void Insert(int index, TItem item) => throw new NotSupportedException();

        public void RemoveAt(int index) => throw new NotSupportedException();

        public void Add(TItem item) => throw new NotSupportedException();

        public void Clear() => throw new NotSupportedException();

        public bool Remove(TItem item) => throw new NotSupportedException();
    }
}
