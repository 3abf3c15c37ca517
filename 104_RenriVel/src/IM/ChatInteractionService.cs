/*
 * Turns chat device-verification prompts into modal dialogs and maps Yes to true, No to false, and
 * any other result to null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;

namespace RenriVel.IM;

public class ChatInteractionService : IChatInteractionService
{
	public bool? ShowSasVerificationDialog(IEnumerable<(string, string)> sasEmojiSequence)
	{
		// The emoji dialog is shown on the UI thread through Marshalling.SafeInvoke and is owned
		// by the main form. The caller blocks until it closes.
		DialogResult dialogResult = Marshalling.SafeInvoke(Marshalling.InvokeForm, () => FormChatSasEmojiSequence.ShowEmojiSequence(RenriVel.Program.Context.MainForm, sasEmojiSequence));
		if (dialogResult == DialogResult.Yes)
		{
			return true;
		}
		if (dialogResult == DialogResult.No)
		{
			return false;
		}
		return null;
	}

	/// <summary>
	/// Shows the requesting device's name and id in a Yes/No message box owned by the main form.
	/// </summary>
	public bool? ShowSasVerificationRequest(string deviceName, string deviceId, string deviceIp)
	{
		Form mainForm = RenriVel.Program.Context.MainForm;
		string text = string.Format(Chat.MatrixVerificationRequestMessageText, deviceName, deviceId);
		DialogResult dialogResult = RenriVel.Common.UI.MessageBox.Show(mainForm, text, Chat.MatrixVerificationRequestMessageTitle, MessageBoxButtons.YesNo);
		if (dialogResult == DialogResult.Yes)
		{
			return true;
		}
		if (dialogResult == DialogResult.No)
		{
			return false;
		}
		return null;
	}
}
