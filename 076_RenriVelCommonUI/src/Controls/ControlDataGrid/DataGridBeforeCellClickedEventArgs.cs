using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Extension of DataGridCellClickedEventArgs
    /// Includes option to cancel the further default actions
    /// Used by DataGrid Bar to cancel further selection if desired
    /// </summary>
    public class DataGridBeforeCellClickedEventArgs : DataGridCellClickedEventArgs
    {
        /// <summary>
        /// Constructor creates the model
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rowIndex"></param>
        /// <param name="bounds"></param>
        /// <param name="rowBounds"></param>
        /// <param name="mouseButtons"></param>
        /// <param name="boundObject"></param>
        /// <param name="location"></param>
        public DataGridBeforeCellClickedEventArgs(DataGridColumn column, int rowIndex, Rectangle bounds, Rectangle rowBounds, MouseButtons mouseButtons, object boundObject, Point location) : base(column, rowIndex, bounds, rowBounds, mouseButtons, boundObject, location)
        {
        }

        /// <summary>
        /// Gets and sets whether the further selection should be cancelled or not
        /// </summary>
        public bool CancelSelection { get;set; } = false;
    }
}
