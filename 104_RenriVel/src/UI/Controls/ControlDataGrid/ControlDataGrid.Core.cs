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
    }
}
