using System;
using System.Collections.Generic;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application;
using System.Drawing;
using System.Linq;
using RenriVel.UI.BalloonDetail;
using RenriVel.Utils.Threading;
using RenriVel.UI.Controls.DetailControls;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Themes;
using RenriVel.IM;
using RenriVel.Utils;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Storage;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Resources.UI;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Storage.Views;
using RenriVel.HtmlOperations;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls.Chat
{
	public partial class ControlChat : UserControl, IUIDispatcher
	{
		/// <summary>
		/// Replaces (or adds) the style element with the given id in the browser's page.
		/// </summary>
		private void UpdateControlStyles(CefWebBrowserEx browser, string styleId, string css)
		{
			browser.ExecuteJavaScript("(function(){var s=document.getElementById('" + styleId.JavaScriptStringEncodeNoXmlEmbed(false) + "');" +
				"if(!s){s=document.createElement('style');s.id='" + styleId.JavaScriptStringEncodeNoXmlEmbed(false) + "';(document.head||document.documentElement).appendChild(s);}" +
				"s.textContent='" + css.JavaScriptStringEncodeNoXmlEmbed(false) + "';})();");
		}

		/// <summary>
		/// Style of the conversation page taken from the control's colors and the active theme.
		/// </summary>
		private string GetThemeStyle()
		{
			IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
			return $"body {{ background-color: {this.BackColor.ToHtml()}; color: {theme.FormForeground.ToHtml()}; }} " +
				$".mention {{ color: {theme.ChatMentionForeColor.ToHtml()}; }}";
		}

		/// <summary>
		/// Style of the message composer taken from the active theme.
		/// </summary>
		private string GetComposerThemeStyle()
		{
			IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
			return $"body {{ background-color: {theme.FormBackground.ToHtml()}; color: {theme.FormForeground.ToHtml()}; }} " +
				$".mention {{ color: {theme.ChatMentionForeColor.ToHtml()}; }}";
		}

		private void textMessage_KeyDown(object sender, KeyEventArgs e)
		{
			this.OnTextMessageKeyDown(sender, e);
		}

		private void textMessage_Enter(object sender, EventArgs e)
		{
			this.focusInEditControl = true;
		}

		private void textMessage_Leave(object sender, EventArgs e)
		{
			this.focusInEditControl = false;
		}

		private void stripButton_Send_Click(object sender, EventArgs e)
		{
			this.SendTextMessage(this.Channel, this.TextMessageText, this.Thread);
		}

		private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.webBrowser.Copy();
		}

		private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.webBrowser.ExecuteJavaScript("document.execCommand('selectAll');");
		}

		private void ControlChat_DragDrop(object sender, DragEventArgs e)
		{
			this.controlBody_DragDrop(sender, e);
		}

		private void ControlChat_DragEnter(object sender, DragEventArgs e)
		{
			this.controlBody_DragEnter(sender, e);
		}

		private void webBrowser_SizeChanged(object sender, EventArgs e)
		{
			this.webBrowser.ExecuteJavaScript("windowResized()");
		}

		private void webBrowser_ClientSizeChanged(object sender, EventArgs e)
		{
			this.webBrowser.ExecuteJavaScript("windowResized()");
		}

		private void webBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Escape reaches KeyDown below.
			if (e.KeyCode == Keys.Escape)
			{
				e.IsInputKey = true;
			}
		}

		private void webBrowser_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape in the conversation is passed on to the owner of the chat.
			if (e.Modifiers == Keys.None && e.KeyCode == Keys.Escape)
			{
				this.EscKey?.Invoke(this, EventArgs.Empty);
			}
			else if (e.Control && e.KeyCode == Keys.C)
			{
				this.webBrowser.Copy();
			}
		}

		private void IMManager_IMHistoryDeleted(object sender, IMHistoryDeletedEventArgs e)
		{
			// All history deleted, or the history of the open conversation.
			if (this.ContactIM != null && (e.All || e.Uin == this.ContactIM.Uin))
			{
				this.SafeBeginInvokeLocal(this.ReloadChannel);
			}
		}

		private void IMManager_IMChatStateChanged(object sender, IMChatStateChangedEventArgs e)
		{
			// Typing notifications of other users in the open channel.
			if (this.Channel == null || e.Channel?.ComponentUid != this.Channel.ComponentUid)
			{
				return;
			}
			this.SafeBeginInvokeLocal(() =>
			{
				if (e.ChatState == ChatStateType.Composing)
				{
					this.controlTyping.AddTypingUser(e.Contact);
				}
				else
				{
					this.controlTyping.RemoveTypingUser(e.Contact);
				}
			});
		}

		private void IMManager_IMMessagesReceived(object sender, IMMessagesEventArgs e)
		{
			this.OnMessagesReceived(sender, new ItemWithAccountEventArgs<IIMMessage>(e.Account, e.Messages));
		}

		private void IMManager_IMMessageSent(object sender, IMMessageEventArgs e)
		{
			// A sent message is shown in its conversation just like a received one.
			this.OnMessagesReceived(sender, new ItemWithAccountEventArgs<IIMMessage>(e.Account, e.Message));
		}

		private Task DeleteMessageAsync(string messageId)
		{
			return this.ProcessDeleteMessageAsync(messageId);
		}

		public Task DeleteSelectedMessageAsync()
		{
			return this.ProcessDeleteMessageAsync(this.SelectedMessage?.UniqueId);
		}

		private async void menuItem_WebBrowser_Delete_Click(object sender, EventArgs e)
		{
			await this.DeleteSelectedMessageAsync();
		}

		public Task SaveMessage(IIMMessage message)
		{
			return this.SaveOrUnsaveMessageAsync(message);
		}

		private async void menuItem_WebBrowser_Save_Click(object sender, EventArgs e)
		{
			await this.SaveMessage(this.SelectedMessage);
		}

		/// <summary>
		/// Loads an own message into the composer; the next send replaces that message.
		/// </summary>
		private void StartMessageEditing(IIMMessage message)
		{
			if (message == null)
			{
				return;
			}
			this.editingMessageId = message.UniqueId;
			this.TextMessageText = message.Message;
			this.textMessage.WebBrowser.SetInnerHtml(message.Message);
			this.textMessage.WebBrowser.SetCaretOnEnd();
			this.stripButton_CancelEdit.Visible = true;
			this.SetVisibility(this.stripButton_Attachment, this.SupportsAttachments);
			this.textMessage.WebBrowser.Focus();
		}

		/// <summary>
		/// Puts the focus into the message composer, now and once the view has loaded.
		/// </summary>
		public void ActivateTextMessageControl()
		{
			this.shouldActivateTextBox = true;
			this.ActiveControl = this.textMessage.WebBrowser;
		}

		private void stripButton_CancelEdit_Click(object sender, EventArgs e)
		{
			// Nothing is being edited.
			if (this.editingMessageId == null)
			{
				return;
			}
			this.editingMessageId = null;
			this.stripButton_CancelEdit.Visible = false;
			this.SetVisibility(this.stripButton_Attachment, this.SupportsAttachments);
			this.ClearTextMessage(false);
		}

		/// <summary>
		/// The send button is disabled while messages are still being sent.
		/// </summary>
		private void SetSendingMessage()
		{
			this.SafeBeginInvokeLocal(() => this.stripButton_Send.Enabled = Volatile.Read(ref this.sendingMessages) == 0);
		}

		private void OnSendMessageCompleted(CompletionEventArgs e)
		{
			if (Interlocked.Decrement(ref this.sendingMessages) < 0)
			{
				Interlocked.Exchange(ref this.sendingMessages, 0);
			}
			this.SetSendingMessage();
			if (e.CompletionStatus != CompletionStatus.RanToCompletion)
			{
				this.SafeBeginInvokeLocal(() => MessageBox.Show(this.ParentForm, Controls_base.MessageCannotBeSend,
					Controls_base.UnableToSendMessage, MessageBoxButtons.OK, MessageBoxIcon.Error));
			}
		}

		/// <summary>
		/// Sends the own chat state of the open conversation when it changes.
		/// </summary>
		private void changeChatState(ChatStateType state)
		{
			if (this.ownChatState == state || this.Account == null || this.ContactIM == null)
			{
				return;
			}
			this.ownChatState = state;
			IMManager.Instance.SendChatStateChangeNotification(this.Account, this.ContactIM, state);
		}

		private void textMessage_TextChanged(object sender, EventArgs e)
		{
			this.textMessage.WebBrowser.GetCleanedInnerHtml(html => this.SafeBeginInvokeLocal(() => this.TextMessageText = html));
			// Typing is announced to the other side; the activity timer falls back to paused.
			if (this.updateComposing)
			{
				this.lastComposing = DateTime.Now;
				this.changeChatState(ChatStateType.Composing);
				this.timerActivity.Stop();
				this.timerActivity.Start();
			}
		}

		private void timerActivity_Tick(object sender, EventArgs e)
		{
			this.timerActivity.Stop();
			if (this.ownChatState == ChatStateType.Composing && this.lastComposing.HasValue && DateTime.Now - this.lastComposing.Value >= TimeSpan.FromMilliseconds(this.timerActivity.Interval))
			{
				this.changeChatState(ChatStateType.Paused);
			}
		}

		/// <summary>
		/// Link and image under the pointer when the conversation's context menu opened.
		/// </summary>
		private string contextMenuLinkUrl;
		private string contextMenuImageUrl;

		private async void webBrowser_BeforeBrowse(object sender, BrowseEventArgs e)
		{
			// Only main-frame navigations away from the chat page are intercepted; the pages the
			// control writes itself (SetDocumentHtml loads them as data: URLs) load.
			if (e.Frame?.IsMain != true || e.Request?.Url == "about:blank" || e.Request?.Url?.StartsWith("data:", StringComparison.Ordinal) == true)
			{
				return;
			}
			e.Cancel = true;
			if (Uri.TryCreate(e.Request?.Url, UriKind.Absolute, out Uri uri))
			{
				await this.HandleUriAsync(uri);
			}
		}

		private void webBrowser_BeforeContextMenuOpen(object sender, BeforeContextMenuOpenEventArgs e)
		{
			this.balloonManager.HideBalloon();
			this.contextMenuLinkUrl = e.Params.LinkUrl;
			this.contextMenuImageUrl = e.Params.HasImageContents ? e.Params.SourceUrl : null;
			this.webBrowser.ContextMenuStrip = this.menuStripWebBrowser;

			bool hasLink = !string.IsNullOrEmpty(this.contextMenuLinkUrl);
			bool hasImage = !string.IsNullOrEmpty(this.contextMenuImageUrl);
			this.menuItem_WebBrowser_CopyLinkAddress.Visible = hasLink;
			this.menuItem_WebBrowser_OpenImage.Visible = hasImage;
			this.menuItem_WebBrowser_DownloadImage.Visible = hasImage;
			this.menuItem_WebBrowser_Separator1.Visible = hasLink || hasImage;

			// Message actions follow what the account supports for the selected message.
			ChatMessageActionType actions = this.SelectedMessage != null && this.HistoryProvider != null
				? this.HistoryProvider.GetSupportedMessageActions(this.SelectedMessage)
				: ChatMessageActionType.None;
			this.menuItem_WebBrowser_ReplyInThread.Visible = actions.HasFlag(ChatMessageActionType.Reply) && !this.IsThread;
			this.menuItem_WebBrowser_AddReaction.Visible = actions.HasFlag(ChatMessageActionType.Reactions);
			this.menuItem_WebBrowser_Save.Visible = actions.HasFlag(ChatMessageActionType.SaveMessage);
			this.menuItem_WebBrowser_RemindMe.Visible = actions.HasFlag(ChatMessageActionType.RemindMe);
			this.menuItem_WebBrowser_Delete.Visible = actions.HasFlag(ChatMessageActionType.DeleteMessage);
		}

		private void copyLinkAddressToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(this.contextMenuLinkUrl))
			{
				Clipboard.SetText(this.contextMenuLinkUrl);
			}
		}

		private void MenuItem_WebBrowser_OpenImage_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(this.contextMenuImageUrl))
			{
				UIUtils.OpenUrl(this.contextMenuImageUrl);
			}
		}

		private async void MenuItem_WebBrowser_DownloadImage_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.contextMenuImageUrl) || !Uri.TryCreate(this.contextMenuImageUrl, UriKind.Absolute, out Uri uri))
			{
				return;
			}
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.FileName = System.IO.Path.GetFileName(uri.LocalPath);
				if (dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				try
				{
					using (System.Net.WebClient client = new System.Net.WebClient())
					{
						await client.DownloadFileTaskAsync(uri, dialog.FileName);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, RenriVel.Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void testMessage_PasteNeeded(object sender, HtmlEditorControl.PasteNeededEventArgs e)
		{
			if (!this.SupportsAttachments)
			{
				return;
			}
			try
			{
				IDataObject dataObject = RenriVel.UI.DataObjects.BaseDataObject.GetClipboardDataObject(out _);
				// Pasted files become attachments; the editor then pastes only text.
				if (this.controlAttachments.PasteFromDataObject(dataObject))
				{
					e.Mode = HtmlEditorControl.PasteMode.Text;
				}
			}
			catch (System.Runtime.InteropServices.ExternalException)
			{
				MessageBox.Show(this, RenriVel.Resources.UI.Forms.PasteOperationFailed, RenriVel.Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The composer page reports the height of its content; the composer follows it up to half
		/// of the control's height.
		/// </summary>
		private void textMessage_JsFunctionCallback(Xilium.CefGlue.CefProcessMessage message)
		{
			using (Xilium.CefGlue.CefListValue arguments = message.Arguments.EnsureNotNull())
			{
				if (arguments.GetString(0) != "composerHeightChanged")
				{
					return;
				}
				int height = arguments.GetInt(1);
				if (height == 0)
				{
					return;
				}
				this.SafeInvokeLocal(() =>
				{
					float zoom = this.textMessage.WebBrowser.Zoom / 100f;
					int newHeight = (int)Math.Ceiling(height * zoom * ScaleUtils.GetScaleFactor(this).Height) + this.textMessage.Toolbar.Height;
					newHeight = Math.Min(newHeight, this.Height / 2);
					this.textMessageDebouncer.PendingHeight = Math.Max(newHeight, ScaleUtils.Scale(this, 48) + this.textMessage.Toolbar.Height);
				});
			}
		}

		/// <summary>
		/// Functions the conversation page calls back into the control.
		/// </summary>
		private void RegisterFunctionCallbacks(Xilium.CefGlue.CefFrame frame)
		{
			this.RegisterHandler(this.OnMessageEnter, frame, "onMessageEnter", "id");
			this.RegisterHandler((m, a) => this.HtmlMouseEntered(a), frame, "onHtmlMouseEntered", "uin", "top", "left", "width", "height");
		}

		private void webBrowser_JsFunctionCallback(Xilium.CefGlue.CefProcessMessage message)
		{
			using (Xilium.CefGlue.CefListValue arguments = message.Arguments.EnsureNotNull())
			{
				switch (arguments.GetString(0))
				{
					case "onMessageEnter":
						this.SafeInvokeLocal(() => this.OnMessageEnter(message, arguments));
						break;
					case "onHtmlMouseEntered":
						this.SafeInvokeLocal(() => this.HtmlMouseEntered(arguments));
						break;
				}
			}
		}

		private void CancelLastMessageUpdate()
		{
			this.markLastMessageCancellationTokenSource?.CancelSafelyAndDispose();
			this.markLastMessageCancellationTokenSource = null;
		}

		/// <summary>
		/// An own message that others reacted to.
		/// </summary>
		private bool IsMyMessageWithReactions(IIMMessage message)
		{
			return message.Flags.HasFlag(IMFlags.Outgoing) && message.Reactions != null && message.Reactions.Any(r => !this.IsOwnReaction(r));
		}

		private bool HasMentionMe(IIMMessage message)
		{
			return message.Flags.HasFlag(IMFlags.HasMentionMe);
		}

		/// <summary>
		/// A thread the user started or replied to.
		/// </summary>
		private bool IsMyThreadConversation(IIMMessage message)
		{
			return message.Flags.HasFlag(IMFlags.Outgoing) || (message.ThreadInfo?.ReplyUsers?.Contains(this.Account?.UserUin) ?? false);
		}

		/// <summary>
		/// The composer is shown only while a channel is open that the user may write to.
		/// </summary>
		private void UpdateControlsVisibility()
		{
			this.textMessage.Visible = this.chatProperties != null && this.CanSendMessage;
		}

		private void InvokeShowTooltip<TDetail>(object value, Rectangle rect, BalloonAlignment alignment)
			where TDetail : ControlBalloonDetail, new()
		{
			this.SafeBeginInvokeLocal(() => this.tooltipManager.ShowBalloon<TDetail>(value, this, rect, alignment));
		}

		/// <summary>
		/// Shows the emoji picker for a reaction to the message at the pointer.
		/// </summary>
		public void AddReaction(IIMMessage message)
		{
			if (message == null || this.Account == null)
			{
				return;
			}
			BalloonEmoji balloon = new BalloonEmoji(new CustomEmojiList(this.Account.CustomEmoji), this.Account.MaxEmojiVersion, this.balloonManager);
			Rectangle rect = new Rectangle(this.PointToClient(Cursor.Position), Size.Empty);
			this.balloonManager.ShowBalloon(balloon, message, this, rect, BalloonAlignment.Top, this);
		}

		private void menuItem_WebBrowser_AddReaction_Click(object sender, EventArgs e)
		{
			this.AddReaction(this.SelectedMessage);
		}

		/// <summary>
		/// The contact with the chat id among the contacts of the chat's account; null when there is
		/// none.
		/// </summary>
		private ContactItem FindContact(string uin)
		{
			if (string.IsNullOrEmpty(uin) || this.Account == null)
			{
				return null;
			}
			return this.Account.GetHomeSet(FolderType.Contact).SelectMany(folder => folder.ContactItems.FindItemsByUin(uin)).FirstOrDefault();
		}

		/// <summary>
		/// Sends the files with the text as their description; false (after telling the user) when
		/// the account refuses or fails.
		/// </summary>
		private async Task<bool> SendFilesAsync(List<(System.IO.Stream stream, string fileName)> files, RenriVel.Contact.ContactIM contactIM, string thread, string text)
		{
			if (this.Account == null)
			{
				return false;
			}
			try
			{
				return await this.Account.SendFiles(contactIM, thread ?? string.Empty, files, text);
			}
			catch (Exception ex)
			{
				this.SafeInvokeLocal(() => MessageBox.Show(this.ParentForm, ex.Message, Controls_base.UnableToSendMessage, MessageBoxButtons.OK, MessageBoxIcon.Error));
				return false;
			}
		}
		/// <summary>
		/// No further pages are loaded in that direction, so its loading indicator and link go away.
		/// </summary>
		private void StopScroll(bool later)
		{
			if (later)
			{
				this.scrolledToEnd = true;
				this.DisableHtmlElement(loadingLaterClass);
				this.DisableHtmlElement(showLaterMessagesClass);
			}
			else
			{
				this.scrolledToTop = true;
				this.DisableHtmlElement(loadingClass);
				this.DisableHtmlElement(showOlderMessagesClass);
			}
		}

		/// <summary>
		/// Marks the message in the page, scrolls it into view and tells the owner.
		/// </summary>
		private void SelectMessage(IIMMessage message)
		{
			this.SelectedMessage = message;
			string id = JsUtils.JavaScriptStringEncodeNoXmlEmbed(message?.UniqueId ?? string.Empty);
			this.webBrowser.ExecuteJavaScript("document.querySelectorAll('.selectedmessage').forEach(e => e.classList.remove('selectedmessage'));" +
				$"var el = document.getElementById('msg_{id}'); if (el) {{ el.classList.add('selectedmessage'); el.scrollIntoView({{ block: 'center' }}); }}");
			this.SelectedMessageChanged?.Invoke(this, message);
		}

		/// <summary>
		/// New messages the user is looking at count as read, so the last-read line goes.
		/// </summary>
		private void UpdateLastReadLineVisibility()
		{
			if (this.ContainsFocus)
			{
				this.webBrowser.ExecuteJavaScript("removeLastReadLine();");
			}
		}

		private void IMManager_LastReadChanged(object sender, RenriVel.Contact.ContactIM im)
		{
			// The conversation was read elsewhere.
			if (im != null && this.ContactIM != null && im.Uin == this.ContactIM.Uin)
			{
				this.SafeBeginInvokeLocal(() => this.webBrowser.ExecuteJavaScript("removeLastReadLine();"));
			}
		}
		/// <summary>
		/// Adds the reaction to the message, or takes it back when the user already gave it.
		/// <paramref name="code"/> is the emoji text; <paramref name="reaction"/> names a custom
		/// emoji or a named reaction and is null for a plain emoji.
		/// </summary>
		internal async Task AddMessageReaction(IIMMessage message, string code, string reaction)
		{
			RenriVel.Contact.ContactIM channel = this.ContactIM ?? message?.Channel?.PrimaryIM;
			if (message?.UniqueId == null || channel == null || this.Account is not IIMAccount account)
			{
				return;
			}
			string name = reaction ?? code;
			MessageReaction messageReaction = new MessageReaction(message.UniqueId, name, code);
			bool alreadyGiven = message.Reactions?.Any(r => this.IsOwnReaction(r) && r.Name == name) == true;
			try
			{
				if (alreadyGiven)
				{
					await account.DeleteReaction(channel, messageReaction);
				}
				else
				{
					await account.AddReaction(channel, messageReaction);
				}
			}
			catch (Exception ex)
			{
				this.SafeInvokeLocal(() => MessageBox.Show(this.ParentForm, ex.Message, RenriVel.Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error));
			}
		}
		/// <summary>
		/// Asks the account for the replies of the thread in the channel.
		/// </summary>
		private Task<ChatPage> GetThreadReplies(RenriVel.Contact.IContact channel, string thread)
		{
			IIMAccount account = this.chatProperties?.IMAccount;
			string channelId = channel?.PrimaryIM?.Uin;
			if (account == null || channelId == null)
			{
				return Task.FromResult(new ChatPage());
			}
			return account.GetThreadReplies(channelId, thread, null, this.tokenSource.Token);
		}

		/// <summary>
		/// The replies of the threads started by the messages, when the view shows thread replies.
		/// A thread whose replies cannot be fetched is left out.
		/// </summary>
		private async Task<List<IIMMessage>> GetThreadRepliesForMessages(IEnumerable<IIMMessage> messages)
		{
			List<IIMMessage> replies = new List<IIMMessage>();
			if (this.chatProperties?.ShowThreadReplies != true || this.IsThread)
			{
				return replies;
			}
			foreach (IIMMessage message in messages.Where(m => m.ThreadInfo?.ReplyCount > 0 && m.Channel != null && !string.IsNullOrEmpty(m.UniqueId)).ToList())
			{
				try
				{
					ChatPage page = await this.GetThreadReplies(message.Channel, message.UniqueId);
					replies.AddRange(page.Messages);
				}
				catch (Exception)
				{
				}
			}
			return replies;
		}
	}
}
