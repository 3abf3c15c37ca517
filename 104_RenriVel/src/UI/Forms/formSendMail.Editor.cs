using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// The compose window's message format (HTML or plain text) and the editor events it answers:
	/// inserting files, pasting, changes and the attachment row.
	/// </summary>
	public partial class formSendMail
	{
		/// <summary>
		/// Stores the format and shows it in the menus; the editor content is converted by
		/// <see cref="ToHtml"/> or <see cref="ToPlain"/>.
		/// </summary>
		private void setMessageFormat(MessageFormatType format)
		{
			messageFormat = format;
			bool plain = format == MessageFormatType.PlainText;
			menuItem_Main_Message_Format_HTML.Checked = menuItem_Format_Html.Checked = !plain;
			menuItem_Main_Message_Format_PlainText.Checked = menuItem_Format_Plaintext.Checked = plain;
			controlMessageEditor.PlainTextOnly = plain;
		}

		/// <summary>
		/// Shows the document with the composer's style sheets again in place of the plain-text ones.
		/// </summary>
		private void ToHtml(Action? onFinished)
		{
			controlMessageEditor.ResetCss(RenriVel.UI.Controls.controlMessageEditor.CssAppendType.Composer);
			onFinished?.Invoke();
		}

		/// <summary>
		/// Replaces the document by its plain text under the plain-text style sheets.
		/// </summary>
		private void ToPlain(Action? onFinished)
		{
			controlMessageEditor.WebBrowser.GetCleanedDocumentHtml(documentHtml => Marshalling.SafeBeginInvoke(this, () =>
			{
				controlMessageEditor.WebBrowser.SetDocumentHtml(HtmlConversion.HtmlConversion.MakePlainHtml(documentHtml, MailCss.GetCssAsArray(MailCssType.PlainText)));
				onFinished?.Invoke();
			}));
		}

		private void HtmlEditor_InsertFileNeeded(object sender, EventArgs e) => stripButton_Attachment_Click(sender, e);

		/// <summary>
		/// Files, contacts and mails on the clipboard are taken by the window, so the editor pastes
		/// nothing of them.
		/// </summary>
		private void HtmlEditor_PasteNeeded(object sender, HtmlEditorControl.PasteNeededEventArgs e)
		{
			var dataObject = Clipboard.GetDataObject();
			if (dataObject != null && CanPasteFromDataObject(dataObject) && PasteFromDataObject(dataObject))
				e.Mode = HtmlEditorControl.PasteMode.CreateDocument;
		}

		private void HtmlEditor_Modified(object sender, EventArgs e) => updateLastChangeTime();

		/// <summary>The attachment row is shown only while the message has attachments.</summary>
		private void refreshAttachments()
		{
			controlAttachments.Visible = controlAttachments.ItemsCount > 0;
		}

		/// <summary>Attaches the attachments of <paramref name="mail"/> (not its embedded images).</summary>
		public Task AddAttachmentsAsync(IMail mail)
		{
			AddAttachments(new MailView(mail).Attachments);
			return Task.CompletedTask;
		}
	}
}
