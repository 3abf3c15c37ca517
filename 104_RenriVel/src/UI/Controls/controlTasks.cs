/*
 * Shows a folder's tasks in a data grid and handles what the user does with them: context menus
 * for a row, a group header and an empty area, drag-and-drop, and an inline add-new row. Menu
 * handlers choose their targets either from the whole selection or from the right-clicked current
 * item, then pass them to shared helpers in CommonOperations and UIUtils for deleting, moving,
 * saving, printing and attendee state. The nested TaskItemBehaviour is created in the constructor
 * and handed to the base class. It supplies the grid's columns, cell texts, images, sort fields
 * and group titles, builds new rows, and reacts to edits, key presses and swipes. The constructor
 * gives the reminder menu items TimeSpan tags, the Today item's tag is refreshed each time the
 * drop-down opens, and the click handler turns the tag into a reminder time.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Schedule;
using RenriVel.HtmlConversion;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Task.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Forms.PrintingForms;
using RenriVel.UI.Schedule;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using RenriVel.Collections;
using RenriVel.Printing.Task;
using RenriVel.Storage.Task;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Task list control built on the shared list base. It also implements the category group
    /// editing interface, which is what the constructor's SetCategoryGroup calls hand to both Tag
    /// menus.
    /// </summary>
    public class controlTasks : controlTasksNonGenericParent, Categories.ICategoryGroupEditable
    {
        private System.ComponentModel.IContainer components;
        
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
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_Context_Tag;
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
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_GroupHeader_Tag;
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
		/// Animated notice shown after a task is saved, added or deleted; both this control and
		/// TaskItemBehaviour call RunAnimation on it.
		/// </summary>
		private ControlAnimatedPopUp taskSavedPopup;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem openItemsToolStripMenuItem;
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
		/// <summary>
		/// Read-only line at the top of the Reminder drop-down that shows the single target's next
		/// reminder. It has no Tag, so MenuItem_Context_Reminder_DropDownItemClicked ignores clicks
		/// on it.
		/// </summary>
		private ToolStripMenuItemEx menuItem_Context_Reminder_CurrentSetting;
		private ToolStripSeparator menuItem_Context_Reminder_CurrentSettingSeparator;

		public controlTasks()
        {
            // Designer setup must run first, because every statement below dereferences menu items
            // that InitializeComponent creates.
            InitializeComponent();

            this.menuItem_Context_Accepted.ImageList = MultiResImageResources.Task;
            this.menuItem_Context_Declined.ImageList = MultiResImageResources.Cross;
            this.menuItem_Context_Tentative.ImageList = MultiResImageResources.Tentative;
            this.menuItem_Context_Completed.ImageList = MultiResImageResources.Completed;
            this.menuItem_Context_InProgress.ImageList = MultiResImageResources.InProgress;

			Editable = true;
            // Clears only the RowTransitions bit: the default flags are ANDed with the complement
            // of that flag, so every other default style bit stays set.
            this.GridStyle = ControlDataGrid.GridStyleFormat.Default & (~ControlDataGrid.GridStyleFormat.RowTransitions);
            
            // Works together with GetFontSelectionBindingProperty in TaskItemBehaviour, which
            // names IsCompleted as the font selection binding property.
            this.HighLightedFontStyle = FontStyleEx.Strikeout;
            
            this.NoItemsText = Resources.UI.Controls_base.NoTasksToShow;
            this.DataGrid.AddNewItemText = Resources.UI.Controls_base.AddNewTask;
            this.DataGrid.ScrollDownWithNewItems = false;

            columnDefaultConfigPair = ColumnDefaultConfigPair.Tasks;
            // The behaviour object subscribes to DataGrid events in its own constructor, so
            // DataGrid must already exist when this runs.
            this.BehaviourHandler = new TaskItemBehaviour(this);

            // Both Tag menus work on task categories through this control; InitializeComponent
            // sets UseActiveItems to false on each of them.
            menuItem_Context_Tag.SetCategoryGroup(this, ItemType.Task, true);
            menuItem_GroupHeader_Tag.SetCategoryGroup(this, ItemType.Task, true);

			this.menuItem_Context_Print.ImageList = MultiResImageResources.Print;
            this.menuItem_Context_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
            this.menuItem_Context_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
            this.menuItem_Context_Tag.ImageList = MultiResImageResources.Category;
            this.menuItem_Context_Delete.ImageList = MultiResImageResources.Trash;
            this.menuItem_Context_SaveAs.ImageList = MultiResImageResources.Save;
            this.menuItem_Context_Open.ImageList = MultiResImageResources.Open;
            this.menuItem_Context_Reminder.ImageList = MultiResImageResources.Reminder;

			// A negative span of one tick is a sentinel for "no reminder": the click handler
			// checks Ticks == -1 and dismisses reminders instead of scheduling one. Today gets no
			// tag here because its offset depends on the moment the menu opens.
			this.menuItem_Context_Reminder_NoReminder.Tag = new TimeSpan(-1);
			this.menuItem_Context_Reminder_In30Minutes.Tag = TimeSpan.FromMinutes(30);
			this.menuItem_Context_Reminder_In1Hour.Tag = TimeSpan.FromHours(1);
			this.menuItem_Context_Reminder_In3Hours.Tag = TimeSpan.FromHours(3);
			this.menuItem_Context_Reminder_Tomorrow.Tag = TimeSpan.FromDays(1);
			this.menuItem_Context_Reminder_In3Days.Tag = TimeSpan.FromDays(3);
			this.menuItem_Context_Reminder_InAWeek.Tag = TimeSpan.FromDays(7);
			// A month is a flat 30 days and three months are 90 days, not calendar months.
			this.menuItem_Context_Reminder_InAMonth.Tag = TimeSpan.FromDays(30);
			this.menuItem_Context_Reminder_In3Months.Tag = TimeSpan.FromDays(90);
		}

        /// <summary>
        /// Besides storing the folder, the setter decides whether the grid offers its add-new row.
        /// </summary>
        public override Folder FolderNew
        {
            get
            {
                return base.FolderNew;
            }
            set
            {
                base.FolderNew = value;

                // The add row stays hidden for a null folder and for a synchronizable account
                // marked read-only; otherwise it follows IsPhysicalOrCategory. An account that
                // does not implement ISynchronizableAccount counts as writable.
                bool showAddItemRow = false;
                if (FolderNew != null)
                {
                    var account = FolderNew.Account as RenriVel.Accounts.ISynchronizableAccount;
                    if (account == null || !account.IsReadOnly)
                        showAddItemRow = FolderNew.IsPhysicalOrCategory;
                }

                this.DataGrid.ShowAddItemRow = showAddItemRow;
            }
        }

        /// <summary>
        /// Re-reads the two localized texts the constructor set, because they were copied as
        /// strings and would otherwise stay in the old language. The base handler runs after them.
        /// </summary>
        protected override void Application_CultureChanged(object sender, EventArgs e)
        {
            this.NoItemsText = RenriVel.Resources.UI.Controls_base.NoTasksToShow;
            this.DataGrid.AddNewItemText = RenriVel.Resources.UI.Controls_base.AddNewTask;

            base.Application_CultureChanged(sender, e);
        }

        /// <summary>
        /// Public delete entry point. When fromContextMenu is true and the focused row is not part
        /// of the selection, only the right-clicked CurrentItem is deleted. Otherwise the whole
        /// selection is used, after selected group headers are expanded into their rows.
        /// </summary>
        public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation)
        {
            if (Folder == null)
                return;

            List<TaskItem> selectedItems;

            if (IsFocusedItemSelected || !fromContextMenu)
            {
                // If expanding group headers changes the selection, the user is asked to accept
                // that unless noConfirmation is set; a refusal cancels the delete.
                if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !noConfirmation && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
                    return;

                // Copied into a new list so that the deletion does not walk the live selection.
                selectedItems = new List<TaskItem>(SelectedItems);
            }
            else
            {
                selectedItems = new List<TaskItem>();
                if (CurrentItem != null)
                    selectedItems.Add(CurrentItem);
            }

            Delete(selectedItems, permanently, noConfirmation);
        }

        /// <summary>
        /// Shared by the public overload and by row swipes. Empty input returns before the cursor
        /// changes. An OperationException, raw or wrapped in a TargetInvocationException, is shown
        /// as a warning box; any other wrapped exception is rethrown.
        /// </summary>
        private void Delete(IEnumerable<TaskItem> selectedTasks, bool permanently, bool noConfirmation)
        {
            if (selectedTasks.Count() == 0)
                return;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The popup appears only when DeleteItemsWithUndo returns true; its second
                // argument is true for a delete that is not permanent.
                if (UIUtils.DeleteItemsWithUndo(selectedTasks.ToList(), permanently, noConfirmation))
                    taskSavedPopup.RunAnimation(RenriVel.Resources.UI.Controls_base.TaskDeleted, !permanently);
            }
            catch (OperationException ex)
            {
                RenriVel.Common.UI.MessageBox.Show(ex.Message,
                    RenriVel.Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                if (ex.InnerException is OperationException operationException)
                {
                    RenriVel.Common.UI.MessageBox.Show(operationException.Message,
                        RenriVel.Resources.UI.Forms.ErrorTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                else
                {
                    throw;
                }
            }

            Cursor.Current = Cursors.Arrow;
        }

		/// <summary>
		/// Passes the last active task through to FolderColumns. Without FolderColumns the getter
		/// returns null and the setter drops the value.
		/// </summary>
		protected override TaskItem FolderColumnsLastItem
        {
            get
            {
                if (FolderColumns != null)
                    return FolderColumns.LastActiveTask;

                return null;
            }
            set
            {
                if (FolderColumns != null)
					FolderColumns.LastActiveTask = value;
            }
        }

        /// <summary>
        /// Same pass-through for LastTaskEnsureVisible, which reads false when FolderColumns is
        /// null.
        /// </summary>
        protected override bool FolderColumnsEnsureVisible
        {
            get
            {
                return FolderColumns != null && FolderColumns.LastTaskEnsureVisible;
			}
            set
            {
                if (FolderColumns != null)
					FolderColumns.LastTaskEnsureVisible = value;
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

        /// <summary>
        /// The overloads without a folder pass null as the target unchanged to
        /// CommonOperations.MoveOrCopyToFolder.
        /// </summary>
        public void MoveToFolder(bool fromContextMenu)
        {
            MoveOrCopyToFolder(null, true, fromContextMenu);
        }

        public void CopyToFolder(bool fromContextMenu)
        {
            MoveOrCopyToFolder(null, false, fromContextMenu);
        }

        public void MoveToFolder(Folder targetFolder, bool fromContextMenu)
        {
            MoveOrCopyToFolder(targetFolder, true, fromContextMenu);
        }

        public void CopyToFolder(Folder targetFolder, bool fromContextMenu)
        {
            MoveOrCopyToFolder(targetFolder, false, fromContextMenu);
        }

        /// <summary>
        /// Builds the target list the way Delete does, then replaces recurring occurrences and
        /// exceptions with their parent task, so that the series itself is moved or copied.
        /// </summary>
        private void MoveOrCopyToFolder(Folder targetFolder, bool move, bool fromContextMenu)
        {
            List<TaskItem> selectedItems;

            if (IsFocusedItemSelected || !fromContextMenu)
            {
                if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
                    return;

                selectedItems = new List<TaskItem>(SelectedItems);
            }
            else
            {
                selectedItems = new List<TaskItem>();
                if (CurrentItem != null)
                    selectedItems.Add(CurrentItem);
            }

            if (selectedItems.Count == 0)
                return;

            // The index advances only when an item is kept, because RemoveAt shifts the next item
            // into position i. Parents are appended at the end and checked later in the same pass.
            // Example: [occurrence of P, T] becomes [occurrence, T, P], then [T, P] after
            // RemoveAt(0); T and P are both kept. A second occurrence of P is dropped without
            // adding P again, because of the Contains check.
            for (int i = 0; i < selectedItems.Count;)
            {
                if (selectedItems[i].Type == RecurringItemType.Occurrence ||
                    selectedItems[i].Type == RecurringItemType.Exception)
                {
                    if (!selectedItems.Contains(selectedItems[i].ParentItem as TaskItem))
                        selectedItems.Add(selectedItems[i].ParentItem as TaskItem);

                    selectedItems.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }


            CommonOperations.MoveOrCopyToFolder(this, selectedItems, targetFolder, move);
        }

        private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
        {
            MoveToFolder(null, true);
        }

        private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
        {
            CopyToFolder(null, true);
        }

        private void menuItem_Context_Delete_Click(object sender, EventArgs e)
        {
            // UIUtils.IsFusePressed is passed as noConfirmation; a delete from this menu item is
            // never permanent.
            Delete(false, true, UIUtils.IsFusePressed);
        }

        /// <summary>
        /// Saves the series parent in place of an occurrence or exception, through ParentItem ??
        /// item.
        /// </summary>
        public void SaveAs(bool fromContextMenu)
        {
            if (IsFocusedItemSelected || !fromContextMenu)
            {
                if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
                    return;

                // A non-null ElementAtOrDefault(1) means at least two items are selected, found
                // without counting the whole selection.
                if (SelectedItems.ElementAtOrDefault(1) != null)
                {
                    CommonOperations.SaveAs(SelectedItems.Select(item => item.ParentItem as IScheduleObject ?? item));
                }
                else
                {
                    // With at most one selected item, CurrentItem is preferred. If it is null, the
                    // first selected item is saved, and with nothing selected nothing is saved.
                    IScheduleObject scheduleObject = CurrentItem;

                    if (scheduleObject != null)
                    {
                        CommonOperations.SaveAs(scheduleObject.ParentItem as IScheduleObject ?? scheduleObject);
                    }
                    else
                    {
                        foreach (var item in SelectedItems) // Select first selected item.
                        {
                            CommonOperations.SaveAs(item.ParentItem as IScheduleObject ?? item);
                            break;
                        }
                    }
                }
            }
            else
            {
                IScheduleObject task = CurrentItem;

                if (task != null)
                    CommonOperations.SaveAs(task.ParentItem as IScheduleObject ?? task);
            }
        }

        /// <summary>
        /// Opens the iCalendar view for the current item, or for its parent series if it has one;
        /// without a current item nothing happens.
        /// </summary>
        private void menuItem_Context_ShowAsICalendar_Click(object sender, EventArgs e)
		{
			if (CurrentItem != null)
			{
				formSource.CreateICalendarView(CurrentItem.ParentItem as IScheduleObject ?? CurrentItem).Show();
			}
        }

		private void menuItem_NoData_NewTask_Click(object sender, EventArgs e)
        {
            UIUtils.ShowNewTask(UIUtils.FindMainForm(this));
        }

        /// <summary>
        /// Print means the full list in a preview, while Print Selected previews only the targeted
        /// tasks.
        /// </summary>
        private void menuItem_Context_Print_Click(object sender, EventArgs e)
        {
            PrintAll(true);
        }

        private void menuItem_Context_PrintSelected_Click(object sender, EventArgs e)
        {
            Print(true, true);
        }

        /// <summary>
        /// Chooses targets with the same focused-item rule as Delete, but does not expand selected
        /// group headers first.
        /// </summary>
        public void Print(bool fromContextMenu, bool printPreview)
        {
            List<ITask> items;

            if (IsFocusedItemSelected || !fromContextMenu)
            {
                items = new List<ITask>(SelectedItems.Cast<ITask>());
            }
            else
            {
                items = new List<ITask>();
                if (CurrentItem != null)
                    items.Add((ITask)CurrentItem);
            }

            Print(items, printPreview);
        }

        /// <summary>
        /// A preview of exactly one task uses a TaskDetailView; any other count, zero included,
        /// uses the default view of FormTaskPrintPreview. Without a preview, the tasks are printed
        /// as a table sorted by start after the user picks a printer.
        /// </summary>
        private void Print(List<ITask> items, bool printPreview)
        {
            if (printPreview)
            {
                FormTaskPrintPreview preview;
                if (items.Count == 1)
                {
                    preview = new FormTaskPrintPreview(new TaskDetailView());
                }
                else
                {
                    preview = new FormTaskPrintPreview();
                }

                preview.Tasks = items;

                try
                {
                    // An InvalidPrinterException from the dialog becomes a warning that includes
                    // the exception's message, and the preview is still disposed afterwards.
                    preview.ShowDialog();
                }
                catch (System.Drawing.Printing.InvalidPrinterException e)
                {
                    RenriVel.Common.UI.MessageBox.Show(this,
                        string.Format(Resources.UI.Forms.CannotPrint, e.Message),
                        Resources.UI.Forms.ErrorTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }

                preview.Dispose();
            }
            else
            {
                TaskTableView view = new TaskTableView(items);
                view.SortBy = Printing.SortParameter.Start;
                Printing.PrintUtils.PrintSelectPrinter(view, this);
            }
        }

        /// <summary>
        /// Prints every row of the grid's data source, not just the selection.
        /// </summary>
        public void PrintAll(bool printPreview)
        {
            List<ITask> items = new List<ITask>(DataGrid.DataSource.Cast<ITask>());

            Print(items, printPreview);
        }

        /// <summary>
        /// True when at least one item is selected.
        /// </summary>
        public bool CanPrint
        {
            get
            {
                return SelectedItems.Any(x => true);
            }
        }

        /// <summary>
        /// False when the grid has no data source or the data source is empty.
        /// </summary>
        public bool CanPrintAll
        {
            get
            {
                return DataGrid.DataSource != null && DataGrid.DataSource.Count > 0;
            }
        }

        /// <summary>
        /// Toggles follow-up flags. For a selection, if every selected task is already flagged they
        /// are all unflagged; otherwise they are all flagged, so a mixed selection ends up fully
        /// flagged. For a right-clicked item outside the selection, only that item's Flagged is
        /// inverted.
        /// </summary>
        public void FollowUp(bool fromContextMenu)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (IsFocusedItemSelected || !fromContextMenu)
            {
                if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
                    return;

                bool flag = true;
                foreach (var item in SelectedItems)
                {
                    if (!item.Flagged)
                    {
                        flag = false;
                        break;
                    }
                }

                if (flag)
                {
                    // Grouping by folder lets each folder's TaskItems collection flag or unflag
                    // its own tasks in a single call.
                    SelectedItems.GroupBy(t => t.Folder)
                        .ToList()
                        .ForEach(g => g.Key.TaskItems.UnFlag(g));
                }
                else
                {
                    SelectedItems.GroupBy(t => t.Folder)
                        .ToList()
                        .ForEach(g => g.Key.TaskItems.Flag(g));
                }
            }
            else
            {
                if (CurrentItem != null)
                    CurrentItem.Flagged = !CurrentItem.Flagged;
            }

            Cursor.Current = Cursors.Arrow;
        }

        /// <summary>
        /// From a context menu the grid's ActiveItems are opened; from anywhere else the selection
        /// is used.
        /// </summary>
        public void Open(bool fromContextMenu)
        {
            UIUtils.OpenMultipleItems(ParentForm, new List<TaskItem>(fromContextMenu ? ActiveItems : SelectedItems), null);
        }

        /// <summary>
        /// Null when nothing is focused or the focused row is not an ITask.
        /// </summary>
        public RenriVel.Schedule.Task.ITask FocusedTask
        {
            get
            {
                return DataGrid.FocusedItem as RenriVel.Schedule.Task.ITask;
            }
        }
        /// <summary>
        /// Each attendee state item does nothing if it is already checked. menuStripContext_Opening
        /// sets those check states through ContextMenuAttendeeUpdateState before the menu is shown.
        /// </summary>
        private void menuItem_Context_Accepted_Click(object sender, EventArgs e)
        {
			if (this.menuItem_Context_Accepted.CheckState != CheckState.Checked)
				CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.Accepted);
		}

        private void menuItem_Context_Declined_Click(object sender, EventArgs e)
        {
			if (this.menuItem_Context_Declined.CheckState != CheckState.Checked)
				CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.Declined);
        }

        private void menuItem_Context_Tentative_Click(object sender, EventArgs e)
        {
			if (this.menuItem_Context_Tentative.CheckState != CheckState.Checked)
				CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.Tentative);
        }

        private void menuItem_Context_Completed_Click(object sender, EventArgs e)
        {
			if (this.menuItem_Context_Completed.CheckState != CheckState.Checked)
				CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.Completed);
		}

        private void menuItem_Context_InProgress_Click(object sender, EventArgs e)
        {
			if (this.menuItem_Context_InProgress.CheckState != CheckState.Checked)
				CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.InProcess);
		}

		/// <summary>
		/// Disposes the designer container, which owns the three context menus created with it, and
		/// then the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup of the three context menus. The group header menu reuses the
        /// row menu's Open, Save As, Delete, Move, Copy and Print Selected handlers, and the two
        /// menus share menuStripContext_Opening. The reminder choices have no Click handlers of
        /// their own; the Reminder item's DropDownItemClicked handler reads their Tag.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlTasks));
			this.menuStripNoDataLocationContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_NoData_NewTask = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuStripContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Accepted = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Declined = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Tentative = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Completed = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_InProgress = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_SeparatorStatus = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Status = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Status_InProgress = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Status_Completed = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Status_Deferred = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Status_WaitingOnSomeoneElse = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Status_NotStarted = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
			this.menuItem_Context_Reminder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_CurrentSetting = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_CurrentSettingSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Reminder_NoReminder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_In30Minutes = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_In1Hour = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_In3Hours = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_Today = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_Tomorrow = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_In3Days = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_InAWeek = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_InAMonth = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Reminder_In3Months = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_PrintSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Export = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Export_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_Export_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_ShowAsICalendar = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuStripContextGroupHeader = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_GroupHeader_CollapseAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExpandAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.openItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupHeader_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
			this.menuItem_GroupHeader_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Copy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_PrintSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_Separator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_ExportList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExportList_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_GroupHeader_ExportList_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.taskSavedPopup = new RenriVel.UI.Controls.ControlAnimatedPopUp();
			this.menuStripNoDataLocationContext.SuspendLayout();
			this.menuStripContext.SuspendLayout();
			this.menuStripContextGroupHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripNoDataLocationContext
			// 
			this.menuStripNoDataLocationContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_NoData_NewTask});
			this.menuStripNoDataLocationContext.Name = "menuStripNoDataLocationContext";
			resources.ApplyResources(this.menuStripNoDataLocationContext, "menuStripNoDataLocationContext");
			this.menuStripNoDataLocationContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripNoDataLocationContext_Opening);
			// 
			// menuItem_NoData_NewTask
			// 
			this.menuItem_NoData_NewTask.Name = "menuItem_NoData_NewTask";
			resources.ApplyResources(this.menuItem_NoData_NewTask, "menuItem_NoData_NewTask");
			this.menuItem_NoData_NewTask.Click += new System.EventHandler(this.menuItem_NoData_NewTask_Click);
			// 
			// menuStripContext
			// 
			this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Open,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_Accepted,
            this.menuItem_Context_Declined,
            this.menuItem_Context_Tentative,
            this.menuItem_Context_Completed,
            this.menuItem_Context_InProgress,
            this.menuItem_Context_SeparatorStatus,
            this.menuItem_Context_Status,
            this.menuItem_Context_Tag,
            this.menuItem_Context_Reminder,
            this.toolStripSeparator1,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Delete,
            this.toolStripSeparator7,
            this.menuItem_Context_MoveToFolder,
            this.menuItem_Context_CopyToFolder,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_Print,
            this.menuItem_Context_PrintSelected,
            this.toolStripSeparator8,
            this.menuItem_Context_Export,
            this.toolStripSeparator2,
            this.menuItem_Context_ShowAsICalendar});
			this.menuStripContext.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContext, "menuStripContext");
			this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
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
			// menuItem_Context_Accepted
			// 
			this.menuItem_Context_Accepted.Name = "menuItem_Context_Accepted";
			resources.ApplyResources(this.menuItem_Context_Accepted, "menuItem_Context_Accepted");
			this.menuItem_Context_Accepted.Click += new System.EventHandler(this.menuItem_Context_Accepted_Click);
			// 
			// menuItem_Context_Declined
			// 
			this.menuItem_Context_Declined.Name = "menuItem_Context_Declined";
			resources.ApplyResources(this.menuItem_Context_Declined, "menuItem_Context_Declined");
			this.menuItem_Context_Declined.Click += new System.EventHandler(this.menuItem_Context_Declined_Click);
			// 
			// menuItem_Context_Tentative
			// 
			this.menuItem_Context_Tentative.Name = "menuItem_Context_Tentative";
			resources.ApplyResources(this.menuItem_Context_Tentative, "menuItem_Context_Tentative");
			this.menuItem_Context_Tentative.Click += new System.EventHandler(this.menuItem_Context_Tentative_Click);
			// 
			// menuItem_Context_Completed
			// 
			this.menuItem_Context_Completed.Name = "menuItem_Context_Completed";
			resources.ApplyResources(this.menuItem_Context_Completed, "menuItem_Context_Completed");
			this.menuItem_Context_Completed.Click += new System.EventHandler(this.menuItem_Context_Completed_Click);
			// 
			// menuItem_Context_InProgress
			// 
			this.menuItem_Context_InProgress.Name = "menuItem_Context_InProgress";
			resources.ApplyResources(this.menuItem_Context_InProgress, "menuItem_Context_InProgress");
			this.menuItem_Context_InProgress.Click += new System.EventHandler(this.menuItem_Context_InProgress_Click);
			// 
			// menuItem_Context_SeparatorStatus
			// 
			this.menuItem_Context_SeparatorStatus.Name = "menuItem_Context_SeparatorStatus";
			resources.ApplyResources(this.menuItem_Context_SeparatorStatus, "menuItem_Context_SeparatorStatus");
			// 
			// menuItem_Context_Status
			// 
			this.menuItem_Context_Status.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Status_InProgress,
            this.menuItem_Context_Status_Completed,
            this.menuItem_Context_Status_Deferred,
            this.menuItem_Context_Status_WaitingOnSomeoneElse,
            this.menuItem_Context_Status_NotStarted});
			this.menuItem_Context_Status.Name = "menuItem_Context_Status";
			resources.ApplyResources(this.menuItem_Context_Status, "menuItem_Context_Status");
			// 
			// menuItem_Context_Status_InProgress
			// 
			this.menuItem_Context_Status_InProgress.Name = "menuItem_Context_Status_InProgress";
			resources.ApplyResources(this.menuItem_Context_Status_InProgress, "menuItem_Context_Status_InProgress");
			this.menuItem_Context_Status_InProgress.Click += new System.EventHandler(this.menuItem_Context_Status_InProgress_Click);
			// 
			// menuItem_Context_Status_Completed
			// 
			this.menuItem_Context_Status_Completed.Name = "menuItem_Context_Status_Completed";
			resources.ApplyResources(this.menuItem_Context_Status_Completed, "menuItem_Context_Status_Completed");
			this.menuItem_Context_Status_Completed.Click += new System.EventHandler(this.menuItem_Context_Status_Completed_Click);
			// 
			// menuItem_Context_Status_Deferred
			// 
			this.menuItem_Context_Status_Deferred.Name = "menuItem_Context_Status_Deferred";
			resources.ApplyResources(this.menuItem_Context_Status_Deferred, "menuItem_Context_Status_Deferred");
			this.menuItem_Context_Status_Deferred.Click += new System.EventHandler(this.menuItem_Context_Status_Deferred_Click);
			// 
			// menuItem_Context_Status_WaitingOnSomeoneElse
			// 
			this.menuItem_Context_Status_WaitingOnSomeoneElse.Name = "menuItem_Context_Status_WaitingOnSomeoneElse";
			resources.ApplyResources(this.menuItem_Context_Status_WaitingOnSomeoneElse, "menuItem_Context_Status_WaitingOnSomeoneElse");
			this.menuItem_Context_Status_WaitingOnSomeoneElse.Click += new System.EventHandler(this.menuItem_Context_Status_WaitingOnSomeoneElse_Click);
			// 
			// menuItem_Context_Status_NotStarted
			// 
			this.menuItem_Context_Status_NotStarted.Name = "menuItem_Context_Status_NotStarted";
			resources.ApplyResources(this.menuItem_Context_Status_NotStarted, "menuItem_Context_Status_NotStarted");
			this.menuItem_Context_Status_NotStarted.Click += new System.EventHandler(this.menuItem_Context_Status_NotStarted_Click);
			// 
			// menuItem_Context_Tag
			// 
			this.menuItem_Context_Tag.Name = "menuItem_Context_Tag";
			resources.ApplyResources(this.menuItem_Context_Tag, "menuItem_Context_Tag");
			this.menuItem_Context_Tag.UseActiveItems = false;
			// 
			// menuItem_Context_Reminder
			// 
			this.menuItem_Context_Reminder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Reminder_CurrentSetting,
            this.menuItem_Context_Reminder_CurrentSettingSeparator,
            this.menuItem_Context_Reminder_NoReminder,
            this.menuItem_Context_Reminder_In30Minutes,
            this.menuItem_Context_Reminder_In1Hour,
            this.menuItem_Context_Reminder_In3Hours,
            this.menuItem_Context_Reminder_Today,
            this.menuItem_Context_Reminder_Tomorrow,
            this.menuItem_Context_Reminder_In3Days,
            this.menuItem_Context_Reminder_InAWeek,
            this.menuItem_Context_Reminder_InAMonth,
            this.menuItem_Context_Reminder_In3Months});
			this.menuItem_Context_Reminder.Name = "menuItem_Context_Reminder";
			resources.ApplyResources(this.menuItem_Context_Reminder, "menuItem_Context_Reminder");
			this.menuItem_Context_Reminder.DropDownOpening += new System.EventHandler(this.menuItem_Context_Reminder_DropDownOpening);
			this.menuItem_Context_Reminder.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.MenuItem_Context_Reminder_DropDownItemClicked);
			// 
			// menuItem_Context_Reminder_CurrentSetting
			// 
			this.menuItem_Context_Reminder_CurrentSetting.Name = "menuItem_Context_Reminder_CurrentSetting";
			resources.ApplyResources(this.menuItem_Context_Reminder_CurrentSetting, "menuItem_Context_Reminder_CurrentSetting");
			// 
			// menuItem_Context_Reminder_CurrentSettingSeparator
			// 
			this.menuItem_Context_Reminder_CurrentSettingSeparator.Name = "menuItem_Context_Reminder_CurrentSettingSeparator";
			resources.ApplyResources(this.menuItem_Context_Reminder_CurrentSettingSeparator, "menuItem_Context_Reminder_CurrentSettingSeparator");
			// 
			// menuItem_Context_Reminder_NoReminder
			// 
			this.menuItem_Context_Reminder_NoReminder.Name = "menuItem_Context_Reminder_NoReminder";
			resources.ApplyResources(this.menuItem_Context_Reminder_NoReminder, "menuItem_Context_Reminder_NoReminder");
			// 
			// menuItem_Context_Reminder_In30Minutes
			// 
			this.menuItem_Context_Reminder_In30Minutes.Name = "menuItem_Context_Reminder_In30Minutes";
			resources.ApplyResources(this.menuItem_Context_Reminder_In30Minutes, "menuItem_Context_Reminder_In30Minutes");
			// 
			// menuItem_Context_Reminder_In1Hour
			// 
			this.menuItem_Context_Reminder_In1Hour.Name = "menuItem_Context_Reminder_In1Hour";
			resources.ApplyResources(this.menuItem_Context_Reminder_In1Hour, "menuItem_Context_Reminder_In1Hour");
			// 
			// menuItem_Context_Reminder_In3Hours
			// 
			this.menuItem_Context_Reminder_In3Hours.Name = "menuItem_Context_Reminder_In3Hours";
			resources.ApplyResources(this.menuItem_Context_Reminder_In3Hours, "menuItem_Context_Reminder_In3Hours");
			// 
			// menuItem_Context_Reminder_Today
			// 
			this.menuItem_Context_Reminder_Today.Name = "menuItem_Context_Reminder_Today";
			resources.ApplyResources(this.menuItem_Context_Reminder_Today, "menuItem_Context_Reminder_Today");
			// 
			// menuItem_Context_Reminder_Tomorrow
			// 
			this.menuItem_Context_Reminder_Tomorrow.Name = "menuItem_Context_Reminder_Tomorrow";
			resources.ApplyResources(this.menuItem_Context_Reminder_Tomorrow, "menuItem_Context_Reminder_Tomorrow");
			// 
			// menuItem_Context_Reminder_In3Days
			// 
			this.menuItem_Context_Reminder_In3Days.Name = "menuItem_Context_Reminder_In3Days";
			resources.ApplyResources(this.menuItem_Context_Reminder_In3Days, "menuItem_Context_Reminder_In3Days");
			// 
			// menuItem_Context_Reminder_InAWeek
			// 
			this.menuItem_Context_Reminder_InAWeek.Name = "menuItem_Context_Reminder_InAWeek";
			resources.ApplyResources(this.menuItem_Context_Reminder_InAWeek, "menuItem_Context_Reminder_InAWeek");
			// 
			// menuItem_Context_Reminder_InAMonth
			// 
			this.menuItem_Context_Reminder_InAMonth.Name = "menuItem_Context_Reminder_InAMonth";
			resources.ApplyResources(this.menuItem_Context_Reminder_InAMonth, "menuItem_Context_Reminder_InAMonth");
			// 
			// menuItem_Context_Reminder_In3Months
			// 
			this.menuItem_Context_Reminder_In3Months.Name = "menuItem_Context_Reminder_In3Months";
			resources.ApplyResources(this.menuItem_Context_Reminder_In3Months, "menuItem_Context_Reminder_In3Months");
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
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
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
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
			// menuItem_Context_Separator2
			// 
			this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
			resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
			// 
			// menuItem_Context_Print
			// 
			this.menuItem_Context_Print.Name = "menuItem_Context_Print";
			resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
			this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
			// 
			// menuItem_Context_PrintSelected
			// 
			this.menuItem_Context_PrintSelected.Name = "menuItem_Context_PrintSelected";
			resources.ApplyResources(this.menuItem_Context_PrintSelected, "menuItem_Context_PrintSelected");
			this.menuItem_Context_PrintSelected.Click += new System.EventHandler(this.menuItem_Context_PrintSelected_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
			// 
			// menuItem_Context_Export
			// 
			this.menuItem_Context_Export.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.menuItem_Context_Export.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Export_ExportToCSV,
            this.menuItem_Context_Export_ExportToHTML});
			this.menuItem_Context_Export.Name = "menuItem_Context_Export";
			resources.ApplyResources(this.menuItem_Context_Export, "menuItem_Context_Export");
			// 
			// menuItem_Context_Export_ExportToCSV
			// 
			this.menuItem_Context_Export_ExportToCSV.Name = "menuItem_Context_Export_ExportToCSV";
			resources.ApplyResources(this.menuItem_Context_Export_ExportToCSV, "menuItem_Context_Export_ExportToCSV");
			this.menuItem_Context_Export_ExportToCSV.Click += new System.EventHandler(this.menuItem_Context_Export_ExportToCSV_Click);
			// 
			// menuItem_Context_Export_ExportToHTML
			// 
			this.menuItem_Context_Export_ExportToHTML.Name = "menuItem_Context_Export_ExportToHTML";
			resources.ApplyResources(this.menuItem_Context_Export_ExportToHTML, "menuItem_Context_Export_ExportToHTML");
			this.menuItem_Context_Export_ExportToHTML.Click += new System.EventHandler(this.menuItem_Context_Export_ExportToHTML_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// menuItem_Context_ShowAsICalendar
			// 
			this.menuItem_Context_ShowAsICalendar.Name = "menuItem_Context_ShowAsICalendar";
			resources.ApplyResources(this.menuItem_Context_ShowAsICalendar, "menuItem_Context_ShowAsICalendar");
			this.menuItem_Context_ShowAsICalendar.Click += new System.EventHandler(this.menuItem_Context_ShowAsICalendar_Click);
			// 
			// menuStripContextGroupHeader
			// 
			this.menuStripContextGroupHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_CollapseAll,
            this.menuItem_GroupHeader_ExpandAll,
            this.toolStripMenuItem1,
            this.openItemsToolStripMenuItem,
            this.menuItem_GroupHeader_Separator1,
            this.menuItem_GroupHeader_Tag,
            this.menuItem_GroupHeader_Separator2,
            this.menuItem_GroupHeader_SaveAs,
            this.menuItem_GroupHeader_Delete,
            this.menuItem_GroupHeader_Separator3,
            this.menuItem_GroupHeader_MoveToFolder,
            this.menuItem_GroupHeader_Copy,
            this.menuItem_GroupHeader_Separator4,
            this.menuItem_GroupHeader_PrintSelected,
            this.menuItem_GroupHeader_Separator5,
            this.menuItem_GroupHeader_ExportList});
			this.menuStripContextGroupHeader.Name = "contextMenuMessages";
			resources.ApplyResources(this.menuStripContextGroupHeader, "menuStripContextGroupHeader");
			this.menuStripContextGroupHeader.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
			// 
			// menuItem_GroupHeader_CollapseAll
			// 
			this.menuItem_GroupHeader_CollapseAll.Name = "menuItem_GroupHeader_CollapseAll";
			resources.ApplyResources(this.menuItem_GroupHeader_CollapseAll, "menuItem_GroupHeader_CollapseAll");
			this.menuItem_GroupHeader_CollapseAll.Click += new System.EventHandler(this.menuItem_GroupHeader_CollapseAll_Click);
			// 
			// menuItem_GroupHeader_ExpandAll
			// 
			this.menuItem_GroupHeader_ExpandAll.Name = "menuItem_GroupHeader_ExpandAll";
			resources.ApplyResources(this.menuItem_GroupHeader_ExpandAll, "menuItem_GroupHeader_ExpandAll");
			this.menuItem_GroupHeader_ExpandAll.Click += new System.EventHandler(this.menuItem_GroupHeader_ExpandAll_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// openItemsToolStripMenuItem
			// 
			this.openItemsToolStripMenuItem.Name = "openItemsToolStripMenuItem";
			resources.ApplyResources(this.openItemsToolStripMenuItem, "openItemsToolStripMenuItem");
			this.openItemsToolStripMenuItem.Click += new System.EventHandler(this.menuItem_Context_Open_Click);
			// 
			// menuItem_GroupHeader_Separator1
			// 
			this.menuItem_GroupHeader_Separator1.Name = "menuItem_GroupHeader_Separator1";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator1, "menuItem_GroupHeader_Separator1");
			// 
			// menuItem_GroupHeader_Tag
			// 
			this.menuItem_GroupHeader_Tag.Name = "menuItem_GroupHeader_Tag";
			resources.ApplyResources(this.menuItem_GroupHeader_Tag, "menuItem_GroupHeader_Tag");
			this.menuItem_GroupHeader_Tag.UseActiveItems = false;
			// 
			// menuItem_GroupHeader_Separator2
			// 
			this.menuItem_GroupHeader_Separator2.Name = "menuItem_GroupHeader_Separator2";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator2, "menuItem_GroupHeader_Separator2");
			// 
			// menuItem_GroupHeader_SaveAs
			// 
			this.menuItem_GroupHeader_SaveAs.Name = "menuItem_GroupHeader_SaveAs";
			resources.ApplyResources(this.menuItem_GroupHeader_SaveAs, "menuItem_GroupHeader_SaveAs");
			this.menuItem_GroupHeader_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
			// 
			// menuItem_GroupHeader_Delete
			// 
			this.menuItem_GroupHeader_Delete.Name = "menuItem_GroupHeader_Delete";
			resources.ApplyResources(this.menuItem_GroupHeader_Delete, "menuItem_GroupHeader_Delete");
			this.menuItem_GroupHeader_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
			// 
			// menuItem_GroupHeader_Separator3
			// 
			this.menuItem_GroupHeader_Separator3.Name = "menuItem_GroupHeader_Separator3";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator3, "menuItem_GroupHeader_Separator3");
			// 
			// menuItem_GroupHeader_MoveToFolder
			// 
			this.menuItem_GroupHeader_MoveToFolder.Name = "menuItem_GroupHeader_MoveToFolder";
			resources.ApplyResources(this.menuItem_GroupHeader_MoveToFolder, "menuItem_GroupHeader_MoveToFolder");
			this.menuItem_GroupHeader_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
			// 
			// menuItem_GroupHeader_Copy
			// 
			this.menuItem_GroupHeader_Copy.Name = "menuItem_GroupHeader_Copy";
			resources.ApplyResources(this.menuItem_GroupHeader_Copy, "menuItem_GroupHeader_Copy");
			this.menuItem_GroupHeader_Copy.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
			// 
			// menuItem_GroupHeader_Separator4
			// 
			this.menuItem_GroupHeader_Separator4.Name = "menuItem_GroupHeader_Separator4";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator4, "menuItem_GroupHeader_Separator4");
			// 
			// menuItem_GroupHeader_PrintSelected
			// 
			this.menuItem_GroupHeader_PrintSelected.Name = "menuItem_GroupHeader_PrintSelected";
			resources.ApplyResources(this.menuItem_GroupHeader_PrintSelected, "menuItem_GroupHeader_PrintSelected");
			this.menuItem_GroupHeader_PrintSelected.Click += new System.EventHandler(this.menuItem_Context_PrintSelected_Click);
			// 
			// menuItem_GroupHeader_Separator5
			// 
			this.menuItem_GroupHeader_Separator5.Name = "menuItem_GroupHeader_Separator5";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator5, "menuItem_GroupHeader_Separator5");
			// 
			// menuItem_GroupHeader_ExportList
			// 
			this.menuItem_GroupHeader_ExportList.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.menuItem_GroupHeader_ExportList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_ExportList_ExportToCSV,
            this.menuItem_GroupHeader_ExportList_ExportToHTML});
			this.menuItem_GroupHeader_ExportList.Name = "menuItem_GroupHeader_ExportList";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList, "menuItem_GroupHeader_ExportList");
			// 
			// menuItem_GroupHeader_ExportList_ExportToCSV
			// 
			this.menuItem_GroupHeader_ExportList_ExportToCSV.Name = "menuItem_GroupHeader_ExportList_ExportToCSV";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToCSV, "menuItem_GroupHeader_ExportList_ExportToCSV");
			this.menuItem_GroupHeader_ExportList_ExportToCSV.Click += new System.EventHandler(this.toolStripGroupMenuItemExportToCSV_Click);
			// 
			// menuItem_GroupHeader_ExportList_ExportToHTML
			// 
			this.menuItem_GroupHeader_ExportList_ExportToHTML.Name = "menuItem_GroupHeader_ExportList_ExportToHTML";
			resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToHTML, "menuItem_GroupHeader_ExportList_ExportToHTML");
			this.menuItem_GroupHeader_ExportList_ExportToHTML.Click += new System.EventHandler(this.toolStripGroupMenuItemExportToHTML_Click);
			// 
			// taskSavedPopup
			// 
			resources.ApplyResources(this.taskSavedPopup, "taskSavedPopup");
			this.taskSavedPopup.Name = "taskSavedPopup";
			// 
			// controlTasks
			// 
			this.AllowDrop = true;
			this.ContextMenuStrip = this.menuStripContext;
			this.Controls.Add(this.taskSavedPopup);
			resources.ApplyResources(this, "$this");
			this.Editable = true;
			this.GroupHeaderContextMenuStrip = this.menuStripContextGroupHeader;
			this.Name = "controlTasks";
			this.NoDataContextMenuStrip = this.menuStripNoDataLocationContext;
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.controlTasks_DragDrop);
			this.Controls.SetChildIndex(this.taskSavedPopup, 0);
			this.menuStripNoDataLocationContext.ResumeLayout(false);
			this.menuStripContext.ResumeLayout(false);
			this.menuStripContextGroupHeader.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Refines the drop effect that the base class computes when schedule objects are dragged
		/// over this list.
		/// </summary>
		protected override void UpdateDragDropEffect(DragEventArgs e)
        {
            base.UpdateDragDropEffect(e);
            if (ScheduleDataObject.IsScheduleDataObject(e.Data, false))
            {
                // Bit 8 of KeyState is the Ctrl key. While Ctrl is held, the base class's effect
                // is kept unchanged.
                if ((e.KeyState & 8) == 8)
                {
                    return;
                }
                else
                {
                    // Objects that are not tasks are skipped. As soon as a dragged task is found
                    // whose folder differs from FolderNew, the loop stops and the base effect
                    // stands.
                    bool allTasks = true;

                    object firstSelectedObject = null;

                    foreach (IScheduleObject obj in ScheduleDataObject.GetScheduleObjects(e.Data))
                    {
                        if (obj is TaskItem)
                        {
                            if (firstSelectedObject == null)
                                firstSelectedObject = obj;

                            if (((TaskItem)obj).Folder != FolderNew)
                            {
                                allTasks = false;
                                break;
                            }
                        }
                    }

                    // When the dragged tasks all come from this folder, including a drag that
                    // holds no tasks, a move is allowed only if the grid is grouped and sorted by
                    // Location, Flag, Category, Start or Due. Every other case gets None.
                    if (allTasks)
                    {
                        if (this.DataGrid.SortColumnIndex >= 0 && this.DataGrid.UseGroups)
                        {
                            if (this.DataGrid.SortColumn.Name == "Location" ||
                                this.DataGrid.SortColumn.Name == "Flag" ||
                                this.DataGrid.SortColumn.Name == "Category" ||
                                this.DataGrid.SortColumn.Name == "Start" ||
                                this.DataGrid.SortColumn.Name == "Due")
                            {
                                e.Effect = DragDropEffects.Move;
                            }
                            else
                            {
                                e.Effect = DragDropEffects.None;
                            }
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs before both the row menu and the group header menu open, which is why both Tag
        /// menus are refreshed. It then updates the attendee state items and collects the targets'
        /// scheduling accounts, so that Reminder and Tag can be hidden when any of those accounts
        /// cannot store that field.
        /// </summary>
        private void menuStripContext_Opening(object sender, CancelEventArgs e)
        {
            menuItem_Context_Tag.RefreshState();
            menuItem_GroupHeader_Tag.RefreshState();

            CommonOperations.ContextMenuAttendeeUpdateState(ActiveItems, menuItem_Context_Accepted, menuItem_Context_Declined, menuItem_Context_Tentative, menuItem_Context_Completed, menuItem_Context_InProgress, menuItem_Context_SeparatorStatus);
            HashSet<Accounts.ISchedulingAccount> activeAccounts = new HashSet<Accounts.ISchedulingAccount>();
			var firstItem = false;
			var current = this.CurrentItem;
			TaskItem item = null;
			// Targets follow the usual rule: the selection when there is no current item or the
			// current item is selected, otherwise the current item alone.
			if (current == null || this.IsFocusedItemSelected)
			{
				var x = 0;
				foreach (var x1 in this.SelectedItems)
				{
					x++;
					if (x1.Folder.Account is Accounts.ISchedulingAccount account && !activeAccounts.Contains(account))
						activeAccounts.Add(account);

					// Scanning stops at 1000 selected items. firstItem then marks the account set
					// as incomplete, and both Reminder and Tag are hidden because support could
					// not be checked for every target.
					if (x == 1000)
					{
						firstItem = true;
						break;
					}
				}

				// Only a single selected item feeds the current-reminder line; with several
				// selected, item stays null.
				if (x == 1)
					item = this.SelectedItems.First();
			}
			else
			{
				item = current;
				if (item.Folder.Account is Accounts.ISchedulingAccount account && !activeAccounts.Contains(account))
					activeAccounts.Add(account);
			}

			// The target's next reminder is shown in local time at the top of the drop-down. That
			// line and its separator are hidden when there is no single target or the target has
			// no reminder.
			if (item == null || !item.HasReminder)
			{
				this.menuItem_Context_Reminder_CurrentSetting.Visible = false;
				this.menuItem_Context_Reminder_CurrentSettingSeparator.Visible = false;
			}
			else
			{
				this.menuItem_Context_Reminder_CurrentSetting.Visible = true;
				this.menuItem_Context_Reminder_CurrentSettingSeparator.Visible = true;
				this.menuItem_Context_Reminder_CurrentSetting.Text = item.NextReminder.ToLocalTime().DateTimeToString();
			}

			// Protoze pro vice polozek proste nepocitam tolik veci, tak neumim dat definice podle unsupported.
			this.menuItem_Context_Reminder.Visible = !firstItem &&
													 !activeAccounts.Any(a => a.UnsupportedTaskFields.HasFlag(UnsupportedFields.Reminder));

			// Zase same pro tag.
			this.menuItem_Context_Tag.Visible = !firstItem &&
													 !activeAccounts.Any(a => a.UnsupportedTaskFields.HasFlag(UnsupportedFields.CategoryNames));
        }

		/// <summary>
		/// Calls EnsureVisible on the grid after collapsing all groups, and the expand handler
		/// below does the same.
		/// </summary>
		private void menuItem_GroupHeader_CollapseAll_Click(object sender, EventArgs e)
        {
            DataGrid.CollapseAll();
            DataGrid.EnsureVisible();
        }

        private void menuItem_GroupHeader_ExpandAll_Click(object sender, EventArgs e)
        {
            DataGrid.ExpandAll();
            DataGrid.EnsureVisible();
        }

        /// <summary>
        /// The row menu and the group header menu export items pass identical arguments to
        /// ExportWithGUI for each format; HTML export uses the XHTML format.
        /// </summary>
        private void menuItem_Context_Export_ExportToCSV_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
        }

        private void menuItem_Context_Export_ExportToHTML_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.XHTML, true);
        }

        private void toolStripGroupMenuItemExportToCSV_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
        }

        private void toolStripGroupMenuItemExportToHTML_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.XHTML, true);
        }

        /// <summary>
        /// New Task is enabled only while a folder for new items is set.
        /// </summary>
        private void menuStripNoDataLocationContext_Opening(object sender, CancelEventArgs e)
        {
            this.menuItem_NoData_NewTask.Enabled = FolderNew != null;
        }

		/// <summary>
		/// ActiveItems is copied before the loop, so the loop walks a fixed list even if the
		/// UserStatus setter changes the original collection. The other status handlers below
		/// follow the same pattern.
		/// </summary>
		private void menuItem_Context_Status_InProgress_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.InProgress;
		}

		private void menuItem_Context_Status_NotStarted_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.NotStarted;
		}

		private void menuItem_Context_Status_Completed_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.Completed;
		}

		private void menuItem_Context_Status_Deferred_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.Deferred;
		}

		private void menuItem_Context_Status_WaitingOnSomeoneElse_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.WaitingOnSomeoneElse;
		}

		/// <summary>
		/// Handles every click in the Reminder drop-down, and ignores items without a TimeSpan tag.
		/// The -1 tick sentinel dismisses the reminder on each target that has one. Any other span
		/// sets every target's reminder to the same moment, now plus the span. Example: In 3 Hours
		/// clicked at 14:10 sets 17:10 local time.
		/// </summary>
		private void MenuItem_Context_Reminder_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			TimeSpan timeSpan;
			object tag = e.ClickedItem.Tag;
			if (tag is TimeSpan span)
			{
				timeSpan = span;
				if (timeSpan.Ticks == -1)
				{
					foreach (var task in new List<TaskItem>(ActiveItems))
					{
						if (task.HasReminder)
						{
							task.DismissReminder();
						}
					}
				}
				else
				{
					var date = DateTime.Now + timeSpan;
					foreach (var task in new List<TaskItem>(ActiveItems))
					{
						task.NextReminderLocal = date;
					}
				}
			}
		}

		/// <summary>
		/// The Today tag is recomputed on each opening as the span until 18:00 today, so a click
		/// lands at about 18:00. The item is shown only when 18:00 is at least one hour away. At
		/// 15:00 the tag is 3 hours and the item shows; at 17:30 it is hidden, because 18:00 comes
		/// before 18:30.
		/// </summary>
		private void menuItem_Context_Reminder_DropDownOpening(object sender, EventArgs e)
		{
			this.menuItem_Context_Reminder_Today.Tag = DateTime.Now.Date.AddHours(18) - DateTime.Now;
			this.menuItem_Context_Reminder_Today.Visible = DateTime.Now.Date.AddHours(18) >= DateTime.Now.AddHours(1);
		}

        /// <summary>
        /// Grid behaviour for task rows. It keeps the owning control so it can reach its grid,
        /// folder and popup, and it handles the events the base class routes to it.
        /// </summary>
        protected class TaskItemBehaviour : ItemBehaviour
        {
            #region UIScheduleStatus

            /// <summary>
            /// Wraps a status so the status drop-down can bind to a localized Caption.
            /// </summary>
            class UIScheduleStatus
            {
                public UIScheduleStatus(ScheduleStatus status)
                {
                    Status = status;
                }

                public ScheduleStatus Status { get; private set; }

                public string Caption
                {
                    get { return CommonOperations.MapScheduleStatusToTaskStatus(Status); }
                }
            }

            #endregion

            private controlTasks parentControl;

            /// <summary>
            /// The five statuses offered in the UserStatus column's drop-down, in display order;
            /// OnNeedMasterDetailDataSource hands this list to the inner grid.
            /// </summary>
            private BindableList<UIScheduleStatus> listScheduleStatus;

            public TaskItemBehaviour(controlTasks parentControl)
            {
                this.parentControl = parentControl;

                // Colour and tooltip requests are subscribed directly on the grid rather than
                // handled through overrides.
                parentControl.DataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
                parentControl.DataGrid.CellNeedToolTip += DataGrid_CellNeedToolTip;

                listScheduleStatus = new BindableList<UIScheduleStatus>();
                listScheduleStatus.Add(new UIScheduleStatus(ScheduleStatus.NotStarted));
                listScheduleStatus.Add(new UIScheduleStatus(ScheduleStatus.InProgress));
                listScheduleStatus.Add(new UIScheduleStatus(ScheduleStatus.Completed));
                listScheduleStatus.Add(new UIScheduleStatus(ScheduleStatus.Deferred));
                listScheduleStatus.Add(new UIScheduleStatus(ScheduleStatus.WaitingOnSomeoneElse));
            }

            /// <summary>
            /// Requests tasks over the widest possible time interval, with RecurringItemType.Item
            /// and the grid's sort fields.
            /// </summary>
            public override ICollectionView<TaskItem> CreateView(Storage.Application.IViewProvider viewProvider, Storage.Views.IUIDispatcher dispatcher,
                                                                 CancellationToken cancellationToken,
                                                                 params SortField[] sortFields)
            {
                return viewProvider.CreateTaskView(dispatcher, cancellationToken,
                                                   new[] { new TimeInterval(DateTime.MinValue, DateTime.MaxValue) },
                                                   RecurringItemType.Item, sortFields);
            }

            /// <summary>
            /// Returns null for any kind other than Tasks and TasksWithFolder. The all flag adds
            /// the optional columns, and Folder and the account icon are also added for
            /// TasksWithFolder. The default sort is Start, then Summary, both with SortOrder.None.
            /// </summary>
            public override ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
            {
                if (kind == ColumnConfigKind.Tasks || kind == ColumnConfigKind.TasksWithFolder)
                {
                    var list = new List<ColumnItem>();

                    list.Add(new ColumnItem(ColumnList.Status, 22));
                    list.Add(new ColumnItem(ColumnList.Attachment, 22));
                    list.Add(new ColumnItem(ColumnList.Recurring, 22));

                    list.Add(new ColumnItem(ColumnList.Summary, 220));

                    if (all)
                        list.Add(new ColumnItem(ColumnList.Location, 160));

                    if (all)
                        list.Add(new ColumnItem(ColumnList.Reminder, 22));

                    // The Start column item is built even when it is not added, because its Name
                    // is still the first default sort key.
                    var start = new ColumnItem(ColumnList.Start, 120);

                    if (all)
                        list.Add(start);

                    list.Add(new ColumnItem(ColumnList.Due, 120));
                    list.Add(new ColumnItem(ColumnList.UserStatus, 70));

                    if (all)
                        list.Add(new ColumnItem(ColumnList.Completed, 120));

                    if (all)
                        list.Add(new ColumnItem(ColumnList.Percent, 70));

                    if (all)
                        list.Add(new ColumnItem(ColumnList.Description, 260));

                    if (all)
                        list.Add(new ColumnItem(ColumnList.Created, 120));

                    if (all)
                        list.Add(new ColumnItem(ColumnList.Updated, 120));

                    list.Add(new ColumnItem(ColumnList.Category, 60));

                    if (kind == ColumnConfigKind.TasksWithFolder || all)
                        list.Add(new ColumnItem(ColumnList.Folder, 150));

                    list.Add(new ColumnItem(ColumnList.Flag, 22));

                    if (all)
                        list.Add(new ColumnItem(ColumnList.AccountName, 120));

                    if (all || kind == ColumnConfigKind.TasksWithFolder)
                        list.Add(new ColumnItem(ColumnList.Account, 24));

                    return new ColumnConfig(kind, list.ToArray(), new string[] { start.Name, ColumnList.Summary }, new[] { SortOrder.None, SortOrder.None }, multiline);
                }

                return null;
            }

            /// <summary>
            /// Creates the column for a known name and then sets its header images; an unknown name
            /// throws ArgumentOutOfRangeException.
            /// </summary>
            public override DataGridColumn CreateDataGridColumn(string name)
            {
                DataGridColumn column;
                List<DataGridGroupInterval> intervals;

                switch (name)
                {
                    case ColumnList.Summary:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Summary, 260);
                        column.Binding = "Summary";
                        column.EditMode = EditModeType.Edit;
                        column.UseGroups = false;

                        break;

                    case ColumnList.Description:

                        column = new DataGridColumn(name, RenriVel.Resources.UI.Forms.Notes, 260);
                        column.Binding = "Description";
                        column.EditMode = EditModeType.Edit;
                        column.UseGroups = false;
                        column.UseCustomBinding = true;

                        break;

                    case ColumnList.Location:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Location, 260);
                        column.Binding = "Location";
                        column.EditMode = EditModeType.Edit;

                        break;

                    case ColumnList.Percent:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Percent, 70);
                        column.EditMode = EditModeType.Edit;
                        column.Binding = "PercentComplete";

                        // Percent groups are listed in ascending order of their boundary, each
                        // with its own label, and end with a null boundary labelled Completed.
                        intervals = new List<DataGridGroupInterval>();
                        intervals.Add(new DataGridGroupInterval(1, RenriVel.Resources.UI.Controls_base.NoProgress));
                        intervals.Add(new DataGridGroupInterval(51, RenriVel.Resources.UI.Controls_base.PartiallyCompleted));
                        intervals.Add(new DataGridGroupInterval(86, RenriVel.Resources.UI.Controls_base.MoreThanHalfCompleted));
                        intervals.Add(new DataGridGroupInterval(100, RenriVel.Resources.UI.Controls_base.AlmostCompleted));
                        intervals.Add(new DataGridGroupInterval(null, RenriVel.Resources.UI.Controls_base.Completed));

                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Interval;

                        break;

                    case ColumnList.Start:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Start, 70);
                        // Start and Due bind to local times and show short dates with the "d"
                        // format. Due uses the future-date group intervals, while Start uses the
                        // general local-date ones.
                        column.Binding = "StartLocal";
                        column.DateTimeFormat = "d";
                        column.EditMode = EditModeType.Edit;
                        column.GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate();
                        column.GroupTextType = DataGridGroupTextType.Interval;

                        break;

                    case ColumnList.Due:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Due, 70);
                        column.Binding = "EndLocal";
                        column.DateTimeFormat = "d";
                        column.EditMode = EditModeType.Edit;
                        column.GroupIntervals = DataGridGroup.GetGroupIntervalsForFutureLocalDate();
                        column.GroupTextType = DataGridGroupTextType.Interval;

                        break;

                    case ColumnList.Completed:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Completed, 70);
                        // Completed and Created group by universal-date intervals, whereas Updated
                        // below groups by local-date intervals.
                        column.Binding = "Completed";
                        column.DateTimeFormat = "d";
                        column.EditMode = EditModeType.Edit;
                        column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
                        column.GroupTextType = DataGridGroupTextType.Interval;

                        break;

                    case ColumnList.Created:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Created, 70);
                        column.Binding = "Created";
                        column.DateTimeFormat = "g";
                        column.EditMode = EditModeType.ReadOnly;
                        column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
                        column.GroupTextType = DataGridGroupTextType.Interval;

                        break;

                    case ColumnList.AccountName:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.AccountName, 90);
                        column.EditMode = EditModeType.Disabled;
                        column.GroupTextType = DataGridGroupTextType.Text;

                        break;

                    case ColumnList.Account:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.AccountIcon, 24);
                        column.GroupTextType = DataGridGroupTextType.Text;
                        column.EditMode = EditModeType.Disabled;
                        column.UseFixedWidth = true;
                        column.DisplayMode = DataGridColumn.DisplayModeType.Image;
                        column.UseBindingImages = true;
                        column.ContentVerticalAlign = VerticalAlignment.Middle;

                        break;

                    case ColumnList.Status:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Completed, 24);
                        column.EditMode = EditModeType.Edit;
                        column.DisplayMode = DataGridColumn.DisplayModeType.Image;
                        column.HorizontalAlign = HorizontalAlignment.Center;
                        column.ContentHorizontalAlign = HorizontalAlignment.Center;
                        column.ContentVerticalAlign = VerticalAlignment.Middle;

                        // The completion column is a checkbox bound to IsCompleted, so clicking
                        // the cell edits completion directly.
                        column.SetBindingCheckBox("IsCompleted");

                        column.AllowSelection = false;
                        column.UseFixedWidth = true;

                        intervals = new List<DataGridGroupInterval>();
                        intervals.Add(new DataGridGroupInterval(0L, RenriVel.Resources.UI.Controls_base.NotCompleted));
                        intervals.Add(new DataGridGroupInterval(null, RenriVel.Resources.UI.Controls_base.Completed));
                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Value;

                        break;

                    case ColumnList.Recurring:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Recurring, 24);
                        column.EditMode = EditModeType.Disabled;
                        column.DisplayMode = DataGridColumn.DisplayModeType.Image;
                        column.HorizontalAlign = HorizontalAlignment.Center;
                        column.ContentHorizontalAlign = HorizontalAlignment.Center;
                        column.ContentVerticalAlign = VerticalAlignment.Middle;

                        column.AllowSelection = false;
                        column.UseFixedWidth = true;

                        intervals = new List<DataGridGroupInterval>();
                        intervals.Add(new DataGridGroupInterval(0L, RenriVel.Resources.UI.Controls_base.NotRecurring));
                        intervals.Add(new DataGridGroupInterval(null, RenriVel.Resources.UI.Controls_base.Reccurring));
                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Value;

                        break;

                    case ColumnList.Attachment:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Attachment, 24);
                        column.EditMode = EditModeType.Disabled;
                        column.DisplayMode = DataGridColumn.DisplayModeType.Image;
                        column.HorizontalAlign = HorizontalAlignment.Center;
                        column.ContentHorizontalAlign = HorizontalAlignment.Center;
                        column.ContentVerticalAlign = VerticalAlignment.Middle;

                        column.AllowSelection = false;
                        column.UseFixedWidth = true;

                        intervals = new List<DataGridGroupInterval>();
                        intervals.Add(new DataGridGroupInterval(0L, RenriVel.Resources.UI.Controls_base.NoAttachments));
                        intervals.Add(new DataGridGroupInterval(null, RenriVel.Resources.UI.Controls_base.WithAtachments));
                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Value;

                        break;

                    case ColumnList.Reminder:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Reminder, 22);
                        column.EditMode = EditModeType.Disabled;
                        column.DisplayMode = DataGridColumn.DisplayModeType.Image;
                        column.HorizontalAlign = HorizontalAlignment.Center;
                        column.ContentHorizontalAlign = HorizontalAlignment.Center;
                        column.ContentVerticalAlign = VerticalAlignment.Middle;

                        column.AllowSelection = false;
                        column.UseFixedWidth = true;

                        intervals = new List<DataGridGroupInterval>();
                        intervals.Add(new DataGridGroupInterval(0L, RenriVel.Resources.UI.Controls_base.NoReminder));
                        intervals.Add(new DataGridGroupInterval(null, RenriVel.Resources.UI.Controls_base.HasReminder));
                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Value;

                        break;

                    case ColumnList.Flag:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Flag, 22);
                        column.DisplayMode = DataGridColumn.DisplayModeType.Image;
                        column.HorizontalAlign = HorizontalAlignment.Center;
                        column.ContentHorizontalAlign = HorizontalAlignment.Center;
                        column.ContentVerticalAlign = VerticalAlignment.Middle;
                        column.AllowSelection = false;
                        column.EditMode = EditModeType.Edit;
                        column.UseFixedWidth = true;

                        intervals = new List<DataGridGroupInterval>();
                        // Flag groups follow the same two-interval pattern as the other image
                        // columns, a 0 boundary followed by a null catch-all.
                        intervals.Add(new DataGridGroupInterval(0L, RenriVel.Resources.UI.Controls_base.Flagged));
                        intervals.Add(new DataGridGroupInterval(null, RenriVel.Resources.UI.Controls_base.NoFlag));
                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Value;

                        break;

                    case ColumnList.Category:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Tag, 90);

                        column.EditMode = EditModeType.Edit;
                        column.EditStyle = EditStyleType.CheckBoxes;

                        // Categories sort by their localized names through SortFieldCallback, and
                        // are edited with a custom checkbox control.
                        column.Binding = "Categories";
                        column.GroupTextType = DataGridGroupTextType.Text;
                        column.SortFieldCallback = Categories.CommonOperations.LocalizeCategories;

                        column.UseGroups = true;

                        column.UseCustomEditControl = true;
                        column.CellSpacing = new Padding(2, 1, 2, 1);

                        break;

                    case ColumnList.Folder:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Folder, 150);
                        column.Binding = "Folder.DisplayName";
                        column.EditMode = EditModeType.Disabled;
                        column.GroupTextType = DataGridGroupTextType.Text;

                        break;

                    case ColumnList.Updated:

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Updated, 120);
                        column.Binding = "LastModified";
                        column.DateTimeFormat = "g";
                        column.EditMode = EditModeType.ReadOnly;
                        column.GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate();
                        column.GroupTextType = DataGridGroupTextType.Interval;

                        break;

                    case ColumnList.UserStatus:

                        // UserStatus is edited through a master-detail drop-down: the inner column
                        // shows UIScheduleStatus.Caption, and listScheduleStatus supplies its
                        // rows.
                        var intervalStatusColumn = new DataGridColumn(ColumnList.Status, 200);
                        intervalStatusColumn.Binding = "Caption";

                        List<DataGridColumn> masterDetailColumns = new List<DataGridColumn>();
                        masterDetailColumns.Add(intervalStatusColumn);

                        column = new DataGridColumn(name, RenriVel.Resources.UI_base.Status, 120);
                        column.Binding = "UserStatus";
                        column.UseCustomBinding = true;
                        column.EditMode = EditModeType.Edit;
                        column.GroupTextType = DataGridGroupTextType.Text;

                        column.UseGroups = true;

                        column.SetMasterDetailMode(masterDetailColumns, ColumnList.Status, "Caption");

                        break;

                    default:

                        throw new ArgumentOutOfRangeException(nameof(name));
                }

                // Images are set last here, and Scale sets them again, so that they match the
                // current scaling.
                setColumnImages(column);

                return column;
            }

            public override string GetFontSelectionBindingProperty()
            {
                return "IsCompleted";
            }

            /// <summary>
            /// Only the Account column gets a per-row image: the account avatar at 16x16, scaled
            /// for this control.
            /// </summary>
            public override Image GetCellImage(int rowIndex, DataGridColumn column, TaskItem task)
            {
                if (column.Name == ColumnList.Account)
                {
                    return RenriVel.Accounts.AccountUtils.GetAccountAvatar(task, ScaleUtils.Scale(parentControl, new Size(16, 16)));
                }

                return null;
            }

            /// <summary>
            /// Returns the texts this behaviour computes itself; any other column gets an empty
            /// string.
            /// </summary>
            public override string GetCellText(int rowIndex, DataGridColumn column, TaskItem task)
            {
                switch (column.Name)
                {
                    case ColumnList.Description:

                        // CRLF is replaced before LF, so a Windows line break becomes one space
                        // rather than two.
                        return HtmlConversion.HtmlConversion.MakePlainTextFromHtml(task.Description)
                                                            .Replace("\r\n", " ")
                                                            .Replace("\n", " ");
                    case ColumnList.Created:

                        // Created uses a fixed day-month-year pattern with the invariant culture,
                        // so it does not depend on the user's locale.
                        return task.Created.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);

                    case ColumnList.AccountName:

                        return RenriVel.Accounts.AccountUtils.GetAccountName(task);

                    case ColumnList.Category:

                        // Category names are resolved against the owning control's Folder.
                        return Categories.CommonOperations.GetCategoryDisplayNames(task, parentControl.Folder);

                    case ColumnList.UserStatus:

                        return CommonOperations.MapScheduleStatusToTaskStatus(task.UserStatus);

                    default:

                        return string.Empty;
                }
            }

            /// <summary>
            /// Maps column names to storage sort fields. Account and AccountName share a field, and
            /// unknown names fall back to Start.
            /// </summary>
            public override SortField GetSortField(string columnName)
            {
                switch (columnName)
                {
                    case "Start": return ScheduleSort.Start;
                    case "Due": return ScheduleSort.End;
                    case "Completed": return TaskSort.Completed;
                    case "Description": return ScheduleSort.Description;
                    case "Location": return ScheduleSort.Location;
                    case "Summary": return ScheduleSort.Summary;
                    case "Percent": return TaskSort.PercentComplete;
                    case "Created": return ScheduleSort.Created;
                    case "Account":
                    case "AccountName": return ScheduleSort.Account;
                    case "Category": return TaskSort.GetCategorySort(Categories.CommonOperations.LocalizeCategoryName);
                    case "Reminder": return TaskSort.HasReminder;
                    case "Attachment": return TaskSort.HasAttachments;
                    case "Recurring": return ScheduleSort.Type;
                    case "Flag": return ScheduleSort.Flagged;
                    case "Folder": return ScheduleSort.Folder;
                    case "Status": return TaskSort.IsCompleted;
                    case "Updated": return ScheduleSort.Updated;
                    case "UserStatus": return TaskSort.Status;

                    default: return ScheduleSort.Start;
                }
            }

            /// <summary>
            /// The first row of a group stands in for the whole group. Columns not listed in the
            /// switch keep the grid's own title.
            /// </summary>
            public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
            {
                var id = (TaskItem)e.Group.DataSource[0];
                switch (e.Column.Name)
                {
                    case ColumnList.Category:
                        e.Text = Categories.CommonOperations.GetCategoryDisplayNames(id, null);
                        break;

                    case ColumnList.Folder:
                        e.Text = id.Folder.DisplayPath;
                        break;

                    case ColumnList.Account:
                    case ColumnList.AccountName:
                        e.Text = RenriVel.Accounts.AccountUtils.GetAccountName(id);
                        break;

                    case ColumnList.UserStatus:
                        e.Text = CommonOperations.MapScheduleStatusToTaskStatus(id.UserStatus);
                        break;
                }
            }

            public override void OnOpen(object sender, EventArgs e)
            {
                parentControl.Open(false);
            }

            public override void OnKeyDown(object sender, KeyEventArgs e)
            {
                base.OnKeyDown(sender, e);

                // Space toggles completion only if the base did not handle the key, exactly one
                // item is selected and a task is focused.
                if (!e.Handled && e.KeyCode == Keys.Space)
                {
                    if (parentControl.SelectedItems.Any(x => true)
                        && parentControl.SelectedItems.ElementAtOrDefault(1) == null
                        && parentControl.FocusedTask != null)
                    {
                        ((TaskItem)parentControl.FocusedTask).IsCompleted = !((TaskItem)parentControl.FocusedTask).IsCompleted;
                    }
                }
            }

            /// <summary>
            /// The grouping choice is saved under UseGroupsInTasksView, and ReloadSettings reads it
            /// back with grouping on by default.
            /// </summary>
            public override void OnUseGroupsChanged(bool useGroups)
            {
                RenriVel.Program.Settings.SetValue("UseGroupsInTasksView", useGroups);
            }

            public override void OnSetPropertyError(object sender, DataGridSetPropertyErrorHandlerEventArgs e)
            {
                // Shows the message of the reported exception's inner exception as an error box.
                RenriVel.Common.UI.MessageBox.Show(e.Exception.InnerException.Message,
                    RenriVel.Resources.UI.Forms.ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            /// <summary>
            /// Only the UserStatus column gets a drop-down source, the fixed status list built in
            /// the constructor.
            /// </summary>
            public override void OnNeedMasterDetailDataSource(object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
            {
                if (e.Column.Name == ColumnList.UserStatus)
                {
                    e.MasterDetailDataGrid.SetDataSource(listScheduleStatus);
                }
            }

            public override Storage.Application.ItemType CategoryParentType
            {
                get { return Storage.Application.ItemType.Task; }
            }

            public override BaseDataObject GetDataObject(IEnumerable<TaskItem> items)
            {
                return ScheduleDataObject.Create(items);
            }

            public override void ReloadSettings()
            {
                this.parentControl.DataGrid.UseGroups = RenriVel.Program.Settings.GetValue("UseGroupsInTasksView", true);
            }

            /// <summary>
            /// After the base scaling, images are reapplied to every column so their sizes follow
            /// the new scale.
            /// </summary>
            public override void Scale()
            {
                base.Scale();

                foreach (var item in parentControl.DataGrid.Columns)
                {
                    setColumnImages(item);
                }
            }

            /// <summary>
            /// The foreground colour of a categorizable row comes from PaintUtils, which is given
            /// the grid's back colour and the colour proposed so far.
            /// </summary>
            private void DataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
            {
                if (e.BoundObject is ICategorizableItem)
                {
                    e.Color = PaintUtils.GetCategorizableItemColorForDataGrid((ICategorizableItem)e.BoundObject,
                        this.parentControl.DataGrid.BackColor, e.Color);
                }
            }

            /// <summary>
            /// Sets header images, plus per-value images for columns that show state. Recurring
            /// uses one image for all three recurring types. Flag shows a coloured flag when
            /// Flagged is true and a grey one otherwise.
            /// </summary>
            private void setColumnImages(DataGridColumn column)
            {
                switch (column.Name)
                {
                    case ColumnList.Status:

                        column.Image = MultiResImageResources.TaskGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false);

                        break;

                    case ColumnList.Recurring:

                        var recurrenceImage = MultiResImageResources.RepeatGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false);

                        column.Image = recurrenceImage;
                        var images = new Dictionary<object, Bitmap>();
                        images.Add(RecurringItemType.Occurrence, recurrenceImage);
                        images.Add(RecurringItemType.Exception, recurrenceImage);
                        images.Add(RecurringItemType.Item, recurrenceImage);
                        column.SetBindingImage("Type", images);

                        break;

                    case ColumnList.Attachment:

                        column.Image = MultiResImageResources.AttachmentGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false);
                        column.SetBindingImage("HasAttachments", MultiResImageResources.AttachmentGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false));

                        break;

                    case ColumnList.Reminder:

                        column.Image = MultiResImageResources.ReminderGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false);
                        column.SetBindingImage("HasReminder", MultiResImageResources.ReminderGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false));

                        break;

                    case ColumnList.Flag:

                        column.Image = MultiResImageResources.FlagGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false);
                        column.SetBindingImage("Flagged",
                                               MultiResImageResources.Flag.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false),
                                               MultiResImageResources.FlagGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false));

                        break;

                    case ColumnList.Account:

                        column.Image = MultiResImageResources.ContactGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false);

                        break;
                }
            }

            /// <summary>
            /// Builds the draft task for the add-new row. Optional settings prefill the start with
            /// today at midnight and the due time with today at 23:59:59; otherwise both are
            /// DateTime.MinValue. Example: at 14:00 the start becomes 00:00 and the due time
            /// 23:59:59 of the same day.
            /// </summary>
            public override object OnNeedItemToAdd()
            {
                DateTime start = Program.Settings.GetValue("TasksAutofillStart", false) ? DateTime.Now.Date : DateTime.MinValue;
                DateTime send = Program.Settings.GetValue("TasksAutofillSend", false) ? DateTime.Now.Date.AddDays(1).AddSeconds(-1) : DateTime.MinValue;

				// The reminder advance comes from the new-item folder's default; with no folder,
				// null is passed. A null result becomes DateTime.MaxValue in the composer.
				var reminderAdvance = CommonOperations.CalculateReminderAdvance(parentControl.FolderNew?.DefaultTaskReminderAdvance);

				return new TaskItem(new TaskComposer(null, null, DateTime.UtcNow, DateTime.SpecifyKind(start, DateTimeKind.Unspecified), start.ToUniversalTime(), TimeZoneInfo.Local,
                                                                           DateTime.SpecifyKind(send, DateTimeKind.Unspecified), send.ToUniversalTime(), TimeZoneInfo.Local, DateTime.MaxValue,
																		   0, ScheduleStatus.NotStarted, string.Empty, string.Empty, string.Empty, null, new string[] { }, null,
                                                                           string.Empty, null, ScheduleClass.None, ScheduleTransparency.Unknown, new TimeSpan(-1),
																		   reminderAdvance?.ToUniversalTime() ?? DateTime.MaxValue, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local,
																		   new RenriVel.Attachments.IAttachment[0], DateTime.MinValue));
            }

            /// <summary>
            /// Stores the new task in FolderNew when one is set and shows the saved notice; the
            /// item is returned in both cases.
            /// </summary>
            public override object OnAddingNewItem(object itemToAdd)
            {
                if (parentControl.FolderNew != null)
                {
                    parentControl.FolderNew.TaskItems.Add((TaskItem)itemToAdd);

					parentControl.taskSavedPopup.RunAnimation(RenriVel.Resources.UI.Controls_base.TaskSaved, false);
				}

				return itemToAdd;
            }

			public override void OnValueChanged(object sender, DataGridValueChangedEventArgs e)
			{
				base.OnValueChanged(sender, e);

				// Only edits on a real row, with a non-negative index, show the saved notice.
				if(e.RowIndex > -1)
					parentControl.taskSavedPopup.RunAnimation(RenriVel.Resources.UI.Controls_base.TaskSaved, false);
			}

			/// <summary>
			/// A swipe on a group header acts on every task in the group, and a swipe on a row acts
			/// on that task alone; any other bound object is ignored.
			/// </summary>
			public override void RowSwipeActionPerformed(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRowSwipeActionEventArgs e)
			{
				base.RowSwipeActionPerformed(sender, e);

				IEnumerable<TaskItem> items = null;
				if (e.BoundObject is Common.UI.Controls.ControlDataGrid.DataGridGroup)
				{
					items = ((Common.UI.Controls.ControlDataGrid.DataGridGroup)e.BoundObject).DataSource.Cast<TaskItem>();
				}
				else if (e.BoundObject is TaskItem)
				{
					items = new List<TaskItem>() { (TaskItem)e.BoundObject };
				}

				if (items != null)
				{
					if (e.ActionTag is RowSwipeAction action)
					{
						switch (action)
						{
							case RowSwipeAction.Delete:
								// A swipe delete is never permanent and keeps the confirmation
								// prompt.
								parentControl.Delete(items, false, false);
								break;
							case RowSwipeAction.MarkAsCompleted:
								// Completion toggles as a block: if every target is already
								// completed they all become not completed, otherwise they all
								// become completed. Example: two done and one open gives three
								// done.
								bool allIsCompleted = true;
								foreach (var item in items)
								{
									if (!item.IsCompleted)
									{
										allIsCompleted = false;
										break;
									}
								}

								foreach (var item in items)
								{
									item.IsCompleted = !allIsCompleted;
								}
								break;
						}
					}
				}
			}

			public override void RowSwipeStart(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRowSwipeEventArgs e)
			{
				// A left swipe reads TasksSwipeLeftAction with default 1, and a right swipe reads
				// TasksSwipeRightAction with default 0.
				var actionDef = (RowSwipeAction)(e.SwipeDirection == Common.UI.Controls.ControlDataGrid.ControlDataGrid.RowSwipeDirection.Left ?
										   Program.Settings.GetValue("TasksSwipeLeftAction", 1) :
										   /* RowSwipeDirection.Right */ Program.Settings.GetValue("TasksSwipeRightAction", 0));
				// A setting that casts to None selects mark as completed; any other value selects
				// delete.
				var action = actionDef == RowSwipeAction.None ? RowSwipeAction.MarkAsCompleted : RowSwipeAction.Delete;

				SetSwipe(sender, e, action, null);
			}

			/// <summary>
			/// Only the Account column gets a custom tooltip, the account name of the row's task,
			/// with no text for other bound objects.
			/// </summary>
			private void DataGrid_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
			{
				switch (e.Column.Name)
				{
					case ColumnList.Account:
						e.Text = e.BoundObject is TaskItem task ? RenriVel.Accounts.AccountUtils.GetAccountName(task) : null;
						e.Action = CustomToolTipAction.ShowDefault;
						break;
				}
			}
		}
    }
}
