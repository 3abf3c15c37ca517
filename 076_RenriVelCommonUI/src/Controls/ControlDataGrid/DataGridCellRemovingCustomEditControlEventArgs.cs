using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Defines event arguments for DataGridCellRemovingCustomEditControl event.
    /// </summary>
    public class DataGridCellRemovingCustomEditControlEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="column">DataGridColumn</param>
        /// <param name="editControl">Custom edit control that is being removed.</param>
        public DataGridCellRemovingCustomEditControlEventArgs(DataGridColumn column, Control editControl)
        {
            // Both values are stored as given.
            Column = column;
            EditControl = editControl;
        }

        /// <summary>
        /// Sets / Gets column
        /// </summary>
        public DataGridColumn Column
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets / Gets edit control
        /// 
        /// Set if custom edit control should be saved to columns property
        /// 
        /// Get if control should be disposed.
        /// </summary>
        public Control EditControl
        {
            // Handlers may set this to null after keeping the control, for example by saving it to
            // the column's property. A non-null control left here is one that should be disposed.
            get;
            set;
        }
    }
}
