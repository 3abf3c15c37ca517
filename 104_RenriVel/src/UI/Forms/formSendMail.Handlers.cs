using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Settings;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Mail.Composing;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Handlers of the compose window's menus and buttons that act on the editor, the recipients,
	/// the send options and the window itself.
	/// </summary>
	public partial class formSendMail
	{
		#region Send

		/// <summary>Sends the message as the Send button does.</summary>
		public void Send() => stripButton_Send_Click(this, EventArgs.Empty);

		/// <summary>Stores the message as a draft; <paramref name="onSaved"/> runs once it is saved.</summary>
		public void SaveAsDraft(Action onSaved) => SaveDraft(DraftType.Regular, onSaved);

		public void SetImportance(MailImportance importance) => stripButton_Important.Checked = importance == MailImportance.High;

		public void SetSendLaterOption(SendLaterOption option) => sendLaterSelectedOption = option;

		/// <summary>
		/// A key that is the shortcut of an item of the window's menu clicks that item (Ctrl+S
		/// saves the draft), as the event and task windows do.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			foreach (var item in toolStripButton_Menu.DropDownItems.OfType<ToolStripMenuItem>())
			{
				if (RenriVel.UI.Shortcuts.ShortcutManager.FindAndClickOnMenuItemWithShortcut(item, keyData))
					return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void stripButton_Send_Click(object sender, EventArgs e)
		{
			sendAsMassMail = false;
			SendDirect();
		}

		private void menuItem_Main_Message_Send_Click(object sender, EventArgs e)
		{
			stripButton_Send_Click(sender, e);
		}

		/// <summary>
		/// Sends at once, whatever delay the send options hold.
		/// </summary>
		private void menuItem_Send_SendNow_Click(object sender, EventArgs e)
		{
			sendLaterSelectedOption = SendLaterOption.SendImmediately;
			stripButton_Send_Click(sender, e);
		}

		/// <summary>
		/// Asks for the time to send at and sends the message for then; cancelling keeps the window
		/// as it was.
		/// </summary>
		private void menuItem_Send_DelayedSend_Click(object sender, EventArgs e)
		{
			using var form = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.DelayedSend);
			if (form.ShowDialog(this) != DialogResult.OK)
				return;

			sendLaterSelectedOption = SendLaterOption.SelectedDateAndTime;
			sendLaterExactTime = form.SelectedDate;
			stripButton_Send_Click(sender, e);
		}

		private void menuItem_Main_Message_DelaySend_Click(object sender, EventArgs e) => menuItem_Send_DelayedSend_Click(sender, e);

		private void menuItem_Main_Message_SendMassMail_Click(object sender, EventArgs e)
		{
			sendAsMassMail = true;
			SendDirect();
		}

		private void menuItem_Send_SendAsMassMail_Click(object sender, EventArgs e)
		{
			menuItem_Main_Message_SendMassMail_Click(sender, e);
		}

		private void stripButton_Send_DropDownOpening(object sender, CancelEventArgs e)
		{
			// A mass mail needs at least one recipient to make a copy for.
			menuItem_Send_SendAsMassMail.Enabled = textTo.GetContactsWithAddresses().Any()
				|| textCC.GetContactsWithAddresses().Any() || textBCC.GetContactsWithAddresses().Any();
		}

		/// <summary>
		/// Text of a send-later option as the send settings show it.
		/// </summary>
		internal static string GetSendLaterText(SendLaterOption option)
		{
			return option switch
			{
				SendLaterOption.SendImmediately => Resources.UI.Controls_base.ControlSettingsSendSendImmediately,
				SendLaterOption.SelectedDateAndTime => Resources.UI.Forms.formDateTimeSelectDelayedSendTitle,
				SendLaterOption.In1Minute => Resources.UI.Forms.SendLaterComboBox1Minute,
				SendLaterOption.In2Minutes => Resources.UI.Forms.SendLaterComboBox2Minutes,
				SendLaterOption.In3Minutes => Resources.UI.Forms.SendLaterComboBox3Minutes,
				SendLaterOption.In5Minutes => Resources.UI.Forms.SendLaterComboBox5Minutes,
				SendLaterOption.In10Minutes => Resources.UI.Forms.SendLaterComboBox10Minutes,
				_ => option.ToString(),
			};
		}

		#endregion

		#region Edit

		private void undoToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.Undo();

		private void redoToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.Redo();

		private void menuItem_Main_Edit_Cut_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.Cut();

		private void copyToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.Copy();

		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Files, contacts and mails on the clipboard are taken by the window; text goes to
			// the editor.
			var dataObject = Clipboard.GetDataObject();
			if (dataObject == null || !PasteFromDataObject(dataObject))
				controlMessageEditor.WebBrowser.Paste();
		}

		private void pasteAsTextToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.PastePlain();

		private void pasteAsQuoteToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.PasteAsQuote();

		private void findToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.ShowFindReplaceDialog(false);

		private void replaceToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.ShowFindReplaceDialog(true);

		private void menuItem_Main_Edit_EditHtml_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.EditHtml();

		#endregion

		#region Insert

		private void dateAndTimeToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.InsertDateTime();

		/// <summary>Inserts the variable the user picks at the caret.</summary>
		private void variableToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using var form = new FormInsertVariable();
			if (form.ShowDialog(this) == DialogResult.OK)
				controlMessageEditor.WebBrowser.SetSelectedText(form.SelectedVariable ?? string.Empty);
		}

		private void imageToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.InsertImage();

		private void menuItem_Main_Insert_ImageAsLink_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.InsertImageAsLink();

		private void linkToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.InsertLink();

		private void textToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.ShowInsertTextDialog();

		private void htmlToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.ShowInsertHtmlDialog();

		private void tableToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.InsertTablePrompt();

		private void symbolToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.InsertSymbol();

		private void lineToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.WebBrowser.InsertLine();

		/// <summary>
		/// Inserts a quick text picked by name.
		/// </summary>
		private void menuItem_Main_Insert_QuickText_Click(object sender, EventArgs e)
		{
			var quickTexts = Program.Snippets.SortedQuickTexts.ToArray();
			Func<string, Suggestion[]> provider = text => quickTexts
				.Where(q => q.Name?.Contains(text ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) == true)
				.Take(10)
				.Select(q => new Suggestion(q.Name, q.Name, q, 0d))
				.ToArray();

			using var form = new formQuickSelect(provider, menuItem_Main_Insert_QuickText.Text.RemoveMnemonic(), MultiResImageResources.Quicktext);
			if (form.ShowDialog(this) == DialogResult.OK && form.SelectedValue is Storage.Application.Snippet.Snippet quickText)
				AddQuickText(quickText);
		}

		/// <summary>A formatting change is a change of the message.</summary>
		private void controlMessageEditor_FormattingApplied(object sender, EventArgs e)
		{
			lastChangeTime = DateTime.Now;
		}

		#endregion

		#region Tools

		private void menuItem_Main_Tools_DropDownOpening(object sender, EventArgs e)
		{
			menuItem_Main_Tools_UseAutomaticSpellCheck.Checked = controlMessageEditor.SpellCheckerActive;
		}

		private void menuItem_Main_Tools_UseAutomaticSpellCheck_Click(object sender, EventArgs e)
		{
			controlMessageEditor.SpellCheckerActive = !controlMessageEditor.SpellCheckerActive;
		}

		private void checkSpellingToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.ShowSpellCheckForm();

		private void stripButton_Spellcheck_Click(object sender, EventArgs e) => controlMessageEditor.ShowSpellCheckForm();

		private void nextMisspelledToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.SpellChecker.FindNextMisspelled(false);

		private void markAllMisspelledToolStripMenuItem_Click(object sender, EventArgs e) => controlMessageEditor.SpellChecker.Recheck();

		private void menuItem_Main_Tools_Format_HTML_Click(object sender, EventArgs e) => SetMessageFormat(RenriVel.UI.Mail.MessageFormatType.HTML);

		private void menuItem_Main_Tools_Format_PlainText_Click(object sender, EventArgs e) => SetMessageFormat(RenriVel.UI.Mail.MessageFormatType.PlainText);

		private void menuItem_Format_Html_Click(object sender, EventArgs e) => SetMessageFormat(RenriVel.UI.Mail.MessageFormatType.HTML);

		private void menuItem_Format_Plaintext_Click(object sender, EventArgs e) => SetMessageFormat(RenriVel.UI.Mail.MessageFormatType.PlainText);

		#endregion

		#region Receipts and priority

		// The toolbar buttons and the menu items of the receipts show one state; the menu items
		// hold it (the mail is built from them).

		private void stripButton_ReceiptRead_Click(object sender, EventArgs e)
		{
			menuItem_Main_Message_ReadReceipt.Checked = !menuItem_Main_Message_ReadReceipt.Checked;
		}

		private void stripButton_ReceiptDelivery_Click(object sender, EventArgs e)
		{
			menuItem_Main_Message_DeliveryReceipt.Checked = !menuItem_Main_Message_DeliveryReceipt.Checked;
		}

		private void menuItem_Main_Tools_ReadReceipt_CheckedChanged(object sender, EventArgs e)
		{
			stripButton_ReceiptRead.Checked = menuItem_Main_Message_ReadReceipt.Checked;
		}

		private void menuItem_Main_Tools_DeliveryReceipt_CheckedChanged(object sender, EventArgs e)
		{
			stripButton_ReceiptDelivery.Checked = menuItem_Main_Message_DeliveryReceipt.Checked;
		}

		/// <summary>
		/// The importance button marks the mail as important (high) or not (normal).
		/// </summary>
		private void stripButton_Priority_Click(object sender, EventArgs e)
		{
			stripButton_Important.Checked = !stripButton_Important.Checked;
		}

		private void menuItem_Priority_Click(object sender, EventArgs e)
		{
			if (sender is ToolStripItem { Tag: MailImportance importance })
				stripButton_Important.Checked = importance == MailImportance.High;
		}

		#endregion

		#region Recipients

		private void buttonTo_Click(object sender, EventArgs e) => selectRecipients(textTo);

		private void buttonCc_Click(object sender, EventArgs e) => selectRecipients(textCC);

		private void buttonBcc_Click(object sender, EventArgs e) => selectRecipients(textBCC);

		/// <summary>
		/// Adds the contacts picked in the address book to the recipient box.
		/// </summary>
		private void selectRecipients(ControlContactTextBox textBox)
		{
			using var form = new formSelectContact(formSelectContact.SelectContactType.ChooseEmail, true);
			formSelectContactShown = true;
			try
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					foreach (var contact in form.SelectedContacts)
						textBox.AddContact(contact, false);
				}
			}
			finally
			{
				formSelectContactShown = false;
			}
		}

		private void formSendMail_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = e.Data != null && CanPasteFromDataObject(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void formSendMail_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data != null)
				PasteFromDataObject(e.Data);
		}

		#endregion

		#region AI

		/// <summary>
		/// Opens the writing assistant with the instruction the button or item carries.
		/// </summary>
		private void AIAction(object sender, EventArgs e)
		{
			if (sender is ToolStripItem { Tag: RenriVel.Protocols.AI.AIInstruction instruction })
				controlMessageEditor.ActivateWritingAssistant(instruction.ToString());
		}

		/// <summary>
		/// Writes a reply of the kind the item carries to the mail being answered.
		/// </summary>
		private void menuItem_AI_ReplyWithAI_Click(object sender, EventArgs e)
		{
			if (sender is ToolStripItem { Tag: RenriVel.Protocols.AI.ReplyWithAI replyWithAI } && decodedMail != null)
				CreateAIReply(this, decodedMail, replyWithAI, null, SelectedAddress);
		}

		/// <summary>
		/// The writing assistant writes in the summary and style of the sending account.
		/// </summary>
		private void updateWritingAssistantPersonalization()
		{
			controlMessageEditor.WritingAssistantPersonalization =
				ControlHtmlEditorWithAI.GetPersonalization(SelectedAccount?.Configuration as RenriVel.Accounts.Mail.MailAccountConfiguration);
		}

		private void menuItem_AI_ReplyWithPrompt_Click(object sender, EventArgs e) => showWritingAssistantPrompt();

		#endregion

		#region Format and tags

		private void stripButton_Format_Click(object sender, EventArgs e)
		{
			SetMessageFormat(MessageFormat == RenriVel.UI.Mail.MessageFormatType.HTML
				? RenriVel.UI.Mail.MessageFormatType.PlainText
				: RenriVel.UI.Mail.MessageFormatType.HTML);
		}

		private void stripButton_Category_CategoriesChanged(object sender, Categories.CategoryChangedEventArgs e)
		{
			menuItem_Main_Message_Tag_CategoriesChanged(sender, e);
		}

		#endregion

		#region Flag and watch for reply

		private void stripButton_Flag_Click(object sender, EventArgs e)
		{
			stripButton_Flag.Checked = !stripButton_Flag.Checked;
		}

		private void menuItem_Main_Message_FollowUp_Click(object sender, EventArgs e) => stripButton_Flag_Click(sender, e);

		/// <summary>
		/// One time of "notify when not replied" is chosen at a time; choosing it turns watching on.
		/// </summary>
		private void WatchForReplyNotifyTimeChanged(object sender, EventArgs e)
		{
			foreach (var item in menuItem_WatchForReply_NotifyWhenNotReplied.DropDownItems.OfType<ToolStripMenuItem>())
				item.Checked = item == sender;
			menuItem_WatchForReply_NotifyWhenNotReplied.Checked = true;
			menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = false;
			stripButton_WatchForReply.Checked = true;
		}

		private void WatchForReplyNotifyWhenRepliedChanged(object sender, EventArgs e)
		{
			menuItem_WatchForReply_NotifyWhenReplied.Checked = !menuItem_WatchForReply_NotifyWhenReplied.Checked;
			stripButton_WatchForReply.Checked = menuItem_WatchForReply_NotifyWhenReplied.Checked || menuItem_WatchForReply_NotifyWhenNotReplied.Checked;
		}

		/// <summary>
		/// Turning the button off stops both notifications; turning it on with none chosen
		/// notifies when a reply comes.
		/// </summary>
		private void WatchForReplyCheckedChanged(object sender, EventArgs e)
		{
			if (!stripButton_WatchForReply.Checked)
			{
				menuItem_WatchForReply_NotifyWhenReplied.Checked = false;
				menuItem_WatchForReply_NotifyWhenNotReplied.Checked = false;
			}
			else if (!menuItem_WatchForReply_NotifyWhenReplied.Checked && !menuItem_WatchForReply_NotifyWhenNotReplied.Checked)
			{
				menuItem_WatchForReply_NotifyWhenReplied.Checked = true;
			}
		}

		#endregion

		#region Note and PGP format

		/// <summary>
		/// Adds or edits the note kept with the message; an empty text removes it.
		/// </summary>
		private void menuItem_Main_Message_AddNote_Click(object sender, EventArgs e)
		{
			var caption = Note is null ? Resources.UI.Controls_base.AddNote : Resources.UI.Controls_base.EditNote;
			using var form = new FormInputBox(caption, caption, Note);
			if (form.ShowDialog(this) == DialogResult.OK)
				Note = form.Result;
		}

		private void stripButton_AddNote_Click(object sender, EventArgs e) => menuItem_Main_Message_AddNote_Click(sender, e);

		private void menuItem_Main_Tools_PgpFormat_Autoselect_Click(object sender, EventArgs e) => PgpFormat = PgpFormatType.Autoselect;

		private void menuItem_Main_Tools_PgpFormat_PgpInline_Click(object sender, EventArgs e) => PgpFormat = PgpFormatType.PgpInline;

		private void menuItem_Main_Tools_PgpFormat_PgpMime_Click(object sender, EventArgs e) => PgpFormat = PgpFormatType.PgpMime;

		#endregion

		#region Classification, reply-to and account

		/// <summary>
		/// Lists the classifications the message can be given, the current one checked.
		/// </summary>
		private void menuItem_Main_Message_Classification_DropDownOpening(object sender, EventArgs e)
		{
			var items = sender switch
			{
				ToolStripDropDownItem menuItem => menuItem.DropDownItems,
				Common.UI.Controls.ControlToolStrip.ControlToolStripButton button => button.DropDownItems,
				_ => null
			};
			if (items == null)
				return;

			items.Clear();
			foreach (var classification in Enum.GetValues<RenriVel.Mail.Classification.MailClassification>()
						 .Except([RenriVel.Mail.Classification.MailClassification.Missing])
						 .OrderBy(c => c.GetNaturalOrder()))
			{
				items.Add(new Common.UI.Controls.ToolStripMenuItemEx(classification.GetDisplayName())
				{
					Tag = classification,
					Checked = Classification == classification
				});
			}
		}

		private void menuItem_Main_Message_Classification_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem?.Tag is RenriVel.Mail.Classification.MailClassification classification)
				Classification = classification;
		}

		/// <summary>
		/// Asks for the address replies go to; an invalid address is reported and asked again.
		/// </summary>
		private void StripButton_ReplyTo_Click(object sender, EventArgs e)
		{
			string currentValue = replyToAddress?.ToString() ?? string.Empty;
			while (true)
			{
				using var form = new FormInputBox(Resources.UI.Forms.EnterEmailAddress, Resources.UI.Forms.EnterReplyToAddress, currentValue);
				if (form.ShowDialog(this) != DialogResult.OK)
					return;

				currentValue = form.Result;
				if (string.IsNullOrWhiteSpace(currentValue))
				{
					replyToAddress = null;
					return;
				}

				if (MailAddress.TryCreateFromDisplay(currentValue, out var address) && address != null)
				{
					replyToAddress = address;
					return;
				}

				Common.UI.MessageBox.Show(this, Resources.UI.Forms.TheAddressYouEnteredIsInvalid,
					Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ReplyTo_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem?.Tag is MailAddress address)
				replyToAddress = address;
		}

		/// <summary>
		/// Lists the sending account's addresses replies can go to, the current one checked.
		/// </summary>
		private void fillReplyToItems(ToolStripItemCollection items)
		{
			items.Clear();
			foreach (var identity in SelectedAccount.Identities)
			{
				items.Add(new Common.UI.Controls.ToolStripMenuItemEx(identity.ToString())
				{
					Tag = identity,
					Checked = replyToAddress != null && identity.EqualAddress(replyToAddress)
				});
			}
		}

		private void stripButton_ReplyTo_DropDownOpening(object sender, CancelEventArgs e) => fillReplyToItems(stripButton_ReplyTo.DropDownItems);

		private void menuItem_Main_Message_SendReplies_DropDownOpening(object sender, EventArgs e) => fillReplyToItems(menuItem_Main_Message_SendReplies.DropDownItems);

		/// <summary>
		/// Another sending account brings its own signature, writing style and certificates.
		/// </summary>
		private void toolStripButton_Accounts_AccountChanged(object sender, EventArgs e)
		{
			refreshSignature();
			updateWritingAssistantPersonalization();
			UpdateCryptoUI();
		}

		/// <summary>
		/// A lookup parked while the worker was busy runs now; otherwise the found certificates of
		/// the sender's address show or hide the sign and encrypt buttons, and a waiting send may
		/// go on.
		/// </summary>
		private void certificateLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (PendingCertificateSelectionAddress != null)
			{
				RunPendingCertificateSelection();
				return;
			}

			if (!e.Cancelled && e.Error == null && e.Result is CertificateLoaderPayload payload && Equals(payload.SelectedAddress, SelectedAddress))
			{
				UpdateCryptoVisibility(payload.SigningCertificates.Count > 0 || payload.EncryptionCertificates.Count > 0);
				UpdateCryptoCheckState();
			}

			pendingCertificateUpdate.Set();
		}

		/// <summary>
		/// The recipients decide which certificates encryption needs.
		/// </summary>
		private void RecipientsModified(object sender, EventArgs e)
		{
			UpdateCryptoUI();
		}

		#endregion

		#region Window

		private void closeToolStripMenuItem_Click(object sender, EventArgs e) => Close();

		private void menuItem_Main_Help_Content_Click(object sender, EventArgs e)
		{
			UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.WebHelpUrl));
		}

		private void textSubject_TextChanged(object sender, Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
		{
			// The window is named after the subject.
			Text = string.IsNullOrEmpty(textSubject.Text) ? Resources.UI.Controls_base.NewMail : textSubject.Text;
			lastChangeTime = DateTime.Now;
		}

		private void controlHeaderAttachments_AttachmentsChanged(object sender, EventArgs e)
		{
			lastChangeTime = DateTime.Now;
			refreshAttachments();
		}

		// The editing time of the message counts only while the window is active.

		private void formSendMail_Activated(object sender, EventArgs e)
		{
			lastEditStart = DateTime.Now;
		}

		private void formSendMail_Deactivate(object sender, EventArgs e)
		{
			if (lastEditStart != default)
				totalEditTime += DateTime.Now - lastEditStart;
			lastEditStart = default;
		}

		/// <summary>
		/// Counts the editing time of the active window up to now, so the total is current while the
		/// window stays active.
		/// </summary>
		private void updateTotalEditTime()
		{
			if (lastEditStart == default)
				return;

			var now = DateTime.Now;
			totalEditTime += now - lastEditStart;
			lastEditStart = now;
		}

		#endregion

		#region Translate

		private void menuItem_Main_Tools_Translate_Click(object sender, EventArgs e)
		{
			UIUtils.ShowTranslateDialog(controlMessageEditor.WebBrowser);
		}

		private void stripButton_Translate_Click(object sender, EventArgs e) => menuItem_Main_Tools_Translate_Click(sender, e);

		#endregion

		#region Editor and account button

		/// <summary>
		/// Choosing another sending account changes the message, so the draft counts as changed.
		/// </summary>
		private void toolStripButton_Accounts_AccountChanging(object sender, EventArgs e) => updateLastChangeTime();

		/// <summary>
		/// A refresh that was put off until the editor is drawn (updateInNextPaint) runs now.
		/// </summary>
		private void controlMessageEditor_Paint(object sender, PaintEventArgs e)
		{
			if (updateInNextPaint)
			{
				updateInNextPaint = false;
				UpdateCryptoUI();
			}
		}

		/// <summary>
		/// The zoom the user picks in the composer is kept for the next composer.
		/// </summary>
		private void controlMessageEditor_ZoomChanged(object sender, EventArgs e)
		{
			Program.Settings.EmailEditorZoomFactor = controlMessageEditor.WebBrowser.Zoom;
		}

		#endregion
	}
}
