/*
 * Event arguments for a tool tip request about one cell: its bounds, client bounds, column, row
 * index, bound object and font. All of these are fixed at construction except Text and Action,
 * which a handler may replace to change the tool tip's text and the action taken for it.
 */
using System;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridNeedToolTipEventArgs : EventArgs
    {
        private Rectangle bounds;
        public Rectangle Bounds { get { return bounds; } }

        private Rectangle clientBounds;
        public Rectangle ClientBounds { get { return clientBounds; } }

        private CustomToolTipAction action;
        public CustomToolTipAction Action { get { return action; } set { action = value; } }

        private DataGridColumn column;
        public DataGridColumn Column { get { return column; } }

        private int row;
        public int Row { get { return row; } }

        private object boundObject;
        public object BoundObject { get { return boundObject; } }

        /// <summary>
        /// Starts as the text given to the constructor, so a handler that leaves it alone keeps
        /// that text.
        /// </summary>
        private string text;
        public string Text { get { return text; } set { text = value; } }

        /// <summary>
        /// The Font property is private, so handlers cannot read the font; only code inside this
        /// class can.
        /// </summary>
        private Font font;
        private Font Font { get { return font; } }

        public DataGridNeedToolTipEventArgs(
            Rectangle bounds,
            Rectangle clientBounds,
            Font font,
            DataGridColumn column,
            int row,
            object boundObject,
            string text,
            CustomToolTipAction action)
        {
            this.bounds = bounds;
            this.font = font;
            this.clientBounds = clientBounds;
            this.column = column;
            this.row = row;
            this.boundObject = boundObject;
            this.text = text;
            this.action = action;
        }
    }
}
