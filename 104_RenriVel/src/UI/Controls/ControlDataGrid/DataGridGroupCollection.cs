/*
 * Keeps the ordered list of row groups for one ControlDataGrid and keeps each group's
 * DisplayIndexInternal equal to its position in that list. Add, Insert and AddRange attach each
 * group to the grid by setting its ownerDataGrid. Insert, RemoveAt and Remove shift the stored
 * indexes of the groups after the changed position, and Sort renumbers every group after
 * reordering. Insert and RemoveAt repaint the grid with Invalidate, while Remove uses
 * InvalidateWithCheck.
 */
namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Description for DataGridGroupCollection.
    /// </summary>
    public class DataGridGroupCollection : IList<DataGridGroup>
    {
        /// <summary>
        /// The grid given to the constructor; it is assigned to each added group and repainted
        /// after inserts and removals.
        /// </summary>
        private ControlDataGrid owner;
        /// <summary>
        /// Backing list, where a group's position is the value its DisplayIndexInternal must hold.
        /// </summary>
        private List<DataGridGroup> groups;

        //
        // constructors
        //
        public DataGridGroupCollection(ControlDataGrid controlDataGrid)
        {
            this.owner = controlDataGrid;
            this.groups = new List<DataGridGroup>();
        }

        //
        // methods
        //
        public DataGridGroup FindGroupByMemberShip(object obj)
        {
            // A null argument matches no group and returns null before any comparison.
            if (obj == null)
            {
                return null;
            }

            // Linear scan in list order that returns the first group whose
            // MembershipValue.Equals(obj) is true, so with duplicate membership values the later
            // groups are not returned.
            foreach (DataGridGroup group in this.groups)
            {
                if (group.MembershipValue.Equals(obj))
                {
                    return group;
                }
            }

            return null;
        }

        #region IList<DataGridGroup> Members

        public int IndexOf(DataGridGroup item)
        {
            return this.groups.IndexOf(item);
        }

        public void Insert(int index, DataGridGroup item)
        {
            // Shift the indexes before inserting, since the groups at index and beyond move one
            // place right. Example: with indexes 0, 1, 2 and an insert at 1, the old 1 and 2
            // become 2 and 3, and 1 is left for the new group.
            for (int a = index; a < this.groups.Count; a++)
            {
                this.groups[a].DisplayIndexInternal++;
            }

            this.groups.Insert(index, item);
            // Attaching the group lets its Label and IsExpanded setters repaint this grid.
            item.ownerDataGrid = this.owner;
            item.DisplayIndexInternal = index;

            this.owner.Invalidate();
        }

        public void RemoveAt(int index)
        {
            this.groups.RemoveAt(index);

            // After the removal, the groups that followed have slid down one place, so their
            // stored indexes drop by one to match.
            for (int a = index; a < this.groups.Count; a++)
            {
                this.groups[a].DisplayIndexInternal--;
            }

            this.owner.Invalidate();
        }

        public DataGridGroup this[int index]
        {
            get
            {
                // Out-of-range indexes raise ArgumentOutOfRangeException with a message formatted
                // from the grid's resources.
                if (this.groups == null || index < 0 || index >= this.groups.Count)
                {
                    throw new ArgumentOutOfRangeException("index",
                        System.String.Format(
                        RenriVel.Resources.UI.Controls_base.InvalidArgumentIndex0IsNotValid, index));
                }

                return this.groups[index];
            }
            set
            {
                // Groups can't be replaced by index, because this setter throws.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Default ordering is String.Compare on Label, which is culture-sensitive and sorts a null
        /// label before any string.
        /// </summary>
        private static int CompareGroups(DataGridGroup col1, DataGridGroup col2)
        {
            return System.String.Compare(col1.Label, col2.Label);
        }
        #endregion

        internal void Sort()
        {
            // Sorts with the grid's CustomCompareGroupsCallback when one is set, and by label
            // otherwise.
            if (this.owner.CustomCompareGroupsCallback == null)
            {
                this.groups.Sort(new Comparison<DataGridGroup>(CompareGroups));
            }
            else
            {
                this.groups.Sort(this.owner.CustomCompareGroupsCallback);
            }

            // Sorting moves groups without touching their stored indexes, so each group is
            // renumbered to its new position.
            for (int a = 0; a < this.groups.Count; a++)
            {
                this.groups[a].DisplayIndexInternal = a;
            }
        }

        #region ICollection<DataGridGroup> Members

        public void Add(DataGridGroup item)
        {
            this.groups.Add(item);
            item.ownerDataGrid = this.owner;
            // The appended group is last, so its index is Count - 1. For example, adding to 3
            // groups gives index 3.
            item.DisplayIndexInternal = this.groups.Count - 1;
        }

        public void AddRange(IList<DataGridGroup> list)
        {
            // Indexes continue from the current count and are assigned before the items are
            // appended. With 3 groups, a 2-item list gets 3 and 4.
            int a = this.groups.Count;

            foreach (DataGridGroup group in list)
            {
                group.ownerDataGrid = this.owner;
                group.DisplayIndexInternal = a;

                a++;
            }

            this.groups.AddRange(list);
        }

        public void Clear()
        {
            this.groups.Clear();
        }

        public bool Contains(DataGridGroup item)
        {
            return this.groups.Contains(item);
        }

        public void CopyTo(DataGridGroup[] array, int arrayIndex)
        {
            this.groups.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return this.groups.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            { 
                return false; 
            }
        }

        public bool Remove(DataGridGroup item)
        {
            // The position is read before removal, because afterwards the item is no longer in the
            // list. A result of -1 means it was absent and no index is shifted.
            int itemIndex = this.groups.IndexOf(item);
            bool Return = this.groups.Remove(item);

            if (itemIndex >= 0)
            {
                for (int a = itemIndex; a < this.groups.Count; a++)
                {
                    this.groups[a].DisplayIndexInternal--;
                }
            }

            // A repaint is requested whether or not the item was found.
            this.owner.InvalidateWithCheck();

            return Return;
        }
        #endregion

        #region IEnumerable<DataGridGroup> Members

        public IEnumerator<DataGridGroup> GetEnumerator()
        {
            return this.groups.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.groups.GetEnumerator();
        }

        #endregion
    }
}
