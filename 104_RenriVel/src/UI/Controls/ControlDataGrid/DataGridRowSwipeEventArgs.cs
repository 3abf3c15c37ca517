using System;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Raised when a row starts being swiped: the handler sets what the uncovered strip shows (colours,
    /// image) and tags it with the action a completed swipe performs.
    /// </summary>
    public class DataGridRowSwipeEventArgs : EventArgs
    {
        public DataGridRowSwipeEventArgs(int rowIndex, object boundObject, ControlDataGrid.RowSwipeDirection swipeDirection)
        {
            RowIndex = rowIndex;
            BoundObject = boundObject;
            SwipeDirection = swipeDirection;
        }

        public int RowIndex { get; }

        public object BoundObject { get; }

        public ControlDataGrid.RowSwipeDirection SwipeDirection { get; }

        public Color BackColor { get; set; }

        public Color BackColorHover { get; set; }

        public Image Image { get; set; }

        /// <summary>
        /// The action the swipe stands for; handed back in <see cref="DataGridRowSwipeActionEventArgs"/>.
        /// </summary>
        public object ActionTag { get; set; }
    }
}
