using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.UI.Mail.Composing;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	public partial class formSendMail
	{
		/// <summary>
		/// Builds the messages to send from the editor and waits for them, keeping the window
		/// responsive; null when nothing could be built. A mass mail gets one message per
		/// recipient, with the recipient variables replaced.
		/// </summary>
		private List<CreateMailPhase1Data> CreateMailPhase1(bool sign, bool encrypt)
		{
			List<MassMailRecipient> massMailRecipients = null;
			if (sendAsMassMail)
			{
				massMailRecipients = textTo.GetContactsWithAddresses()
					.Concat(textCC.GetContactsWithAddresses())
					.Concat(textBCC.GetContactsWithAddresses())
					.Select(r => new MassMailRecipient(r.Contact, r.Address))
					.ToList();
			}

			List<CreateMailPhase1Data> result = null;
			var done = false;
			var preset = SelectedAccount.GetSigningEncryptionPreset(SelectedAddress.Address, Program.Settings);
			CreateMailPhase1GUI(false, false, massMailRecipients, sendAsMassMail, data =>
			{
				result = data;
				done = true;
			}, sign, encrypt, preset);

			// The editor hands over its document asynchronously; its callbacks need the message loop.
			while (!done && !IsDisposed)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}

			return result;
		}

		/// <summary>
		/// A cancelled send needs no message; a file that cannot be read is reported. Other
		/// exceptions are left to the caller.
		/// </summary>
		private bool HandleSendExceptions(Exception ex)
		{
			switch (ex)
			{
				case OperationCanceledException:
					return true;

				case IOException:
					MessageBox.Show(this, string.Format(Resources.UI.Controls_base.ItIsNotPossibleToSendErrorMsg, Environment.NewLine, ex.Message),
						Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return true;

				default:
					return false;
			}
		}
	}
}
