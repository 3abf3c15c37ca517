/*
 * Asks the compose window's yes-or-no questions about signing, encrypting and importing
 * certificates. Every question goes through the shared SmimeComposeProcessUIInteraction.Ask, which
 * shows the box on the owner's thread. Each method wraps the answer in an already completed task,
 * so the caller waits for the user before it gets the task. The send-unsigned and send-unencrypted
 * questions pass uncheckSign or uncheckEncrypt, which Ask runs only on a yes. The import and PGP
 * attachment questions change no button.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;

namespace RenriVel.UI.Mail.Composing
{
	/// <summary>
	/// The compose window's questions while a message is signed and encrypted (S/MIME or PGP):
	/// each asks yes or no on the window's thread. A yes to sending unsigned or unencrypted also
	/// unchecks the matching button, so the window shows what is sent.
	/// </summary>
	public class CryptoComposeProcessUIInteraction : ICryptoComposeProcessUIInteraction
	{
		/// <summary>
		/// Parents every message box; when it is a Control, its thread is where boxes and button
		/// changes run.
		/// </summary>
		private readonly IWin32Window owner;
		/// <summary>
		/// The window's buttons that a yes unchecks.
		/// </summary>
		private readonly IComposeWindowEncryptionButtons encryptionButtons;

		public CryptoComposeProcessUIInteraction(IWin32Window owner, IComposeWindowEncryptionButtons encryptionButtons)
		{
			this.owner = owner;
			this.encryptionButtons = encryptionButtons;
		}

		/// <summary>
		/// A certificate without a lookup service gives null here, which string.Format writes as
		/// empty text.
		/// </summary>
		public Task<bool> AskForDownloadedCertificateImportAsync(LookupCertificate certificate) =>
			Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner,
				string.Format(Resources.UI.Security.DownloadedCertificateImportQuestion, certificate.Certificate.FriendlyIdentification, certificate.LookupService?.Name)));

		public Task<bool> AskForUserVerificationBeforeCertificatesImportAsync() =>
			Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner,
				string.Format(Resources.UI.Security.VerifyUserIdentityMessageFormat, Application.ProductName, Resources.UI.Security.AppNeedsToVerifyUserIdentityWhenImportingCertificates)));

		public Task<bool> ShouldSendUnsignedWhenSenderPresetCertificateMissingAsync(string senderAddress) =>
			Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner,
				string.Format(Resources.UI.Security.SenderPresetCertificateMissingSendUnsigned, senderAddress), uncheckSign));

		public Task<bool> ShouldSendPgpWithUnsignedAttachmentsAsync() =>
			Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner, Resources.UI.Security.PgpUnsignedAttachmentsQuestion));

		/// <summary>
		/// Without <paramref name="askUser"/> the message goes unsigned without a question.
		/// </summary>
		public Task<bool> ShouldSendUnsignedWhenNoSigningCertificateAsync(string senderAddress, bool askUser, FoundCertificate? status)
		{
			// Ask is not used on this path, so the button change needs its own switch to the
			// window's thread.
			if (!askUser)
			{
				runOnOwnerThread(uncheckSign);
				return Task.FromResult(true);
			}

			return Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner,
				string.Format(Resources.UI.Security.NoSigningCertificateSendUnsigned, senderAddress), uncheckSign));
		}

		public Task<bool> ShouldSendPgpWithUnencryptedAttachmentsAsync() =>
			Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner, Resources.UI.Security.PgpUnencryptedAttachmentsQuestion));

		/// <summary>
		/// The draft flag only picks the save or send wording; addresses are joined with ", ", so
		/// ["a@x", "b@y"] reads "a@x, b@y".
		/// </summary>
		public Task<bool> ShouldSendUnencryptedWhenMissingCertAsync(IEnumerable<string> addressesWithoutCertificate, bool draft) =>
			Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner,
				string.Format(draft ? Resources.UI.Security.MissingEncryptionCertificatesSaveUnencrypted : Resources.UI.Security.MissingEncryptionCertificatesSendUnencrypted,
					string.Join(", ", addressesWithoutCertificate)), uncheckEncrypt));

		public Task<bool> ShouldSendUnencryptedWhenInvalidCertificatesAsync(IEnumerable<string> addressesWithInvalidCertificate,
			IReadOnlyDictionary<string, FoundCertificate> pgpCertificates, IReadOnlyDictionary<string, FoundCertificate> smimeCertificates) =>
			Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner,
				string.Format(Resources.UI.Security.InvalidEncryptionCertificatesSendUnencrypted, string.Join(", ", addressesWithInvalidCertificate)), uncheckEncrypt));

		public Task<bool> ShouldSendUnencryptedWhenNoCommonTechAsync() =>
			Task.FromResult(SmimeComposeProcessUIInteraction.Ask(owner, Resources.UI.Security.NoCommonEncryptionSendUnencrypted, uncheckEncrypt));

		private void uncheckSign() => encryptionButtons.SignButtonChecked = false;

		private void uncheckEncrypt() => encryptionButtons.EncryptButtonChecked = false;

		/// <summary>
		/// Invoke waits until the action has finished on the window's thread; an owner that is not
		/// a Control runs the action on the calling thread.
		/// </summary>
		private void runOnOwnerThread(System.Action action)
		{
			if (owner is Control control && control.InvokeRequired)
				control.Invoke(action);
			else
				action();
		}
	}
}
