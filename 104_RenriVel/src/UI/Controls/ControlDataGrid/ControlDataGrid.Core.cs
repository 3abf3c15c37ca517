using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlScrollbar;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    // The grid's state and the core routines that its other partial files use: the data source
    // and its binding, rows and groups, selection and focus, scrolling, hit testing, cell values
    // and the shared pieces of painting.
    public partial class ControlDataGrid
    {
        #region designer components

        private System.ComponentModel.IContainer components;
        private ControlHScrollBar hScrollBar;
        private ControlVScrollBar vScrollBar;
        private ContextMenuStripEx contextMenuStripMultilineSortColumns;
        private ToolTip toolTip;
        private System.Windows.Forms.Timer timerScroll;
        private System.Windows.Forms.Timer timerDoubleClick;
        private System.Windows.Forms.Timer timerAnimation;
        private System.Windows.Forms.Timer timerTouchScroll;

        #endregion

        #region state

        private const int DRAGDROPSCROLLHEIGHT = 20;
        private const int columnResizeTolerance = 3;

        private IList dataSource;
        private string dataSourceFilterName;
        private Delegate dataSourceChangedHandler;
        private Action unsubscribeDataSource;
        private bool refreshDataBindingInfos = true;

        private readonly DataGridColumnCollection columns;
        private readonly DataGridGroupCollection groups;
        private readonly DataGridSelectedRowsCollection selectedRows;
        private List<DataGridColumn> columnsSortedForMultilineMode = new List<DataGridColumn>();
        private List<DataGridColumn> subItemsColumnsSortedForMultilineMode = new List<DataGridColumn>();
        private DataGridColumn[] columnsBeforeColumnResize;
        private readonly DataGridColumn dummyColumn = new DataGridColumn("dummy", "", 0);

        private int focusedRow = -1;
        private int hoveredRow = -1;
        private int selectionMark = -1;
        private int rowCount;
        private int subItemsExpandedItemRow = -1;
        private int swipedRow = -1;
        private int beginUpdateCounter;

        private int vScrollBarCachedValue;
        private int vScrollBarCachedLargeChange;
        private int hScrollBarCachedValue;
        private int verticalLineOffset;
        private int verticalScrollDelta;
        private int horizontalScrollDelta;
        private bool scrollbarsRefreshNeeded;

        private DataGridGroup cachedTopItemGroup;
        private int cachedTopItemIndex;
        private readonly List<object> listCachedItems = new List<object>();
        private bool cacheVisibleItems;
        private bool refreshingCachedItemList;

        private DataGridOperation currentOperation = DataGridOperation.Browsing;
        private DataGridColumn sortColumn;
        private SortOrder sortOrder = SortOrder.None;
        private bool useSorting = true;
        private bool useGroups;
        private bool sortGroups = true;
        private bool handleGroupsAutomatically;
        private string groupBinding;
        private PropertyInfo bindingGroupPropertyInfo;
        private bool allowGroupHeaderSelection;
        private bool allowMultipleExpandedGroups = true;

        private int columnIndexBeingClicked = -1;
        private int columnIndexBeingSelected = -1;
        private int columnIndexBeingResized = -1;
        private int columnIndexBeingHovered = -1;
        private DataGridColumn columnBeingClicked;
        private DataGridColumn columnBeingSelected;
        private Cursor cursorBeforeResizing;
        private bool editColumnOnTimerTick;
        private bool mouseClickAlreadyHandled;
        private bool multilineHeaderBeingClicked;
        private bool handlingGesture;

        private Point lastClickLocation;
        private DateTime lastClickTime = DateTime.MinValue;
        private int lastClickedRow = -1;
        private MouseButtons lastMouseButtonsClicked;
        private Keys lastKeyDownData;
        private int lastMouseHoveredRow = -1;
        private int lastMouseHoveredColumn = -1;
        private Point lastMouseLocation;
        private Point lastMousePosition;
        private int lastToolTipRow = -1;
        private int lastToolTipColumn = -1;
        private DateTime lastAdditionTimeStamp = DateTime.MinValue;

        private ToolTipHelper toolTipHelper;
        private ToolTipMode contentToolTipMode = ToolTipMode.ForLongTextsOnly;
        private ToolTipMode headerToolTipMode = ToolTipMode.ForLongTextsOnly;
        private ContextMenuStrip columnHeaderContextMenuStrip;

        private bool multiSelect;
        private bool multiLine;
        private bool fullRowSelect = true;
        private bool hideSelection;
        private bool hoverSelection;
        private bool ownerDraw;
        private bool automaticallyResizeColumnsToFit;
        private bool scrollDownWithNewItems;
        private bool useOddItemBackColor;
        private bool useOddItemBackColorMultiLine;
        private bool headerIconsAreInverted;
        private string noItemsText = "";
        private int minimumColumnWidth = 20;
        private GridStyleFormat gridStyle = GridStyleFormat.None;
        private DashStyle gridDashStyle = DashStyle.Solid;

        private int multilineHorizontalMargin = 4;
        private int multilineVerticalMargin = 2;
        private int multilineLineHeight = 16;
        private int multilineMaxNumberOfLines = 3;
        private int singlelineHorizontalMargin;
        private Rectangle multilineSortFieldCaptionBounds;
        private Rectangle multilineSortOrderCaptionBounds;
        private bool multilineSortFieldCaptionHovered;
        private bool multilineSortOrderCaptionHovered;

        private bool showAddItemRow;
        private bool isAddItemRowFocused;
        private object itemToAdd;
        private bool itemToAddWasModified;

        private Color oddItemBackColor = Color.Transparent;
        private Color focusedItemBackColor1 = SystemColors.Highlight;
        private Color focusedItemBackColor2 = SystemColors.Highlight;
        private Color selectedItemBackColor1 = SystemColors.Highlight;
        private Color selectedItemBackColor2 = SystemColors.Highlight;
        private Color selectedItemBorderColor = Color.Empty;
        private Color selectedItemForeColor = SystemColors.HighlightText;
        private Color disabledItemBackColor1 = SystemColors.Control;
        private Color disabledItemBackColor2 = SystemColors.Control;
        private Color disabledItemBorderColor = Color.Empty;
        private Color disabledGroupBackColor1 = SystemColors.Control;
        private Color disabledGroupBackColor2 = SystemColors.Control;
        private Color headerBackColor1 = SystemColors.ControlLightLight;
        private Color headerBackColor2 = SystemColors.Control;
        private Color headerBackColor3 = SystemColors.Control;
        private Color headerBorderColor = SystemColors.ControlDark;

        private SolidBrush brushBackColor;
        private SolidBrush brushOddBackColor;
        private Brush brushFocusedItem;
        private Brush brushSelectedItem;
        private Brush brushDisabledItem;
        private Pen penGrid;
        private readonly SolidBrush transparentBrush = new SolidBrush(Color.Transparent);
        private Matrix matrixRowElementary;
        private Bitmap bitmapArrowUp;
        private Bitmap bitmapArrowDown;
        private RenriVel.Common.UI.Controls.Renderer.CachedCheckBoxRenderer cachedCheckBoxRenderer;

        private RenriVel.Common.UI.Controls.Renderer.CachedCheckBoxRenderer checkBoxRenderer
        {
            get { return cachedCheckBoxRenderer ??= new RenriVel.Common.UI.Controls.Renderer.CachedCheckBoxRenderer(RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).CheckBoxColors); }
        }

        #endregion

        public ControlDataGrid()
        {
            columns = new DataGridColumnCollection(this);
            groups = new DataGridGroupCollection(this);
            selectedRows = new DataGridSelectedRowsCollection(this);
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            toolTipHelper = new ToolTipHelper(toolTip, this);
            refreshBrushes();
        }

        [DefaultValue(false)]
        public bool AllowRoundedCorners { get; set; }

        [DefaultValue(0)]
        public int RoundedCornerRadius { get; set; }

        #region sizes and layout

        private int rowHeight = 18;
        private int columnHeaderHeight = 20;
        private int groupHeaderHeight = 24;
        private bool showColumnHeader = true;
        private bool autoHeight;
        private ScrollBars scrollBars = ScrollBars.Both;

        [DefaultValue(18)]
        public int RowHeight
        {
            get { return rowHeight; }
            set
            {
                rowHeight = value;
                SetupBrushes(CurrentRowHeight);
                refreshScrollbars();
            }
        }

        [DefaultValue(20)]
        public int ColumnHeaderHeight
        {
            get { return columnHeaderHeight; }
            set
            {
                columnHeaderHeight = value;
                refreshScrollbars();
            }
        }

        [DefaultValue(24)]
        public int GroupHeaderHeight
        {
            get { return groupHeaderHeight; }
            set
            {
                groupHeaderHeight = value;
                refreshScrollbars();
            }
        }

        [DefaultValue(true)]
        public bool ShowColumnHeader
        {
            get { return showColumnHeader; }
            set
            {
                showColumnHeader = value;
                refreshScrollbars();
            }
        }

        /// <summary>
        /// When set, the grid's height follows its rows (see <see cref="proceedAutoHeight"/>).
        /// </summary>
        [DefaultValue(false)]
        public bool AutoHeight
        {
            get { return autoHeight; }
            set
            {
                autoHeight = value;
                if (autoHeight)
                {
                    proceedAutoHeight();
                }
            }
        }

        [DefaultValue(ScrollBars.Both)]
        public ScrollBars ScrollBars
        {
            get { return scrollBars; }
            set
            {
                scrollBars = value;
                refreshScrollbars();
            }
        }

        /// <summary>
        /// Height of a row: in multi-line mode the margins plus the lines of the layout, otherwise
        /// the scaled row height.
        /// </summary>
        private int CurrentRowHeight
        {
            get
            {
                if (multiLine)
                {
                    return 2 * DisplaySettingsManager.Instance.Scale(multilineVerticalMargin) + DisplaySettingsManager.Instance.Scale(multilineLineHeight) * Math.Max(1, multilineMaxNumberOfLines);
                }
                return Math.Max(1, DisplaySettingsManager.Instance.Scale(rowHeight));
            }
        }

        private int CurrentGroupHeaderHeight
        {
            get { return Math.Max(1, DisplaySettingsManager.Instance.Scale(groupHeaderHeight)); }
        }

        /// <summary>
        /// Height of the column header strip as shown: 0 when the header is hidden.
        /// </summary>
        private int ShownColumnHeaderHeight
        {
            get { return showColumnHeader ? DisplaySettingsManager.Instance.Scale(columnHeaderHeight) : 0; }
        }

        /// <summary>
        /// Y where the rows start: below the header and below the add-item row when it shows.
        /// </summary>
        private int ContentVerticalStart
        {
            get { return ShownColumnHeaderHeight + (showAddItemRow ? CurrentRowHeight : 0); }
        }

        /// <summary>
        /// X offset of the content: the horizontal scroll offset, negative.
        /// </summary>
        private int LeftOffset
        {
            get { return -horizontalOffset; }
        }

        /// <summary>
        /// Right padding of the row content: the part of the row covered by the vertical scrollbar.
        /// </summary>
        private int RightPadding
        {
            get { return vScrollBar.Visible ? vScrollBar.Width : 0; }
        }

        private int GetRowHeight(int row)
        {
            return UseGroupsInCurrentView && row >= 0 && IsGroupHeader(row) ? CurrentGroupHeaderHeight : CurrentRowHeight;
        }

        #endregion

        #region rows and counts

        /// <summary>
        /// Number of items of the data source.
        /// </summary>
        public int ItemsCount
        {
            get { return dataSource == null ? 0 : dataSource.Count; }
        }

        private int itemsCount
        {
            get { return ItemsCount; }
        }

        /// <summary>
        /// Number of rows shown: the items, and with grouping the group headers and the items of the
        /// expanded groups.
        /// </summary>
        public int RowCount
        {
            get
            {
                if (dataSource == null)
                {
                    return 0;
                }
                return UseGroupsInCurrentView ? rowCount : dataSource.Count;
            }
        }

        /// <summary>
        /// Index of the last row, -1 without rows.
        /// </summary>
        public int LastRow
        {
            get { return RowCount - 1; }
        }

        /// <summary>
        /// Number of rows that fit fully in the visible area.
        /// </summary>
        public int VisibleRowsCount
        {
            get { return CurrentRowHeight <= 0 ? 0 : cellSpaceHeight / CurrentRowHeight; }
        }

        /// <summary>
        /// Highest row index with grouping: one row a group header plus the rows of the expanded
        /// groups, less one; without grouping the last item.
        /// </summary>
        private int calculateVScrollBarMaximum()
        {
            if (!UseGroupsInCurrentView)
            {
                return dataSource == null ? -1 : dataSource.Count - 1;
            }
            int rows = 0;
            foreach (DataGridGroup group in groups)
            {
                if (group.RowCount == 0)
                {
                    continue;
                }
                rows++;
                if (group.IsExpanded)
                {
                    rows += group.RowCount;
                }
            }
            return rows - 1;
        }

        public int GetDataSourceIndexFromRow(int row)
        {
            if (row < 0 || row > LastRow)
            {
                return -1;
            }
            if (!UseGroupsInCurrentView)
            {
                return row;
            }
            DataGridGroup group;
            int itemIndex;
            findGraphicalObjectForGrouping(row, out group, out itemIndex);
            if (group == null || itemIndex == -1)
            {
                return -1;
            }
            return dataSource.IndexOf(group.DataSource[itemIndex]);
        }

        public bool IsRowVisible(int row)
        {
            return row >= vScrollBarCachedValue && row <= lastFullyVisibleRow;
        }

        private bool IsHoverSelectedRow(int row)
        {
            return hoverSelection && row >= 0 && row == hoveredRow;
        }

        #endregion

        #region data source

        /// <summary>
        /// The items the grid shows, null without a data source.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList DataSource
        {
            get { return dataSource; }
        }

        /// <summary>
        /// Binds the grid to <paramref name="list"/> (null unbinds it) and follows its changes.
        /// Returns whether the data source changed.
        /// </summary>
        public bool SetDataSource<TItem>(IBindableList<TItem> list, string filterName = null)
        {
            IList newDataSource = list == null ? null : list.AsNonGeneric();
            if (ReferenceEquals(newDataSource, dataSource) && filterName == dataSourceFilterName)
            {
                return false;
            }

            if (currentOperation == DataGridOperation.CellEditing)
            {
                cancelCurrentEditation();
            }

            unsubscribeDataSource?.Invoke();
            unsubscribeDataSource = null;

            dataSource = newDataSource;
            dataSourceFilterName = filterName;
            if (list != null)
            {
                EventHandler<NotifyCollectionChangedEventArgs<TItem>> handler = (sender, e) => dataSource_CollectionChanged(e);
                list.CollectionChanged += handler;
                unsubscribeDataSource = () => list.CollectionChanged -= handler;
            }

            SetRefreshDataBindingFlag();
            selectedRows.BeginUpdate();
            clearSelectedIndicesAndTagDirtyRows();
            focusedRow = dataSource != null && dataSource.Count > 0 ? 0 : -1;
            hoveredRow = -1;
            selectionMark = focusedRow;
            vScrollBarCachedValue = 0;
            verticalLineOffset = 0;
            selectedRows.EndUpdate();

            refreshGroupMemberships();
            if (autoHeight)
            {
                proceedAutoHeight();
            }
            handleVisibleItemsChange();
            InvalidateWithCheck();
            OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Explicit));
            return true;
        }

        private void dataSource_CollectionChanged<TItem>(NotifyCollectionChangedEventArgs<TItem> e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => dataSource_CollectionChanged(e)));
                return;
            }

            int oldFocusedRow = focusedRow;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                    if (UseGroupsInCurrentView)
                    {
                        refreshGroupMemberships();
                    }
                    itemCollectionView_CollectionChanged_AddRemove(e, oldFocusedRow, true);
                    break;
                default:
                    // Replace, move and reset: the rows are rebuilt from the data source.
                    SetRefreshDataBindingFlag();
                    refreshGroupMemberships();
                    focusedRow = Math.Min(focusedRow, LastRow);
                    hoveredRow = Math.Min(hoveredRow, LastRow);
                    selectedRows.BeginUpdate();
                    foreach (int row in new List<int>(selectedRows))
                    {
                        if (row > LastRow)
                        {
                            selectedRows.Remove(row);
                        }
                    }
                    selectedRows.EndUpdate();
                    if (autoHeight)
                    {
                        proceedAutoHeight();
                    }
                    handleVisibleItemsChange();
                    InvalidateWithCheck();
                    break;
            }
            CollectionChanged?.Invoke(this, new DataGridCollectionChangedEventArgs(dataSource));
        }

        /// <summary>
        /// Marks the property infos of the bindings for a refresh before the next read.
        /// </summary>
        internal void SetRefreshDataBindingFlag()
        {
            refreshDataBindingInfos = true;
        }

        public void RefreshDataBindingProperties()
        {
            refreshDataBindingProperties();
        }

        /// <summary>
        /// Looks up the properties the column bindings and the group binding name on the type of the
        /// data source's items.
        /// </summary>
        private void refreshDataBindingProperties()
        {
            refreshDataBindingInfos = false;
            Type itemType = null;
            if (dataSource != null && dataSource.Count > 0 && dataSource[0] != null)
            {
                itemType = dataSource[0].GetType();
            }
            foreach (DataGridColumn column in columns)
            {
                column.DataBindingPropertyInfo = itemType == null || string.IsNullOrEmpty(column.Binding) ? null : itemType.GetProperty(column.Binding);
                column.DataBindingHoverPropertyInfo = itemType == null || string.IsNullOrEmpty(column.BindingHover) ? null : itemType.GetProperty(column.BindingHover);
            }
            bindingGroupPropertyInfo = itemType == null || string.IsNullOrEmpty(groupBinding) ? null : itemType.GetProperty(groupBinding);
            if (itemType == null)
            {
                // Without an item to look at, the infos are looked up again on the next read.
                refreshDataBindingInfos = true;
            }
        }

        /// <summary>
        /// Reads the property <paramref name="propertyName"/> (a dotted path allowed) of
        /// <paramref name="item"/>; null when the item or a property on the path is missing.
        /// </summary>
        private static object getPropertyValue(object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            object value = item;
            foreach (string part in propertyName.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }
                PropertyInfo property = value.GetType().GetProperty(part);
                if (property == null)
                {
                    return null;
                }
                value = property.GetValue(value, null);
            }
            return value;
        }

        #endregion

        #region update brackets

        public void BeginUpdate()
        {
            beginUpdateCounter++;
        }

        /// <summary>
        /// Ends an update block; the last one refreshes the scrollbars and repaints.
        /// </summary>
        public void EndUpdate()
        {
            if (EndUpdateWithoutInvalidate())
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Ends an update block without repainting; returns whether drawing is enabled again.
        /// </summary>
        private bool EndUpdateWithoutInvalidate()
        {
            if (beginUpdateCounter > 0)
            {
                beginUpdateCounter--;
            }
            if (beginUpdateCounter == 0)
            {
                if (scrollbarsRefreshNeeded)
                {
                    refreshScrollbars();
                }
                return true;
            }
            return false;
        }

        private void InvalidateWithCheck()
        {
            if (DrawingEnabled)
            {
                Invalidate();
            }
        }

        private void InvalidateWithCheck(Rectangle rectangle)
        {
            if (DrawingEnabled)
            {
                Invalidate(rectangle);
            }
        }

        #endregion
    }
}
