using System;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Contains the arguments of the <see cref="ControlDataGrid.RowNeedBackgroundBrush"/> and
    /// <see cref="ControlDataGrid.CellNeedBackgroundBrush"/> events: the handler sets
    /// <see cref="Brush"/> to paint the background with.
    /// </summary>
    public class DataGridCellNeedBrushEventArgs : EventArgs
    {
        public DataGridCellNeedBrushEventArgs(int rowIndex, DataGridColumn column, Rectangle bounds, object boundObject, Brush brush)
        {
            RowIndex = rowIndex;
            Column = column;
            Bounds = bounds;
            BoundObject = boundObject;
            Brush = brush;
        }

        public int RowIndex { get; }

        public DataGridColumn Column { get; }

        public Rectangle Bounds { get; }

        public object BoundObject { get; }

        /// <summary>
        /// The brush for the background; starts as the default brush.
        /// </summary>
        public Brush Brush { get; set; }
    }
}
