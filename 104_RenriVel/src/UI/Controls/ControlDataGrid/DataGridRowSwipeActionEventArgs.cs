using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Raised when a row swipe is completed, with the action tag the swipe start handler chose.
    /// </summary>
    public class DataGridRowSwipeActionEventArgs : EventArgs
    {
        public DataGridRowSwipeActionEventArgs(int rowIndex, object boundObject, ControlDataGrid.RowSwipeDirection swipeDirection, object actionTag)
        {
            RowIndex = rowIndex;
            BoundObject = boundObject;
            SwipeDirection = swipeDirection;
            ActionTag = actionTag;
        }

        public int RowIndex { get; }

        public object BoundObject { get; }

        public ControlDataGrid.RowSwipeDirection SwipeDirection { get; }

        public object ActionTag { get; }
    }
}
