/*
 * Lets a handler supply the value of one cell. The creator fixes the row index, the column and the
 * bound object at construction, and the handler writes its answer into the settable Value, which
 * the creator reads back after raising the event.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridCellNeedValueEventArgs : EventArgs
    {
        private int rowIndex;
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        private DataGridColumn column;
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        private object boundObject;
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// The constructor never sets this, so Value stays null unless a handler assigns it.
        /// </summary>
        private object value;
        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Unlike the other inputs, this flag has a setter, so a handler may overwrite what the
        /// creator passed in.
        /// </summary>
        private bool isColumnHovered;
        public bool IsColumnHovered
        {
            get
            {
                return isColumnHovered;
            }
            set
            {
                isColumnHovered = value;
            }
        }

        /// <summary>
        /// Arguments are stored without checks, so a null column or bound object is passed through
        /// unchanged.
        /// </summary>
        public DataGridCellNeedValueEventArgs(int rowIndex, DataGridColumn column, object boundObject, bool isColumnHovered)
        {
            this.rowIndex = rowIndex;
            this.column = column;
            this.boundObject = boundObject;
            this.isColumnHovered = isColumnHovered;
        }
    }
}
