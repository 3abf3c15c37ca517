using System;
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Defines event arguments for DataGridCellNeedFont event.
    /// </summary>
    public class DataGridCellNeedFontEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="rowIndex">Row index</param>
        /// <param name="column">DataGridColumn</param>
        /// <param name="boundObject">Bound Object</param>
        /// <param name="defaultFont">Font that is used to get e.g.: Font.Height</param>
        public DataGridCellNeedFontEventArgs(int rowIndex, DataGridColumn column, object boundObject, Font defaultFont)
        {
            // Font starts as the grid's default font. If a handler does not replace it, that font
            // is used.
            RowIndex = rowIndex;
            Column = column;
            BoundObject = boundObject;
            // The default font also supplies metrics such as Font.Height. A replacement font
            // should keep rows a sensible height.
            Font = defaultFont;
        }

        /// <summary>
        /// Sets / gets row index
        /// </summary>
        public int RowIndex { get; private set; }

        /// <summary>
        /// Sets / gets DataGridColumn
        /// </summary>
        public DataGridColumn Column { get; private set; }

        /// <summary>
        /// Sets / gets bound object
        /// </summary>
        public object BoundObject { get; private set; }

        /// <summary>
        /// Gets / sets font
        /// </summary>
        public Font Font { get; set; }
    }
}
