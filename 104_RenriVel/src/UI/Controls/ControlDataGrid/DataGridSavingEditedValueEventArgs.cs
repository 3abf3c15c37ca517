using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Raised when an edited cell value is about to be written to the bound object. A handler that
    /// stores the value itself sets <see cref="Handled"/>; <see cref="Cancel"/> drops the edit.
    /// </summary>
    public class DataGridSavingEditedValueEventArgs : EventArgs
    {
        public DataGridSavingEditedValueEventArgs(int rowIndex, DataGridColumn column, object boundObject, object value)
        {
            RowIndex = rowIndex;
            Column = column;
            BoundObject = boundObject;
            Value = value;
        }

        public int RowIndex { get; }

        public DataGridColumn Column { get; }

        public object BoundObject { get; }

        public object Value { get; set; }

        public bool Handled { get; set; }

        public bool Cancel { get; set; }
    }
}
