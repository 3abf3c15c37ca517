using System;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Event arguments for DataGridCellColumnCancel
    /// </summary>
    public class DataGridCellColumnCancelEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="column">Column on which action is performed</param>
        public DataGridCellColumnCancelEventArgs(DataGridColumn column) 
        {
            // Stored as given, null included.
            Column = column;
        }

        /// <summary>
        /// Sets / Gets column.
        /// </summary>
        public DataGridColumn Column
        {
            // Only the Cancel flag can be changed by handlers.
            get; private set;
        }

        /// <summary>
        /// Sets/ Unsets whether control gets Cancel
        /// </summary>
        public bool Cancel { get; set; }
    }
}
