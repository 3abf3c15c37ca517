using System;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Storage;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;
using RenriVel.Common.UI;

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

        /// <summary>
        /// The operation the grid is in; Selecting while select mode is on.
        /// </summary>
        [Browsable(false)]
        public DataGridOperation CurrentOperation => currentOperation;

        public bool InSelectMode => currentOperation == DataGridOperation.Selecting;

        public event EventHandler SelectModeChanged;

        public void EnterSelectMode()
        {
            if (currentOperation == DataGridOperation.CellEditing)
                cancelCurrentEditation();
            currentOperation = DataGridOperation.Selecting;
            SelectModeChanged?.Invoke(this, EventArgs.Empty);
            InvalidateWithCheck();
        }

        public void CancelSelectMode()
        {
            if (currentOperation != DataGridOperation.Selecting)
                return;
            currentOperation = DataGridOperation.Browsing;
            SelectModeChanged?.Invoke(this, EventArgs.Empty);
            InvalidateWithCheck();
        }

        public void BeginInvalidateSafe()
        {
            CommonUIUtils.BeginInvalidateSafe(this);
        }

        public Color SelectedItemForeColor
        {
            get { return selectedItemForeColor; }
            set
            {
                if (selectedItemForeColor != value)
                {
                    selectedItemForeColor = value;
                    InvalidateWithCheck();
                }
            }
        }

        /// <summary>
        /// Width a check box column needs: the check box glyph and the default cell spacing.
        /// </summary>
        public int GetPreferredCheckboxColumnWidth()
        {
            Padding spacing = new DataGridColumn(string.Empty, 0).CellSpacing;
            return RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer.GetGlyphSize(this).Width + spacing.Horizontal;
        }

        public event PaintEventHandler AfterPaint;

        public event EventHandler MultilineChanged;

        /// <summary>
        /// Raised before a header drag starts moving a column; Cancel keeps the column in place.
        /// </summary>
        public event EventHandler<DataGridCellColumnCancelEventArgs> BeforeColumnReordering;

        /// <summary>
        /// Raised before a header click changes the sort; Cancel keeps the sort.
        /// </summary>
        public event EventHandler<DataGridCellColumnCancelEventArgs> BeforeSortChanging;

        private bool isCancelledBy(EventHandler<DataGridCellColumnCancelEventArgs> handler, DataGridColumn column)
        {
            if (handler == null)
                return false;
            DataGridCellColumnCancelEventArgs args = new DataGridCellColumnCancelEventArgs(column);
            handler(this, args);
            return args.Cancel;
        }

        public event EventHandler<DataGridCellNeedValueEventArgs> NeedAccessibilityItemText;

        public event EventHandler<DataGridCellNeedValueEventArgs> NeedAccessibilityColumnValue;

        public event EventHandler<DataGridNeedGroupKeysEventArgs> NeedGroupKeys;

        public event EventHandler<DataGridNeedStringCompare> NeedStringCompare;

        [DefaultValue(false)]
        public bool UseVirtualModeForAccessibility { get; set; }

        [DefaultValue(false)]
        public bool ShowSelectFilterHeaderRowInSingleLineView { get; set; }

        [DefaultValue(false)]
        public bool ShowSelectFilterHeaderRowInMultiLineView { get; set; }

        [DefaultValue(false)]
        public bool AllowRowSwipe { get; set; }

        /// <summary>
        /// Image shown for an empty list.
        /// </summary>
        [DefaultValue(null)]
        public Image NoItemsImage { get; set; }

        /// <summary>
        /// Paints the selected and focused rows with rounded corners.
        /// </summary>
        [DefaultValue(true)]
        public bool UseRoundCorners { get; set; } = true;

        /// <summary>
        /// The menu of the list's filter; DismissFilter closes it and tells FilterDismissed.
        /// </summary>
        [DefaultValue(null)]
        public ContextMenuStrip FilterContextMenuStrip { get; set; }

        [DefaultValue(null)]
        public ContextMenuStrip SubItemsContextMenuStrip { get; set; }

        public event EventHandler FilterDismissed;

        public void DismissFilter()
        {
            if (FilterContextMenuStrip != null && FilterContextMenuStrip.Visible)
                FilterContextMenuStrip.Close();
            FilterDismissed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised after SelectedItems has been set as a whole.
        /// </summary>
        public event EventHandler SelectedItemsReplaced;

        public event EventHandler<DataGridRowSwipeEventArgs> RowSwipeStart;

        public event EventHandler<DataGridRowSwipeActionEventArgs> RowSwipeActionPerformed;

        [DefaultValue(false)]
        public bool FullLeftRowSwipeToPerformAction { get; set; }

        [DefaultValue(false)]
        public bool FullRightRowSwipeToPerformAction { get; set; }

        /// <summary>
        /// Font style of the words ColumnNeedHighlightWord names for a cell.
        /// </summary>
        [DefaultValue(RenriVel.UI.FontStyleEx.Bold)]
        public RenriVel.UI.FontStyleEx HighlightedFontStyle { get; set; } = RenriVel.UI.FontStyleEx.Bold;

        public event EventHandler<DataGridColumnNeedHighlightWordEventArgs> ColumnNeedHighlightWord;

        public void RefreshHighlightWord()
        {
            InvalidateWithCheck();
        }

        /// <summary>
        /// Name of the bound property that tells whether a row's font is the selection font.
        /// </summary>
        [DefaultValue(null)]
        public string BindingFontSelectionProperty { get; set; }

        [DefaultValue(false)]
        public bool PinnedGroupAtEnd { get; set; }

        /// <summary>
        /// When set, the next data source change scrolls back to the first column.
        /// </summary>
        [DefaultValue(false)]
        public bool ResetHorizontalScrollbarOnDataSourceChange { get; set; }

        /// <summary>
        /// Rebuilds the rows from the current data source as after a reset of the collection.
        /// </summary>
        /// <summary>
        /// Typing letters focuses the next row whose text in the first visible column starts with
        /// them; keys typed within a second of the previous one extend the prefix.
        /// </summary>
        [DefaultValue(false)]
        public bool UseLetterLookup { get; set; }

        private string letterLookupString;
        private DateTime lastLetterLookup;

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (UseLetterLookup && char.IsLetterOrDigit(e.KeyChar) && dataSource != null && columns.Count > 0)
            {
                if (DateTime.Now > lastLetterLookup + TimeSpan.FromMilliseconds(1000))
                    letterLookupString = e.KeyChar.ToString();
                else
                    letterLookupString += e.KeyChar;
                lastLetterLookup = DateTime.Now;

                int rowCount = LastRow + 1;
                int start = letterLookupString.Length == 1 ? focusedRow + 1 : Math.Max(focusedRow, 0);
                for (int i = 0; i < rowCount; i++)
                {
                    int row = (start + i) % rowCount;
                    object boundObject = getBoundObject(row);
                    string text = boundObject == null ? null : GetCellText(FirstVisibleColumnIndex, boundObject);
                    if (text != null && text.StartsWith(letterLookupString, StringComparison.CurrentCultureIgnoreCase))
                    {
                        focusedRow = row;
                        selectedRows.BeginUpdate();
                        clearSelectedIndicesAndTagDirtyRows();
                        selectedRows.Add(focusedRow);
                        selectionMark = focusedRow;
                        selectedRows.EndUpdate();
                        if (!EnsureVisible())
                            InvalidateWithCheck();
                        else
                            handleVisibleItemsChange();
                        OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Key));
                        e.Handled = true;
                        break;
                    }
                }
            }
            base.OnKeyPress(e);
        }

        public void ResetCollection<TItem>()
        {
            dataSource_CollectionChanged(new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Reset));
        }
    }
}
