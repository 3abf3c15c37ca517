using System.Windows.Forms;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Schedule
{
	/// <summary>
	/// Operations on events and tasks that the desktop windows share.
	/// </summary>
	public static partial class CommonOperations
	{
		/// <summary>
		/// The name a task list and the task menus show for a task's status.
		/// </summary>
		public static string MapScheduleStatusToTaskStatus(RenriVel.Schedule.ScheduleStatus status)
		{
			switch (status)
			{
				case RenriVel.Schedule.ScheduleStatus.NoStatus: return "Not started";
				case RenriVel.Schedule.ScheduleStatus.WaitingOnOthers: return "Waiting on someone else";
				case RenriVel.Schedule.ScheduleStatus.InProcess: return "In progress";
				case RenriVel.Schedule.ScheduleStatus.Completed: return RenriVel.Resources.UI_base.Completed;
				case RenriVel.Schedule.ScheduleStatus.Cancelled: return "Cancelled";
				case RenriVel.Schedule.ScheduleStatus.Tentative: return "Tentative";
				case RenriVel.Schedule.ScheduleStatus.Confirmed: return "Confirmed";
				case RenriVel.Schedule.ScheduleStatus.Deferred: return "Deferred";
				default: return status.ToString();
			}
		}

		/// <summary>
		/// Opens the item in its window: an event in the event window, a task in the task window.
		/// </summary>
		public static void ShowEditScheduleObjectDialog(IWin32Window owner, object scheduleObject)
		{
			ShowEditScheduleObjectDialog(scheduleObject);
		}

		/// <summary>
		/// Opens the item in its window: an event in the event window, a task in the task window.
		/// </summary>
		public static void ShowEditScheduleObjectDialog(object scheduleObject)
		{
			switch (scheduleObject)
			{
				case TaskItem task:
					formTask.ShowTaskForm(task);
					break;
				case IEvent evnt:
					formEvent.ShowEventForm(evnt);
					break;
			}
		}

		/// <summary>
		/// Asks whether pasted occurrences of a recurring event or task become standalone items
		/// (Yes), keep their series (No), or the paste is cancelled.
		/// </summary>
		public static DialogResult ShowPasteRecurringObjectDialog<TItem>(IWin32Window owner)
		{
			string kind = typeof(TItem) == typeof(TaskItem) ? "tasks" : "events";
			return RenriVel.Common.UI.MessageBox.Show(owner, $"Some of the pasted {kind} are recurring. Paste them as separate, non-recurring {kind}?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}

		/// <summary>
		/// Asks whether pasted recurring events or tasks are moved to the target date (Yes), keep
		/// their own dates (No), or the paste is cancelled.
		/// </summary>
		public static DialogResult ShowTimeShiftRecurringObjectDialog<TItem>(IWin32Window owner)
		{
			string kind = typeof(TItem) == typeof(TaskItem) ? "tasks" : "events";
			return RenriVel.Common.UI.MessageBox.Show(owner, $"Move the pasted recurring {kind} to the selected date?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}

		/// <summary>
		/// The file name is the creation date prefix followed by the summary, with "event" used
		/// when the summary is blank, as for contacts.
		/// </summary>
		public static string GenerateFilename(RenriVel.Schedule.IScheduleObject scheduleObject)
		{
			var trim = string.IsNullOrWhiteSpace(scheduleObject.Summary) ? "event" : scheduleObject.Summary.Trim();
			var name = $"{RenriVel.Utils.PathUtils.GetDatePrefix(scheduleObject.Created)} {trim}".Trim();
			return RenriVel.Utils.PathUtils.CreateValidFilename(name + ".ics");
		}

		/// <summary>
		/// Gives the folder the colour (an empty colour clears it); for an event folder while folder
		/// colours are off for events, asks whether to turn them on.
		/// </summary>
		public static void SetFolderColorWithWarning(RenriVel.Storage.Application.Folder folder, System.Drawing.Color color)
		{
			if (folder == null)
				return;
			folder.Color = color.IsEmpty ? null : color.ToArgb() & 0xffffff;
			if (folder.Type.HasFlag(RenriVel.Storage.Application.FolderType.Event) && RenriVel.Program.Settings.UseFolderColorForSelectedOption == RenriVel.Settings.UseFolderColorFor.None
				&& RenriVel.Common.UI.MessageBox.Show(UIUtils.FindTopLevelForm(), RenriVel.Resources.UI.Controls_base.FolderColorDisabledDialogText, RenriVel.Resources.UI.Controls_base.FolderColorDisabledDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				RenriVel.Program.Settings.UseFolderColorForSelectedOption = RenriVel.Settings.UseFolderColorFor.IconAndText;
			}
		}
	}
}
