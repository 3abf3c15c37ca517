/*
 * Runs the actions that the message view's HTML page and menus name by a messageId string. Most
 * handlers resolve that id through tryGetMail into a MailDisplayInfo and hand the mail to shared
 * operations such as CommonOperations, command factories or forms. They then update the page
 * through ExecuteJavaScriptWithTest or reload it with refresh. Unsubscribe reads the list headers
 * and either queues a mail in the Outbox or goes to an HTTP address. The search and print members
 * read shared control state: htmlLoaded, allMessages, webBrowser and the mark-as-read timer.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;
using RenriVel.UI.MailDetail;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using jsExtModule = System.Func<string, string>;
using MessageBox = RenriVel.Common.UI.MessageBox;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls.ControlMessageDetail;

public partial class ControlMessageDetail
{
	internal void Unsubscribe(MailItem message, string messageId)
	{
		// The helper gives the unsubscribe address from the headers plus two flags: oneClick picks
		// the dialog wording, and post picks a POST request over opening a browser. With no usable
		// header, the final else shows an error.
		if (ListUnsubscribeHelper.TryGetListUnsubscribeUri(message.Headers, out Uri uri, out bool oneClick, out bool post))
		{
			// The name shown in the question is the List-Id short form when present, otherwise the
			// sender's short form.
			string shortListName;
			if (ListUnsubscribeHelper.TryGetListId(message.Headers, out ListId listId))
				shortListName = listId.ToShortString();
			else
				shortListName = message.Envelope.From.ToShortString();

			string questionString;
			string buttonString;
			if (oneClick)
			{
				questionString = string.Format(Controls_base.LeaveGoogleGroupQuestion, shortListName);
				buttonString = Controls_base.LeaveGoogleGroup;
			}
			else
			{
				questionString = string.Format(Controls_base.UnsubscribeQuestion, shortListName);
				buttonString = Controls_base.UnsubscribeFromList;
			}

			// Scheme comparison ignores case, so "MAILTO" and "mailto" both take this branch.
			if (uri.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase)) // http://tools.ietf.org/html/draft-ietf-appsawg-mailto-00
			{
				if (MessageBox.Show(GetDialogOwner(), questionString, buttonString, MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// When no account is found for the message, the unsubscribe mail goes out from
					// the default local account.
					MailAccount account = AccountUtils.GetMailAccount(message) ?? Program.AccountManager.DefaultLocalAccount;

					try
					{
						// Substring(7) drops the seven characters of "mailto:" so the parser sees
						// only the address part and its query.
						MailtoUriParser mailtoUriParser = new MailtoUriParser(uri.AbsoluteUri.Substring(7));
						List<MailAddress> toAddresses = mailtoUriParser.GetValidToAddresses();

						// With no valid recipient the method returns silently: no mail is queued
						// and the page keeps its unsubscribe notice.
						if (toAddresses.Count == 0) return;

						MailAddress emailAddress = account.MailConfiguration.EmailAddress;

						// The body is an empty stream, so the request mail carries only the
						// subject taken from the URI, or an empty one.
						MailComposer.MimePart body = new MailComposer.MimePart(Stream.Null)
						{
							ContentTransferEncoding = ContentTransferEncoding.EightBit,
							MediaType = "text/plain",
							CharSet = "utf-8"
						};

						// The account's own address fills the three address slots before the
						// recipient list. The classification of the original message is copied
						// onto the request.
						var outgoingMessage = new MailItem(new MailComposer(new MailEnvelope(DateTime.Now, mailtoUriParser.Subject ?? string.Empty,
							emailAddress, emailAddress, emailAddress, new MailAddressCollection(toAddresses), new MailAddressCollection(),
							new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(), new MessageId(emailAddress)), body),
							account.Configuration.ConfigurationUID, DateTime.UtcNow, classification: message.Classification);
						// The mail is only queued in the Outbox. It is sent at once only when
						// SendImmediately is set; otherwise it waits for a later send.
						account.GetSpecialFolder(SpecialFolderType.Outbox, true).MailItems.Add(outgoingMessage);

						if (Program.Settings.SendImmediately)
							account.Send();

						// The id is JavaScript-encoded before being put in the script. The notice
						// is hidden only once the mail has been queued.
						ExecuteJavaScriptWithTest("hideAdditionalInfo('" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false) + "', 'info_unsubscribe');");
					}
					catch (UriFormatException)
					{
						MessageBox.Show(DialogOwner, Controls_base.UnableToUnsubscribeDetail, Controls_base.UnableToUnsubscribe, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			else if (uri.Scheme.Equals("http", StringComparison.InvariantCultureIgnoreCase) ||
				uri.Scheme.Equals("https", StringComparison.InvariantCultureIgnoreCase))
			{
				if (MessageBox.Show(GetDialogOwner(), questionString, buttonString, MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// post sends the request through UnsubscribePost; otherwise the address is
					// opened for the user to finish in the browser.
					if (post)
						UnsubscribePost(uri, messageId);
					else
						UIUtils.OpenUrl(uri.AbsoluteUri);
				}
			}
			else
			{
				MessageBox.Show(DialogOwner, Controls_base.UnableToUnsubscribeDetail, Controls_base.UnableToUnsubscribe, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}
		}
		else
		{
			MessageBox.Show(GetDialogOwner(), Controls_base.UnableToUnsubscribeDetail, Controls_base.UnableToUnsubscribe, MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}
	}

	/// <summary>
	/// The MarkForDownload flag is set in every case with a non-null message. A download is tried
	/// now only when the account exists and its connection can be restored; otherwise the page
	/// swaps the download prompt for the "next time" notice.
	/// </summary>
	internal void downloadMessage(MailItem message, string messageId)
	{
		if (message != null)
		{
			message.Flags |= MailFlags.MarkForDownload;

			var account = Program.AccountManager.GetAccountById(message.AccountId);
			if (account != null && AccountUtils.RestoreBrokenConnection(account))
			{
				ExecuteJavaScriptWithTest("hideAdditionalInfo('" + messageId + "', 'info_download_message')");
				ExecuteJavaScriptWithTest("hideAdditionalInfo('" + messageId + "', 'info_download_next_time')");

				// The page is blanked before refresh so the view is rebuilt from the
				// now-downloaded message.
				webBrowser.Load("about:blank");

				refresh();

				return;
			}
		}

		ExecuteJavaScriptWithTest("hideAdditionalInfo('" + messageId + "', 'info_download_message')");
		ExecuteJavaScriptWithTest("showAdditionalInfo('" + messageId + "', 'info_download_next_time')");
	}

	/// <summary>
	/// Runs the script built from the decoder's result, then, if the message is still listed,
	/// checks it for public keys to offer for import.
	/// </summary>
	private void refreshCryptoInfo(ICryptographicDecoder decoder, string messageId)
	{
		var js = global::RenriVel.UI.Mail.BaseCommonOperations.GetCryptoJS(decoder, messageId, true);
		ExecuteJavaScriptWithTestAssert(js);

		if (tryGetMail(messageId, out MailDisplayInfo displayInfo))
			checkPublicKeysToImport(messageId, displayInfo);
	}

	/// <summary>
	/// attachmentIds is a ';'-separated list of "messageId/attachmentId" entries. The message id
	/// comes from the first entry, e.g. "m1/a1;m1/a2" gives "m1", so all entries are expected to
	/// belong to one message.
	/// </summary>
	private void removeAttachments(string attachmentIds)
	{
		if (string.IsNullOrEmpty(attachmentIds)) return;

		string[] attachmentIdsList = attachmentIds.Split(';');
		if (attachmentIdsList.Length > 0)
		{
			int indexOfSplitChar = attachmentIdsList[0].IndexOf('/');
			string messageId = attachmentIdsList[0][..indexOfSplitChar];

			if (!tryGetMail(messageId, out var info) ||
				info.Mail is not MailItem)
			{
				return;
			}

			// Maps the attachment objects to their ids. Cloud attachments are dropped next, and
			// only the remaining ids are removed from the page and from storage.
			var attachments = GetAttachmentsWithIdsFromAttachmentIds(attachmentIds);

			// filter cloud attachments
			attachments = attachments
				.Where(a => a.Key is not ReceivedCloudAttachment)
				.ToDictionary(a => a.Key, a => a.Value);

			if (attachments.Count == 0) return;

			attachmentIdsList = attachments.Values.ToArray();

			// ask to edit message
			bool ret = false;
			// The edit confirmation runs on the UI thread. If the user declines, nothing is
			// changed.
			this.SafeInvoke(() =>
			{
				if (!AskMailEdit()) ret = true;
			});
			if (ret)
				return;

			// remove attachment inside html
			StringBuilder js = StringBuilderCache.Acquire(16);
			// The guard skips the removal calls when the page script has not defined isLoaded. The
			// page drops the attachments before the storage operation runs.
			js.Append("if (typeof(isLoaded) !== 'undefined') {");
			foreach (var attachmentId in attachmentIdsList)
				js.Append($"removeAttachment('{messageId}', '{attachmentId}'); ");
			js.Append("}");
			ExecuteJavaScriptWithTestAssert(StringBuilderCache.GetStringAndRelease(js));


			try
			{
				// The removal runs as a cancellable long operation. Its failures arrive wrapped in
				// TargetInvocationException and are unwrapped by the filters below.
				FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.RemovingAttachments, cancellationToken =>
				{
					RenriVel.UI.Mail.BaseCommonOperations.RemoveAttachments(info.MailItem, attachments.Keys, cancellationToken);

					// refresh is posted back to the control's thread once the storage change has
					// finished.
					this.SafeBeginInvoke(() => refresh());
				});
			}
			catch (TargetInvocationException ex) when (ex.InnerException is OperationException operationException)
			{
				MessageBox.Show(GetDialogOwner(), operationException.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
			catch (TargetInvocationException ex) when (ex.InnerException is Storage.Application.Mail.NotDownloadedException notDownloadedException)
			{
				// Records that the message is not downloaded before telling the user.
				info.NotDownloaded = true;

				MessageBox.Show(GetDialogOwner(), notDownloadedException.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
		}
	}

	private void delete(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
		{
			if (info.MailItem == null) return;

			Delete(info.MailItem);
		}
	}

	/// <summary>
	/// Wraps the single mail in a list because the confirmation and the trash command work on
	/// lists. Declining the confirmation ends the method.
	/// </summary>
	public void Delete(MailItem mailItem)
	{
		var list = new List<MailItem>(1) { mailItem };

		if (!UIUtils.AllowDeleteMails(GetDialogOwner(), list)) return;

		try
		{
			// Moves the mail to trash rather than deleting it for good, with undo where possible.
			// It marks the mail read per settings and shows a dialog when no trash folder is
			// found.
			BaseMoveToTrashCommandFactory.Create(list, canUndo: true, deletePermanently: false,
				markAsRead: Program.Settings.MarkMessagesReadMovedToTrash,
				longOperationService: Program.LongOperationService,
				noTrashFolderFound: (sourceFolderName, destinationFolderName)
					=> CommonOperations.TrashFolderNotFoundDialog(this, sourceFolderName, destinationFolderName)).SetUndoIfPossibleAndExecute();
		}
		catch (Exception ex) when ((((ex as TargetInvocationException)?.InnerException) ?? ex) is OperationException operationException)
		{
			MessageBox.Show(GetDialogOwner(), operationException.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}

	internal void print(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			Print(info.Mail, messageId, true, true);
	}

	/// <summary>
	/// Each of the six reply and forward wrappers passes its action type with no extra parameters.
	/// </summary>
	private void reply(string messageId)
	{
		PerformMailAction(messageId, CommonOperations.MailActionType.Reply);
	}

	private void replyAll(string messageId)
	{
		PerformMailAction(messageId, CommonOperations.MailActionType.ReplyAll);
	}

	private void forward(string messageId)
	{
		PerformMailAction(messageId, CommonOperations.MailActionType.Forward);
	}

	private void forwardAsOriginal(string messageId)
	{
		PerformMailAction(messageId, CommonOperations.MailActionType.ForwardAsOriginal);
	}

	private void Resend(string messageId)
	{
		PerformMailAction(messageId, CommonOperations.MailActionType.Resend);
	}

	private void forwardAsAttachment(string messageId)
	{
		PerformMailAction(messageId, CommonOperations.MailActionType.ForwardAsAttachment);
	}

	private void markAsRead(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			if (info.MailItem != null)
			{
				// Sets only the read bit and leaves other flags as they are. Nothing happens when
				// the display info has no MailItem.
				info.MailItem.Flags |= MailFlags.HasBeenRead;
			}
	}

	private void markAsUnread(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			if (info.MailItem != null)
			{
				info.MailItem.Flags &= ~MailFlags.HasBeenRead;
			}
	}

	private void viewSource(string messageId)
	{
		// Source, header and save-as use OriginalMail, while properties prefers MailItem and falls
		// back to OriginalMail.
		if (tryGetMail(messageId, out MailDisplayInfo info))
			CommonOperations.ShowSource(info.OriginalMail);
	}

	private void viewHeader(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			CommonOperations.ShowHeader(info.OriginalMail);
	}

	private void viewProperties(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			CommonOperations.ShowProperties(GetDialogOwner(), info.MailItem ?? info.OriginalMail);
	}

	private void followUp(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			if (info.MailItem != null)
			{
				// Toggles, so calling twice restores the original flag; Pin below works the same
				// way for IsPinned.
				info.MailItem.Flagged = !info.MailItem.Flagged;
			}
	}

	private void Pin(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			if (info.MailItem != null)
			{
				info.MailItem.IsPinned = !info.MailItem.IsPinned;
			}
	}

	private void createMeeting(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
		{
			// Uses the default local account when the display info has no MailItem or its account
			// is not found. If that account has no calendar folder, no form opens.
			var account = (info.MailItem == null ? null : AccountUtils.GetMailAccount(info.MailItem)) ?? Program.AccountManager.DefaultLocalAccount;
			var folder = UIUtils.GetDefaultFolderCalendar(account);

			if (folder != null)
			{
				formEvent.ShowEventForm(GetDialogOwner(), folder, info.Mail);
			}
		}
	}

	private void createTask(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
		{
			CreateTask(info);
		}
	}

	public void CreateTask(MailDisplayInfo info)
	{
		var account = (info.MailItem == null ? null : AccountUtils.GetMailAccount(info.MailItem)) ?? Program.AccountManager.DefaultLocalAccount;
		var folder = UIUtils.GetDefaultFolderTask(account);

		if (folder != null)
		{
			formTask.ShowTaskForm(GetDialogOwner(), folder, info.Mail);
		}
	}

	private async Task SaveAsAsync(string messageId)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			await CommonOperations.SaveAsAsync(GetDialogOwner(), info.OriginalMail);
	}

	private void moveOrCopyToFolder(string messageId, bool move, Folder targetFolder = null)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			if (info.MailItem != null)
			{
				var mail = info.MailItem;
				// The copy delegate ignores its mail list and copies the captured mail through its
				// source folder's collection.
				CommonOperations.MoveOrCopyToFolder(GetDialogOwner(), new List<MailItem> { mail }, targetFolder, move, mail.Folder, null, (mails, folder, token)
					=> mail.Folder.MailItems.Copy(mail, folder, token));
			}
	}

	private void MoveToJunk(string messageId, MoveToSpamCommand.MoveToSpamType type)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
		{
			var mailItem = info.MailItem;
			// Skips mails already in a spam folder; MoveToInbox below acts only on mails that are
			// in one.
			if (mailItem != null && !mailItem.Folder.IsFolderSpamFolder())
			{
				CommonOperations.MoveToSpam(this, [mailItem], type);
			}
		}
	}

	private void InitializeMoveToInboxMenuItems()
	{ 
		menuItem_Context_MoveToInbox.Text = menuItem_Actions_MoveToInbox.Text = RenriVel.Resources.UI.Forms.MoveToInbox;
		menuItem_Context_MoveToInbox.ImageList = menuItem_Actions_MoveToInbox.ImageList = MultiResImageResources.MoveToInbox;
		menuItem_Context_MoveToInbox.ImageIndex = menuItem_Actions_MoveToInbox.ImageIndex = 0;

		menuItem_Context_MoveToInbox_MoveToInbox.Text = menuItem_Actions_MoveToInbox_MoveToInbox.Text = RenriVel.Resources.UI.Forms.MoveToInbox;
		menuItem_Context_MoveToInbox_MoveAndRemoveBlacklistedEmail.Text = menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail.Text = RenriVel.Resources.UI.Forms.MoveToInboxAndRemoveBlacklistedEmail;
		menuItem_Context_MoveToInbox_MoveAndRemoveBlacklistedDomain.Text = menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain.Text = RenriVel.Resources.UI.Forms.MoveToInboxAndRemoveBlacklistedDomain;

		// The message id is read from the menu's Tag when the item is clicked, not when the
		// handler is attached. The parent item and its first sub-item both do a plain move.
		menuItem_Context_MoveToInbox.Click += (_, _) => MoveToInbox(menuContext.Tag as string, MoveOutFromSpamCommand.MoveToInboxType.JustMove);
		menuItem_Context_MoveToInbox_MoveToInbox.Click += (_, _) => MoveToInbox(menuContext.Tag as string, MoveOutFromSpamCommand.MoveToInboxType.JustMove);
		menuItem_Context_MoveToInbox_MoveAndRemoveBlacklistedEmail.Click += (_, _) => MoveToInbox(menuContext.Tag as string, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
		menuItem_Context_MoveToInbox_MoveAndRemoveBlacklistedDomain.Click += (_, _) => MoveToInbox(menuContext.Tag as string, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);

		menuItem_Actions_MoveToInbox.Click += (_, _) => MoveToInbox(menuActions.Tag as string, MoveOutFromSpamCommand.MoveToInboxType.JustMove);
		menuItem_Actions_MoveToInbox_MoveToInbox.Click += (_, _) => MoveToInbox(menuActions.Tag as string, MoveOutFromSpamCommand.MoveToInboxType.JustMove);
		menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail.Click += (_, _) => MoveToInbox(menuActions.Tag as string, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
		menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain.Click += (_, _) => MoveToInbox(menuActions.Tag as string, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);
	}

	private void MoveToInbox(string messageId, MoveOutFromSpamCommand.MoveToInboxType type)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
		{
			var mailItem = info.MailItem;
			if (mailItem != null && mailItem.Folder.IsFolderSpamFolder())
			{
				CommonOperations.MoveToInbox([mailItem], type);
			}
		}
	}

	private void MoveToArchive()
	{
		// Acts on contextMenuMailItem, not on a message id; it does nothing when no mail is set.
		if (contextMenuMailItem == null) return;

		CommonOperations.MoveToArchive([contextMenuMailItem]);
	}

	internal void PerformMailAction(string messageId, CommonOperations.MailActionType action, params object[] additionalParameters)
	{
		if (tryGetMail(messageId, out MailDisplayInfo info))
			PerformMailAction(info.Mail, action, additionalParameters);
	}

	/// <summary>
	/// Being async void, this returns to its caller at the first await. The parent form closes only
	/// after the action finishes, when the setting is on and the view is in a separate window.
	/// </summary>
	internal async void PerformMailAction(IMail mail, CommonOperations.MailActionType action, params object[] additionalParameters)
	{
		await CommonOperations.PerformMailActionAsync([mail], action, GetDialogOwner(), additionalParameters: additionalParameters);

		if (Program.Settings.CloseOriginalMessageOnReply && IsSeparateWindow)
			ParentForm?.Close();
	}

	#region Search

	/// <summary>
	/// An empty list clears the stored after-load highlight. The stored delegate holds the
	/// enumerable itself, so it is enumerated again when the page loads.
	/// </summary>
	public void HighlightText(IEnumerable<string> texts, bool exact)
	{
		if (texts.Any())
		{
			var jsArray = new ScriptActionDelegate(() => texts);
			afterLoadSearchTextAction = jsArray;
			afterLoadSearchExact = exact;
		}
		else
		{
			afterLoadSearchTextAction = null;
		}


		// When the page is already loaded, the texts are also applied now to every frame that
		// defines getHighlightor, even when the array is empty.
		if (htmlLoaded)
		{
			var sb = new StringBuilder();
			CefWebBrowserEx.GenerateJSArray(sb, texts.Select(a => JsUtils.JavaScriptStringEncodeNoXmlEmbed(a, true)).ToList());
			ExecuteJavaScriptWithTest($"for (var i = 0; i < window.frames.length; i++) if (window.frames[i].getHighlightor) window.frames[i].getHighlightor([], true).apply(null, {sb}, {(exact ? "true" : "false")})");
		}
	}

	#endregion Search

	#region Public methods

	public void UpdateMarkInterval()
	{
		// The setting is in seconds, so 5 gives 5000 ms. Zero or less stops the timer, and pending
		// marking is then processed either way.
		markAsReadInterval = Program.Settings.MarkInterval * 1000;
		if (markAsReadInterval <= 0)
		{
			timerMarkRead.Stop();
		}
		else
		{
			startMarkTimer();
		}

		proceedMarkAsRead();
	}

	/// <summary>
	/// Prints the message <paramref name="mail"/> shown under <paramref name="messageId"/>, as it is
	/// translated on screen when it is.
	/// </summary>
	public void Print(IMail mail, string messageId, bool showUi, bool printPreview)
	{
		// The print uses the on-screen translation when the in-memory cache reports this mail as
		// translated.
		bool marked = Program.InMemoryTranslationCache.GetIsInMemoryTranslated(GetMailId(mail));
		MailPrinter.PrintMultipleWithSelected(GetDialogOwner(), new List<IMail> { mail }, printPreview, mail, marked, webBrowser, messageId, false);
	}

	public void Print(bool showUi, bool printPreview)
	{
		var info = GetFocusedMessage();

		// Prints nothing when no messages are shown. Null mails are skipped, and the focused
		// message, if any, is passed as the selected one.
		if (allMessages.Count > 0)
		{
			bool marked = Program.InMemoryTranslationCache.GetIsInMemoryTranslated(GetMailId(info?.Mail));

			MailPrinter.PrintMultipleWithSelected(GetDialogOwner(), allMessages.Select(m => m.Mail).Where(m => m != null).Cast<IMail>().ToList(), printPreview, info?.Mail,
				marked, webBrowser, null, UseConversations && allMessages.Count > 1);
		}
	}

	#endregion Public methods
}
