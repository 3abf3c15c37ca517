using System;
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Defines event arguments for DataGridCellNeedColor event.
    /// </summary>
    public class DataGridCellNeedColorEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="rowIndex">Index of the row</param>
        /// <param name="column">DataGridColumn</param>
        /// <param name="boundObject">Bound Object</param>
        public DataGridCellNeedColorEventArgs(int rowIndex, DataGridColumn column, object boundObject, Color color, Color backgroundColor)
        {
            // Color starts as the grid's default. A handler may replace it, and the grid uses
            // whatever remains.
            RowIndex = rowIndex;
            Column = column;
            BoundObject = boundObject;
            Color = color;
            // The row background is given so a contrasting color can be picked. Being init-only,
            // handlers cannot change it.
            BackgroundColor = backgroundColor;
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
            // Fixed per event; only Color can be changed by handlers.
            get;
            private set;
        }

        /// <summary>
        /// Sets / Gets bound object
        /// </summary>
        public object BoundObject { get; private set; }

        /// <summary>
        /// Gets / sets color
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Backgound color for row
        /// </summary>
        public Color BackgroundColor { get; init; }
    }
}
