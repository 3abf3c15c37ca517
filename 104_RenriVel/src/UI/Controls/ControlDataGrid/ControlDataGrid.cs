/*
 * Holds the public surface of a grid user control. The events let the host supply or paint cell,
 * header and row content and learn about clicks, sorting, focus, selection and editing. The
 * properties translate between display rows and data-source indices: when groups are shown,
 * findGraphicalObjectForGrouping splits a row into a group and an item index, where -1 marks the
 * group's header. The fields focusedRow, selectionMark, hoveredRow and the selectedRows collection
 * hold the grid's state, and setters that change what is drawn end by calling InvalidateWithCheck.
 * The appearance properties cache brushes: a color pair that is equal gives a solid brush, and a
 * pair that differs gives a vertical gradient sized to CurrentRowHeight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using RenriVel.Common.UI;

using RenriVel.Common.UI.Controls.ControlDataGrid;
namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public partial class ControlDataGrid : UserControl
    {
        /// <summary>
        /// Judging by their argument types, the Need* events ask handlers for a value the grid
        /// shows or uses (text, image, color, font, width, tooltip, sort keys, edit mode), and the
        /// Draw* events hand painting of a header, cell or row to the host. The other events report
        /// what already happened or is about to happen.
        /// </summary>
        public event EventHandler<DrawDataGridColumnHeaderEventArgs> DrawColumnHeader;
        public event EventHandler<DrawDataGridCellEventArgs> DrawCell;
        public event EventHandler<DataGridColumnHeaderClickedEventArgs> ColumnHeaderClicked;
        public event EventHandler<DataGridColumnReorderedEventArgs> ColumnReordered;
        public event EventHandler<DataGridColumnResizedEventArgs> ColumnResized;
        /// <summary>
        /// The Category attribute puts this event under "Key" in the designer's event list; it does
        /// not change how the event is raised.
        /// </summary>
        [Category("Key")]
        public event EventHandler<KeyEventArgs> ProcessCommandKeys;
        public event EventHandler<DataGridFocusedIndexChangedEventArgs> FocusedIndexChanged;
        public event EventHandler<EventArgs> SelectedIndicesChanged;
        public event EventHandler<EventArgs> SortChanging;
        public event EventHandler<DataGridSortChangedEventArgs> SortChanged;
        public event EventHandler<DataGridNeedSortOrderEventArgs> NeedSortOrder;
        public event EventHandler<DataGridCellClickedEventArgs> CellClicked;
        public event EventHandler<DataGridCellClickedEventArgs> CellDoubleClicked;
        public event EventHandler<DataGridNoDataLocationClickedEventArgs> NoDataLocationClicked;
        public event EventHandler<DataGridCellNeedValueEventArgs> CellNeedText;
        public event EventHandler<DataGridCellNeedValueEventArgs> CellNeedImage;
        public event EventHandler<DataGridOwnerDrawRowEventArgs> DrawRow;
        public event EventHandler<DataGridItemDragEventArgs> ItemDrag;
        public event EventHandler<DataGridCollectionChangedEventArgs> CollectionChanged;
        public event EventHandler<DataGridRefreshMultilineContentPositionsEventArgs> RefreshMultilineContentPosition;
        public event EventHandler<DataGridNeedMasterDetailDataSourceEventArgs> NeedMasterDetailDataSource;
        public event EventHandler<DataGridMasterDetailComboOwnerDrawEventArgs> MasterDetailComboOwnerDraw;
        /// <summary>
        /// This event and CellNeedWidth further down share one argument type, so a handler written
        /// for one can be attached to the other.
        /// </summary>
        public event EventHandler<DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs>
            MasterDetailComboOwnerDrawNeedWidth;
        public event EventHandler<DataGridValueChangingEventArgs> ValueChanging;
        public event EventHandler<DataGridValueChangedEventArgs> ValueChanged;
        public event EventHandler<DataGridSetPropertyErrorHandlerEventArgs> SetPropertyError;
        public event EventHandler<DataGridCellNeedColorEventArgs> CellNeedBackgroundColor;
        public event EventHandler<DataGridCellNeedColorEventArgs> CellNeedForegroundColor;
        public event EventHandler<DataGridNeedSortKeysEventArgs> NeedSortKeys;
        public event EventHandler<DataGridMultilineContextMenuOpeningEventArgs> MultilineContextMenuOpening;
        public event EventHandler<DataGridNeedToolTipEventArgs> CellNeedToolTip;
        public event EventHandler<DataGridNeedToolTipEventArgs> HeaderNeedToolTip;
        public event EventHandler<DataGridNeedGroupTitleEventArgs> NeedGroupTitle;
        public event EventHandler<DataGridHoveredRowChangedEventArgs> HoveredRowChanged;
        public event EventHandler<DataGridCellCreatingCustomEditControlEventArgs> CreatingCustomEditControl;
        public event EventHandler<DataGridCellRemovingCustomEditControlEventArgs> RemovingCustomEditControl;
        public event EventHandler<DataGridCellSavingCustomEditControlValueEventArgs> SavingCustomEditControlValue;
        public event EventHandler<DataGridCellCustomEditControlNeedValueEventArgs> CustomEditControlNeedValue;
        public event EventHandler<DataGridLoadingValueForEditEventArgs> LoadingValueForEdit;
        public event EventHandler<DataGridSavingEditedValueEventArgs> SavingEditedValue;
        public event EventHandler<DataGridCellNeedEditModeEventArgs> CellNeedEditMode;
        public event EventHandler<DataGridCellNeedFontEventArgs> CellNeedFont;
        public event EventHandler<DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs> CellNeedWidth;
        public event EventHandler<DataGridNeedItemToAddEventArgs> NeedItemToAdd;
        public event EventHandler<DataGridAddingNewItemEventArgs> AddingNewItem;
        /// <summary>
        /// Columns, Groups and SelectedRows return the fields themselves, so callers change the
        /// grid's own collections rather than a snapshot.
        /// </summary>
        public DataGridColumnCollection Columns
        {
            get { return columns; }
        }
        public DataGridGroupCollection Groups
        {
            get { return groups; }
        }
        public DataGridSelectedRowsCollection SelectedRows
        {
            get { return selectedRows; }
        }
        /// <summary>
        /// With groups shown, a selected row can be a group header, and a header counts as every
        /// row of its group. For example, a header of a group with 5 rows plus one selected item
        /// row in another group gives 6. Without groups each selected row is one item, so the
        /// collection's count is returned directly.
        /// </summary>
        public int SelectedItemsCount
        {
            get
            {
                if (UseGroupsInCurrentView)
                {
                    int itemsCount = 0;
                    foreach (int selectedRow in selectedRows)
                    {
                        DataGridGroup group;
                        int itemIndex;
                        // A selected row outside the groups (kept while they are rebuilt) counts nothing.
                        if (!findGraphicalObjectForGrouping(selectedRow, out group, out itemIndex))
                        {
                            continue;
                        }

                        // An item index of -1 means the row is the group's header, not an item
                        // inside it.
                        if (itemIndex == -1)
                        {
                            itemsCount += group.RowCount;
                        }
                        else
                        {
                            itemsCount++;
                        }
                    }
                    return itemsCount;
                }
                return selectedRows.Count;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<object> SelectedItems
        {
            get
            {
                foreach (int selectedRow in selectedRows)
                {
                    object boundObject = getBoundObject(selectedRow);
                    if (boundObject != null)
                    {
                        yield return boundObject;
                    }
                }
            }
            set
            {
                // BeginUpdate and EndUpdate bracket the Clear and every Add so selectedRows
                // handles them as one batch of changes.
                selectedRows.BeginUpdate();
                selectedRows.Clear();
                foreach (object item in value)
                {
                    // Items that are not found in the data source (IndexOf returns -1) are dropped
                    // without error.
                    int index = dataSource.IndexOf(item);
                    if (index >= 0)
                    {
                        if (UseGroupsInCurrentView)
                        {
                            // Under grouping the row is checked again with
                            // findGraphicalObjectForGrouping, so only a row that lands on an item
                            // inside a group is selected and never a header row.
                            int row = GetRowFromDataSourceIndex(index, true);
                            if (row >= 0)
                            {
                                DataGridGroup group;
                                int itemIndex;
                                findGraphicalObjectForGrouping(row, out group, out itemIndex);
                                if (group != null && itemIndex != -1)
                                {
                                    selectedRows.Add(row);
                                }
                            }
                        }
                        else
                        {
                            // Without grouping a data-source index and a display row are the same
                            // number, so the index is added as is.
                            selectedRows.Add(index);
                        }
                    }
                }
                selectedRows.EndUpdate();
                // Raised after EndUpdate, so handlers read the finished selection.
                SelectedItemsReplaced?.Invoke(this, EventArgs.Empty);
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<int> SelectedIndices
        {
            get
            {
                foreach (int selectedRow in selectedRows)
                {
                    int index = GetDataSourceIndexFromRow(selectedRow);
                    if (index != -1)
                    {
                        yield return index;
                    }
                }
            }
            set
            {
                selectedRows.BeginUpdate();
                selectedRows.Clear();
                foreach (int item in value)
                {
                    int row = GetRowFromDataSourceIndex(item, true);
                    if (row >= 0)
                    {
                        selectedRows.Add(row);
                    }
                }
                selectedRows.EndUpdate();
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FocusedRow
        {
            get { return focusedRow; }
            set
            {
                if ((value >= 0) && (value <= LastRow))
                {
                    focusedRow = value;
                    selectionMark = focusedRow;
                    InvalidateWithCheck();
                    OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Explicit));
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FocusedIndex
        {
            get
            {
                if (UseGroupsInCurrentView)
                {
                    DataGridGroup group;
                    int itemIndex;
                    findGraphicalObjectForGrouping(focusedRow, out group, out itemIndex);
                    if (group != null && itemIndex != -1)
                    {
                        return (group.VirtualListStartIndex + itemIndex);
                    }
                    return -1;
                }
                return focusedRow;
            }
            set
            {
                // The accepted range runs from 0 up to and including ItemsCount. The value is
                // turned into a display row before it is stored, and selectionMark follows it.
                if ((value >= 0) && (value <= ItemsCount))
                {
                    focusedRow = GetRowFromDataSourceIndex(value, true);
                    selectionMark = focusedRow;
                    InvalidateWithCheck();
                    OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Explicit));
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HoveredRow
        {
            get { return hoveredRow; }
            set
            {
                if (hoveredRow != value)
                {
                    int oldRow = hoveredRow;
                    hoveredRow = value;
                    EnsureVisibleRow(hoveredRow);
                    InvalidateWithCheck();
                    OnHoveredRowChanged(oldRow, hoveredRow);
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object FocusedItem
        {
            get
            {
                if ((focusedRow != -1) && (focusedRow <= LastRow))
                {
                    return getBoundObject(focusedRow);
                }
                return null;
            }
            set
            {
                // The item is located with IndexOf. A null item, a missing data source or an item
                // that is not found all fall through to the end, which clears focus and
                // selectionMark to -1.
                if ((value != null) && (dataSource != null))
                {
                    int index = dataSource.IndexOf(value);
                    if (index != -1)
                    {
                        if (UseGroupsInCurrentView)
                        {
                            // Under grouping the data-source index is converted to its display
                            // row. Without grouping the index is the row.
                            focusedRow = GetRowFromDataSourceIndex(index, false);
                            selectionMark = focusedRow;
                        }
                        else
                        {
                            focusedRow = index;
                            selectionMark = index;
                        }
                        InvalidateWithCheck();
                        OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Explicit));
                        return;
                    }
                }
                focusedRow = -1;
                selectionMark = -1;
                InvalidateWithCheck();
                // FocusedIndexChanged is raised on this clearing path as well, even when focus was
                // already -1.
                OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Explicit));
            }
        }
        [DefaultValue(false)]
        public bool ScrollDownWithNewItems
        {
            get { return scrollDownWithNewItems; }
            set { scrollDownWithNewItems = value; }
        }
        public bool IsFocusedItemSelected
        {
            get { return selectedRows.Contains(focusedRow); }
        }
        /// <summary>
        /// Takes a display row despite the parameter name. Under grouping the object is read from
        /// the group's own DataSource at the item position, not from the grid's dataSource, and a
        /// header row yields null. Without grouping the row indexes dataSource directly. Row -1 or
        /// no data source gives null.
        /// </summary>
        private object getBoundObject(int index)
        {
            if ((index == -1) || (dataSource == null))
            {
                return null;
            }
            if (UseGroupsInCurrentView)
            {
                DataGridGroup group;
                int itemIndex;
                findGraphicalObjectForGrouping(index, out group, out itemIndex);
                if (group != null && itemIndex != -1)
                {
                    return group.DataSource[itemIndex];
                }
                return null;
            }
            return dataSource[index];
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object HoveredItem
        {
            get
            {
                if ((hoveredRow != -1) && (hoveredRow <= LastRow))
                {
                    return getBoundObject(hoveredRow);
                }
                return null;
            }
            set
            {
                int oldRow = hoveredRow;
                if ((value != null) && (dataSource != null))
                {
                    int index = dataSource.IndexOf(value);
                    if (index != -1)
                    {
                        if (UseGroupsInCurrentView)
                        {
                            hoveredRow = GetRowFromDataSourceIndex(index, false);
                        }
                        else
                        {
                            hoveredRow = index;
                        }
                        InvalidateWithCheck();
                        OnHoveredRowChanged(oldRow, hoveredRow);
                        return;
                    }
                }
                hoveredRow = -1;
                InvalidateWithCheck();
                OnHoveredRowChanged(oldRow, hoveredRow);
            }
        }
        public int MinimumColumnWidth
        {
            get { return minimumColumnWidth; }
        }
        [DefaultValue(false)]
        public bool MultiSelect
        {
            get { return multiSelect; }
            set
            {
                multiSelect = value;
                if (SelectedRows.Count > 0)
                {
                    bool changed = selectedRows.Contains(focusedRow);
                    selectedRows.BeginUpdate();
                    // Clearing goes through clearSelectedIndicesAndTagDirtyRows inside the update
                    // batch, and the focused row is added back before EndUpdate.
                    clearSelectedIndicesAndTagDirtyRows();
                    if (changed && focusedRow >= 0)
                    {
                        SelectedRows.Add(focusedRow);
                    }
                    selectedRows.EndUpdate();
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(false)]
        public bool MultiLine
        {
            get { return multiLine; }
            set
            {
                if (multiLine != value)
                {
                    multiLine = value;
                    if (RefreshMultilineContentPosition != null)
                    {
                        RefreshMultilineContentPosition(this,
                            new DataGridRefreshMultilineContentPositionsEventArgs(ContentWidth,
                                DisplaySettingsManager.Instance.Scale(multilineHorizontalMargin),
                                DisplaySettingsManager.Instance.Scale(multilineVerticalMargin), multilineMaxNumberOfLines,
                                DisplaySettingsManager.Instance.Scale(multilineLineHeight)));
                    }
                    resortColumnForMultilineMode();
                    refreshScrollbars();
                    refreshBrushes();
                    InvalidateWithCheck();
                    MultilineChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        [DefaultValue(false)]
        public bool UseSorting
        {
            get { return useSorting; }
            set
            {
                useSorting = value;
                refreshGroupMemberships();
                InvalidateWithCheck();
            }
        }
        /// <summary>
        /// Copies the columns into a new list before sorting, so the order of Columns itself is
        /// left untouched. List.Sort is not stable, so columns that compareColumnsByMultilineOrder
        /// ranks equal may come out in any relative order.
        /// </summary>
        private void resortColumnForMultilineMode()
        {
            columnsSortedForMultilineMode = new List<DataGridColumn>(columns);
            columnsSortedForMultilineMode.Sort(compareColumnsByMultilineOrder);
        }
        [DefaultValue(2)]
        public int MultilineVerticalMargin
        {
            get { return multilineVerticalMargin; }
            set
            {
                if (multilineVerticalMargin != value)
                {
                    multilineVerticalMargin = value;
                    if (MultiLine)
                    {
                        if (RefreshMultilineContentPosition != null)
                        {
                            RefreshMultilineContentPosition(this,
                                new DataGridRefreshMultilineContentPositionsEventArgs(ContentWidth,
                                    DisplaySettingsManager.Instance.Scale(multilineHorizontalMargin),
                                    DisplaySettingsManager.Instance.Scale(multilineVerticalMargin),
                                    multilineMaxNumberOfLines,
                                    DisplaySettingsManager.Instance.Scale(multilineLineHeight)));
                        }
                        resortColumnForMultilineMode();
                        refreshBrushes();
                        InvalidateWithCheck();
                    }
                }
            }
        }
        [DefaultValue(2)]
        public int MultilineHorizontalMargin
        {
            get { return multilineHorizontalMargin; }
            set
            {
                if (multilineHorizontalMargin != value)
                {
                    multilineHorizontalMargin = value;
                    if (MultiLine)
                    {
                        if (RefreshMultilineContentPosition != null)
                        {
                            RefreshMultilineContentPosition(this,
                                new DataGridRefreshMultilineContentPositionsEventArgs(ContentWidth,
                                    DisplaySettingsManager.Instance.Scale(multilineHorizontalMargin),
                                    DisplaySettingsManager.Instance.Scale(multilineVerticalMargin),
                                    multilineMaxNumberOfLines,
                                    DisplaySettingsManager.Instance.Scale(multilineLineHeight)));
                        }
                        resortColumnForMultilineMode();
                        InvalidateWithCheck();
                    }
                }
            }
        }
        [DefaultValue(2)]
        public int MultilineMaxNumberOfLines
        {
            get { return multilineMaxNumberOfLines; }
            set
            {
                if (multilineMaxNumberOfLines != value)
                {
                    multilineMaxNumberOfLines = value;
                    if (MultiLine)
                    {
                        if (RefreshMultilineContentPosition != null)
                        {
                            RefreshMultilineContentPosition(this,
                                new DataGridRefreshMultilineContentPositionsEventArgs(ContentWidth,
                                    DisplaySettingsManager.Instance.Scale(multilineHorizontalMargin),
                                    DisplaySettingsManager.Instance.Scale(multilineVerticalMargin),
                                    multilineMaxNumberOfLines,
                                    DisplaySettingsManager.Instance.Scale(multilineLineHeight)));
                        }
                        resortColumnForMultilineMode();
                        refreshScrollbars();
                        refreshBrushes();
                        InvalidateWithCheck();
                    }
                }
            }
        }
        [DefaultValue(17)]
        public int MultilineLineHeight
        {
            get { return multilineLineHeight; }
            set
            {
                if (multilineLineHeight != value)
                {
                    multilineLineHeight = value;
                    if (MultiLine)
                    {
                        if (RefreshMultilineContentPosition != null)
                        {
                            RefreshMultilineContentPosition(this,
                                new DataGridRefreshMultilineContentPositionsEventArgs(ContentWidth,
                                    DisplaySettingsManager.Instance.Scale(multilineHorizontalMargin),
                                    DisplaySettingsManager.Instance.Scale(multilineVerticalMargin),
                                    multilineMaxNumberOfLines,
                                    DisplaySettingsManager.Instance.Scale(multilineLineHeight)));
                        }
                        resortColumnForMultilineMode();
                        refreshBrushes();
                        InvalidateWithCheck();
                    }
                }
            }
        }
        /// <summary>
        /// Reruns the host notification and the column re-sort without changing any setting, for
        /// example after ContentWidth has changed. It does nothing when MultiLine is off, and it
        /// neither refreshes brushes or scrollbars nor repaints.
        /// </summary>
        public void ForceMultilineContentPositionRefresh()
        {
            if (MultiLine)
            {
                if (RefreshMultilineContentPosition != null)
                {
                    RefreshMultilineContentPosition(this,
                        new DataGridRefreshMultilineContentPositionsEventArgs(ContentWidth,
                            DisplaySettingsManager.Instance.Scale(multilineHorizontalMargin),
                            DisplaySettingsManager.Instance.Scale(multilineVerticalMargin), multilineMaxNumberOfLines,
                            DisplaySettingsManager.Instance.Scale(multilineLineHeight)));
                }
                resortColumnForMultilineMode();
            }
        }
        public int TopScrollableSpace
        {
            get
            {
                if (vScrollBar.Visible)
                {
                    return vScrollBarCachedValue * CurrentRowHeight + verticalLineOffset;
                }
                return 0;
            }
        }
        public int BottomScrollableSpace
        {
            get
            {
                if (vScrollBar.Visible)
                {
                    int firstVisibleItem = getRowByY(0);
                    return ((ItemsCount - firstVisibleItem) * CurrentRowHeight) - VerticalOffset - cellSpaceHeight;
                }
                return 0;
            }
        }
        [DefaultValue("")]
        [Localizable(true)]
        public string NoItemsText
        {
            get { return noItemsText; }
            set
            {
                noItemsText = value;
                InvalidateWithCheck();
            }
        }
        [DefaultValue(ToolTipMode.ForLongTextsOnly)]
        public ToolTipMode ContentTooltipMode
        {
            get { return contentToolTipMode; }
            set { contentToolTipMode = value; }
        }
        [DefaultValue(ToolTipMode.ForLongTextsOnly)]
        public ToolTipMode HeaderToolTipMode
        {
            get { return headerToolTipMode; }
            set { headerToolTipMode = value; }
        }
        public ToolTip ToolTip
        {
            get { return toolTip; }
        }
        [DefaultValue(typeof(Color), "ControlLight")]
        public Color OddItemBackColor
        {
            get { return oddItemBackColor; }
            set
            {
                oddItemBackColor = value;
                if (brushOddBackColor != null)
                {
                    brushOddBackColor.Dispose();
                }
                brushOddBackColor = new SolidBrush(value);
                InvalidateWithCheck();
            }
        }
        [DefaultValue(false)]
        public bool UseOddItemBackColor
        {
            get { return useOddItemBackColor; }
            set
            {
                useOddItemBackColor = value;
                if (brushOddBackColor != null)
                {
                    brushOddBackColor = new SolidBrush(oddItemBackColor);
                }
                InvalidateWithCheck();
            }
        }
        [DefaultValue(false)]
        public bool UseOddItemBackColorMultiLine
        {
            get { return useOddItemBackColorMultiLine; }
            set
            {
                useOddItemBackColorMultiLine = value;
                if (brushOddBackColor != null)
                {
                    brushOddBackColor = new SolidBrush(oddItemBackColor);
                }
                InvalidateWithCheck();
            }
        }
        [DefaultValue(typeof(Color), "0xecf5ff")]
        public Color FocusedItemBackColor1
        {
            get { return focusedItemBackColor1; }
            set
            {
                if (focusedItemBackColor1 != value)
                {
                    focusedItemBackColor1 = value;
                    if (focusedItemBackColor1 == focusedItemBackColor2)
                    {
                        brushFocusedItem = new SolidBrush(focusedItemBackColor1);
                    }
                    else
                    {
                        brushFocusedItem = new LinearGradientBrush(new Rectangle(0, 0, 100, CurrentRowHeight), focusedItemBackColor1, focusedItemBackColor2, LinearGradientMode.Vertical);
                        matrixRowElementary = ((LinearGradientBrush)brushFocusedItem).Transform;
                    }
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xd0e5ff")]
        public Color FocusedItemBackColor2
        {
            get { return focusedItemBackColor2; }
            set
            {
                if (focusedItemBackColor2 != value)
                {
                    focusedItemBackColor2 = value;
                    if (focusedItemBackColor1 == focusedItemBackColor2)
                    {
                        brushFocusedItem = new SolidBrush(focusedItemBackColor1);
                    }
                    else
                    {
                        brushFocusedItem = new LinearGradientBrush(new Rectangle(0, 0, 100, CurrentRowHeight), focusedItemBackColor1, focusedItemBackColor2, LinearGradientMode.Vertical);
                        matrixRowElementary = ((LinearGradientBrush)brushFocusedItem).Transform;
                    }
                    InvalidateWithCheck();
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color FocusedItemBackColor
        {
            get { return focusedItemBackColor1; }
            set
            {
                if (focusedItemBackColor1 != value)
                {
                    focusedItemBackColor1 = FocusedItemBackColor2 = value;
                    brushFocusedItem = new SolidBrush(value);
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xf8fbff")]
        public Color SelectedItemBackColor1
        {
            get { return selectedItemBackColor1; }
            set
            {
                if (selectedItemBackColor1 != value)
                {
                    selectedItemBackColor1 = value;
                    if (selectedItemBackColor1 == selectedItemBackColor2)
                    {
                        brushSelectedItem = new SolidBrush(selectedItemBackColor1);
                    }
                    else
                    {
                        brushSelectedItem = new LinearGradientBrush(new Rectangle(0, 0, 100, CurrentRowHeight), selectedItemBackColor1, selectedItemBackColor2, LinearGradientMode.Vertical);
                        matrixRowElementary = ((LinearGradientBrush)brushSelectedItem).Transform;
                    }
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xe3f0ff")]
        public Color SelectedItemBackColor2
        {
            get { return selectedItemBackColor2; }
            set
            {
                if (selectedItemBackColor2 != value)
                {
                    selectedItemBackColor2 = value;
                    if (selectedItemBackColor1 == selectedItemBackColor2)
                    {
                        brushSelectedItem = new SolidBrush(selectedItemBackColor1);
                    }
                    else
                    {
                        brushSelectedItem = new LinearGradientBrush(new Rectangle(0, 0, 100, CurrentRowHeight), selectedItemBackColor1, selectedItemBackColor2, LinearGradientMode.Vertical);
                        matrixRowElementary = ((LinearGradientBrush)brushSelectedItem).Transform;
                    }
                    InvalidateWithCheck();
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color SelectedItemBackColor
        {
            get { return selectedItemBackColor1; }
            set
            {
                if (selectedItemBackColor1 != value)
                {
                    selectedItemBackColor1 = SelectedItemBackColor2 = value;
                    brushSelectedItem = new SolidBrush(value);
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0x84acdd")]
        public Color SelectedItemBorderColor
        {
            get { return selectedItemBorderColor; }
            set
            {
                if (selectedItemBorderColor != value)
                {
                    selectedItemBorderColor = value;
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xf9f9f9")]
        public Color DisabledItemBackColor1
        {
            get { return disabledItemBackColor1; }
            set
            {
                if (disabledItemBackColor1 != value)
                {
                    disabledItemBackColor1 = value;
                    if (disabledItemBackColor1 == disabledItemBackColor2)
                    {
                        brushDisabledItem = new SolidBrush(disabledItemBackColor1);
                    }
                    else
                    {
                        brushDisabledItem = new LinearGradientBrush(new Rectangle(0, 0, 100, CurrentRowHeight), disabledItemBackColor1, disabledItemBackColor2, LinearGradientMode.Vertical);
                        matrixRowElementary = ((LinearGradientBrush)brushDisabledItem).Transform;
                    }
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xe6e6e6")]
        public Color DisabledItemBackColor2
        {
            get { return disabledItemBackColor2; }
            set
            {
                if (disabledItemBackColor2 != value)
                {
                    disabledItemBackColor2 = value;
                    if (disabledItemBackColor1 == disabledItemBackColor2)
                    {
                        brushDisabledItem = new SolidBrush(disabledItemBackColor1);
                    }
                    else
                    {
                        brushDisabledItem = new LinearGradientBrush(new Rectangle(0, 0, 100, CurrentRowHeight), disabledItemBackColor1, disabledItemBackColor2, LinearGradientMode.Vertical);
                        matrixRowElementary = ((LinearGradientBrush)brushDisabledItem).Transform;
                    }
                    InvalidateWithCheck();
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color DisabledItemBackColor
        {
            get { return disabledItemBackColor1; }
            set
            {
                if (disabledItemBackColor1 != value)
                {
                    disabledItemBackColor1 = disabledItemBackColor2 = value;
                    brushDisabledItem = new SolidBrush(value);
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xf9f9f9")]
        public Color DisabledGroupBackColor1
        {
            get { return disabledGroupBackColor1; }
            set
            {
                if (disabledGroupBackColor1 != value)
                {
                    disabledGroupBackColor1 = value;
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xe6e6e6")]
        public Color DisabledGroupBackColor2
        {
            get { return disabledGroupBackColor2; }
            set
            {
                if (disabledGroupBackColor2 != value)
                {
                    disabledGroupBackColor2 = value;
                    InvalidateWithCheck();
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color DisabledGroupBackColor
        {
            get { return disabledGroupBackColor1; }
            set
            {
                if (disabledGroupBackColor1 != value)
                {
                    disabledGroupBackColor1 = disabledGroupBackColor2 = value;
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xd2d2d2")]
        public Color DisabledItemBorderColor
        {
            get { return disabledItemBorderColor; }
            set
            {
                if (disabledItemBorderColor != value)
                {
                    disabledItemBorderColor = value;
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xe7e8e9")]
        public Color HeaderBorderColor
        {
            get { return headerBorderColor; }
            set
            {
                if (headerBorderColor != value)
                {
                    headerBorderColor = value;
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xFFFFFF")]
        public Color HeaderBackColor1
        {
            get { return headerBackColor1; }
            set
            {
                if (headerBackColor1 != value)
                {
                    headerBackColor1 = value;
                    if (bitmapArrowDown != null)
                    {
                        if (headerIconsAreInverted)
                        {
                            bitmapArrowDown.Dispose();
                            bitmapArrowUp.Dispose();
                        }
                        bitmapArrowDown = null;
                        bitmapArrowUp = null;
                    }
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xf9fafc")]
        public Color HeaderBackColor2
        {
            get { return headerBackColor2; }
            set
            {
                if (headerBackColor2 != value)
                {
                    headerBackColor2 = value;
                    InvalidateWithCheck();
                }
            }
        }
        [DefaultValue(typeof(Color), "0xf1f2f4")]
        public Color HeaderBackColor3
        {
            get { return headerBackColor3; }
            set
            {
                if (headerBackColor3 != value)
                {
                    headerBackColor3 = value;
                    InvalidateWithCheck();
                }
            }
        }
    }
}
