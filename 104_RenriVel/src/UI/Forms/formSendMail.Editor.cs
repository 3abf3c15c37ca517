using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.UI.Controls;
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

		/// <summary>Raised on the window's thread once the editor's page has loaded.</summary>
		public event EventHandler? BrowserLoadEnd;

		/// <summary>
		/// The editor stays hidden until its page has loaded, so no blank page flashes; the body
		/// gets focus when it comes first and the window holds focus.
		/// </summary>
		private void WebBrowser_LoadEnd(object? sender, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e)
		{
			if (e.Frame.IsMain)
				Marshalling.SafeBeginInvoke(this, () =>
				{
					controlMessageEditor.WebBrowser.Visible = true;
					BrowserLoadEnd?.Invoke(this, EventArgs.Empty);
					if (ContainsFocus && controlMessageEditor.TabIndex == 0)
						controlMessageEditor.WebBrowser.Focus();
				});
		}

		private void ShortcutManager_ShortcutsChanged(object sender, Shortcuts.ShortcutsChangedEventArgs e)
		{
			Shortcuts.ShortcutManager.ApplyShortcuts(this, e.ShortcutsChanged);
		}

		/// <summary>
		/// Rebuilds the signature and quick-text menus and takes the editor and auto-save settings
		/// again, so changes show without reopening the window.
		/// </summary>
		private void UISettingsManager_SettingsChanged(object sender, EventArgs e)
		{
			reloadDropDownButtonSignature();
			reloadDropDownButtonQuickText();
			controlMessageEditor.WebBrowser.CapitalizeFirstLetter = Program.Settings.CapitalizeFirstLetters;
			controlMessageEditor.WebBrowser.AutomaticLists = Program.Settings.AutomaticLists;
			controlMessageEditor.ColonEmojisEnabled = Program.Settings.UseMailEmojiSuggestions;
			timerAutoSave.Interval = Math.Max(1, Program.Settings.AutoSaveToDraftsInterval) * 60 * 1000;
			timerAutoSave.Enabled = Program.Settings.AutoSaveToDrafts;
		}

		/// <summary>
		/// The menus the window builds in code take the texts of the new language.
		/// </summary>
		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			reloadDropDownButtonSignature();
			reloadDropDownButtonQuickText();
			refreshAIButtonSubmenu();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The managers are static and would keep the closed window alive.
			Shortcuts.ShortcutManager.ShortcutsChanged -= ShortcutManager_ShortcutsChanged;
			UISettingsManager.SettingsChanged -= UISettingsManager_SettingsChanged;
			RenriVel.Utils.CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Keeps the message body, its styles and the recipients and subject as a new template,
		/// named after the subject.
		/// </summary>
		private void menuItem_Main_Message_SaveAsTemplate_Clicked(object sender, EventArgs e)
		{
			controlMessageEditor.WebBrowser.GetCleanedDocumentHtml(documentHtml => Marshalling.SafeBeginInvokeNoCheck(this, () =>
			{
				var name = string.IsNullOrWhiteSpace(textSubject.Text) ? Resources.UI.Controls_base.NewMail : textSubject.Text.Trim();
				using var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(documentHtml));
				Program.Templates.Add(stream.FromHtml(name, null, textSubject.Text, textTo.Text, textCC.Text, textBCC.Text));
			}));
		}

		/// <summary>The menu shows the states the toolbar buttons hold.</summary>
		private void menuItem_Main_Message_DropDownOpening(object sender, EventArgs e)
		{
			menuItem_Main_Message_FollowUp.Checked = stripButton_Flag.Checked;
			menuItem_Main_Message_Classification.Visible = stripButton_Classification.Visibility == Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show;
			menuItem_Main_Message_Classification.Enabled = stripButton_Classification.Enabled;
		}

		/// <summary>"No notification" is checked while no time for a missing reply is chosen.</summary>
		private void WatchForReplyDropDownOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = !menuItem_WatchForReply_NotifyWhenNotReplied.Checked;
		}

		private void controlMessageEditor_ToolBarCustomizeNeeded(object sender, EventArgs e) => EditToolbar(this);

		/// <summary>
		/// The editor's buttons share the toolbar with the message buttons, so a change of it is
		/// stored for both at once.
		/// </summary>
		private void controlMessageEditor_ToolBarChanged(object sender, EventArgs e)
		{
			toolStripItemsLoader_MailItems.Save();
			toolStripItemsLoader_EditorItems.Save();
		}

		/// <summary>
		/// A reply suggestion of the writing assistant carries the name of its reply instruction
		/// (see createWritingAssistantReplySuggestion); the reply is written as from the AI menu.
		/// </summary>
		private void controlMessageEditor_WritingAssistantSuggestionActionRequested(object sender, ControlHtmlEditorWithAI.WritingAssistantSuggestionActionEventArgs e)
		{
			if (Enum.TryParse(e.ActionId, out Protocols.AI.ReplyWithAI replyWithAI) && decodedMail != null)
				CreateAIReply(this, decodedMail, replyWithAI, null, SelectedAddress);
		}

		/// <summary>Opens the writing assistant with the instruction, tone and prompt.</summary>
		private void ExecuteAIAction(Protocols.AI.AIInstruction instruction, Protocols.AI.Tone tone, string prompt)
		{
			controlMessageEditor.ActivateWritingAssistant(instruction.ToString(), tone.ToString().ToLowerInvariant(), prompt);
		}

		/// <summary>Opens the writing assistant to write the message from the user's own prompt.</summary>
		private void OpenWritingAssistantPrompt()
		{
			controlMessageEditor.ActivateWritingAssistant(Protocols.AI.AIInstruction.Generate.ToString());
		}

		private void printToolStripMenuItem_Click(object sender, EventArgs e) => printMessage();

		private void stripButton_Print_Click(object sender, EventArgs e) => printMessage();

		/// <summary>Prints the message as the editor shows it, through the browser's print dialog.</summary>
		private void printMessage()
		{
			using var host = controlMessageEditor.WebBrowser.Browser?.GetHost();
			host?.Print();
		}

		private void SMimeKeyToolStripMenu_Click(object sender, EventArgs e) => attachOwnPublicKey(false);

		private void PgpKeyToolStripMenu_Click(object sender, EventArgs e) => attachOwnPublicKey(true);

		/// <summary>
		/// Attaches the public key of the sender's newest certificate of the kind (PGP or S/MIME),
		/// so the recipients can encrypt to the sender; nothing when the sender has none.
		/// </summary>
		private void attachOwnPublicKey(bool pgp)
		{
			var certificate = Program.SecurityManager
				.TryFindCertificatesByEmail(SelectedAddress, RenriVel.Security.CertificateValidationOptions.FullValidation,
					RenriVel.Security.CertificateFindType.Both, RenriVel.Security.CertificateUseIntent.Encryption, DateTime.UtcNow)
				.Select(fc => fc.Certificate)
				.Where(c => c.IsPgpCertificate == pgp)
				.OrderByDescending(c => c.NotBefore)
				.FirstOrDefault();
			if (certificate == null)
				return;

			System.IO.Stream content;
			if (pgp)
			{
				if (!certificate.TryGetPublicKeyArmoredStream(out _, out var publicKey))
					return;
				content = publicKey;
			}
			else
			{
				content = new System.IO.MemoryStream(certificate.X509Certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Cert));
			}

			AddAttachment(RenriVel.UI.Attachments.BaseCommonOperations.CreateAttachmentFromStream(content,
				SelectedAddress.Address + (pgp ? ".asc" : ".cer"), pgp ? "application/pgp-keys" : "application/pkix-cert", null));
		}

		/// <summary>The link beside the recipients shows the Cc and Bcc boxes.</summary>
		private void controlLinkLabelAddCcBcc_LinkClicked(object sender, EventArgs e) => ShowCcBcc();

		/// <summary>Whether the mail account sends through an Exchange Web Services account.</summary>
		private static bool IsEwsAccount(Accounts.Mail.MailAccount? account)
		{
			return account != null && account.Accounts.OfType<Protocols.Exchange.ExchangeAccount>()
				.Any(a => a.ExchangeAccountType != Protocols.Exchange.ExchangeAccount.EwsAccountType.OutlookRPC);
		}

		/// <summary>Attaches the attachments of <paramref name="mail"/> (not its embedded images).</summary>
		public Task AddAttachmentsAsync(IMail mail)
		{
			AddAttachments(new MailView(mail).Attachments);
			return Task.CompletedTask;
		}
	}
}
