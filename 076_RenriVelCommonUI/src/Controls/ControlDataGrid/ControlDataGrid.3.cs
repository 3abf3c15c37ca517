using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid.AutomationView;
using MacBridge;
using AppKit;
using ObjCRuntime;

namespace RenriVel.Common.UI.Controls.ControlDataGrid;

    public partial class ControlDataGrid : AutomationViewUserControl, IRoundedCornersControl {
        #region private class MouseLeaveDetector

        // https://social.msdn.microsoft.com/Forums/vstudio/en-US/11ab5147-47bf-4912-9d0c-5acc854af800/screenalt70-or-mouseleave-failed-to-fire-under-certain-conditions

        // This is a workaround for the weird issue where a MouseMove event occurs that points
        // right back at the TreeView control when the mouse is transitioning from one child
        // of the TreeView to the next.

        private partial class MouseLeaveDetector : IMessageFilter {
            /// <summary>
            /// True when the handle wraps an NSView that is the grid's own native view or nested
            /// inside it. Handles with no managed NSView wrapper, or a grid without a native view
            /// yet, count as not belonging to the grid.
            /// </summary>
            bool IsItMeOrMySubview(IntPtr handle) {
                if (Runtime.TryGetNSObject(handle) is NSView cntrlFromPtr) {
                    // Asked for on each check rather than cached, so a native view that was
                    // created or replaced later is still matched.
                    var nsView = grid.GetNSView(raiseEvent: true);
                    if (nsView != null) {
                        // The subview test lets moves between child views count as staying inside
                        // the grid instead of leaving it.
                        if (cntrlFromPtr == nsView || cntrlFromPtr.IsSubViewOf(nsView)) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        #endregion 

        #region private enums
        /// <summary>
        /// Available types of Brush
        /// </summary>
        enum BrushType {
            /// <summary>
            /// Explicit values keep the seven brush kinds numbered 0 to 6 in a fixed order, so they
            /// can also serve as positions in a table of brushes.
            /// </summary>
            Focused = 0,
            Selected = 1,
            Disabled = 2,
            SubItem = 3,
            SubItemFocused = 4,
            SubItemSelected = 5,
            SubItemDisabled = 6
        }
        /// <summary>
        /// Records whether a click is being handled on mouse down or mouse up, so one click is not
        /// acted on twice.
        /// </summary>
        enum MouseClickSource {
            MouseDown,
            MouseUp
        }
        #endregion private enums

        #region public enums

        /// <summary>
        /// Enumerates possible load more types
        /// </summary>
        public enum LoadMoreType
        {
            /// <summary>
            /// Not visible not clickable
            /// </summary>
            Off = 1,

            /// <summary>
            /// Visible and clickable
            /// </summary>
            InProgress,

            /// <summary>
            /// Visible and not clikable
            /// </summary>
            Finished
        }

        /// <summary>
        /// Enumerates possible LoadMore row actions
        /// </summary>
        public enum LoadMoreAction
        {
            /// <summary>
            /// Loads message for current folder
            /// </summary>
            LoadMore = 1,

            /// <summary>
            /// Loads all messages 
            /// </summary>
            LoadAll,

            /// <summary>
            /// Opens folder property form
            /// </summary>
            OpenSettings
        }

        /// <summary>
        /// Grid style
        /// </summary>
        public enum GridStyleFormat
        {
            /// <summary>
            /// No lines
            /// </summary>
            None,

            /// <summary>
            /// Just rows
            /// </summary>
            Rows,

            /// <summary>
            /// Rows and columns
            /// </summary>
            RowsAndColumns
        }

        /// <summary>
        /// Export types
        /// </summary>
        public enum ExportFormat
        {
            /// <summary>
            /// Csv
            /// </summary>
            CSV,

            /// <summary>
            /// Html format
            /// </summary>
            HTML,

            /// <summary>
            /// HTML fragment to use as Clipboard format (with header). Not supported for CSV format.
            /// </summary>
            HTMLFragment
        }

        /// <summary>
        /// Types of tooltip information.
        /// </summary>
        public enum ToolTipMode
        {
            /// <summary>
            /// Tooltip is always shown.
            /// </summary>
            Always,

            /// <summary>
            /// Tooltip is shown up only if displayed text is cut off.
            /// </summary>
            ForLongTextsOnly,

            /// <summary>
            /// Tooltip is asynchronously queried from DataGridNeedToolTip event and shown up if set.
            /// </summary>
            UseCallback,

            /// <summary>
            /// Tooltip is never shown.
            /// </summary>
            Never
        }

        /// <summary>
        /// Direction of row swipe gestures.
        /// </summary>
        public enum RowSwipeDirection {
            /// <summary>
            /// Row is swiped to left side
            /// </summary>
            Left,

            /// <summary>
            /// Row is swiped to right side
            /// </summary>
            Right
        }

        /// <summary>
        /// Possible states in which the row swipe gesture is.
        /// </summary>
        internal enum ContextualSwipePhase {
            /// <summary>
            /// No row swipe gestures are ongoing.
            /// </summary>
            None,

            /// <summary>
            /// User is dragging the row.
            /// </summary>
            Dragging,

            /// <summary>
            /// Row has been dragged but the startup size criteria to switch to action buttons was not met.
            /// Any mouse interactions are ignored and the action buttons disappear.
            /// </summary>
            Cancelling,

            /// <summary>
            /// Row swipe ended badly while animating.
            /// </summary>
            Finishing,

            /// <summary>
            /// Row swipe ended well and action buttons are visible with their long actions available to invoke.
            /// </summary>
            LongFinishing,

            /// <summary>
            /// Row swipe ended badly while animating after a successful swipe ended.
            /// </summary>
            Unswiping,

            /// <summary>
            /// Row swipe ended well while animating after a successsful swipe ended.
            /// </summary>
            LongUnswiping,

            /// <summary>
            /// Row swipe is being dragged to opposite action buttons
            /// </summary>
            ReverseCancelling
        }

        /// <summary>
        /// Used for scroll phase notifications inside the assembly only.
        /// </summary>
        internal delegate void ScrollPhaseEventHandler(object sender, ScrollPhaseEventArgs e);
        #endregion

        #region DataGridOperation 
        /// <summary>
        /// Only one operation is current at a time. Mouse and keyboard handling look at it to
        /// choose between resizing, reordering, editing, swiping and selecting.
        /// </summary>
        public enum DataGridOperation
        {
            /// <summary>
            /// No operation
            /// </summary>
            Browsing,

            /// <summary>
            /// User is editing columns sizes
            /// </summary>
            ColumnResizing,

            /// <summary>
            /// User is reordering columns
            /// </summary>
            ColumnReordering,

            /// <summary>
            /// User select cell
            /// </summary>
            CellSelected,

            /// <summary>
            /// User is editing cell data (edit-mode) 
            /// </summary>
            CellEditing,

            /// <summary>
            /// User drags the mouse on to horizontally swipe rows
            /// </summary>
            RowSwiping,

            /// <summary>
            /// A row has been swiped to left or right
            /// </summary>
            RowSwiped,

            /// <summary>
            /// User is Selecting or DeSelecting rows
            /// </summary>
            Selecting
        }
        #endregion

        #region EditableModeType
        /// <summary>
        /// The kind of values that can be modified.
        /// </summary>
        public enum EditableModeType
        {
            /// <summary>
            /// All values can be modified.
            /// </summary>
            All,

            /// <summary>
            /// No values can be modified.
            /// </summary>
            Nothing,

            /// <summary>
            /// Only values with bool can be modified.
            /// </summary>
            BoolValuesOnly,
        }
        #endregion

        #region private EditControlType
        /// <summary>
        /// Chooses which kind of editor is built for a cell. Custom uses a control supplied by the
        /// creating-custom-edit-control event.
        /// </summary>
        enum EditControlType {
            Text,
            ReadOnlyText,
            DateTime,
            Number,
            MasterDetail,
            Custom
        }
        #endregion private EditControlType
    }
