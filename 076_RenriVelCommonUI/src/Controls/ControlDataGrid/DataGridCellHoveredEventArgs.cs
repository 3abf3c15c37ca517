using System;
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Defines event arguments for DataGridCellHovered event.
    /// </summary>
    public class DataGridCellHoveredEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="rowIndex">Row index</param>
        /// <param name="column">DataGridColumn</param>
        /// <param name="mouseLocation">Mouse location</param>
        /// <param name="boundObject">Bound object for row index</param>
        /// <param name="rowBounds">Bounds of row for RowIndex</param>
        /// <param name="cellBounds">Bounds of cell at column, rowIndex</param>
        public DataGridCellHoveredEventArgs(int rowIndex, DataGridColumn column, System.Drawing.Point mouseLocation, object boundObject, Rectangle rowBounds, Rectangle cellBounds)
        {
            // Value is not set here. Handlers may fill it for the hovered cell.
            this.RowIndex = rowIndex;
            this.Column = column;
            BoundObject = boundObject;
            // The mouse position is fixed at creation; the getter has no setter.
            Location = mouseLocation;
            RowBounds = rowBounds;
            // CellBounds lies inside RowBounds and covers only the hovered column.
            CellBounds = cellBounds;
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
        /// Sets / Gets column
        /// </summary>
        public DataGridColumn Column
        {
            get;private set;
        }

        /// <summary>
        /// Gets bound object
        /// </summary>
        public object BoundObject { get; private set; }

        /// <summary>
        /// Sets / Gets value
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets location of mouse
        /// </summary>
        public Point Location { get; }

        /// <summary>
        /// Bounds of row
        /// </summary>
        public Rectangle RowBounds { get; private set; }

        /// <summary>
        /// Bounds of cell
        /// </summary>
        public Rectangle CellBounds { get; private set; }
    }
}
