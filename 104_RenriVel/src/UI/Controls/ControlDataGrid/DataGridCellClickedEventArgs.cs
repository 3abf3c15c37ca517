/*
 * Carries the details of one cell click to handlers: the column, the row index, the cell bounds,
 * the mouse buttons, a bound object and a point. The constructor stores these six values once, and
 * each property only returns them, so the data cannot change afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridCellClickedEventArgs : EventArgs
    {
        private DataGridColumn column;
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        private int rowIndex;
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// Rectangle is a struct, so Bounds returns a copy; changing it in a handler does not
        /// change the stored value.
        /// </summary>
        private Rectangle bounds;
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
        }

        private MouseButtons mouseButtons;
        public MouseButtons MouseButtons
        {
            get
            {
                return mouseButtons;
            }
        }

        /// <summary>
        /// Typed as object, so handlers must cast it to the type they expect.
        /// </summary>
        private object boundObject;
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// Point is also a struct, so it is copied on each read, like Bounds.
        /// </summary>
        private Point location;
        public Point Location
        {
            get
            {
                return location;
            }
        }

        /// <summary>
        /// No argument is checked: a null column or bound object and any row index, including a
        /// negative one, are stored as given.
        /// </summary>
        public DataGridCellClickedEventArgs(DataGridColumn column, int rowIndex, Rectangle bounds, MouseButtons mouseButtons, object boundObject, Point location)
        {
            this.column = column;
            this.rowIndex = rowIndex;
            this.bounds = bounds;
            this.mouseButtons = mouseButtons;
            this.boundObject = boundObject;
            this.location = location;
        }
    }
}
