using System;
using System.Windows.Forms;

namespace RenriVel.UI.Mail.Composing
{
	/// <summary>
	/// The compose window's questions while S/MIME signs and encrypts a message: each asks yes or
	/// no on the window's thread and waits for the answer. A yes also unchecks the matching button,
	/// so the window shows what is sent.
	/// </summary>
	public class SmimeComposeProcessUIInteraction : ISmimeComposeProcessUIInteraction
	{
		private readonly IWin32Window owner;
		private readonly IComposeWindowEncryptionButtons encryptionButtons;

		public SmimeComposeProcessUIInteraction(IWin32Window owner, IComposeWindowEncryptionButtons encryptionButtons)
		{
			this.owner = owner;
			this.encryptionButtons = encryptionButtons;
		}

		public bool EncryptionFailedDoYouWantToSendUnencrypted(string exceptionMessage, string mightBeRelated) =>
			Ask(owner, string.Format(Resources.UI.Security.EncryptionMessageErrorContent, exceptionMessage, mightBeRelated, Resources.UI.Security.EncryptionMessageErrorSendWithoutEncryption),
				() => encryptionButtons.EncryptButtonChecked = false);

		public bool NoPrivateKeyForSigningWantToSendUnsigned(string certificateFriendlyIdentification) =>
			Ask(owner, string.Format(Resources.UI.Security.SigningNoPrivateKeyWantToSendUnsigned, certificateFriendlyIdentification),
				() => encryptionButtons.SignButtonChecked = false);

		public bool SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned(string certificateFriendlyIdentification) =>
			Ask(owner, string.Format(Resources.UI.Security.SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned, certificateFriendlyIdentification),
				() => encryptionButtons.SignButtonChecked = false);

		public bool SigningFailedWantToSendUnsigned(string exceptionMessage) =>
			Ask(owner, string.Format(Resources.UI.Security.SigningMessageExceptionWantToSendUnsigned, exceptionMessage),
				() => encryptionButtons.SignButtonChecked = false);

		/// <summary>
		/// Asks <paramref name="question"/> on the owner's thread; on yes runs <paramref name="onYes"/>
		/// there too.
		/// </summary>
		internal static bool Ask(IWin32Window owner, string question, Action? onYes = null)
		{
			bool answer = false;
			void show()
			{
				answer = Common.UI.MessageBox.Show(owner, question, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
				if (answer)
					onYes?.Invoke();
			}

			if (owner is Control control && control.InvokeRequired)
				control.Invoke((Action)show);
			else
				show();
			return answer;
		}
	}
}
