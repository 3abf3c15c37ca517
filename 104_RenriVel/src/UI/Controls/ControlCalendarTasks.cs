/*
 * Draws and drives a strip of task rows below a week-style calendar view, with one column per
 * visible day listing the tasks whose due date, start date or completion date falls on that day.
 * AssociateCalendar hooks the strip to its calendar. createView then builds a filtered live task
 * view over the data accounts, refreshTasks spreads its items into sorted per-column lists, and
 * taskItems_CollectionChanged patches those lists for each later notification. OnPaint renders
 * from the shared dayTasks, tasksToDaysIndex, scroll and selection state. The mouse, keyboard,
 * in-place text box and drag-and-drop handlers change the task model and wait for the resulting
 * notifications to update the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Task.Query;
using RenriVel.Collections;
using RenriVel.Common.UI.ImageList;
using System.Runtime.CompilerServices;
using RenriVel.Schedule;
using System.ComponentModel;
using System.IO;
using System.Security.Permissions;
using RenriVel.Schedule.Task;
using RenriVel.Printing.Task;
using RenriVel.UI.Forms;
using RenriVel.UI.Forms.PrintingForms;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Accounts;
using RenriVel.Objects;
using RenriVel.Storage.Views;
using System.Threading;
using RenriVel.Storage.Query;
using RenriVel.UI.DataObjects;
using RenriVel.Schedule.Recurrence;
using System.Windows.Forms.VisualStyles;
using RenriVel.UI.Categories;
using RenriVel.Categories;

using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Controls.DetailControls;


namespace RenriVel.UI.Controls
{
	/// <summary>
	/// The control is also the dispatcher handed to its task views and the category target for the
	/// Categorize menu and the Ctrl shortcuts.
	/// </summary>
	public class ControlCalendarTasks : Common.UI.Controls.TouchScrollUserControl, ICategoryGroupEditable, IUIDispatcher
	{
		/// <summary>
		/// Chooses which task date places a task in a day column and orders the rows: the start
		/// date or the due (end) date.
		/// </summary>
		public enum DisplayTaskType
		{
			DisplayStart = 0,
			DisplayEnd = 1
		}

		#region Members

		#region Data

		/// <summary>
		/// Orders a day's tasks. Active tasks come before completed ones (false sorts before true),
		/// then tasks are ordered by the start or end date fixed at construction, then by
		/// TaskItem's own CompareTo. The day lists are sorted and binary-searched with this
		/// comparer, so it is always created with the current displayType to keep sorting and
		/// searching consistent.
		/// </summary>
		private class CalendarTasksComparer : IComparer<TaskItem>
		{
			private readonly DisplayTaskType displayType;

			public CalendarTasksComparer(DisplayTaskType displayType)
			{
				this.displayType = displayType;
			}

			public int Compare(TaskItem x, TaskItem y)
			{
				int compareResult;

				bool xCompleted = x.IsCompleted;
				compareResult = xCompleted.CompareTo(y.IsCompleted);
				if (compareResult != 0)
					return compareResult;

				if (displayType == DisplayTaskType.DisplayStart)
					compareResult = x.StartLocal.CompareTo(y.StartLocal);
				else
					compareResult = x.EndLocal.CompareTo(y.EndLocal);

				if (compareResult != 0)
					return compareResult;

				// Final tie-break on the item's own ordering, for tasks with equal completion
				// state and date.
				return x.CompareTo(y);
			}
		}

		/// <summary>
		/// Where a task currently sits: its column (day) and its row (taskIndex) inside
		/// dayTasks[day]. taskIndex goes stale when the day list shifts, so inserts and removals
		/// are followed by RebuildTaskToDayIndex.
		/// </summary>
		private class TaskInDayIndex
		{
			public int day;
			public int taskIndex;
		}

		private const int WM_MOUSEWHEEL = 0x020A;

		/// <summary>
		/// Maps a column index (0 = first visible day) to that day's tasks, kept in
		/// CalendarTasksComparer order. refreshTasks creates one list per visible column, so keys
		/// run from 0 to visibleColumns - 1. AddItems and RemoveItems size their per-day flag
		/// arrays by the key count.
		/// </summary>
		private readonly Dictionary<int, List<TaskItem>> dayTasks = new Dictionary<int, List<TaskItem>>();
		/// <summary>
		/// Caches whether a folder's tasks are shown; displayFolderItems fills it on first use, and
		/// folders under a shared-account folder map to false.
		/// </summary>
		private readonly Dictionary<Folder, bool> taskFolders = new Dictionary<Folder, bool>();
		/// <summary>
		/// Reverse lookup from a task to its slot in dayTasks, so incremental updates can find and
		/// remove items without scanning.
		/// </summary>
		private readonly Dictionary<TaskItem, TaskInDayIndex> tasksToDaysIndex = new Dictionary<TaskItem, TaskInDayIndex>();

		/// <summary>
		/// One-pixel gap between rows, so the vertical pitch of a row is taskHeight + 1 in all
		/// scroll and hit-test arithmetic.
		/// </summary>
		private const int GAP_HEIGHT = 1;
		/// <summary>
		/// Upper bound in pixels applied by setHeight and by dragging the splitter.
		/// </summary>
		private const int MAXIMUM_HEIGHT = 300;

		/// <summary>
		/// Row height; OnLoad and OnFontChanged replace it with Font.Height + 4.
		/// </summary>
		private int taskHeight = 20;
		/// <summary>
		/// Width of the strip at the right end of each task row that holds the completion icon; a
		/// click inside it toggles completion.
		/// </summary>
		private int completedWidth = 16;
		/// <summary>
		/// Space reserved at the right of the one-day layout. OnLayout sets it to taskHeight * 0.67
		/// * 3, three times the per-icon width (without its extra pixel) used in
		/// getCategoriesIconsWidth.
		/// </summary>
		private int dayViewRightOffset = 36;

		private int headerHeight;
		private int leftPanelWidth;

		/// <summary>
		/// Number of whole rows that fit under the header, computed in OnLayout.
		/// </summary>
		private int visibleRows = 0;
		private int visibleColumns = 0;

		/// <summary>
		/// Cell cursor; -1 means no cell is selected, which cancelEdit sets. The row may equal
		/// rowsCount, the empty row below the longest day where a new task can be typed.
		/// </summary>
		private int selectedCellRow = 0;
		private int selectedCellColumn = 0;
		/// <summary>
		/// Length of the longest day list, set by UpdateTasksAndRowCount.
		/// </summary>
		private int rowsCount;

		/// <summary>
		/// Column under the right-click that opened the new-item menu; it supplies the new task's
		/// date, and -1 falls back to today.
		/// </summary>
		private int contextMenuNewItemColumn = -1;

		/// <summary>
		/// Widths of the date and reminder text columns shown only when a single day is visible;
		/// recalculateLayout measures them.
		/// </summary>
		private int oneDayDateColumnWidth;
		private int oneDayReminderColumnWidth;
		/// <summary>
		/// Left x of the start, end and reminder columns in the one-day layout, or -1 when that
		/// column does not fit.
		/// </summary>
		private int oneDayStartPos;
		private int oneDayEndPos;
		private int oneDayReminderPos;

		/// <summary>
		/// Counts shown in the minimized header, recomputed by UpdateTasksAndRowCount.
		/// </summary>
		private int taskActiveCount = 0;
		private int taskCompletedCount = 0;

		private Rectangle headerRectangle;
		private Rectangle headerArrowRectangle;

		private bool showCompleted = true;
		private bool isMinimized = false;

		/// <summary>
		/// True between a mouse press and its release.
		/// </summary>
		private bool mouseDown = false;
		private DateTime mouseClickTime;
		private Point mouseDownLocation;
		/// <summary>
		/// Set when a click toggled completion, so the second click of a double-click does not also
		/// open the editor.
		/// </summary>
		private bool suppressDoubleClick = false;
		/// <summary>
		/// When true, textBox_Leave discards the typed text instead of saving it. Escape sets it,
		/// and scrolling sets it while the box is hidden.
		/// </summary>
		private bool suppressTaskUpdateOrCreate = false;
		/// <summary>
		/// Set after a delete so the Remove notification reselects the current cell.
		/// </summary>
		private bool selectCellAfterDelete = false;

		/// <summary>
		/// True while the folder chooser writes ExcludeFromCalendarTasks on many folders, so
		/// Folder_AnyFolderPropertyChanged does not rebuild once per folder.
		/// </summary>
		private bool choosingFolders = false;
		/// <summary>
		/// Set when a left click lands again on the selected empty cell; the following mouse-up
		/// opens the text box for a new task.
		/// </summary>
		private bool showTextBoxOnMouseUp = false;

		/// <summary>
		/// Set by ScaleControl so the next OnLayout, after the new scale is in effect, recomputes
		/// the height.
		/// </summary>
		private bool setHeightOnNextLayout = false;

		#region Fonts and drawing members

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
		/// Text colour of the row being painted, set by updateTaskColors.
		/// </summary>
		private Color currentTaskColor;

		private SolidBrush brushBackgroundActive;
		private SolidBrush brushBackground;
		private SolidBrush brushBackgroundHoursPanel;
		private SolidBrush brushHeader;

		/// <summary>
		/// Shared text flags: keep the clip set for partially visible rows and centre text
		/// vertically in its row.
		/// </summary>
		private TextFormatFlags formatFlags = TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.VerticalCenter;

		#endregion

		#region Cached values for fast checking
		/// <summary>
		/// Visible range at the last rebuild. calendar_SelectedDateChanged compares against it so a
		/// date change inside the same range does not reload the tasks.
		/// </summary>
		private DateTime oldStart;
		private DateTime oldEnd;
		#endregion

		#region Drag and drop

		/// <summary>
		/// Drag state: the column and row under the pointer decide where OnPaint draws the drop
		/// line.
		/// </summary>
		private bool draggingTask = false;
		private int draggingTaskColumn;
		private int draggingTaskRow;

		/// <summary>
		/// Leftover wheel delta smaller than one 120-unit notch, carried to the next wheel event.
		/// </summary>
		private int scrollDelta = 0;

		#endregion
		#endregion

		#region References to other objects

		private controlCalendar calendar;
		/// <summary>
		/// Week layout of the calendar; it supplies the visible days and the column x positions.
		/// </summary>
		private Calendar.WeekCalendarView weekView;

		/// <summary>
		/// Task whose row is highlighted and that the context menu, Delete and category commands
		/// act on.
		/// </summary>
		private TaskItem selectedTask = null;
		/// <summary>
		/// Task under the last left press. It is highlighted while the button is held and is the
		/// item that gets dragged.
		/// </summary>
		private TaskItem mouseDownSelectedTask = null;
		/// <summary>
		/// New task from createNewTask; its Add notification moves the cell cursor onto it.
		/// </summary>
		private TaskItem newTaskWaitingToBeSelected = null;

		/// <summary>
		/// Live filtered task view, replaced by createView; its CollectionChanged event drives
		/// taskItems_CollectionChanged.
		/// </summary>
		private ICollectionView<TaskItem> taskItems;

		/// <summary>
		/// Handler delegate kept in a field so the same instance can be unsubscribed when the view
		/// is replaced or disposed.
		/// </summary>
		private readonly EventHandler<NotifyCollectionChangedEventArgs<TaskItem>> taskListChanged;
		#endregion

		#region Designer

		private System.ComponentModel.IContainer components;
		private Common.UI.Controls.ContextMenuStripEx2 menuStripHeader;
		private Common.UI.Controls.ContextMenuStripEx2 menuStripTasks;
		private Common.UI.Controls.TextBoxEx.TextBoxEx textBox;
		private ToolStripMenuItemEx menuItem_Header_SortByStartDate;
		private ToolStripMenuItemEx menuItem_Header_SortByEndDate;
		private ToolStripSeparator menuItem_Header_Separator1;
		private ToolStripMenuItemEx menuItem_Header_ShowCompletedTasks;
		private RightSpine.ControlSidebarSplitter splitter;
		private ToolStripMenuItemEx menuItem_Context_Open;
		private ToolStripMenuItemEx menuItem_Context_SaveAs;
		private ToolStripMenuItemEx menuItem_Context_Print;
		private ToolStripSeparator menuItem_Context_Separator1;
		private ToolStripMenuItemEx menuItem_Context_MoveToFolder;
		private ToolStripMenuItemEx menuItem_Context_CopyToFolder;
		private ToolStripMenuItemEx menuItem_Context_Delete;
		private ToolStripSeparator menuItem_Context_Separator3;

		private ToolStripMenuItems.ToolStripCategorize menuItem_Context_Categorize;
		private ToolStripSeparator menuItem_Context_Separator4;
		private ToolStripMenuItemEx menuItem_Context_ShowAsICalendar;
		private Common.UI.Controls.ContextMenuStripEx2 menuStripNewItem;
		private ToolStripMenuItemEx menuItem_NoItem_NewItem;
		private System.Windows.Forms.Timer timerScroll;
		private ToolStripSeparator menuItem_Header_Separator2;
		private ToolStripMenuItemEx menuItem_Header_ChooseFolders;
		private ToolStripSeparator menuItem_Context_Separator2;
		private ToolStripSeparator menuItem_Context_Separator5;
		#endregion

		#endregion

		#region Framework overrides

		/// <summary>
		/// Raised after IsMinimized changes and the height has been adjusted.
		/// </summary>
		public event EventHandler MinimizedChanged;

		/// <summary>
		/// Connects the control to its calendar and starts from the calendar's current visible
		/// range. Most members dereference calendar and weekView without a null check, so they work
		/// only after this call. In month view no task view is built until the view type changes.
		/// </summary>
		public void AssociateCalendar(controlCalendar value)
		{
			calendar = value;
			calendar.SelectedDateChanged += calendar_SelectedDateChanged;
			calendar.ViewTypeChanged += calendar_ViewTypeChanged;
			calendar.VisibleDaysChanged += calendar_VisibleDaysChanged;
			oldStart = calendar.VisiblePartStart;
			oldEnd = calendar.VisiblePartEnd;
			weekView = calendar.WeekView;
			Program.AccountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;

			if (calendar.ActualViewType != controlCalendar.ViewType.Month)
			{
				createView();
				refreshTasks();
			}
		}

		/// <summary>
		/// The task view spans all accounts, so a change to the account list drops it on the UI
		/// thread and builds a new one through a posted call. In month view nothing happens.
		/// </summary>
		private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			if (calendar.ActualViewType == controlCalendar.ViewType.Month)
				return;

			// Detach and dispose the current view first so it sends no more notifications into the
			// stale lists.
			Marshalling.SafeInvoke(this, new MethodInvoker(() =>
				{
					if (taskItems != null)
					{
						taskItems.CollectionChanged -= taskListChanged;
						taskItems.Dispose();
						taskItems = null;
					}
				}));

			// Queued with BeginInvoke, so the rebuild runs later on the UI thread.
			Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
					{
						createView();
						refreshTasks();
					}));
		}

		/// <summary>
		/// Switching between start and end date changes the query, the column each task belongs to
		/// and the row order. The view is therefore rebuilt, the lists refilled, and layout and
		/// paint redone.
		/// </summary>
		[DefaultValue(DisplayTaskType.DisplayEnd)]
		public DisplayTaskType DisplayType
		{
			get
			{
				return displayType;
			}
			set
			{
				if (value != displayType)
				{
					displayType = value;
					createView();
					refreshTasks();
					PerformLayout();
					Invalidate();
				}

			}
		}

		private DisplayTaskType displayType = DisplayTaskType.DisplayEnd;

		/// <summary>
		/// Completed tasks are part of the query only when shown, so toggling this rebuilds the
		/// view and the lists.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowCompletedTasks
		{
			get
			{
				return showCompleted;
			}
			set
			{
				if (showCompleted != value)
				{
					showCompleted = value;
					createView();
					refreshTasks();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Minimizing hides the scrollbar and shrinks the control to the splitter and header.
		/// Restoring reapplies the saved height through setHeight.
		/// </summary>
		public bool IsMinimized
		{
			get
			{
				return isMinimized;
			}
			set
			{
				if (isMinimized != value)
				{
					isMinimized = value;
					VScrollBar.Visible = !isMinimized;
					setHeight();
					if (MinimizedChanged != null)
						MinimizedChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Average width of one day column as a float, e.g. (746 - 46) / 7 = 100 for a 746-pixel
		/// inner width, a 46-pixel left panel and seven days. Hit testing uses it; drawing uses
		/// weekView.GetColumnX.
		/// </summary>
		private float ColumnWidth
		{
			get
			{
				return (weekView.InnerWidth - leftPanelWidth) / (float)weekView.VisibleDays.Count;
			}
		}

		/// <summary>
		/// Height when minimized: only the splitter and the header.
		/// </summary>
		private int MinimizedHeight
		{
			get
			{
				return headerHeight + splitter.Height;
			}
		}

		/// <summary>
		/// Pixels available for rows below the header.
		/// </summary>
		private int ClientHeight
		{
			get
			{
				return Height - headerRectangle.Bottom;
			}
		}

		/// <summary>
		/// FirstVisibleRowIndex + visibleRows, minus one unless the top row is cut off. Example
		/// with pitch 21 and 5 visible rows: scroll 42 gives 2 + 5 - 1 = 6, and scroll 50 gives 2 +
		/// 5 = 7.
		/// </summary>
		private int LastVisibleRowIndex
		{
			get
			{
				return FirstVisibleRowIndex + visibleRows - (PartiallyScrolled ? 0 : 1);
			}
		}

		/// <summary>
		/// Top row index from the scroll position, e.g. scroll value 50 with taskHeight 20 gives 50
		/// / 21 = 2.
		/// </summary>
		private int FirstVisibleRowIndex
		{
			get
			{
				return VScrollBar.Value / (taskHeight + 1);
			}
		}

		/// <summary>
		/// True when the scroll position is not on a row boundary, so the top row is cut off.
		/// Example with no touch offset: scroll 50 with pitch 21 puts row 2 eight pixels above the
		/// header bottom.
		/// </summary>
		private bool PartiallyScrolled
		{
			get
			{
				return (getRowYPos(FirstVisibleRowIndex) != headerRectangle.Bottom);
			}
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Settings are read before any calendar is attached. The menu checks and displayType
		/// therefore already match the stored sort order and completed-task choice when
		/// AssociateCalendar first builds the view.
		/// </summary>
		public ControlCalendarTasks()
		{
			InitializeComponent();
			AllowDrop = true;

			// Owner-drawn, double-buffered and focusable, so keyboard navigation reaches
			// OnKeyDown.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);

			this.taskListChanged = taskItems_CollectionChanged;

			if (!UIUtils.DesignMode)
			{
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;

				// Sort-by-end is the default when no setting exists; the start-date item is always
				// its opposite.
				menuItem_Header_SortByEndDate.Checked = Program.Settings.GetValue<bool>("CalendarTasksSortByEndDate", true);
				menuItem_Header_SortByStartDate.Checked = !menuItem_Header_SortByEndDate.Checked;
				// showCompleted is assigned before Checked. The CheckedChanged handler, which goes
				// through ShowCompletedTasks, then sees no change and does not try to build a view
				// before a calendar exists.
				menuItem_Header_ShowCompletedTasks.Checked = showCompleted = Program.Settings.GetValue<bool>("CalendarTasksShowCompleted", true);
				displayType = menuItem_Header_SortByEndDate.Checked ? DisplayTaskType.DisplayEnd : DisplayTaskType.DisplayStart;

				Folder.AnyFolderPropertyChanged += Folder_AnyFolderPropertyChanged;

				VScrollBar.ValueChanged += VScrollBar_ValueChanged;
				VScrollBar.Scroll += VScrollBar_Scroll;

				VScrollBar.Visible = true;
			}

			menuItem_Context_Categorize.SetCategoryGroup(this, ItemType.Task, true);
		}

		/// <summary>
		/// Detaches from the live view and from the account, theme and folder events, so the
		/// disposed control is no longer referenced by them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (taskItems != null)
				{
					taskItems.CollectionChanged -= taskListChanged;
					taskItems.Dispose();
					taskItems = null;
				}

				if (!UIUtils.DesignMode)
				{
					Program.AccountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
					ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
					Folder.AnyFolderPropertyChanged -= Folder_AnyFolderPropertyChanged;
				}
			}

			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Rebuilds the fonts for the new scale and leaves the height recalculation to OnLayout
		/// through setHeightOnNextLayout.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			setHeightOnNextLayout = true;
			initFonts();
		}

		/// <summary>
		/// Row height follows the control font with 4 pixels of padding, e.g. a 15-pixel font gives
		/// 19-pixel rows and a 20-pixel pitch.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			initFonts();
			taskHeight = Font.Height + 4;
			initGraphicObjects();
		}

		/// <summary>
		/// Paints in this order: the rows background, each day column with its task rows and drop
		/// line, the empty-cell prompt, the header, then the left panel with its rotated label and,
		/// in one-day mode, the date column headings. Row positions come from getRowYPos and column
		/// edges from getColumnXPos.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!isMinimized)
				e.Graphics.FillRectangle(brushBackground,
					new Rectangle(leftPanelWidth, headerRectangle.Bottom, Width - leftPanelWidth, Height - headerRectangle.Bottom));
			SizeF factor = ScaleUtils.GetScaleFactor(this);
			bool partiallyScrolled = PartiallyScrolled;
			ExtendedGraphics g = new ExtendedGraphics(e.Graphics);

			// Separator lines are drawn for every column before a zero-width column is skipped.
			for (int i = 0; i < weekView.VisibleDays.Count; i++)
			{
				int x = getColumnXPos(i);
				int realWidth = getRealColumnWidth(i);

				if (i > 0)
					e.Graphics.DrawLine(penStrongerLine, x, headerRectangle.Bottom, x, Height);
				if (i == (weekView.VisibleDays.Count - 1))
					e.Graphics.DrawLine(penStrongerLine, weekView.InnerWidth - 1, headerRectangle.Bottom, weekView.InnerWidth - 1, Height);

				var lastVisible = LastVisibleRowIndex;

				if (realWidth == 0)
					continue;

				List<TaskItem> tasks;
				if (dayTasks.TryGetValue(i, out tasks) && tasks != null)
				{
					for (int j = 0; j < tasks.Count; j++)
					{
						TaskItem task = tasks[j];
						int y = getRowYPos(j);

						// Rows from lastVisible on are not drawn. Rows scrolled above the header
						// are skipped below by the rect.Bottom check.
						if (j >= lastVisible)
							break;

						bool partiallyVisibleLastRow = false;
						//if it is last row and scrolled we draw it clipped
						if (partiallyScrolled && j == lastVisible - 1)
						{
							partiallyVisibleLastRow = true;

							int partiallyVisibleLastRowClipHeight = y + taskHeight + 1;
							// Trims the clip so only the visible part of the last row shows.
							// Example: pitch 21 and scroll 50 (8 past a row boundary) give (j + 1)
							// * 21 - 50, whose remainder mod 21 is 13, so the clip keeps the top 8
							// pixels of this row.
							partiallyVisibleLastRowClipHeight -= (partiallyVisibleLastRowClipHeight - headerRectangle.Bottom) % (taskHeight + 1);

							e.Graphics.SetClip(new Rectangle(x, y, realWidth + 1, partiallyVisibleLastRowClipHeight - y));
						}

						// Row rectangle inset one pixel from the column line; its last pixel row
						// stays as the gap.
						Rectangle rect = new Rectangle(x + 1, y, realWidth - 1, taskHeight - 1);

						if (rect.Bottom < headerRectangle.Bottom || rect.Width == 0 || rect.Height == 0)
							continue;

						// While the button is held, the pressed task is drawn as selected, so the
						// highlight appears before the click completes.
						bool isSelected = (mouseDown && mouseDownSelectedTask != null) ? task.Equals(mouseDownSelectedTask) : task.Equals(selectedTask);

						// Creates the brush and pen for this row; updateTaskColors disposes the
						// previous pair, so only one pair exists at a time.
						updateTaskColors(task, rect, isSelected);

						g.FillRoundRectangle(brushCurrentTaskBackground, x + 1, y, realWidth - 1, taskHeight - 1, 0);
						if (isSelected)
							g.DrawRoundRectangle(penCurrentTaskBorder, x + 2, y + 1, realWidth - 2, taskHeight - 2, 0);
						else
							g.DrawRoundRectangle(penCurrentTaskBorder, x + 1, y, realWidth - 1, taskHeight - 1, 0);

						// Width left for the summary after the completion icon strip.
						rect.Width -= completedWidth;

						if (rect.Width > 0)
						{
							Common.UI.ImageList.ImageList image;

							// A fully complete task gets the task icon and others a flag; the
							// white variant is used when the preset's text colour is white.
							if (task.PercentComplete == 100)
								image = CommonPaintUtils.ARGBEquals(currentTaskColor, Color.White) ? MultiResImageResources.TaskWhite : MultiResImageResources.Task;
							else
								image = CommonPaintUtils.ARGBEquals(currentTaskColor, Color.White) ? MultiResImageResources.FlagWhite : MultiResImageResources.FlagBlack;

							Size imageSize = ScaleUtils.Scale(this, new Size(16, 16));
							Bitmap resized = image.GetSuitableImageForSize(imageSize);

							e.Graphics.DrawImage(resized, x + realWidth - completedWidth, y + (taskHeight - resized.Height) / 2);
						}

						Rectangle textRectangle = rect;

						// With a single visible day there is room for separate start, end and
						// reminder columns; a position of -1 means that column did not fit.
						if (visibleColumns == 1)
						{
							Rectangle r = rect;

							if (oneDayStartPos > 0)
							{
								r.X = oneDayStartPos;

								// MinValue and MaxValue mean the date is unset; those dates show
								// the 'None' text.
								string time = (task.StartLocal != DateTime.MinValue && task.StartLocal != DateTime.MaxValue) ?
									string.Format("{0:ddd} {0:d}", task.StartLocal) :
									Resources.UI.Controls.controlCalendar_base.None;

								TextRendererEx.DrawText(e.Graphics, time, Font, r, currentTaskColor, formatFlags);
							}
							if (oneDayEndPos > 0)
							{
								r.X = oneDayEndPos;

								string time = (task.EndLocal != DateTime.MinValue && task.EndLocal != DateTime.MaxValue) ?
									string.Format("{0:ddd} {0:d}", task.EndLocal) :
									Resources.UI.Controls.controlCalendar_base.None;

								TextRendererEx.DrawText(e.Graphics, time, Font, r, currentTaskColor, formatFlags);
							}

							if (oneDayReminderPos > 0)
							{
								r.X = oneDayReminderPos;

								string time = task.HasReminder ? string.Format("{0:ddd} {0:g}", task.NextReminderLocal) : Resources.UI.Controls.controlCalendar_base.None;

								TextRendererEx.DrawText(e.Graphics, time, Font, r, currentTaskColor, formatFlags);
							}

							// The summary text stops where the start-date column begins.
							if (oneDayStartPos > 0)
								textRectangle.Width = oneDayStartPos - leftPanelWidth;
						}

						// While the in-place editor is open over the selected task, the summary
						// underneath is not painted.
						if (!isSelected || !textBox.Visible)
						{
							TextRendererEx.DrawText(e.Graphics,
								task.Summary,
								(task.PercentComplete == 100) ? strikeFont : Font,
								textRectangle,
								ForeColor, formatFlags | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
						}

						// Width the header icons may use. It is the measured summary width with
						// several columns (or when no date column fits), otherwise the row width
						// minus the reserved right-hand space.
						int textWidth = (visibleColumns > 1 || oneDayStartPos < 0) ? TextRenderer.MeasureText(e.Graphics, task.Summary, Font).Width : rect.Width - dayViewRightOffset - completedWidth + 5;
						HeaderIconsManager.Draw(task, e.Graphics, new Rectangle(rect.X, rect.Y + 1, rect.Width, rect.Height), textWidth, factor);

						if (partiallyVisibleLastRow)
							e.Graphics.ResetClip();
					}
				}

				// The drop line is drawn at the top edge of the target row in the column under the
				// pointer.
				if (draggingTask && draggingTaskColumn == i)
				{
					int y = getRowYPos(draggingTaskRow);
					if (y >= headerRectangle.Bottom)
					{
						using (Pen pen = new Pen(ThemeManager.Instance.ActiveTheme.CalendarTasksDraggedTaskPointer))
							e.Graphics.DrawLine(pen, x + 1, y, x + realWidth, y);
					}
				}
			}

			// With no task selected, the cell cursor is drawn as a highlighted empty cell with the
			// new-task prompt; the prompt is hidden while the text box covers it.
			if (selectedTask == null && (!mouseDown || mouseDownSelectedTask == null) &&
				selectedCellRow >= 0 && selectedCellColumn >= 0)
			{
				int y1 = getRowYPos(selectedCellRow);

				if (y1 >= headerRectangle.Bottom && y1 < Height - 1)
				{
					// The cell is at least as tall as the text box so the editor fits inside the
					// highlight.
					int h = Math.Max(textBox.Height, taskHeight - 2);

					Rectangle textRectangle = new Rectangle(getColumnXPos(selectedCellColumn) + 1, y1 + (taskHeight - h) / 2 - 1,
						getRealColumnWidth(selectedCellColumn), h + 2);

					e.Graphics.FillRectangle(brushBackgroundActive, textRectangle);
					if (!textBox.Visible)
					{
						TextRendererEx.DrawText(e.Graphics,
							Resources.UI.Controls.controlCalendar_base.TypeANewTask,
							Font,
							textRectangle,
							ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
					}
				}
			}

			#region Draw header
			e.Graphics.FillRectangle(brushHeader, headerRectangle);

			e.Graphics.DrawLine(penBorder, leftPanelWidth, splitter.Height, Width, splitter.Height);

			string headerString;
			// The minimized header shows task counts; otherwise it shows the current sort order.
			if (IsMinimized)
			{
				if (showCompleted)
					headerString = string.Format(Resources.UI.Controls.controlCalendar_base.TasksActiveCompleted, taskActiveCount, taskCompletedCount);
				else
					headerString = string.Format(Resources.UI.Controls.controlCalendar_base.TasksActive, taskActiveCount);
			}
			else
				headerString = string.Format("{0} {1}", Resources.UI.Controls.controlCalendar_base.SortTasksBy,
					(displayType == DisplayTaskType.DisplayEnd) ? Resources.UI.Controls.controlCalendar_base.EndDate : Resources.UI.Controls.controlCalendar_base.StartDate);

			TextRendererEx.DrawText(e.Graphics, headerString, headerFont, headerRectangle, ForeColor, formatFlags);

			e.Graphics.DrawImage((IsMinimized ? MultiResImageResources.DoubleArrowUp : MultiResImageResources.DoubleArrowDown).GetSuitableImageForSize(headerArrowRectangle.Size), headerArrowRectangle);

			#endregion

			// Left hours panel
			e.Graphics.FillRectangle(brushBackgroundHoursPanel, 0, 0, leftPanelWidth, Height);
			e.Graphics.DrawLine(penDarkerLine, leftPanelWidth - 1, 0, leftPanelWidth - 1, Height);
			// When minimized, nothing is drawn below the header: no label and no column headings.
			if (isMinimized) return;
			Size size = TextRenderer.MeasureText(e.Graphics, Resources.UI.Controls.controlCalendar_base.Tasks, leftPanelFont);
			// The rotated label is drawn only if the control is taller than the text is wide plus
			// a margin.
			if (Height > size.Width + 6)
			{
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				// Move the origin to the bottom of the centred label and rotate 90 degrees
				// anticlockwise so the text reads upwards.
				e.Graphics.TranslateTransform(((leftPanelWidth - size.Height) / 2), Height - ((Height - size.Width) / 2));
				e.Graphics.RotateTransform(-90);
				e.Graphics.DrawString(Resources.UI.Controls.controlCalendar_base.Tasks, leftPanelFont, brushLeftPartBackground, new Point(0, 0));
				e.Graphics.ResetTransform();
			}

			if (UIUtils.DesignMode || calendar == null)
				return;

			// Headings for the one-day date columns, drawn in the header at the same x positions
			// as the cell values.
			if (visibleColumns == 1)
			{
				var rect = headerRectangle;
				if (oneDayStartPos > 0)
				{
					rect.X = oneDayStartPos;
					TextRendererEx.DrawText(e.Graphics, Resources.UI.Controls.controlCalendar_base.StartDate, headerFont, rect, ForeColor, formatFlags);
				}
				if (oneDayEndPos > 0)
				{
					rect.X = oneDayEndPos;
					TextRendererEx.DrawText(e.Graphics, Resources.UI.Controls.controlCalendar_base.EndDate, headerFont, rect, ForeColor, formatFlags);
				}
				if (oneDayReminderPos > 0)
				{
					rect.X = oneDayReminderPos;
					TextRendererEx.DrawText(e.Graphics, Resources.UI.Controls.controlCalendar_base.ReminderTime, headerFont, rect, ForeColor, formatFlags);
				}
			}
		}

		/// <summary>
		/// Recomputes the scaled sizes and the header, arrow and scrollbar rectangles from the
		/// current size, then the visible row count and the scrollbar range. recalculateLayout is
		/// called only once a window handle exists.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			var factor = ScaleUtils.GetScaleFactor(this);
			leftPanelWidth = factor.Scale(46);
			headerHeight = factor.Scale(20);
			completedWidth = factor.Scale(16);
			// Right-hand reserve for three category icons of about 0.67 row height each.
			dayViewRightOffset = (int)(taskHeight * 0.67 * 3);
			if (setHeightOnNextLayout)
			{
				setHeightOnNextLayout = false;
				setHeight();
			}

			splitter.Location = new Point(leftPanelWidth, 0);
			splitter.Width = Width - leftPanelWidth;

			headerRectangle = new Rectangle(leftPanelWidth, splitter.Height, Width - leftPanelWidth, headerHeight);

			int arrowSize = factor.Scale(12);
			// Collapse/expand arrow of 12 scaled pixels, near the right end of the header and
			// centred vertically.
			headerArrowRectangle = new Rectangle(Width - factor.Scale(16), splitter.Height + (headerHeight - arrowSize) / 2, arrowSize, arrowSize);

			VScrollBar.Location = new Point(Width - VScrollBar.Width, headerRectangle.Bottom);
			VScrollBar.Height = ClientHeight;
			// Whole rows that fit, e.g. 130 pixels of client area with 20-pixel rows gives 130 /
			// 21 = 6.
			visibleRows = taskHeight > 0 ? ClientHeight / (taskHeight + 1) : 0;
			setScrollbar();

			if (IsHandleCreated)
				recalculateLayout();
		}

		/// <summary>
		/// Row height and every size derived from it depend on the font, so fonts, row height and
		/// layout are all refreshed.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			initFonts();
			taskHeight = Font.Height + 4;
			PerformLayout();
			Invalidate();
		}

		/// <summary>
		/// A double-click on a task opens its editor; on an empty cell below the header it opens a
		/// new-task form dated to that column. It is skipped when the first click toggled
		/// completion.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);

			if (suppressDoubleClick)
				return;

			TaskItem task = getTaskAtLocation(e.Location);

			if (task != null)
				RenriVel.UI.Schedule.CommonOperations.ShowEditScheduleObjectDialog(task);
			else
			{
				int column = getColumnUnderCursor(e.X);
				if (column >= 0 && e.X > leftPanelWidth && e.Y > headerRectangle.Bottom)
				{
					DateTime date = getColumnDate(column);
					showTaskForm(date);
				}
			}
		}

		/// <summary>
		/// Any press ends in-place editing, because hiding the text box and clearing ActiveControl
		/// lets textBox_Leave save or discard it. The press also records the pressed task for
		/// highlighting and for starting a drag.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			mouseDownLocation = e.Location;
			mouseDown = true;
			textBox.Visible = false;
			ActiveControl = null;

			if (e.Button == MouseButtons.Left && !headerRectangle.Contains(e.Location))
				mouseDownSelectedTask = getTaskAtLocation(e.Location);
			else
				mouseDownSelectedTask = null;

			Invalidate();
		}

		/// <summary>
		/// Right click opens the header menu, the task menu or the new-item menu for the cell under
		/// the pointer. Left click toggles minimize on the arrow and toggles completion on a task's
		/// right strip. A second click on the selected task starts in-place renaming, and a second
		/// click on the same empty cell arms new-task typing.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			showTextBoxOnMouseUp = false;
			suppressDoubleClick = false;
			textBox.Visible = false;
			ActiveControl = null;

			if (e.Button == MouseButtons.Right)
			{
				// The arrow part of the header is excluded, so right-clicking it does not open the
				// sort menu.
				if (headerRectangle.Contains(e.Location) && e.X < headerArrowRectangle.Left)
				{
					menuStripHeader.Show(this, e.Location);
					return;
				}

				selectedCellColumn = getColumnUnderCursor(e.X);
				selectedCellRow = getRow(e.Y);
				selectedTask = getTaskAtLocation(e.Location);
				if (selectedTask != null)
				{
					menuStripTasks.Show(this, e.Location);
					textBox.Visible = false;
				}
				else
				{
					contextMenuNewItemColumn = selectedCellColumn;
					menuStripNewItem.Show(this, e.Location);
					textBox.Visible = false;
				}
				scrollToSelectedRow();
				Invalidate();
				return;
			}

			if (e.Button == MouseButtons.Left)
			{
				if (headerArrowRectangle.Contains(e.Location))
				{
					selectedTask = null;
					IsMinimized = !IsMinimized;
					Invalidate();
					return;
				}

				if (headerRectangle.Contains(e.Location))
				{
					Invalidate();
					return;
				}

				var oldSelectedCellColumn = selectedCellColumn;
				var oldSelectedCellRow = selectedCellRow;

				selectedCellColumn = getColumnUnderCursor(e.X);
				selectedCellRow = getRow(e.Y);

				// Over the left panel or right of the last column the cell fields stay at -1 and
				// nothing else changes.
				if (selectedCellColumn < 0 || selectedCellRow < 0)
					return;

				TaskItem taskAtClick = getTaskAtLocation(e.Location);
				int x = getColumnXPos(selectedCellColumn);
				int y = getRowYPos(selectedCellRow);

				if (taskAtClick != null)
				{
					// A click inside the completion strip flips completion. The change returns
					// through the view's Change notification, which may move the row.
					if (e.X - x > (getRealColumnWidth(selectedCellColumn) - completedWidth))
					{
						taskAtClick.IsCompleted = !taskAtClick.IsCompleted;
						suppressDoubleClick = true;
					}
					else if (taskAtClick.Equals(selectedTask))
					{
						// In the one-day layout with date columns, the editor spans up to the
						// start-date column.
						bool isOnlyColumn = (visibleColumns == 1 && oneDayStartPos > 0);

						textBox.Left = x + 4;
						textBox.Top = y + (taskHeight - textBox.Height) / 2;
						textBox.Width = isOnlyColumn ? oneDayStartPos - leftPanelWidth - 3 : getRealColumnWidth(selectedCellColumn) - completedWidth - getCategoriesIconsWidth(taskAtClick) - 3;
						ColorPreset preset = new ColorPreset(ColorPreset.DefaultColors[0]);
						textBox.BackColor = preset.ActiveBackgroundLeft;
						textBox.Visible = true;
						textBox.Text = taskAtClick.Summary;
						textBox.Refresh();

						// Places the caret where the user clicked. GetCharIndexFromPosition
						// reports the last character for points past the end of the text, so for
						// that character the click x is compared with its right edge to put the
						// caret before or after it.
						textBox.SelectionLength = 0;
						var textBoxLocation = textBox.PointToClient(MousePosition);
						var charIndex = textBox.GetCharIndexFromPosition(textBoxLocation);
						if (charIndex == textBox.Text.Length - 1)
						{
							var pos = textBox.GetPositionFromCharIndex(charIndex);
							using (var g = textBox.CreateGraphics())
							{
								var charWidth = TextRenderer.MeasureText(g, textBox.Text[charIndex].ToString(), textBox.Font, textBox.Size, TextFormatFlags.NoPadding).Width;
								if (pos.X + charWidth <= textBoxLocation.X)
									textBox.SelectionStart = charIndex + 1;
								else
									textBox.SelectionStart = charIndex;
							}
						}
						else
							textBox.SelectionStart = charIndex;

						textBox.Focus();
						// Remembered so a quick second click on the text box opens the full editor
						// in textBox_MouseClick.
						mouseClickTime = DateTime.Now;
					}
				}
				else if (y >= headerRectangle.Bottom && y < Height - 1)
				{
					// A second click on the same empty cell opens the text box on mouse-up.
					if (oldSelectedCellColumn == selectedCellColumn && oldSelectedCellRow == selectedCellRow)
						showTextBoxOnMouseUp = true;

					mouseClickTime = DateTime.Now;
				}

				// A click on empty space clears the selected task.
				selectedTask = taskAtClick;
				scrollToSelectedRow();
				Invalidate();
			}
		}

		/// <summary>
		/// Ends the press and the drag marker, and opens the new-task editor if the click asked for
		/// it.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mouseDown = false;
			draggingTask = false;

			if (showTextBoxOnMouseUp)
				showEditTextBox("");
		}

		/// <summary>
		/// Hovering shows the detail balloon for the task under the pointer. Moving the pressed
		/// task past the system drag threshold starts a drag that carries it as a schedule data
		/// object.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (isMinimized)
				return;

			if (e.Button == System.Windows.Forms.MouseButtons.None)
				tryShowBalloon(e.Location);

			if (e.Button == MouseButtons.Left)
			{
				if (mouseDownSelectedTask != null)
				{
					if (Math.Abs(mouseDownLocation.X - e.X) >= SystemInformation.DragSize.Width ||
						Math.Abs(mouseDownLocation.Y - e.Y) >= SystemInformation.DragSize.Height)
					{

						draggingTask = true;
						selectedTask = mouseDownSelectedTask;
						calendar.BalloonManager.HideBalloon();

						var dataObject = ScheduleDataObject.Create(new List<TaskItem> { mouseDownSelectedTask });

						// DoDragDrop runs a modal drag loop; this control's OnDragOver and
						// OnDragDrop handle the pointer while it stays over the control.
						DoDragDrop(dataObject, DragDropEffects.All);
					}
				}
			}
		}

		/// <summary>
		/// Hides the balloon when the pointer leaves; leaving onto the scrollbar forces it hidden.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			calendar.BalloonManager.HideBalloon();

			if (VScrollBar.Bounds.Contains(PointToClient(MousePosition)))
				calendar.BalloonManager.ForceHideBalloon();
			else
				calendar.BalloonManager.HideBalloon();
		}

		/// <summary>
		/// A resize hides the editor. A height below two rows plus header and splitter minimizes
		/// the control; otherwise the cell cursor is reapplied so its task and scroll position fit
		/// the new size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if (textBox.Visible)
				textBox.Visible = false;

			if (Height < getMinHeight())
			{
				IsMinimized = true;
				return;
			}

			if (selectedCellColumn >= 0 && selectedCellRow >= 0 && weekView != null && selectedTask == null)
				selectCell(selectedCellColumn, selectedCellRow);
		}

		/// <summary>
		/// Overrides to forward dialog keys to child textbox.
		/// See http://msdn.microsoft.com/en-us/library/system.windows.forms.imessagefilter.processdialogkey.aspx
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Outside the text box, returning false leaves dialog keys such as arrows unprocessed,
			// so they reach OnKeyDown for cell navigation.
			if (ActiveControl == textBox)
				return base.ProcessDialogKey(keyData);

			return false;
		}

		/// <summary>
		/// Delete removes the selected task and reports the key as handled even when nothing is
		/// selected. Ctrl with a category shortcut key toggles that category on the selected task.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		[SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			var e = new KeyEventArgs(keyData);

			if (e.KeyCode == Keys.Delete)
			{
				if (selectedTask != null)
					deleteSelectedTask();

				return true;
			}

			if (e.Modifiers == Keys.Control && CommonOperations.IsAShortcut(e.KeyCode))
			{
				var category = Program.CategoryManager.GetCategory(e.KeyCode);

				ICategory ic = category;
				if (category != null)
				{
					this.GroupToggleCategory(this.SelectedCategoriesItems, ic.Name);
					return true;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Arrow, page, Home and End keys move the cell cursor through selectCell, which clamps the
		/// row and picks the task in that cell. Left and Right stop at the first and last column,
		/// and Enter opens the selected task.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (isMinimized)
			{
				base.OnKeyDown(e);
				return;
			}

			if (e.KeyCode == Keys.Left)
			{
				if (selectedCellColumn > 0)
				{
					selectCell(selectedCellColumn - 1, selectedCellRow);
					e.Handled = true;
				}
			}
			else if (e.KeyCode == Keys.Right)
			{
				if (selectedCellColumn < (visibleColumns - 1))
				{
					selectCell(selectedCellColumn + 1, selectedCellRow);
					e.Handled = true;
				}
			}
			else if (e.KeyCode == Keys.Up)
			{
				selectCell(selectedCellColumn, selectedCellRow - 1);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Down)
			{
				selectCell(selectedCellColumn, selectedCellRow + 1);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.PageUp)
			{
				// Page keys move by one screen of rows; selectCell clamps the result to
				// 0..rowsCount.
				selectCell(selectedCellColumn, selectedCellRow - visibleRows);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.PageDown)
			{
				selectCell(selectedCellColumn, selectedCellRow + visibleRows);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Home)
			{
				selectCell(selectedCellColumn, 0);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.End)
			{
				// End goes to the last row of the longest day.
				selectCell(selectedCellColumn, rowsCount - 1);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Enter && selectedTask != null)
				RenriVel.UI.Schedule.CommonOperations.ShowEditScheduleObjectDialog(selectedTask);

			if (!e.Handled)
				base.OnKeyDown(e);
		}

		/// <summary>
		/// Typing a letter or digit on an empty cell opens the new-task editor with that character
		/// as its first text.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!isMinimized && selectedTask == null && selectedCellColumn >= 0 && selectedCellRow >= 0 && Char.IsLetterOrDigit(e.KeyChar))
				showEditTextBox(e.KeyChar.ToString());
		}

		/// <summary>
		/// The context-menu key or Shift+F10 opens the task or new-item menu centred below the
		/// selected cell.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if ((!isMinimized && e.KeyCode == Keys.Apps) ||
				(e.Modifiers == Keys.Shift && e.KeyCode == Keys.F10))
			{
				if (selectedCellColumn < 0 || selectedCellRow < 0) return;
				Rectangle columnRect = new Rectangle(getColumnXPos(selectedCellColumn), getRowYPos(selectedCellRow), (int)ColumnWidth, taskHeight);

				if (selectedTask != null)
				{
					menuStripTasks.Show(this, new Point(columnRect.Left + columnRect.Width / 2, columnRect.Bottom));
				}
				else
				{
					menuStripNewItem.Show(this, new Point(columnRect.Left + columnRect.Width / 2, columnRect.Bottom));
				}

				e.Handled = true;
			}

			base.OnKeyUp(e);
		}

		/// <summary>
		/// Losing focus ends editing: cancelEdit turns any editor still showing into a new task and
		/// clears the cell cursor.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			cancelEdit();
			Invalidate();
		}

		/// <summary>
		/// Snaps the requested height to whole rows. Example: proposed 150 with a 5-pixel splitter,
		/// a 20-pixel header and 20-pixel rows gives h = 125; 125 % 21 = 20, so the result is 105 +
		/// 25 = 130. With less than one row of room only the splitter and header remain.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			if (isMinimized)
				return new Size(proposedSize.Width, MinimizedHeight);

			int h = proposedSize.Height - splitter.Height - headerHeight;

			if (h < taskHeight)
				return new Size(proposedSize.Width, splitter.Height + headerHeight);

			return new Size(proposedSize.Width, h - (h % (taskHeight + 1)) + splitter.Height + headerHeight);
		}

		/// <summary>
		/// Wheel notches add up in scrollDelta and become rows through the system lines-per-notch
		/// setting, or through a page of visibleRows when that setting is not positive. The target
		/// is snapped to a row boundary. Example: pitch 21, value 50, one notch down with 3 lines
		/// gives lines = -3 and offset -63 + 8 = -55; negated that is 55, so the new value is 105,
		/// exactly 5 rows.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (!VScrollBar.Visible)
				return;

			scrollDelta += e.Delta;
			int lines;

			if (SystemInformation.MouseWheelScrollLines > 0)
				lines = scrollDelta * SystemInformation.MouseWheelScrollLines / 120;
			else
				lines = visibleRows * scrollDelta / 120;

			// Keep only the part of the delta not yet turned into lines.
			scrollDelta %= 120;

			if (lines == 0)
				return;

			int newScrollValue = lines * (taskHeight + 1) + (int)(VScrollBar.Value % (taskHeight + 1));
			newScrollValue *= -1;

			// Clamp to the range the scrollbar can show.
			if (lines < 0)
				VScrollBar.Value = Math.Min(VScrollBar.Maximum - VScrollBar.LargeChange, VScrollBar.Value + newScrollValue);
			else
				VScrollBar.Value = Math.Max(0, VScrollBar.Value + newScrollValue);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Theme brushes and pens are recreated with the new colours.
		/// </summary>
		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			initGraphicObjects();
			Invalidate();
		}

		private void calendar_VisibleDaysChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Reloads only when the visible range or the number of visible days differs from the
		/// cached values; any open edit and the selection are dropped first. The control repaints
		/// in every case.
		/// </summary>
		private void calendar_SelectedDateChanged(object sender, EventArgs e)
		{
			if (calendar.ActualViewType != controlCalendar.ViewType.Month)
			{
				if (oldStart != calendar.VisiblePartStart || oldEnd != calendar.VisiblePartEnd || weekView.VisibleDays.Count != visibleColumns)
				{
					oldStart = calendar.VisiblePartStart;
					oldEnd = calendar.VisiblePartEnd;
					cancelEdit();
					selectedTask = null;

					createView();
					refreshTasks();
				}
			}

			Refresh();
		}

		/// <summary>
		/// A non-month view may show different days, so the view and lists are rebuilt.
		/// </summary>
		private void calendar_ViewTypeChanged(bool refreshvisibledays)
		{
			if (calendar.ActualViewType != controlCalendar.ViewType.Month)
			{
				createView();
				refreshTasks();
				textBox.Visible = false;
				Invalidate();
			}
		}

		/// <summary>
		/// Applies one view notification to dayTasks and tasksToDaysIndex without a full reload.
		/// Changed or moved tasks that stay in their column and keep their sort place are left
		/// alone; others are removed and added again. Adds insert the new items and move the cursor
		/// onto a task created here, and removes take items out. Counts and scrollbar are then
		/// refreshed, and the cell is reselected after an add or after a delete made here.
		/// </summary>
		private void taskItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<TaskItem> e)
		{
			if (calendar.ActualViewType == controlCalendar.ViewType.Month)
				return;

			if (e.Action == NotifyCollectionChangedAction.Change || e.Action == NotifyCollectionChangedAction.Move)
			{
				var mustBeAddedToCollection = new List<TaskItem>();
				foreach (var old in e.OldItems)
				{
					TaskInDayIndex index;
					// Only tasks already listed and from a displayed folder are checked; a changed
					// task that is not listed is not added here.
					if (tasksToDaysIndex.TryGetValue(old, out index) && displayFolderItems(old.Folder))
					{
						var columnByTask = getColumnForTask(old);

						// Still in the same day column: check whether its place in the sort order
						// changed.
						if (columnByTask.HasValue && columnByTask.Value == index.day)
						{
							//a single task of the day stays where it is
							int? swapIndex = null;
							if (dayTasks[index.day].Count < 2)
								continue;
							else if (index.taskIndex > 0)
								swapIndex = index.taskIndex - 1;
							else
								swapIndex = index.taskIndex + 1;

							//overwrite the old item with its neighbour, so the binary search does not see it
							var lastTask = dayTasks[index.day][swapIndex.Value];
							dayTasks[index.day][index.taskIndex] = lastTask;

							//
							// Find new position of updated task.
							//
							int? newPosition = FindTaskByBinarySearch(old, dayTasks[columnByTask.Value]);
							if (newPosition < 0) newPosition = ~newPosition;

							// Unchanged when the search lands on the old slot, or, with the
							// previous row as filler, just after it. Example: list A,B,C with B
							// changed at index 1. Slot 1 becomes a copy of A (A,A,C), and a result
							// of 1 or 2 both put B back between A and C, so B is restored and
							// nothing moves.
							if (newPosition == index.taskIndex || (swapIndex != null && swapIndex < index.taskIndex && newPosition == index.taskIndex + 1))
							{
								//position is unchanged, put the task back
								if (swapIndex == null)
									continue;

								dayTasks[index.day][index.taskIndex] = old;
								continue;
							}
						}

						// Moved within the day, moved to another day or out of range: the task is
						// removed from its slot (for a reordered task that slot now holds the
						// filler copy) and added again at its sorted place.
						mustBeAddedToCollection.Add(old);
					}
				}

				// Removal runs first, while the stored slots still match the lists.
				RemoveItems(mustBeAddedToCollection);
				AddItems(mustBeAddedToCollection);
			}
			else if (e.Action == NotifyCollectionChangedAction.Add)
			{
				AddItems(e.NewItems);

				TaskInDayIndex taskIndex;
				// A task created through the text box receives the cell cursor once its Add
				// arrives.
				if (newTaskWaitingToBeSelected != null && tasksToDaysIndex.TryGetValue(newTaskWaitingToBeSelected, out taskIndex))
				{
					selectedCellColumn = taskIndex.day;
					selectedCellRow = taskIndex.taskIndex;
					newTaskWaitingToBeSelected = null;
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
				RemoveItems(e.OldItems);

			UpdateTasksAndRowCount();
			setScrollbar();

			if (e.Action == NotifyCollectionChangedAction.Add ||
				(e.Action == NotifyCollectionChangedAction.Remove && selectCellAfterDelete)) //delete
			{
				selectCell(selectedCellColumn, selectedCellRow);
			}

			Invalidate();
		}

		/// <summary>
		/// Adds tasks to their day columns. Batches of 20 items or fewer are binary-inserted one by
		/// one, and the index is shifted from each insert point. Larger batches are appended, and
		/// each affected day is fully sorted and reindexed afterwards, one sort per day instead of
		/// many inserts.
		/// </summary>
		private void AddItems(IList<TaskItem> items)
		{
			bool[] overflowPerDay = new bool[dayTasks.Keys.Count];

			foreach (var item in items)
			{
				if (displayFolderItems(item.Folder))
				{
					var columnByTask = getColumnForTask(item);

					if (columnByTask.HasValue)
					{
						if (items.Count > 20)
						{
							if (!overflowPerDay[columnByTask.Value])
								overflowPerDay[columnByTask.Value] = true;

							AppendTaskToDay(item, columnByTask.Value);
						}
						else
						{
							var insertPosition = FindAndInsertTaskToDayToSortedPosition(item, columnByTask.Value);
							RebuildTaskToDayIndex(columnByTask.Value, insertPosition, createNewInstance: false);
						}
					}
				}
			}

			// Resort for overflowing days.
			for (int i = 0; i < overflowPerDay.Length; ++i)
			{
				if (overflowPerDay[i])
					SortOneDayTasks(i);
			}
		}

		/// <summary>
		/// Removes tasks by their stored slots, then reindexes each affected day from row 0. Tasks
		/// not in tasksToDaysIndex are ignored.
		/// </summary>
		private void RemoveItems(IList<TaskItem> items)
		{
			bool[] overflowPerDay = new bool[dayTasks.Keys.Count];

			// Copy of the input sorted with the same comparer the day lists use.
			var itemsByEndDesc = items.Select(x => x).ToList();
			itemsByEndDesc.Sort(new CalendarTasksComparer(displayType));

			// Delete greatest item first, otherwise index positions in list would pointed to different task.
			for (int i = itemsByEndDesc.Count - 1; i >= 0; --i)
			{
				var task = itemsByEndDesc[i];

				TaskInDayIndex indexExact;
				if (tasksToDaysIndex.TryGetValue(task, out indexExact))
				{
					indexExact = tasksToDaysIndex[task];

					dayTasks[indexExact.day].RemoveAt(indexExact.taskIndex);
					tasksToDaysIndex.Remove(task);

					if (!overflowPerDay[indexExact.day])
						overflowPerDay[indexExact.day] = true;
				}
			}

			// Update indexes for days with overflowed tasks.
			for (int i = 0; i < overflowPerDay.Length; ++i)
			{
				if (overflowPerDay[i])
					RebuildTaskToDayIndex(i, startingIndex: 0, createNewInstance: false);
			}
		}

		/// <summary>
		/// Writes each task's current row into tasksToDaysIndex from startingIndex to the end of
		/// the day list. With createNewInstance false every task there must already have an entry,
		/// or the dictionary indexer throws KeyNotFoundException. Pass true after a full sort, when
		/// the index was cleared.
		/// </summary>
		private void RebuildTaskToDayIndex(int day, int startingIndex, bool createNewInstance = false)
		{
			var dayTasksFiltered = dayTasks[day];
			for (int k = startingIndex; k < dayTasksFiltered.Count; ++k)
			{
				TaskItem task = dayTasksFiltered[k];
				if (createNewInstance)
				{
					tasksToDaysIndex[task] = new TaskInDayIndex
												 {
													 day = day,
													 taskIndex = k
												 };
				}
				else
					tasksToDaysIndex[task].taskIndex = k;
			}
		}

		private void AppendTaskToDay(TaskItem task, int dayToAdd)
		{
			dayTasks[dayToAdd].Add(task);
		}

		/// <summary>
		/// Inserts one task at its sorted place, records its slot and returns the slot so the
		/// caller can reindex the rows after it. Example: rows A,C and a new B sorting between
		/// them: BinarySearch returns ~1, which becomes 1, giving A,B,C.
		/// </summary>
		private int FindAndInsertTaskToDayToSortedPosition(TaskItem task, int day)
		{
			var dayTasksFiltered = dayTasks[day];

			//
			// Fill collection at proper sort place.
			//
			var position = FindTaskByBinarySearch(task, dayTasksFiltered);
			// A negative result is the complement of the first larger element's index, which is
			// the insert point.
			if (position < 0)
				position = ~position;

			dayTasksFiltered.Insert(position, task);
			tasksToDaysIndex[task] = new TaskInDayIndex
				{
					day = day,
					taskIndex = position
				};
			return position;
		}

		/// <summary>
		/// Uses a comparer for the current displayType, matching how the lists were sorted.
		/// </summary>
		private int FindTaskByBinarySearch(TaskItem task, List<TaskItem> sortedList)
		{
			IComparer<TaskItem> comparer = new CalendarTasksComparer(this.displayType);
			return sortedList.BinarySearch(task, comparer);
		}

		/// <summary>
		/// Reacts only to the calendar-tasks exclusion flag, and not while the folder chooser
		/// writes flags itself; the rebuild is queued on the UI thread.
		/// </summary>
		private void Folder_AnyFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!choosingFolders)
			{
				if (e.PropertyName == "excludeFromCalendarTasks" && calendar != null)
					Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
					{
						createView();
						refreshTasks();
						Invalidate();
					}));
			}
		}

		/// <summary>
		/// Scrolling ends in-place editing without saving, because suppressTaskUpdateOrCreate is
		/// true while the box hides. It then refreshes the balloon and selects the task under the
		/// cell cursor if that row is in view.
		/// </summary>
		private void VScrollBar_ValueChanged(object sender, EventArgs e)
		{
			suppressTaskUpdateOrCreate = true;
			textBox.Visible = false;
			ActiveControl = null;
			suppressTaskUpdateOrCreate = false;
			tryShowBalloon(PointToClient(MousePosition));

			List<TaskItem> tasks;
			if (selectedTask == null && selectedCellRow >= 0 && selectedCellColumn >= 0 && dayTasks.TryGetValue(selectedCellColumn, out tasks) && tasks.Count > selectedCellRow && selectedCellRow < LastVisibleRowIndex)
				selectedTask = tasks[selectedCellRow];
			Invalidate();
		}

		/// <summary>
		/// Snaps thumb drags to row boundaries, e.g. 50 with pitch 21 becomes 42.
		/// </summary>
		private void VScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			e.NewValue = e.NewValue - (e.NewValue % (taskHeight + 1));
		}

		/// <summary>
		/// Resizes in whole rows while the splitter is dragged. ch is the current rows area, and
		/// adding half a row before dividing rounds to the nearest row; the result is capped at
		/// MAXIMUM_HEIGHT. Nothing happens until the row count changes, and below two rows the
		/// control minimizes. Example: pitch 21 and newHeight 100 give 101 % 21 = 17, so the rows
		/// area is 83.
		/// </summary>
		private void splitter_SplitterMoving(object sender, RightSpine.ControlSidebarSplitter.SplitterMovedEventArgs e)
		{
			int ch = Height - splitter.Height - headerHeight;
			int rows = (ch + 1) / (taskHeight + 1);
			int newHeight = Math.Min(ch - e.PixelsMoved + (taskHeight / 2), MAXIMUM_HEIGHT);
			int nrows = (newHeight + 1) / (taskHeight + 1);

			if (nrows != rows)
			{
				if (newHeight < 2 * taskHeight + 1)
				{
					IsMinimized = true;
					return;
				}

				IsMinimized = false;
				Height = splitter.Height + headerHeight + newHeight - ((newHeight + 1) % (taskHeight + 1));
			}
		}

		/// <summary>
		/// Enter commits and Escape discards. Both hide the box and take focus away so
		/// textBox_Leave runs with the flag set to match, and the key is swallowed.
		/// </summary>
		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				suppressTaskUpdateOrCreate = false;
				textBox.Visible = false;
				ActiveControl = null;
				e.SuppressKeyPress = true;
				e.Handled = true;
			}

			if (e.KeyCode == Keys.Escape)
			{
				suppressTaskUpdateOrCreate = true;
				textBox.Visible = false;
				ActiveControl = null;
				e.SuppressKeyPress = true;
				e.Handled = true;
			}
		}

		/// <summary>
		/// Commits the edit by renaming the selected task, or, with no task selected, by creating a
		/// task from non-empty text in the selected column. Does nothing when
		/// suppressTaskUpdateOrCreate is set.
		/// </summary>
		private void textBox_Leave(object sender, EventArgs e)
		{
			textBox.Visible = false;

			if (!suppressTaskUpdateOrCreate)
			{
				if (selectedTask != null)
				{
					selectedTask.Summary = textBox.Text;
					return;
				}

				if (textBox.Text.Length > 0 && selectedCellColumn >= 0)
					createNewTask();
			}
		}

		/// <summary>
		/// Stores the height divided by the horizontal scale factor so setHeight can scale it back
		/// on another DPI, e.g. 300 pixels at 150% is stored as 200.
		/// </summary>
		private void splitter_SplitterMoved(object sender, RightSpine.ControlSidebarSplitter.SplitterMovedEventArgs e)
		{
			if (!IsMinimized)
				Program.Settings.SetValue("CalendarTasksHeight", (int)(Height / ScaleUtils.GetScaleFactor(this).Width));
		}

		private void splitter_Paint(object sender, PaintEventArgs e)
		{
			using (System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(splitter.ClientRectangle, ThemeManager.Instance.ActiveTheme.LightLine, ThemeManager.Instance.ActiveTheme.LightLine, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
				e.Graphics.FillRectangle(b, splitter.ClientRectangle);
			using (Pen p = new Pen(ThemeManager.Instance.ActiveTheme.CalendarGridStrongLine))
				e.Graphics.DrawLine(p, 0, 0, splitter.Width, 0);
		}

		/// <summary>
		/// Fires every 200 ms while a drag hovers above or below the rows.
		/// </summary>
		private void timerScroll_Tick(object sender, EventArgs e)
		{
			tryScrollDuringDrag();
		}

		/// <summary>
		/// A click on the text box within the system double-click time of the click that opened it
		/// counts as a double-click. It opens the task editor, or the new-task form for the cell's
		/// date, and closes the box.
		/// </summary>
		private void textBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (((TimeSpan)(DateTime.Now - mouseClickTime)).TotalMilliseconds <= SystemInformation.DoubleClickTime)
			{
				if (selectedTask != null)
					RenriVel.UI.Schedule.CommonOperations.ShowEditScheduleObjectDialog(selectedTask);
				else
				{
					showTaskForm(getColumnDate(selectedCellColumn));
				}

				textBox.Visible = false;
				ActiveControl = null;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Category targets: only the selected task, or nothing.
		/// </summary>
		public IEnumerable<ICategorizableItem> ActiveCategoriesItems
		{
			get
			{
				if (selectedTask != null)
					yield return selectedTask;
			}
		}

		public IEnumerable<ICategorizableItem> SelectedCategoriesItems
		{
			get
			{
				if (selectedTask != null)
					yield return selectedTask;
			}
		}

		public void GroupCategorize(IEnumerable<ICategorizableItem> items, params string[] categoryNames)
		{
			CommonOperations.AddCategories(items, categoryNames);
		}

		public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params string[] categoryNames)
		{
			CommonOperations.RemoveCategories(items, categoryNames);
		}

		public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, string categoryName)
		{
			CommonOperations.ToggleCategory(items, categoryName);
		}

		/// <summary>
		/// Empty hooks called around each delegate run through IUIDispatcher.Dispatch.
		/// </summary>
		public void BeginUpdate()
		{
		}

		public void EndUpdate()
		{
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Applies the minimized or normal height. The normal height is the saved setting (100
		/// unscaled by default), scaled and capped at MAXIMUM_HEIGHT, then snapped to whole rows by
		/// GetPreferredSize and kept at least getMinHeight. The cell cursor is then reapplied.
		/// </summary>
		private void setHeight()
		{
			if (isMinimized)
			{
				Height = MinimizedHeight;
				ActiveControl = null;
				return;
			}

			Size minimizedSize = new Size(Width, Math.Min(MAXIMUM_HEIGHT, ScaleUtils.Scale(this, Program.Settings.GetValue<int>("CalendarTasksHeight", 100))));
			Height = Math.Max(getMinHeight(), GetPreferredSize(minimizedSize).Height);
			selectCell(selectedCellColumn, selectedCellRow);
		}

		/// <summary>
		/// Theme-dependent brushes and pens; updateTaskColors makes the per-task brush and pen
		/// separately.
		/// </summary>
		private void initGraphicObjects()
		{
			brushBackground = new SolidBrush(ThemeManager.Instance.ActiveTheme.CalendarBackground);
			brushHeader = new SolidBrush(ThemeManager.Instance.ActiveTheme.CalendarTasksHeaderBackground);
			brushBackgroundHoursPanel = new SolidBrush(ThemeManager.Instance.ActiveTheme.CalendarHoursBackground);
			brushBackgroundActive = new SolidBrush(ThemeManager.Instance.ActiveTheme.CalendarActiveDayBackground);

			penStrongerLine = new Pen(ThemeManager.Instance.ActiveTheme.CalendarGridStrongLine);
			penDarkerLine = new Pen(ThemeManager.Instance.ActiveTheme.CalendarGridDarkLine);
			penBorder = new Pen(ThemeManager.Instance.ActiveTheme.LightLine);
			brushLeftPartBackground = new SolidBrush(ThemeManager.Instance.ActiveTheme.CalendarHoursFontColor);
		}

		/// <summary>
		/// The panel label and header fonts are scaled by the control's scale factor, and the
		/// strike-out font derives from the control font. One-day column widths depend on the font,
		/// so the layout is recalculated.
		/// </summary>
		private void initFonts()
		{
			var factor = ScaleUtils.GetScaleFactor(this);
			leftPanelFont = ScaleUtils.ScaleFont(factor, FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, 12));
			headerFont = ScaleUtils.ScaleFont(factor, FontCache.CreateFont(Font.FontFamily, 7));
			strikeFont = FontCache.CreateFont(Font, FontStyle.Strikeout);
			recalculateLayout();
		}

		/// <summary>
		/// Decides which one-day date columns fit left of the scrollbar, keeping 200 pixels beyond
		/// the left panel for the summary. Widths come from measuring a fixed sample date in the
		/// formats used when painting. Example: rightOffset 900, left panel 46, date width 90 and
		/// reminder width 130 give leftOffset 654 &gt;= 310, so reminder starts at 770, end at 680
		/// and start at 590.
		/// </summary>
		private void recalculateLayout()
		{
			var rightOffset = VScrollBar.Left - dayViewRightOffset - completedWidth;
			var leftOffset = rightOffset - leftPanelWidth - 200;
			var time = new DateTime(2000, 10, 20, 20, 20, 0);
			using (var graphics = CreateGraphics())
			{
				oneDayDateColumnWidth = TextRenderer.MeasureText(graphics, string.Format("{0:ddd} {0:d}", time), Font).Width + 5;
				oneDayReminderColumnWidth = TextRenderer.MeasureText(graphics, string.Format("{0:ddd} {0:g}", time), Font).Width + 5;
			}

			// In the one-day view the start, end and reminder dates get their own columns on the right,
			// as far as the available space allows.
			oneDayEndPos = oneDayReminderPos = oneDayStartPos = -1;

			if (leftOffset >= 2 * oneDayDateColumnWidth + oneDayReminderColumnWidth)
			{
				// Full space available
				oneDayReminderPos = rightOffset - oneDayReminderColumnWidth;
				oneDayEndPos = oneDayReminderPos - oneDayDateColumnWidth;
				oneDayStartPos = oneDayEndPos - oneDayDateColumnWidth;
			}
			else if (leftOffset >= 2 * oneDayDateColumnWidth)
			{
				// Only start and end column
				oneDayEndPos = rightOffset - oneDayDateColumnWidth;
				oneDayStartPos = oneDayEndPos - oneDayDateColumnWidth;
			}
			else if (leftOffset >= oneDayDateColumnWidth)
			{
				// Only start column
				oneDayStartPos = rightOffset - oneDayDateColumnWidth;
			}
		}

		/// <summary>
		/// Builds and subscribes the live task view. The query keeps unfinished tasks whose due
		/// date (end mode) or time range (start mode) lies before the visible end. It adds tasks
		/// completed within the visible range when completed tasks are shown, and every generated
		/// recurring item. Each data account gets one filtered view that skips folders flagged to
		/// be ignored in views, and several views are merged into one aggregated view.
		/// </summary>
		private void createView()
		{
			QueryCondition queryCondition;

			if (displayType == DisplayTaskType.DisplayEnd)
			{
				queryCondition = BooleanQuery.MatchAll(new DueBeforeQuery(calendar.VisiblePartEnd),
													   new NotQuery(new PercentCompleteQuery(100)));
			}
			else
			{
				queryCondition = BooleanQuery.MatchAll(new Storage.Schedule.Query.TimeRangeQuery(DateTime.MinValue, calendar.VisiblePartEnd),
													   new NotQuery(new PercentCompleteQuery(100)));
			}

			if (showCompleted)
			{
				// Completion dates are compared in UTC, so the visible local bounds are converted.
				queryCondition = BooleanQuery.MatchAny(queryCondition, BooleanQuery.MatchAll(
						new CompletedDateQuery(calendar.VisiblePartStart.ToUniversalTime(), calendar.VisiblePartEnd.ToUniversalTime()),
						new PercentCompleteQuery(100)));
			}

			queryCondition = BooleanQuery.MatchAny(queryCondition, new Storage.Schedule.Query.RecurringItemTypeQuery(RecurringItemType.Generated));

			// The old view is detached and disposed; the field is overwritten below.
			if (taskItems != null)
			{
				taskItems.CollectionChanged -= taskListChanged;
				taskItems.Dispose();
			}

			// Create task views.
			var views = new List<ICollectionView<TaskItem>>();
			foreach (var account in Program.AccountManager.AccountsWithFolders.Where(a => (a.AccountType & AccountType.DataType) != 0))
			{
				var filteredFolder = account.FolderCache.AllItemFolder.CreateFilteredFolder(
					new QueryDefinition(BooleanQuery.MatchAll(
						new NotQuery(new FolderFlagsQuery(FolderFlags.IgnoreInSearchAndViews)),
						queryCondition)));

				views.Add(filteredFolder.CreateTaskView(this, CancellationToken.None, new[] { new TimeInterval(DateTime.MinValue, calendar.VisiblePartEnd) },
					PersistentPropertyUpdateGroup.Message | PersistentPropertyUpdateGroup.Task | PersistentPropertyUpdateGroup.Category,
					this.GetTaskSortFields()));
			}

			// Aggregate them together.
			if (views.Count == 1)
				taskItems = views[0];
			else
			{
				// The merge comparer uses the empty field list from GetTaskSortFields.
				// refreshTasks reads aggregated views unordered and sorts each day with
				// CalendarTasksComparer.
				var comparer = new SortKeyComparer(this.GetTaskSortFields());
				taskItems = new AggregatedCollectionView<TaskItem>(
					this,
					(a, b) => comparer.Compare(a.SortKey, b.SortKey),
					new TaskItem(), true,
					views.ToArray());
			}

			taskItems.CollectionChanged += taskListChanged;
		}

		private SortField[] GetTaskSortFields()
		{
			return new SortField[] { };
		}

		/// <summary>
		/// Full reload: creates one empty list per visible day, places each task from a displayed
		/// folder in its column, sorts and indexes each day, then updates counts, scrollbar and
		/// selection. Returns early without a calendar or a view.
		/// </summary>
		private void refreshTasks()
		{
			if (calendar == null || taskItems == null)
				return;

			visibleColumns = weekView.VisibleDays.Count;

			dayTasks.Clear();
			for (int i = 0; i < visibleColumns; ++i)
				dayTasks[i] = new List<TaskItem>();

			taskActiveCount = taskCompletedCount = 0;
			rowsCount = 0;

			// Taken once so all tasks are placed against the same today.
			var currentDate = DateTime.Now.Date;

			IEnumerable<TaskItem> orderedUnordered;
			// Aggregated views can be enumerated without merge ordering; order does not matter
			// because each day is sorted afterwards.
			if (taskItems is IAggregatedCollectionView<TaskItem>)
				orderedUnordered = ((IAggregatedCollectionView<TaskItem>)taskItems).UnorderedEnumerable();
			else
				orderedUnordered = taskItems;

			foreach (var task in orderedUnordered)
			{
				if (displayFolderItems(task.Folder))
				{
					int? columnByTask = getColumnForTask(task, currentDate);
					if (columnByTask.HasValue)
						AppendTaskToDay(task, columnByTask.Value);
				}
			}

			SortDayTasks();

			UpdateTasksAndRowCount();
			setScrollbar();
			selectCell(selectedCellColumn, selectedCellRow);
		}

		private void SortDayTasks()
		{
			tasksToDaysIndex.Clear();
			foreach (var kvpDayTask in dayTasks)
			{
				// Sort all lists
				SortOneDayTasks(kvpDayTask.Key);
			}
		}

		/// <summary>
		/// Sorts one day and rebuilds all its index entries as new objects.
		/// </summary>
		private void SortOneDayTasks(int day)
		{
			var dayTasksCol = dayTasks[day];
			dayTasksCol.Sort(new CalendarTasksComparer(displayType));
			RebuildTaskToDayIndex(day, startingIndex: 0, createNewInstance: true);
		}

		/// <summary>
		/// Counts active and completed tasks across all days and sets rowsCount to the longest day,
		/// e.g. days with 3, 0 and 5 tasks give 5.
		/// </summary>
		private void UpdateTasksAndRowCount()
		{
			taskCompletedCount = taskActiveCount = 0;
			rowsCount = 0;
			foreach (var kvpDayTask in dayTasks.Values)
			{
				foreach (TaskItem task in kvpDayTask)
				{
					if (task.PercentComplete == 100)
						taskCompletedCount++;
					else
						taskActiveCount++;
				}

				rowsCount = Math.Max(kvpDayTask.Count, rowsCount);
			}
		}

		/// <summary>
		/// Result is cached per folder in taskFolders after the first lookup.
		/// </summary>
		private bool displayFolderItems(Folder folder)
		{
			bool displayFolder;
			if (taskFolders.TryGetValue(folder, out displayFolder))
				return displayFolder;

			displayFolder = !isSharedAccoutFolder(folder);

			taskFolders.Add(folder, displayFolder);
			return displayFolder;
		}

		/// <summary>
		/// Walks up the parent chain; true if the folder or any ancestor is a shared-account
		/// special folder.
		/// </summary>
		private bool isSharedAccoutFolder(Folder folder)
		{
			if (folder.SpecialType == SpecialFolderType.SharedAccount)
				return true;

			if (folder.ParentFolder != null)
				return isSharedAccoutFolder(folder.ParentFolder);

			return false;
		}

		/// <summary>
		/// Colours come from the first default preset. Selected rows, and every row when the theme
		/// disables transparency, use the active colours, as a gradient only if the theme enables
		/// gradients; other rows use the normal gradient. Selected rows get a 2-pixel black border.
		/// </summary>
		private void updateTaskColors(TaskItem item, Rectangle rect, bool isSelected)
		{
			ColorPreset preset = new ColorPreset(ColorPreset.DefaultColors[0]);

			currentTaskColor = preset.ContentText;

			if (brushCurrentTaskBackground != null)
				brushCurrentTaskBackground.Dispose();

			if (penCurrentTaskBorder != null)
				penCurrentTaskBorder.Dispose();

			if (isSelected || !ThemeManager.Instance.ActiveTheme.CalendarUseTransparencyForUnselectedEvents)
			{
				brushCurrentTaskBackground = new System.Drawing.Drawing2D.LinearGradientBrush(
					rect,
					preset.ActiveBackgroundLeft,
					ThemeManager.Instance.ActiveTheme.CalendarUseLinearGradientsForEvents ? preset.ActiveBackgroundRight : preset.ActiveBackgroundLeft,
					System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			}
			else
			{
				brushCurrentTaskBackground = new System.Drawing.Drawing2D.LinearGradientBrush(
					rect,
					preset.BackgroundLeft,
					preset.BackgroundRight,
					System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
			}

			if (isSelected)
				penCurrentTaskBorder = new Pen(Color.Black, 2);
			else
				penCurrentTaskBorder = new Pen(preset.ActiveEventBorder);
		}

		/// <summary>
		/// The scrollbar covers all rows plus one extra row for typing a new task, and is enabled
		/// only when they do not fit. LargeChange is one client height, and Value is pulled back if
		/// the content shrank below the current position. Example: 8 rows with pitch 21 give
		/// Maximum 189.
		/// </summary>
		private void setScrollbar()
		{
			if (ClientHeight < (rowsCount + 1) * taskHeight)
			{
				VScrollBar.Enabled = true;
				VScrollBar.Maximum = (rowsCount + 1) * (taskHeight + 1);
				VScrollBar.SmallChange = taskHeight + 1;
				VScrollBar.LargeChange = ClientHeight;

				if (VScrollBar.Value + ClientHeight - 1 > VScrollBar.Maximum)
					VScrollBar.Value = VScrollBar.Maximum - ClientHeight + 1;
			}
			else
			{
				VScrollBar.Enabled = false;
				VScrollBar.Value = 0;
				VScrollBar.Maximum = 0;
			}
		}

		/// <summary>
		/// Deletes through the undo-enabled helper. The list changes when the Remove notification
		/// arrives, and that handler reselects the cell.
		/// </summary>
		private void deleteSelectedTask()
		{
			if (selectedTask != null)
			{
				UIUtils.DeleteItemsWithUndo(new[] { selectedTask }, false);
				selectCellAfterDelete = true;
			}
		}

		/// <summary>
		/// Maps an x position to a day column using the average ColumnWidth, or -1 over the left
		/// panel or right of the last column. Example: left panel 46 and width 100 put x 300 in
		/// column 254 / 100 = 2.
		/// </summary>
		private int getColumnUnderCursor(int xPos)
		{
			if (xPos <= leftPanelWidth)
				return -1;

			var column = (int)((xPos - leftPanelWidth) / ColumnWidth);
			if (column > weekView.VisibleDays.Count - 1)
				return -1;
			else
				return column;
		}

		/// <summary>
		/// Maps a y position to a row index including the scroll offset, or -1 on or above the
		/// header bottom. Example: header bottom 30, scroll 42, pitch 21 and y 75 give (45 + 42) /
		/// 21 = 4.
		/// </summary>
		private int getRow(int yPos)
		{
			int value = VScrollBar.Value - TouchScrollPixelOffset;

			if (yPos <= headerRectangle.Bottom)
				return -1;

			return (yPos - headerRectangle.Bottom + value) / (taskHeight + 1);
		}

		private int? getColumnForTask(TaskItem task)
		{
			DateTime currentDate = DateTime.Now.Date;
			return getColumnForTask(task, currentDate);
		}

		// Method accepts currentDate instead of calling DateTime.Now.Date for every item optimization purposes.
		private int? getColumnForTask(TaskItem task, DateTime currentDate)
		{
			// Finished tasks use their completion date, or get no column while completed tasks are
			// hidden. Other tasks use the end or start date per displayType, moved forward to
			// today when it is in the past, so overdue tasks appear on today. Unset dates
			// (MinValue/MaxValue) give no column. Example: today is the 10th and the task was due
			// the 7th, so it shows on the 10th if that day is visible.
			DateTime? viewDate = null;

			if (task.PercentComplete == 100)
			{
				if (showCompleted)
					viewDate = task.Completed.Date;
			}
			else if (displayType == DisplayTaskType.DisplayEnd && task.EndLocal != DateTime.MinValue && task.EndLocal != DateTime.MaxValue)
			{
				viewDate = task.EndLocal.Date < currentDate ? currentDate : task.EndLocal.Date;
			}
			else if (displayType == DisplayTaskType.DisplayStart && task.StartLocal != DateTime.MinValue && task.StartLocal != DateTime.MaxValue)
			{
				viewDate = task.StartLocal.Date < currentDate ? currentDate : task.StartLocal.Date;
			}

			// The date must lie in the visible range and equal one of the visible days; otherwise
			// the task has no column and is not listed.
			if (viewDate != null && calendar.VisiblePartStart <= viewDate && viewDate <= calendar.VisiblePartEnd)
			{
				for (int index = 0; index < weekView.VisibleDays.Count; index++)
				{
					if (viewDate == weekView.VisibleDays[index])
						return index;
				}
			}

			return null;
		}

		private int getColumnXPos(int columnIndex)
		{
			return weekView.GetColumnX(columnIndex) - 1;
		}

		/// <summary>
		/// Top y of a row on screen: header bottom minus scroll plus row times pitch, e.g. header
		/// bottom 30 and scroll 42 place row 2 at 30.
		/// </summary>
		private int getRowYPos(int rowIndex)
		{
			int value = VScrollBar.Value + TouchScrollPixelOffset;
			return headerRectangle.Bottom - value + rowIndex * (taskHeight + GAP_HEIGHT);
		}

		/// <summary>
		/// Distance to the next column's left edge minus one pixel for the separator; for the last
		/// column the week view supplies the x past the end.
		/// </summary>
		private int getRealColumnWidth(int columnIndex)
		{
			return getColumnXPos(columnIndex + 1) - getColumnXPos(columnIndex) - 1;
		}

		/// <summary>
		/// Date of a column, or the start of the visible range for an index past the last day.
		/// </summary>
		private DateTime getColumnDate(int columnIndex)
		{
			if (weekView.VisibleDays.Count > columnIndex)
				return weekView.VisibleDays[columnIndex].Date;
			else
				return calendar.VisiblePartStart.Date;
		}

		private TaskItem getTaskAtLocation(Point location)
		{
			List<TaskItem> tasks;
			if (dayTasks.TryGetValue(getColumnUnderCursor(location.X), out tasks))
			{
				int rowUnderCursor = getRow(location.Y);
				if (tasks.Count <= selectedCellRow || selectedCellRow >= LastVisibleRowIndex)
					return null;
				if (tasks.Count > rowUnderCursor && rowUnderCursor >= 0 && rowUnderCursor <= LastVisibleRowIndex)
					return tasks[rowUnderCursor];
			}

			return null;
		}

		/// <summary>
		/// Moves the cell cursor and selects the task in that cell if there is one before
		/// LastVisibleRowIndex. The row is clamped to 0..rowsCount, and a negative column leaves
		/// nothing selected. The row is then scrolled into view and the control repainted.
		/// </summary>
		private void selectCell(int column, int row)
		{
			selectedCellColumn = column;
			selectedCellRow = Math.Max(0, Math.Min(row, rowsCount));

			selectedTask = null;

			if (selectedCellColumn < 0 || selectedCellRow < 0)
				return;

			List<TaskItem> tasks;
			if (dayTasks.TryGetValue(selectedCellColumn, out tasks))
			{
				if (tasks.Count > selectedCellRow && selectedCellRow < LastVisibleRowIndex)
					selectedTask = tasks[selectedCellRow];
			}

			scrollToSelectedRow();
			Invalidate();
		}

		/// <summary>
		/// Scrolls so the selected row is fully visible: a row at or above the top becomes the top
		/// row, and a row at or past the bottom becomes the last row. The balloon is refreshed
		/// because the row under the pointer changes.
		/// </summary>
		private void scrollToSelectedRow()
		{
			if (selectedCellRow <= FirstVisibleRowIndex)
			{
				VScrollBar.Value = Math.Max(VScrollBar.Minimum, Math.Min(VScrollBar.Maximum, selectedCellRow * (taskHeight + GAP_HEIGHT)));
				tryShowBalloon(PointToClient(MousePosition));
			}
			else if (selectedCellRow >= (PartiallyScrolled ? LastVisibleRowIndex - 1 : LastVisibleRowIndex))
			{
				VScrollBar.Value = Math.Max(VScrollBar.Minimum, Math.Min(VScrollBar.Maximum, (selectedCellRow - visibleRows + (PartiallyScrolled ? 2 : 1)) * (taskHeight + GAP_HEIGHT)));
				tryShowBalloon(PointToClient(MousePosition));
			}
		}

		/// <summary>
		/// Creates a task named with the text box text on the selected column's day, starting at
		/// the current hour and lasting one hour on the same day. Example: at 23:40 in the column
		/// for the 5th, start is 23:00 on the 5th and end 00:00 on the 6th, pulled back to 23:59 on
		/// the 5th. The task goes to the default task folder, and selection follows it once its Add
		/// notification arrives.
		/// </summary>
		private void createNewTask()
		{
			DateTime start, end;
			var date = getColumnDate(selectedCellColumn);
			// Unspecified kind; the local time zone and the UTC conversion are passed alongside.
			start = DateTime.SpecifyKind(date.AddHours(Math.Min(DateTime.Now.Hour, 23)), DateTimeKind.Unspecified);
			end = DateTime.SpecifyKind(start.AddHours(1), DateTimeKind.Unspecified);

			if (end.Date != start.Date)
				end = end.AddMinutes(-1);

			var newTask = new TaskItem(
				new TaskComposer(
					null, //task
					null, //recurrence rule
					DateTime.Now, //dateAdded
					start, //startDate
					RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToUtc(start, TimeZoneInfo.Local), //startDateUTC
					TimeZoneInfo.Local, //startTimeZone
					end, //endDate
					RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToUtc(end, TimeZoneInfo.Local), //endDateUTC
					TimeZoneInfo.Local, //endTimeZone
					DateTime.MaxValue, // lastModified
					0, // sequence
					ScheduleStatus.Confirmed, //status
					textBox.Text, // summary
					"", //description
					"", //location
					null, //vObject
					null, //categoryNames
					null, //attendees
					"", //organizer
					null, //url
					ScheduleClass.None, //scheduleClass
					ScheduleTransparency.Opaque, //busyStatus
					new TimeSpan(-1), // duration
					new DateTime(), // alarm
					DateTime.MinValue, //reminderSnooze
					DateTime.MinValue, //lastReminderCheck
					TimeZoneInfo.Local, //reminderSnoozeTimeZone
					null //attachments
				)
			);

			// Without a default task folder no task is created.
			var defaultFolder = UIUtils.GetDefaultFolderTask();
			if (defaultFolder != null)
			{
				defaultFolder.TaskItems.Add(newTask);
				newTaskWaitingToBeSelected = newTask;

				int? columnByTask = getColumnForTask(newTask);
				if (columnByTask.HasValue)
				{
					selectedCellColumn = columnByTask.Value;
					selectedTask = newTask;
					List<TaskItem> tasks;
					if (dayTasks.TryGetValue(selectedCellColumn, out tasks))
						selectedCellRow = -1;
				}

				Invalidate();
			}
		}

		/// <summary>
		/// Shows the detail balloon to the right of the task row under the pointer, or hides it.
		/// </summary>
		private void tryShowBalloon(Point mousePos)
		{
			var task = getTaskAtLocation(mousePos);
			if (task != null)
			{
				var column = getColumnUnderCursor(mousePos.X);
				var rect = new Rectangle(new Point(getColumnXPos(column), getRowYPos(getRow(mousePos.Y))), new Size(getRealColumnWidth(column), taskHeight));
				calendar.BalloonManager.ShowBalloon<ControlBalloonScheduleDetail>(task, this, rect, BalloonDetail.BalloonAlignment.Right);
			}
			else
				calendar.BalloonManager.HideBalloon();
		}

		/// <summary>
		/// Width taken by category icons after the summary text: as many icons as fit in the
		/// leftover column width, up to the number of categories. Example: taskHeight 20 gives
		/// 14-pixel icons; a 150-pixel column with 100 pixels of text fits 50 / 14 = 3, so 2
		/// categories give 28. The task must have a visible column, because
		/// getColumnForTask(item).Value is read.
		/// </summary>
		private int getCategoriesIconsWidth(TaskItem item)
		{
			if (!item.HasCategory)
				return 0;

			using (Graphics g = CreateGraphics())
			{
				var wholeTextWidth = TextRenderer.MeasureText(g, item.Summary, Font).Width;
				var width = getRealColumnWidth(getColumnForTask(item).Value);
				var availableWidth = width - wholeTextWidth;
				var oneImageWidth = (int)(taskHeight * 0.67) + 1;
				return Math.Max(0, Math.Min(availableWidth / oneImageWidth, item.CategoryNames.Count) * oneImageWidth);
			}
		}

		/// <summary>
		/// Default task folder, or the fallback mail account's task special folder when there is
		/// none.
		/// </summary>
		private Folder getDefaultTaskFolder()
		{
			Folder folder = UIUtils.GetDefaultFolderTask();
			if (folder == null)
				folder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Task, true);

			return folder;
		}

		#endregion

		#region Context menu Methods

		/// <summary>
		/// Opens the task form in the default folder with the given day plus the current time of
		/// day.
		/// </summary>
		private void showTaskForm(DateTime date)
		{
			Folder folder = getDefaultTaskFolder();
			if (folder != null)
				formTask.ShowTaskForm(folder, date.Add(DateTime.Now.TimeOfDay));
		}

		/// <summary>
		/// Scrolls one row up when the pointer is above the rows, and one row down when it is below
		/// them or the drop row is past the visible rows; otherwise the scroll timer stops.
		/// </summary>
		private void tryScrollDuringDrag()
		{
			Point cp = PointToClient(MousePosition);

			if (cp.Y < headerRectangle.Bottom)
			{
				VScrollBar.Value = Math.Max(0, VScrollBar.Value - VScrollBar.SmallChange);
				Invalidate();
			}
			else if (cp.Y > Height - 1 || draggingTaskRow >= FirstVisibleRowIndex + visibleRows)
			{
				VScrollBar.Value = Math.Min(VScrollBar.Maximum - VScrollBar.LargeChange + 1, VScrollBar.Value + VScrollBar.SmallChange);
				Invalidate();
			}
			else
				timerScroll.Stop();
		}

		/// <summary>
		/// Places the text box over the selected cell and focuses it; with a typed first character,
		/// SelectionStart 1 puts the caret after it.
		/// </summary>
		private void showEditTextBox(string initialText)
		{
			var left = getColumnXPos(selectedCellColumn);
			textBox.Text = initialText;
			textBox.Width = getRealColumnWidth(selectedCellColumn) - 2;
			textBox.Location = new Point(left + 2, getRowYPos(selectedCellRow) + (taskHeight - textBox.Height) / 2);
			textBox.BackColor = SystemColors.Window;
			textBox.Visible = true;

			textBox.Focus();
			textBox.SelectionLength = 0;
			textBox.SelectionStart = 1;

			Invalidate();
		}

		/// <summary>
		/// Ends editing when focus leaves or the range changes, then sets the cell cursor to -1,-1.
		/// </summary>
		private void cancelEdit()
		{
			if (textBox.Visible)
			{
				createNewTask();
				textBox.Visible = false;
			}
			selectedCellColumn = -1;
			selectedCellRow = -1;
		}

		/// <summary>
		/// Smallest normal height: header, splitter, two rows and one gap.
		/// </summary>
		private int getMinHeight()
		{
			return headerHeight + splitter.Height + 2 * taskHeight + GAP_HEIGHT;
		}

		/// <summary>
		/// Stores the choice and applies it; the setter rebuilds only on an actual change.
		/// </summary>
		private void showCompletedTasksToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			Program.Settings.SetValue("CalendarTasksShowCompleted", menuItem_Header_ShowCompletedTasks.Checked);
			ShowCompletedTasks = menuItem_Header_ShowCompletedTasks.Checked;
		}

		/// <summary>
		/// Persists and applies start-date ordering; the DisplayType setter rebuilds the view.
		/// </summary>
		private void sortByStartDateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Program.Settings.SetValue("CalendarTasksSortByEndDate", false);
			menuItem_Header_SortByStartDate.Checked = true;
			menuItem_Header_SortByEndDate.Checked = false;
			DisplayType = DisplayTaskType.DisplayStart;
		}

		private void sortByEndDateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Program.Settings.SetValue("CalendarTasksSortByEndDate", true);
			menuItem_Header_SortByStartDate.Checked = false;
			menuItem_Header_SortByEndDate.Checked = true;
			DisplayType = DisplayTaskType.DisplayEnd;
		}

		private void menuItem_Context_Open_Click(object sender, EventArgs e)
		{
			if (selectedTask != null)
				RenriVel.UI.Schedule.CommonOperations.ShowEditScheduleObjectDialog(selectedTask);
		}

		private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
		{
			if (selectedTask != null)
				RenriVel.UI.Schedule.CommonOperations.SaveAs(selectedTask);
		}

		private void menuItem_Context_Print_Click(object sender, EventArgs e)
		{
			if (selectedTask != null)
			{
				List<ITask> tasksToPrint = new List<ITask>();
				tasksToPrint.Add(selectedTask);
				new FormTaskPrintPreview(new TaskDetailView()) { Tasks = tasksToPrint }.ShowDialog();
			}
		}

		/// <summary>
		/// Moves selected task to a folder chosen in the folder selection dialog.
		/// </summary>
		private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
		{
			MoveOrCopyToFolder(null, true);
		}

		/// <summary>
		/// Copies selected task to a folder chosen in the folder selection dialog.
		/// </summary>
		private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
		{
			MoveOrCopyToFolder(null, false);
		}

		/// <summary>
		/// Moves or copies the selected task to targetFolder, asking with the folder dialog when it
		/// is null. The work runs in a long-operation form. A TargetInvocationException wrapping an
		/// OperationException is shown as a warning, and any other is rethrown.
		/// </summary>
		private void MoveOrCopyToFolder(Folder targetFolder, bool move)
		{
			Folder SourceFolder = null;
			List<TaskItem> SelectedTasks = new List<TaskItem>();

			if (selectedTask != null)
			{
				SourceFolder = selectedTask.Folder;
				SelectedTasks.Add(selectedTask);
			}

			if (SelectedTasks.Count == 0 || SourceFolder == null)
				return;

			if (targetFolder == null)
			{
				using (formSelectFolder form = new formSelectFolder(formSelectFolder.LastSelectedTaskFolder, FolderType.Task, false, false))
				{
					if ((form.ShowDialog(TopLevelControl) == DialogResult.OK) && (form.SelectedFolder != null))
						targetFolder = form.SelectedFolder;
				}
			}

			if (targetFolder != null)
			{
				try
				{
					if (move)
					{
						FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, (cancellationToken) =>
						{
							SourceFolder.TaskItems.MoveRange(SelectedTasks, targetFolder, cancellationToken);
						});
					}
					else
					{
						FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, (cancellationToken) =>
						{
							SourceFolder.TaskItems.CopyRange(SelectedTasks, targetFolder, cancellationToken);
						});
					}
				}
				catch (System.Reflection.TargetInvocationException ex)
				{
					var oex = ex.InnerException as OperationException;
					if (oex == null)
						throw;
					Common.UI.MessageBox.Show(oex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void menuItem_Context_Delete_Click(object sender, EventArgs e)
		{
			deleteSelectedTask();
		}

		private void menuItem_Context_ShowAsICalendar_Click(object sender, EventArgs e)
		{
			if (selectedTask != null)
				formSource.CreateICalendarView(selectedTask).Show();
		}

		private void menuStripTasks_Opening(object sender, CancelEventArgs e)
		{
			menuItem_Context_Categorize.RefreshState();
		}

		private void newTaskToolStripMenuItem_Click(object sender, EventArgs e)
		{
			showTaskForm(contextMenuNewItemColumn >= 0 ? getColumnDate(contextMenuNewItemColumn) : DateTime.Now.Date);
		}

		/// <summary>
		/// Lets the user pick the task folders that feed the strip, preselecting the included
		/// special folders that are not virtual or shared-account. Chosen folders are included, and
		/// previously included folders left unchosen are excluded. A single rebuild follows, with
		/// choosingFolders holding off the per-folder rebuilds.
		/// </summary>
		private void chooseFoldersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (var form = new formSelectFolder(null, FolderType.Task, true, true))
			{
				var previous = new List<Folder>();
				foreach (var f in form.Folders)
				{
					// filter special account folders
					if (!f.ExcludeFromCalendarTasks && f.Type != FolderType.Virtual && f.SpecialType != SpecialFolderType.None && f.SpecialType != SpecialFolderType.SharedAccount)
						previous.Add(f);
				}
				form.SelectedFolders = previous;

				if (form.ShowDialog() == DialogResult.OK)
				{
					choosingFolders = true;

					var selected = new List<Folder>(form.SelectedFolders);
					foreach (Folder f in selected)
						f.ExcludeFromCalendarTasks = false;

					foreach (Folder f in previous)
					{
						if (!selected.Contains(f))
							f.ExcludeFromCalendarTasks = true;
					}

					createView();
					refreshTasks();
					Invalidate();
					choosingFolders = false;
				}
			}
		}

		#endregion

		#region Drag and drop

		/// <summary>
		/// Dropped files are accepted as a copy and schedule items as a move.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else if (ScheduleDataObject.IsScheduleDataObject(e.Data))
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// A drag started here shifts the task to the drop column unless it is completed; the dates
		/// are written inside an UpdateScope and only when they differ. Files dropped on a task are
		/// attached after a yes/no prompt.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			if (draggingTask && selectedTask != null)
			{
				draggingTask = false;
				timerScroll.Stop();

				if (!selectedTask.IsCompleted)
				{
					Point p = PointToClient(new Point(e.X, e.Y));
					int col = getColumnUnderCursor(p.X);

					if (col >= 0)
					{
						DateTime targetColumnDate = getColumnDate(col);
						DateTime? targetStartLocal = null;
						DateTime? targetEndLocal = null;

						if (GetTargetTaskDatesAfterDragDrop(targetColumnDate, out targetStartLocal, out targetEndLocal))
						{
							using (new UpdateScope(selectedTask))
							{
								if (selectedTask.StartLocal != targetStartLocal.Value)
									selectedTask.StartLocal = targetStartLocal.Value;

								if (selectedTask.EndLocal != targetEndLocal.Value)
									selectedTask.EndLocal = targetEndLocal.Value;
							}
						}
					}
				}

				Invalidate();
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				var fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
				if (fileNames != null && fileNames.Length > 0)
				{
					var task = getTaskAtLocation(PointToClient(new Point(e.X, e.Y)));
					if (task != null)
					{
						var message = fileNames.Length == 1
							? string.Format(Resources.UI.Controls_base.DoYouWantToAddFileAsAttachment, Path.GetFileName(fileNames[0]), task.Summary)
							: string.Format(Resources.UI.Controls_base.DoYouWantToAddFilesAsAttachments, fileNames.Length, task.Summary);

						var result = Common.UI.MessageBox.Show(message, Resources.UI.Controls_base.AddAttachment, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

						if (result == DialogResult.Yes)
						{
							foreach (var fileName in fileNames)
								task.Attachments.Add(new RenriVel.Attachments.AttachmentComposer(RenriVel.Attachments.AttachmentType.File, Path.GetFileName(fileName),
									string.Empty, fileName, task));
						}
					}
				}
			}
		}

		/// <summary>
		/// Shifts both dates by the whole-day distance between the drop column and the task's start
		/// or due date, per displayType; MinValue stays unset. Returns false when the day is
		/// unchanged. Example: in end mode a task due the 5th at 14:00 and starting the 3rd at
		/// 09:00, dropped on the 8th, moves 3 days to start the 6th at 09:00 and be due the 8th at
		/// 14:00.
		/// </summary>
		private bool GetTargetTaskDatesAfterDragDrop(DateTime targetColumnDate, out DateTime? targetStartLocal, out DateTime? targetEndLocal)
		{
			DateTime taskDate;
			if (displayType == DisplayTaskType.DisplayStart)
				taskDate = selectedTask.StartLocal.Date;
			else
				taskDate = selectedTask.EndLocal.Date;

			int daysDifference = (targetColumnDate - taskDate).Days;

			if (daysDifference == 0)
			{
				targetStartLocal = targetEndLocal = null;
				return false;
			}
			else
			{
				if (displayType == DisplayTaskType.DisplayStart)
				{
					targetStartLocal = selectedTask.StartLocal.AddDays(daysDifference);
					targetEndLocal = selectedTask.EndLocal != DateTime.MinValue ? selectedTask.EndLocal.AddDays(daysDifference) : DateTime.MinValue;
				}
				else
				{
					targetStartLocal = selectedTask.StartLocal != DateTime.MinValue ? selectedTask.StartLocal.AddDays(daysDifference) : DateTime.MinValue;
					targetEndLocal = selectedTask.EndLocal.AddDays(daysDifference);
				}

				return true;
			}
		}

		/// <summary>
		/// Tracks the drop column and row during an internal drag and repaints when they change.
		/// The scroll timer starts when the pointer is above or below the rows or the drop row is
		/// past the visible ones.
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			if (draggingTask)
			{
				int oldCol = draggingTaskColumn;
				int oldRow = draggingTaskRow;
				Point p = PointToClient(new Point(e.X, e.Y));

				draggingTaskColumn = getColumnUnderCursor(p.X);
				var firstVisible = FirstVisibleRowIndex;

				List<TaskItem> tasks;
				if (dayTasks.TryGetValue(draggingTaskColumn, out tasks))
				{
					int v = VScrollBar.Value - (VScrollBar.Value % taskHeight);

					int realFirstVisible;
					if (p.Y <= headerRectangle.Bottom - v)
						realFirstVisible = firstVisible;
					else
						realFirstVisible = (p.Y - headerRectangle.Bottom + v + taskHeight / 2) / taskHeight;

					// The drop row stays between the first visible row and the end of that day's
					// list.
					draggingTaskRow = Math.Max(Math.Min(tasks.Count, realFirstVisible), firstVisible);
				}
				else
					draggingTaskRow = firstVisible;

				if (draggingTaskRow != oldRow || draggingTaskColumn != oldCol)
					Invalidate();

				if (p.Y < headerRectangle.Bottom || p.Y > Height - 1 || draggingTaskRow >= firstVisible + visibleRows)
				{
					if (!timerScroll.Enabled)
					{
						tryScrollDuringDrag();
						timerScroll.Start();
					}
				}
				else
					timerScroll.Stop();
			}
		}

		#endregion

		#region IUIDispatcher implementation

		/// <summary>
		/// Runs the delegate later on the UI thread through BeginInvoke, wrapped in BeginUpdate and
		/// EndUpdate.
		/// </summary>
		void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
		{
			Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
				{
					BeginUpdate();
					methodDelegate.DynamicInvoke(parameters);
					EndUpdate();
				}));
		}

		/// <summary>
		/// True when the caller is already on the control's thread.
		/// </summary>
		bool IUIDispatcher.CheckAccess()
		{
			return !Marshalling.SafeInvokeRequired(this);
		}

		#endregion
		/// <summary>
		/// Builds the three context menus, the borderless in-place text box without a tab stop, the
		/// 200 ms drag-scroll timer and the owner-drawn splitter, and wires their events to the
		/// handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCalendarTasks));
			this.menuStripHeader = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
			this.menuItem_Header_SortByStartDate = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Header_SortByEndDate = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Header_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Header_ShowCompletedTasks = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Header_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Header_ChooseFolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuStripTasks = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
			this.menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Categorize = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
			this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_ShowAsICalendar = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.textBox = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.menuStripNewItem = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
			this.menuItem_NoItem_NewItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.timerScroll = new System.Windows.Forms.Timer(this.components);
			this.splitter = new RenriVel.UI.Controls.RightSpine.ControlSidebarSplitter();
			this.menuStripHeader.SuspendLayout();
			this.menuStripTasks.SuspendLayout();
			this.menuStripNewItem.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripHeader
			// 
			this.menuStripHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Header_SortByStartDate,
            this.menuItem_Header_SortByEndDate,
            this.menuItem_Header_Separator1,
            this.menuItem_Header_ShowCompletedTasks,
            this.menuItem_Header_Separator2,
            this.menuItem_Header_ChooseFolders});
			this.menuStripHeader.Name = "headerContextMenu";
			resources.ApplyResources(this.menuStripHeader, "menuStripHeader");
			// 
			// menuItem_Header_SortByStartDate
			// 
			this.menuItem_Header_SortByStartDate.Name = "menuItem_Header_SortByStartDate";
			resources.ApplyResources(this.menuItem_Header_SortByStartDate, "menuItem_Header_SortByStartDate");
			this.menuItem_Header_SortByStartDate.Click += new System.EventHandler(this.sortByStartDateToolStripMenuItem_Click);
			// 
			// menuItem_Header_SortByEndDate
			// 
			this.menuItem_Header_SortByEndDate.Name = "menuItem_Header_SortByEndDate";
			resources.ApplyResources(this.menuItem_Header_SortByEndDate, "menuItem_Header_SortByEndDate");
			this.menuItem_Header_SortByEndDate.Click += new System.EventHandler(this.sortByEndDateToolStripMenuItem_Click);
			// 
			// menuItem_Header_Separator1
			// 
			this.menuItem_Header_Separator1.Name = "menuItem_Header_Separator1";
			resources.ApplyResources(this.menuItem_Header_Separator1, "menuItem_Header_Separator1");
			// 
			// menuItem_Header_ShowCompletedTasks
			// 
			this.menuItem_Header_ShowCompletedTasks.CheckOnClick = true;
			this.menuItem_Header_ShowCompletedTasks.Name = "menuItem_Header_ShowCompletedTasks";
			resources.ApplyResources(this.menuItem_Header_ShowCompletedTasks, "menuItem_Header_ShowCompletedTasks");
			this.menuItem_Header_ShowCompletedTasks.CheckedChanged += new System.EventHandler(this.showCompletedTasksToolStripMenuItem_CheckedChanged);
			// 
			// menuItem_Header_Separator2
			// 
			this.menuItem_Header_Separator2.Name = "menuItem_Header_Separator2";
			resources.ApplyResources(this.menuItem_Header_Separator2, "menuItem_Header_Separator2");
			// 
			// menuItem_Header_ChooseFolders
			// 
			this.menuItem_Header_ChooseFolders.Name = "menuItem_Header_ChooseFolders";
			resources.ApplyResources(this.menuItem_Header_ChooseFolders, "menuItem_Header_ChooseFolders");
			this.menuItem_Header_ChooseFolders.Click += new System.EventHandler(this.chooseFoldersToolStripMenuItem_Click);
			// 
			// menuStripTasks
			// 
			this.menuStripTasks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Open,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_Categorize,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_MoveToFolder,
            this.menuItem_Context_CopyToFolder,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_Print,
            this.menuItem_Context_Separator5,
            this.menuItem_Context_ShowAsICalendar});
			this.menuStripTasks.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripTasks, "menuStripTasks");
			this.menuStripTasks.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripTasks_Opening);
			// 
			// menuItem_Context_Open
			// 
			this.menuItem_Context_Open.Name = "menuItem_Context_Open";
			resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
			this.menuItem_Context_Open.Click += new System.EventHandler(this.menuItem_Context_Open_Click);
			// 
			// menuItem_Context_Separator1
			// 
			this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
			resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
			// 
			// menuItem_Context_Categorize
			// 
			this.menuItem_Context_Categorize.Name = "menuItem_Context_Categorize";
			resources.ApplyResources(this.menuItem_Context_Categorize, "menuItem_Context_Categorize");
			this.menuItem_Context_Categorize.UseActiveItems = false;
			// 
			// menuItem_Context_Separator2
			// 
			this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
			resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
			// 
			// menuItem_Context_SaveAs
			// 
			this.menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
			resources.ApplyResources(this.menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
			this.menuItem_Context_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
			// 
			// menuItem_Context_Delete
			// 
			this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
			resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
			this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
			// 
			// menuItem_Context_Separator3
			// 
			this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
			resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
			// 
			// menuItem_Context_MoveToFolder
			// 
			this.menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
			resources.ApplyResources(this.menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
			this.menuItem_Context_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
			// 
			// menuItem_Context_CopyToFolder
			// 
			this.menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
			resources.ApplyResources(this.menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
			this.menuItem_Context_CopyToFolder.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
			// 
			// menuItem_Context_Separator4
			// 
			this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
			resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
			// 
			// menuItem_Context_Print
			// 
			this.menuItem_Context_Print.Name = "menuItem_Context_Print";
			resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
			this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
			// 
			// menuItem_Context_Separator5
			// 
			this.menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
			resources.ApplyResources(this.menuItem_Context_Separator5, "menuItem_Context_Separator5");
			// 
			// menuItem_Context_ShowAsICalendar
			// 
			this.menuItem_Context_ShowAsICalendar.Name = "menuItem_Context_ShowAsICalendar";
			resources.ApplyResources(this.menuItem_Context_ShowAsICalendar, "menuItem_Context_ShowAsICalendar");
			this.menuItem_Context_ShowAsICalendar.Click += new System.EventHandler(this.menuItem_Context_ShowAsICalendar_Click);
			// 
			// textBox
			// 
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.textBox, "textBox");
			this.textBox.Name = "textBox";
			this.textBox.TabStop = false;
			this.textBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseClick);
			this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
			this.textBox.Leave += new System.EventHandler(this.textBox_Leave);
			// 
			// menuStripNewItem
			// 
			this.menuStripNewItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_NoItem_NewItem});
			this.menuStripNewItem.Name = "menuStripNewItem";
			resources.ApplyResources(this.menuStripNewItem, "menuStripNewItem");
			// 
			// menuItem_NoItem_NewItem
			// 
			this.menuItem_NoItem_NewItem.Name = "menuItem_NoItem_NewItem";
			resources.ApplyResources(this.menuItem_NoItem_NewItem, "menuItem_NoItem_NewItem");
			this.menuItem_NoItem_NewItem.Click += new System.EventHandler(this.newTaskToolStripMenuItem_Click);
			// 
			// timerScroll
			// 
			this.timerScroll.Interval = 200;
			this.timerScroll.Tick += new System.EventHandler(this.timerScroll_Tick);
			// 
			// splitter
			// 
			this.splitter.Cursor = System.Windows.Forms.Cursors.SizeNS;
			resources.ApplyResources(this.splitter, "splitter");
			this.splitter.Maximum = 0;
			this.splitter.Minimum = 0;
			this.splitter.Name = "splitter";
			this.splitter.OwnerDraw = true;
			this.splitter.ShowMovingSplitter = false;
			this.splitter.ShowNoResizeCursor = false;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.EventHandler<RenriVel.UI.Controls.RightSpine.ControlSidebarSplitter.SplitterMovedEventArgs>(this.splitter_SplitterMoved);
			this.splitter.SplitterMoving += new System.EventHandler<RenriVel.UI.Controls.RightSpine.ControlSidebarSplitter.SplitterMovedEventArgs>(this.splitter_SplitterMoving);
			this.splitter.Paint += new System.Windows.Forms.PaintEventHandler(this.splitter_Paint);
			// 
			// ControlCalendarTasks
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.splitter);
			this.Name = "ControlCalendarTasks";
			this.menuStripHeader.ResumeLayout(false);
			this.menuStripTasks.ResumeLayout(false);
			this.menuStripNewItem.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
