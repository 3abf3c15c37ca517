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
		/// The short text of a recurrence that the recurrence box shows, e.g. "Occurs every 2 Weeks"; none for a rule
		/// without recurrence.
		/// </summary>
		public static string GetRecurrencePreviewString(RenriVel.Schedule.Recurrence.IRecurrenceRule rule)
		{
			if (rule.Frequency == RenriVel.Schedule.Recurrence.RecurrenceFrequency.NoRecurrence)
				return null;
			return RenriVel.Utils.RecurrenceUtils.RecurrenceText(rule.Frequency, rule.Interval);
		}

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
		/// Schedules the event's online meeting with the provider while a wait window shows, and
		/// writes the meeting into the description. False when cancelled or failed; a failure is shown.
		/// </summary>
		public static bool ScheduleOnlineMeeting(IWin32Window owner, RenriVel.Storage.Application.Event.EventItem eventItem, RenriVel.Storage.Application.Folder folder, RenriVel.Accounts.OnlineMeeting.IOnlineMeetingProvider provider, RenriVel.Schedule.OnlineMeeting.OnlineMeetingOptions onlineMeetingOptions)
		{
			RenriVel.Accounts.OnlineMeeting.OnlineMeetingInfo onlineMeetingInfo = null;
			if (!FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.FormEventPleaseWaitOnlineMeetingTitle, cancellationToken =>
				onlineMeetingInfo = RenriVel.Abstractions.UI.Schedule.CommonOperations.ScheduleOnlineMeeting(eventItem, folder, provider, onlineMeetingOptions, cancellationToken).GetAwaiter().GetResult()))
				return false;

			if (onlineMeetingInfo?.ErrorMessage != null)
			{
				RenriVel.Common.UI.MessageBox.Show(owner, onlineMeetingInfo.ErrorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return onlineMeetingInfo != null;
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
		/// Moves (undoable) or copies the events into the target folder; without one the user picks it.
		/// </summary>
		public static void MoveOrCopyToFolder(IWin32Window owner, System.Collections.Generic.IList<RenriVel.Storage.Application.Event.EventItem> events, RenriVel.Storage.Application.Folder targetFolder, bool move)
		{
			targetFolder ??= SelectTargetFolder(owner, formSelectFolder.LastSelectedEventFolder, RenriVel.Storage.Application.FolderType.Event);
			if (targetFolder == null || events.Count == 0)
				return;

			if (move)
				RenriVel.UI.Commands.BaseMoveToFolderCommandFactory.Create(events, targetFolder, new System.Collections.Generic.List<string>(), Program.AccountManager, Program.Settings, Program.LongOperationService).SetUndoIfPossibleAndExecute();
			else
				FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.CopyingItems, _ =>
				{
					foreach (var item in events)
						targetFolder.EventItems.Add(RenriVel.Abstractions.UI.Schedule.CommonOperations.CreateCopy(item, targetFolder));
				});
		}

		/// <summary>
		/// Moves (undoable) or copies the tasks into the target folder; without one the user picks it.
		/// </summary>
		public static void MoveOrCopyToFolder(IWin32Window owner, System.Collections.Generic.IList<TaskItem> tasks, RenriVel.Storage.Application.Folder targetFolder, bool move)
		{
			targetFolder ??= SelectTargetFolder(owner, formSelectFolder.LastSelectedTaskFolder, RenriVel.Storage.Application.FolderType.Task);
			if (targetFolder == null || tasks.Count == 0)
				return;

			if (move)
				RenriVel.UI.Commands.BaseMoveToFolderCommandFactory.Create(tasks, targetFolder, new System.Collections.Generic.List<string>(), Program.AccountManager, Program.Settings, Program.LongOperationService).SetUndoIfPossibleAndExecute();
			else
				FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.CopyingItems, _ =>
				{
					foreach (var item in tasks)
						targetFolder.TaskItems.Add(RenriVel.Abstractions.UI.Schedule.CommonOperations.CreateCopy(item, targetFolder));
				});
		}

		private static RenriVel.Storage.Application.Folder SelectTargetFolder(IWin32Window owner, RenriVel.Storage.Application.Folder lastSelected, RenriVel.Storage.Application.FolderType folderType)
		{
			using (var dialog = new formSelectFolder(lastSelected, folderType))
				return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.SelectedFolder : null;
		}

		/// <summary>
		/// Writes the item into an iCalendar file the user picks.
		/// </summary>
		public static async System.Threading.Tasks.Task SaveAsAsync(IWin32Window owner, RenriVel.Schedule.IScheduleObject item)
		{
			using var saveDialog = new SaveFileDialog
			{
				DefaultExt = ".ics",
				Filter = string.Format("{0} (*.ics)|*.ics", RenriVel.Resources.UI.Schedule_base.ICalendarFile),
				RestoreDirectory = true,
				FileName = GenerateFilename(item)
			};

			if (await RenriVel.Common.UI.CommonUIUtils.ShowDialogAsync(saveDialog, owner) != DialogResult.OK)
				return;

			ExportToICalendar(item, saveDialog.FileName);
		}

		/// <summary>
		/// Sets the user's own part status on each item where the user is an attendee; the item
		/// turns the changed status into a reply to the organizer when the update ends. Items the
		/// user organizes or only holds are left alone.
		/// </summary>
		public static void AttendeeSetState<TItem>(System.Collections.Generic.IEnumerable<TItem> items, RenriVel.Schedule.Attendee.StandardAttendeePartStatus status)
			where TItem : RenriVel.Storage.Application.Schedule.ScheduleItem<TItem>, RenriVel.Storage.Application.IItemCreation<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>, new()
		{
			foreach (var item in new System.Collections.Generic.List<TItem>(items))
			{
				if (item.GetScheduleUserRole(out _, out var attendee) != RenriVel.Schedule.ScheduleUserRole.Attendee || attendee == null)
					continue;

				item.BeginUpdate();
				item.Attendees.Remove(attendee);
				item.Attendees.Add(attendee.WithPartStatusAndRsvp(new RenriVel.Schedule.Attendee.AttendeePartStatus(status), attendee.Rsvp));
				item.EndUpdate();
			}
		}

		/// <summary>
		/// Shows the reply entries of a context menu only when the user is an attendee of every
		/// item (the completed and in-process entries only for tasks), and checks the entry of the
		/// own part status that all the items share.
		/// </summary>
		public static void ContextMenuAttendeeUpdateState<TItem>(System.Collections.Generic.IEnumerable<TItem> items,
			ToolStripMenuItem accepted, ToolStripMenuItem declined, ToolStripMenuItem tentative, ToolStripMenuItem completed,
			ToolStripMenuItem inProcess, ToolStripItem separator)
			where TItem : RenriVel.Storage.Application.Schedule.ScheduleItem<TItem>, RenriVel.Storage.Application.IItemCreation<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>, new()
		{
			bool allAttendee = true;
			bool any = false;
			RenriVel.Schedule.Attendee.StandardAttendeePartStatus? shared = null;
			bool sameStatus = true;
			foreach (var item in items)
			{
				any = true;
				if (item.GetScheduleUserRole(out _, out var attendee) != RenriVel.Schedule.ScheduleUserRole.Attendee || attendee == null)
				{
					allAttendee = false;
					break;
				}

				var own = attendee.PartStatus.PartStatus;
				if (shared == null)
					shared = own;
				else if (shared != own)
					sameStatus = false;
			}

			bool show = any && allAttendee;
			bool isTask = typeof(TItem) == typeof(TaskItem);
			accepted.Visible = declined.Visible = tentative.Visible = show;
			completed.Visible = inProcess.Visible = show && isTask;
			separator.Visible = show;

			var checkedStatus = show && sameStatus ? shared : null;
			accepted.CheckState = checkedStatus == RenriVel.Schedule.Attendee.StandardAttendeePartStatus.Accepted ? CheckState.Checked : CheckState.Unchecked;
			declined.CheckState = checkedStatus == RenriVel.Schedule.Attendee.StandardAttendeePartStatus.Declined ? CheckState.Checked : CheckState.Unchecked;
			tentative.CheckState = checkedStatus == RenriVel.Schedule.Attendee.StandardAttendeePartStatus.Tentative ? CheckState.Checked : CheckState.Unchecked;
			completed.CheckState = checkedStatus == RenriVel.Schedule.Attendee.StandardAttendeePartStatus.Completed ? CheckState.Checked : CheckState.Unchecked;
			inProcess.CheckState = checkedStatus == RenriVel.Schedule.Attendee.StandardAttendeePartStatus.InProcess ? CheckState.Checked : CheckState.Unchecked;
		}

		/// <summary>
		/// Puts the items on the clipboard; with cut the paste target moves them.
		/// </summary>
		public static void CopyToClipboard<TItem>(System.Collections.Generic.IEnumerable<TItem> items, bool cut) where TItem : RenriVel.Schedule.IScheduleObject
		{
			var dataObject = RenriVel.UI.DataObjects.ScheduleDataObject.Create(items);
			dataObject.PreferredDropEffect = cut ? DragDropEffects.Move : DragDropEffects.Copy;
			Clipboard.SetDataObject(dataObject, true);
		}

		/// <summary>
		/// Writes the items into one iCalendar file the user picks.
		/// </summary>
		public static void SaveAs(System.Collections.Generic.IEnumerable<RenriVel.Schedule.IScheduleObject> items)
		{
			var list = new System.Collections.Generic.List<RenriVel.Schedule.IScheduleObject>(items);
			if (list.Count == 0)
				return;

			using var saveDialog = new SaveFileDialog
			{
				DefaultExt = ".ics",
				Filter = string.Format("{0} (*.ics)|*.ics", RenriVel.Resources.UI.Schedule_base.ICalendarFile),
				RestoreDirectory = true,
				FileName = GenerateFilename(list[0])
			};

			if (saveDialog.ShowDialog() != DialogResult.OK)
				return;

			ExportToICalendar(list, saveDialog.FileName);
		}

		/// <summary>
		/// Writes the items into an iCalendar file in a temporary folder and opens a new message
		/// with the subject and body that has the file attached.
		/// </summary>
		public static void ForwardAsiCal(System.Collections.Generic.IList<RenriVel.Schedule.IScheduleObject> items, string subject, string body, RenriVel.Accounts.Mail.MailAccount mailAccount)
		{
			string path = System.IO.Path.Combine(RenriVel.Utils.TemporaryFilesManager.CreateTemporarySubfolder(), GenerateFilename(items[0]));
			ExportToICalendar(items, path);

			formSendMail form = formSendMail.CreateNew([], subject, body, mailAccount);
			form.AddAttachmentsSafe([path]);
			form.Show();
		}

		private static void ExportToICalendar(RenriVel.Schedule.IScheduleObject item, string path)
			=> ExportToICalendar(new System.Collections.Generic.List<RenriVel.Schedule.IScheduleObject> { item }, path);

		private static void ExportToICalendar(System.Collections.Generic.ICollection<RenriVel.Schedule.IScheduleObject> items, string path)
		{
			var icsExport = new RenriVel.Exporters.Ics.IcsExport<RenriVel.Schedule.IScheduleObject>(items, path);
			// The dialog blocks until the export ends, so the file is complete afterwards.
			using (var progress = new formProgress(RenriVel.Resources.UI.Schedule_base.SavingICalendarItem, icsExport.ImportDataWorker, true))
				progress.ShowDialog();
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
