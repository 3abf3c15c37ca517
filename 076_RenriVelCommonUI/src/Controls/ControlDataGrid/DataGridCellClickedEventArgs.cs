using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Everything is captured when the click happens. RowIndex and BoundObject stay tied to the
    /// clicked row even if the grid scrolls afterwards.
    /// </summary>
    public class DataGridCellClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="column">DataGridColumn that was clicked by mouse</param>
        /// <param name="rowIndex">Row Index - to be used, once column is clicked only i-is value can differ in a window since scrolling can happen</param>
        /// <param name="bounds">DataGridColumn cell bounds</param>
        /// <param name="rowBounds">Rectangle of row in which it is located</param>
        /// <param name="mouseButtons">MouseButtons</param>
        /// <param name="boundObject">Bound object</param>
        /// <param name="location">Point of mouse on ControlDataGrid control</param>
        public DataGridCellClickedEventArgs(DataGridColumn column, int rowIndex, Rectangle bounds, Rectangle rowBounds, MouseButtons mouseButtons, object boundObject, Point location)
        {
            // All values are stored as given, with no checks.
            Column = column;
            // Refers to the row at the time of the click and may no longer match the same visible
            // position after scrolling.
            RowIndex = rowIndex;
            Bounds = bounds;
            // RowBounds covers the whole row. Bounds covers only the clicked cell.
            RowBounds = rowBounds;
            MouseButtons = mouseButtons;
            // Taken when the click happens, so it stays correct even if the row at this index
            // changes later.
            BoundObject = boundObject;
            // In the grid control's client coordinates, not screen coordinates.
            Location = location;
        }

        /// <summary>
        /// Sets / gets clicked column
        /// </summary>
        public DataGridColumn Column { get; private set; }

        /// <summary>
        /// Sets / gets row index
        /// </summary>
        public int RowIndex { get; private set; }

        /// <summary>
        /// Sets / gets cell bounds
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// Gets Row bounds
        /// </summary>
        public Rectangle RowBounds { get; private set; }

        /// <summary>
        /// Initial mouse button that triggered this event
        /// </summary>
        public MouseButtons MouseButtons { get; private set; }

        /// <summary>
        /// Gets bound object that was at row index during clicking
        /// </summary>
        public object BoundObject { get; private set; }

        /// <summary>
        /// Location of cell clicked
        /// </summary>
        public Point Location { get; private set; }
    }
}
