using System;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Defines event arguments for DataGridNeedEditMode.
    /// </summary>
    public class DataGridCellNeedEditModeEventArgs : EventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="column">Datagrid column</param>
        /// <param name="editSource">Edit mode enter source</param>
        public DataGridCellNeedEditModeEventArgs(DataGridColumn column, object boundObject, EditModeEnterSource editSource)
        {
            // column must not be null, because its EditMode is read right away.
            Column = column;
            BoundObject = boundObject;
            // UserDefined is never passed on as is. It starts as ReadOnly, so a handler has to
            // switch editing on explicitly.
            EditMode = column.EditMode == EditModeType.UserDefined ? EditModeType.ReadOnly : column.EditMode;
            // Handlers may change EditSource as well as EditMode.
            EditSource = editSource;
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
        /// Sets / Gets bound object that is at rowindex
        /// </summary>
        public object BoundObject { get; private set; }

        /// <summary>
        /// Sets / Gets EditModeType
        /// </summary>
        public EditModeType EditMode { get; set; }

        /// <summary>
        /// Sets / Gets EditModeEnterSource
        /// </summary>
        public EditModeEnterSource EditSource { get; set; }
    }
}
