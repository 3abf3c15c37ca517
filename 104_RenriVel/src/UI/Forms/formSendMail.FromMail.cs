using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail.Composing;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// A compose window that takes up a stored message as it is (a draft, a message sent again, a
	/// message file): its recipients, subject, importance, format, attachments and body.
	/// </summary>
	public partial class formSendMail
	{
		/// <summary>
		/// The body of a response to <paramref name="decodedMail"/> in the given format (the
		/// original's when undetermined), with the template and signature placed as the sending
		/// address's signature preset says; <paramref name="showEncryptionWarning"/> tells whether
		/// decrypted content went into it.
		/// </summary>
		private static System.IO.Stream composeResponse(SendResponseType responseType, IMail decodedMail, RenriVel.Storage.Application.Template.Template template,
			RenriVel.Storage.Application.Snippet.Snippet signature, ReplyForwardStyle style, RenriVel.UI.Mail.MessageFormatType messageFormat,
			IWin32Window parentWindow, MailAddress sendingAddress, out bool showEncryptionWarning)
		{
			var mailAccount = sendingAddress == null ? null
				: FindAccountByIdentity(Program.AccountManager.Accounts.OfType<RenriVel.Accounts.Mail.MailAccount>(), sendingAddress);
			var position = mailAccount?.MailConfiguration.GetSignaturePresetForEmailAddress(sendingAddress.Address).Position
				?? RenriVel.Accounts.Mail.SignaturePosition.BeforeQuotedText;
			if (messageFormat == RenriVel.UI.Mail.MessageFormatType.Undetermined)
				messageFormat = getMessageFormatFromMail(new MailView(decodedMail, null));

			var composer = new MessageResponseComposer(responseType, decodedMail, style, messageFormat, template, signature, position,
				AppendEmSignature, RenriVel.UI.Mail.MailCss.Provider);
			return composer.ComposeReplyForwardOrMapi(Program.Settings, new RenriVel.UI.Security.PassphraseSourceUIInteraction(parentWindow),
				Program.SecurityManager, Program.PassphraseSource, new DefaultFontStyleProvider(), out showEncryptionWarning);
		}

		/// <summary>
		/// The window for <paramref name="mail"/>, built from its decoded form; null when the
		/// message cannot be decoded.
		/// </summary>
		private static async Task<formSendMail> createFromMailAsync(MailItem mail, SendResponseType responseType, IWin32Window parentWindow)
		{
			IMail original = mail;
			IMail decodedMail = GetDecodedAndOriginalMails(ref original);
			if (decodedMail == null)
				return null;

			var newMail = new formSendMail(original, responseType, null, decodedMail, null);
			newMail.textTo.AddMailAddresses(decodedMail.Envelope.To, false, true);
			newMail.textCC.AddMailAddresses(decodedMail.Envelope.CC, false, true);
			newMail.textBCC.AddMailAddresses(decodedMail.Envelope.Bcc, false, true);
			if (decodedMail.Envelope.CC.Count > 0 || decodedMail.Envelope.Bcc.Count > 0)
				newMail.ShowCcBcc();
			newMail.textSubject.Text = decodedMail.Envelope.Subject;
			newMail.stripButton_Important.Checked = decodedMail.Envelope.Importance == MailImportance.High;
			newMail.SetMessageFormat(getMessageFormatFromMail(new MailView(decodedMail, null)), null);
			await newMail.AddAttachmentsAsync(decodedMail);

			// As for a forward of the original, the load can be run again by the unsafe-content
			// check with the same arguments.
			System.Action loadDocument = () => newMail.controlMessageEditor.LoadDocument(decodedMail, controlMessageEditor.CssAppendType.AllWithColor);
			newMail.AddUnsafeContentCheck(decodedMail, loadDocument);
			loadDocument();
			checkDarkBackground(newMail);
			return newMail;
		}
	}
}
