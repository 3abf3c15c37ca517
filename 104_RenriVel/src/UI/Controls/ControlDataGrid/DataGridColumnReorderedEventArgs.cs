using System;


namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Argumenty události změny pozice sloupce<br />
    /// EN: Column reordered event arguments
    /// </summary>
    public class DataGridColumnReorderedEventArgs : EventArgs
    {
        /// <summary>
        /// Only the old position is stored. NewDisplayIndex is read live from the column, so it
        /// reflects any later move, not necessarily the value at the time the event was raised.
        /// </summary>
        private DataGridColumn column;
        private int oldDisplayIndex;

        /// <summary>
        /// JA: Vrací sloupec, jehož pozice se změnila<br />
        /// EN: Returns the column, that changed its place
        /// </summary>
        public DataGridColumn Column
        {
            get { return column; }
        }

        /// <summary>
        /// JA: Vrací starou pozici sloupce<br />
        /// EN: Returns the old column display index
        /// </summary>
        public int OldDisplayIndex
        {
            get { return oldDisplayIndex; }
        }

        /// <summary>
        /// JA: Vrací novou pozici<br />
        /// EN: Returns the new display index
        /// </summary>
        public int NewDisplayIndex
        {
            // This reads the column directly, so a null column throws here.
            get { return column.DisplayIndex; }
        }

        /// <summary>
        /// JA: Zkonstruuje argumenty události<br />
        /// EN: Constructs the event
        /// </summary>
        /// <param name="column">JA: Hlavička sloupce<br />EN: Column header</param>
        /// <param name="oldDisplayIndex">JA: Stará pozice sloupce<br />EN: Old display index</param>
        public DataGridColumnReorderedEventArgs(DataGridColumn column, int oldDisplayIndex)
        {
            this.column = column;
            this.oldDisplayIndex = oldDisplayIndex;
        }

    }
}
