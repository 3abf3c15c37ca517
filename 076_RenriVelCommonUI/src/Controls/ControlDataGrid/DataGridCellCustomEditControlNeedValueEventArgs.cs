using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Defines event arguments for DataGridCellCustomEditControlNeedValue
    /// </summary>
    public class DataGridCellCustomEditControlNeedValueEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="column">DataGridColumn of edited item</param>
        public DataGridCellCustomEditControlNeedValueEventArgs(DataGridColumn column, object boundObject, Control editControl, EditModeEnterSource source, char character)
        {
            // All values are fixed when the event is raised. The handler loads the bound object's
            // value into EditControl.
            Column = column;
            BoundObject = boundObject;
            EditControl = editControl;
            // Character matters mainly when Source shows that editing began from a key press.
            Source = source;
            // The key that started editing, which the handler may put into the editor first.
            Character = character;
        }

        /// <summary>
        /// Sets / Gets Column
        /// </summary>
        public DataGridColumn Column
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets / Gets bound object for edit mode
        /// </summary>
        public object BoundObject { get; private set; }

        /// <summary>
        /// Sets / gets edit control
        /// </summary>
        public Control EditControl { get; private set; }

        /// <summary>
        /// Sets / Gets EditModeEnterSource 
        /// </summary>
        public EditModeEnterSource Source { get; private set; }

        /// <summary>
        /// Gets character
        /// </summary>
        public char Character { get; private set; }
    }
}
