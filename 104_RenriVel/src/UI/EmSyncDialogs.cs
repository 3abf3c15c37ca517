/*
 * Shows Yes/No confirmations before an EmSync account is deleted locally or from the server, and
 * reports and displays errors. Both delete checks fill a resource prompt with the account name
 * through ShouldConfirmAccountAction and show it with Prompt. A null configuration, a pending
 * server-delete decision or a NotImplementedException all give false, meaning do not delete.
 */
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.ErrorReporter;
using static RenriVel.Program;
using RenriVel.Protocols;
using RenriVel.Resources;
using RenriVel.Sync;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;

namespace RenriVel.UI;

public static class EmSyncDialogs
{
	public static bool ShouldDeleteLocalAccount(
		IAccountConfiguration? configuration,
		IWin32Window? owner = null)
	{
		return ShouldConfirmAccountAction(configuration, Protocols.Resources.Protocols.EmSync.Title,
			Protocols.Resources.Protocols.EmSync.DeleteAccountDescription,
			Protocols.Resources.Protocols.EmSync.DeleteAccountPrompt, owner);
	}

	public static bool ShouldDeleteAccountFromServer(
		IAccountConfiguration? configuration,
		IEmSyncSynchronizer synchronizer,
		IWin32Window? owner = null)
	{
		// An existing pending decision returns false without showing a prompt.
		if (synchronizer.HasPendingDeleteFromServerDecision(configuration))
		{
			return false;
		}

		return ShouldConfirmAccountAction(configuration, Protocols.Resources.Protocols.EmSync.Title,
			Protocols.Resources.Protocols.EmSync.SyncAccountDescription,
			Protocols.Resources.Protocols.EmSync.DeleteAccountFromServerPrompt, owner);
	}

	public static void ReportAndShowError(
		Exception exception,
		IWin32Window? owner = null,
		string? title = null)
	{
		// The exception is reported silently before the message box, and the title falls back to
		// the generic error title when none is given.
		Program.ErrorReporterFactory.Create().ReportException(exception, ReporterMode.Silent);
		MessageBox.Show(owner, Protocols.DravaNor.DravaNorException.GetUserFacingMessage(exception), title ?? Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
	}

	private static bool ShouldConfirmAccountAction(
		IAccountConfiguration? configuration,
		string title,
		string description,
		string detail,
		IWin32Window? owner = null)
	{
		if (configuration == null)
		{
			return false;
		}

		try
		{
			// The account name fills the first placeholder of the detail format string.
			var content = string.Format(detail, configuration.AccountName);
			return Prompt(title, description, content, owner);
		}
		catch (NotImplementedException)
		{
			return false;
		}
	}

	private static bool Prompt(string promptTitle, string promptDescription, string promptDetail, IWin32Window? owner)
	{
		var dialog = new TaskDialog
		{
			WindowTitle = promptTitle,
			MainInstruction = promptDescription,
			Content = promptDetail,
			CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
			DefaultButton = (int)DialogResult.No
		};

		return dialog.Show(owner) == (int)DialogResult.Yes;
	}
}
