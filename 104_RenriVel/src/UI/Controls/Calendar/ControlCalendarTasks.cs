/*
 * Draws a scrollable strip of tasks under the calendar's week or day view, with one column per
 * visible day. Each column's tasks are sorted by completion, then by start or due date. The
 * constructor loads sort and show-completed choices from settings. It subscribes to theme, folder
 * and scroll bar events and builds the due-date picker for the task menu. It stores reminder
 * offsets in menu item tags, which the reminder click handler adds to the current time. dayTasks
 * holds each column's list in CalendarTasksComparer order, and tasksToDaysIndex maps every listed
 * task back to its column and position, so collection events can patch rows without rebuilding
 * everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Task;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Task;
using RenriVel.Utils;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Application.Schedule;
using RenriVel.UI.Forms;
using RenriVel.Schedule;
using RenriVel.Storage.Schedule.Query;
using RenriVel.UI.Schedule;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.Schedule.Attendee;
using RenriVel.Common.UI.Controls.TextBoxEx;
using RenriVel.Common.UI.Controls.ToolStripMenuItems;

namespace RenriVel.UI.Controls.Calendar;

/// <summary>
/// Implements calendar task list.
/// </summary>
public partial class ControlCalendarTasks : TouchScrollUserControl, ICategoryGroupEditable, IUIDispatcher
{
    /// <summary>
    /// Orders rows within one day. Sorting, binary-search insertion and removal all build this
    /// comparer from the same displayType, so list order and search results agree.
    /// </summary>
    private class CalendarTasksComparer : IComparer<TaskItem>
	{
        public CalendarTasksComparer(DisplayTaskType displayType)
		{
            this.displayType = displayType;
        }
        public int Compare(TaskItem x, TaskItem y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            int retval;
            // false sorts before true, so open tasks come first; a completed task due Sunday lands
            // after open tasks due Monday and Tuesday.
            retval = x.IsCompleted.CompareTo(y.IsCompleted);
            if (retval != 0)
                return retval;
            if (displayType == DisplayTaskType.DisplayStart)
                retval = x.StartLocal.CompareTo(y.StartLocal);
            else
                retval = x.EndLocal.CompareTo(y.EndLocal);
            if (retval != 0)
                return retval;
            // Breaks ties between tasks that have the same completion flag and the same compared
            // date.
            return x.CompareTo(y);
        }
        private readonly DisplayTaskType displayType;
    }

    /// <summary>
    /// A class rather than a struct, so RebuildTaskToDayIndex can change taskIndex on the instance
    /// it gets from the dictionary; a struct would only change a copy.
    /// </summary>
    private class TaskInDayIndex
    {
        public int day;
        public int taskIndex;
    }

    /// <summary>
    /// Picks the date that both places a task in a column and sorts it; DisplayEnd places tasks by
    /// due date, falling back to start.
    /// </summary>
    public enum DisplayTaskType
    {
        DisplayStart = 0,
        DisplayEnd = 1,
    }

    private AccountManager accountManager;
    private const int GAP_HEIGHT = 1;
    /// <summary>
    /// Caps the client height in pixels during splitter drags and in setHeight.
    /// </summary>
    private const int MAXIMUM_HEIGHT = 300;
    private int headerHeight;
    private int leftPanelWidth;
    private int visibleRows;
    private int visibleColumns;
    /// <summary>
    /// -1 means no cell is selected; cancelEdit resets both to this.
    /// </summary>
    private int selectedCellRow;
    private int selectedCellColumn;
    /// <summary>
    /// Length of the longest day list; setScrollbar sizes the scroll range from it plus one empty
    /// row.
    /// </summary>
    private int rowsCount;
    private int contextMenuNewItemColumn;
    private int oneDayDateColumnWidth;
    private int oneDayReminderColumnWidth;
    /// <summary>
    /// X positions of the start, due and reminder columns in one-day view; recalculateLayout leaves
    /// each at -1 when it does not fit, and painting skips those.
    /// </summary>
    private int oneDayStartPos;
    private int oneDayEndPos;
    private int oneDayReminderPos;
    private int taskActiveCount;
    private int taskCompletedCount;
    private bool isMinimized;
    private bool mouseDown;
    private bool suppressDoubleClick;
    /// <summary>
    /// When true, textBox_Leave drops the typed text instead of renaming the task or creating one,
    /// as after Escape or a scroll.
    /// </summary>
    private bool suppressTaskUpdateOrCreate;
    private bool selectCellAfterDelete;
    private bool choosingFolders;
    private bool showTextBoxOnMouseUp;
    /// <summary>
    /// Set on font change so the next layout pass recomputes Height with the new row size.
    /// </summary>
    private bool setHeightOnNextLayout;
    private bool draggingTask;
    private int draggingTaskColumn;
    private int draggingTaskRow;
    private DateTime mouseClickTime;
    private Point mouseDownLocation;
    private Rectangle headerRectangle;
    private Rectangle headerArrowRectangle;
    private Font leftPanelFont;
    private Font headerFont;
    private Font strikeFont;
    private Pen penStrongerLine;
    private Pen penDarkerLine;
    private Pen penBorder;
    private Pen penCurrentTaskBorder;
    private Brush brushCurrentTaskBackground;
    private Brush brushLeftPartBackground;
    /// <summary>
    /// Set by updateTaskColors for each task just before that task's text and icons are drawn.
    /// </summary>
    private Color? currentTaskColor;
    private SolidBrush brushBackgroundActive;
    private SolidBrush brushBackground;
    private SolidBrush brushBackgroundHoursPanel;
    private SolidBrush brushHeader;
    private DateTime oldStart;
    private DateTime oldEnd;
    private IControlCalendar? calendar;
    private IWeekCalendarView? weekView;
    private TaskItem? selectedTask;
    private TaskItem? mouseDownSelectedTask;
    private TaskItem? newTaskWaitingToBeSelected;
    private Image? doubleArrowUp;
    private Image? doubleArrowDown;
    /// <summary>
    /// Only when true may DayTasks be read; otherwise it throws.
    /// </summary>
    private bool unitTest;
    private ICollectionView<TaskItem>? taskItems;
    /// <summary>
    /// Kept as one delegate instance so the later -= removes the same handler that += added.
    /// </summary>
    private readonly EventHandler<NotifyCollectionChangedEventArgs<TaskItem>> taskListChanged;
    private readonly ThemedMonthCalendar? contextMenuCalendar;
    private ToolStripMenuItemWithControl? calendarToolStripItem;

    /// <summary>
    /// Replaced by Font.Height + 4 on load and on font change; each row takes taskHeight + 1
    /// pixels.
    /// </summary>
    private int taskHeight = 20;
    private int completedWidth = 16;
    /// <summary>
    /// -1 means updateSizes uses a scaled 56-pixel left panel; otherwise the calendar's hours panel
    /// width is used.
    /// </summary>
    private int customLeftPanelWidth = -1;
    private int dayViewRightOffset = 36;
    private bool showCompleted = true;
    private DisplayTaskType displayType = DisplayTaskType.DisplayEnd;
    private TextFormatFlags formatFlags = TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter;
    private readonly Dictionary<int, List<TaskItem>> dayTasks = new Dictionary<int, List<TaskItem>>();
    /// <summary>
    /// Caches, per folder, whether its tasks are shown, so the parent walk for a shared account
    /// root runs once per folder.
    /// </summary>
    private readonly Dictionary<Folder, bool> taskFolders = new Dictionary<Folder, bool>();
    private readonly Dictionary<TaskItem, TaskInDayIndex> tasksToDaysIndex = new Dictionary<TaskItem, TaskInDayIndex>();
    /// <summary>
    /// createView runs on the thread pool; this lock keeps two refreshes from building views at
    /// once.
    /// </summary>
    private object createViewLock = new object();

    public event EventHandler MinimizedChanged;

    /// <summary>
    /// Uses the program-wide account manager with unit-test access off.
    /// </summary>
    public ControlCalendarTasks() : this(false, (AccountManager)Program.AccountManager)
    {
    }

    public ControlCalendarTasks(bool unitTest, AccountManager accountManager)
    {
        this.unitTest = unitTest;
        this.accountManager = accountManager;
        // Must come first: the lines below use the menu items it creates.
        InitializeComponent();
        AllowDrop = true;
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.Selectable, true);
        SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
        taskListChanged = taskItems_CollectionChanged;
        // In design mode no settings, events or pickers are set up.
        if (!UIUtils.DesignMode)
        {
            ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
            menuItem_Header_SortByEndDate.Checked = Program.Settings.CalendarTasksSortByEndDate;
            menuItem_Header_SortByStartDate.Checked = !menuItem_Header_SortByEndDate.Checked;
            // Assigns the field, not ShowCompletedTasks, so this does not start a refresh.
            menuItem_Header_ShowCompletedTasks.Checked = showCompleted = Program.Settings.CalendarTasksShowCompleted;
            displayType = menuItem_Header_SortByEndDate.Checked ? DisplayTaskType.DisplayEnd : DisplayTaskType.DisplayStart;
            Folder.AnyFolderPropertyChanged += Folder_AnyFolderPropertyChanged;
            VScrollBar.ValueChanged += VScrollBar_ValueChanged;
            VScrollBar.Scroll += VScrollBar_Scroll;
            VScrollBar.Visible = true;
            contextMenuCalendar = new ThemedMonthCalendar(false);
            contextMenuCalendar.DateSelected += contextMenuCalendar_DateSelected;
            calendarToolStripItem = new ToolStripMenuItemWithControl(contextMenuCalendar) { UsePreferredSize = true };
            // Folder history entries call MoveOrCopyToFolder with the chosen folder; the plain
            // menu items pass null.
            Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_Context_MoveToFolder, FolderType.Task, f => MoveOrCopyToFolder(f, true));
            Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_Context_CopyToFolder, FolderType.Task, f => MoveOrCopyToFolder(f, false));
        }
        menuItem_Context_Tag.SetCategoryGroup(this, ItemType.Task, true);
        menuItem_Context_Open.ImageList = MultiResImageResources.Open;
        menuItem_Context_Tag.ImageList = MultiResImageResources.TagOutline;
        menuItem_Context_Reminder.ImageList = MultiResImageResources.Reminder;
        menuItem_Context_SaveAs.ImageList = MultiResImageResources.Save;
        menuItem_Context_Delete.ImageList = MultiResImageResources.Trash;
        menuItem_Context_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
        menuItem_Context_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
        menuItem_Context_Print.ImageList = MultiResImageResources.Print;
        // A one-tick negative span marks "no reminder": the click handler dismisses the reminder
        // for it instead of adding it to now. Today gets its tag each time the menu opens, as the
        // time left until 18:00.
        menuItem_Context_Reminder_NoReminder.Tag = new TimeSpan(-1);
        menuItem_Context_Reminder_In30Minutes.Tag = TimeSpan.FromMinutes(30);
        menuItem_Context_Reminder_In1Hour.Tag = TimeSpan.FromHours(1);
        menuItem_Context_Reminder_In3Hours.Tag = TimeSpan.FromHours(3);
        menuItem_Context_Reminder_Tomorrow.Tag = TimeSpan.FromDays(1);
        menuItem_Context_Reminder_In3Days.Tag = TimeSpan.FromDays(3);
        menuItem_Context_Reminder_InAWeek.Tag = TimeSpan.FromDays(7);
        menuItem_Context_Reminder_InAMonth.Tag = TimeSpan.FromDays(30);
        menuItem_Context_Reminder_In3Months.Tag = TimeSpan.FromDays(90);
    }

    /// <summary>
    /// These three apply category changes to whatever items the caller passes; in this control that
    /// is at most the one selected task.
    /// </summary>
    public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
    {
        RenriVel.UI.Categories.CommonOperations.AddCategories(items, categories);
    }

    public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
    {
        RenriVel.UI.Categories.CommonOperations.RemoveCategories(items, categories);
    }

    public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
    {
        RenriVel.UI.Categories.CommonOperations.ToggleCategory(items, category);
    }

    /// <summary>
    /// IUIDispatcher.Dispatch wraps each marshalled delegate in BeginUpdate and EndUpdate; here
    /// both do nothing.
    /// </summary>
    public void BeginUpdate()
    {
    }

    public void EndUpdate()
    {
    }
}
