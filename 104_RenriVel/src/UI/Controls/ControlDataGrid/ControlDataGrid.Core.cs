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
        private int itemsCount;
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
        private readonly CheckBoxGlyphRenderer checkBoxRenderer = new CheckBoxGlyphRenderer();

        /// <summary>
        /// Draws the check boxes of the grid's cells with the system's check box glyph.
        /// </summary>
        private sealed class CheckBoxGlyphRenderer
        {
            public void DrawCheckBox(Graphics g, Rectangle rect, System.Windows.Forms.VisualStyles.CheckBoxState state)
            {
                Size glyph = System.Windows.Forms.CheckBoxRenderer.GetGlyphSize(g, state);
                Point location = new Point(rect.X + (rect.Width - glyph.Width) / 2, rect.Y + (rect.Height - glyph.Height) / 2);
                System.Windows.Forms.CheckBoxRenderer.DrawCheckBox(g, location, state);
            }
        }

        #endregion

        public ControlDataGrid()
        {
            columns = new DataGridColumnCollection(this);
            groups = new DataGridGroupCollection(this);
            selectedRows = new DataGridSelectedRowsCollection(this);
            selectedRows.CollectionChanged += (sender, e) => SelectedIndicesChanged?.Invoke(this, e);
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            toolTipHelper = new ToolTipHelper(toolTip, this);
            refreshBrushes();
        }

        [DefaultValue(false)]
        public bool AllowRoundedCorners { get; set; }

        [DefaultValue(0)]
        public int RoundedCornerRadius { get; set; }

        /// <summary>
        /// Paints the rows as if the grid had the focus, for a grid in a pop-up whose keyboard
        /// focus stays in a text box.
        /// </summary>
        [DefaultValue(false)]
        public bool FakeFocused { get; set; }

        /// <summary>
        /// Whether the focused row gets the focused look; when off it shows as selected only.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowFocusRectangle { get; set; } = true;

        /// <summary>
        /// The space around a group header's title, beside the expand sign.
        /// </summary>
        [DefaultValue(typeof(Padding), "6, 0, 2, 0")]
        public Padding GroupHeaderSpacing { get; set; } = new Padding(6, 0, 2, 0);

        /// <summary>
        /// The space around a column header's title.
        /// </summary>
        [DefaultValue(typeof(Padding), "4, 0, 4, 0")]
        public Padding ColumnHeaderSpacing { get; set; } = new Padding(4, 0, 4, 0);

        /// <summary>
        /// Whether a row's text takes the colour held in its <see cref="BindingFontColorSelectionProperty"/>.
        /// </summary>
        [DefaultValue(false)]
        public bool UseBindingFontColorSelection { get; set; }

        /// <summary>
        /// Name of the bound property holding a row's text colour (an empty or missing colour keeps the usual one).
        /// </summary>
        [DefaultValue(null)]
        public string BindingFontColorSelectionProperty { get; set; }

        /// <summary>
        /// Whether in single-line view the add-item row saves its text like in multi-line view,
        /// through the setter given to <see cref="SetAddItemRowSaveBindingInMultilineModeSetter{T}"/>.
        /// </summary>
        [DefaultValue(false)]
        public bool UseMultilineStyleAddItemRowInSingleLine { get; set; }

        private LoadMoreType loadMoreMode = LoadMoreType.None;
        private LinkLabel loadMoreLink;

        /// <summary>
        /// Raised when the user clicks the "load more" row while it is shown and clickable.
        /// </summary>
        public event EventHandler<LoadMoreAction> LoadMoreItemsClick;

        /// <summary>
        /// Whether a "load more" row shows at the bottom of the grid: hidden, clickable, or shown
        /// as loading (not clickable).
        /// </summary>
        [DefaultValue(LoadMoreType.None)]
        public LoadMoreType LoadMoreMode
        {
            get { return loadMoreMode; }
            set
            {
                loadMoreMode = value;
                if (loadMoreLink == null)
                {
                    loadMoreLink = new LinkLabel { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleCenter, AutoSize = false, Height = CurrentRowHeight };
                    loadMoreLink.LinkClicked += (sender, e) =>
                    {
                        if (loadMoreMode == LoadMoreType.Show)
                            LoadMoreItemsClick?.Invoke(this, LoadMoreAction.LoadMore);
                    };
                    Controls.Add(loadMoreLink);
                }
                loadMoreLink.Text = value == LoadMoreType.Loading ? RenriVel.Resources.UI_base.Loading : RenriVel.Resources.UI.Controls_base.ShowMore;
                loadMoreLink.Enabled = value == LoadMoreType.Show;
                loadMoreLink.Visible = value != LoadMoreType.None;
            }
        }

        private Action<object, object> addItemRowSaveBindingInMultilineModeSetter;

        /// <summary>
        /// Sets how the text typed into the add-item row in multi-line view is stored into the new item.
        /// </summary>
        public void SetAddItemRowSaveBindingInMultilineModeSetter<T>(Action<T, object> setter)
        {
            addItemRowSaveBindingInMultilineModeSetter = setter == null ? null : (item, value) =>
            {
                if (item is T typed)
                    setter(typed, value);
            };
        }

        /// <summary>
        /// Whether the bound value of the column is true for every row (what a header check box shows).
        /// </summary>
        private bool allRowsChecked(DataGridColumn column)
        {
            if (dataSource == null || dataSource.Count == 0)
            {
                return false;
            }
            foreach (object item in dataSource)
            {
                if (!Equals(getColumnBindingValue(column, item), true))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A click on a header check box checks every row, or unchecks them all when all are checked.
        /// </summary>
        private void toggleHeaderCheckBox(DataGridColumn column)
        {
            bool check = !allRowsChecked(column);
            if (dataSource != null && column.BindingValueSetter != null)
            {
                foreach (object item in dataSource)
                {
                    column.BindingValueSetter(item, check);
                }
            }
            InvalidateWithCheck();
        }

        /// <summary>
        /// Whether the grid style's row lines are drawn under multi-line rows.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowGridInMultilineMode { get; set; } = true;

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

        private bool autoHideVerticalScrollbar = true;

        /// <summary>
        /// Whether the vertical scroll bar hides while all rows fit; otherwise it always shows.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoHideVerticalScrollbar
        {
            get { return autoHideVerticalScrollbar; }
            set
            {
                autoHideVerticalScrollbar = value;
                refreshScrollbars();
            }
        }

        /// <summary>Whether the grid paints through an off-screen buffer.</summary>
        [DefaultValue(true)]
        public bool UseDoubleBuffering
        {
            get { return GetStyle(ControlStyles.OptimizedDoubleBuffer); }
            set { SetStyle(ControlStyles.OptimizedDoubleBuffer, value); }
        }

        /// <summary>
        /// Height of a row: in multi-line mode the margins plus the lines of the layout, otherwise
        /// the scaled row height.
        /// </summary>
        public int CurrentRowHeight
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

        /// <summary>
        /// CurrentRowHeight before display scaling, as the row layouts in design units need it.
        /// </summary>
        public int CurrentRowHeightUnscaled
        {
            get
            {
                if (multiLine)
                {
                    return 2 * multilineVerticalMargin + multilineLineHeight * Math.Max(1, multilineMaxNumberOfLines);
                }
                return Math.Max(1, rowHeight);
            }
        }

        internal int CurrentGroupHeaderHeight
        {
            get { return Math.Max(1, DisplaySettingsManager.Instance.Scale(groupHeaderHeight)); }
        }

        /// <summary>
        /// Height of the column header strip as shown: 0 when the header is hidden.
        /// </summary>
        internal int ShownColumnHeaderHeight
        {
            get { return showColumnHeader ? DisplaySettingsManager.Instance.Scale(columnHeaderHeight) : 0; }
        }

        /// <summary>
        /// Y where the rows start: below the header and below the add-item row when it shows.
        /// </summary>
        public int ContentVerticalStart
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
        /// Number of items the grid shows (kept in step with the data source's changes).
        /// </summary>
        public int ItemsCount
        {
            get { return itemsCount; }
        }

        /// <summary>
        /// Number of rows shown: the items, and with grouping the group headers and the items of the
        /// expanded groups.
        /// </summary>
        public int RowCount
        {
            get { return rowCount; }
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
            itemsCount = dataSource == null ? 0 : dataSource.Count;
            selectedRows.BeginUpdate();
            clearSelectedIndicesAndTagDirtyRows();
            focusedRow = dataSource != null && dataSource.Count > 0 ? 0 : -1;
            hoveredRow = -1;
            selectionMark = focusedRow;
            vScrollBarCachedValue = 0;
            verticalLineOffset = 0;
            if (ResetHorizontalScrollbarOnDataSourceChange)
                hScrollBar.Value = hScrollBarCachedValue = 0;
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
                    if (!(UseGroupsInCurrentView && handleGroupsAutomatically))
                    {
                        // The rows (and the virtual groups of a sorted view) follow the change.
                        itemCollectionView_CollectionChanged_AddRemove(e, oldFocusedRow, true);
                        break;
                    }
                    goto default;
                default:
                    // Replace, move, reset and changes to groups built from a binding: the rows
                    // are rebuilt from the data source.
                    SetRefreshDataBindingFlag();
                    itemsCount = dataSource == null ? 0 : dataSource.Count;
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
        private object getPropertyValue(object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            if (groupKeySelector != null && propertyName == GroupKeySelectorBinding)
            {
                return groupKeySelector(item);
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

        internal void InvalidateWithCheck()
        {
            if (DrawingEnabled)
            {
                Invalidate();
            }
        }

        internal void InvalidateWithCheck(Rectangle rectangle)
        {
            if (DrawingEnabled)
            {
                Invalidate(rectangle);
            }
        }

        internal void InvalidateWithCheck(int row) => InvalidateWithCheck(getRowBounds(row));

        #endregion

        #region scrolling

        private bool isVScrollBarNeeded()
        {
            if (dataSource == null)
            {
                return false;
            }
            int height = 0;
            int available = Math.Max(0, ClientSize.Height - ContentVerticalStart);
            for (int row = 0; row <= LastRow; row++)
            {
                height += GetRowHeight(row);
                if (height > available)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets range, page and position of both scrollbars from the rows and columns, shows or
        /// hides them, and refreshes the cached visible items. Put off while an update runs.
        /// </summary>
        private void refreshScrollbars()
        {
            if (!DrawingEnabled || vScrollBar == null)
            {
                scrollbarsRefreshNeeded = true;
                return;
            }
            scrollbarsRefreshNeeded = false;

            if (automaticallyResizeColumnsToFit && !multiLine)
            {
                ResizeColumnsToFit();
            }

            bool vNeeded = (scrollBars == ScrollBars.Both || scrollBars == ScrollBars.Vertical) && (!autoHideVerticalScrollbar || isVScrollBarNeeded());
            bool hNeeded = (scrollBars == ScrollBars.Both || scrollBars == ScrollBars.Horizontal) && !multiLine && !automaticallyResizeColumnsToFit
                && ContentWidth > ClientSize.Width - (vNeeded ? vScrollBar.Width : 0);

            hScrollBar.Visible = hNeeded;
            if (hNeeded)
            {
                hScrollBar.SetBounds(0, ClientSize.Height - hScrollBar.Height, ClientSize.Width - (vNeeded ? vScrollBar.Width : 0), hScrollBar.Height);
                hScrollBar.Minimum = 0;
                hScrollBar.Maximum = Math.Max(0, ContentWidth - 1);
                hScrollBar.LargeChange = Math.Max(1, calculateHScrollbarLargeChange());
                hScrollBarCachedValue = Math.Max(0, Math.Min(hScrollBarCachedValue, hScrollBar.Maximum - hScrollBar.LargeChange + 1));
                hScrollBar.Value = hScrollBarCachedValue;
            }
            else
            {
                hScrollBarCachedValue = 0;
            }

            vScrollBar.Visible = vNeeded;
            if (vNeeded)
            {
                vScrollBar.SetBounds(ClientSize.Width - vScrollBar.Width, ShownColumnHeaderHeight, vScrollBar.Width, ClientSize.Height - ShownColumnHeaderHeight - (hNeeded ? hScrollBar.Height : 0));
                vScrollBar.Minimum = 0;
                vScrollBar.Maximum = vScrollBarCachedMaximum;
                vScrollBarCachedLargeChange = Math.Max(1, calculateVScrollBarLargeChange());
                vScrollBar.LargeChange = vScrollBarCachedLargeChange;
                vScrollBarCachedValue = Math.Max(0, Math.Min(vScrollBarCachedValue, vScrollBarCachedMaximum - vScrollBarCachedLargeChange + 1));
                vScrollBar.Value = vScrollBarCachedValue;
            }
            else
            {
                vScrollBarCachedLargeChange = Math.Max(1, VisibleRowsCount);
                vScrollBarCachedValue = 0;
                verticalLineOffset = 0;
            }

            handleVisibleItemsChange();
            InvalidateWithCheck();
        }

        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (currentOperation == DataGridOperation.CellEditing)
            {
                saveCurrentlyEditedValue();
            }
            if (vScrollBarCachedValue != e.NewValue)
            {
                vScrollBarCachedValue = e.NewValue;
                verticalLineOffset = 0;
                handleVisibleItemsChange();
                InvalidateWithCheck();
            }
        }

        private void vScrollBar_MouseMove(object sender, MouseEventArgs e)
        {
            // Over the scrollbar the rows are not hovered.
            resetHover();
        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (currentOperation == DataGridOperation.CellEditing)
            {
                saveCurrentlyEditedValue();
            }
            if (hScrollBarCachedValue != e.NewValue)
            {
                hScrollBarCachedValue = e.NewValue;
                InvalidateWithCheck();
            }
        }

        /// <summary>
        /// Scrolls by a row while a drag holds the pointer near the top or bottom edge.
        /// </summary>
        private void timerScroll_Tick(object sender, EventArgs e)
        {
            Point clientCoordinates = PointToClient(Cursor.Position);
            if (clientCoordinates.Y <= DRAGDROPSCROLLHEIGHT && vScrollBarCachedValue > 0)
            {
                TopItemRow = vScrollBarCachedValue - 1;
            }
            else if (clientCoordinates.Y >= Height - DRAGDROPSCROLLHEIGHT && vScrollBarCachedValue < vScrollBarCachedMaximum - vScrollBarCachedLargeChange + 1)
            {
                TopItemRow = vScrollBarCachedValue + 1;
            }
            else
            {
                timerScroll.Stop();
            }
        }

        /// <summary>
        /// Scrolls the focused row into view; returns whether it scrolled.
        /// </summary>
        public bool EnsureVisible()
        {
            return EnsureVisibleRow(focusedRow);
        }

        /// <summary>
        /// Scrolls so that <paramref name="rowIndex"/> is fully visible; returns whether it scrolled.
        /// </summary>
        public bool EnsureVisibleRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex > LastRow)
            {
                return false;
            }
            int oldValue = vScrollBarCachedValue;
            int oldOffset = verticalLineOffset;
            if (rowIndex < vScrollBarCachedValue || (rowIndex == vScrollBarCachedValue && verticalLineOffset > 0))
            {
                vScrollBarCachedValue = rowIndex;
                verticalLineOffset = 0;
            }
            else if (rowIndex > lastFullyVisibleRow)
            {
                if (UseGroupsInCurrentView)
                {
                    int height = 0;
                    int top = rowIndex;
                    while (top >= 0 && height + GetRowHeight(top) <= cellSpaceHeight)
                    {
                        height += GetRowHeight(top);
                        top--;
                    }
                    vScrollBarCachedValue = Math.Min(rowIndex, top + 1);
                }
                else
                {
                    vScrollBarCachedValue = Math.Max(0, rowIndex - Math.Max(1, VisibleRowsCount) + 1);
                }
                verticalLineOffset = 0;
            }
            if (oldValue == vScrollBarCachedValue && oldOffset == verticalLineOffset)
            {
                return false;
            }
            refreshScrollbars();
            return true;
        }

        /// <summary>
        /// Scrolls horizontally so that the column at display position
        /// <paramref name="displayIndex"/> is visible.
        /// </summary>
        public void EnsureVisibleColumn(int displayIndex)
        {
            if (!hScrollBar.Visible || displayIndex < 0 || displayIndex >= columns.Count)
            {
                return;
            }
            int left = 0;
            DataGridColumn column = null;
            foreach (DataGridColumn col in columns)
            {
                if (col.DisplayIndex == displayIndex)
                {
                    column = col;
                    break;
                }
                left += col.Width;
            }
            if (column == null)
            {
                return;
            }
            int offset = horizontalOffset;
            int width = left;
            if (left < offset)
            {
                width = left;
            }
            else if (left + column.Width > offset + totalAvailableWidth)
            {
                width = Math.Min(left, left + column.Width - totalAvailableWidth);
            }
            else
            {
                return;
            }
            width = Math.Max(0, width);
            if (width > hScrollBar.Maximum - hScrollBar.LargeChange + 1)
            {
                width = hScrollBar.Maximum - hScrollBar.LargeChange + 1;
            }
            if (hScrollBarCachedValue != width)
            {
                hScrollBar.Value = hScrollBarCachedValue = width;
                InvalidateWithCheck();
            }
        }

        /// <summary>
        /// Sets the grid's height to its header and rows, no higher than its maximum size.
        /// </summary>
        private void proceedAutoHeight()
        {
            int height = ContentVerticalStart;
            int lastRow = maxAutoHeightRows > 0 ? Math.Min(LastRow, maxAutoHeightRows - 1) : LastRow;
            for (int row = 0; row <= lastRow; row++)
            {
                height += GetRowHeight(row);
            }
            if (hScrollBar.Visible)
            {
                height += hScrollBar.Height;
            }
            height += Height - ClientSize.Height;
            if (MaximumSize.Height > 0)
            {
                height = Math.Min(height, MaximumSize.Height);
            }
            height = Math.Max(height, MinimumSize.Height);
            if (Height != height)
            {
                Height = height;
            }
        }

        #endregion

        #region selection, focus and hover

        /// <summary>
        /// Clears the selection; the rows that were selected are repainted.
        /// </summary>
        private void clearSelectedIndicesAndTagDirtyRows()
        {
            foreach (int row in selectedRows)
            {
                InvalidateWithCheck(getRowBounds(row));
            }
            selectedRows.Clear();
        }

        /// <summary>
        /// Selects the rows between the selection mark and <paramref name="row"/> and only those.
        /// </summary>
        private void setSelectionRange(int row)
        {
            int mark = selectionMark < 0 ? row : selectionMark;
            int from = Math.Min(mark, row);
            int to = Math.Max(mark, row);
            selectedRows.BeginUpdate();
            clearSelectedIndicesAndTagDirtyRows();
            for (int i = Math.Max(0, from); i <= to && i <= LastRow; i++)
            {
                if (allowGroupHeaderSelection || !UseGroupsInCurrentView || !IsGroupHeader(i))
                {
                    selectedRows.Add(i);
                }
            }
            selectedRows.EndUpdate();
            InvalidateWithCheck();
        }

        protected virtual void OnFocusedIndexChanged(DataGridFocusedIndexChangedEventArgs e)
        {
            FocusedIndexChanged?.Invoke(this, e);
        }

        protected virtual void OnHoveredRowChanged(int oldRow, int newRow)
        {
            if (oldRow != newRow)
            {
                HoveredRowChanged?.Invoke(this, new DataGridHoveredRowChangedEventArgs(oldRow, newRow));
            }
        }

        /// <summary>
        /// Forgets the hovered row and cell (when the pointer leaves) and repaints what they covered.
        /// </summary>
        private void resetHover()
        {
            if (lastMouseHoveredRow != -1)
            {
                InvalidateWithCheck(getRowBounds(lastMouseHoveredRow));
            }
            lastMouseHoveredRow = -1;
            lastMouseHoveredColumn = -1;
            columnIndexBeingHovered = -1;
            lastToolTipRow = -1;
            lastToolTipColumn = -1;
            if (ShownColumnHeaderHeight > 0)
            {
                InvalidateWithCheck(new Rectangle(0, 0, Width, ShownColumnHeaderHeight));
            }
            if (hoverSelection && hoveredRow != -1)
            {
                int oldRow = hoveredRow;
                hoveredRow = -1;
                InvalidateWithCheck(getRowBounds(oldRow));
                OnHoveredRowChanged(oldRow, hoveredRow);
            }
        }

        #endregion

        #region geometry and hit testing

        /// <summary>
        /// Bounds of a row in client coordinates (x shifted by the horizontal scroll); empty for a
        /// row outside the data.
        /// </summary>
        private Rectangle getRowBounds(int row)
        {
            if (row == -1 && showAddItemRow)
            {
                return new Rectangle(-horizontalOffset, ShownColumnHeaderHeight, rowWidth, CurrentRowHeight);
            }
            if (row < 0 || row > LastRow)
            {
                return Rectangle.Empty;
            }
            int y = ContentVerticalStart - verticalLineOffset;
            if (UseGroupsInCurrentView)
            {
                if (row >= vScrollBarCachedValue)
                {
                    for (int i = vScrollBarCachedValue; i < row; i++)
                    {
                        y += GetRowHeight(i);
                    }
                }
                else
                {
                    for (int i = row; i < vScrollBarCachedValue; i++)
                    {
                        y -= GetRowHeight(i);
                    }
                }
            }
            else
            {
                y += (row - vScrollBarCachedValue) * CurrentRowHeight;
            }
            return new Rectangle(-horizontalOffset, y, rowWidth, GetRowHeight(row));
        }

        /// <summary>
        /// Bounds of the cell of <paramref name="column"/> in <paramref name="rowIndex"/>, in
        /// client coordinates; <paramref name="padded"/> takes off the column's cell spacing.
        /// </summary>
        public Rectangle GetCellBounds(DataGridColumn column, int rowIndex, bool padded)
        {
            Rectangle rowBounds = getRowBounds(rowIndex);
            // The add-item row of a multi-line list is one text across the row; its text goes to the
            // multi-line setter (getMultilineCellBounds takes shown rows only).
            if (rowIndex == -1 && (multiLine || UseMultilineStyleAddItemRowInSingleLine))
            {
                return rowBounds;
            }
            if (multiLine)
            {
                return getMultilineCellBounds(column, rowIndex, rowBounds);
            }
            int x = rowBounds.X;
            foreach (DataGridColumn col in columns)
            {
                if (col == column)
                {
                    break;
                }
                x += col.Width;
            }
            Rectangle bounds = new Rectangle(x, rowBounds.Y, column.Width, rowBounds.Height);
            if (padded)
            {
                bounds = new Rectangle(bounds.X + column.CellSpacing.Left, bounds.Y + column.CellSpacing.Top,
                    Math.Max(0, bounds.Width - column.CellSpacing.Horizontal), Math.Max(0, bounds.Height - column.CellSpacing.Vertical));
            }
            return bounds;
        }

        /// <summary>
        /// Cell bounds cut to the part of the client area the rows use.
        /// </summary>
        private Rectangle getClientCellBounds(DataGridColumn column, int rowIndex, bool padded)
        {
            Rectangle bounds = GetCellBounds(column, rowIndex, padded);
            bounds.Intersect(new Rectangle(0, ContentVerticalStart, totalAvailableWidth, cellSpaceHeight));
            return bounds;
        }

        /// <summary>
        /// Position (Index) of the column under <paramref name="location"/>, -1 when none; with
        /// <paramref name="includeHeader"/> the header strip counts too.
        /// </summary>
        private int getColumnIndex(Point location, bool includeHeader)
        {
            if (!includeHeader && location.Y < ContentVerticalStart)
            {
                return -1;
            }
            if (location.X >= totalAvailableWidth)
            {
                return -1;
            }
            int x = -horizontalOffset;
            for (int i = 0; i < columns.Count; i++)
            {
                int width = i == columns.Count - 1 ? Math.Max(columns[i].Width, totalAvailableWidth - x) : columns[i].Width;
                if (location.X >= x && location.X < x + width)
                {
                    return i;
                }
                x += columns[i].Width;
            }
            return -1;
        }

        /// <summary>
        /// The column under <paramref name="location"/> (header strip included), null when none.
        /// </summary>
        public DataGridColumn GetColumn(Point location)
        {
            int index = getColumnIndex(location, true);
            return index < 0 ? null : columns[index];
        }

        /// <summary>
        /// Display position the dragged column would take if dropped at <paramref name="location"/>.
        /// </summary>
        private int getColumnIndexForColumnReordering(Point location)
        {
            int x = -horizontalOffset;
            for (int i = 0; i < columns.Count; i++)
            {
                if (location.X < x + columns[i].Width / 2)
                {
                    return i;
                }
                x += columns[i].Width;
            }
            return Math.Max(0, columns.Count - 1);
        }

        /// <summary>
        /// Row and column (Index) under <paramref name="location"/> in multi-line mode; -1 for none.
        /// </summary>
        private void getMultilineRowAndColumnIndex(Point location, out int rowIndex, out int columnIndex)
        {
            rowIndex = getRowByY(location.Y);
            columnIndex = -1;
            if (rowIndex < 0)
            {
                return;
            }
            Rectangle rowBounds = getRowBounds(rowIndex);
            foreach (DataGridColumn column in columns)
            {
                if (column.MultiLineContentPosition == null)
                {
                    continue;
                }
                if (getMultilineCellBounds(column, rowIndex, rowBounds).Contains(location))
                {
                    columnIndex = column.Index;
                    return;
                }
            }
        }

        #endregion

        #region cell values, fonts and colours

        /// <summary>
        /// Value of the column at position <paramref name="columnIndex"/> for
        /// <paramref name="boundObject"/>: from the CellNeedText handler when the column uses a
        /// custom binding, otherwise from the bound property.
        /// </summary>
        public object GetCellValue(int columnIndex, object boundObject)
        {
            if (columnIndex < 0 || columnIndex >= columns.Count)
            {
                return null;
            }
            return getCellValue(columns[columnIndex], boundObject);
        }

        private object getCellValue(DataGridColumn column, object boundObject)
        {
            // A column bound to nothing takes its text from the list's handler as a custom bound one.
            bool unbound = column.BindingValueGetter == null && string.IsNullOrEmpty(column.Binding);
            if ((column.UseCustomBinding || unbound) && CellNeedText != null)
            {
                DataGridCellNeedValueEventArgs args = new DataGridCellNeedValueEventArgs(-1, column, boundObject, false);
                CellNeedText(this, args);
                // A custom binding made with SetBinding gives the value where the list has no text of its own.
                if (string.IsNullOrEmpty(args.Value as string) && column.BindingValueGetter != null)
                {
                    return getColumnBindingValue(column, boundObject);
                }
                return args.Value;
            }
            return getColumnBindingValue(column, boundObject);
        }

        /// <summary>
        /// Value of the bound property <paramref name="binding"/> even when the column uses a custom
        /// binding (for editing).
        /// </summary>
        private object GetCellValueForceBinding(int columnIndex, object boundObject, string binding)
        {
            if (!string.IsNullOrEmpty(binding))
            {
                return getPropertyValue(boundObject, binding);
            }
            return GetCellValue(columnIndex, boundObject);
        }

        /// <summary>
        /// Value of the property the column is bound to.
        /// </summary>
        private object getColumnBindingValue(DataGridColumn column, object boundObject)
        {
            if (boundObject == null)
            {
                return null;
            }
            if (column.BindingValueGetter != null)
            {
                return column.BindingValueGetter(boundObject);
            }
            if (refreshDataBindingInfos && dataSource != null)
            {
                refreshDataBindingProperties();
            }
            PropertyInfo property = column.DataBindingPropertyInfo;
            if (property != null && property.DeclaringType != null && property.DeclaringType.IsInstanceOfType(boundObject))
            {
                return property.GetValue(boundObject, null);
            }
            return getPropertyValue(boundObject, column.Binding);
        }

        /// <summary>
        /// Whether the check box of a binding check-box column is enabled for the item.
        /// </summary>
        private object getColumnCheckBoxEnabledBindingValue(DataGridColumn column, object boundObject)
        {
            if (boundObject == null || column.CheckBoxEnabledBindingValueGetter == null)
            {
                return true;
            }
            return column.CheckBoxEnabledBindingValueGetter(boundObject);
        }

        /// <summary>
        /// Text of a cell as shown: the handler's text for custom bound columns, otherwise the bound
        /// value formatted.
        /// </summary>
        public string GetCellText(int columnIndex, object boundObject)
        {
            if (columnIndex < 0 || columnIndex >= columns.Count)
            {
                return string.Empty;
            }
            return GetCellText(columns[columnIndex], boundObject);
        }

        public string GetCellText(DataGridColumn column, object boundObject)
        {
            object value = getCellValue(column, boundObject);
            if (value == null)
            {
                return string.Empty;
            }
            if (value is DateTime dateTime)
            {
                return dateTime == DateTime.MinValue ? string.Empty : dateTime.ToString("g");
            }
            return Convert.ToString(value) ?? string.Empty;
        }

        /// <summary>
        /// Text of a date shown in a column: the column's DateTimeFormat ("[smart]" and "[smart2]":
        /// DateTimeUtils' short forms by the date's distance from today), else the grid's general
        /// date format; DateTime.MinValue shows nothing.
        /// </summary>
        public string GetDateTimeCellText(DataGridColumn column, DateTime dateTime)
        {
            return dateTime == DateTime.MinValue ? string.Empty : column?.DateTimeFormat switch
            {
                "[smart]" => global::RenriVel.DateTimeUtils.DateTimeToString(dateTime),
                "[smart2]" => global::RenriVel.DateTimeUtils.DateTimeToString2(dateTime),
                var format => dateTime.ToString(format ?? "g")
            };
        }

        /// <summary>
        /// Image of a cell: the handler's image for custom bound columns, otherwise the image the
        /// column maps the bound value to (the hover image while the cell is hovered).
        /// </summary>
        public Bitmap GetCellImage(int columnIndex, object boundObject, int rowIndex)
        {
            if (columnIndex < 0 || columnIndex >= columns.Count)
            {
                return null;
            }
            return GetCellImage(columns[columnIndex], boundObject, rowIndex);
        }

        public Bitmap GetCellImage(DataGridColumn column, object boundObject, int rowIndex)
        {
            bool hovered = rowIndex >= 0 && rowIndex == lastMouseHoveredRow && column.Index == lastMouseHoveredColumn;
            if (column.UseCustomBinding && CellNeedImage != null)
            {
                DataGridCellNeedValueEventArgs args = new DataGridCellNeedValueEventArgs(rowIndex, column, boundObject, hovered);
                CellNeedImage(this, args);
                return args.Value as Bitmap;
            }
            if (hovered && column.UseBindingHoverImages)
            {
                object hoverKey = string.IsNullOrEmpty(column.BindingHover) ? getColumnBindingValue(column, boundObject) : getPropertyValue(boundObject, column.BindingHover);
                if (hoverKey != null && column.BindingHoverImages.TryGetValue(hoverKey, out Bitmap hoverImage))
                {
                    return hoverImage;
                }
            }
            if (column.UseBindingImages)
            {
                object key = getColumnBindingValue(column, boundObject);
                if (key != null && column.BindingImages.TryGetValue(key, out Bitmap image))
                {
                    return image;
                }
                return key as Bitmap;
            }
            return column.Image;
        }

        /// <summary>
        /// Font of an item's row: the grid's (CellNeedFont is a cell's, asked with its column).
        /// </summary>
        public Font GetFontForBoundObject(object boundObject)
        {
            return getFontForBoundObject(boundObject);
        }

        private Font getFontForBoundObject(object boundObject)
        {
            return Font;
        }

        /// <summary>
        /// Text colour of an item's row: the handler's colour when CellNeedForegroundColor is
        /// handled, else the grid's.
        /// </summary>
        private Color getFontColorForBoundObject(object boundObject)
        {
            if (boundObject != null && UseBindingFontColorSelection && !string.IsNullOrEmpty(BindingFontColorSelectionProperty)
                && boundObject.GetType().GetProperty(BindingFontColorSelectionProperty)?.GetValue(boundObject, null) is Color bound && !bound.IsEmpty)
            {
                return bound;
            }
            if (boundObject != null && CellNeedForegroundColor != null)
            {
                DataGridCellNeedColorEventArgs args = new DataGridCellNeedColorEventArgs(-1, columns.Count > 0 ? columns[0] : null, boundObject, ForeColor);
                CellNeedForegroundColor(this, args);
                return args.Color;
            }
            return ForeColor;
        }

        private Font selectedFont;

        /// <summary>
        /// Remembers the font the cells are drawn with next (null: the grid's font).
        /// </summary>
        private void selectFont(Graphics g, Font font)
        {
            selectedFont = font ?? Font;
        }

        private int getSelectedFontHeight(Font font)
        {
            return (font ?? selectedFont ?? Font).Height;
        }

        #endregion

        #region public settings used by the partial files

        public event EventHandler<DataGridCellNeedBrushEventArgs> RowNeedBackgroundBrush;
        public event EventHandler<DataGridCellNeedBrushEventArgs> CellNeedBackgroundBrush;

        [DefaultValue(false)]
        public bool UseGroups
        {
            get { return useGroups; }
            set
            {
                useGroups = value;
                refreshGroupMemberships();
                InvalidateWithCheck();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataGridColumn SortColumn
        {
            get { return sortColumn; }
            set
            {
                sortColumn = value;
                refreshGroupMemberships();
                InvalidateWithCheck();
            }
        }

        [DefaultValue(SortOrder.None)]
        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                sortOrder = value;
                refreshGroupMemberships();
                InvalidateWithCheck();
            }
        }

        /// <summary>
        /// When set, the row under the pointer shows as selected.
        /// </summary>
        [DefaultValue(false)]
        public bool HoverSelection
        {
            get { return hoverSelection; }
            set
            {
                hoverSelection = value;
                InvalidateWithCheck();
            }
        }

        /// <summary>
        /// Compares groups when they are sorted; null sorts them by their own order.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Comparison<DataGridGroup> CustomCompareGroupsCallback { get; set; }

        [DefaultValue(null)]
        public ContextMenuStrip ColumnHeaderContextMenuStrip
        {
            get { return columnHeaderContextMenuStrip; }
            set { columnHeaderContextMenuStrip = value; }
        }

        /// <summary>
        /// Menu shown on a right click where no row is.
        /// </summary>
        [DefaultValue(null)]
        public ContextMenuStrip NoDataContextMenuStrip { get; set; }

        /// <summary>
        /// Colour that highlights the highlight words of a cell, and the same on a selected row.
        /// </summary>
        public Color HighLightColor { get; set; } = Color.Yellow;

        public Color SelectedItemHighLightColor { get; set; } = Color.Orange;

        /// <summary>
        /// Columns of the sub-items row shown under an expanded item.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataGridColumnCollection SubItemsColumns
        {
            get { return subItemsColumns ??= new DataGridColumnCollection(this); }
        }

        private DataGridColumnCollection subItemsColumns;

        /// <summary>
        /// Row whose sub-items are expanded under it, -1 when none.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SubItemsExpandedItemRow
        {
            get { return subItemsExpandedItemRow; }
            set
            {
                subItemsExpandedItemRow = value;
                InvalidateWithCheck();
            }
        }

        /// <summary>
        /// Whether <paramref name="row"/> is a sub-items row of the expanded item: the row right
        /// under it.
        /// </summary>
        private bool IsExpandedSubItemRow(int row)
        {
            return subItemsExpandedItemRow >= 0 && row == subItemsExpandedItemRow + 1 && SubItemsColumns.Count > 0;
        }

        #endregion

        #region brushes and shared painting

        /// <summary>
        /// Builds the brushes and pen from the colours (the gradients for the row height).
        /// </summary>
        private void refreshBrushes()
        {
            brushBackColor?.Dispose();
            brushBackColor = new SolidBrush(BackColor);
            brushOddBackColor?.Dispose();
            brushOddBackColor = new SolidBrush(oddItemBackColor);
            penGrid?.Dispose();
            penGrid = new Pen(GridColor) { DashStyle = gridDashStyle };
            SetupBrushes(CurrentRowHeight);
        }

        /// <summary>
        /// Builds the focused, selected and disabled row brushes for rows
        /// <paramref name="height"/> high: solid for one colour, a vertical gradient for two.
        /// </summary>
        private void SetupBrushes(int height)
        {
            height = Math.Max(1, height);
            brushFocusedItem?.Dispose();
            brushFocusedItem = focusedItemBackColor1 == focusedItemBackColor2 ? new SolidBrush(focusedItemBackColor1)
                : new LinearGradientBrush(new Rectangle(0, 0, 100, height), focusedItemBackColor1, focusedItemBackColor2, LinearGradientMode.Vertical);
            brushSelectedItem?.Dispose();
            brushSelectedItem = selectedItemBackColor1 == selectedItemBackColor2 ? new SolidBrush(selectedItemBackColor1)
                : new LinearGradientBrush(new Rectangle(0, 0, 100, height), selectedItemBackColor1, selectedItemBackColor2, LinearGradientMode.Vertical);
            brushDisabledItem?.Dispose();
            brushDisabledItem = disabledItemBackColor1 == disabledItemBackColor2 ? new SolidBrush(disabledItemBackColor1)
                : new LinearGradientBrush(new Rectangle(0, 0, 100, height), disabledItemBackColor1, disabledItemBackColor2, LinearGradientMode.Vertical);
            if (brushFocusedItem is LinearGradientBrush gradient)
            {
                matrixRowElementary = gradient.Transform;
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            refreshBrushes();
        }

        /// <summary>
        /// Brush and colour of a row's background: focused, selected (the disabled look while the
        /// grid has no focus), the odd-row colour, or the grid's background.
        /// </summary>
        private void GetBackgroundBrushAndColor(bool isSelected, bool isRowFocused, bool expandedSubItem, bool isSubItemsExpandedItemRow,
            bool usingOddItemBrush, int index, int height, out Brush brush, out Color backColor)
        {
            if (brushFocusedItem == null)
            {
                SetupBrushes(height);
            }
            bool focused = Focused || FakeFocused;
            if (isRowFocused && focused && ShowFocusRectangle)
            {
                brush = brushFocusedItem;
                backColor = focusedItemBackColor1;
            }
            else if (isSelected || isRowFocused || expandedSubItem || isSubItemsExpandedItemRow)
            {
                brush = focused ? brushSelectedItem : brushDisabledItem;
                backColor = focused ? selectedItemBackColor1 : disabledItemBackColor1;
            }
            else if (usingOddItemBrush && !oddItemBackColor.IsEmpty && oddItemBackColor.A != 0)
            {
                brush = brushOddBackColor;
                backColor = oddItemBackColor;
            }
            else
            {
                brush = brushBackColor;
                backColor = BackColor;
            }
            // A gradient brush is moved to the row, so every row shows the whole gradient.
            if (brush is LinearGradientBrush gradient && matrixRowElementary != null)
            {
                Rectangle rowBounds = getRowBounds(index);
                Matrix matrix = matrixRowElementary.Clone();
                matrix.Translate(0, rowBounds.Y, MatrixOrder.Append);
                gradient.Transform = matrix;
            }
        }

        /// <summary>
        /// The part of a row its background covers: the row, without the grid line at its bottom.
        /// </summary>
        private Rectangle CalcRowBackgroundRect(Rectangle rowBounds, int index)
        {
            int bottomLine = gridStyle > GridStyleFormat.None ? 1 : 0;
            return new Rectangle(rowBounds.X, rowBounds.Y, rowBounds.Width, Math.Max(0, rowBounds.Height - bottomLine));
        }

        internal void drawBackground(Graphics g, Rectangle rowBounds, bool isRowFocused, bool isSelected, bool usingOddItemBrush, int index)
        {
            drawBackground(g, rowBounds, isRowFocused, isSelected, false, false, usingOddItemBrush, index);
        }

        /// <summary>
        /// Paints a row's background with its brush and, for a selected or focused row, its border.
        /// </summary>
        internal void drawBackground(Graphics g, Rectangle rowBounds, bool isRowFocused, bool isSelected, bool expandedSubItem, bool isSubItemsExpandedItemRow, bool usingOddItemBrush, int index)
        {
            GetBackgroundBrushAndColor(isSelected, isRowFocused, expandedSubItem, isSubItemsExpandedItemRow, usingOddItemBrush, index, rowBounds.Height, out Brush brush, out Color backColor);
            Rectangle rect = CalcRowBackgroundRect(rowBounds, index);
            // With UseRoundCorners the selected or focused row is painted with rounded corners.
            bool round = UseRoundCorners && (isSelected || isRowFocused) && rect.Width > 0 && rect.Height > 0;
            int radius = DisplaySettingsManager.Instance.Scale(4);
            if (round)
                g.FillRoundRectangle(brush, rect, radius);
            else
                g.FillRectangle(brush, rect);
            Color border = Focused ? selectedItemBorderColor : disabledItemBorderColor;
            if ((isSelected || isRowFocused) && !border.IsEmpty && border.A != 0 && rect.Width > 0 && rect.Height > 0)
            {
                using (Pen pen = new Pen(border))
                {
                    if (round)
                        g.DrawRoundRectangle(pen, new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1), radius);
                    else
                        g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                }
            }
        }

        /// <summary>
        /// Paints the strip a swiped row uncovers with the grid's background.
        /// </summary>
        private void drawSwipedRowBackground(Graphics g, int index, Rectangle rowBounds, Rectangle uncovered)
        {
            g.FillRectangle(brushBackColor ?? SystemBrushes.Window, uncovered);
        }

        /// <summary>
        /// Draws the selection check box at the start of a row in selecting mode.
        /// </summary>
        private void drawSelectingCheckBox(Graphics g, bool isSelected, Rectangle rowBounds, int width)
        {
            int size = Math.Min(DisplaySettingsManager.Instance.Scale(16), rowBounds.Height);
            int w = Math.Max(width, size);
            Rectangle rect = new Rectangle(rowBounds.X + (w - size) / 2, rowBounds.Y + (rowBounds.Height - size) / 2, size, size);
            checkBoxRenderer.DrawCheckBox(g, rect, isSelected ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
        }

        /// <summary>
        /// Draws a cell's text (underlined on request, with an ellipsis where cut) with the words
        /// to highlight marked in <paramref name="highlightColor"/>.
        /// </summary>
        private void DrawCellWithWinAPI(Graphics g, string text, bool isUnderlined, Rectangle bounds, Color color, SolidBrush backgroundBrush,
            HorizontalAlignment alignment, bool endEllipsis, IEnumerable<string> highlightWords, Color highlightColor)
        {
            if (string.IsNullOrEmpty(text) || bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            Font font = selectedFont ?? Font;
            Font underlinedFont = null;
            if (isUnderlined)
            {
                underlinedFont = new Font(font, font.Style | FontStyle.Underline);
                font = underlinedFont;
            }
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
            flags |= alignment == HorizontalAlignment.Right ? TextFormatFlags.Right : alignment == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
            if (endEllipsis)
            {
                flags |= TextFormatFlags.EndEllipsis;
            }
            if (highlightWords != null && alignment == HorizontalAlignment.Left)
            {
                // The highlighted words get a background of the highlight colour under the text.
                foreach (string word in highlightWords)
                {
                    if (string.IsNullOrEmpty(word))
                    {
                        continue;
                    }
                    int start = text.IndexOf(word, StringComparison.CurrentCultureIgnoreCase);
                    if (start < 0)
                    {
                        continue;
                    }
                    TextFormatFlags measureFlags = TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;
                    int left = start == 0 ? 0 : TextRenderer.MeasureText(g, text.Substring(0, start), font, bounds.Size, measureFlags).Width;
                    int width = TextRenderer.MeasureText(g, text.Substring(start, word.Length), font, bounds.Size, measureFlags).Width;
                    Rectangle highlight = Rectangle.Intersect(bounds, new Rectangle(bounds.X + left + 3, bounds.Y + 1, width, bounds.Height - 2));
                    using (SolidBrush brush = new SolidBrush(highlightColor))
                    {
                        g.FillRectangle(brush, highlight);
                    }
                }
            }
            TextRenderer.DrawText(g, text, font, bounds, color, flags);
            underlinedFont?.Dispose();
        }

        /// <summary>
        /// Paints a column header: background with the sort arrow and/or the caption.
        /// </summary>
        internal void drawDefaultColumnHeader(DrawDataGridColumnHeaderEventArgs e, bool drawBackground, bool drawForeground)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = e.Bounds;
            DataGridColumn column = e.Column;
            if (drawBackground)
            {
                if (bounds.Width > 0 && bounds.Height > 0)
                {
                    bool hovered = column != null && column.DisplayIndex == columnIndexBeingHovered;
                    bool pressed = column != null && column.DisplayIndex == columnIndexBeingClicked && currentOperation != DataGridOperation.ColumnReordering;
                    Color top = pressed ? headerBackColor3 : hovered ? headerBackColor2 : headerBackColor1;
                    Color bottom = pressed ? headerBackColor3 : headerBackColor2;
                    using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(bounds.X, bounds.Y - 1, Math.Max(1, bounds.Width), bounds.Height + 2), top, bottom, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, bounds);
                    }
                    using (Pen pen = new Pen(headerBorderColor))
                    {
                        g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
                        g.DrawLine(pen, bounds.Right - 1, bounds.Top + 3, bounds.Right - 1, bounds.Bottom - 4);
                    }
                }
                if (column != null && column == sortColumn && column.ShowSortArrow && sortOrder != SortOrder.None)
                {
                    Bitmap arrow = sortOrder == SortOrder.Ascending ? bitmapArrowUp : bitmapArrowDown;
                    int size = DisplaySettingsManager.Instance.Scale(7);
                    int x = bounds.Right - size - DisplaySettingsManager.Instance.Scale(6);
                    int y = bounds.Y + (bounds.Height - size / 2) / 2;
                    if (arrow != null)
                    {
                        g.DrawImage(arrow, x, bounds.Y + (bounds.Height - arrow.Height) / 2);
                    }
                    else
                    {
                        Point[] triangle = sortOrder == SortOrder.Ascending
                            ? new[] { new Point(x, y + size / 2), new Point(x + size, y + size / 2), new Point(x + size / 2, y) }
                            : new[] { new Point(x, y), new Point(x + size, y), new Point(x + size / 2, y + size / 2) };
                        using (SolidBrush brush = new SolidBrush(headerBorderColor))
                        {
                            g.FillPolygon(brush, triangle);
                        }
                    }
                }
            }
            if (drawForeground && column != null)
            {
                Rectangle textBounds = new Rectangle(bounds.X + ColumnHeaderSpacing.Left, bounds.Y + ColumnHeaderSpacing.Top, Math.Max(0, bounds.Width - ColumnHeaderSpacing.Horizontal - (column == sortColumn && column.ShowSortArrow ? DisplaySettingsManager.Instance.Scale(12) : 0)), Math.Max(0, bounds.Height - ColumnHeaderSpacing.Vertical));
                if (column.ShowHeaderCheckBox)
                {
                    checkBoxRenderer.DrawCheckBox(g, textBounds, allRowsChecked(column) ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                    return;
                }
                int left = textBounds.X;
                if (column.Image != null)
                {
                    g.DrawImage(column.Image, left, bounds.Y + (bounds.Height - column.Image.Height) / 2, column.Image.Width, column.Image.Height);
                    textBounds.X += column.Image.Width + 2;
                    textBounds.Width = Math.Max(0, textBounds.Width - column.Image.Width - 2);
                }
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
                flags |= column.HorizontalAlign == HorizontalAlignment.Right ? TextFormatFlags.Right : column.HorizontalAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
                TextRenderer.DrawText(g, column.Text, Font, textBounds, ForeColor, flags);
            }
        }

        private Bitmap columnBeingReorderedBuffer;

        /// <summary>
        /// Draws the header of the column being dragged into a bitmap that follows the pointer.
        /// </summary>
        private void createColumnBeingReorderedBuffer(DataGridColumn column)
        {
            columnBeingReorderedBuffer?.Dispose();
            columnBeingReorderedBuffer = null;
            int height = Math.Max(1, ShownColumnHeaderHeight);
            if (column.Width <= 0)
            {
                return;
            }
            columnBeingReorderedBuffer = new Bitmap(column.Width, height);
            using (Graphics g = Graphics.FromImage(columnBeingReorderedBuffer))
            {
                Rectangle bounds = new Rectangle(0, 0, column.Width, height);
                drawDefaultColumnHeader(new DrawDataGridColumnHeaderEventArgs(this, g, column, bounds, bounds), true, true);
            }
        }

        #endregion

        #region columns

        /// <summary>
        /// Runs before the column list changes: an edit in progress is saved.
        /// </summary>
        internal void OnColumnsBeforeChange()
        {
            if (currentOperation == DataGridOperation.CellEditing)
            {
                saveCurrentlyEditedValue();
            }
        }

        /// <summary>
        /// Runs after the column list changed: bindings, multi-line order, widths and scrollbars
        /// follow.
        /// </summary>
        internal void OnColumnsChanged()
        {
            SetRefreshDataBindingFlag();
            if (multiLine)
            {
                resortColumnForMultilineMode();
            }
            if (columnIndexBeingSelected >= columns.Count)
            {
                columnIndexBeingSelected = columns.Count - 1;
            }
            refreshScrollbars();
            InvalidateWithCheck();
        }

        /// <summary>
        /// Shares the available width among the columns by their preferred widths; fixed-width
        /// columns keep their width.
        /// </summary>
        public void ResizeColumnsToFit()
        {
            if (columns.Count == 0)
            {
                return;
            }
            int available = Math.Max(0, ClientSize.Width - (isVScrollBarNeeded() && (scrollBars == ScrollBars.Both || scrollBars == ScrollBars.Vertical) ? vScrollBar.Width : 0));
            int preferred = 0;
            foreach (DataGridColumn column in columns)
            {
                if (column.UseFixedWidth)
                {
                    available -= column.Width;
                }
                else
                {
                    preferred += Math.Max(0, column.PreferredWidth);
                }
            }
            available = Math.Max(0, available);
            DataGridColumn last = null;
            int used = 0;
            foreach (DataGridColumn column in columns)
            {
                if (column.UseFixedWidth)
                {
                    continue;
                }
                int width = preferred > 0 ? (int)((long)available * Math.Max(0, column.PreferredWidth) / preferred) : 0;
                column.Width = Math.Max(minimumColumnWidth, width);
                used += column.Width;
                last = column;
            }
            // Rounding leftovers go to the last resizable column.
            if (last != null && used < available)
            {
                last.Width += available - used;
            }
        }

        private int compareColumnsByMultilineOrder(DataGridColumn column1, DataGridColumn column2)
        {
            DataGridMultiLineContentPosition position1 = column1.MultiLineContentPosition;
            DataGridMultiLineContentPosition position2 = column2.MultiLineContentPosition;
            // Columns without a place come first: the multiline layout takes the last column of
            // the list, or one before a higher line, as the last on its line.
            if (position1 == null || position2 == null)
            {
                return (position2 == null ? 1 : 0) - (position1 == null ? 1 : 0);
            }
            // On its line a column stands at its position's XPosition.
            int result = position1.RowIndex.CompareTo(position2.RowIndex);
            result = result != 0 ? result : position1.XPosition.CompareTo(position2.XPosition);
            return result != 0 ? result : column1.DisplayIndex.CompareTo(column2.DisplayIndex);
        }

        #endregion

        #region cell editing

        private TextBox editControl;
        private DataGridColumn editedColumn;
        private object editedItem;
        private int editedRow = -1;

        /// <summary>
        /// Starts editing the cell of <paramref name="column"/> for <paramref name="item"/> in a text
        /// box over the cell, with <paramref name="value"/> (LoadingValueForEdit may change it); a
        /// typed <paramref name="key"/> replaces the text.
        /// </summary>
        private void enterEditMode(DataGridColumn column, object item, object value, Point location, char key, EditModeEnterSource source)
        {
            if (currentOperation == DataGridOperation.CellEditing)
            {
                saveCurrentlyEditedValue();
            }
            int row = isAddItemRowFocused ? -1 : focusedRow;
            TextBox textBox = new TextBox { BorderStyle = BorderStyle.None, Font = getFontForBoundObject(item) };
            DataGridLoadingValueForEditEventArgs loading = new DataGridLoadingValueForEditEventArgs(row, column, item, value, textBox);
            LoadingValueForEdit?.Invoke(this, loading);
            textBox.Text = key != '\0' ? key.ToString() : Convert.ToString(loading.Value) ?? string.Empty;
            textBox.KeyDown += editControl_KeyDown;
            textBox.Click += editControl_Click;

            editControl = textBox;
            editedColumn = column;
            editedItem = item;
            editedRow = row;
            columnBeingSelected = column;
            currentOperation = DataGridOperation.CellEditing;

            EnsureVisibleColumn(column.DisplayIndex);
            repositionEditControl();
            Controls.Add(textBox);
            textBox.Focus();
            if (key != '\0' || column.EditStyle == EditStyleType.TextBoxWithCursorAtEnd)
            {
                textBox.SelectionStart = textBox.Text.Length;
            }
            else
            {
                textBox.SelectAll();
            }
            InvalidateWithCheck();
        }

        private void editControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = e.SuppressKeyPress = true;
                SaveChangesAndEndEditing();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = e.SuppressKeyPress = true;
                CancelEditingOrAddingARow();
            }
        }

        /// <summary>
        /// Puts the edit box over the edited cell.
        /// </summary>
        private void repositionEditControl()
        {
            if (editControl == null || editedColumn == null)
            {
                return;
            }
            Rectangle bounds = GetCellBounds(editedColumn, editedRow, true);
            editControl.SetBounds(bounds.X, bounds.Y + Math.Max(0, (bounds.Height - editControl.PreferredHeight) / 2), Math.Max(0, bounds.Width), Math.Min(bounds.Height, editControl.PreferredHeight));
        }

        /// <summary>
        /// Saves the edited value into the item (SavingEditedValue may take it over or cancel it)
        /// and ends editing.
        /// </summary>
        private void saveCurrentlyEditedValue()
        {
            if (currentOperation != DataGridOperation.CellEditing || editControl == null)
            {
                return;
            }
            DataGridColumn column = editedColumn;
            object item = editedItem;
            int row = editedRow;
            string text = editControl.Text;
            object oldValue = getColumnBindingValue(column, item);

            DataGridSavingEditedValueEventArgs saving = new DataGridSavingEditedValueEventArgs(row, column, item, text);
            SavingEditedValue?.Invoke(this, saving);
            if (!saving.Cancel && item != null && !Equals(Convert.ToString(oldValue), Convert.ToString(saving.Value)))
            {
                ValueChanging?.Invoke(this, new DataGridValueChangingEventArgs(row, column, item, oldValue));
                PropertyInfo property = string.IsNullOrEmpty(column.Binding) ? null : item.GetType().GetProperty(column.Binding);
                if (row == -1 && (multiLine || UseMultilineStyleAddItemRowInSingleLine) && addItemRowSaveBindingInMultilineModeSetter != null)
                {
                    addItemRowSaveBindingInMultilineModeSetter(item, saving.Value);
                }
                else if (column.BindingValueSetter != null)
                {
                    column.BindingValueSetter(item, saving.Value);
                }
                else if (property != null && property.CanWrite)
                {
                    try
                    {
                        object value = saving.Value;
                        Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        if (value != null && !type.IsInstanceOfType(value))
                        {
                            value = Convert.ChangeType(value, type, System.Globalization.CultureInfo.CurrentCulture);
                        }
                        property.SetValue(item, value, null);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException || ex is TargetInvocationException)
                    {
                        DataGridSetPropertyErrorHandlerEventArgs error = new DataGridSetPropertyErrorHandlerEventArgs(ex);
                        SetPropertyError?.Invoke(this, error);
                    }
                }
                if (isAddItemRowFocused)
                {
                    itemToAddWasModified = true;
                }
                ValueChanged?.Invoke(this, new DataGridValueChangedEventArgs(row, column, item, saving.Value, ValueChangeType.Modify));
            }
            cancelCurrentEditation();
        }

        /// <summary>
        /// Ends editing without saving: the edit box goes away.
        /// </summary>
        private void cancelCurrentEditation()
        {
            TextBox textBox = editControl;
            editControl = null;
            editedColumn = null;
            editedItem = null;
            editedRow = -1;
            if (currentOperation == DataGridOperation.CellEditing)
            {
                currentOperation = columnIndexBeingSelected >= 0 ? DataGridOperation.CellSelected : DataGridOperation.Browsing;
            }
            if (textBox != null)
            {
                bool hadFocus = textBox.Focused;
                Controls.Remove(textBox);
                textBox.Dispose();
                if (hadFocus)
                {
                    Focus();
                }
            }
            InvalidateWithCheck();
        }

        public void SaveChanges()
        {
            saveCurrentlyEditedValue();
        }

        public void CancelChanges()
        {
            cancelCurrentEditation();
        }

        #endregion

        #region add-item row

        /// <summary>
        /// Asks NeedItemToAdd for a fresh item for the add-item row.
        /// </summary>
        private void createNewItemToAdd()
        {
            DataGridNeedItemToAddEventArgs args = new DataGridNeedItemToAddEventArgs();
            NeedItemToAdd?.Invoke(this, args);
            itemToAdd = args.Item;
            itemToAddWasModified = false;
        }

        /// <summary>
        /// Drops what was typed into the add-item row and leaves it.
        /// </summary>
        public void ClearAddItemRow()
        {
            if (currentOperation == DataGridOperation.CellEditing)
            {
                cancelCurrentEditation();
            }
            isAddItemRowFocused = false;
            createNewItemToAdd();
            InvalidateWithCheck(getRowBounds(-1));
        }

        /// <summary>
        /// Adds the item of the add-item row (AddingNewItem may add it itself); with
        /// <paramref name="stayOnAddItemRow"/> the add-item row keeps the focus with a new item.
        /// </summary>
        private void AddNewItemFromAddItemRow(bool stayOnAddItemRow)
        {
            if (itemToAdd == null)
            {
                ClearAddItemRow();
                return;
            }
            DataGridAddingNewItemEventArgs args = new DataGridAddingNewItemEventArgs(itemToAdd);
            AddingNewItem?.Invoke(this, args);
            object added = args.AddedItem;
            if (added == null && !args.FailedToAdd && dataSource != null && !dataSource.IsReadOnly && !dataSource.IsFixedSize)
            {
                dataSource.Add(itemToAdd);
                added = itemToAdd;
            }
            lastAdditionTimeStamp = DateTime.Now;
            createNewItemToAdd();
            isAddItemRowFocused = stayOnAddItemRow;
            if (added != null && !stayOnAddItemRow && dataSource != null)
            {
                int index = dataSource.IndexOf(added);
                if (index >= 0)
                {
                    focusedRow = selectionMark = GetRowFromDataSourceIndex(index, true);
                }
            }
            InvalidateWithCheck();
        }

        #endregion

        #region multi-line rows

        /// <summary>
        /// Paints a row in multi-line mode: the background, then each column that has a multi-line
        /// position, its image or its text in the place its position gives.
        /// </summary>
        private void drawMultiLineRow(DataGridOwnerDrawRowEventArgs args)
        {
            Graphics g = args.Graphics;
            Rectangle rowBounds = args.Bounds;
            bool usingOdd = args.IsOddItem && useOddItemBackColorMultiLine;
            if (args.IsSelected || args.IsFocused || usingOdd)
            {
                drawBackground(g, rowBounds, args.IsFocused, args.IsSelected, usingOdd, args.RowIndex);
            }
            // The add-item row (-1) has no multi-line cells (getMultilineCellBounds takes shown rows only).
            if (args.BoundObject == null || args.RowIndex < 0)
            {
                return;
            }
            Color defaultColor = (args.IsSelected || args.IsFocused) && Focused ? selectedItemForeColor : getFontColorForBoundObject(args.BoundObject);
            foreach (DataGridColumn column in columnsSortedForMultilineMode)
            {
                DataGridMultiLineContentPosition position = column.MultiLineContentPosition;
                if (position == null)
                {
                    continue;
                }
                Rectangle cellBounds = getMultilineCellBounds(column, args.RowIndex, rowBounds, false, g);
                if (cellBounds.Width <= 0 || cellBounds.Height <= 0)
                {
                    continue;
                }
                if (column.UseBindingImages)
                {
                    Bitmap image = GetCellImage(column, args.BoundObject, args.RowIndex);
                    if (image != null)
                    {
                        g.DrawImage(image, cellBounds.X, cellBounds.Y + (cellBounds.Height - image.Height) / 2, image.Width, image.Height);
                    }
                    continue;
                }
                string text = GetCellText(column, args.BoundObject);
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }
                Color color = defaultColor;
                if (!((args.IsSelected || args.IsFocused) && Focused) && !position.Color.IsEmpty)
                {
                    color = position.Color;
                }
                Font font = args.Font ?? Font;
                if (CellNeedFont != null)
                {
                    DataGridCellNeedFontEventArgs fontArgs = new DataGridCellNeedFontEventArgs(args.RowIndex, column, args.BoundObject, font);
                    CellNeedFont(this, fontArgs);
                    font = fontArgs.Font ?? font;
                }
                TextRenderer.DrawText(g, text, font, cellBounds, color, position.TextFlags | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
            if (gridStyle > GridStyleFormat.None && ShowGridInMultilineMode && !args.IsSelected && !args.IsFocused && penGrid != null)
            {
                g.DrawLine(penGrid, rowBounds.Left, rowBounds.Bottom - 1, rowBounds.Right, rowBounds.Bottom - 1);
            }
        }

        #endregion

        #region mouse, keyboard and focus

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            lastClickLocation = new Point(e.X + horizontalOffset, e.Y);
            lastMouseButtonsClicked = e.Button;
            mouseClickAlreadyHandled = false;
            multilineHeaderBeingClicked = false;
            columnIndexBeingClicked = -1;
            toolTipHelper.Hide();

            if (e.Y >= 0 && e.Y < ShownColumnHeaderHeight)
            {
                if (multiLine)
                {
                    multilineHeaderBeingClicked = true;
                    InvalidateWithCheck();
                }
                else
                {
                    // A press on a header border starts resizing the column left of it; elsewhere
                    // the header is pressed (click, sort or reorder on release or drag).
                    int colX = -horizontalOffset;
                    for (int i = 0; i < columns.Count; i++)
                    {
                        DataGridColumn col = columns[i];
                        colX += col.Width;
                        if (e.Button == MouseButtons.Left && !col.UseFixedWidth && e.X >= colX - columnResizeTolerance && e.X <= colX + columnResizeTolerance)
                        {
                            if (currentOperation == DataGridOperation.CellEditing)
                            {
                                saveCurrentlyEditedValue();
                            }
                            columnIndexBeingResized = i;
                            columnsBeforeColumnResize = new DataGridColumn[columns.Count];
                            for (int j = 0; j < columns.Count; j++)
                            {
                                columnsBeforeColumnResize[j] = new DataGridColumn(columns[j]) { Width = columns[j].Width, PreferredWidth = columns[j].PreferredWidth };
                            }
                            lastClickLocation = new Point(e.X, e.Y);
                            currentOperation = DataGridOperation.ColumnResizing;
                            base.OnMouseDown(e);
                            return;
                        }
                    }
                    columnIndexBeingClicked = getColumnIndex(e.Location, true);
                    InvalidateWithCheck(new Rectangle(0, 0, Width, ShownColumnHeaderHeight));
                }
                base.OnMouseDown(e);
                return;
            }

            int rowIndex = getRowByY(e.Y);
            if (rowIndex >= 0 && !multiLine)
            {
                int columnIndex = getColumnIndex(e.Location, false);
                if (columnIndex >= 0 && columns[columnIndex].IsButton)
                {
                    // A press on a button column is answered on release (OnMouseUp) and does not
                    // change the selection.
                    columnIndexBeingClicked = columnIndex;
                    mouseClickAlreadyHandled = true;
                    base.OnMouseDown(e);
                    return;
                }
            }

            // The selection follows the press; a press on a selected row of a multi-selection
            // waits for the release so the rows can be dragged together.
            if (!(rowIndex >= 0 && selectedRows.Contains(rowIndex) && selectedRows.Count > 1 && Control.ModifierKeys == Keys.None))
            {
                handleMouseClick(e, MouseClickSource.MouseDown);
                mouseClickAlreadyHandled = true;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Focuses and selects the row under the pointer (Shift: the range from the mark, Ctrl:
        /// toggles the row), selects the cell, raises CellClicked, and on a click where no row is
        /// raises NoDataLocationClicked or opens the no-data menu.
        /// </summary>
        private void handleMouseClick(MouseEventArgs e, MouseClickSource source)
        {
            int rowIndex;
            int columnIndex;
            if (multiLine)
            {
                getMultilineRowAndColumnIndex(e.Location, out rowIndex, out columnIndex);
            }
            else
            {
                rowIndex = getRowByY(e.Y);
                columnIndex = getColumnIndex(e.Location, false);
            }

            if (showAddItemRow && e.Y >= ShownColumnHeaderHeight && e.Y < ContentVerticalStart)
            {
                // The add-item row lies above the content, where the content's hit test finds no column.
                columnIndex = getColumnIndex(e.Location, true);
                if (!isAddItemRowFocused)
                {
                    isAddItemRowFocused = true;
                    focusedRow = -1;
                    clearSelectedIndicesAndTagDirtyRows();
                    createNewItemToAdd();
                }
                columnIndexBeingSelected = columnIndex;
                columnBeingSelected = columnIndex >= 0 ? columns[columnIndex] : null;
                editColumnOnTimerTick = columnIndex >= 0 && columns[columnIndex].EditMode != EditModeType.ReadOnly;
                lastClickedRow = -1;
                timerDoubleClick.Interval = Math.Max(1, SystemInformation.DoubleClickTime);
                timerDoubleClick.Start();
                InvalidateWithCheck();
                return;
            }

            if (rowIndex < 0)
            {
                if (source == MouseClickSource.MouseUp || e.Button == MouseButtons.Left)
                {
                    NoDataLocationClicked?.Invoke(this, new DataGridNoDataLocationClickedEventArgs(e.Location, e.Button));
                    if (e.Button == MouseButtons.Right && source == MouseClickSource.MouseUp && NoDataContextMenuStrip != null)
                    {
                        NoDataContextMenuStrip.Show(this, e.Location);
                    }
                }
                return;
            }

            if (isAddItemRowFocused)
            {
                if (itemToAddWasModified)
                {
                    AddNewItemFromAddItemRow(false);
                }
                else
                {
                    ClearAddItemRow();
                }
            }
            if (currentOperation == DataGridOperation.CellEditing)
            {
                saveCurrentlyEditedValue();
            }

            bool wasFocused = rowIndex == focusedRow;
            bool rightButton = e.Button == MouseButtons.Right;
            selectedRows.BeginUpdate();
            if (!rightButton && (Control.ModifierKeys & Keys.Shift) != 0 && multiSelect)
            {
                focusedRow = rowIndex;
                setSelectionRange(rowIndex);
            }
            else if (!rightButton && (Control.ModifierKeys & Keys.Control) != 0 && multiSelect)
            {
                focusedRow = rowIndex;
                selectionMark = rowIndex;
                if (selectedRows.Contains(rowIndex))
                {
                    selectedRows.Remove(rowIndex);
                }
                else
                {
                    selectedRows.Add(rowIndex);
                }
            }
            else if (!(rightButton && selectedRows.Contains(rowIndex)))
            {
                focusedRow = rowIndex;
                selectionMark = rowIndex;
                clearSelectedIndicesAndTagDirtyRows();
                if (allowGroupHeaderSelection || !UseGroupsInCurrentView || !IsGroupHeader(rowIndex))
                {
                    selectedRows.Add(rowIndex);
                }
            }
            else
            {
                focusedRow = rowIndex;
            }
            selectedRows.EndUpdate();

            if (!fullRowSelect && columnIndex >= 0 && columns[columnIndex].AllowSelection && !rightButton)
            {
                // A second click on the selected cell of the focused row edits it once the
                // double-click time has passed without a second click.
                editColumnOnTimerTick = wasFocused && columnIndex == columnIndexBeingSelected && columns[columnIndex].EditMode != EditModeType.ReadOnly;
                columnIndexBeingSelected = columnIndex;
                columnBeingSelected = columns[columnIndex];
                currentOperation = DataGridOperation.CellSelected;
                if (editColumnOnTimerTick)
                {
                    lastClickedRow = rowIndex;
                    timerDoubleClick.Interval = Math.Max(1, SystemInformation.DoubleClickTime);
                    timerDoubleClick.Start();
                }
            }

            EnsureVisibleRow(rowIndex);
            InvalidateWithCheck();
            if (!wasFocused)
            {
                OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Mouse));
            }

            // A left click on a bound check box that is enabled for the item flips it through the
            // column's setter, as the header check box does for every row.
            if (!rightButton && columnIndex >= 0 && columns[columnIndex].UseBindingCheckBox && columns[columnIndex].BindingValueSetter != null)
            {
                DataGridColumn column = columns[columnIndex];
                object item = getBoundObject(rowIndex);
                if (item != null && Equals(getColumnCheckBoxEnabledBindingValue(column, item), true))
                {
                    object oldValue = getColumnBindingValue(column, item);
                    ValueChanging?.Invoke(this, new DataGridValueChangingEventArgs(rowIndex, column, item, oldValue));
                    column.BindingValueSetter(item, !Equals(oldValue, true));
                    ValueChanged?.Invoke(this, new DataGridValueChangedEventArgs(rowIndex, column, item, !Equals(oldValue, true), ValueChangeType.Modify));
                    InvalidateWithCheck();
                }
            }

            if (CellClicked != null && columnIndex >= 0)
            {
                Rectangle cellBounds = GetCellBounds(columns[columnIndex], rowIndex, false);
                CellClicked(this, new DataGridCellClickedEventArgs(columns[columnIndex], rowIndex, cellBounds, getRowBounds(rowIndex), e.Button, getBoundObject(rowIndex),
                    new Point(e.X - cellBounds.X, e.Y - cellBounds.Y)));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            timerDoubleClick.Stop();
            editColumnOnTimerTick = false;
            if (e.Y >= ContentVerticalStart && CellDoubleClicked != null)
            {
                int rowIndex;
                int columnIndex;
                if (multiLine)
                {
                    getMultilineRowAndColumnIndex(e.Location, out rowIndex, out columnIndex);
                }
                else
                {
                    rowIndex = getRowByY(e.Y);
                    columnIndex = getColumnIndex(e.Location, false);
                }
                if (rowIndex >= 0)
                {
                    DataGridColumn column = columnIndex >= 0 ? columns[columnIndex] : null;
                    Rectangle bounds = column != null ? GetCellBounds(column, rowIndex, false) : getRowBounds(rowIndex);
                    CellDoubleClicked(this, new DataGridCellClickedEventArgs(column, rowIndex, bounds, getRowBounds(rowIndex), e.Button, getBoundObject(rowIndex),
                        new Point(e.X - bounds.X, e.Y - bounds.Y)));
                }
            }
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Pastes the clipboard's text into the cell being edited; returns whether it did.
        /// </summary>
        public bool Paste()
        {
            if (currentOperation == DataGridOperation.CellEditing && editControl != null && Clipboard.ContainsText())
            {
                editControl.Paste();
                return true;
            }
            return false;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (currentOperation == DataGridOperation.CellEditing)
            {
                repositionEditControl();
            }
            refreshScrollbars();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            SetupBrushes(CurrentRowHeight);
            refreshScrollbars();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            InvalidateWithCheck();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            InvalidateWithCheck();
        }

        /// <summary>
        /// The input keys move the focused and selected row: a row, a page, or to the first or last row.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || e.Modifiers != Keys.None)
            {
                return;
            }
            int page = Math.Max(1, VisibleRowsCount - 1);
            switch (e.KeyCode)
            {
                case Keys.Down: SelectNext(); break;
                case Keys.Up: SelectPrevious(); break;
                case Keys.Home: SelectFirst(); break;
                case Keys.End: SelectLast(); break;
                case Keys.PageDown: selectRow(firstSelectableRow(Math.Min(LastRow, focusedRow + page), -1)); break;
                case Keys.PageUp: selectRow(firstSelectableRow(Math.Max(0, focusedRow - page), 1)); break;
                default: return;
            }
            e.Handled = true;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        #endregion

        #region painting

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!DrawingEnabled)
            {
                return;
            }
            Graphics g = e.Graphics;
            g.FillRectangle(brushBackColor ?? SystemBrushes.Window, ClientRectangle);
            int contentWidth = ContentWidth;
            int x = -horizontalOffset;

            // The rows, from the top row down to the bottom of the view.
            if (dataSource != null && columns.Count > 0 && RowCount > 0)
            {
                Region clip = g.Clip;
                g.SetClip(new Rectangle(0, ContentVerticalStart, totalAvailableWidth, Math.Max(0, cellSpaceHeight)));
                int y = ContentVerticalStart - verticalLineOffset;
                ColumnCache cache = null;
                for (int row = vScrollBarCachedValue; row <= LastRow && y < ClientSize.Height; row++)
                {
                    int height = GetRowHeight(row);
                    Rectangle rowBounds = new Rectangle(x, y, rowWidth, height);
                    if (rowBounds.IntersectsWith(e.ClipRectangle))
                    {
                        if (UseGroupsInCurrentView && IsGroupHeader(row, out DataGridGroup group))
                        {
                            drawGroupHeaderRow(g, row, group, rowBounds);
                        }
                        else
                        {
                            // Every row of one paint shows the same columns, so the column cache
                            // made for the first row serves them all.
                            cache = drawRowToGraphicsCached(g, e.ClipRectangle, row, rowBounds, contentWidth, cache);
                        }
                    }
                    y += height;
                }
                g.Clip = clip;
            }
            else if (!string.IsNullOrEmpty(noItemsText))
            {
                Rectangle textBounds = new Rectangle(0, ContentVerticalStart + 4, totalAvailableWidth, Math.Max(0, cellSpaceHeight - 4));
                TextRenderer.DrawText(g, noItemsText, Font, textBounds, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
                if (!string.IsNullOrEmpty(NoItemsSubtitle))
                {
                    int titleHeight = TextRenderer.MeasureText(g, noItemsText, Font, new Size(Math.Max(1, textBounds.Width), int.MaxValue), TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix).Height;
                    Rectangle subtitleBounds = new Rectangle(textBounds.X, textBounds.Y + titleHeight + 2, textBounds.Width, Math.Max(0, textBounds.Height - titleHeight - 2));
                    TextRenderer.DrawText(g, NoItemsSubtitle, Font, subtitleBounds, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
                }
            }

            // The add-item row under the header.
            if (showAddItemRow)
            {
                Rectangle addBounds = getRowBounds(-1);
                drawRowToGraphics(g, e.ClipRectangle, -1, itemToAdd, addBounds, horizontalOffset, addBounds.Y, contentWidth, false, false, null, -1);
                // Until something is typed, the row shows its prompt.
                if (!itemToAddWasModified && !isAddItemRowFocused && !string.IsNullOrEmpty(AddNewItemText))
                {
                    TextRenderer.DrawText(g, AddNewItemText, Font, new Rectangle(4, addBounds.Y, Math.Max(0, totalAvailableWidth - 8), addBounds.Height), SystemColors.GrayText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                }
            }

            // The column headers.
            if (ShownColumnHeaderHeight > 0)
            {
                int headerX = x;
                foreach (DataGridColumn column in columns)
                {
                    int width = column == columns[columns.Count - 1] ? Math.Max(column.Width, totalAvailableWidth - headerX) : column.Width;
                    Rectangle bounds = new Rectangle(headerX, 0, width, ShownColumnHeaderHeight);
                    if (bounds.IntersectsWith(e.ClipRectangle))
                    {
                        DrawDataGridColumnHeaderEventArgs args = new DrawDataGridColumnHeaderEventArgs(this, g, column, bounds, Rectangle.Intersect(bounds, new Rectangle(0, 0, totalAvailableWidth, ShownColumnHeaderHeight)));
                        DrawColumnHeader?.Invoke(this, args);
                        if (!args.Handled)
                        {
                            drawDefaultColumnHeader(args, true, true);
                        }
                    }
                    headerX += column.Width;
                }
                if (headerX < totalAvailableWidth && columns.Count == 0)
                {
                    drawDefaultColumnHeader(new DrawDataGridColumnHeaderEventArgs(this, g, null, new Rectangle(0, 0, totalAvailableWidth, ShownColumnHeaderHeight), Rectangle.Empty), true, false);
                }
                // The header being dragged follows the pointer.
                if (currentOperation == DataGridOperation.ColumnReordering && columnBeingReorderedBuffer != null)
                {
                    g.DrawImage(columnBeingReorderedBuffer, lastMousePosition.X - columnBeingReorderedBuffer.Width / 2, 0);
                }
            }

            base.OnPaint(e);
            AfterPaint?.Invoke(this, e);
        }

        private ColumnCache drawRowToGraphicsCached(Graphics g, Rectangle clipRect, int row, Rectangle rowBounds, int contentWidth, ColumnCache cache)
        {
            if (cache == null)
            {
                cache = new ColumnCache();
            }
            // The columns are looked up in content coordinates (from the horizontal offset); the row
            // bounds are on screen.
            drawRowToGraphics(g, clipRect, row, getBoundObject(row), rowBounds, horizontalOffset, rowBounds.Y, contentWidth, false, useOddItemBackColor && row % 2 == 0, cache, -1);
            return cache;
        }

        /// <summary>
        /// Paints a group header row: background, expand sign and the group's title.
        /// </summary>
        private void drawGroupHeaderRow(Graphics g, int row, DataGridGroup group, Rectangle bounds)
        {
            bool focused = row == focusedRow && (!hideSelection || Focused);
            bool selected = selectedRows.Contains(row) && (!hideSelection || Focused);
            if (focused || selected)
            {
                drawBackground(g, bounds, focused, selected, false, row);
            }
            else
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(bounds.X, bounds.Y - 1, Math.Max(1, bounds.Width), bounds.Height + 2), disabledGroupBackColor1, disabledGroupBackColor2, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, 0, bounds.Y, totalAvailableWidth, bounds.Height);
                }
            }
            int size = DisplaySettingsManager.Instance.Scale(9);
            Rectangle sign = new Rectangle(DisplaySettingsManager.Instance.Scale(6), bounds.Y + (bounds.Height - size) / 2, size, size);
            using (Pen pen = new Pen(headerBorderColor))
            {
                g.DrawRectangle(pen, sign);
                g.DrawLine(pen, sign.X + 2, sign.Y + size / 2, sign.Right - 2, sign.Y + size / 2);
                if (!group.IsExpanded)
                {
                    g.DrawLine(pen, sign.X + size / 2, sign.Y + 2, sign.X + size / 2, sign.Bottom - 2);
                }
                g.DrawLine(pen, 0, bounds.Bottom - 1, totalAvailableWidth, bounds.Bottom - 1);
            }
            string title = group.Label;
            if (NeedGroupTitle != null)
            {
                DataGridNeedGroupTitleEventArgs args = new DataGridNeedGroupTitleEventArgs(sortColumn, group);
                NeedGroupTitle(this, args);
                title = args.Text ?? title;
            }
            Color color = (focused || selected) && Focused ? selectedItemForeColor : ForeColor;
            using (Font bold = GroupHeaderFont == null ? new Font(Font, FontStyle.Bold) : null)
            {
                Rectangle textBounds = new Rectangle(sign.Right + GroupHeaderSpacing.Left, bounds.Y + GroupHeaderSpacing.Top, Math.Max(0, totalAvailableWidth - sign.Right - GroupHeaderSpacing.Horizontal), Math.Max(0, bounds.Height - GroupHeaderSpacing.Vertical));
                TextRenderer.DrawText(g, title, GroupHeaderFont ?? bold, textBounds, color, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }

        #endregion

        /// <summary>
        /// Frees what the grid holds beside its components: the data source subscription, the edit
        /// box, the brushes, pens and bitmaps.
        /// </summary>
        private void disposeInternal()
        {
            unsubscribeDataSource?.Invoke();
            unsubscribeDataSource = null;
            dataSource = null;
            editControl?.Dispose();
            editControl = null;
            brushBackColor?.Dispose();
            brushOddBackColor?.Dispose();
            brushFocusedItem?.Dispose();
            brushSelectedItem?.Dispose();
            brushDisabledItem?.Dispose();
            penGrid?.Dispose();
            transparentBrush.Dispose();
            matrixRowElementary?.Dispose();
            columnBeingReorderedBuffer?.Dispose();
            if (headerIconsAreInverted)
            {
                bitmapArrowUp?.Dispose();
                bitmapArrowDown?.Dispose();
            }
            bitmapArrowUp = null;
            bitmapArrowDown = null;
        }

        #region public API of the views

        private EditableModeType editableMode = EditableModeType.Nothing;
        private int maxAutoHeightRows;

        [DefaultValue(false)]
        public bool AutomaticallyResizeColumnsToFit
        {
            get { return automaticallyResizeColumnsToFit; }
            set
            {
                automaticallyResizeColumnsToFit = value;
                refreshScrollbars();
            }
        }

        [DefaultValue(true)]
        public bool FullRowSelect
        {
            get { return fullRowSelect; }
            set
            {
                fullRowSelect = value;
                InvalidateWithCheck();
            }
        }

        [DefaultValue(GridStyleFormat.None)]
        public GridStyleFormat GridStyle
        {
            get { return gridStyle; }
            set
            {
                gridStyle = value;
                InvalidateWithCheck();
            }
        }

        [DefaultValue(false)]
        public bool HideSelection
        {
            get { return hideSelection; }
            set
            {
                hideSelection = value;
                InvalidateWithCheck();
            }
        }

        [DefaultValue(false)]
        public bool OwnerDraw
        {
            get { return ownerDraw; }
            set
            {
                ownerDraw = value;
                InvalidateWithCheck();
            }
        }

        [DefaultValue(true)]
        public bool SortGroups
        {
            get { return sortGroups; }
            set
            {
                sortGroups = value;
                refreshGroupMemberships();
            }
        }

        /// <summary>
        /// When set, the groups are built from <see cref="GroupBinding"/> rather than from the sort
        /// column.
        /// </summary>
        [DefaultValue(false)]
        public bool HandleGroupsAutomatically
        {
            get { return handleGroupsAutomatically; }
            set
            {
                handleGroupsAutomatically = value;
                refreshGroupMemberships();
            }
        }

        /// <summary>
        /// Name of the item property the automatic groups are made by.
        /// </summary>
        [DefaultValue(null)]
        public string GroupBinding
        {
            get { return groupBinding; }
            set
            {
                groupBinding = value;
                groupKeySelector = null;
                SetRefreshDataBindingFlag();
                refreshGroupMemberships();
            }
        }

        [DefaultValue(false)]
        public bool CacheVisibleItems
        {
            get { return cacheVisibleItems; }
            set
            {
                cacheVisibleItems = value;
                handleVisibleItemsChange();
            }
        }

        [DefaultValue(false)]
        public bool ShowAddItemRow
        {
            get { return showAddItemRow; }
            set
            {
                showAddItemRow = value;
                if (value && itemToAdd == null)
                {
                    createNewItemToAdd();
                }
                refreshScrollbars();
            }
        }

        [DefaultValue(false)]
        public bool AllowGroupHeaderSelection
        {
            get { return allowGroupHeaderSelection; }
            set { allowGroupHeaderSelection = value; }
        }

        [DefaultValue(null)]
        public ContextMenuStrip GroupHeaderContextMenuStrip { get; set; }

        [DefaultValue(EditableModeType.Nothing)]
        public EditableModeType EditableMode
        {
            get { return editableMode; }
            set { editableMode = value; }
        }

        /// <summary>
        /// Most rows <see cref="AutoHeight"/> makes room for; 0: no limit.
        /// </summary>
        [DefaultValue(0)]
        public int MaxAutoHeightRows
        {
            get { return maxAutoHeightRows; }
            set
            {
                maxAutoHeightRows = value;
                if (autoHeight)
                {
                    proceedAutoHeight();
                }
            }
        }

        /// <summary>
        /// Display position of the sort column, -1 without sorting.
        /// </summary>
        [Browsable(false)]
        public int SortColumnIndex
        {
            get { return sortColumn == null ? -1 : sortColumn.DisplayIndex; }
        }

        /// <summary>
        /// Sorts by <paramref name="column"/> in <paramref name="order"/> at once.
        /// </summary>
        public void SetSort(DataGridColumn column, SortOrder order)
        {
            sortColumn = column;
            sortOrder = order;
            refreshGroupMemberships();
            InvalidateWithCheck();
        }

        /// <summary>
        /// Groups the items automatically by the value <paramref name="groupKey"/> gives.
        /// </summary>
        public void SetGroupBinding<TItem>(Func<TItem, object> groupKey)
        {
            groupKeySelector = item => item is TItem typed ? groupKey(typed) : null;
            groupBinding = GroupKeySelectorBinding;
            handleGroupsAutomatically = true;
            refreshGroupMemberships();
        }

        private Func<object, object> groupKeySelector;

        // The group binding that stands for the key selector of SetGroupBinding (no property has
        // this name, so the group value is read through getPropertyValue and the selector).
        private const string GroupKeySelectorBinding = "(group key)";

        public void RefreshGroupMemberships()
        {
            refreshGroupMemberships();
        }

        /// <summary>
        /// Bounds of a row in client coordinates.
        /// </summary>
        public Rectangle GetRowBoundaries(int row)
        {
            return getRowBounds(row);
        }

        /// <summary>
        /// Row under <paramref name="location"/> (client coordinates), -1 when none.
        /// </summary>
        public int GetRow(Point location)
        {
            return getRowByY(location.Y);
        }

        /// <summary>
        /// Item of the row under <paramref name="location"/>; with <paramref name="nearest"/> the
        /// last item when the point is below the rows.
        /// </summary>
        public object GetItem(Point location, bool nearest = false)
        {
            int row = getRowByY(location.Y);
            if (row < 0 && nearest && location.Y >= ContentVerticalStart)
            {
                row = LastRow;
            }
            return getBoundObject(row);
        }

        /// <summary>
        /// Selects all rows (multi-select only).
        /// </summary>
        public void SelectAll()
        {
            if (!multiSelect || RowCount == 0)
            {
                return;
            }
            selectedRows.BeginUpdate();
            selectedRows.Clear();
            for (int row = 0; row <= LastRow; row++)
            {
                if (allowGroupHeaderSelection || !UseGroupsInCurrentView || !IsGroupHeader(row))
                {
                    selectedRows.Add(row);
                }
            }
            selectedRows.EndUpdate();
            InvalidateWithCheck();
        }

        public void SelectFirst()
        {
            selectRow(firstSelectableRow(0, 1));
        }

        public void SelectLast()
        {
            selectRow(firstSelectableRow(LastRow, -1));
        }

        /// <summary>
        /// Selects the next row below the focused one (that <paramref name="predicate"/> accepts); false when there is none.
        /// </summary>
        public bool SelectNext(Func<int, object, bool> predicate = null)
        {
            int row = findRow(focusedRow + 1, 1, predicate);
            selectRow(row);
            return row >= 0;
        }

        public bool SelectPrevious(Func<int, object, bool> predicate = null)
        {
            int row = findRow(focusedRow < 0 ? LastRow : focusedRow - 1, -1, predicate);
            selectRow(row);
            return row >= 0;
        }

        /// <summary>
        /// Scrolls <paramref name="item"/> into view.
        /// </summary>
        public void ScrollToItem(object item)
        {
            if (dataSource == null || item == null)
            {
                return;
            }
            int index = dataSource.IndexOf(item);
            if (index >= 0)
            {
                EnsureVisibleRow(GetRowFromDataSourceIndex(index, false));
            }
        }

        private int firstSelectableRow(int start, int step)
        {
            return findRow(start, step, null);
        }

        private int findRow(int start, int step, Func<int, object, bool> predicate)
        {
            for (int row = start; row >= 0 && row <= LastRow; row += step)
            {
                if (UseGroupsInCurrentView && !allowGroupHeaderSelection && IsGroupHeader(row))
                {
                    continue;
                }
                if (predicate == null || predicate(row, getBoundObject(row)))
                {
                    return row;
                }
            }
            return -1;
        }

        private void selectRow(int row)
        {
            if (row < 0)
            {
                return;
            }
            focusedRow = row;
            selectionMark = row;
            selectedRows.BeginUpdate();
            clearSelectedIndicesAndTagDirtyRows();
            selectedRows.Add(row);
            selectedRows.EndUpdate();
            EnsureVisibleRow(row);
            InvalidateWithCheck();
            OnFocusedIndexChanged(new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Explicit));
        }

        #endregion

        #region more of the public API

        /// <summary>
        /// Font of the group headers; null: the grid's font in bold.
        /// </summary>
        [DefaultValue(null)]
        public Font GroupHeaderFont { get; set; }

        /// <summary>
        /// Second line under <see cref="NoItemsText"/>.
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        public string NoItemsSubtitle
        {
            get { return noItemsSubtitle; }
            set
            {
                noItemsSubtitle = value;
                InvalidateWithCheck();
            }
        }

        private string noItemsSubtitle = "";

        /// <summary>
        /// Prompt the add-item row shows until something is typed into it.
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        public string AddNewItemText
        {
            get { return addNewItemText; }
            set
            {
                addNewItemText = value;
                InvalidateWithCheck();
            }
        }

        private string addNewItemText = "";

        /// <summary>
        /// Item whose sub-items are expanded under it; null when none.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SubItemsExpandedItem
        {
            get { return subItemsExpandedItemRow < 0 ? null : getBoundObject(subItemsExpandedItemRow); }
            set
            {
                int index = value == null || dataSource == null ? -1 : dataSource.IndexOf(value);
                SubItemsExpandedItemRow = index < 0 ? -1 : GetRowFromDataSourceIndex(index, true);
            }
        }

        /// <summary>
        /// Bounds of a multi-line column's content in a row; empty for other columns.
        /// </summary>
        public Rectangle GetMultilineCellBoundaries(DataGridColumn column, int rowIndex, Rectangle rowBounds)
        {
            return getMultilineCellBounds(column, rowIndex, rowBounds);
        }

        #endregion

        /// <summary>
        /// The operation the grid is in; Selecting while select mode is on.
        /// </summary>
        [Browsable(false)]
        public DataGridOperation CurrentOperation => currentOperation;

        public bool InSelectMode => currentOperation == DataGridOperation.Selecting;

        public event EventHandler SelectModeChanged;

        /// <summary>
        /// Unscaled width of the column of select boxes shown in select mode.
        /// </summary>
        [Browsable(false)]
        public int SelectColumnWidth { get; set; }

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
        /// Tint of the image shown for an empty list.
        /// </summary>
        public Color NoItemsImageTint { get; set; }

        /// <summary>
        /// Colours of the grid's check boxes.
        /// </summary>
        public RenriVel.Common.UI.Themes.ICheckBoxColors CheckBoxColors { get; set; }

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

        /// <summary>
        /// Whether rows take their font by <see cref="BindingFontSelectionProperty"/>.
        /// </summary>
        [DefaultValue(false)]
        public bool UseBindingFontSelection { get; set; }

        /// <summary>
        /// Name of the bound property of the sub-items that tells whether a sub-item's font is the
        /// selection font.
        /// </summary>
        [DefaultValue(null)]
        public string SubItemsBindingFontSelectionProperty { get; set; }

        [DefaultValue(false)]
        public bool PinnedGroupAtEnd { get; set; }

        /// <summary>
        /// When set, the next data source change scrolls back to the first column.
        /// </summary>
        [DefaultValue(false)]
        public bool ResetHorizontalScrollbarOnDataSourceChange { get; set; }

        /// <summary>
        /// Focuses and selects the first row from <paramref name="start"/> on (wrapping round) whose
        /// text in the first visible column starts with <paramref name="prefix"/>.
        /// </summary>
        private bool focusRowStartingWith(string prefix, int start)
        {
            int rowCount = LastRow + 1;
            if (dataSource == null || columns.Count == 0 || rowCount <= 0)
                return false;
            for (int i = 0; i < rowCount; i++)
            {
                int row = (start + i) % rowCount;
                object boundObject = getBoundObject(row);
                string text = boundObject == null ? null : GetCellText(FirstVisibleColumnIndex, boundObject);
                if (text != null && text.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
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
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Focuses the first row whose text starts with <paramref name="letter"/>.
        /// </summary>
        public void ScrollToLetter(char letter)
        {
            focusRowStartingWith(letter.ToString(), 0);
        }

        /// <summary>
        /// Scrolls so that the row and the column at display position <paramref name="displayIndex"/>
        /// are visible.
        /// </summary>
        public void ScrollToRow(int rowIndex, int displayIndex)
        {
            if (EnsureVisibleRow(rowIndex))
                handleVisibleItemsChange();
            EnsureVisibleColumn(displayIndex);
            InvalidateWithCheck();
        }

        /// <summary>
        /// Scrolls the group's header to the top of the grid, expanding the group first when
        /// <paramref name="expand"/> is set.
        /// </summary>
        public void ScrollToGroupContent(DataGridGroup group, bool expand)
        {
            if (expand && !group.IsExpanded)
                Expand(group);
            int row = getGroupHeaderRow(group);
            if (row < 0 || row > LastRow)
                return;
            vScrollBarCachedValue = row;
            verticalLineOffset = 0;
            refreshScrollbars();
            handleVisibleItemsChange();
            InvalidateWithCheck();
        }

        /// <summary>
        /// Focuses the row and opens the editor of the column's cell in it.
        /// </summary>
        public void EditCell(DataGridColumn column, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex > LastRow || column == null)
                return;
            FocusedRow = rowIndex;
            EnsureVisibleRow(rowIndex);
            object item = getBoundObject(rowIndex);
            enterEditMode(column, item, GetCellValueForceBinding(column.Index, item, column.Binding), Point.Empty, '\0', EditModeEnterSource.Forced);
        }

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

                int start = letterLookupString.Length == 1 ? focusedRow + 1 : Math.Max(focusedRow, 0);
                if (focusRowStartingWith(letterLookupString, start))
                    e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        private Color gridColor = SystemColors.ControlLight;

        /// <summary>
        /// Colour of the grid lines.
        /// </summary>
        public Color GridColor
        {
            get { return gridColor; }
            set
            {
                gridColor = value;
                refreshBrushes();
                InvalidateWithCheck();
            }
        }

        /// <summary>
        /// Scrolls the list while something is dragged near its top or bottom edge.
        /// </summary>
        [DefaultValue(true)]
        public bool DragDropScrollEnabled { get; set; } = true;

        /// <summary>
        /// Rebuilds the rows from the current data source as after a reset of the collection.
        /// </summary>
        public void ResetCollection<TItem>()
        {
            dataSource_CollectionChanged(new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Reset));
        }
    }
}
