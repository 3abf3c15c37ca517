using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Objects;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Task.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using RenriVel.Common.UI.Controls.TextBoxEx;

namespace RenriVel.UI.Controls.Calendar;

public partial class ControlCalendarTasks
{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;
	private UI.Controls.RightSpine.ControlSidebarSplitter splitter;
	private ContextMenuStripEx menuStripHeader;
	private ToolStripMenuItemEx menuItem_Header_SortByStartDate;
	private ToolStripMenuItemEx menuItem_Header_SortByEndDate;
	private ToolStripSeparator menuItem_Header_Separator1;
	private ToolStripMenuItemEx menuItem_Header_ShowCompletedTasks;
	private ContextMenuStripEx menuStripTasks;
	private ToolStripMenuItemEx menuItem_Context_Open;
	private ToolStripMenuItemEx menuItem_Context_Due;
	private ToolStripMenuItemEx menuItem_Context_SaveAs;
	private ToolStripMenuItemEx menuItem_Context_Print;
	private ToolStripSeparator menuItem_Context_Separator1;
	private ToolStripMenuItemEx menuItem_Context_MoveToFolder;
	private ToolStripMenuItemEx menuItem_Context_CopyToFolder;
	private ToolStripMenuItemEx menuItem_Context_Delete;
	private ToolStripSeparator menuItem_Context_Separator3;
	private ToolStripCategorize menuItem_Context_Tag;
	private ToolStripSeparator menuItem_Context_Separator4;
	private ToolStripMenuItemEx menuItem_Context_ShowAsICalendar;
	private TextBoxEx textBox;
	private ContextMenuStripEx menuStripNewItem;
	private ToolStripMenuItemEx menuItem_NoItem_NewItem;
	private System.Windows.Forms.Timer timerScroll;
	private ToolStripSeparator menuItem_Header_Separator2;
	private ToolStripMenuItemEx menuItem_Header_ChooseFolders;
	private ToolStripSeparator menuItem_Context_Separator2;
	private ToolStripSeparator menuItem_Context_Separator5;
	private ToolStripMenuItemEx menuItem_Header_FolderNew;
	private ToolStripMenuItemEx menuItem_Context_Status;
	private ToolStripMenuItemEx menuItem_Context_Status_InProgress;
	private ToolStripMenuItemEx menuItem_Context_Status_Completed;
	private ToolStripMenuItemEx menuItem_Context_Status_Deferred;
	private ToolStripMenuItemEx menuItem_Context_Status_WaitingOnSomeoneElse;
	private ToolStripMenuItemEx menuItem_Context_Status_NotStarted;
	private ToolStripMenuItemEx menuItem_Context_Reminder;
	private ToolStripMenuItemEx menuItem_Context_Reminder_NoReminder;
	private ToolStripMenuItemEx menuItem_Context_Reminder_In30Minutes;
	private ToolStripMenuItemEx menuItem_Context_Reminder_In1Hour;
	private ToolStripMenuItemEx menuItem_Context_Reminder_In3Hours;
	private ToolStripMenuItemEx menuItem_Context_Reminder_Today;
	private ToolStripMenuItemEx menuItem_Context_Reminder_Tomorrow;
	private ToolStripMenuItemEx menuItem_Context_Reminder_In3Days;
	private ToolStripMenuItemEx menuItem_Context_Reminder_InAWeek;
	private ToolStripMenuItemEx menuItem_Context_Reminder_InAMonth;
	private ToolStripMenuItemEx menuItem_Context_Reminder_In3Months;
	private ToolStripMenuItemEx menuItem_Context_Reminder_CurrentSetting;
	private ToolStripSeparator menuItem_Context_Reminder_CurrentSettingSeparator;

