using System;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Storage;
using System.Drawing.Design;

using RenriVel.Common.UI.Controls.ControlDataGrid;
namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public partial class ControlDataGrid : UserControl
    {
        #region Enums

        /// <summary>
        /// Public enums are nested in ControlDataGrid, so callers refer to them as
        /// ControlDataGrid.EditableModeType and so on.
        /// </summary>
        public enum EditableModeType
        {
            All,
            Nothing,
            BoolValuesOnly,
            EnabledButBlocked
        }

        /// <summary>
        /// Decides when a cell shows a tooltip; UseCallback leaves the choice to a handler instead
        /// of a fixed rule.
        /// </summary>
        public enum ToolTipMode
        {
            Always,
            ForLongTextsOnly,
            UseCallback,
            Never
        }

        /// <summary>
        /// State of the "load more" row at the end of the list.
        /// </summary>
        public enum LoadMoreType
        {
            /// <summary>Not visible, not clickable.</summary>
            None,
            /// <summary>Visible and clickable.</summary>
            Show,
            /// <summary>Visible and not clickable while the next items load.</summary>
            Loading
        }

        /// <summary>
        /// Enumerates possible LoadMore row actions
        /// </summary>
        public enum LoadMoreAction
        {
            /// <summary>Loads the next items.</summary>
            LoadMore = 1,
            /// <summary>Loads all items.</summary>
            LoadAll,
            /// <summary>Opens the folder properties.</summary>
            OpenSettings
        }

        public enum GridStyleFormat
        {
            None,
            Rows,
            RowsAndColumns
        }

        /// <summary>
        /// HTMLFragment sits apart from HTML, so the two values must stay distinct when export
        /// output is chosen.
        /// </summary>
        public enum ExportFormat
        {
            CSV,
            HTML,
            HTMLFragment
        }

        /// <summary>
        /// The side a row is swiped towards; each side has its own swipe action.
        /// </summary>
        public enum RowSwipeDirection
        {
            Left,
            Right
        }

        /// <summary>
        /// Private enums describe internal state only and can change without affecting code outside
        /// the grid.
        /// </summary>
        private enum EditControlType
        {
            Text,
            ReadOnlyText,
            DateTime,
            Number,
            MasterDetail,
            Custom
        }

        public enum DataGridOperation
        {
            Browsing,
            ColumnResizing,
            ColumnReordering,
            CellSelected,
            CellEditing,
            RowScrolling,
            RowSwiping,
            RowSwiped,
            Selecting
        }

        private enum MouseClickSource
        {
            MouseDown,
            MouseUp
        }

        #endregion
    }
}
