using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace RenriVel.Collections
{
    /// <summary>
    /// A list for data binding: Windows Forms controls bind to it as a BindingList, and code
    /// follows its changes through CollectionChanged. A list built over an existing IList edits
    /// that list in place.
    /// </summary>
    public class BindableList<T> : BindingList<T>, IBindableList<T>
    {
        public BindableList()
        {
        }

        public BindableList(IList<T> list)
            : base(list)
        {
        }

        public event System.EventHandler<NotifyCollectionChangedEventArgs<T>>? CollectionChanged;

        public IList AsNonGeneric() => this;

        /// <summary>Adds the items one by one at the end, each told as its own change.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        /// <summary>Searches a list kept in the comparer's order, as List&lt;T&gt;.BinarySearch: the index, or the bitwise complement of the insertion point.</summary>
        public int BinarySearch(T item, IComparer<T>? comparer = null) => (Items as List<T> ?? new List<T>(Items)).BinarySearch(item, comparer);

        /// <summary>Removes the first item that matches; false when none does.</summary>
        public bool RemoveFirst(System.Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
            {
                if (match(this[i]))
                {
                    RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Puts the items in their natural order, told as one reset.</summary>
        public void Sort() => Sort(null);

        /// <summary>Puts the items in the comparer's order (natural order when null), told as one reset.</summary>
        public void Sort(IComparer<T>? comparer)
        {
            var sorted = new List<T>(this);
            sorted.Sort(comparer);
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                for (int i = 0; i < sorted.Count; i++)
                    Items[i] = sorted[i];
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            ResetBindings();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Reset));
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Add, new[] { item }, index));
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Remove, new[] { item }, index));
        }

        protected override void SetItem(int index, T item)
        {
            T oldItem = this[index];
            base.SetItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Replace, new[] { item }, new[] { oldItem }, index));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Reset));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<T> e)
        {
            CollectionChanged?.Invoke(this, e);
        }
    }
}
