/*
 * Event arguments with no constructor, so SortKeys and Comparer both start null. Both are
 * settable, which lets a handler supply a list of sort keys and a comparer for them.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridNeedSortKeysEventArgs : EventArgs
    {
        private IList<SortKey> sortKeys;
        public IList<SortKey> SortKeys { get { return sortKeys; } set { sortKeys = value; } }

        private IComparer<SortKey> comparer;
        public IComparer<SortKey> Comparer { get { return comparer; } set { comparer = value; } }
    }
}
