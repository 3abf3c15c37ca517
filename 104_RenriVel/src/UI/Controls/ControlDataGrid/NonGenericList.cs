/*
 * Adapts a generic IList<TItem> to the non-generic IList interface by forwarding each call to the
 * wrapped list and casting object arguments to TItem. No items are copied, so changes made through
 * either view show in the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    internal class NonGenericList<TItem> : IList
    {
        private IList<TItem> list;
        /// <summary>
        /// Made once per wrapper, so locking SyncRoot does not lock the wrapped list or any other
        /// wrapper of it.
        /// </summary>
        private readonly object syncRoot = new object();

        public NonGenericList(IList<TItem> list)
        {
            this.list = list;
        }

        #region IList Members

        public int Add(object value)
        {
            // The cast throws InvalidCastException when value is not a TItem, and a null value
            // fails it when TItem is a non-nullable value type.
            list.Add((TItem)value);
            // Always returns -1, not the index of the added item.
            return -1;
        }

        public void Clear()
        {
            list.Clear();
        }

        public bool Contains(object value)
        {
            return list.Contains((TItem)value);
        }

        public int IndexOf(object value)
        {
            return list.IndexOf((TItem)value);
        }

        public void Insert(int index, object value)
        {
            list.Insert(index, (TItem)value);
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return list.IsReadOnly; }
        }

        public void Remove(object value)
        {
            list.Remove((TItem)value);
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
        }

        public object this[int index]
        {
            get
            {
                return list[index];
            }
            set
            {
                list[index] = (TItem)value;
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Writes the items in order from index onward with SetValue, without checking the array's
        /// length first. An array that is too short makes SetValue throw partway through, after the
        /// earlier items are already written.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            foreach (TItem item in list) {
                array.SetValue(item, index++);
            }
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion
    }
}
