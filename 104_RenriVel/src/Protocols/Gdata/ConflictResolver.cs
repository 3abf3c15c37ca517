/*
 * Decides which copy wins when a local contact, task or event conflicts with its remote version.
 * Each overload compares the two items' content, returns UseLocal without prompting when no
 * differences are found, and otherwise shows a Yes/No task dialog through the worker status, whose
 * answer is cast back to AskUserResult.
 */
using RenriVel.Commands;
using RenriVel.iCalendar;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Data;
using RenriVel.Common.UI.TaskDialog;

using CommonResources = RenriVel.Resources.Protocols.Common;

namespace RenriVel.Protocols.Gdata
{
	public static class ConflictResolver
	{
		/// <summary>
		/// Values equal the dialog button commands, so Ask's integer result casts straight to this
		/// enum: Yes (labelled OverwriteLocal) means UseRemote, No (labelled OverwriteRemote) means
		/// UseLocal.
		/// </summary>
		public enum AskUserResult
		{
			Cancel = (int)TaskDialogButtonCommand.Cancel,
			UseLocal = (int)TaskDialogButtonCommand.No,
			UseRemote = (int)TaskDialogButtonCommand.Yes
		}

		private static AskUserResult AskForConflict(WorkerStatus workerStatus, string displayPath, string caption, string itemType)
		{
			// No is the default button, so accepting the default keeps the local copy.
			var dialog = new TaskDialog
			{
				WindowTitle = string.Format(CommonResources.SynchronizationOfFolder, displayPath),
				MainInstruction = string.Format(CommonResources.FailedToUpload, itemType, caption),
				Content = string.Format(CommonResources.ConflictText, itemType),
				Buttons = new[]
						  {
							  new TaskDialogButton(TaskDialogButtonCommand.Yes, CommonResources.OverwriteLocal),
							  new TaskDialogButton(TaskDialogButtonCommand.No, CommonResources.OverwriteRemote)
						  },
				DefaultButton = TaskDialogButtonCommand.No
			};

			return (AskUserResult)workerStatus.Ask(dialog);
		}

		public static AskUserResult ResolveConflict(WorkerStatus workerStatus, ContactItem localContact, ContactItem remoteContact)
		{
			// Both contacts are rendered as vCard 4.0 so they are compared in one format; only
			// this overload passes "UID" in the first list.
			var componentDifferences = VObject.Comparison.ComponentComparer.CompareComponents(localContact.GetCard(new System.Version(4, 0)),
				remoteContact.GetCard(new System.Version(4, 0)), new[] { "UID" }, new string[0]);
			// With zero differences there is nothing to ask, so the local copy is kept silently.
			if (componentDifferences.Count == 0) return AskUserResult.UseLocal;

			return AskForConflict(workerStatus, localContact.Folder.DisplayPath, localContact.Caption, CommonResources.ItemTypeContact);
		}

		public static AskUserResult ResolveConflict(WorkerStatus workerStatus, TaskItem localContact, TaskItem remoteContact)
		{
			// Tasks compare their Calendar components directly with two empty lists, and use
			// Summary as the dialog caption.
			var componentDifferences = VObject.Comparison.ComponentComparer.CompareComponents(localContact.Calendar, remoteContact.Calendar, new string[0], new string[0]);
			if (componentDifferences.Count == 0) return AskUserResult.UseLocal;

			return AskForConflict(workerStatus, localContact.Folder.DisplayPath, localContact.Summary, CommonResources.ItemTypeTask);
		}

		public static AskUserResult ResolveConflict(WorkerStatus workerStatus, EventItem localContact, EventItem remoteContact)
		{
			var componentDifferences = VObject.Comparison.ComponentComparer.CompareComponents(localContact.Calendar, remoteContact.Calendar, new string[0], new string[0]);
			if (componentDifferences.Count == 0) return AskUserResult.UseLocal;

			return AskForConflict(workerStatus, localContact.Folder.DisplayPath, localContact.Summary, CommonResources.ItemTypeEvent);
		}
	}
}
