using System;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Defines event arguments for DataGridCellNeedValue
    /// </summary>
    public class DataGridCellNeedValueEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="rowIndex">Row index</param>
        /// <param name="column">DataGridColumn</param>
        /// <param name="boundObject">Bound Object</param>
        public DataGridCellNeedValueEventArgs(int rowIndex, DataGridColumn column, object boundObject, bool isColumnHovered)
        {
            // Value starts as null. The handler sets the raw value to display for this cell.
            RowIndex = rowIndex;
            Column = column;
            BoundObject = boundObject;
            // Lets the handler return a different value while the pointer is over this column.
            IsColumnHovered = isColumnHovered;
        }

        /// <summary>
        /// Sets / Gets RowIndex
        /// </summary>
        public int RowIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets / Gets DataGridColumn
        /// </summary>
        public DataGridColumn Column
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets / Gets bound object that is at rowindex
        /// </summary>
        public object BoundObject { get; private set; }

        /// <summary>
        /// Sets / Get value that is to be displayed as DataSource raw value
        /// </summary>
        public object Value
        {
            // Null stays null when no handler sets a value.
            get;
            set;
        }

        /// <summary>
        /// Get whether cursor is hovering column.
        /// </summary>
        public bool IsColumnHovered { get; set; }
    }
}