	[MemberNotNull(nameof(calendar), nameof(weekView))]
	public void AssociateCalendar(IControlCalendar value)
	{
		calendar = value;
		calendar.SelectedDateChanged += calendar_SelectedDateChanged;
		calendar.ViewTypeChanged += calendar_ViewTypeChanged;
		calendar.VisibleDaysChanged += calendar_VisibleDaysChanged;
		oldStart = calendar.VisiblePartStart;
		oldEnd = calendar.VisiblePartEnd;
		weekView = calendar.WeekView;
		weekView.HoursPanelWidthChanged += calendar_HoursPanelWidthChanged;
		accountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;
	}

	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);

		RefreshViewAsync();
	}

	private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
	{
		if (calendar!.ActualViewType == controlCalendar.ViewType.Month)
			return;

		this.SafeBeginInvoke(() =>
		{
			if (taskItems != null)
			{
				taskItems.CollectionChanged -= taskListChanged;
				taskItems.Dispose();
				taskItems = null;
			}

			RefreshViewAsync();
		});
	}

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
				RefreshViewAsync();
				PerformLayout();
				Invalidate();
			}
		}
	}

	[DefaultValue(-1)]
	public int CustomLeftPanelWidth
	{
		get
		{
			return customLeftPanelWidth;
		}
		set
		{
			if (value != customLeftPanelWidth)
			{
				customLeftPanelWidth = value;
			}
		}
	}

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
				RefreshViewAsync();
			}
		}
	}

	[DefaultValue(false)]
	public bool ReadOnly { get; set; }

	[DefaultValue(false)]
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

	private float ColumnWidth
	{
		get
		{
			return (float)(weekView.InnerWidth - leftPanelWidth) / (float)weekView.VisibleDays.Count;
		}
	}

	private int MinimizedHeight
	{
		get
		{
			return headerHeight + splitter.Height;
		}
	}

	private int ClientHeight
	{
		get
		{
			return Height - headerRectangle.Bottom;
		}
	}

	private int LastVisibleRowIndex
	{
		get
		{
			return FirstVisibleRowIndex + visibleRows - (PartiallyScrolled ? 0 : 1);
		}
	}

	private int FirstVisibleRowIndex
	{
		get
		{
			return VScrollBar.Value / (taskHeight + 1);
		}
	}

	private bool PartiallyScrolled
	{
		get
		{
			return !(getRowYPos(FirstVisibleRowIndex) == headerRectangle.Bottom);
		}
	}

	private Folder? FolderNew
	{
		get
		{
			return accountManager.GetFolder(Program.Settings.CalendarTasksNewFolder);
		}
		set
		{
			Program.Settings.CalendarTasksNewFolder = value?.Path ?? string.Empty;
		}
	}

	public IEnumerable<ICategorizableItem> ActiveCategoriesItems
	{
		get
		{
			if (selectedTask != null)
			{
				yield return selectedTask;
			}
		}
	}

	public IEnumerable<ICategorizableItem> SelectedCategoriesItems
	{
		get
		{
			if (selectedTask != null)
			{
				yield return selectedTask;
			}
		}
	}

	internal Dictionary<int, List<TaskItem>> DayTasks
	{
		get
		{
			if (!unitTest)
				throw new OperationException("This can be used only in unit test");
			return dayTasks;
		}
	}

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

			if (contextMenuCalendar != null)
			{
				contextMenuCalendar.DateSelected -= contextMenuCalendar_DateSelected;
			}
			if (!UIUtils.DesignMode)
			{
				accountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
				ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
				Folder.AnyFolderPropertyChanged -= Folder_AnyFolderPropertyChanged;
				contextMenuCalendar?.Dispose();
			}
			if (calendar != null)
			{
				calendar.SelectedDateChanged -= calendar_SelectedDateChanged;
				calendar.ViewTypeChanged -= calendar_ViewTypeChanged;
				calendar.VisibleDaysChanged -= calendar_VisibleDaysChanged;
			}

			if (weekView != null)
			{
				weekView.HoursPanelWidthChanged -= calendar_HoursPanelWidthChanged;
			}
			VScrollBar.ValueChanged -= VScrollBar_ValueChanged;
			VScrollBar.Scroll -= VScrollBar_Scroll;
			brushBackground?.Dispose();
			brushHeader?.Dispose();
			brushBackgroundHoursPanel?.Dispose();
			brushBackgroundActive?.Dispose();
			penStrongerLine?.Dispose();
			penDarkerLine?.Dispose();
			penBorder?.Dispose();
			brushCurrentTaskBackground?.Dispose();
			if (penCurrentTaskBorder != null && penCurrentTaskBorder != Pens.Transparent)
			{
				penCurrentTaskBorder.Dispose();
			}
			brushLeftPartBackground?.Dispose();
			ClearArrowImages();
		}
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Do not draw focus cues for calendar control
	/// </summary>
	protected override bool ShowFocusCues
	{
		get
		{
			return false;
		}
	}

	internal async Task RefreshViewAsync()
	{
		if (!IsHandleCreated)
			return;
		if (calendar == null || calendar.ActualViewType == controlCalendar.ViewType.Month)
			return;

		var views = await Task.Run(createView);

		if (taskItems != null)
		{
			//remove delegate otherwise our unused invisible control will be refreshed multiple times.
			taskItems.CollectionChanged -= taskListChanged;
			taskItems.Dispose();
		}

		// unless there is exactly one account view, create aggregated view
		if (views.Count != 1)
		{
			var sortKeyComparer = new SortKeyComparer(GetTaskSortFields());
			var taskItemsAggregated = new AggregatedCollectionView<TaskItem>(this, (a, b) => sortKeyComparer.Compare(a.SortKey, b.SortKey), new TaskItem(), true, views);

			taskItems = taskItemsAggregated;
		}
		else
		{
			taskItems = views[0];
		}
		taskItems.CollectionChanged += taskListChanged;

		refreshTasks();
		Invalidate();
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		initFonts();
		taskHeight = Font.Height + 4;
		initGraphicObjects();
	}

	private void updateCalendarSizes(SizeF scaleFactor)
	{
		if (calendar != null && calendar.ActualViewType != controlCalendar.ViewType.Month)
		{
			leftPanelWidth = CustomLeftPanelWidth = weekView.HoursPanelWidth;
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		var scaleFactor = ScaleUtils.GetScaleFactor(this);

		if (!isMinimized)
		{
			e.Graphics.FillRectangle(brushBackground, new Rectangle(leftPanelWidth, headerRectangle.Bottom, Width - leftPanelWidth, Height - headerRectangle.Bottom));
		}

		bool isPartiallyScrolled = PartiallyScrolled;

		for (int i = 0; i < weekView?.VisibleDays.Count; i++)
		{
			int columnX = getColumnXPos(i);
			int columnWidth = getRealColumnWidth(i);

			if (i > 0)
				e.Graphics.DrawLine(penStrongerLine, columnX, headerRectangle.Bottom, columnX, Height);
			if (i == weekView.VisibleDays.Count - 1)
				e.Graphics.DrawLine(penStrongerLine, weekView.InnerWidth - 1, headerRectangle.Bottom, weekView.InnerWidth - 1, Height);

			int lastVisibleRow = LastVisibleRowIndex;
			if (columnWidth == 0)
				continue;
			if (dayTasks.TryGetValue(i, out var tasks))
			{
				for (int j = 0; j < tasks.Count; j++)
				{
					TaskItem item = tasks[j];
					int y = getRowYPos(j);
					if (j >= lastVisibleRow)
					{
						break;
					}
					bool clipped = false;
					if (isPartiallyScrolled && j == lastVisibleRow - 1)
					{
						clipped = true;
						int bottom = y + taskHeight + 1;
						bottom -= (bottom - headerRectangle.Bottom) % (taskHeight + 1);
						e.Graphics.SetClip(new Rectangle(columnX, y, columnWidth + 1, bottom - y));
					}
					Rectangle rect = new Rectangle(columnX + 1, y, columnWidth, taskHeight);
					if (rect.Bottom < headerRectangle.Bottom || rect.Width == 0 || rect.Height == 0)
						continue;
					bool isSelected = mouseDown && mouseDownSelectedTask != null ? item.Equals(mouseDownSelectedTask) : item.Equals(selectedTask);
					updateTaskColors(item, rect, isSelected);
					e.Graphics.FillRectangle(brushCurrentTaskBackground, rect);

					Rectangle outlineRect = rect;
					if (penCurrentTaskBorder.Alignment != PenAlignment.Inset)
					{
						outlineRect.Width--;
						outlineRect.Height--;
					}
					e.Graphics.DrawRectangle(penCurrentTaskBorder, outlineRect);
					rect.Width -= completedWidth;
					if (rect.Width > 0)
					{
						bool isSelectionColorWhite = ColorExtensions.ARGBEquals(currentTaskColor!.Value, Color.White);
						RenriVel.Common.UI.ImageList.ImageList icon = item.PercentComplete == 100 ? MultiResImageResources.Tick : MultiResImageResources.FlagOutline;
						Size imageSizeInPixels = ScaleUtils.Scale(this, new Size(16, 16));
						Image image = icon.GetSuitableImageForSize(imageSizeInPixels, isSelectionColorWhite);
						e.Graphics.DrawImage(image, columnX + columnWidth - completedWidth, y + (taskHeight - image.Height) / 2);
					}
					Rectangle rt = rect;
					if (visibleColumns == 1)
					{
						Rectangle specialCellRectangle = rect;
						if (oneDayStartPos > 0)
						{
							specialCellRectangle.X = oneDayStartPos;
							string text = item.StartLocal != DateTime.MinValue && item.StartLocal != DateTime.MaxValue ? string.Format("{0:ddd} {0:d}", item.StartLocal) : Resources.UI.Controls.controlCalendar_base.None;
							TextRendererEx.DrawText(e.Graphics, text, Font, specialCellRectangle, currentTaskColor!.Value, formatFlags);
						}
						if (oneDayEndPos > 0)
						{
							specialCellRectangle.X = oneDayEndPos;
							string text = item.EndLocal != DateTime.MinValue && item.EndLocal != DateTime.MaxValue ? $"{item.EndLocal:ddd} {item.EndLocal:d}" : Resources.UI.Controls.controlCalendar_base.None;
							TextRendererEx.DrawText(e.Graphics, text, Font, specialCellRectangle, currentTaskColor!.Value, formatFlags);
						}
						if (oneDayReminderPos > 0)
						{
							specialCellRectangle.X = oneDayReminderPos;
							string text = item.HasReminder ? $"{item.NextReminderLocal:ddd} {item.NextReminderLocal:g}" : Resources.UI.Controls.controlCalendar_base.None;
							TextRendererEx.DrawText(e.Graphics, text, Font, specialCellRectangle, currentTaskColor!.Value, formatFlags);
						}
						if (oneDayStartPos > 0)
						{
							rt.Width = oneDayStartPos - leftPanelWidth;
						}
					}

					if (!isSelected || !textBox.Visible)
					{
						Font font = item.PercentComplete == 100 ? strikeFont : Font;
						TextRendererEx.DrawText(e.Graphics, item.Summary, font, rt, currentTaskColor!.Value, formatFlags | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
					}
					int titleWidth = visibleColumns > 1 || oneDayStartPos < 0 ? TextRenderer.MeasureText(e.Graphics, item.Summary, Font).Width : rect.Width - dayViewRightOffset + 5;
					EventIconsManager.Draw(item, e.Graphics, rect, titleWidth, 0, scaleFactor);

					if (clipped)
						e.Graphics.ResetClip();
				}
			}
			if (draggingTask && draggingTaskColumn == i)
			{
				int y = getRowYPos(draggingTaskRow);
				if (y >= headerRectangle.Bottom)
				{
					using var pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).CalendarTasksDraggedTaskPointer);
					e.Graphics.DrawLine(pen, columnX + 1, y, columnX + columnWidth, y);
				}
			}
		}

		if (selectedTask == null && (!mouseDown || mouseDownSelectedTask == null))
		{
			if (selectedCellRow >= 0 && selectedCellColumn >= 0 && weekView != null)
			{
				int y = getRowYPos(selectedCellRow);
				if (y >= headerRectangle.Bottom && y < Height - 1)
				{
					int textBoxHeight = Math.Max(textBox.Height, taskHeight - 2);
					Rectangle specialCellRectangle = new Rectangle(getColumnXPos(selectedCellColumn) + 1, y + (taskHeight - textBoxHeight) / 2 - 1, getRealColumnWidth(selectedCellColumn), textBoxHeight + 2);
					e.Graphics.FillRectangle(brushBackgroundActive, specialCellRectangle);
					if (!textBox.Visible)
					{
						TextRendererEx.DrawText(e.Graphics, Resources.UI.Controls.controlCalendar_base.TypeANewTask, Font, specialCellRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
					}
				}
			}
		}

		Rectangle rectangle = headerRectangle;
		rectangle.Width = Width - rectangle.X;
		e.Graphics.FillRectangle(brushHeader, rectangle);
		e.Graphics.DrawLine(penBorder, leftPanelWidth, headerRectangle.Bottom - 1, Width, headerRectangle.Bottom - 1);
		string text2;
		if (IsMinimized)
		{
			text2 = showCompleted
				? string.Format(Resources.UI.Controls.controlCalendar_base.TasksActiveCompleted, taskActiveCount, taskCompletedCount)
				: string.Format(Resources.UI.Controls.controlCalendar_base.TasksActive, taskActiveCount);
		}
		else
		{
			text2 = string.Format("{0} {1}", Resources.UI.Controls.controlCalendar_base.SortTasksBy, displayType == DisplayTaskType.DisplayEnd ? Resources.UI.Controls.controlCalendar_base.DueDate : Resources.UI.Controls.controlCalendar_base.StartDate);
		}

		if (doubleArrowDown == null || doubleArrowUp == null)
		{
			CreateArrowImages();
		}

		Image? image2 = isMinimized ? doubleArrowUp : doubleArrowDown;
		TextRendererEx.DrawText(e.Graphics, text2, headerFont, headerRectangle, ForeColor, formatFlags);
		e.Graphics.DrawImage(image2!, headerArrowRectangle);
		e.Graphics.FillRectangle(brushBackgroundHoursPanel, 0, 0, leftPanelWidth, Height);
		e.Graphics.DrawLine(penDarkerLine, leftPanelWidth - 1, 0, leftPanelWidth - 1, Height);

		if (weekView != null && weekView.TimeZonesCount > 1)
		{
			//Draw TimeZone separator on top of hours panel if there are more than one time zone
			e.Graphics.DrawLine(penDarkerLine, 0, 0, leftPanelWidth, 0);
		}

		if (isMinimized)
			return;
		Size size = TextRenderer.MeasureText(e.Graphics, Resources.UI.Controls.controlCalendar_base.Tasks, leftPanelFont);
		if (Height > size.Width + 6)
		{
			TextRenderingHint hint = e.Graphics.TextRenderingHint;
			e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			e.Graphics.TranslateTransform((leftPanelWidth - size.Height) / 2, Height - (Height - size.Width) / 2);
			e.Graphics.RotateTransform(-90f);
			e.Graphics.DrawString(Resources.UI.Controls.controlCalendar_base.Tasks, leftPanelFont, brushLeftPartBackground, new Point(0, 0));
			e.Graphics.ResetTransform();
			e.Graphics.TextRenderingHint = hint;
		}
		if (UIUtils.DesignMode || calendar == null)
			return;

		if (visibleColumns == 1)
		{
			Rectangle specialCellRectangle = headerRectangle;
			if (oneDayStartPos > 0)
			{
				specialCellRectangle.X = oneDayStartPos;
				TextRendererEx.DrawText(e.Graphics, Resources.UI.Controls.controlCalendar_base.StartDate, headerFont, specialCellRectangle, ForeColor, formatFlags);
			}
			if (oneDayEndPos > 0)
			{
				specialCellRectangle.X = oneDayEndPos;
				TextRendererEx.DrawText(e.Graphics, Resources.UI.Controls.controlCalendar_base.DueDate, headerFont, specialCellRectangle, ForeColor, formatFlags);
			}
			if (oneDayReminderPos > 0)
			{
				specialCellRectangle.X = oneDayReminderPos;
				TextRendererEx.DrawText(e.Graphics, Resources.UI.Controls.controlCalendar_base.ReminderTime, headerFont, specialCellRectangle, ForeColor, formatFlags);
			}
		}
	}

	/// <summary>
	/// Updates heights and widths of control components.
	/// </summary>
	private void updateSizes()
	{
		var scaleFactor = ScaleUtils.GetScaleFactor(this);

		headerHeight = ScaleUtils.Scale(scaleFactor, 20);
		completedWidth = ScaleUtils.Scale(scaleFactor, 16);
		dayViewRightOffset = (int)(taskHeight * 0.67 * 3);
		if (CustomLeftPanelWidth == -1)
		{
			leftPanelWidth = ScaleUtils.Scale(scaleFactor, 56);
		}
		if (setHeightOnNextLayout)
		{
			setHeightOnNextLayout = false;
			setHeight();
		}

		splitter.Location = new Point(leftPanelWidth, 0);
		splitter.Width = Width - leftPanelWidth;
		int doubleArrowSize = ScaleUtils.Scale(scaleFactor, 12);
		headerArrowRectangle = new Rectangle(Width - ScaleUtils.Scale(scaleFactor, 16), splitter.Height + ((headerHeight - doubleArrowSize) / 2), doubleArrowSize, doubleArrowSize);
		headerRectangle = new Rectangle(leftPanelWidth, splitter.Height, Width - leftPanelWidth - headerArrowRectangle.Width - ScaleUtils.Scale(scaleFactor, 4), headerHeight);
		VScrollBar.Location = new Point(Width - VScrollBar.Width, headerRectangle.Bottom);
		VScrollBar.Height = ClientHeight;
		visibleRows = taskHeight > 0 ? ClientHeight / (taskHeight + 1) : 0;
		setScrollbar();
		if (IsHandleCreated)
		{
			recalculateLayout();
		}
	}

	private void ClearArrowImages()
	{
		doubleArrowDown?.Dispose();
		doubleArrowUp?.Dispose();
		doubleArrowDown = doubleArrowUp = null;
	}

	private void CreateArrowImages()
	{
		doubleArrowDown = MultiResImageResources.DoubleArrowDown.GetSuitableImageForSize(headerArrowRectangle.Size, false)?.MakeTintedImage(ForeColor);
		doubleArrowUp = MultiResImageResources.DoubleArrowUp.GetSuitableImageForSize(headerArrowRectangle.Size, false)?.MakeTintedImage(ForeColor);
	}

	protected override void OnLayout(LayoutEventArgs e)
	{
		base.OnLayout(e);
		updateSizes();
	}

	protected override void OnFontChanged(EventArgs e)
	{
		base.OnFontChanged(e);
		setHeightOnNextLayout = true;
		initFonts();
		taskHeight = Font.Height + 4;
		PerformLayout();
		Invalidate();
	}

	protected override void OnMouseDoubleClick(MouseEventArgs e)
	{
		base.OnMouseDoubleClick(e);
		if (suppressDoubleClick || ReadOnly)
			return;

		var item = getTaskAtLocation(e.Location);
		if (item != null)
		{
			RenriVel.UI.Schedule.CommonOperations.ShowEditScheduleObjectDialog(ParentForm!, item);
		}
		else
		{
			int columnPos = getColumnUnderCursor(e.X);
			if (columnPos >= 0 && e.X > leftPanelWidth && e.Y > headerRectangle.Bottom)
			{
				showTaskForm(getColumnDate(columnPos));
			}
		}
	}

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

	protected override void OnMouseClick(MouseEventArgs e)
	{
		base.OnMouseClick(e);
		e = e.CompatibleEvent();
		showTextBoxOnMouseUp = false;
		suppressDoubleClick = false;
		textBox.Visible = false;
		ActiveControl = null;
		if (e.Button == MouseButtons.Right && !ReadOnly)
		{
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
		}
		else if (e.Button == MouseButtons.Left)
		{
			if (headerArrowRectangle.Contains(e.Location))
			{
				selectedTask = null;
				IsMinimized = !IsMinimized;
			}
			else if (!headerRectangle.Contains(e.Location))
			{
				int oldCellColumn = selectedCellColumn;
				int oldCellRow = selectedCellRow;
				selectedCellColumn = getColumnUnderCursor(e.X);
				selectedCellRow = getRow(e.Y);
				if (selectedCellColumn < 0 || selectedCellRow < 0)
					return;
				var item = getTaskAtLocation(e.Location);
				if (!ReadOnly)
				{
					int columnPos = getColumnXPos(selectedCellColumn);
					int rowPos = getRowYPos(selectedCellRow);

					if (item != null)
					{
						if (e.X - columnPos > getRealColumnWidth(selectedCellColumn) - completedWidth)
						{
							item.IsCompleted = !item.IsCompleted;
							suppressDoubleClick = true;
						}
						else if (item.Equals(selectedTask))
						{
							bool hasRelativeDates = visibleColumns == 1 && oneDayStartPos > 0;
							textBox.Left = columnPos + ScaleUtils.Scale(this, 4);
							textBox.Top = rowPos + (taskHeight - textBox.Height) / 2;
							textBox.Width = hasRelativeDates 
								? oneDayStartPos - leftPanelWidth - 3
								: getRealColumnWidth(selectedCellColumn) - completedWidth - getCategoriesIconsWidth(item) - 3;
							var activeTheme = new ColorPreset(ColorUtils.DefaultColors[0]);
							textBox.BackColor = activeTheme.ActiveBackgroundLeft;
							textBox.Visible = true;
							textBox.Text = item.Summary;
							textBox.Refresh();
							textBox.SelectionLength = 0;

							Point cursorPositionInsideTextBoxClientCoordinates = textBox.PointToClient(Control.MousePosition);
							int mouseOverTextCharacterIndex = textBox.GetCharIndexFromPosition(cursorPositionInsideTextBoxClientCoordinates);
							/* I experienced that with some fonts, *GetCharIndexFromPosition* cannot determine
							 * if the clicked character is the rightmost character of the *textBox.Text* or not.
							 * Please try replacing *font* with *Tahoma Regular 12* if the text boxes is now empty,
							 * then try clicking between t and d. */
							if (mouseOverTextCharacterIndex == textBox.Text.Length - 1)
							{
								/* If *mouseOverTextCharacterIndex* is the last character's index and the user
								 * clicked on the right side of the last character, the carriage will be placed
								 * to the end of the text, but it won't show the whole last character.
								 * Here we will add 1 to the *mouseOverTextCharacterIndex* so the carriage will
								 * be placed to the end of the text and the user will be able to see the whole
								 * last character. */
								Point mouseOverTextCharacterPosition = textBox.GetPositionFromCharIndex(mouseOverTextCharacterIndex);
								int cammouseOverTextCharacterWidth = TextRenderer.MeasureText(textBox.Text[mouseOverTextCharacterIndex].ToString(), textBox.Font, textBox.Size, TextFormatFlags.NoPadding).Width;
								/* Please note that we use cammouseOverTextCharacterWidth as the width of the
								 * character the user clicked on. */
								if (mouseOverTextCharacterPosition.X + cammouseOverTextCharacterWidth <= cursorPositionInsideTextBoxClientCoordinates.X)
									textBox.SelectionStart = mouseOverTextCharacterIndex + 1;
								else
									textBox.SelectionStart = mouseOverTextCharacterIndex;
							}
							else
								textBox.SelectionStart = mouseOverTextCharacterIndex;
							textBox.Focus();
							mouseClickTime = DateTime.Now;
						}
					}
					else if (rowPos >= headerRectangle.Bottom && rowPos < Height - 1)
					{
						if (oldCellColumn == selectedCellColumn && oldCellRow == selectedCellRow)
						{
							showTextBoxOnMouseUp = true;
						}
						mouseClickTime = DateTime.Now;
					}
				}
				selectedTask = item;
				scrollToSelectedRow();
			}
			Invalidate();
		}
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		mouseDown = false;
		draggingTask = false;
		if (showTextBoxOnMouseUp)
		{
			showEditTextBox(string.Empty);
		}
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (isMinimized || ReadOnly)
			return;
		if (e.Button == MouseButtons.None)
		{
			tryShowBalloon(e.Location);
		}
		if (e.Button == MouseButtons.Left && mouseDownSelectedTask != null)
		{
			if (Math.Abs(mouseDownLocation.X - e.X) >= SystemInformation.DragSize.Width ||
				Math.Abs(mouseDownLocation.Y - e.Y) >= SystemInformation.DragSize.Height)
			{
				draggingTask = true;
				selectedTask = mouseDownSelectedTask;
				calendar!.BalloonManager.HideBalloon();

				var eventData = ScheduleDataObject.Create(new List<TaskItem> { mouseDownSelectedTask });
				BaseDataObject.DoDragDrop(this, eventData, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
			}
		}
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);
		calendar!.BalloonManager.HideBalloon();
		if (VScrollBar.Bounds.Contains(PointToClient(Control.MousePosition)))
		{
			calendar!.BalloonManager.ForceHideBalloon();
			return;
		}
		calendar!.BalloonManager.HideBalloon();
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		if (textBox.Visible)
		{
			textBox.Visible = false;
		}
		if (Height < getMinHeight())
		{
			IsMinimized = true;
		}
		else if (selectedCellColumn >= 0 && selectedCellRow >= 0 && weekView != null && selectedTask == null)
		{
			selectCell(selectedCellColumn, selectedCellRow);
		}
	}

	protected override bool ProcessDialogKey(Keys keyData)
	{
		if (ReadOnly)
			return false;

		if (ActiveControl == textBox)
			return base.ProcessDialogKey(keyData);

		if (keyData.Code() == Keys.Tab)
		{
			if ((keyData & Keys.Modifiers) == Keys.None || (keyData & Keys.Modifiers) == Keys.Shift)
				return base.ProcessDialogKey(keyData);
		}
		return false;
	}

	private void ThemeManager_ThemeChanged(object sender, EventArgs e)
	{
		initGraphicObjects();
		Invalidate();
	}

	private void calendar_HoursPanelWidthChanged(object sender, EventArgs e)
	{
		var scaleFactor = ScaleUtils.GetScaleFactor(this);
		updateCalendarSizes(scaleFactor);
		updateSizes();
		Invalidate();
	}

	private void calendar_VisibleDaysChanged(object sender, EventArgs e)
	{
		Invalidate();
	}

	private void calendar_SelectedDateChanged(object sender, EventArgs e)
	{
		if (calendar!.ActualViewType != controlCalendar.ViewType.Month && (oldStart != calendar.VisiblePartStart || oldEnd != calendar.VisiblePartEnd || weekView.VisibleDays.Count != visibleColumns))
		{
			oldStart = calendar.VisiblePartStart;
			oldEnd = calendar.VisiblePartEnd;
			cancelEdit();
			selectedTask = null;

			RefreshViewAsync();
		}
		Invalidate();
	}

	private void calendar_ViewTypeChanged(bool refreshvisibledays)
	{
		if (calendar!.ActualViewType != controlCalendar.ViewType.Month)
		{
			textBox.Visible = false;
		}
	}

	private void taskItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<TaskItem> e)
	{
		if (calendar!.ActualViewType == controlCalendar.ViewType.Month)
			return;

		if (e.Action == NotifyCollectionChangedAction.Replace || e.Action == NotifyCollectionChangedAction.Modified)
		{
			if (e.OldItems != null)
			{
				var requireCompleteResort = new List<TaskItem>();
				List<TaskItem>? newItems = null;
				foreach (var item in e.OldItems)
				{
					if (tasksToDaysIndex.TryGetValue(item, out var inDayIndex))
					{
						if (displayFolderItems(item.Folder))
						{
							// Try to update the item in a fast way without DB refresh
							int? newColumn = getColumnForTask(item);
							if (newColumn != null && newColumn.Value == inDayIndex.day)
							{
								// if the item is in the expected column (is visible) do an optimization
								int? otherListIndex = null;
								if (dayTasks[inDayIndex.day].Count < 2)
									continue;

								if (inDayIndex.taskIndex > 0)
									otherListIndex = inDayIndex.taskIndex - 1;
								else
									otherListIndex = inDayIndex.taskIndex + 1;

								// Replace it
								TaskItem otherItem = dayTasks[inDayIndex.day][otherListIndex.Value];
								dayTasks[inDayIndex.day][inDayIndex.taskIndex] = otherItem;

								// Compare it with the newItem to make sure our update wouldn't break the sort order
								int? newItemIndex = FindTaskByBinarySearch(item, dayTasks[newColumn.Value]);
								if (newItemIndex < 0)
								{
									newItemIndex = ~newItemIndex;
								}
								if (newItemIndex == inDayIndex.taskIndex || (otherListIndex != null && otherListIndex < inDayIndex.taskIndex && newItemIndex == inDayIndex.taskIndex + 1))
								{
									// ideal, not changed position
									if (otherListIndex != null)
										dayTasks[inDayIndex.day][inDayIndex.taskIndex] = item;
									continue;
								}
							}
							// if it's at the wrong position or NOT in the expected column (another day or not visible at all),
							// tunnel it to the removing-adding loop, because the plain replace may cause index shifts
							requireCompleteResort.Add(item);
						}
					}
					else
					{
						// we don't have the item in list yet, it's new
						(newItems ??= new List<TaskItem>()).Add(item);
					}
				}

				RemoveItems(requireCompleteResort);
				AddItems(requireCompleteResort);

				if (newItems != null)
					AddItems(newItems);
			}
		}
		else if (e.Action == NotifyCollectionChangedAction.Add)
		{
			ActionAddItems();
		}
		else if (e.Action == NotifyCollectionChangedAction.Remove)
		{
			if (e.OldItems != null)
				RemoveItems(e.OldItems.ToList());
		}

		UpdateTasksAndRowCount();
		setScrollbar();
		if (e.Action == NotifyCollectionChangedAction.Add ||
			(e.Action == NotifyCollectionChangedAction.Remove && selectCellAfterDelete))
		{
			selectCell(selectedCellColumn, selectedCellRow);
		}

		Invalidate();
		return;

		void ActionAddItems()
		{
			AddItems(e.NewItems.ToList());
			if (newTaskWaitingToBeSelected != null &&
				tasksToDaysIndex.TryGetValue(newTaskWaitingToBeSelected, out var inDayIndex))
			{
				selectedCellColumn = inDayIndex.day;
				selectedCellRow = inDayIndex.taskIndex;
				newTaskWaitingToBeSelected = null;
			}
		}
	}

	private void AddItems(IReadOnlyList<TaskItem>? items)
	{
		if (items == null)
			return;

		var sortNeeded = new bool[dayTasks.Keys.Count];

		foreach (var item in items)
		{
			if (displayFolderItems(item.Folder))
			{
				int? column = getColumnForTask(item);
				if (column != null)
				{
					if (items.Count > 20)
					{
						if (!sortNeeded[column.Value])
							sortNeeded[column.Value] = true;
						AppendTaskToDay(item, column.Value);
					}
					else
					{
						int newTaskIndex = FindAndInsertTaskToDayToSortedPosition(item, column.Value);
						RebuildTaskToDayIndex(column.Value, newTaskIndex);
					}
				}
			}
		}

		for (int i = 0; i < sortNeeded.Length; i++)
			if (sortNeeded[i])
				SortOneDayTasks(i);
	}

	private void RemoveItems(IReadOnlyList<TaskItem> items)
	{
		var sortNeeded = new bool[dayTasks.Keys.Count];
		var inputItems = items.Select(x => x).ToList();
		inputItems.Sort(new CalendarTasksComparer(displayType));
		for (int i = inputItems.Count - 1; i >= 0; i--)
		{
			var item = inputItems[i];
			if (tasksToDaysIndex.TryGetValue(item, out var index))
			{
				index = tasksToDaysIndex[item];
				dayTasks[index.day].RemoveAt(index.taskIndex);
				tasksToDaysIndex.Remove(item);
				if (!sortNeeded[index.day])
					sortNeeded[index.day] = true;
			}
		}

		for (int i = 0; i < sortNeeded.Length; i++)
			if (sortNeeded[i])
				RebuildTaskToDayIndex(i, 0);
	}

	private void RebuildTaskToDayIndex(int day, int startingIndex, bool createNewInstance = false)
	{
		var tasks = dayTasks[day]; // supposing the tasks node is sorted at this point
		for (int i = startingIndex; i < tasks.Count; i++)
		{
			var task = tasks[i];
			if (createNewInstance)
			{
				tasksToDaysIndex[task] = new TaskInDayIndex { day = day, taskIndex = i };
			}
			else
			{
				if (tasksToDaysIndex.TryGetValue(task, out var oldIndex))
				{
					oldIndex.taskIndex = i;
				}
			}
		}
	}

	private void AppendTaskToDay(TaskItem task, int dayToAdd)
	{
		dayTasks[dayToAdd].Add(task);
	}

	private int FindAndInsertTaskToDayToSortedPosition(TaskItem task, int day)
	{
		var listInDay = dayTasks[day];
		int insertUnderIndex = FindTaskByBinarySearch(task, listInDay);
		if (insertUnderIndex < 0)
		{
			insertUnderIndex = ~insertUnderIndex;
		}

		listInDay.Insert(insertUnderIndex, task);
		tasksToDaysIndex[task] = new TaskInDayIndex { day = day, taskIndex = insertUnderIndex };
		return insertUnderIndex;
	}

	private int FindTaskByBinarySearch(TaskItem task, List<TaskItem> sortedList)
	{
		IComparer<TaskItem> comparer = new CalendarTasksComparer(displayType);
		return sortedList.BinarySearch(task, comparer);
	}

	private void Folder_AnyFolderPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (!choosingFolders)
		{
			if (e.PropertyName == "excludeFromCalendarTasks" && calendar != null)
			{
				this.SafeBeginInvoke(() => {
					RefreshViewAsync();
				});
			}
		}
	}

	private void VScrollBar_ValueChanged(object sender, EventArgs e)
	{
		suppressTaskUpdateOrCreate = true;
		textBox.Visible = false;
		ActiveControl = null;
		suppressTaskUpdateOrCreate = false;
		tryShowBalloon(PointToClient(Control.MousePosition));
		if (selectedTask == null && selectedCellRow >= 0 && selectedCellColumn >= 0)
		{
			if (dayTasks.TryGetValue(selectedCellColumn, out var tasks) && tasks.Count > selectedCellRow)
			{
				if (selectedCellRow < LastVisibleRowIndex)
				{
					selectedTask = tasks[selectedCellRow];
				}
			}
		}
		Invalidate();
	}

	private void VScrollBar_Scroll(object sender, ScrollEventArgs e)
	{
		e.NewValue = e.NewValue - e.NewValue % (taskHeight + 1);
	}

	private void splitter_SplitterMoving(object sender, UI.Controls.RightSpine.ControlSidebarSplitter.SplitterMovedEventArgs e)
	{
		int oldLastVisibleRowIndex = (ClientHeight + 1) / (taskHeight + 1);
		int newClientHeight = Math.Min(ClientHeight - e.PixelsMoved + taskHeight / 2, MAXIMUM_HEIGHT);
		int newLastVisibleRowIndex = (newClientHeight + 1) / (taskHeight + 1);
		if (newLastVisibleRowIndex != oldLastVisibleRowIndex)
		{
			if (newClientHeight < 2 * (taskHeight + 1))
			{
				IsMinimized = true;
			}
			else
			{
				IsMinimized = false;
				Height = splitter.Height + headerHeight + (newLastVisibleRowIndex * (taskHeight + 1));
			}
		}
	}

	private void textBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			suppressTaskUpdateOrCreate = false;
			textBox.Visible = false;
			ActiveControl = null;
			e.SuppressKeyPress = true;
			e.Handled = true;
		}
		else if (e.KeyCode == Keys.Escape)
		{
			suppressTaskUpdateOrCreate = true;
			textBox.Visible = false;
			ActiveControl = null;
			e.SuppressKeyPress = true;
			e.Handled = true;
		}
	}

	private void textBox_Leave(object sender, EventArgs e)
	{
		textBox.Visible = false;
		if (!suppressTaskUpdateOrCreate)
		{
			if (selectedTask != null)
			{
				selectedTask.Summary = textBox.Text;
			}
			else if (textBox.Text.Length > 0 && selectedCellColumn >= 0)
			{
				createNewTask();
			}
		}
	}

	private void splitter_SplitterMoved(object sender, UI.Controls.RightSpine.ControlSidebarSplitter.SplitterMovedEventArgs e)
	{
		if (!IsMinimized)
		{
			var scaleFactor = ScaleUtils.GetScaleFactor(this);
			Program.Settings.CalendarTasksHeight = (int)(Height / scaleFactor.Width);
		}
	}

	private void splitter_Paint(object sender, PaintEventArgs e)
	{
		using (var brush = new SolidBrush(ThemeManager.Instance.GetActiveTheme(this).LightLine))
		{
			e.Graphics.FillRectangle(brush, splitter.ClientRectangle);
		}
		using (var pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).CalendarColors.GridStrongLine))
		{
			e.Graphics.DrawLine(pen, 0, 0, splitter.Width, 0);
		}
	}

	private void timerScroll_Tick(object sender, System.EventArgs e)
	{
		tryScrollDuringDrag();
	}

	private void textBox_MouseClick(object sender, MouseEventArgs e)
	{
		if ((DateTime.Now - mouseClickTime).TotalMilliseconds > SystemInformation.DoubleClickTime)
			return;
		if (selectedTask != null)
		{
			RenriVel.UI.Schedule.CommonOperations.ShowEditScheduleObjectDialog(ParentForm!, selectedTask);
		}
		else
		{
			showTaskForm(getColumnDate(selectedCellColumn));
		}
		textBox.Visible = false;
		ActiveControl = null;
	}

	private void setHeight()
	{
		if (isMinimized)
		{
			Height = MinimizedHeight;
			ActiveControl = null;
		}
		else
		{
			int suggestedHeight = UIUtils.DesignMode ? 100 : Program.Settings.CalendarTasksHeight;
			Height = Math.Max(getMinHeight(), GetPreferredSize(new Size(Width, Math.Min(MAXIMUM_HEIGHT, ScaleUtils.Scale(this, suggestedHeight)))).Height);
			selectCell(selectedCellColumn, selectedCellRow);
		}
	}

	/// <summary>
	/// Initializes graphic objects based on current theme.
	/// </summary>
	private void initGraphicObjects()
	{
		var activeTheme = ThemeManager.Instance.GetActiveTheme(this);
		brushBackground?.Dispose();
		brushBackground = new SolidBrush(activeTheme.CalendarColors.Background);

		brushHeader?.Dispose();
		brushHeader = new SolidBrush(activeTheme.CalendarTasksHeaderBackground);

		brushBackgroundHoursPanel?.Dispose();
		brushBackgroundHoursPanel = new SolidBrush(activeTheme.CalendarColors.HoursBackground);

		brushBackgroundActive?.Dispose();
		brushBackgroundActive = new SolidBrush(activeTheme.CalendarColors.SelectedDayBackground);

		penStrongerLine?.Dispose();
		penStrongerLine = new Pen(activeTheme.CalendarColors.GridStrongLine);

		penDarkerLine?.Dispose();
		penDarkerLine = new Pen(activeTheme.CalendarColors.GridDarkLine);

		penBorder?.Dispose();
		penBorder = new Pen(activeTheme.LightLine);

		brushLeftPartBackground?.Dispose();
		brushLeftPartBackground = new SolidBrush(activeTheme.CalendarColors.HoursFontColor);

		ClearArrowImages();
	}

	/// <summary>
	/// Initializes font objects based on current control font.
	/// </summary>
	private void initFonts()
	{
		var scaleFactor = ScaleUtils.GetScaleFactor(this);
		leftPanelFont = ScaleUtils.ScaleFont(scaleFactor, FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, 12));
		headerFont = ScaleUtils.ScaleFont(scaleFactor, FontCache.CreateFont(Font.FontFamily, 7));
		strikeFont = FontCache.CreateFont(Font, FontStyle.Strikeout);

		recalculateLayout();
	}

	private void recalculateLayout()
	{
		int leftX = VScrollBar.Left - dayViewRightOffset - completedWidth;
		int freeWidth = leftX - leftPanelWidth - 200;
		DateTime dt = new DateTime(2000, 10, 20, 20, 20, 0);
		// Add +5px as offset between columns
		oneDayDateColumnWidth = TextRenderer.MeasureText(string.Format("{0:ddd} {0:d}", dt), Font).Width + 5;
		oneDayReminderColumnWidth = TextRenderer.MeasureText(string.Format("{0:ddd} {0:g}", dt), Font).Width + 5;
		oneDayEndPos = oneDayReminderPos = oneDayStartPos = -1;
		if (freeWidth >= 2 * oneDayDateColumnWidth + oneDayReminderColumnWidth)
		{
			oneDayReminderPos = leftX - oneDayReminderColumnWidth;
			oneDayEndPos = oneDayReminderPos - oneDayDateColumnWidth;
			oneDayStartPos = oneDayEndPos - oneDayDateColumnWidth;
		}
		else if (freeWidth >= 2 * oneDayDateColumnWidth)
		{
			oneDayEndPos = leftX - oneDayDateColumnWidth;
			oneDayStartPos = oneDayEndPos - oneDayDateColumnWidth;
		}
		else if (freeWidth >= oneDayDateColumnWidth)
		{
			oneDayStartPos = leftX - oneDayDateColumnWidth;
		}
	}

	private List<ICollectionView<TaskItem>> createView()
	{
		lock (createViewLock)
		{
			return createViewInternal();
		}
	}

	private List<ICollectionView<TaskItem>> createViewInternal()
	{
		QueryCondition query;
		if (displayType == DisplayTaskType.DisplayEnd)
		{
			var endDate = calendar!.VisiblePartEnd;
			query = BooleanQuery.MatchAll(
				new DueBeforeQuery(endDate.AddDays(1)), // Due is ending at midnight
				new NotQuery(new PercentCompleteQuery(100)));
		}
		else
		{
			query = BooleanQuery.MatchAll(
				new TimeRangeQuery(DateTime.MinValue, calendar!.VisiblePartEnd.AddDays(1)),
				new NotQuery(new PercentCompleteQuery(100)));
		}

		if (showCompleted)
		{
			query = BooleanQuery.MatchAny(
				query,
				BooleanQuery.MatchAll(
					new CompletedDateQuery(calendar!.VisiblePartStart.ToUniversalTime(), calendar.VisiblePartEnd.AddDays(1).ToUniversalTime()),
					new PercentCompleteQuery(100)));
		}

		var views = new List<ICollectionView<TaskItem>>();

		var sortFields = GetTaskSortFields();

		foreach (var account in accountManager.AccountsWithFolders.Where(a => (a.AccountType & AccountType.Mail) != 0))
		{
			var queryFolder = account.FolderCache.AllItemFolder.CreateFilteredFolder(
				BooleanQuery.MatchAll(
					new NotQuery(new FolderFlagsQuery(FolderFlags.Internal)),
					query));
			var views2 = queryFolder.CreateTaskView(this, CancellationToken.None, new[] { new TimeInterval(DateTime.MinValue, calendar!.VisiblePartEnd) }, sortFields);
			views.Add(views2);
		}
		return views;
	}

	private SortField[] GetTaskSortFields()
	{
		// Sorting is done here ourselves
		return Array.Empty<SortField>();
	}

	private void refreshTasks()
	{
		if (calendar == null || taskItems == null)
			return; // it already can be disposed, control in design mode
		visibleColumns = weekView.VisibleDays.Count;
		dayTasks.Clear();
		for (int i = 0; i < visibleColumns; i++)
		{
			dayTasks[i] = new List<TaskItem>();
		}
		taskActiveCount = taskCompletedCount = 0;
		rowsCount = 0;
		DateTime currentDate = DateTime.Now.Date;
		IEnumerable<TaskItem> tasks;
		if (taskItems is IAggregatedCollectionView<TaskItem> aggregatedView)
		{
			tasks = aggregatedView.UnorderedEnumerable();
		}
		else
		{
			tasks = taskItems;
		}
		foreach (var task in tasks)
		{
			if (displayFolderItems(task.Folder))
			{
				int? column = getColumnForTask(task, currentDate);
				if (column != null)
				{
					AppendTaskToDay(task, column.Value);
				}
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

		foreach (var keyValue in dayTasks)
		{
			SortOneDayTasks(keyValue.Key);
		}
	}

	private void SortOneDayTasks(int day)
	{
		dayTasks[day].Sort(new CalendarTasksComparer(displayType));
		RebuildTaskToDayIndex(day, 0, true);
	}

	private void UpdateTasksAndRowCount()
	{
		taskCompletedCount = taskActiveCount = 0;
		rowsCount = 0;
		foreach (var list in dayTasks.Values)
		{
			foreach (TaskItem t in list)
			{
				if (t.PercentComplete == 100)
					taskCompletedCount++;
				else
					taskActiveCount++;
			}
			rowsCount = Math.Max(list.Count, rowsCount);
		}
	}

	private bool displayFolderItems(Folder folder)
	{
		if (taskFolders.TryGetValue(folder, out var display))
			return display;
		display = !isSharedAccoutFolder(folder);
		taskFolders.Add(folder, display);
		return display;
	}

	private bool isSharedAccoutFolder(Folder folder)
	{
		if (folder.SpecialType == SpecialFolderType.SharedAccountRoot)
			return true;
		return folder.ParentFolder != null && isSharedAccoutFolder(folder.ParentFolder);
	}

	private void updateTaskColors(TaskItem item, Rectangle rect, bool isSelected)
	{
		var normalColor = ColorUtils.DefaultColors[0];
		var activeTheme = new ColorPreset(normalColor);
		currentTaskColor = activeTheme.ContentText;
		brushCurrentTaskBackground?.Dispose();
		if (penCurrentTaskBorder != null && penCurrentTaskBorder != Pens.Transparent)
		{
			penCurrentTaskBorder.Dispose();
		}
		if (isSelected || !ThemeManager.Instance.GetActiveTheme(this).CalendarColors.UseTransparencyForUnselectedEvents)
			brushCurrentTaskBackground = new LinearGradientBrush(rect, activeTheme.ActiveBackgroundLeft, ThemeManager.Instance.GetActiveTheme(this).CalendarColors.UseLinearGradientsForEvents ? activeTheme.ActiveBackgroundRight : activeTheme.ActiveBackgroundLeft, LinearGradientMode.Horizontal);
		else
			brushCurrentTaskBackground = new LinearGradientBrush(rect, activeTheme.BackgroundLeft, activeTheme.BackgroundRight, LinearGradientMode.Horizontal);
		if (isSelected)
			penCurrentTaskBorder = new Pen(Color.Black, 2.0f) { Alignment = PenAlignment.Inset };
		else if (ThemeManager.Instance.GetActiveTheme(this).CalendarColors.RenderEventBorders)
			penCurrentTaskBorder = new Pen(activeTheme.ActiveEventBorder, 1.0f);
		else
			penCurrentTaskBorder = Pens.Transparent;
	}

	private void setScrollbar()
	{
		int scrollableHeight = (rowsCount + 1) * (taskHeight + 1);
		int scrollableClientHeight = visibleRows * (taskHeight + 1);
		if (ClientHeight < scrollableHeight)
		{
			VScrollBar.Enabled = true;
			VScrollBar.Maximum = scrollableHeight;
			VScrollBar.SmallChange = taskHeight + 1;
			VScrollBar.LargeChange = scrollableClientHeight;
			if (VScrollBar.Value + ClientHeight - 1 > VScrollBar.Maximum)
			{
				VScrollBar.Value = VScrollBar.Maximum - ClientHeight + 1;
			}
		}
		else
		{
			VScrollBar.Enabled = false;
			VScrollBar.Value = 0;
			VScrollBar.Maximum = 0;
		}
	}

	private void deleteSelectedTask(bool permanently, bool noConfirmation)
	{
		if (selectedTask != null)
		{
			UIUtils.DeleteItemsWithUndo(ParentForm!, new[] { selectedTask }, permanently, noConfirmation: noConfirmation);
			selectCellAfterDelete = true;
		}
	}

	private int getColumnUnderCursor(int xPos)
	{
		if (xPos <= leftPanelWidth)
		{
			return -1;
		}
		int result = (int)((xPos - leftPanelWidth) / ColumnWidth);
		if (result > weekView.VisibleDays.Count - 1)
			return -1;
		return result;
	}

	private int getRow(int yPos)
	{
		int scrollPixelOffset = VScrollBar.Value - TouchScrollPixelOffset;
		if (yPos <= headerRectangle.Bottom)
			return -1;
		return (yPos - headerRectangle.Bottom + scrollPixelOffset) / (taskHeight + 1);
	}

	private int? getColumnForTask(TaskItem task)
	{
		var currentDate = DateTime.Now.Date;
		return getColumnForTask(task, currentDate);
	}

	private int? getColumnForTask(TaskItem task, DateTime currentDate)
	{
		DateTime? taskDate = null;
		if (task.PercentComplete == 100)
		{
			if (showCompleted)
			{
				taskDate = task.Completed.Date;
			}
		}
		else if (displayType == DisplayTaskType.DisplayEnd)
		{
			// if the task has no DueDate, use Start instead
			if (task.EndLocal != DateTime.MinValue && task.EndLocal != DateTime.MaxValue)
			{
				taskDate = (task.EndLocal.Date >= currentDate ? (task.EndLocal.AddSeconds(-1).Date) : currentDate);
			}
			else if (task.StartLocal != DateTime.MinValue && task.StartLocal != DateTime.MaxValue)
			{
				taskDate = (task.StartLocal.Date >= currentDate ? task.StartLocal.Date : currentDate);
			}
		}
		else if (displayType == DisplayTaskType.DisplayStart)
		{
			if (task.StartLocal != DateTime.MinValue && task.StartLocal != DateTime.MaxValue)
			{
				taskDate = (task.StartLocal.Date >= currentDate ? task.StartLocal.Date : currentDate);
			}
		}

		if (taskDate != null)
		{
			if (calendar!.VisiblePartStart <= taskDate && taskDate <= calendar.VisiblePartEnd)
			{
				for (int i = 0; i < weekView.VisibleDays.Count; i++)
				{
					if (taskDate == weekView.VisibleDays[i])
					{
						return i;
					}
				}
			}
		}
		return null;
	}

	private int getColumnXPos(int columnIndex)
	{
		if (UIUtils.DesignMode)
			return Width / 7 * columnIndex;
		return weekView.GetColumnX(columnIndex) - 1;
	}

	private int getRowYPos(int rowIndex)
	{
		int scrollPixelOffset = VScrollBar.Value + TouchScrollPixelOffset;
		return headerRectangle.Bottom - scrollPixelOffset + (rowIndex * (taskHeight + 1));
	}

	private int getRealColumnWidth(int columnIndex)
	{
		return getColumnXPos(columnIndex + 1) - getColumnXPos(columnIndex) - 1;
	}

	private DateTime getColumnDate(int columnIndex)
	{
		if (weekView.VisibleDays.Count > columnIndex)
		{
			return weekView.VisibleDays[columnIndex].Date;
		}
		return calendar!.VisiblePartStart.Date;
	}

	private TaskItem? getTaskAtLocation(Point location)
	{
		int index = getColumnUnderCursor(location.X);
		if (dayTasks.TryGetValue(index, out var value))
		{
			int row = getRow(location.Y);
			if (value.Count <= selectedCellRow || selectedCellRow >= LastVisibleRowIndex)
			{
				return null;
			}
			if (value.Count > row && row >= 0 && row <= LastVisibleRowIndex)
			{
				TaskItem result = value[row];
				return result;
			}
		}
		return null;
	}

	private void selectCell(int column, int row)
	{
		selectedCellColumn = column;
		selectedCellRow = Math.Max(0, Math.Min(row, rowsCount));
		selectedTask = null;
		if (selectedCellColumn < 0 || selectedCellRow < 0)
			return;
		if (dayTasks.TryGetValue(selectedCellColumn, out var value))
		{
			if (value.Count > selectedCellRow)
			{
				if (selectedCellRow < LastVisibleRowIndex)
				{
					selectedTask = value[selectedCellRow];
				}
			}
		}
		scrollToSelectedRow();
		Invalidate();
	}

	private void scrollToSelectedRow()
	{
		if (selectedCellRow <= FirstVisibleRowIndex)
		{
			VScrollBar.Value = Math.Max(VScrollBar.Minimum, Math.Min(VScrollBar.Maximum, (selectedCellRow * (taskHeight + 1))));
			tryShowBalloon(PointToClient(Control.MousePosition));
		}
		else if (selectedCellRow >= (PartiallyScrolled ? LastVisibleRowIndex - 1 : LastVisibleRowIndex))
		{
			VScrollBar.Value = Math.Max(VScrollBar.Minimum, Math.Min(VScrollBar.Maximum, (selectedCellRow - visibleRows + (PartiallyScrolled ? 2 : 1)) * (taskHeight + 1)));
			tryShowBalloon(PointToClient(Control.MousePosition));
		}
	}

	private void createNewTask()
	{
		var taskFolder = UIUtils.GetDefaultFolderTask();

		var start = Program.Settings.TasksAutofillStart ? DateTime.Now.Date : default;
		var startUtc = TimeZoneConvert.ConvertTimeToUtc(start, TimeZoneConvert.Floating);
		var startTimeZone = TimeZoneConvert.Floating;
		var end = getColumnDate(getColumnUnderCursor(textBox.Location.X)).AddDays(1).Date;
		var endUtc = TimeZoneConvert.ConvertTimeToUtc(end, TimeZoneConvert.Floating);
		var endTimeZone = TimeZoneConvert.Floating;
		var @class = ScheduleClass.None;
		var transparency = ScheduleTransparency.Opaque;
		var percentComplete = 0;
		var status = ScheduleStatus.NoStatus;
		var location = "";
		var summary = textBox.Text;
		var innerDescription = "";
		var renderedDescription = "";

		TimeSpan timeSpan = new TimeSpan(-1);

		DateTime reminderAdvance = RenriVel.Abstractions.UI.Schedule.CommonOperations.CalculateReminderAdvance(taskFolder?.DefaultTaskReminderAdvance)?.ToUniversalTime() ?? DateTime.MaxValue;
		DateTime now = DateTime.UtcNow;
		var taskComposer = new TaskComposer(
			null, null, now,
			DateTime.SpecifyKind(start, DateTimeKind.Unspecified), startUtc, startTimeZone,
			DateTime.SpecifyKind(end, DateTimeKind.Unspecified), endUtc, endTimeZone,
			DateTime.MaxValue, percentComplete, status,
			summary, location, innerDescription, null, null, null, renderedDescription, null,
			@class, transparency, timeSpan, reminderAdvance,
			DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local,
			null, default);
		if (taskFolder != null)
		{
			var newTask = new TaskItem(taskComposer);
			taskFolder.TaskItems.Add(newTask);
			newTaskWaitingToBeSelected = newTask;
			int? dayNum = getColumnForTask(newTask);
			if (dayNum != null)
			{
				selectedCellColumn = dayNum.Value;
				selectedTask = newTask;
				if (dayTasks.TryGetValue(selectedCellColumn, out _))
				{
					selectedCellRow = -1;
				}
			}
			Invalidate();
		}
	}

	private void tryShowBalloon(Point mousePos)
	{
		if (UIUtils.DesignMode || ReadOnly)
			return;
		TaskItem? o = getTaskAtLocation(mousePos);
		if (o != null)
		{
			int column = getColumnUnderCursor(mousePos.X);
			int row = getRow(mousePos.Y);
			Rectangle bounds = new Rectangle(new Point(getColumnXPos(column), getRowYPos(row)), new Size(getRealColumnWidth(column), taskHeight));
			calendar?.BalloonManager.ShowBalloon<ControlBalloonScheduleDetail>(o, this, bounds, BalloonAlignment.Right);
		}
		else
		{
			calendar?.BalloonManager.HideBalloon();
		}
	}

	private int getCategoriesIconsWidth(TaskItem item)
	{
		if (!item.HasCategory)
			return 0;
		int textWidth = TextRenderer.MeasureText(item.Summary, Font).Width;
		int? columnIndex = getColumnForTask(item);
		if (columnIndex == null)
			return 0;
		int columnWidth = getRealColumnWidth(columnIndex.Value);
		int iconWidth = (int)(taskHeight * 0.67) + 1;
		return Math.Max(0, Math.Min((columnWidth - textWidth) / iconWidth, item.CategoryNames.Count) * iconWidth);
	}

	private Folder? getDefaultTaskFolder()
	{
		var folder = FolderNew ?? UIUtils.GetDefaultFolderTask();
		if (folder == null)
		{
			folder = accountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultTasks, true)!;
		}
		return folder;
	}

	private void showTaskForm(DateTime date)
	{
		var folder = getDefaultTaskFolder();
		if (folder != null)
		{
			formTask.ShowTaskForm(folder, date);
		}
	}

	private void menuItem_Header_FolderNew_Click(object sender, EventArgs e)
	{
		var folder = FolderNew;
		using (var selectFolderForm = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions { FolderType = FolderType.Task, Checkboxes = false, CheckSubfolders = true, DefaultTypeOnly = true, ShowArchive = true, Folder = folder }))
		{
			if (selectFolderForm.ShowDialog() == DialogResult.OK)
			{
				FolderNew = selectFolderForm.SelectedFolder;
			}
		}
	}

	private void showCompletedTasksToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
	{
		Program.Settings.CalendarTasksShowCompleted = menuItem_Header_ShowCompletedTasks.Checked;
		ShowCompletedTasks = menuItem_Header_ShowCompletedTasks.Checked;
	}

	private void sortByStartDateToolStripMenuItem_Click(object sender, EventArgs e)
	{
		Program.Settings.CalendarTasksSortByEndDate = false;
		menuItem_Header_SortByStartDate.Checked = true;
		menuItem_Header_SortByEndDate.Checked = false;
		DisplayType = DisplayTaskType.DisplayStart;
	}

	private void sortByEndDateToolStripMenuItem_Click(object sender, EventArgs e)
	{
		Program.Settings.CalendarTasksSortByEndDate = true;
		menuItem_Header_SortByStartDate.Checked = false;
		menuItem_Header_SortByEndDate.Checked = true;
		DisplayType = DisplayTaskType.DisplayEnd;
	}

	private void menuItem_Context_Open_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			RenriVel.UI.Schedule.CommonOperations.ShowEditScheduleObjectDialog(ParentForm!, selectedTask);
		}
	}

	private async void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			await RenriVel.UI.Schedule.CommonOperations.SaveAsAsync(this, selectedTask);
		}
	}

	private void menuItem_Context_Print_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			RenriVel.Printing.Task.TaskPrinter.Print(this, selectedTask, new RenriVel.Printing.Task.TaskDetailView(), true);
		}
	}

	private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
	{
		MoveOrCopyToFolder(null, true);
	}

	private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
	{
		MoveOrCopyToFolder(null, false);
	}

	private void MoveOrCopyToFolder(Folder? targetFolder, bool move)
	{
		Folder? sourceFolder = null;
		var items = new List<TaskItem>();
		if (selectedTask != null)
		{
			sourceFolder = selectedTask.Folder;
			items.Add(selectedTask);
		}

		if (items.Count == 0 || sourceFolder == null)
			return;
		RenriVel.UI.Schedule.CommonOperations.MoveOrCopyToFolder(this, items, targetFolder, move);
	}

	private void menuItem_Context_Delete_Click(object sender, EventArgs e)
	{
		deleteSelectedTask(false, UIUtils.IsFusePressed);
	}

	private void menuItem_Context_ShowAsICalendar_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			UI.Forms.formSource.CreateICalendarView(selectedTask).Show();
		}
	}

	private void menuStripTasks_Opening(object sender, CancelEventArgs e)
	{
		menuItem_Context_Tag.RefreshState();
		if (selectedTask != null)
		{
			if (selectedTask.Status == ScheduleStatus.Completed)
			{
				menuItem_Context_Due.Visible = false;
			}
			else
			{
				menuItem_Context_Due.DropDownItems.Clear();
				foreach (var group in DateTimeGroupUtils.GetGroupIntervalsForAgenda(false))
				{
					ToolStripMenuItem toolStripItemDate = new ToolStripMenuItem(group.Text);
					toolStripItemDate.Click += (object? s, EventArgs d) =>
					{
						IComparable upperBoundary = group.UpperBoundary;
						DateTime dtIntervalUpperBoundary = upperBoundary is DateTime dt ? dt : default;
						var dtIntervalUpperBoundaryUnspecified = DateTime.SpecifyKind(dtIntervalUpperBoundary, DateTimeKind.Unspecified);
						try
						{
							selectedTask!.BeginUpdate();
							if (dtIntervalUpperBoundaryUnspecified < selectedTask.StartLocal)
							{
								selectedTask.StartTimeZone = TimeZoneConvert.Floating;
								selectedTask.Start = dtIntervalUpperBoundaryUnspecified;
							}
							selectedTask.EndTimeZone = TimeZoneConvert.Floating;
							selectedTask.End = dtIntervalUpperBoundaryUnspecified;
							selectedTask.EndUpdate();
						}
						catch (CanUpdateItemFailedException c)
						{
							RenriVel.Common.UI.MessageBox.Show(this.ParentForm!, c.Message, Resources.UI.Controls_base.EventUpdateFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					};
					menuItem_Context_Due.DropDownItems.Add(toolStripItemDate);
				}
				int count2 = menuItem_Context_Due.DropDownItems.Count;
				menuItem_Context_Due.DropDownItems.Insert(count2 - 1, new ToolStripSeparator());
				calendarToolStripItem.Text = Resources.UI.Controls_base.CustomDate;
				menuItem_Context_Due.DropDownItems.Insert(count2 - 1, calendarToolStripItem);
				menuItem_Context_Due.Visible = true;
			}

			if (!selectedTask.HasReminder)
			{
				menuItem_Context_Reminder_CurrentSetting.Visible = false;
				menuItem_Context_Reminder_CurrentSettingSeparator.Visible = false;
			}
			else
			{
				menuItem_Context_Reminder_CurrentSetting.Visible = true;
				menuItem_Context_Reminder_CurrentSettingSeparator.Visible = true;
				menuItem_Context_Reminder_CurrentSetting.Text = DateTimeUtils.DateTimeToString(selectedTask.NextReminder.ToLocalTime());
			}

			if (selectedTask.Folder.Account is ISchedulingAccount account && account.UnsupportedTaskFields.HasFlag(RenriVel.Schedule.Task.UnsupportedFields.Reminder))
			{
				menuItem_Context_Reminder.Visible = false;
			}
			else
			{
				menuItem_Context_Reminder.Visible = true;
			}
		}
	}

	private void contextMenuCalendar_DateSelected(object sender, DateRangeEventArgs e)
	{
		if (selectedTask != null)
		{
			selectedTask.EndLocal = DateTime.SpecifyKind(e.Start, DateTimeKind.Local);
		}
		menuStripTasks.Close();
	}

	private void menuItem_Context_Status_InProgress_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			selectedTask.UserStatus = ScheduleStatus.InProcess;
		}
	}

	private void menuItem_Context_Status_NotStarted_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			selectedTask.UserStatus = ScheduleStatus.NoStatus;
		}
	}

	private void menuItem_Context_Status_Completed_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			selectedTask.UserStatus = ScheduleStatus.Completed;
		}
	}

	private void menuItem_Context_Status_Deferred_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			selectedTask.UserStatus = ScheduleStatus.Deferred;
		}
	}

	private void menuItem_Context_Status_WaitingOnSomeoneElse_Click(object sender, EventArgs e)
	{
		if (selectedTask != null)
		{
			selectedTask.UserStatus = ScheduleStatus.WaitingOnOthers;
		}
	}

	private void menuItem_Context_Reminder_DropDownOpening(object sender, EventArgs e)
	{
		menuItem_Context_Reminder_Today.Tag = DateTime.Now.Date.AddHours(18) - DateTime.Now;
		var endOfDay = DateTime.Now.Date.AddHours(18);
		menuItem_Context_Reminder_Today.Visible = endOfDay >= DateTime.Now.AddHours(1);
	}

	private void MenuItem_Context_Reminder_DropDownItemClicked(object? sender, ToolStripItemClickedEventArgs e)
	{
		if (e.ClickedItem?.Tag is not TimeSpan timespan)
			return;
		if (selectedTask == null)
			return;
		if (timespan.Ticks == -1 && selectedTask.HasReminder)
		{
			selectedTask.DismissReminder();
			return;
		}
		DateTime reminderTime = DateTime.Now + timespan;
		selectedTask.NextReminderLocal = reminderTime;
	}

	private void newTaskToolStripMenuItem_Click(object sender, EventArgs e)
	{
		showTaskForm(contextMenuNewItemColumn >= 0 ? getColumnDate(contextMenuNewItemColumn) : DateTime.Now.Date);
	}

	private void chooseFoldersToolStripMenuItem_Click(object sender, EventArgs e)
	{
		using (var freshDialog = new formSelectFolder(null, FolderType.Task, true, true))
		{
			var currentlySelected = new List<Folder>();
			foreach (Folder folder in freshDialog.Folders)
			{
				if (!folder.ExcludeFromCalendarTasks && folder.Type != FolderType.None && folder.SpecialType != SpecialFolderType.Undefined && folder.SpecialType != SpecialFolderType.SharedAccountRoot)
				{
					currentlySelected.Add(folder);
				}
			}
			freshDialog.SelectedFolders = currentlySelected;

			if (freshDialog.ShowDialog() == DialogResult.OK)
			{
				choosingFolders = true;
				var newlySelected = new List<Folder>(freshDialog.SelectedFolders);
				foreach (Folder folder2 in newlySelected)
				{
					folder2.ExcludeFromCalendarTasks = false;
				}
				foreach (Folder folder2 in currentlySelected)
				{
					if (!newlySelected.Contains(folder2))
					{
						folder2.ExcludeFromCalendarTasks = true;
					}
				}
				RefreshViewAsync();
				choosingFolders = false;
			}
		}
	}

	protected override void OnDragEnter(DragEventArgs e)
	{
		if (ReadOnly)
		{
			e.Effect = DragDropEffects.None;
			return;
		}

		if (e.Data.GetDataPresent(DataFormats.FileDrop))
		{
			e.Effect = DragDropEffects.Copy;
		}
		else if (ScheduleDataObject.IsScheduleDataObject(e.Data))
		{
			e.Effect = DragDropEffects.Move;
		}
		else
		{
			e.Effect = DragDropEffects.None;
		}
	}

	protected override void OnDragDrop(DragEventArgs e)
	{
		if (ReadOnly)
			return;

		if (draggingTask && selectedTask != null)
		{
			draggingTask = false;
			timerScroll.Stop();
			if (!selectedTask.IsCompleted)
			{
				// reschedule task in calendar
				Point clientPosition = PointToClient(new Point(e.X, e.Y));
				int column = getColumnUnderCursor(clientPosition.X);
				if (column >= 0)
				{
					var targetColumnDate = getColumnDate(column);
					if (GetTargetTaskDatesAfterDragDrop(targetColumnDate, out var targetStartLocal, out var targetEndLocal))
					{
						using (new UpdateScope(selectedTask))
						{
							if (selectedTask.StartLocal != targetStartLocal.Value)
							{
								selectedTask.StartLocal = targetStartLocal.Value;
							}
							if (selectedTask.EndLocal != targetEndLocal.Value)
							{
								selectedTask.EndLocal = targetEndLocal.Value;
							}
						}
					}
				}
			}
			Invalidate();
		}
		else if (e.Data.GetDataPresent(DataFormats.FileDrop) && e.Data.GetData(DataFormats.FileDrop) is string[] files && files.Length > 0)
		{
			// attach files to the task on which the files are dragged
			var targetTask = getTaskAtLocation(PointToClient(new Point(e.X, e.Y)));
			if (targetTask != null)
			{
				string message = files.Length == 1
					? String.Format(Resources.UI.Controls_base.DoYouWantToAddFileAsAttachment, Path.GetFileName(files[0]), targetTask.Summary)
					: String.Format(Resources.UI.Controls_base.DoYouWantToAddFilesAsAttachments, files.Length, targetTask.Summary);
				var dr = RenriVel.Common.UI.MessageBox.Show(this.ParentForm!, message, Resources.UI.Controls_base.AddAttachment, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dr == DialogResult.Yes)
				{
					foreach (string fileName in files)
					{
						targetTask.Attachments.Add(new AttachmentComposer(AttachmentType.Local, Path.GetFileName(fileName), string.Empty, fileName, targetTask, null));
					}
				}
			}
		}
	}

	private bool GetTargetTaskDatesAfterDragDrop(DateTime targetColumnDate, [NotNullWhen(true)] out DateTime? targetStartLocal, [NotNullWhen(true)] out DateTime? targetEndLocal)
	{
		// get location of the column on which we are dragging over
		// calculate the difference between current task date and the dragged day
		DateTime currentRelativeDate = displayType == DisplayTaskType.DisplayEnd
				? selectedTask!.EndLocal.Date.AddSeconds(-1).Date
				: selectedTask!.StartLocal.Date;
		int dayDifference = (targetColumnDate - currentRelativeDate).Days;
		if (dayDifference == 0)
		{
			// ignore operation if the user has dragged the task to the same column
			targetStartLocal = null;
			targetEndLocal = null;
			return false;
		}

		// add the difference to task dates
		if (displayType == DisplayTaskType.DisplayEnd)
		{
			targetStartLocal = (selectedTask.StartLocal == default ? default(DateTime) : selectedTask.StartLocal.AddDays(dayDifference));

			// we always set the dueDate to midnight because that's how we render our calendar
			targetEndLocal = selectedTask.EndLocal.AddDays(dayDifference).AddSeconds(1).Date;
		}
		else
		{
			targetStartLocal = selectedTask.StartLocal.AddDays(dayDifference);
			targetEndLocal = (selectedTask.EndLocal == default ? default(DateTime) : selectedTask.EndLocal.AddDays(dayDifference));
		}
		return true;
	}

	protected override void OnDragOver(DragEventArgs e)
	{
		base.OnDragOver(e);

		if (ReadOnly)
			return;

		if (draggingTask)
		{
			int oldDraggingTaskColumn = draggingTaskColumn;
			int oldDraggingTaskRow = draggingTaskRow;

			Point clientPosition = PointToClient(new Point(e.X, e.Y));
			draggingTaskColumn = getColumnUnderCursor(clientPosition.X);
			if (dayTasks.TryGetValue(draggingTaskColumn, out var tasksForTargetDay))
			{
				int scrollPixelOffset = VScrollBar.Value - (VScrollBar.Value % (taskHeight + 1));
				int newTaskRow;
				if (clientPosition.Y <= headerRectangle.Bottom - scrollPixelOffset)
				{
					newTaskRow = FirstVisibleRowIndex;
				}
				else
				{
					newTaskRow = (clientPosition.Y - headerRectangle.Bottom + scrollPixelOffset + taskHeight / 2) / (taskHeight + 1);
				}

				draggingTaskRow = Math.Max(Math.Min(tasksForTargetDay.Count, newTaskRow), FirstVisibleRowIndex);
			}
			else
			{
				draggingTaskRow = FirstVisibleRowIndex;
			}

			if (draggingTaskRow != oldDraggingTaskRow || draggingTaskColumn != oldDraggingTaskColumn)
			{
				Invalidate();
			}

			if (clientPosition.Y < headerRectangle.Bottom || clientPosition.Y > Height - 1 || draggingTaskRow >= (FirstVisibleRowIndex + visibleRows))
			{
				if (!timerScroll.Enabled)
				{
					tryScrollDuringDrag();
					timerScroll.Start();
				}
			}
			else
			{
				timerScroll.Stop();
			}
		}
	}

	void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
	{
		this.SafeBeginInvoke(() =>
		{
			BeginUpdate();
			methodDelegate.DynamicInvoke(parameters);
			EndUpdate();
		});
	}

	bool IUIDispatcher.CheckAccess()
	{
		return !this.SafeInvokeRequired();
	}

	private void tryScrollDuringDrag()
	{
		Point clientPosition = PointToClient(Control.MousePosition);
		if (clientPosition.Y < headerRectangle.Bottom)
		{
			VScrollBar.Value = Math.Max(0, VScrollBar.Value - VScrollBar.SmallChange);
			Invalidate();
		}
		else if (clientPosition.Y > Height - 1 || draggingTaskRow >= (FirstVisibleRowIndex + visibleRows))
		{
			VScrollBar.Value = Math.Min(VScrollBar.Maximum - VScrollBar.LargeChange + 1, VScrollBar.Value + VScrollBar.SmallChange);
			Invalidate();
		}
		else
		{
			timerScroll.Stop();
		}
	}

	private void showEditTextBox(string initialText)
	{
		int x = getColumnXPos(selectedCellColumn);
		textBox.Text = initialText;
		textBox.Width = getRealColumnWidth(selectedCellColumn) - 2;
		textBox.Location = new Point(x + 2, getRowYPos(selectedCellRow) + (taskHeight - textBox.Height) / 2);
		textBox.BackColor = BackColor;
		textBox.Visible = true;
		textBox.Focus();
		textBox.SelectionLength = 0;
		textBox.SelectionStart = 1;
		Invalidate();
	}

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

	private int getMinHeight()
	{
		return headerHeight + splitter.Height + 2 * taskHeight + 1;
	}

	public override Size GetPreferredSize(Size proposedSize)
	{
		if (isMinimized)
		{
			return new Size(proposedSize.Width, MinimizedHeight);
		}
		int height = proposedSize.Height - splitter.Height - headerHeight;
		if (height < taskHeight)
		{
			return new Size(proposedSize.Width, splitter.Height + headerHeight);
		}
		height -= height % (taskHeight + 1);
		return new Size(proposedSize.Width, height + splitter.Height + headerHeight);
	}

	protected override void OnMouseWheel(MouseEventArgs e)
	{
		if (VScrollBar.Visible)
		{
			VScrollBar.OnForwardedMouseWheel(e, taskHeight + 1, visibleRows);
		}
		if (e is not HandledMouseEventArgs handledMouseEventArgs || !handledMouseEventArgs.Handled)
		{
			base.OnMouseWheel(e);
		}
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		if (ActiveControl == textBox && OperatingSystem.IsMacOS())
			return false; // allow copy/cut/paste inside editbox

		if (ReadOnly)
			return false;

		var eventArgs = new KeyEventArgs(keyData);
		if (eventArgs.KeyCode.Compat() == Keys.Delete)
		{
			if (selectedTask != null)
			{
				deleteSelectedTask((eventArgs.Modifiers & Keys.Shift) != 0, UIUtils.IsFuseModifierPressed(eventArgs));
			}
			return true;
		}

		CategoryItem? toAssign = Program.CategoryManager.GetCategory((int)eventArgs.KeyData);
		if (toAssign != null)
		{
			IEnumerable<ICategorizableItem> items = SelectedCategoriesItems;
			items = items.Where(i => toAssign.ParentTypes.HasFlag(ItemTypeCommon.GetItemType(i)));
			GroupToggleCategory(items, toAssign);
			return true;
		}

		return base.ProcessCmdKey(ref msg, keyData);
	}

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
			if (selectedCellColumn < visibleColumns - 1)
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
			selectCell(selectedCellColumn, rowsCount - 1);
			e.Handled = true;
		}
		else if (e.KeyCode == Keys.Enter && !ReadOnly)
		{
			if (selectedTask != null)
				RenriVel.UI.Schedule.CommonOperations.ShowEditScheduleObjectDialog(ParentForm!, selectedTask);
		}
		if (!e.Handled)
			base.OnKeyDown(e);
	}

	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress(e);
		if (!isMinimized && selectedTask == null && selectedCellColumn >= 0 && selectedCellRow >= 0 && char.IsLetterOrDigit(e.KeyChar) && !ReadOnly)
		{
			showEditTextBox(e.KeyChar.ToString());
		}
	}

	protected override void OnKeyUp(KeyEventArgs e)
	{
		if ((!isMinimized && e.KeyCode == Keys.Apps) || (e.Modifiers == Keys.Shift && e.KeyCode == Keys.F10))
		{
			if (selectedCellColumn < 0 || selectedCellRow < 0)
				return;
			Rectangle bounds = new Rectangle(getColumnXPos(selectedCellColumn), getRowYPos(selectedCellRow), (int)ColumnWidth, taskHeight);

			if (selectedTask != null)
			{
				menuStripTasks.Show(this, new Point(bounds.Left + bounds.Width / 2, bounds.Bottom));
			}
			else
			{
				menuStripNewItem.Show(this, new Point(bounds.Left + bounds.Width / 2, bounds.Bottom));
			}
			e.Handled = true;
		}
		base.OnKeyUp(e);
	}

	protected override void OnLeave(EventArgs e)
	{
		base.OnLeave(e);
		cancelEdit();
		Invalidate();
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCalendarTasks));
		menuStripHeader = new ContextMenuStripEx(components);
		menuItem_Header_SortByStartDate = new ToolStripMenuItemEx();
		menuItem_Header_SortByEndDate = new ToolStripMenuItemEx();
		menuItem_Header_Separator1 = new ToolStripSeparator();
		menuItem_Header_ShowCompletedTasks = new ToolStripMenuItemEx();
		menuItem_Header_Separator2 = new ToolStripSeparator();
		menuItem_Header_ChooseFolders = new ToolStripMenuItemEx();
		menuItem_Header_FolderNew = new ToolStripMenuItemEx();
		menuStripTasks = new ContextMenuStripEx(components);
		menuItem_Context_Open = new ToolStripMenuItemEx();
		menuItem_Context_Due = new ToolStripMenuItemEx();
		menuItem_Context_Status = new ToolStripMenuItemEx();
		menuItem_Context_Status_InProgress = new ToolStripMenuItemEx();
		menuItem_Context_Status_Completed = new ToolStripMenuItemEx();
		menuItem_Context_Status_Deferred = new ToolStripMenuItemEx();
		menuItem_Context_Status_WaitingOnSomeoneElse = new ToolStripMenuItemEx();
		menuItem_Context_Status_NotStarted = new ToolStripMenuItemEx();
		menuItem_Context_Reminder = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_CurrentSetting = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_CurrentSettingSeparator = new ToolStripSeparator();
		menuItem_Context_Reminder_NoReminder = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_In30Minutes = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_In1Hour = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_In3Hours = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_Today = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_Tomorrow = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_In3Days = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_InAWeek = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_InAMonth = new ToolStripMenuItemEx();
		menuItem_Context_Reminder_In3Months = new ToolStripMenuItemEx();
		menuItem_Context_Separator1 = new ToolStripSeparator();
		menuItem_Context_Tag = new ToolStripCategorize();
		menuItem_Context_Separator2 = new ToolStripSeparator();
		menuItem_Context_SaveAs = new ToolStripMenuItemEx();
		menuItem_Context_Delete = new ToolStripMenuItemEx();
		menuItem_Context_Separator3 = new ToolStripSeparator();
		menuItem_Context_MoveToFolder = new ToolStripMenuItemEx();
		menuItem_Context_CopyToFolder = new ToolStripMenuItemEx();
		menuItem_Context_Separator4 = new ToolStripSeparator();
		menuItem_Context_Print = new ToolStripMenuItemEx();
		menuItem_Context_Separator5 = new ToolStripSeparator();
		menuItem_Context_ShowAsICalendar = new ToolStripMenuItemEx();
		textBox = new TextBoxEx();
		menuStripNewItem = new ContextMenuStripEx(components);
		menuItem_NoItem_NewItem = new ToolStripMenuItemEx();
		timerScroll = new System.Windows.Forms.Timer(components);
		splitter = new UI.Controls.RightSpine.ControlSidebarSplitter();
		menuStripHeader.SuspendLayout();
		menuStripTasks.SuspendLayout();
		menuStripNewItem.SuspendLayout();
		SuspendLayout();
		// 
		// menuStripHeader
		// 
		menuStripHeader.Items.AddRange(new ToolStripItem[] { menuItem_Header_SortByStartDate, menuItem_Header_SortByEndDate, menuItem_Header_Separator1, menuItem_Header_ShowCompletedTasks, menuItem_Header_Separator2, menuItem_Header_ChooseFolders, menuItem_Header_FolderNew });
		menuStripHeader.Name = "headerContextMenu";
		resources.ApplyResources(menuStripHeader, "menuStripHeader");
		// 
		// menuItem_Header_SortByStartDate
		// 
		menuItem_Header_SortByStartDate.Name = "menuItem_Header_SortByStartDate";
		resources.ApplyResources(menuItem_Header_SortByStartDate, "menuItem_Header_SortByStartDate");
		menuItem_Header_SortByStartDate.Click += sortByStartDateToolStripMenuItem_Click;
		// 
		// menuItem_Header_SortByEndDate
		// 
		menuItem_Header_SortByEndDate.Name = "menuItem_Header_SortByEndDate";
		resources.ApplyResources(menuItem_Header_SortByEndDate, "menuItem_Header_SortByEndDate");
		menuItem_Header_SortByEndDate.Click += sortByEndDateToolStripMenuItem_Click;
		// 
		// menuItem_Header_Separator1
		// 
		menuItem_Header_Separator1.Name = "menuItem_Header_Separator1";
		resources.ApplyResources(menuItem_Header_Separator1, "menuItem_Header_Separator1");
		// 
		// menuItem_Header_ShowCompletedTasks
		// 
		menuItem_Header_ShowCompletedTasks.CheckOnClick = true;
		menuItem_Header_ShowCompletedTasks.Name = "menuItem_Header_ShowCompletedTasks";
		resources.ApplyResources(menuItem_Header_ShowCompletedTasks, "menuItem_Header_ShowCompletedTasks");
		menuItem_Header_ShowCompletedTasks.CheckedChanged += showCompletedTasksToolStripMenuItem_CheckedChanged;
		// 
		// menuItem_Header_Separator2
		// 
		menuItem_Header_Separator2.Name = "menuItem_Header_Separator2";
		resources.ApplyResources(menuItem_Header_Separator2, "menuItem_Header_Separator2");
		// 
		// menuItem_Header_ChooseFolders
		// 
		menuItem_Header_ChooseFolders.Name = "menuItem_Header_ChooseFolders";
		resources.ApplyResources(menuItem_Header_ChooseFolders, "menuItem_Header_ChooseFolders");
		menuItem_Header_ChooseFolders.Click += chooseFoldersToolStripMenuItem_Click;
		// 
		// menuItem_Header_FolderNew
		// 
		menuItem_Header_FolderNew.Name = "menuItem_Header_FolderNew";
		resources.ApplyResources(menuItem_Header_FolderNew, "menuItem_Header_FolderNew");
		menuItem_Header_FolderNew.Click += menuItem_Header_FolderNew_Click;
		// 
		// menuStripTasks
		// 
		menuStripTasks.Items.AddRange(new ToolStripItem[] { menuItem_Context_Open, menuItem_Context_Separator1, menuItem_Context_Due, menuItem_Context_Status, menuItem_Context_Tag, menuItem_Context_Reminder, menuItem_Context_Separator2, menuItem_Context_SaveAs, menuItem_Context_Delete, menuItem_Context_Separator3, menuItem_Context_MoveToFolder, menuItem_Context_CopyToFolder, menuItem_Context_Separator4, menuItem_Context_Print, menuItem_Context_Separator5, menuItem_Context_ShowAsICalendar });
		menuStripTasks.Name = "contextMenuMessages";
		resources.ApplyResources(menuStripTasks, "menuStripTasks");
		menuStripTasks.Opening += menuStripTasks_Opening;
		// 
		// menuItem_Context_Open
		// 
		menuItem_Context_Open.Name = "menuItem_Context_Open";
		resources.ApplyResources(menuItem_Context_Open, "menuItem_Context_Open");
		menuItem_Context_Open.Click += menuItem_Context_Open_Click;
		// 
		// menuItem_Context_Separator1
		// 
		menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
		resources.ApplyResources(menuItem_Context_Separator1, "menuItem_Context_Separator1");
		// 
		// menuItem_Context_Due
		// 
		menuItem_Context_Due.Name = "menuItem_Context_Due";
		resources.ApplyResources(menuItem_Context_Due, "menuItem_Context_Due");
		// 
		// menuItem_Context_Status
		// 
		menuItem_Context_Status.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Context_Status_InProgress, menuItem_Context_Status_Completed, menuItem_Context_Status_Deferred, menuItem_Context_Status_WaitingOnSomeoneElse, menuItem_Context_Status_NotStarted });
		menuItem_Context_Status.Name = "menuItem_Context_Status";
		resources.ApplyResources(menuItem_Context_Status, "menuItem_Context_Status");
		// 
		// menuItem_Context_Status_InProgress
		// 
		menuItem_Context_Status_InProgress.Name = "menuItem_Context_Status_InProgress";
		resources.ApplyResources(menuItem_Context_Status_InProgress, "menuItem_Context_Status_InProgress");
		menuItem_Context_Status_InProgress.Click += menuItem_Context_Status_InProgress_Click;
		// 
		// menuItem_Context_Status_Completed
		// 
		menuItem_Context_Status_Completed.Name = "menuItem_Context_Status_Completed";
		resources.ApplyResources(menuItem_Context_Status_Completed, "menuItem_Context_Status_Completed");
		menuItem_Context_Status_Completed.Click += menuItem_Context_Status_Completed_Click;
		// 
		// menuItem_Context_Status_Deferred
		// 
		menuItem_Context_Status_Deferred.Name = "menuItem_Context_Status_Deferred";
		resources.ApplyResources(menuItem_Context_Status_Deferred, "menuItem_Context_Status_Deferred");
		menuItem_Context_Status_Deferred.Click += menuItem_Context_Status_Deferred_Click;
		// 
		// menuItem_Context_Status_WaitingOnSomeoneElse
		// 
		menuItem_Context_Status_WaitingOnSomeoneElse.Name = "menuItem_Context_Status_WaitingOnSomeoneElse";
		resources.ApplyResources(menuItem_Context_Status_WaitingOnSomeoneElse, "menuItem_Context_Status_WaitingOnSomeoneElse");
		menuItem_Context_Status_WaitingOnSomeoneElse.Click += menuItem_Context_Status_WaitingOnSomeoneElse_Click;
		// 
		// menuItem_Context_Status_NotStarted
		// 
		menuItem_Context_Status_NotStarted.Name = "menuItem_Context_Status_NotStarted";
		resources.ApplyResources(menuItem_Context_Status_NotStarted, "menuItem_Context_Status_NotStarted");
		menuItem_Context_Status_NotStarted.Click += menuItem_Context_Status_NotStarted_Click;
		// 
		// menuItem_Context_Reminder
		// 
		menuItem_Context_Reminder.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Context_Reminder_CurrentSetting, menuItem_Context_Reminder_CurrentSettingSeparator, menuItem_Context_Reminder_NoReminder, menuItem_Context_Reminder_In30Minutes, menuItem_Context_Reminder_In1Hour, menuItem_Context_Reminder_In3Hours, menuItem_Context_Reminder_Today, menuItem_Context_Reminder_Tomorrow, menuItem_Context_Reminder_In3Days, menuItem_Context_Reminder_InAWeek, menuItem_Context_Reminder_InAMonth, menuItem_Context_Reminder_In3Months });
		menuItem_Context_Reminder.Name = "menuItem_Context_Reminder";
		resources.ApplyResources(menuItem_Context_Reminder, "menuItem_Context_Reminder");
		menuItem_Context_Reminder.DropDownOpening += menuItem_Context_Reminder_DropDownOpening;
		menuItem_Context_Reminder.DropDownItemClicked += MenuItem_Context_Reminder_DropDownItemClicked;
		// 
		// menuItem_Context_Reminder_CurrentSetting
		// 
		menuItem_Context_Reminder_CurrentSetting.Checked = true;
		menuItem_Context_Reminder_CurrentSetting.CheckState = CheckState.Checked;
		resources.ApplyResources(menuItem_Context_Reminder_CurrentSetting, "menuItem_Context_Reminder_CurrentSetting");
		menuItem_Context_Reminder_CurrentSetting.Name = "menuItem_Context_Reminder_CurrentSetting";
		// 
		// menuItem_Context_Reminder_CurrentSettingSeparator
		// 
		menuItem_Context_Reminder_CurrentSettingSeparator.Name = "menuItem_Context_Reminder_CurrentSettingSeparator";
		resources.ApplyResources(menuItem_Context_Reminder_CurrentSettingSeparator, "menuItem_Context_Reminder_CurrentSettingSeparator");
		// 
		// menuItem_Context_Reminder_NoReminder
		// 
		menuItem_Context_Reminder_NoReminder.Name = "menuItem_Context_Reminder_NoReminder";
		resources.ApplyResources(menuItem_Context_Reminder_NoReminder, "menuItem_Context_Reminder_NoReminder");
		// 
		// menuItem_Context_Reminder_In30Minutes
		// 
		menuItem_Context_Reminder_In30Minutes.Name = "menuItem_Context_Reminder_In30Minutes";
		resources.ApplyResources(menuItem_Context_Reminder_In30Minutes, "menuItem_Context_Reminder_In30Minutes");
		// 
		// menuItem_Context_Reminder_In1Hour
		// 
		menuItem_Context_Reminder_In1Hour.Name = "menuItem_Context_Reminder_In1Hour";
		resources.ApplyResources(menuItem_Context_Reminder_In1Hour, "menuItem_Context_Reminder_In1Hour");
		// 
		// menuItem_Context_Reminder_In3Hours
		// 
		menuItem_Context_Reminder_In3Hours.Name = "menuItem_Context_Reminder_In3Hours";
		resources.ApplyResources(menuItem_Context_Reminder_In3Hours, "menuItem_Context_Reminder_In3Hours");
		// 
		// menuItem_Context_Reminder_Today
		// 
		menuItem_Context_Reminder_Today.Name = "menuItem_Context_Reminder_Today";
		resources.ApplyResources(menuItem_Context_Reminder_Today, "menuItem_Context_Reminder_Today");
		// 
		// menuItem_Context_Reminder_Tomorrow
		// 
		menuItem_Context_Reminder_Tomorrow.Name = "menuItem_Context_Reminder_Tomorrow";
		resources.ApplyResources(menuItem_Context_Reminder_Tomorrow, "menuItem_Context_Reminder_Tomorrow");
		// 
		// menuItem_Context_Reminder_In3Days
		// 
		menuItem_Context_Reminder_In3Days.Name = "menuItem_Context_Reminder_In3Days";
		resources.ApplyResources(menuItem_Context_Reminder_In3Days, "menuItem_Context_Reminder_In3Days");
		// 
		// menuItem_Context_Reminder_InAWeek
		// 
		menuItem_Context_Reminder_InAWeek.Name = "menuItem_Context_Reminder_InAWeek";
		resources.ApplyResources(menuItem_Context_Reminder_InAWeek, "menuItem_Context_Reminder_InAWeek");
		// 
		// menuItem_Context_Reminder_InAMonth
		// 
		menuItem_Context_Reminder_InAMonth.Name = "menuItem_Context_Reminder_InAMonth";
		resources.ApplyResources(menuItem_Context_Reminder_InAMonth, "menuItem_Context_Reminder_InAMonth");
		// 
		// menuItem_Context_Reminder_In3Months
		// 
		menuItem_Context_Reminder_In3Months.Name = "menuItem_Context_Reminder_In3Months";
		resources.ApplyResources(menuItem_Context_Reminder_In3Months, "menuItem_Context_Reminder_In3Months");
		// 
		// menuItem_Context_Tag
		// 
		menuItem_Context_Tag.Name = "menuItem_Context_Tag";
		resources.ApplyResources(menuItem_Context_Tag, "menuItem_Context_Tag");
		menuItem_Context_Tag.UseActiveItems = false;
		// 
		// menuItem_Context_Separator2
		// 
		menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
		resources.ApplyResources(menuItem_Context_Separator2, "menuItem_Context_Separator2");
		// 
		// menuItem_Context_SaveAs
		// 
		menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
		resources.ApplyResources(menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
		menuItem_Context_SaveAs.Click += menuItem_Context_SaveAs_Click;
		// 
		// menuItem_Context_Delete
		// 
		menuItem_Context_Delete.Name = "menuItem_Context_Delete";
		resources.ApplyResources(menuItem_Context_Delete, "menuItem_Context_Delete");
		menuItem_Context_Delete.Click += menuItem_Context_Delete_Click;
		// 
		// menuItem_Context_Separator3
		// 
		menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
		resources.ApplyResources(menuItem_Context_Separator3, "menuItem_Context_Separator3");
		// 
		// menuItem_Context_MoveToFolder
		// 
		menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
		resources.ApplyResources(menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
		menuItem_Context_MoveToFolder.Click += menuItem_Context_MoveToFolder_Click;
		// 
		// menuItem_Context_CopyToFolder
		// 
		menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
		resources.ApplyResources(menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
		menuItem_Context_CopyToFolder.Click += menuItem_Context_CopyToFolder_Click;
		// 
		// menuItem_Context_Separator4
		// 
		menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
		resources.ApplyResources(menuItem_Context_Separator4, "menuItem_Context_Separator4");
		// 
		// menuItem_Context_Print
		// 
		menuItem_Context_Print.Name = "menuItem_Context_Print";
		resources.ApplyResources(menuItem_Context_Print, "menuItem_Context_Print");
		menuItem_Context_Print.Click += menuItem_Context_Print_Click;
		// 
		// menuItem_Context_Separator5
		// 
		menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
		resources.ApplyResources(menuItem_Context_Separator5, "menuItem_Context_Separator5");
		// 
		// menuItem_Context_ShowAsICalendar
		// 
		menuItem_Context_ShowAsICalendar.Name = "menuItem_Context_ShowAsICalendar";
		resources.ApplyResources(menuItem_Context_ShowAsICalendar, "menuItem_Context_ShowAsICalendar");
		menuItem_Context_ShowAsICalendar.Click += menuItem_Context_ShowAsICalendar_Click;
		// 
		// textBox
		// 
		textBox.BorderStyle = BorderStyle.None;
		resources.ApplyResources(textBox, "textBox");
		textBox.Name = "textBox";
		textBox.TabStop = false;
		textBox.MouseClick += textBox_MouseClick;
		textBox.KeyDown += textBox_KeyDown;
		textBox.Leave += textBox_Leave;
		// 
		// menuStripNewItem
		// 
		menuStripNewItem.Items.AddRange(new ToolStripItem[] { menuItem_NoItem_NewItem });
		menuStripNewItem.Name = "menuStripNewItem";
		resources.ApplyResources(menuStripNewItem, "menuStripNewItem");
		// 
		// menuItem_NoItem_NewItem
		// 
		menuItem_NoItem_NewItem.Name = "menuItem_NoItem_NewItem";
		resources.ApplyResources(menuItem_NoItem_NewItem, "menuItem_NoItem_NewItem");
		menuItem_NoItem_NewItem.Click += newTaskToolStripMenuItem_Click;
		// 
		// timerScroll
		// 
		timerScroll.Interval = 200;
		timerScroll.Tick += timerScroll_Tick;
		// 
		// splitter
		// 
		splitter.Cursor = Cursors.SizeNS;
		resources.ApplyResources(splitter, "splitter");
		splitter.Maximum = 0;
		splitter.Minimum = 0;
		splitter.Name = "splitter";
		splitter.OwnerDraw = true;
		splitter.ShowMovingSplitter = false;
		splitter.ShowNoResizeCursor = false;
		splitter.TabStop = false;
		splitter.SplitterMoved += splitter_SplitterMoved;
		splitter.SplitterMoving += splitter_SplitterMoving;
		splitter.Paint += splitter_Paint;
		// 
		// ControlCalendarTasks
		// 
		Controls.Add(textBox);
		Controls.Add(splitter);
		Name = "ControlCalendarTasks";
		resources.ApplyResources(this, "$this");
		menuStripHeader.ResumeLayout(false);
		menuStripTasks.ResumeLayout(false);
		menuStripNewItem.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();
	}

}
