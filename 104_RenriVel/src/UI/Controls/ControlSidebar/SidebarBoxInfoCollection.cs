/*
 * An ordered list of sidebar box infos that raises Added and Removed with the affected box and its
 * index. With no order set, Add appends. After SetOrder, Add inserts each box before the first
 * entry that sorts after it, so equal-ranked boxes keep their insertion order. SetOrder also sorts
 * the existing entries, while passing null only stops ordered insertion and leaves the current
 * order as it is.
 */
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class SidebarBoxInfoCollection : CollectionBase, IEnumerable<SidebarBoxInfo>
    {
        private SidebarBoxInfoComparer comparer;
        public event EventHandler<CollectionChangedEventArgs<SidebarBoxInfo>> Added;
        public event EventHandler<CollectionChangedEventArgs<SidebarBoxInfo>> Removed;
        public void Add(SidebarBoxInfo boxInfo)
        {
            if (this.comparer == null)
            {
                this.InnerList.Add(boxInfo);
                if (this.Added != null)
                    this.Added.Invoke(this, new CollectionChangedEventArgs<SidebarBoxInfo>(boxInfo, this.InnerList.Count - 1));
            }
            else
            {
                // Scans for the first entry that sorts strictly after the new box; e.g. with order
                // [A, B] and list [A, B], a new A stops at index 1, after the existing A.
                int i = 0;
                for (; i < this.InnerList.Count; i++)
                {
                    if (this.comparer.Compare(boxInfo, this.InnerList[i]) < 0) break;
                }

                this.InnerList.Insert(i, boxInfo);
                if (this.Added != null)
                    this.Added.Invoke(this, new CollectionChangedEventArgs<SidebarBoxInfo>(boxInfo, i));
            }
        }

        public void Remove(SidebarBoxInfo box)
        {
            // The index is read before removal so the event reports where the box was; a box not
            // in the list is reported at -1, and Removed is still raised.
            int index = this.InnerList.IndexOf(box);
            this.InnerList.Remove(box);
            if (this.Removed != null)
                this.Removed.Invoke(this, new CollectionChangedEventArgs<SidebarBoxInfo>(box, index));
        }

        public SidebarBoxInfo this[int i]
        {
            get
            {
                return (SidebarBoxInfo)this.InnerList[i];
            }
            set
            {
                // The setter replaces an entry directly, raising no event and ignoring the
                // comparer's order.
                this.InnerList[i] = value;
            }
        }

        public int IndexOf(SidebarBoxInfo box)
        {
            return this.InnerList.IndexOf(box);
        }

        IEnumerator<SidebarBoxInfo> IEnumerable<SidebarBoxInfo>.GetEnumerator()
        {
            foreach (SidebarBoxInfo item in this.InnerList)
                yield return item;
        }

        public void SetOrder(string[] orderedBoxesTypes)
        {
            if (orderedBoxesTypes != null)
            {
                this.comparer = new SidebarBoxInfoComparer(orderedBoxesTypes);
                this.InnerList.Sort(this.comparer);
            }
            else this.comparer = null;
        }
    }
}
