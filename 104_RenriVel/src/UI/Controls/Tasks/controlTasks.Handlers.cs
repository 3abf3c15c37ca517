using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Accounts;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Schedule.Query;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.Tasks
{
	/// <summary>
	/// The context-menu handlers the designer wires up: new task, status, reminder, delete, print
	/// and export.
	/// </summary>
	public partial class controlTasks
	{
		private void menuItem_NoData_NewTask_Click(object sender, EventArgs e)
		{
			UIUtils.ShowNewTask(UIUtils.FindMainForm(this));
		}

		private void menuStripNoDataLocationContext_Opening(object sender, CancelEventArgs e)
		{
			// A new task needs a target folder, so the entry is disabled without one.
			this.menuItem_NoData_NewTask.Enabled = FolderNew != null;
		}

		private void menuItem_Context_Delete_Click(object sender, EventArgs e)
		{
			Delete(false, true, UIUtils.IsFusePressed);
		}

		private void menuItem_Context_Print_Click(object sender, EventArgs e)
		{
			PrintAll(true);
		}

		private void menuItem_Context_PrintSelected_Click(object sender, EventArgs e)
		{
			Print(true, true);
		}

		private void menuItem_Context_Export_ExportToCSV_Click(object sender, EventArgs e)
		{
			ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
		}

		// The status handlers copy the items first, so the loop walks a snapshot that changes to
		// ActiveItems during the update cannot disturb.
		private void menuItem_Context_Status_InProgress_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.InProcess;
		}

		private void menuItem_Context_Status_NotStarted_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.NoStatus;
		}

		private void menuItem_Context_Status_Completed_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.Completed;
		}

		/// <summary>
		/// Marks the selected tasks as completed (the main window's command).
		/// </summary>
		public void MarkAsCompleted()
		{
			foreach (TaskItem item in new List<TaskItem>(SelectedItems))
				item.UserStatus = ScheduleStatus.Completed;
		}

		/// <summary>
		/// Shows the stored show-completed setting on its item and lists the tags of the shown tasks.
		/// </summary>
		private void menuStripFilterContext_Opening(object sender, CancelEventArgs e)
		{
			menuItem_Filter_ShowCompleted.Checked = Program.Settings.ShowCompletedTasksInAll;
			OnMenuStripFilterContext_Opening(menuStripFilterContext, menuItem_Filter_Tag,
				(folder, ct) => folder.CreateTaskView(this, ct, new[] { new RenriVel.Schedule.Recurrence.TimeInterval(DateTime.MinValue, DateTime.MaxValue) }));
		}

		private void menuItem_Context_Status_Deferred_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.Deferred;
		}

		private void menuItem_Context_Status_WaitingOnSomeoneElse_Click(object sender, EventArgs e)
		{
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.UserStatus = ScheduleStatus.WaitingOnOthers;
		}

		private void MenuItem_Context_Reminder_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Tag is TimeSpan timeSpan)
			{
				// A tick count of -1 marks the "no reminder" entry: it dismisses the reminders of the
				// tasks that have one. Other spans are offsets from now, read once so every task
				// gets the same instant.
				if (timeSpan.Ticks == -1)
				{
					foreach (var task in new List<TaskItem>(ActiveItems))
					{
						if (task.HasReminder)
							task.DismissReminder();
					}
				}
				else
				{
					var date = DateTime.Now + timeSpan;
					foreach (var task in new List<TaskItem>(ActiveItems))
						task.NextReminderLocal = date;
				}
			}
		}

		private void menuItem_Context_Reminder_DropDownOpening(object sender, EventArgs e)
		{
			// The "today" entry aims at 18:00, so its offset is recomputed each time the submenu
			// opens; it is offered only while 18:00 is at least an hour away.
			this.menuItem_Context_Reminder_Today.Tag = DateTime.Now.Date.AddHours(18) - DateTime.Now;
			this.menuItem_Context_Reminder_Today.Visible = DateTime.Now.Date.AddHours(18) >= DateTime.Now.AddHours(1);
		}

		private void menuItem_Context_Export_ExportToHTML_Click(object sender, EventArgs e)
		{
			ExportWithGUI(ControlDataGrid.ExportFormat.HTML, true);
		}

		private void toolStripGroupMenuItemExportToCSV_Click(object sender, EventArgs e)
		{
			ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
		}

		private void toolStripGroupMenuItemExportToHTML_Click(object sender, EventArgs e)
		{
			ExportWithGUI(ControlDataGrid.ExportFormat.HTML, true);
		}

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

		private void menuItem_Context_ShowAsICalendar_Click(object sender, EventArgs e)
		{
			// An occurrence is shown as its parent series.
			if (CurrentItem != null)
				formSource.CreateICalendarView(CurrentItem.ParentItem as IScheduleObject ?? CurrentItem).Show();
		}

		// The status filters follow the other fixed filters: a click on the checked entry clears
		// the filter, otherwise only this entry is checked and its status becomes the filter.
		private void menuItem_Filter_NotStarted_Click(object sender, EventArgs e)
		{
			applyStatusFilter(menuItem_Filter_NotStarted, ScheduleStatus.NoStatus, sender);
		}

		private void menuItem_Filter_InProgress_Click(object sender, EventArgs e)
		{
			applyStatusFilter(menuItem_Filter_InProgress, ScheduleStatus.InProcess, sender);
		}

		private void menuItem_Filter_Completed_Click(object sender, EventArgs e)
		{
			applyStatusFilter(menuItem_Filter_Completed, ScheduleStatus.Completed, sender);
		}

		private void applyStatusFilter(ToolStripMenuItem menuItem, ScheduleStatus status, object sender)
		{
			if (menuItem.Checked)
			{
				DismissFilter();
				return;
			}
			ResetFilterContextChecked();

			menuItem.Checked = true;
			ChangeFilter(new Filter(new StatusQuery(status), sender.GetToolStripMenuItemExText()));
		}

		private void menuItem_Context_Accepted_Click(object sender, EventArgs e)
		{
			// Clicking the reply that is already checked does nothing, so the same state is not
			// set again.
			if (this.menuItem_Context_Accepted.CheckState != CheckState.Checked)
				UI.Schedule.CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.Accepted);
		}

		private void menuItem_Context_Declined_Click(object sender, EventArgs e)
		{
			if (this.menuItem_Context_Declined.CheckState != CheckState.Checked)
				UI.Schedule.CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.Declined);
		}

		private void menuItem_Context_Tentative_Click(object sender, EventArgs e)
		{
			if (this.menuItem_Context_Tentative.CheckState != CheckState.Checked)
				UI.Schedule.CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.Tentative);
		}

		private void menuItem_Context_Completed_Click(object sender, EventArgs e)
		{
			if (this.menuItem_Context_Completed.CheckState != CheckState.Checked)
				UI.Schedule.CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.Completed);
		}

		private void menuItem_Context_InProgress_Click(object sender, EventArgs e)
		{
			if (this.menuItem_Context_InProgress.CheckState != CheckState.Checked)
				UI.Schedule.CommonOperations.AttendeeSetState(ActiveItems, StandardAttendeePartStatus.InProcess);
		}

		/// <summary>
		/// Serves both the row menu and the group-header menu, so it refreshes both tag submenus.
		/// </summary>
		private void menuStripContext_Opening(object sender, CancelEventArgs e)
		{
			menuItem_Context_Tag.RefreshState();
			menuItem_GroupHeader_Tag.RefreshState();

			// Sets the check states that the attendee click handlers read to skip a reply already
			// in place.
			UI.Schedule.CommonOperations.ContextMenuAttendeeUpdateState(ActiveItems, menuItem_Context_Accepted, menuItem_Context_Declined, menuItem_Context_Tentative, menuItem_Context_Completed, menuItem_Context_InProgress, menuItem_Context_SeparatorStatus);

			// The accounts behind the items the menu acts on: when any of them lacks reminders or
			// categories, the matching submenu is hidden. Scanning stops after 1000 selected items,
			// and the reminder and tag menus are hidden then.
			var activeAccounts = new HashSet<Accounts.ISchedulingAccount>();
			bool tooMany = false;
			TaskItem item = null;
			var current = this.CurrentItem;
			if (current == null || this.IsFocusedItemSelected)
			{
				int count = 0;
				foreach (var selected in this.SelectedItems)
				{
					count++;
					if (selected.Folder.Account is Accounts.ISchedulingAccount account)
						activeAccounts.Add(account);
					if (count == 1000)
					{
						tooMany = true;
						break;
					}
				}

				// The current reminder is shown only for a single selected task.
				if (count == 1)
					item = this.SelectedItems.First();
			}
			else
			{
				item = current;
				if (item.Folder.Account is Accounts.ISchedulingAccount account)
					activeAccounts.Add(account);
			}

			bool showCurrentReminder = item != null && item.HasReminder;
			this.menuItem_Context_Reminder_CurrentSetting.Visible = showCurrentReminder;
			this.menuItem_Context_Reminder_CurrentSettingSeparator.Visible = showCurrentReminder;
			if (showCurrentReminder)
			{
				// The first entry shows the task's next reminder in local time; it carries no
				// TimeSpan tag, so clicking it changes nothing.
				this.menuItem_Context_Reminder_CurrentSetting.Text = RenriVel.DateTimeUtils.DateTimeToString(item.NextReminder.ToLocalTime());
			}

			this.menuItem_Context_Reminder.Visible = !tooMany && !activeAccounts.Any(a => a.UnsupportedTaskFields.HasFlag(RenriVel.Schedule.Task.UnsupportedFields.Reminder));
			this.menuItem_Context_Tag.Visible = !tooMany && !activeAccounts.Any(a => a.UnsupportedTaskFields.HasFlag(RenriVel.Schedule.Task.UnsupportedFields.Category));
		}

		/// <summary>
		/// Saves the tasks the command acts on into one iCalendar file; an occurrence is saved as its
		/// series.
		/// </summary>
		public void SaveAs(bool fromContextMenu)
		{
			var items = fromContextMenu ? ActiveItems : SelectedItems;
			UI.Schedule.CommonOperations.SaveAs(items.Select(item => item.ParentItem as IScheduleObject ?? item));
		}

		private void menuItem_Context_Properties_Click(object sender, EventArgs e)
		{
			if (CurrentItem != null)
			{
				using var properties = new FormItemProperties(CurrentItem);
				properties.ShowDialog(this);
			}
		}

		private void contextMenuCalendar_DateSelected(object sender, DateRangeEventArgs e)
		{
			// The picked day becomes the due date of the tasks the menu acts on, due at its end.
			var due = e.Start.Date.AddDays(1).AddSeconds(-1);
			foreach (TaskItem item in new List<TaskItem>(ActiveItems))
				item.EndLocal = due;
			menuStripContext.Close();
		}
	}
}
