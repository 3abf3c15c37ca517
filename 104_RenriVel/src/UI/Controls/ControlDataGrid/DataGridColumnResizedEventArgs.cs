using System;


namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Argumenty události změny velikosti sloupce<br />
    /// EN: Column resized event arguments
    /// </summary>
    public class DataGridColumnResizedEventArgs : EventArgs
    {
        /// <summary>
        /// The column is passed by reference; its new width is read from the column itself.
        /// </summary>
        private DataGridColumn column;

        /// <summary>
        /// JA: Vrací sloupec, jehož velikost se změnila<br />
        /// EN: Returns the column, that resized
        /// </summary>
        public DataGridColumn Column
        {
            get { return column; }
        }

        /// <summary>
        /// JA: Zkonstruuje argumenty události<br />
        /// EN: Constructs the event
        /// </summary>
        /// <param name="column">JA: Hlavička sloupce<br />EN: Column header</param>
        public DataGridColumnResizedEventArgs(DataGridColumn column)
        {
            this.column = column;
        }
    }
}
