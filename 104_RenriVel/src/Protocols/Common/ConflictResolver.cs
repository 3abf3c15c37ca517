using System;
using System.Linq;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButtonInfo = RenriVel.Common.UI.TaskDialog.TaskDialogButton;
using RenriVel.Storage.Application.Contact;
using RenriVel.iCalendar;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Application.Event;

namespace RenriVel.Protocols.Common
{
	using Resources = RenriVel.Resources.Protocols.Common;

	/// <summary>
	/// A conflict resolver for calendar items.
	/// </summary>
	public static class ConflictResolver
	{
		/// <summary>
		/// Result from the ask user for conflict resolution.
		/// </summary>
		public enum AskUserResult
		{
			/// <summary>
			/// The operation should be canceled.
			/// </summary>
			Cancel = 2,
			
			/// <summary>
			/// The local version should be used.
			/// </summary>
			UseLocal = 105,
			
			/// <summary>
			/// The remote version should be used.
			/// </summary>
			UseRemote = 106
		}
		
		/// <summary>
		/// Asks the user for conflict resolution.
		/// </summary>
		/// <param name="workerStatus">The worker status to display the dialog in.</param>
		/// <param name="displayPath">The display path of the folder with the conflict.</param>
		/// <param name="caption">The caption of the item with the conflict.</param>
		/// <param name="itemType">The item type of the item with the conflict.</param>
		/// <returns>The result from the ask user for conflict resolution.</returns>
		private static AskUserResult AskForConflict(Commands.WorkerStatus workerStatus, string displayPath, string caption, string itemType)
		{
			TaskDialog options = new TaskDialog();
			// The resource strings are format patterns; their placeholders must match the
			// arguments passed here.
			options.WindowTitle = string.Format(Resources.SynchronizationOfFolder, displayPath);
			options.MainInstruction = string.Format(Resources.FailedToUpload, itemType, caption);
			options.Content = string.Format(Resources.ConflictText, itemType);
			// UseRemote overwrites the local copy and UseLocal the remote one, hence the crossed
			// labels. Cancel is not offered as a button.
			options.Buttons = new TaskDialogButtonInfo[] {
				new TaskDialogButtonInfo((int)AskUserResult.UseRemote, Resources.OverwriteLocal),
				new TaskDialogButtonInfo((int)AskUserResult.UseLocal, Resources.OverwriteRemote)
			};
			// Keeping the local copy is the default choice.
			options.DefaultButton = (int)AskUserResult.UseLocal;
			
			// The dialog's button ids are cast straight back, so the enum values must match the
			// ids passed above; any other result, such as a close, gives a value outside the named
			// members unless it equals Cancel (2).
			return (AskUserResult)workerStatus.Ask(options);
		}

		/// <summary>
		/// Resolves a conflict between to contacts.
		/// </summary>
		/// <param name="workerStatus">The worker status to display the dialog in.</param>
		/// <param name="localContact">The local version of the contact.</param>
		/// <param name="remoteContact">The remote version of the contact.</param>
		/// <returns>The result from the ask user for conflict resolution.</returns>
		public static AskUserResult ResolveConflict(Commands.WorkerStatus workerStatus, ContactItem localContact, ContactItem remoteContact)
		{
			// Both cards are rendered as vCard 4.0 so they compare field by field in one format.
			var differences = VObject.Comparison.ComponentComparer.CompareComponents(localContact.GetCard(new Version(4, 0)), remoteContact.GetCard(new Version(4, 0)), new string[] {
				// even address books without a UID tend to get stuff like PRODID or REV, ignore the UID here to not cause false indication of dependence
				"UID"
			}, new string[0]);
			// When only ignored fields differ there is no real conflict, and the local copy is
			// kept without asking.
			if (differences.Count == 0) return AskUserResult.UseLocal;
			
			return AskForConflict(workerStatus, localContact.Folder.DisplayPath, localContact.Caption, Resources.ItemTypeContact);
		}

		/// <summary>
		/// Resolves a conflict between to tasks.
		/// </summary>
		/// <param name="workerStatus">The worker status to display the dialog in.</param>
		/// <param name="localContact">The local version of the task.</param>
		/// <param name="remoteContact">The remote version of the task.</param>
		/// <returns>The result from the ask user for conflict resolution.</returns>
		public static AskUserResult ResolveConflict(Commands.WorkerStatus workerStatus, TaskItem localContact, TaskItem remoteContact)
		{
			// Whole calendars are compared with nothing ignored, so any property difference,
			// including ones like a timestamp, causes a prompt.
			var differences = VObject.Comparison.ComponentComparer.CompareComponents(localContact.Calendar, remoteContact.Calendar, new string[0], new string[0]);
			if (differences.Count == 0) return AskUserResult.UseLocal;
			
			return AskForConflict(workerStatus, localContact.Folder.DisplayPath, localContact.Summary, Resources.ItemTypeTask);
		}

		/// <summary>
		/// Resolves a conflict between to events.
		/// </summary>
		/// <param name="workerStatus">The worker status to display the dialog in.</param>
		/// <param name="localContact">The local version of the event.</param>
		/// <param name="remoteContact">The remote version of the event.</param>
		/// <returns>The result from the ask user for conflict resolution.</returns>
		public static AskUserResult ResolveConflict(Commands.WorkerStatus workerStatus, EventItem localContact, EventItem remoteContact)
		{
			// Same rule as for tasks: no ignored properties, so any difference prompts the user.
			var differences = VObject.Comparison.ComponentComparer.CompareComponents(localContact.Calendar, remoteContact.Calendar, new string[0], new string[0]);
			if (differences.Count == 0) return AskUserResult.UseLocal;
			
			return AskForConflict(workerStatus, localContact.Folder.DisplayPath, localContact.Summary, Resources.ItemTypeEvent);
		}
	}
}
