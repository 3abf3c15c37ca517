using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Schedule;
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
	}
}
