using System;
using System.Collections.Generic;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Asks for the keys rows are grouped by and, optionally, how two group keys compare.
    /// </summary>
    public class DataGridNeedGroupKeysEventArgs : EventArgs
    {
        public DataGridNeedGroupKeysEventArgs(bool hasPinnedGroup)
        {
            HasPinnedGroup = hasPinnedGroup;
        }

        /// <summary>
        /// True when the first group is a pinned group that is not made from the sort keys.
        /// </summary>
        public bool HasPinnedGroup { get; }

        public IList<object> GroupKeys { get; set; }

        public Comparison<object> Comparison { get; set; }
    }
}
