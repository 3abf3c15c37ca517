using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Defines event arguments for DataGridCellCreatingCustomEditControl event.
    /// </summary>
    public class DataGridCellCreatingCustomEditControlEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="column">DataGridColumn</param>
        /// <param name="rowIndex">Indext of the row</param>
        public DataGridCellCreatingCustomEditControlEventArgs(DataGridColumn column, int rowIndex, object boundObject)
        {
            // The column, row and bound object are fixed. Handlers may only set EditControl or
            // Cancel.
            Column = column;
            RowIndex = rowIndex;
            // The object at RowIndex when the event was raised.
            BoundObject = boundObject;
        }

        /// <summary>
        /// Sets / Gets column
        /// </summary>
        public DataGridColumn Column
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets / Gets row index
        /// </summary>
        public int RowIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets / Gets bound object that is at row position
        /// </summary>
        public object BoundObject { get; private set; }

        /// <summary>
        /// Sets / Gets edit control
        /// </summary>
        public Control EditControl
        {
            // A handler fills this in with the editor to show. If left null, no custom editor is
            // supplied.
            get;
            set;
        }

        /// <summary>
        /// Sets / unsets whether edit mode handling should be cancelled
        /// </summary>
        public bool Cancel { get; set; }
    }
}
