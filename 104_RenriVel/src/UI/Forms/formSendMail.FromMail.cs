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
