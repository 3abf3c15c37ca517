using System;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Collections
{
    /// <summary>
    /// A list kept in the order of its comparer: Add inserts each item at its sorted position
    /// (found by binary search), so enumeration and the indexer always see the items sorted.
    /// Derived lists change how an item is added by overriding AddInternal. A list built from
    /// another SortedList is a read-only view of the same items.
    /// </summary>
    public class SortedList<T> : ICollection<T>, IReadOnlyList<T>
    {
        protected List<T> list;
        protected IComparer<T> comparer;
        private readonly bool isReadOnly;

        public SortedList()
            : this(Comparer<T>.Default)
        {
        }

        public SortedList(IComparer<T> comparer)
        {
            this.comparer = comparer ?? Comparer<T>.Default;
            this.list = new List<T>();
        }

        public SortedList(IComparer<T> comparer, int capacity)
        {
            this.comparer = comparer ?? Comparer<T>.Default;
            this.list = new List<T>(capacity);
        }

        public SortedList(IComparer<T> comparer, ICollection<T> source)
            : this(comparer, source.Count)
        {
            foreach (T item in source)
                AddInternal(item);
        }

        /// <summary>Read-only view sharing the items of source.</summary>
        protected SortedList(SortedList<T> source)
        {
            this.comparer = source.comparer;
            this.list = source.list;
            this.isReadOnly = true;
        }

        public int Count => list.Count;

        public bool IsReadOnly => isReadOnly;

        public T this[int index] => list[index];

        public void Add(T item)
        {
            CheckWritable();
            AddInternal(item);
        }

        /// <summary>Inserts item at its sorted position; equal items go next to each other.</summary>
        protected virtual void AddInternal(T item)
        {
            int index = list.BinarySearch(item, comparer);
            list.Insert(index < 0 ? ~index : index, item);
        }

        public bool Remove(T item)
        {
            CheckWritable();
            int index = IndexOf(item);
            if (index < 0)
                return false;
            list.RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            CheckWritable();
            list.RemoveAt(index);
        }

        public void Clear()
        {
            CheckWritable();
            list.Clear();
        }

        public int IndexOf(T item)
        {
            int index = list.BinarySearch(item, comparer);
            return index < 0 ? -1 : index;
        }

        /// <summary>The index of item, or the complement of its insertion point when it is absent.</summary>
        public int BinarySearch(T item) => list.BinarySearch(item, comparer);

        public bool Contains(T item) => IndexOf(item) >= 0;

        public void CopyTo(T[] array, int arrayIndex) => list.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void CheckWritable()
        {
            if (isReadOnly)
                throw new NotSupportedException("The list is read-only.");
        }
    }
}
