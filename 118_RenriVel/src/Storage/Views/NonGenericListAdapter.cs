/*
 * Wraps a generic list behind the non-generic IList, forwarding every call to it and casting
 * incoming objects to T.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Storage.Views
{
    /// <summary>
    /// Shows a generic list as a non-generic IList (the form data binding consumes) without copying
    /// it, so the bound control sees the list as it is at each read.
    /// </summary>
    internal sealed class NonGenericListAdapter<T> : IList
    {
        private readonly IList<T> list;

        public NonGenericListAdapter(IList<T> list)
        {
            this.list = list;
        }

        public object? this[int index]
        {
            get => list[index];
            // A value of the wrong type throws InvalidCastException here, as in Add and Insert.
            set => list[index] = (T)value!;
        }

        /// <summary>
        /// Fixed size follows the read-only flag, so a writable list reports that it can grow.
        /// </summary>
        public bool IsFixedSize => list.IsReadOnly;
        public bool IsReadOnly => list.IsReadOnly;
        public int Count => list.Count;
        public bool IsSynchronized => false;
        public object SyncRoot => list;

        public int Add(object? value)
        {
            list.Add((T)value!);
            // Reports the index as Count - 1 after adding: a three-item list becomes four, so 3 is
            // returned.
            return list.Count - 1;
        }

        public void Clear() => list.Clear();
        /// <summary>
        /// Null or a value not of type T counts as absent, giving false here, -1 in IndexOf and no
        /// change in Remove.
        /// </summary>
        public bool Contains(object? value) => value is T item && list.Contains(item);
        public int IndexOf(object? value) => value is T item ? list.IndexOf(item) : -1;
        public void Insert(int index, object? value) => list.Insert(index, (T)value!);

        public void Remove(object? value)
        {
            if (value is T item) list.Remove(item);
        }

        public void RemoveAt(int index) => list.RemoveAt(index);

        public void CopyTo(Array array, int index)
        {
            foreach (var item in list)
                array.SetValue(item, index++);
        }

        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }
}
