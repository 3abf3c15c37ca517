using System;
using System.Collections.Generic;
using System.Drawing;
using RenriVel.Abstractions.UI.Schedule;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.DataObjects;

namespace RenriVel.UI.Controls.Tasks
{
	public partial class controlTasks
	{
		/// <summary>
		/// The task list's grid hooks: drag data, the add-item row, the account texts, the category
		/// colours, the hover repaint and the column header images.
		/// </summary>
		protected partial class TaskItemBehaviour
		{
			public override BaseDataObject GetDataObject(IEnumerable<TaskItem> items)
			{
				return ScheduleDataObject.Create(items);
			}

			public override object OnNeedItemToAdd()
			{
				// With autofill on, a new task starts today and is due at the end of today. It is
				// composed as New > Task composes one (a recurrence rule, no status, the folder's
				// default reminder), so the store has every value it writes.
				DateTime start = Program.Settings.GetValue("TasksAutofillStart", false) ? DateTime.Now.Date : DateTime.MinValue;
				DateTime send = Program.Settings.GetValue("TasksAutofillSend", false) ? DateTime.Now.Date.AddDays(1).AddSeconds(-1) : DateTime.MinValue;
				var reminderAdvance = CommonOperations.CalculateReminderAdvance(parentControl.FolderNew?.DefaultTaskReminderAdvance);
				return new TaskItem(new TaskComposer(null, null, DateTime.UtcNow, DateTime.SpecifyKind(start, DateTimeKind.Unspecified), start.ToUniversalTime(), TimeZoneInfo.Local,
					DateTime.SpecifyKind(send, DateTimeKind.Unspecified), send.ToUniversalTime(), TimeZoneInfo.Local, DateTime.MaxValue,
					0, ScheduleStatus.NoStatus, string.Empty, string.Empty, string.Empty, null, new string[] { }, null,
					string.Empty, null, ScheduleClass.None, ScheduleTransparency.None, new TimeSpan(-1),
					reminderAdvance?.ToUniversalTime() ?? DateTime.MaxValue, DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local,
					new RenriVel.Attachments.IAttachment[0], DateTime.MinValue));
			}

			public override object OnAddingNewItem(object itemToAdd)
			{
				// Without a target folder the row is returned but not stored, and no saved popup runs.
				if (parentControl.FolderNew != null)
				{
					parentControl.FolderNew.TaskItems.Add((TaskItem)itemToAdd);
					parentControl.taskSavedPopup.RunAnimation(RenriVel.Resources.UI.Controls_base.TaskSaved, false);
				}

				return itemToAdd;
			}

			private void DataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
			{
				// Categorized rows take their category's colour against the grid background;
				// otherwise the incoming colour is kept.
				if (e.BoundObject is ICategorizableItem item)
					e.Color = PaintUtils.GetCategorizableItemColorForDataGrid(item, parentItemList.Folder, parentControl.DataGrid.BackColor, e.Color);
			}

			private void DataGrid_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
			{
				if (e.Column?.Name == AccountColumnName && e.BoundObject is TaskItem task)
				{
					e.Text = AccountUtils.GetAccountName(task) ?? string.Empty;
					e.Action = CustomToolTipAction.Show;
				}
			}

			private void DataGrid_HoveredRowChanged(object sender, DataGridHoveredRowChangedEventArgs e)
			{
				// Rows repaint as the mouse moves over them, so hover images follow it.
				if (e.OldHoveredRow >= 0)
					parentControl.DataGrid.Invalidate(parentControl.DataGrid.GetRowBoundaries(e.OldHoveredRow));
				if (e.HoveredRow >= 0)
					parentControl.DataGrid.Invalidate(parentControl.DataGrid.GetRowBoundaries(e.HoveredRow));
			}

			private void DataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
			{
				// The account name column has no binding; its text is the task's account name.
				if (e.Column?.Name == "AccountName" && e.BoundObject is TaskItem task)
					e.Value = AccountUtils.GetAccountName(task) ?? string.Empty;
			}

			private void setColumnImages(DataGridColumn column)
			{
				Size size = ScaleUtils.Scale(parentControl, new Size(16, 16));
				switch (column.Name)
				{
					case StatusColumnName:
						column.Image = (Bitmap)RenriVel.UI.MultiResImageResources.TaskGray.GetSuitableImageForSize(size, false);
						break;

					case RecurringColumnName:
						var recurrenceImage = (Bitmap)RenriVel.UI.MultiResImageResources.RepeatGray.GetSuitableImageForSize(size, false);
						column.Image = recurrenceImage;
						column.SetBindingImage("Type", new Dictionary<object, Bitmap>
						{
							{ RecurringItemType.Occurrence, recurrenceImage },
							{ RecurringItemType.Overridden, recurrenceImage },
							{ RecurringItemType.Recurring, recurrenceImage },
						});
						break;

					case AttachmentColumnName:
						var attachmentImage = (Bitmap)RenriVel.UI.MultiResImageResources.AttachmentGray.GetSuitableImageForSize(size, false);
						column.Image = attachmentImage;
						column.SetBindingImage("HasAttachments", attachmentImage);
						break;

					case ReminderColumnName:
						var reminderImage = (Bitmap)RenriVel.UI.MultiResImageResources.ReminderGray.GetSuitableImageForSize(size, false);
						column.Image = reminderImage;
						column.SetBindingImage("HasReminder", reminderImage);
						break;

					case AccountColumnName:
						column.Image = (Bitmap)RenriVel.UI.MultiResImageResources.ContactGray.GetSuitableImageForSize(size, false);
						break;
				}
			}
		}
	}
}
