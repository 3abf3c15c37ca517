using System;
using System.Windows.Forms;


namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Argumenty události změny sortování<br />
    /// EN: Sort changed event args
    /// </summary>
    public class DataGridSortChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Either the old or the new column may be a different column than the other, so handlers
        /// compare both pairs to tell a direction flip from a column change.
        /// </summary>
        private DataGridColumn oldSortColumn;
        private SortOrder oldSortOrder;
        private DataGridColumn newSortColumn;
        private SortOrder newSortOrder;

        /// <summary>
        /// JA: Vrací starý sloupec podle kterého se dělalo zatřídění<br />
        /// EN: Returns the sorting column that was used previously
        /// </summary>
        public DataGridColumn OldSortColumn
        {
            get { return oldSortColumn; }
        }

        /// <summary>
        /// JA: Vrací starý způsob zatřídění<br />
        /// EN: Returns the previous sorting mode
        /// </summary>
        public SortOrder OldSortOrder
        {
            get { return oldSortOrder; }
        }

        /// <summary>
        /// JA: Vrací nový sloupec, podle kterého se má zatřídit<br />
        /// EN: Returns the sorting column that is used now
        /// </summary>
        public DataGridColumn NewSortColumn
        {
            get { return newSortColumn; }
        }

        /// <summary>
        /// JA: Vrací nový způsob zatřídění<br />
        /// EN: Returns the current sorting mode
        /// </summary>
        public SortOrder NewSortOrder
        {
            get { return newSortOrder; }
        }

        /// <summary>
        /// JA: Konstruktor<br />
        /// EN: Constructor
        /// </summary>
        /// <param name="oldSortColumn">JA: Starý sortindg sloupec<br />EN: Old sorting column</param>
        /// <param name="oldSortOrder">JA: Starý způsob zatřídění<br />EN: Old sorting mode</param>
        /// <param name="newSortColumn">JA: Nový sortindg sloupec<br />EN: New sorting column</param>
        /// <param name="newSortOrder">JA: Nový způsob zatřídění<br />EN: New sorting mode</param>
        public DataGridSortChangedEventArgs(DataGridColumn oldSortColumn, SortOrder oldSortOrder,
            DataGridColumn newSortColumn, SortOrder newSortOrder)
        {
            this.oldSortColumn = oldSortColumn;
            this.oldSortOrder = oldSortOrder;
            this.newSortColumn = newSortColumn;
            this.newSortOrder = newSortOrder;
        }
    }
}
