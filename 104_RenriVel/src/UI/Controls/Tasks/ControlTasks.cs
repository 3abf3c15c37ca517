/*
 * Shows the tasks of a folder in a data grid, with context menus for opening, printing, deleting,
 * moving or copying, tagging, and setting status, due date and reminder. Most public operations
 * take a fromContextMenu flag and choose their target tasks from the selection or from the row
 * under the menu. Bulk edits go to the shared task operations, and deletions go through the
 * undo-aware delete helper. Results are reported in the animated popup or in message boxes.
 * SetFilterType keeps the filter menu and the default column layout in step with the active
 * filter.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Categories;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Schedule;
using RenriVel.UI.Tasks;
using MessageBox = RenriVel.Common.UI.MessageBox;

#endregion

namespace RenriVel.UI.Controls.Tasks
{
	public partial class controlTasks : controlTasksNonGenericParent, ICategoryGroupEditable, IControlWithPopup
	{
		/// <summary>
		/// Layout of the control: a plain list, or a list alongside a detail view.
		/// </summary>
		public enum TaskViewType
		{
			List,
			ListWithDetail
		}

		private TaskViewType viewType;

		public event EventHandler SelectedTaskChanged;

		[DefaultValue(TaskViewType.ListWithDetail)]
		public TaskViewType ViewType
		{
			get { return viewType; }
			set
			{
				// Only a real change re-runs ResetMultiline, so assigning the current value again
				// does not rebuild the layout.
				if (viewType != value) {
					viewType = value;
					ResetMultiline();
				}
			}
		}

		public override ItemType ItemType => ItemType.Task;

		/// <summary>
		/// Written only by SetFilterType, which also adjusts the filter menu and the column
		/// defaults.
		/// </summary>
		public RenriVel.UI.Tasks.FilterType ActiveFilterType { get; private set; }

		/// <summary>
		/// Created only at run time, so it stays null in the designer; Dispose checks for that
		/// before unhooking it.
		/// </summary>
		private readonly ThemedMonthCalendar contextMenuCalendar;

		/// <summary>
		/// Detail panel tied to this list; null when there is none.
		/// </summary>
		[DefaultValue(null)]
		public ControlTaskDetail BoundTaskDetail { get; set; }

		public controlTasks()
		{
			InitializeComponent();

			menuItem_Context_Accepted.ImageList = MultiResImageResources.Tick;
			menuItem_Context_Declined.ImageList = Common.UI.ImageResources.Cross;
			menuItem_Context_Tentative.ImageList = MultiResImageResources.Tentative;
			menuItem_Context_Completed.ImageList = MultiResImageResources.Completed;
			menuItem_Context_InProgress.ImageList = MultiResImageResources.InProgress;

			Editable = true;

			GridStyle = ControlDataGrid.GridStyleFormat.None;
			HighLightedFontStyle = FontStyleEx.Bold;

			this.NoItemsText = Controls_base.NoTasksToShow;
			this.NoItemsSubtitle = Controls_base.NoTasksToShowSubtitle;
			DataGrid.AddNewItemText = Controls_base.AddNewTask;
			DataGrid.ScrollDownWithNewItems = false;
			// In multiline mode, text typed into the add-item row is stored as the new task's
			// Summary, and a null value becomes an empty string.
			DataGrid.SetAddItemRowSaveBindingInMultilineModeSetter<TaskItem>((item, newValue) => item.Summary = newValue?.ToString() ?? string.Empty);

			// Starts with the same column defaults that SetFilterType picks for any filter other
			// than Upcoming or Completed.
			columnDefaultConfigPair = ColumnDefaultConfigPair.TasksAll;
			BehaviourHandler = new TaskItemBehaviour(this);

			menuItem_Context_Tag.SetCategoryGroup(this, ItemType.Task, true);
			menuItem_GroupHeader_Tag.SetCategoryGroup(this, ItemType.Task, true);

			menuItem_Context_Print.ImageList = MultiResImageResources.Print;
			menuItem_Context_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
			menuItem_Context_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
			menuItem_Context_Tag.ImageList = MultiResImageResources.TagOutline;
			menuItem_Context_Delete.ImageList = MultiResImageResources.Trash;
			menuItem_Context_SaveAs.ImageList = MultiResImageResources.Save;
			menuItem_Context_Open.ImageList = MultiResImageResources.Open;
			menuItem_Context_Reminder.ImageList = MultiResImageResources.Reminder;
			// Each reminder item carries its advance in Tag. No reminder gets a span of minus one
			// tick, so it can never equal one of the positive advances below. Today and Current
			// setting get no tag here.
			menuItem_Context_Reminder_NoReminder.Tag = new TimeSpan(-1);
			menuItem_Context_Reminder_In30Minutes.Tag = TimeSpan.FromMinutes(30);
			menuItem_Context_Reminder_In1Hour.Tag = TimeSpan.FromHours(1);
			menuItem_Context_Reminder_In3Hours.Tag = TimeSpan.FromHours(3);
			menuItem_Context_Reminder_Tomorrow.Tag = TimeSpan.FromDays(1);
			menuItem_Context_Reminder_In3Days.Tag = TimeSpan.FromDays(3);
			menuItem_Context_Reminder_InAWeek.Tag = TimeSpan.FromDays(7);
			menuItem_Context_Reminder_InAMonth.Tag = TimeSpan.FromDays(30);
			menuItem_Context_Reminder_In3Months.Tag = TimeSpan.FromDays(90);

			menuItem_Filter_WithAttachments.ImageList = MultiResImageResources.Attachment;
			menuItem_Filter_Recurrent.ImageList = MultiResImageResources.Repeat;
			menuItem_Filter_Tag.ImageList = MultiResImageResources.TagOutline;

			// Run-time-only wiring, kept out of the designer. The folder-history menus call
			// MoveToFolder or CopyToFolder with fromContextMenu true, so the same target-selection
			// rule applies to them.
			if (!UIUtils.DesignMode) {
				contextMenuCalendar = new ThemedMonthCalendar(false);
				contextMenuCalendar.DateSelected += contextMenuCalendar_DateSelected;

				Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_Context_MoveToFolder, FolderType.Task, f => MoveToFolder(f, true));
				Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_GroupHeader_MoveToFolder, FolderType.Task, f => MoveToFolder(f, true));
				SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;

				Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_Context_CopyToFolder, FolderType.Task, f => CopyToFolder(f, true));
				Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_GroupHeader_Copy, FolderType.Task, f => CopyToFolder(f, true));
			}
		}

		protected override void Dispose(bool disposing)
		{
			// SystemEvents.LocaleChanged is a static event, so its handler must be removed here;
			// otherwise the event keeps the control alive and calls it after disposal.
			if (disposing) {
				if (contextMenuCalendar != null) {
					contextMenuCalendar.DateSelected -= contextMenuCalendar_DateSelected;
				}
				SystemEvents.LocaleChanged -= SystemEvents_LocaleChanged;

				if (!UIUtils.DesignMode) {
					contextMenuCalendar?.Dispose();
				}

				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Forwards to the feedback popup; undo asks the popup to offer an undo action.
		/// </summary>
		public void RunAnimation(string text, bool undo = false)
		{
			taskSavedPopup.RunAnimation(text, undo);
		}

		public void RunAnimation(ControlAnimatedPopUp.AnimationSetup setup)
		{
			taskSavedPopup.RunAnimation(setup);
		}

		public override Folder FolderNew
		{
			get { return base.FolderNew; }
			set
			{
				base.FolderNew = value;
				// The add-new row is shown only while there is a folder to create new tasks in.
				DataGrid.ShowAddItemRow = FolderNew != null;
			}
		}

		protected override void Application_CultureChanged(object sender, EventArgs e)
		{
			// Re-reads the localized texts before the base class handles the culture change.
			this.NoItemsText = Controls_base.NoTasksToShow;
			this.NoItemsSubtitle = Controls_base.NoTasksToShowSubtitle;
			DataGrid.AddNewItemText = Controls_base.AddNewTask;
			base.Application_CultureChanged(sender, e);
		}

		protected void SystemEvents_LocaleChanged(object sender, EventArgs e)
		{
			// A locale change only repaints the grid; no data is reloaded.
			DataGrid.Invalidate();
		}

		public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation)
		{
			if (Folder == null) {
				return;
			}

			List<TaskItem> selectedTasks;
			// The whole selection is used when the focused row is part of it or when the call does
			// not come from a context menu. Selecting rows under selected group headers can widen
			// that selection, and the user may then cancel unless noConfirmation is set. Otherwise
			// only the row under the context menu is used, which may leave the list empty.
			if (IsFocusedItemSelected || fromContextMenu == false) {
				if (DataGrid.SelectRowsOfSelectedGroupHeaders() && noConfirmation == false && UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm) == false) {
					return;
				}

				selectedTasks = new List<TaskItem>(SelectedItems);
			} else {
				selectedTasks = new List<TaskItem>();
				if (CurrentItem != null) {
					selectedTasks.Add(CurrentItem);
				}
			}

			Delete(selectedTasks, permanently, noConfirmation);
		}

		private void Delete(IEnumerable<TaskItem> selectedTasks, bool permanently, bool noConfirmation)
		{
			// Nothing to delete, so the method returns before the wait cursor is shown.
			if (selectedTasks.Count() == 0) {
				return;
			}

			// The cursor is restored after the try block, so an exception that is rethrown leaves
			// the wait cursor in place.
			Cursor.Current = Cursors.WaitCursor;
			try {
				var result = UIUtils.DeleteItemsWithUndo(ParentForm, selectedTasks, permanently, noConfirmation, out int count);
				// The result is a set of flags, and ItemsDeleted takes precedence over
				// OccurrenceChanged. Undo is offered only for deletions that are not permanent.
				if ((result & UIUtils.DeleteItemsResult.ItemsDeleted) != 0) {
					taskSavedPopup.RunAnimation(UIUtils.GetDeletedItemsText(ItemType, count), !permanently);
				} else if ((result & UIUtils.DeleteItemsResult.OccurrenceChanged) != 0) {
					taskSavedPopup.RunAnimation(Controls_base.OccurrenceDeleted, false);
				}
			} catch (OperationException x) {
				MessageBox.Show(ParentForm, x.Message, global::RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			} catch (TargetInvocationException x) {
				if (x.InnerException is OperationException ox) {
					MessageBox.Show(ParentForm, ox.Message, global::RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				} else {
					throw;
				}
			}
			Cursor.Current = Cursors.Arrow;
		}

		public virtual void OnSelectedTaskChanged(EventArgs e)
		{
			SelectedTaskChanged?.Invoke(this, e);
		}

		public void Print(bool fromContextMenu, bool printPreview)
		{
			List<TaskItem> selectedTasks;
			// Same target rule as Delete, but with no group-header expansion and no confirmation.
			if (IsFocusedItemSelected || fromContextMenu == false) {
				selectedTasks = SelectedItems.Cast<TaskItem>().ToList();
			} else {
				selectedTasks = new List<TaskItem>();
				if (CurrentItem != null) {
					selectedTasks.Add(CurrentItem);
				}
			}

			Print(selectedTasks, printPreview);
		}

		private void Print(List<TaskItem> items, bool printPreview)
		{
			// Exactly one task prints in the detail view; zero or several print as a table. For
			// example, three selected tasks use TaskTableView and a single task uses
			// TaskDetailView.
			RenriVel.Printing.Task.TaskPrinter.PrintMultiple(this, items, items.Count != 1 ? new Printing.Task.TaskTableView() : (Printing.Task.TaskPrintView)new Printing.Task.TaskDetailView(), printPreview);
		}

		public void PrintAll(bool printPreview)
		{
			// Every TaskItem in the grid's data source, skipping rows of other types; a null data
			// source gives an empty list.
			var items = new List<TaskItem>(DataGrid.DataSource?.OfType<TaskItem>() ?? Array.Empty<TaskItem>());
			Print(items, printPreview);
		}

		/// <summary>
		/// True as soon as one item is selected.
		/// </summary>
		public bool CanPrint => SelectedItems.Any(x => true);

		public bool CanPrintAll => DataGrid.DataSource != null && DataGrid.DataSource.Count > 0;

		public void Open(bool fromContextMenu)
		{
			// Unlike Delete and Print, this uses ActiveItems from a context menu instead of
			// checking whether the focused row is selected.
			UIUtils.OpenMultipleItems(ParentForm, new List<TaskItem>(fromContextMenu ? ActiveItems : SelectedItems), null, null);
		}

		public void CreateTask()
		{
			UIUtils.ShowNewTask(UIUtils.FindMainForm(this), null);
		}

		public void SetStatus(ScheduleStatus status, bool fromContextMenu = false)
		{
			RenriVel.UI.Tasks.CommonOperations.SetStatus(GetActionableTasks(fromContextMenu), status);
		}

		public void SetDueDate(DateTime dueDate, bool fromContextMenu = false)
		{
			// Each returned error gets its own message box, so several failures mean several
			// dialogs.
			foreach (var error in RenriVel.UI.Tasks.CommonOperations.SetDueDate(GetActionableTasks(fromContextMenu), dueDate)) {
				MessageBox.Show(ParentForm, error.Message, Controls_base.EventUpdateFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public void SetCustomDueDate(DateTime dueDate, bool fromContextMenu = false)
		{
			RenriVel.UI.Tasks.CommonOperations.SetCustomDueDate(GetActionableTasks(fromContextMenu), dueDate);
		}

		public void SetReminder(TimeSpan reminderAdvance, bool fromContextMenu = false)
		{
			RenriVel.UI.Tasks.CommonOperations.SetReminder(GetActionableTasks(fromContextMenu), reminderAdvance);
		}

		/// <summary>
		/// Target tasks for bulk edits: ActiveItems from a context menu, SelectedItems otherwise.
		/// There is no group-header expansion here.
		/// </summary>
		private IEnumerable<TaskItem> GetActionableTasks(bool fromContextMenu)
		{
			return fromContextMenu ? ActiveItems : SelectedItems;
		}

		/// <summary>
		/// Null when nothing is focused or the focused row is not an ITask.
		/// </summary>
		public ITask FocusedTask => DataGrid.FocusedItem as ITask;

		public void SetFilterType(RenriVel.UI.Tasks.FilterType type)
		{
			ActiveFilterType = type;
			// Menu availability follows the filter. With Completed, all five status items are
			// hidden, and so is Separator1. With Upcoming, Deferred and Completed are hidden. With
			// OnHold, Not started, In progress and Completed are hidden, while Deferred and
			// Waiting stay available.
			menuItem_Filter_NotStarted.Available = menuItem_Filter_InProgress.Available = type != RenriVel.UI.Tasks.FilterType.Completed && type != RenriVel.UI.Tasks.FilterType.OnHold;
			menuItem_Filter_Deferred.Available = type != RenriVel.UI.Tasks.FilterType.Upcoming && type != RenriVel.UI.Tasks.FilterType.Completed;
			menuItem_Filter_WaitingForSomeoneElse.Available = type != RenriVel.UI.Tasks.FilterType.Completed;
			menuItem_Filter_Completed.Available = type != RenriVel.UI.Tasks.FilterType.Upcoming && type != RenriVel.UI.Tasks.FilterType.Completed && type != RenriVel.UI.Tasks.FilterType.OnHold;
			menuItem_Filter_Separator1.Available = menuItem_Filter_NotStarted.Available || menuItem_Filter_InProgress.Available || menuItem_Filter_Deferred.Available || menuItem_Filter_WaitingForSomeoneElse.Available || menuItem_Filter_Completed.Available;

			// Only Upcoming and Completed have their own column defaults; every other filter uses
			// TasksAll.
			switch (type) {
				case RenriVel.UI.Tasks.FilterType.Upcoming:
					ColumnDefaultConfigPair = ColumnDefaultConfigPair.TasksUpcoming;
					break;
				case RenriVel.UI.Tasks.FilterType.Completed:
					ColumnDefaultConfigPair = ColumnDefaultConfigPair.TasksCompleted;
					break;
				default:
					ColumnDefaultConfigPair = ColumnDefaultConfigPair.TasksAll;
					break;
			}
		}

		protected override TaskItem FolderColumnsLastItem
		{
			// The last active task is stored in the per-folder column settings. With no settings
			// the getter returns null and the setter discards the value.
			get { return FolderColumns?.LastActiveTask; }
			set
			{
				if (FolderColumns != null) {
					FolderColumns.LastActiveTask = value;
				}
			}
		}

		protected override bool FolderColumnsEnsureVisible
		{
			// False when there are no folder column settings.
			get { return FolderColumns != null && FolderColumns.LastTaskEnsureVisible; }
			set
			{
				if (FolderColumns != null) {
					FolderColumns.LastTaskEnsureVisible = value;
				}
			}
		}

		private void menuItem_Context_Open_Click(object sender, EventArgs e)
		{
			Open(true);
		}

		private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
		{
			SaveAs(true);
		}

		public void MoveToFolder(Folder targetFolder, bool fromContextMenu)
		{
			MoveOrCopyToFolder(targetFolder, true, fromContextMenu);
		}

		public void CopyToFolder(Folder targetFolder, bool fromContextMenu)
		{
			MoveOrCopyToFolder(targetFolder, false, fromContextMenu);
		}

		private void MoveOrCopyToFolder(Folder targetFolder, bool move, bool fromContextMenu)
		{
			List<TaskItem> selectedTasks;
			// Targets are chosen as in Delete, except that the group-header confirmation is always
			// possible here.
			if (IsFocusedItemSelected || fromContextMenu == false) {
				if (DataGrid.SelectRowsOfSelectedGroupHeaders() && UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm) == false) {
					return;
				}

				selectedTasks = new List<TaskItem>(SelectedItems);
			} else {
				selectedTasks = new List<TaskItem>();
				if (CurrentItem != null) {
					selectedTasks.Add(CurrentItem);
				}
			}
			if (selectedTasks.Count == 0) {
				return;
			}

			// Recurring tasks and occurrences are replaced by their parent TaskItem, which is
			// added only once. The index is not advanced after RemoveAt, because the next element
			// shifts into slot i. For example, a plain task A and an occurrence B of master M
			// become A and M, provided M is of neither type. An item without a TaskItem parent is
			// dropped.
			for (int i = 0; i < selectedTasks.Count;) {
				if (selectedTasks[i].Type == RecurringItemType.Recurring || selectedTasks[i].Type == RecurringItemType.Occurrence) {
					var master = selectedTasks[i].ParentItem as TaskItem;
					if (master != null && !selectedTasks.Contains(master)) {
						selectedTasks.Add(master);
					}

					selectedTasks.RemoveAt(i);
				} else {
					++i;
				}
			}

			// After this, the list holds only tasks that are neither recurring nor occurrences; if
			// all were dropped, the helper receives an empty list.
			Schedule.CommonOperations.MoveOrCopyToFolder(this, selectedTasks, targetFolder, move);
		}

		private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
		{
			// Passes no target folder to the shared move/copy path.
			MoveToFolder(null, true);
		}

		private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
		{
			CopyToFolder(null, true);
		}

		/// <summary>
		/// Designer-created container, disposed in Dispose together with its components.
		/// </summary>
		private IContainer components;
		private ContextMenuStripEx menuStripNoDataLocationContext;
		private ToolStripMenuItemEx menuItem_NoData_NewTask;
		private ContextMenuStripEx menuStripContext;
		private ToolStripMenuItemEx menuItem_Context_Open;
		private ToolStripMenuItemEx menuItem_Context_SaveAs;
		private ToolStripMenuItemEx menuItem_Context_Print;
		private ToolStripSeparator menuItem_Context_Separator1;
		private ToolStripMenuItemEx menuItem_Context_MoveToFolder;
		private ToolStripMenuItemEx menuItem_Context_CopyToFolder;
		private ToolStripMenuItemEx menuItem_Context_Delete;
		private ToolStripSeparator menuItem_Context_Separator2;
		private ToolStripMenuItemEx menuItem_Context_ShowAsICalendar;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripCategorize menuItem_Context_Tag;
		private ToolStripMenuItemEx menuItem_Context_PrintSelected;
		private ContextMenuStripEx menuStripContextGroupHeader;
		private ToolStripMenuItemEx menuItem_GroupHeader_CollapseAll;
		private ToolStripMenuItemEx menuItem_GroupHeader_ExpandAll;
		private ToolStripSeparator menuItem_GroupHeader_Separator1;
		private ToolStripMenuItemEx menuItem_GroupHeader_SaveAs;
		private ToolStripMenuItemEx menuItem_GroupHeader_PrintSelected;
		private ToolStripSeparator menuItem_GroupHeader_Separator4;
		private ToolStripMenuItemEx menuItem_GroupHeader_MoveToFolder;
		private ToolStripMenuItemEx menuItem_GroupHeader_Copy;
		private ToolStripMenuItemEx menuItem_GroupHeader_Delete;
		private ToolStripSeparator menuItem_GroupHeader_Separator2;
		private ToolStripCategorize menuItem_GroupHeader_Tag;
		private ToolStripMenuItemEx menuItem_Context_Export;
		private ToolStripMenuItemEx menuItem_Context_Export_ExportToCSV;
		private ToolStripMenuItemEx menuItem_Context_Export_ExportToHTML;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator menuItem_GroupHeader_Separator3;
		private ToolStripMenuItemEx menuItem_GroupHeader_ExportList;
		private ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToCSV;
		private ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToHTML;
		private ToolStripMenuItemEx menuItem_Context_Accepted;
		private ToolStripMenuItemEx menuItem_Context_Declined;
		private ToolStripMenuItemEx menuItem_Context_Tentative;
		private ToolStripMenuItemEx menuItem_Context_Completed;
		private ToolStripMenuItemEx menuItem_Context_InProgress;
		private ToolStripSeparator menuItem_Context_SeparatorStatus;
		private ToolStripSeparator toolStripSeparator7;
		private ToolStripSeparator toolStripSeparator8;
		private ToolStripSeparator menuItem_GroupHeader_Separator5;
		/// <summary>
		/// Popup used by RunAnimation and by Delete to report results.
		/// </summary>
		private ControlAnimatedPopUp taskSavedPopup;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem openItemsToolStripMenuItem;
		/// <summary>
		/// Submenus for due date, status and reminder; the reminder items below carry their
		/// advances in Tag, set in the constructor.
		/// </summary>
		private ToolStripMenuItemEx menuItem_Context_Due;
		private ToolStripMenuItemEx menuItem_Context_Status;
		private ToolStripMenuItemEx menuItem_Context_Reminder;
		private ToolStripMenuItemEx menuItem_Context_Status_InProgress;
		private ToolStripMenuItemEx menuItem_Context_Status_Completed;
		private ToolStripMenuItemEx menuItem_Context_Status_Deferred;
		private ToolStripMenuItemEx menuItem_Context_Status_WaitingOnSomeoneElse;
		private ToolStripMenuItemEx menuItem_Context_Status_NotStarted;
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
		/// <summary>
		/// Filter menu whose status items and first separator are shown or hidden by SetFilterType.
		/// </summary>
		private ContextMenuStripEx menuStripFilterContext;
		private ToolStripMenuItemEx menuItem_Filter_Filterby;
		private ToolStripSeparator menuItem_Filter_Separator1;
		private ToolStripMenuItemEx menuItem_Filter_Completed;
		private ToolStripMenuItemEx menuItem_Filter_InProgress;
		private ToolStripMenuItemEx menuItem_Filter_Deferred;
		private ToolStripMenuItemEx menuItem_Filter_WaitingForSomeoneElse;
		private ToolStripSeparator menuItem_Filter_Separator2;
		private ToolStripMenuItemEx menuItem_Filter_WithAttachments;
		private ToolStripMenuItemEx menuItem_Filter_Recurrent;
		private ToolStripSeparator menuItem_Filter_Separator3;
		private ToolStripMenuItemEx menuItem_Filter_AssignedToSomebody;
		private ToolStripMenuItemEx menuItem_Filter_AssignedToNone;
		private ToolStripSeparator menuItem_Filter_Separator4;
		private ToolStripSelectCategory menuItem_Filter_Tag;
		private ToolStripMenuItemEx menuItem_Filter_NotStarted;
		private ToolStripSeparator menuItem_Filter_Separator5;
		private ToolStripMenuItemEx menuItem_Filter_ShowCompleted;
		private ToolStripMenuItemEx menuItem_Context_Properties;
	}
}
