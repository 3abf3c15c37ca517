/*
 * Hosts a reminder window that lists due events and tasks in a two-line grid and lets the user
 * dismiss, snooze or complete them. Callers feed it through AddItem, RemoveItem and ClearItems;
 * itemList is the grid's data source, and its change notifications update the caption, the toolbar
 * and the refresh timer, and close the form once the last item is removed. ReminderComparer keeps
 * itemList ordered: the grid's SortChanged handler updates it and re-sorts, and AddItem relies on
 * that order for its binary-search insert. Sort choices and the default snooze interval are stored
 * in Program.Settings. Grid cells are filled and drawn on demand by the CellNeed* and DrawCell
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Themes;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.Utils;
using RenriVel.Storage.Schedule.Data;
using RenriVel.UI.Schedule;
using RenriVel.Utils.Text;
using RenriVel.Schedule.Task;
using ControlToolStripButton = RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton;
using ToolStripItemVisibility = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	public partial class formReminder : BorderlessBaseFormWithToolbar
	{
		// class handling sorting of reminder items
		private class ReminderComparer : IComparer<IScheduleObject>
		{
			/// <summary>
			/// Column name as used by the grid; Compare only accepts "subject" and "due", so grid
			/// column names must match these literals.
			/// </summary>
			private string column;
			private SortOrder order;

			public ReminderComparer(string column, SortOrder order)
			{
				this.column = column;
				this.order = order;
			}

			public string Column
			{
				get
				{
					return column;
				}

				set
				{
					column = value;
				}
			}

			public SortOrder Order
			{
				get
				{
					return order;
				}

				set
				{
					order = value;
				}
			}

			/// <summary>
			/// Picks the date a "due" sort uses. Recurring tasks use the reminded start plus the
			/// recurrence duration. Other tasks use Start when they have no end, and
			/// DateTime.MaxValue otherwise, which puts them after every dated item in ascending
			/// order. Non-task items use RemindedStart.
			/// </summary>
			private static DateTime GetCompareValueFromItem(IScheduleObject item)
			{
				if (item is TaskItem task)
				{
					if (task.Type == RecurringItemType.Recurring)
					{
						return task.RemindedStart + task.Recurrence.RecurrenceDuration;
					}

					if (task.EndLocal == default(DateTime))
					{
						return task.Start;
					}

					return DateTime.MaxValue;
				}

				return item.RemindedStart;
			}

			/// <summary>
			/// Orders by the current column, then flips the sign for descending order. For example,
			/// if subjects "A" and "B" compare as -1 ascending, they compare as 1 descending. Any
			/// column other than "subject" or "due" throws NotSupportedException.
			/// </summary>
			public int Compare(IScheduleObject? x, IScheduleObject? y)
			{
				if (x == null && y == null)
				{
					return 0;
				}

				// Null is always less then not null
				if (x == null)
				{
					return -1;
				}

				if (y == null)
				{
					return 1;
				}

				int ret;

				// Not null
				switch (column)
				{
					case "subject":
						ret = x.Summary.CompareTo(y.Summary);
						break;
					case "due":
						ret = GetCompareValueFromItem(x).CompareTo(GetCompareValueFromItem(y));
						break;
					default:
						throw new NotSupportedException();
				}

				// The flip happens after the null checks, so null items still sort first in either
				// order.
				if (order == SortOrder.Descending)
				{
					ret = -ret;
				}

				return ret;
			}
		}

		/// <summary>
		/// Key under which the column and sort configuration is saved in Program.Settings.
		/// </summary>
		private const string columnConfigSettingsString = nameof(formReminder);

		/// <summary>
		/// Set in FormClosing so that emptying the list while the form is already closing does not
		/// call Close again.
		/// </summary>
		private bool closing = false;
		private readonly ReminderComparer comparer;

		private readonly DataGridColumn subjectColumn;
		private readonly DataGridColumn dueColumn;
		/// <summary>
		/// Shows the same computed end time as the due column, formatted as a date and time instead
		/// of a relative due text.
		/// </summary>
		private readonly DataGridColumn startColumn;

		private readonly DataGridColumn imageColumn;
		private readonly DataGridColumn tagColumn;
		private readonly DataGridColumn iconColumn;

		/// <summary>
		/// Built lazily by CellNeedFont. It is cleared in OnFontChanged so that it is rebuilt from
		/// the new base font.
		/// </summary>
		private Font? subjectFont;
		private readonly ColumnConfig columnConfig;
		/// <summary>
		/// Tag of the "Custom" snooze entry; the drop-down click handlers compare against it to
		/// open the date-time dialog.
		/// </summary>
		private const string CustomSnoozeTimeTagName = "custom";

		private Font? categoryFont;
		/// <summary>
		/// Reused while the cell text colour stays the same, and replaced (and the old one
		/// disposed) when DrawCell sees a different colour.
		/// </summary>
		private Pen? foregroundPen;


		/// <summary>
		/// Exposes the live list. Adding through it skips AddItem's sorted insert and caption
		/// update, so callers should add with AddItem.
		/// </summary>
		public ICollection<IScheduleObject> ItemList => itemList;

		private readonly BindableList<IScheduleObject> itemList = new BindableList<IScheduleObject>();
		/// <summary>
		/// Rendered calendar icons keyed by size, light/dark variant and date. The form owns them
		/// and disposes them in Dispose.
		/// </summary>
		private readonly Dictionary<string, Image> calendarDayImages = new Dictionary<string, Image>();

		[DefaultValue(false)]
		public bool SnoozeOnClose { get; set; }

		private IContainer components;
		private ControlDataGrid dataGridItems;
		private System.Windows.Forms.Timer timerRefresh;
		private ControlToolStripButton stripButton_SnoozeAll;
		private ControlToolStripButton stripButton_Dismiss;
		private ControlToolStripButton stripButton_Snooze;
		private ControlToolStripButton stripButton_MarkAsCompleted;
		private global::RenriVel.RestoreState.RealPosition realPosition1;
		/// <summary>
		/// Text-width cache shared by CellNeedWidth and DrawCell when category labels are measured
		/// and painted.
		/// </summary>
		private Dictionary<string, int> cachedStringWidths;
		/// <summary>
		/// Interval used by the plain Snooze and Snooze All clicks and by row swipes. It starts at
		/// 5 minutes and is replaced by a stored non-zero setting.
		/// </summary>
		private TimeSpan defaultSnoozeInterval;
		private ContextMenuStripEx menuStripContext;
		private ToolStripMenuItemEx menuItem_SortAscending;
		private ToolStripMenuItemEx menuItem_SortDescending;
		private ToolStripSeparator menuItem_SortSeparator;
		private ToolStripMenuItemEx menuItem_SortDue;
		private ToolStripMenuItemEx menuItem_SortSubject;

		// In compact mode, the component draws tags as a one-line list of colored boxes separated by spaces. In non-compact mode, the category name is written next to the color box.
		private bool UseCompactCategories
		{
			// Always true here, so category cells take the compact path in both measuring and
			// drawing.
			get { return true; }
		}
		public formReminder()
		{
			InitializeComponent();

			// Fallback when no default interval has been stored; the constructor later keeps it if
			// the setting holds zero ticks.
			defaultSnoozeInterval = new TimeSpan(0, 5, 0);
			cachedStringWidths = new Dictionary<string, int>();
			// button images
			stripButton_ActionButton.ImageList = MultiResImageResources.DismissAll;
			stripButton_Dismiss.ImageList = MultiResImageResources.Dismiss;
			stripButton_Snooze.ImageList = MultiResImageResources.Snooze;
			stripButton_SnoozeAll.ImageList = MultiResImageResources.SnoozeAll;
			stripButton_MarkAsCompleted.ImageList = MultiResImageResources.Tick;

			// comparer
			comparer = new ReminderComparer("due", SortOrder.Ascending);

			// Columns are added between BeginUpdate and EndUpdate so the grid lays them out once.
			dataGridItems.BeginUpdate();

			// column with reminder icon (event/task/calendar day)
			imageColumn = new DataGridColumn("image", "", 60);
			dataGridItems.Columns.Add(imageColumn);

			// column with subject
			subjectColumn = new DataGridColumn("subject", "", 200);
			// Binds the subject text for sorting and binding. The text shown still comes from
			// CellNeedText, which swaps an empty summary for a "no title" label.
			subjectColumn.SetBinding((IScheduleObject item) => item.Summary);
			subjectColumn.UseCustomBinding = true;
			dataGridItems.Columns.Add(subjectColumn);

			// due date
			dueColumn = new DataGridColumn("due", "", 150);
			dataGridItems.Columns.Add(dueColumn);

			startColumn = new DataGridColumn("start", "", 150);
			startColumn.DateTimeFormat = "[smart2]";
			dataGridItems.Columns.Add(startColumn);

			// column with tags (categories)
			tagColumn = new DataGridColumn("tag", "", 100);
			dataGridItems.Columns.Add(tagColumn);

			// column with icons
			iconColumn = new DataGridColumn("icon", "", 100);
			dataGridItems.Columns.Add(iconColumn);

			dataGridItems.EndUpdate();
			// The designer turned the two-line layout on before these columns existed: they get
			// their places in it now.
			dataGridItems.ForceMultilineContentPositionRefresh();

			// Built-in default (due column, descending). Outside design mode it is replaced by the
			// configuration loaded from settings.
			columnConfig = new ColumnConfig(ColumnConfigKind.SortColumn | ColumnConfigKind.SortAscending, new ColumnItem[] { new ColumnItem("dummy", 0) }, dueColumn.Name, SortOrder.Descending, false);

			if (UIUtils.DesignMode == false)
			{
				columnConfig = new ColumnConfig(columnConfig, Program.Settings, columnConfigSettingsString);
				// Applies the stored sort to the grid. The comparer itself takes the column and
				// order from the grid's SortChanged handler, not from this call.
				ChangeSort(columnConfig.SortColumns[0], columnConfig.SortOrders[0]);
				// Binding happens only at run time, so in design mode the grid has columns but no
				// data.
				dataGridItems.SetDataSource(itemList);

				itemList.CollectionChanged += itemList_CollectionChanged;
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;

				// The setting holds ticks; zero means nothing was stored, so the 5-minute fallback
				// stays.
				var defaultSnoozeIntervalTicks = TimeSpan.FromTicks(Program.Settings.ReminderFormDefaultSnoozeInterval);

				if (defaultSnoozeIntervalTicks.Ticks != 0)
				{
					defaultSnoozeInterval = defaultSnoozeIntervalTicks;
				}

				// Hide mark as completed for reminders without tasks.
				stripButton_MarkAsCompleted.Visibility = ItemList.Any(item => item is TaskItem) ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
				// itemList is still empty here, so the button starts hidden and disabled;
				// itemList_CollectionChanged shows it once a task arrives.
				stripButton_MarkAsCompleted.Enabled = dataGridItems.SelectedItems.Any(item => item is TaskItem);
			}
			// Builds the snooze drop-downs in both design and run mode.
			populateButtons();
		}

		/// <summary>
		/// Maps a stored column name back to a grid column. Any name other than the subject column
		/// falls back to the due column.
		/// </summary>
		private DataGridColumn GetSortColumn(string name)
		{
			if (name == subjectColumn.Name)
			{
				return subjectColumn;
			}

			return dueColumn;
		}

		/// <summary>
		/// Persists the choice before applying it to the grid, so the next form instance opens with
		/// the same sort.
		/// </summary>
		private void ChangeSort(string sortColumn, SortOrder sortOrder)
		{
			columnConfig.SortColumns = new string[1] { sortColumn };
			columnConfig.SortOrders = new SortOrder[1] { sortOrder };
			columnConfig.SaveToSettings(Program.Settings, columnConfigSettingsString);

			// Normalises the order: anything other than Ascending, including SortOrder.None,
			// becomes Descending.
			dataGridItems.SetSort(GetSortColumn(sortColumn), sortOrder == SortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foregroundPen?.Dispose();
				foregroundPen = null;

				// The handlers are detached from the shared CultureChanger and ThemeManager
				// instances so those objects stop calling into a disposed form.
				CultureChanger.Instance.CultureChanged -= new EventHandler(CultureChanger_CultureChanged);
				ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;

				// Cached calendar images were created by DrawCell and belong to this form, so they
				// are freed here.
				foreach (KeyValuePair<string, Image> pair in calendarDayImages)
				{
					pair.Value.Dispose();
				}
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			subjectFont = null;
		}

		/// <summary>
		/// Ticks the menu entries from the comparer, which reflects the grid's last SortChanged, so
		/// the menu shows the order actually applied to itemList.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			menuItem_SortAscending.Checked = (comparer.Order == SortOrder.Ascending);
			menuItem_SortDescending.Checked = (comparer.Order == SortOrder.Descending);

			menuItem_SortDue.Checked = (comparer.Column == dueColumn.Name);
			menuItem_SortSubject.Checked = (comparer.Column == subjectColumn.Name);
		}

		private void menuItem_SortAscending_Click(object sender, EventArgs e)
		{
			ChangeSort(columnConfig.SortColumns[0], SortOrder.Ascending);
		}

		private void menuItem_SortDescending_Click(object sender, EventArgs e)
		{
			ChangeSort(columnConfig.SortColumns[0], SortOrder.Descending);
		}

		private void menuItem_SortDue_Click(object sender, EventArgs e)
		{
			ChangeSort(dueColumn.Name, columnConfig.SortOrders[0]);
		}

		private void menuItem_SortSubject_Click(object sender, EventArgs e)
		{
			ChangeSort(subjectColumn.Name, columnConfig.SortOrders[0]);
		}

		/// <summary>
		/// Gives both snooze buttons the same drop-down. The preset intervals are tagged with their
		/// TimeSpan, then comes a "Custom" entry tagged CustomSnoozeTimeTagName, a separator, and a
		/// "default" submenu. The submenu repeats the presets, and clicking one of them sets the
		/// default interval. The click and opening handlers rely on these tags.
		/// </summary>
		private void populateButtons()
		{
			// Clearing first makes repeated calls rebuild the menus instead of appending
			// duplicates.
			stripButton_SnoozeAll.DropDownItems.Clear();
			stripButton_Snooze.DropDownItems.Clear();
			stripButton_SnoozeAll.DropDown.SuspendLayout();
			stripButton_Snooze.DropDown.SuspendLayout();

			foreach (ControlToolStripButton stripButton in new ControlToolStripButton[] { stripButton_Snooze, stripButton_SnoozeAll })
			{
				foreach ((string text, TimeSpan timeSpan) in UIUtils.EnumReminderOptions(false))
				{
					stripButton.DropDownItems.Add(text).Tag = timeSpan;
				}

				var customSnoozeToolStripMenuItem = new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.Custom);
				customSnoozeToolStripMenuItem.Tag = CustomSnoozeTimeTagName;
				ToolStripItem customOption = customSnoozeToolStripMenuItem;

				stripButton.DropDownItems.Add(customOption);
				stripButton.DropDownItems.Add(new ToolStripSeparator());

				var defaultSnoozeIntervalToolStripMenuItem = new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.DefaultSnoozeInterval);
				// The literal "default" is what stripButton_Snooze_DropDownOpening looks for to
				// tick the current default inside this submenu.
				defaultSnoozeIntervalToolStripMenuItem.Tag = "default";
				ToolStripMenuItemEx snoozeButtonDefaultIntervalItem = defaultSnoozeIntervalToolStripMenuItem;
				snoozeButtonDefaultIntervalItem.DropDownItemClicked += defaultSnooze_DropDownItemClicked;

				foreach ((string text, TimeSpan timeSpan) in UIUtils.EnumReminderOptions(false))
				{
					snoozeButtonDefaultIntervalItem.DropDownItems.Add(text).Tag = timeSpan;
				}

				stripButton.DropDownItems.Add(snoozeButtonDefaultIntervalItem);
			}
			stripButton_SnoozeAll.DropDown.ResumeLayout();
			stripButton_Snooze.DropDown.ResumeLayout();
		}

		/// <summary>
		/// Only TimeSpan-tagged entries change anything. The new interval is used at once and saved
		/// as ticks, which the constructor reads back.
		/// </summary>
		private void defaultSnooze_DropDownItemClicked(object? sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem?.Tag is TimeSpan interval)
			{
				defaultSnoozeInterval = interval;
				Program.Settings.ReminderFormDefaultSnoozeInterval = interval.Ticks;
			}
		}

		/// <summary>
		/// Shows the date-time dialog until the user either cancels, which returns null, or picks a
		/// moment in the future. The result is a span from now. A pick at or before now reopens the
		/// dialog.
		/// </summary>
		private TimeSpan? GetCustomSnoozeTimeSpan()
		{
			while (true)
			{
				// TopLevel is switched off only while the dialog is shown and then restored to its
				// previous value.
				bool tempTopLevel = TopLevel;
				TopLevel = false;
				using var dateTimeSelectDlg = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.Reminder);
				var result = dateTimeSelectDlg.ShowDialog(this);
				TopLevel = tempTopLevel;

				if (result == DialogResult.OK)
				{
					var selectedDate = dateTimeSelectDlg.SelectedDate;
					// Example: 14:30:45 becomes 14:30:00.
					var reminder = selectedDate.AddSeconds(-dateTimeSelectDlg.SelectedDate.Second); // remove seconds (time select component does not select seconds)
					if (reminder <= DateTime.Now)
					{
						continue;
					}

					return reminder - DateTime.Now;
				}

				return null;
			}
		}

		private void CultureChanger_CultureChanged(object? sender, EventArgs e)
		{
			UpdateCaption();
		}

		/// <summary>
		/// A removal that empties the list closes the form and returns early, skipping the button
		/// and timer updates. Otherwise the caption is refreshed, and every change (including adds)
		/// re-evaluates Snooze All, the Mark as Completed button and the timer.
		/// </summary>
		private void itemList_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IScheduleObject> e)
		{
			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				if (itemList.Count == 0)
				{
					if (!closing)
					{
						Close();
					}
					return;
				}
				UpdateCaption();
			}
			stripButton_SnoozeAll.Enabled = ItemList.Any();
			stripButton_MarkAsCompleted.Visibility = ItemList.Any(item => item is TaskItem) ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
			refreshTimerInterval();
		}

		private void ThemeManager_ThemeChanged(object? sender, EventArgs e)
		{
			// Line content positions carry theme colours, so a theme switch rebuilds them.
			dataGridItems.ForceMultilineContentPositionRefresh();
		}

		/// <summary>
		/// Ignores an item already present. Otherwise it inserts at the position the comparer
		/// gives, which keeps itemList sorted as long as the list was last sorted with the same
		/// comparer.
		/// </summary>
		public void AddItem(IScheduleObject item)
		{
			if (itemList.Contains(item) == false)
			{
				// BinarySearch returns the bitwise complement of the insertion point when there is
				// no equal item. Example: with due times [9:00, 10:00], a 9:30 item gives ~1 = -2,
				// and ~(-2) = 1, so it goes between them.
				int index = itemList.BinarySearch(item, comparer);
				if (index < 0)
				{
					index = ~index;
				}
				itemList.Insert(index, item);
				UpdateCaption();
				// Selects the first row only when nothing has focus, so a new reminder does not
				// move the user's current selection.
				if (dataGridItems.FocusedItem == null)
				{
					dataGridItems.SelectFirst();
				}
			}
		}

		public void RemoveItem(IScheduleObject item)
		{
			itemList.Remove(item);
		}

		/// <summary>
		/// Only repaints; the item keeps its position even if its sort value changed.
		/// </summary>
		public void UpdateItem(IScheduleObject item)
		{
			dataGridItems.Invalidate();
		}

		public void ClearItems()
		{
			itemList.Clear();
		}
		
		private void UpdateCaption()
		{
			// A count above one picks the plural label. Both 0 and 1 use the singular label, e.g.
			// "1 Reminder".
			this.Text = itemList.Count + " " + ((itemList.Count > 1) ? RenriVel.Resources.UI.Forms.Reminders : RenriVel.Resources.UI.Forms.Reminder);
		}

		/// <summary>
		/// Dismisses every item. A text dump of all items is built first so that an
		/// InvalidOperationException from any single dismiss can carry it, along with the failing
		/// item and its account, in exc.Data before being rethrown.
		/// </summary>
		private void DismissAll()
		{
			var builder = new StringBuilder();
			Func<IScheduleObject, string> parser = i => string.Format("id:{0}, {1} {2} {3}", i.ToString(), i.Type, i.HasReminder, i.ReminderAdvance);

			foreach (var i in itemList)
			{
				builder.AppendLine(parser(i));
			}

			// Iterates a copy so the loop stays valid if dismissing an item changes itemList.
			foreach (IScheduleObject item in new List<IScheduleObject>(itemList))
			{
				try
				{
					Dismiss(item);
				}
				catch (InvalidOperationException exc)
				{
					exc.Data.Add("items:", builder.ToString());
					exc.Data.Add("item:", parser(item));
					// Event items use their folder account only if IsSet reports one; otherwise
					// the account of a task item's folder is tried, which is null for other event
					// items.
					var isEvent = item is EventItem eventItem && eventItem.Folder.Account.IsSet();
					var account = isEvent ? (item as EventItem)?.Folder.Account : (item as TaskItem)?.Folder.Account;

					if (account != null)
					{
						exc.Data.Add("itemAccount:", account.ToString());
						exc.Data.Add("itemAccountType:", account.GetType().ToString());
					}

					throw;
				}
			}
		}

		/// <summary>
		/// Items without a reminder are skipped. OperationException is reported in a warning box
		/// and not rethrown; other exceptions reach the caller.
		/// </summary>
		private void Dismiss(IScheduleObject scheduleItem)
		{
			try
			{
				if (scheduleItem.HasReminder)
				{
					scheduleItem.DismissReminder();
				}
			}
			catch (global::RenriVel.Storage.Application.OperationException ex)
			{
				MessageBox.Show(this, ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Works on a copy of the list for the same reason as DismissAll.
		/// </summary>
		private void SnoozeAll(TimeSpan span)
		{
			foreach (IScheduleObject item in new List<IScheduleObject>(itemList))
			{
				Snooze(item, span);
			}
		}

		private void Snooze(IScheduleObject scheduleItem, TimeSpan span)
		{
			try
			{
				scheduleItem.SnoozeReminder(span);
			}
			catch (Storage.Application.OperationException ex)
			{
				// The form may already be disposed here, for example when snoozing from
				// FormClosing or a deferred call. In that case the message box gets no owner.
				MessageBox.Show(IsDisposed ? null : this, ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// KeyCode drops modifier bits, so Escape closes the form even with Shift, Ctrl or Alt
			// held.
			if (new KeyEventArgs(keyData).KeyCode == Keys.Escape)
			{
				Close();
				return true;
			}
			else
			{
				return base.ProcessDialogKey(keyData);
			}
		}

		private void formReminder_FormClosing(object sender, FormClosingEventArgs e)
		{
			closing = true;
			// Only a close by the user snoozes. It always uses a fixed 5 minutes, not
			// defaultSnoozeInterval.
			if (SnoozeOnClose && base.CloseReason == CloseReason.UserClosing)
			{
				SnoozeAll(new TimeSpan(0, 5, 0));
			}
		}

		/// <summary>
		/// Computes one "end" moment per item and formats it for the due and start columns. A
		/// single task uses EndLocal. A recurring task uses its reminded start, converted to local
		/// time, plus the recurrence duration. Any other item uses its reminded start in local
		/// time.
		/// </summary>
		private void dataGridItems_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
		{
			if (e.BoundObject is IScheduleObject scheduleObject)
			{
				var end = scheduleObject is ITask ? (scheduleObject.Type == RecurringItemType.Single ? scheduleObject.EndLocal : TimeZoneConvert.ConvertTimeToLocalTimeZone(scheduleObject.StartTimeZone, scheduleObject.RemindedStart) + (scheduleObject as ITask)!.Recurrence.RecurrenceDuration) : TimeZoneConvert.ConvertTimeToLocalTimeZone(scheduleObject.StartTimeZone, scheduleObject.RemindedStart);

				if (e.Column?.Name == "due")
				{
					// DateTime.MinValue marks a missing date: tasks show a "no due date" text, and
					// other items show nothing.
					if (end == DateTime.MinValue && scheduleObject is ITask)
					{
						e.Value = global::RenriVel.Resources.UI.Schedule_base.NoTaskDueDate;
						return;
					}

					if (end == DateTime.MinValue)
					{
						e.Value = string.Empty;
						return;
					}

					e.Value = ReminderUtils.ExpressDue(end);
				}
				else if (e.Column?.Name == "start")
				{
					if (end == DateTime.MinValue)
					{
						e.Value = string.Empty;
						return;
					}

					// All-day items show the date without year plus an all-day label, because a
					// time of day would mean nothing for them.
					e.Value = ScheduleUtils.IsAllDay(scheduleObject) ? $"{DateTimeUtils.ToSafeString(end, RenriVel.Utils.DateTimeUtils.GetLongDateWithoutYearPattern())} - {(global::RenriVel.Resources.Storage.Application.Schedule.AllDayEvent)}" : DateTimeUtils.DateTimeToString2(end, true);
				}
				else if (e.Column?.Name == subjectColumn.Name)
				{
					e.Value = scheduleObject.Summary.IsNullOrEmpty() ? global::RenriVel.Resources.UI_base.NoTitle : scheduleObject.Summary;
				}
			}
		}

		private void dataGridItems_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
			// The grid's focused item is used rather than the clicked cell. Only events and tasks
			// open an editor.
			IScheduleObject item = (IScheduleObject)dataGridItems.FocusedItem!;

			if (item != null)
			{
				if (item is EventItem eventItem)
				{
					Schedule.CommonOperations.ShowEditScheduleObjectDialog(this, eventItem);
				}
				else if (item is TaskItem taskItem)
				{
					Schedule.CommonOperations.ShowEditScheduleObjectDialog(this, taskItem);
				}
			}
		}

		private void dataGridItems_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete dismisses every selected item. The selection is copied first because
			// dismissing can change it.
			if (e.KeyCode.Compat() == Keys.Delete && dataGridItems.SelectedItemsCount > 0)
			{
				try
				{
					foreach (IScheduleObject item in new List<object>(dataGridItems.SelectedItems))
					{
						Dismiss(item);
					}
				}
				catch (Storage.Application.OperationException ex)
				{
					MessageBox.Show(this, ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// The grid's sort is mirrored into the comparer, and itemList is re-sorted so AddItem's
		/// binary search sees a list in comparer order.
		/// </summary>
		private void dataGridItems_SortChanged(object? sender, DataGridSortChangedEventArgs e)
		{
			comparer.Column = e.NewSortColumn.Name;
			comparer.Order = e.NewSortOrder;
			itemList.Sort(comparer);
		}

		/// <summary>
		/// Places each column's content in the two-line row layout. The image column is a square
		/// sized from two line heights plus 3 px. Example: a line height of 26 gives 55 px. The due
		/// column's left padding includes that size (3 + 55 = 58).
		/// </summary>
		private void dataGridItems_RefreshMultilineContentPosition(object? sender, DataGridRefreshMultilineContentPositionsEventArgs e)
		{
			// The designer can raise this before the constructor has added any columns, when the
			// column fields are still null.
			if (dataGridItems.Columns.Count is 0)
			{
				return;
			}

			int iconSize = e.LineHeight * 2 + 3; // First column is square, therefore it's height and width are the same.
			var theme = ThemeManager.Instance.GetActiveTheme(this);
			var grayColor = theme.MessagesMultilineSecondLineColor;
			var foregroundColor = theme.FormForeground;

			imageColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, iconSize, new Padding(3, 3, 3, 0), false, foregroundColor);
			startColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 0, new Padding(5, 6, 12, 0), true, grayColor, TextFormatFlags.NoPadding | TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
			subjectColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(0, 10, 3, 0), false, foregroundColor);
			dueColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 2, 0, new Padding(3 + iconSize, 6, 3, 0), false, grayColor);
			iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0, new Padding(3, 6, 9, 0), true, grayColor, TextFormatFlags.Right);
			tagColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(3, 6, 12, 0), true, grayColor, TextFormatFlags.Right);
		}

		/// <summary>
		/// Reports how wide the tag and icon cells must be. Tags take a scaled 16 px per category
		/// in compact mode, and icons take a scaled 16 px per icon from GetIcons. Example: three
		/// categories give 3 × 16 px before scaling. Items without categories get width 0.
		/// </summary>
		private void dataGridItems_CellNeedWidth(object? sender, DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e)
		{
			if (e.Column == tagColumn &&
				e.DataObject is RenriVel.Storage.Application.ICategorizableItem categorizableItem)
			{
				Padding marginPadding = e.Column.MultiLineContentPosition?.Margin ?? Padding.Empty;
				SizeF scale = ScaleUtils.GetScaleFactor(dataGridItems);

				Folder? folder = null;
				if (categorizableItem is TaskItem tkItem)
				{
					folder = tkItem.Folder;
				}
				else if (categorizableItem is EventItem evItem)
				{
					folder = evItem.Folder;
				}

				// Space left for category glyphs once the cell's scaled horizontal margin is
				// removed.
				int glyphAreaWith = e.MaximumWidth - ScaleUtils.Scale(scale, marginPadding.Horizontal);

				var displayedCategories = Categories.CommonOperations.GetDisplayCategories(categorizableItem, folder);

				int labelWidth;

				if (displayedCategories.Count > 0)
				{
					if (UseCompactCategories == false)
					{
						categoryFont ??= FontCache.CreateFont(dataGridItems.Font.FontFamily, dataGridItems.Font.SizeInPoints * 0.9f);
						int neededWidth = CategoryPaintUtils.GetTotalCategoryWidth(displayedCategories, categoryFont, ScaleUtils.GetScaleFactor(dataGridItems), cachedStringWidths);

						// Full labels are used only when they fit; otherwise the width falls back
						// to one box per category.
						if (glyphAreaWith - ScaleUtils.Scale(scale, e.Column.MultiLineContentPosition!.Margin.Left + e.Column.MultiLineContentPosition.Margin.Right) >= neededWidth)
						{
							labelWidth = neededWidth;
						}
						else
						{
							labelWidth = displayedCategories.Count * ScaleUtils.Scale(scale, 16);
						}
					}
					else
					{
						labelWidth = displayedCategories.Count * ScaleUtils.Scale(scale, 16);
					}
				}
				else
				{
					labelWidth = 0;
				}

				e.PreferredWidth = labelWidth;
			}
			else if (e.Column == iconColumn && e.DataObject != null)
			{
				int itemWidth = ScaleUtils.Scale(this, 16);
				e.PreferredWidth = GetIcons(e.DataObject).Count * itemWidth;
			}
		}

		/// <summary>
		/// Only the subject column gets a font: a semibold font at 1.1 times the grid font, made
		/// once and reused until the form font changes.
		/// </summary>
		private void dataGridItems_CellNeedFont(object? sender, DataGridCellNeedFontEventArgs e)
		{
			if (e.Column.Name == subjectColumn.Name)
			{
				if (subjectFont == null)
				{
					var defaultFont = dataGridItems.Font;
					subjectFont = FontCache.TryCreateSemiboldFont(defaultFont.Name, defaultFont.SizeInPoints * 1.1f);
				}

				e.Font = subjectFont;
			}
		}

		private void dataGridItems_SelectedIndicesChanged(object? sender, EventArgs e)
		{
			// Per-item actions need a selection; Mark as Completed also needs at least one
			// selected task.
			stripButton_Snooze.Enabled = stripButton_Dismiss.Enabled = (dataGridItems.SelectedItemsCount > 0);
			stripButton_MarkAsCompleted.Enabled = dataGridItems.SelectedItems.Any(item => item is TaskItem);
		}

		/// <summary>
		/// Owner-draws three columns. The image column shows a task icon, or for events a calendar
		/// icon with the day number. The tag column draws category boxes. The icon column draws the
		/// icons from GetIcons. Other columns use the grid's default drawing.
		/// </summary>
		private void dataGridItems_DrawCell(object? sender, DrawDataGridCellEventArgs e)
		{
			if (e.Column == imageColumn)
			{
				e.Handled = true;
				SizeF scale = ScaleUtils.GetScaleFactor(dataGridItems);
				Size imageSize = ScaleUtils.Scale(scale, new Size(32, 32));
				Size suitableSize = RenriVel.Common.UI.CommonUIUtils.GetSuitableImageSize(e.Graphics, imageSize);
				// The image column spans two scaled line heights, and the icon is centred in that
				// width. Example at scale 1: 26 × 2 = 52, minus 32 gives an offset of 10 px per
				// side in total 20, so 10 from the left.
				int actualColumnWidth = ScaleUtils.Scale(scale, dataGridItems.MultilineLineHeight) * 2;

				Image? image = null;
				// Light icons are chosen when the text colour is not dark, so the icon matches the
				// text.
				bool isLightIcon = !e.TextColor.IsDarkColor();

				if (e.BoundObject is TaskItem taskItem)
				{
					image = MultiResImageResources.Task.GetSuitableImageForSize(suitableSize, isLightIcon);
				}
				else if (e.BoundObject is EventItem eventItem)
				{
					// The key includes size, light/dark variant and date, so each combination is
					// rendered once and then taken from calendarDayImages.
					var key = $"{suitableSize.Width}x{suitableSize.Height}_{isLightIcon}_{eventItem.StartLocal.Date}";

					if (!calendarDayImages.TryGetValue(key, out var cachedImage))
					{
						image = MultiResImageResources.AgendaNoDay.GetSuitableImageForSize(suitableSize, isLightIcon);
						image = PaintUtils.DrawTextIntoCalendarBitmap(image, eventItem.StartLocal.Day.ToString(), isLightIcon ? Color.White : Color.Black, dataGridItems.Font);
						calendarDayImages.Add(key, image);
					}
					else
					{
						image = cachedImage;
					}
				}

				if (image != null)
				{
					e.Graphics.DrawImage(
						image,
						new Rectangle(
							e.ClientBounds.Left + (actualColumnWidth - imageSize.Width) / 2,
							e.RowBounds.Top + (e.RowBounds.Height - imageSize.Height) / 2,
							imageSize.Width,
							imageSize.Height
						)
					);
				}
			}
			else if (e.Column == tagColumn)
			{
				Folder? folder = null;
				if (e.BoundObject is TaskItem tkItem)
				{
					folder = tkItem.Folder;
				}
				else if (e.BoundObject is EventItem evItem)
				{
					folder = evItem.Folder;
				}

				// The cast assumes every bound object is categorizable. Nothing is drawn when no
				// categories are displayed, so the default cell drawing is left in place.
				var displayedCategories = Categories.CommonOperations.GetDisplayCategories((RenriVel.Storage.Application.ICategorizableItem)e.BoundObject.EnsureNotNull(), folder);
				if (displayedCategories.Count > 0)
				{
					e.Handled = true;

					// The background is filled here because Handled is set, which stops the grid
					// from painting this cell.
					e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);

					categoryFont ??= FontCache.CreateFont(dataGridItems.Font.FontFamily, dataGridItems.Font.SizeInPoints * 0.9f);

					if (foregroundPen?.Color != e.TextColor)
					{
						foregroundPen?.Dispose();
						foregroundPen = new Pen(e.TextColor);

					}

					var bounds = e.ClientBounds;

					CategoryPaintUtils.DrawCategories(
						e.Graphics,
						bounds,
						displayedCategories,
						categoryFont,
						cachedStringWidths,
						ScaleUtils.GetScaleFactor(dataGridItems),
						foregroundPen,
						dataGridItems,
						UseCompactCategories);
				}
			}
			else if (e.Column == iconColumn)
			{
				if (e.BoundObject != null)
				{
					EventIconsManager.DrawIcons(GetIcons(e.BoundObject), null, e.Graphics, e.ClientBounds, Padding.Empty, e.TextColor, dataGridItems.BackColor, ScaleUtils.GetScaleFactor(this), true, System.Windows.Forms.VisualStyles.VerticalAlignment.Center);
				}
			}
		}

		/// <summary>
		/// Picks the timer period from how far each item's reminded start is from now. A distance
		/// of a day or more gives 1 day, an hour or more gives 1 hour, a minute or more gives 1
		/// minute, and a second or more gives 1 second. The largest of these across all items wins.
		/// Example: items 30 s and 2 h away give max(1 s, 1 h) = 1 hour.
		/// </summary>
		private void refreshTimerInterval()
		{
			DateTime now = DateTime.Now;
			TimeSpan refreshInterval = TimeSpan.Zero;

			foreach (IScheduleObject item in itemList)
			{
				TimeSpan tickInterval = TimeSpan.Zero;

				// Next reminder time in local time zone.
				TimeSpan timeSpan = (TimeZoneConvert.ConvertTimeToLocalTimeZone(item.StartTimeZone, item.RemindedStart) - now).Duration();
				if (timeSpan.TotalDays >= 1)
				{
					tickInterval = TimeSpan.FromDays(1);
				}
				else if (timeSpan.TotalHours >= 1)
				{
					tickInterval = TimeSpan.FromHours(1);
				}
				else if (timeSpan.TotalMinutes >= 1)
				{
					tickInterval = TimeSpan.FromMinutes(1);
				}
				else if (timeSpan.TotalSeconds >= 1.0)
				{
					tickInterval = TimeSpan.FromSeconds(1);
				}

				if (tickInterval > refreshInterval)
				{
					refreshInterval = tickInterval;
				}
			}

			if (refreshInterval != TimeSpan.Zero)
			{
				timerRefresh.Enabled = true;
				// Even one day (86,400,000 ms) fits in the timer's int interval.
				timerRefresh.Interval = (int)refreshInterval.TotalMilliseconds;
			}
			else
			{
				// A zero interval with items present (all within a second of now) leaves the timer
				// as it was. Only an empty list stops it.
				if (itemList.Count == 0)
				{
					timerRefresh.Enabled = false;
				}
			}
		}

		private void timerRefresh_Tick(object? sender, EventArgs e)
		{
			// Recomputes the period on every tick, so the refresh gets finer as reminders come
			// closer. Then it repaints so the relative due texts update.
			refreshTimerInterval();
			dataGridItems.Invalidate();
		}

		private void stripButton_DismissAll_Click(object? sender, EventArgs e)
		{
			DismissAll();
		}

		private void stripButton_SnoozeAll_Click(object? sender, EventArgs e)
		{
			SnoozeAll(defaultSnoozeInterval);
		}

		private void stripButton_Dismiss_Click(object? sender, EventArgs e)
		{
			// Selected items are copied into a list first, because dismissing can remove them from
			// the grid's selection.
			foreach (IScheduleObject item in dataGridItems.SelectedItems.Where(item => item is IScheduleObject).Cast<IScheduleObject>().ToList())
			{
				Dismiss(item);
			}
		}

		private void stripButton_Snooze_Click(object? sender, EventArgs e)
		{
			foreach (IScheduleObject item in dataGridItems.SelectedItems.Where(item => item is IScheduleObject).Cast<IScheduleObject>().ToList())
			{
				Snooze(item, defaultSnoozeInterval);
			}
		}

		/// <summary>
		/// A TimeSpan tag snoozes for that span, and the custom tag asks through the dialog.
		/// Cancelling the dialog or clicking any other entry does nothing. The snooze is deferred
		/// with SafeBeginInvokeNoCheck instead of running inside the menu click.
		/// </summary>
		private void stripButton_SnoozeAll_DropDownItemClicked(object? sender, ToolStripItemClickedEventArgs e)
		{
			TimeSpan? snoozeTimeSpan = null;
			if (e.ClickedItem?.Tag is TimeSpan timeSpan)
			{
				snoozeTimeSpan = timeSpan;
			}
			else if (e.ClickedItem?.Tag?.ToString() == CustomSnoozeTimeTagName)
			{
				snoozeTimeSpan = GetCustomSnoozeTimeSpan();
			}

			if (snoozeTimeSpan != null)
			{
				this.SafeBeginInvokeNoCheck(() =>
				{
					SnoozeAll(snoozeTimeSpan.Value);
				});
			}
		}

		/// <summary>
		/// Same tag handling as Snooze All, but only the items selected when the deferred call runs
		/// are snoozed.
		/// </summary>
		private void stripButton_Snooze_DropDownItemClicked(object? sender, ToolStripItemClickedEventArgs e)
		{
			TimeSpan? snoozeTimeSpan = null;
			if (e.ClickedItem?.Tag is TimeSpan timeSpan)
			{
				snoozeTimeSpan = timeSpan;
			}
			else if (e.ClickedItem?.Tag?.ToString() == CustomSnoozeTimeTagName)
			{
				snoozeTimeSpan = GetCustomSnoozeTimeSpan();
			}

			if (snoozeTimeSpan != null)
			{
				this.SafeBeginInvokeNoCheck(() =>
				{
					foreach (IScheduleObject item in dataGridItems.SelectedItems.Where(item => item is IScheduleObject).Cast<IScheduleObject>().ToList())
					{
						Snooze(item, snoozeTimeSpan.Value);
					}
				});
			}
		}

		/// <summary>
		/// Completes only selected tasks. A recurring task marks a new occurrence object for its
		/// next reminded occurrence as completed, and the reminder itself is not dismissed here. A
		/// single task is marked completed and then dismissed.
		/// </summary>
		private void stripButton_MarkAsCompleted_Click(object? sender, EventArgs e)
		{
			foreach (TaskItem item in dataGridItems.SelectedItems.Where(item => item is TaskItem).Cast<TaskItem>().ToList())
			{
				if (item.Type == RecurringItemType.Recurring)
				{
					var recurringOccurrence = new TaskItem(item, item.Recurrence.NextRemindedOccurrence, item.RecurrenceIdTimeZone);
					recurringOccurrence.IsCompleted = true;
				}
				else
				{
					item.IsCompleted = true;
					Dismiss(item);
				}
			}
		}

		/// <summary>
		/// Shared by both snooze buttons. Before the menu opens, it ticks the preset equal to
		/// defaultSnoozeInterval at the top level and inside the "default" submenu.
		/// </summary>
		private void stripButton_Snooze_DropDownOpening(object? sender, CancelEventArgs e)
		{
			ToolStripDropDown? dropDown = null;
			if (sender is ControlToolStripButton toolStripButton)
			{
				dropDown = toolStripButton.DropDown;
			}
			else if (sender is ToolStripMenuItemEx menuItem)
			{
				dropDown = menuItem.DropDown;
			}

			if (dropDown == null)
			{
				return;
			}

			foreach (var originalTempItem in dropDown.Items)
			{
				if (originalTempItem is ToolStripMenuItem tempItem)
				{
					if (tempItem.Tag is TimeSpan timeSpan)
					{
						tempItem.Checked = timeSpan == defaultSnoozeInterval;
					}
					else if ((tempItem.Tag is string) && ((string)tempItem.Tag == "default"))
					{
						foreach (ToolStripItem item in tempItem.DropDownItems)
						{
							if (item.Tag is TimeSpan tempTimeSpan)
							{
								if (item is ToolStripMenuItem menuItemItem)
								{
									menuItemItem.Checked = tempTimeSpan == defaultSnoozeInterval;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Return icons related to the item.
		/// </summary>
		private List<EventIconsManager.IconType> GetIcons(object dataObject)
		{
			var retvalue = new List<EventIconsManager.IconType> { };

			if (dataObject is IScheduleObject scheduleItem)
			{
				if (!string.IsNullOrEmpty(scheduleItem.Location))
				{
					retvalue.Add(EventIconsManager.IconType.Location);
				}

				if (scheduleItem.HasAttachments)
				{
					retvalue.Add(EventIconsManager.IconType.Attachment);
				}

				// The recurrence icon comes from the parent item's frequency, so an occurrence of
				// a recurring series also shows it.
				if (scheduleItem.ParentItem is { Recurrence.Frequency: not RecurrenceFrequency.NoRecurrence })
				{
					retvalue.Add(EventIconsManager.IconType.Recurrence);
				}

				// Show redact icon only for private item.
				// Confidential icon are used only in editor form and not in listviews.
				if (scheduleItem.Class != null && scheduleItem.Class.Class == StandardScheduleClass.Private)
				{
					retvalue.Add(EventIconsManager.IconType.Private);
				}

				if (dataObject is EventItem eventItem && eventItem.IsOnlineMeeting)
				{
					retvalue.Add(EventIconsManager.IconType.OnlineMeeting);
				}
			}

			if (dataObject is MailItem mailItem)
			{
				if (mailItem.Flagged)
				{
					retvalue.Add(EventIconsManager.IconType.Flagged);
				}

				if (mailItem.HasTrackingPixel)
				{
					retvalue.Add(EventIconsManager.IconType.Flagged);
				}

				if (mailItem.IsSnoozed)
				{
					retvalue.Add(EventIconsManager.IconType.Flagged);
				}
			}

			return retvalue;
		}

		/// <summary>
		/// A left swipe dismisses; any other direction snoozes for the default interval.
		/// </summary>
		private void dataGridItems_RowSwipeActionPerformed(object? sender, DataGridRowSwipeActionEventArgs e)
		{
			if (e.SwipeDirection == ControlDataGrid.RowSwipeDirection.Left)
			{
				if (e.BoundObject is IScheduleObject iItem)
				{
					Dismiss(iItem);
				}
			}
			else
			{
				if (e.BoundObject is IScheduleObject iItem)
				{
					Snooze(iItem, defaultSnoozeInterval);
				}
			}
		}

		private void dataGridItems_RowSwipeStart(object? sender, DataGridRowSwipeEventArgs e)
		{
			// Picks the swipe colours and a 20 px scaled icon: dismiss styling for a left swipe
			// and snooze styling otherwise, matching what RowSwipeActionPerformed does.
			Size preferredIconSize = ScaleUtils.Scale(sender as Control, new Size(20, 20));

			if (e.SwipeDirection == ControlDataGrid.RowSwipeDirection.Left)
			{
				e.BackColor = Color.FromArgb(255, 1, 60);
				e.BackColorHover = Color.FromArgb(255, 110, 94);
				e.Image = MultiResImageResources.Dismiss.GetSuitableImageForSize(preferredIconSize, true).EnsureNotNull();
			}
			else
			{
				e.BackColor = Color.FromArgb(245, 166, 35);
				e.BackColorHover = Color.FromArgb(255, 110, 94);
				e.Image = MultiResImageResources.Snooze.GetSuitableImageForSize(preferredIconSize, true).EnsureNotNull();
			}
		}
	}
}
