/*
 * Part of the chat control that builds storage query conditions for the message view, turns view
 * change notifications into per-message updates of the embedded browser page, handles drops into
 * the message composer, keeps browser styles in step with theme and color changes, and releases
 * resources on dispose. Collection changes are queued onto the UI thread, and UpdateMessage then
 * decides for each message whether to delete it from the page, add it, or re-render it in place.
 * The dontScroll field is shared state that is forced on during an update and restored afterwards.
 * Dispose detaches handlers from the singleton managers, the settings and the account, so those
 * long-lived objects stop holding references to the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using HtmlEditorControl;
using InternetProtocol;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.ErrorReporter;
using RenriVel.HtmlOperations;
using RenriVel.IM;
using RenriVel.Logging;
using RenriVel.Storage;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Chat;
using RenriVel.UI.Controls.Emoticons;
using RenriVel.UI.DataObjects;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using Message = RenriVel.Storage.Application.IM.IMMessage;

namespace RenriVel.UI.Controls.Chat
{
	/// <summary>
	/// Chat control for chatting in a channel.
	/// </summary>
	public partial class ControlChat : UserControl, IUIDispatcher
	{
		private QueryCondition? GetStandardFilterQuery(ContactIM im, DateTime newerThan)
		{
			// Keeps only standard messages, thread info messages and IM actions, and ANDs that
			// with the conversation filter.
			QueryCondition messageTypeFilter = BooleanQuery.MatchAny(
				new MessageTypeQuery(MessageType.Standard),
				new MessageTypeQuery(MessageType.ThreadInfo),
				new MessageTypeQuery(MessageType.IMAction));
			UserQuery userQuery = this.GetUserQuery(im);
			return BooleanQuery.MatchAll(messageTypeFilter, userQuery);
		}

		private QueryCondition? GetThreadRepliesQuery(ContactIM im, string thread)
		{
			UserQuery userQuery = this.GetUserQuery(im);
			// A message matches when it is in this conversation, belongs to the thread or is the
			// thread root itself, and is a delete, thread info or IM action message. Because the
			// last group also accepts the root's unique id, the root is always included whatever
			// its type.
			return BooleanQuery.MatchAll(
				userQuery,
				BooleanQuery.MatchAny(
					new ThreadQuery(thread),
					new UniqueIdQuery<string>(thread)),
				BooleanQuery.MatchAny(
					new MessageTypeQuery(MessageType.Delete),
					new MessageTypeQuery(MessageType.ThreadInfo),
					new MessageTypeQuery(MessageType.IMAction),
					new UniqueIdQuery<string>(thread)));
		}

		private UserQuery GetUserQuery(ContactIM im)
		{
			// Identifies the conversation by the IM type and the contact oid.
			return new UserQuery(im.IMType, im.ContactOid);
		}

		private void ChatMessagesView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<Message> e)
		{
			// With no chat loaded there is no page to update, so the change is ignored.
			if (this.chatProperties is not ChatProperties properties)
				return;

			// Suppressing flow keeps the current execution context, including any AsyncLocal
			// values, from being captured by the queued callbacks.
			using (ExecutionContext.SuppressFlow())
			{
				switch (e.Action)
				{
					// Removals and additions both go through UpdateMessage, which looks at the
					// message's own state to decide whether it is removed, added or re-rendered.
					case NotifyCollectionChangedAction.Remove:
						// A null item list is treated as empty. Each message is queued as its own
						// UI callback.
						foreach (Message item in e.OldItems ?? Enumerable.Empty<Message>())
							this.SafeBeginInvokeNoCheck(() => this.UpdateMessage(item, properties));
						break;
					case NotifyCollectionChangedAction.Add:
						foreach (Message item in e.NewItems ?? Enumerable.Empty<Message>())
							this.SafeBeginInvokeNoCheck(() => this.UpdateMessage(item, properties));
						break;
				}
			}
		}

		private void UpdateMessage(Message message, ChatProperties properties)
		{
			// Matches the element id that the page's updateMessage function looks up.
			string divId = "msg_" + message.UniqueId;

			// Scrolling is switched off while the page changes, and the previous value is put back
			// at the end.
			bool dontScrollBackup = this.dontScroll;
			this.dontScroll = true;
			bool showThreadMessages = properties.ShowThreadReplies || properties.ShowMyMentions; // or thread replies, or my chats

			// The message is removed when it is a thread reply with no thread info or zero
			// replies, or when only starred messages are shown and it is not starred. For example,
			// in starred view, unstarring a message removes it from the list.
			if (((message.Flags & IMFlags.ThreadReply) != IMFlags.None && (message.ThreadInfo is null || message.ThreadInfo.ReplyCount == 0)) ||
			    (properties.ShowStarred && (message.Flags & IMFlags.IsStarred) == IMFlags.None))
			{
				// Drops the message from the local list and the page, then repositions the
				// last-read separator and refreshes the date headers.
				this.messages.RemoveAll(m => m.UniqueId == message.UniqueId);
				this.webBrowser.ExecuteJavaScript($@"deleteMessage('{message.UniqueId}');
									if (!{showThreadMessages.ToJS()}) hideAvatars();
									updateLastReadLineVisibility('msg_{ContactIM?.LastRead}', '{Resources.UI.Chat.NewMessagesLineSeparatorText.JavaScriptStringEncodeNoXmlEmbed(false)}');
									updateDates();");

				// The empty notice is shown only outside thread view, and only when the history
				// provider does not report older or later messages.
				if (!this.messages.Any() && !this.IsThread && this.HistoryProvider?.HasOlderMessages != true && this.HistoryProvider?.HasLaterMessages != true)
					this.ShowErrorMessage(Resources.UI.Controls_base.NoMessagesToShow);
			}
			else if (properties.ShowMyMentions && !this.messages.Any(m => m.UniqueId == message.UniqueId))
			{
				// primarily used for threads, where previous methods don't work
				if (message.AccountId == properties.IMAccount.IMConfiguration.ConfigurationUID &&
				    (this.IsMyMessageWithReactions(message) || this.HasMentionMe(message)))
				{
					// In mentions view, a message not yet shown is added only when it comes from
					// this account and is either the user's own message with reactions or one that
					// mentions the user.
					IIMMessage[] messages = {message};
					this.AddMessagesToControl(messages, false, true);
				} 
			}
			else if (properties.ShowThreadReplies && !IsThread && message.MessageType.HasFlag(MessageType.ThreadInfo) && !this.messages.Any(m => m.UniqueId == message.UniqueId))
			{
				// add new thread original conversation, primarily used when selecting "Thread" conversation type in settings
				if (this.IsMyThreadConversation(message))
				{
					// A null channel gives a null contact here, which is passed on as is.
					ContactIM? contactIm = message.Channel?.PrimaryIM;
					IEnumerable<Message> replies = IMManager.Instance.GetThreadReplies(properties.IMAccount, contactIm, message.Thread!, true);
					IIMMessage[] messages = {message};
					// The thread root is added first and its replies are appended after it.
					this.AddMessagesToControl(messages, false, false);
					this.AddThreadReplies(replies);
				}
			}
			else
			{
				// Otherwise the message is re-rendered in place. The typeof guard skips the call
				// when the page script is not yet defined.
				string base64Html = JsUtils.JavaScriptStringEncode(this.getMessageHtml(message, false));
				this.webBrowser.ExecuteJavaScript($"if (typeof updateMessage !== \"undefined\") {{ updateMessage('{divId}', '{base64Html}'); if (!{showThreadMessages.ToJS()}) hideAvatars(); }}");
			}

			if (this.IsThread && message.MessageType.HasFlag(MessageType.ThreadInfo) && message.ThreadInfo is ThreadInfo replyInfo)
			{
				// The reply count picks one of three plural forms: 1, 2 to 4, or 5 and more. For
				// example, a ReplyCount of 3 selects MessageThreadRepliesCount2_4.
				string text = ResourceUtils.GetLocalizedCountText(replyInfo.ReplyCount, Resources.UI.Chat.MessageThreadRepliesCount1, Resources.UI.Chat.MessageThreadRepliesCount2_4, Resources.UI.Chat.MessageThreadRepliesCount5AndMore);
				this.webBrowser.ExecuteJavaScript($"if (typeof updateThreadRepliesCount !== \"undefined\") updateThreadRepliesCount('{text}')");
			}

			this.dontScroll = dontScrollBackup;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the control and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup is skipped in the designer.
			if (!UIUtils.DesignMode && disposing)
			{
				if (this.chatMessagesView is not null)
				{
					// The handler is detached before the view is disposed so that no further
					// notifications reach this control.
					this.chatMessagesView.CollectionChanged -= this.ChatMessagesView_CollectionChanged;
					this.chatMessagesView.Dispose();
					this.chatMessagesView = null;
				}

				ThemeManager.Instance.ThemeChanged -= this.ThemeManager_ThemeChanged;
				SystemEvents.TimeChanged -= this.SystemEvents_TimeChanged;

				Program.Settings.ValueStored -= this.Settings_ValueStored;

				IMManager.Instance.IMHistoryDeleted -= this.IMManager_IMHistoryDeleted;
				IMManager.Instance.IMChatStateChanged -= this.IMManager_IMChatStateChanged;
				IMManager.Instance.IMMessageSent -= this.IMManager_IMMessageSent;
				IMManager.Instance.IMMessagesReceived -= this.IMManager_IMMessagesReceived;
				IMManager.Instance.LastReadChanged -= this.IMManager_LastReadChanged;
				IMManager.Instance.FileTransferManager.TransferAdded -= this.FileTransferManager_TransferAdded;
				IMManager.Instance.FileTransferManager.TransferProgressChanged -= this.FileTransferManager_TransferProgressChanged;
				IMManager.Instance.FileTransferManager.TransferCompleted -= this.FileTransferManager_TransferCompleted;
				IMManager.Instance.FileTransferManager.TransferDeclined -= this.FileTransferManager_TransferDeclined;
				IMManager.Instance.FileTransferManager.TransferError -= this.FileTransferManager_TransferError;
				IMManager.Instance.FileTransferManager.TransferCanceled -= this.FileTransferManager_TransferCanceled;

				// Account events are detached only when a chat was loaded, since the account comes
				// from the chat properties.
				IIMAccount? account = this.chatProperties?.IMAccount;
				if (account is not null)
				{
					account.ArchiveMessagesLoaded -= this.IMAccount_ArchiveMessagesLoaded;
					account.OnlineChanged -= this.IMAccount_OnlineChanged;
					account.PresenceChanged -= this.IMAccount_PresenceChanged;
				}

				// Removes the avatar images registered with the image protocol.
				foreach (string avatar in this.availableAvatars)
					ImageProtocol.RemoveImageIfExists(avatar);

				this.textMessage.WebBrowser.DragDrop -= this.controlBody_DragDrop;
				this.textMessage.WebBrowser.DragEnter -= this.controlBody_DragEnter;
				this.textMessage.stripButton_Emoticons.ItemSelected -= this.StripButton_Emoticons_ItemSelected;
				
				tokenSource.CancelSafelyAndDispose();

				this.historyProvider?.Dispose();
				this.atMentionPopupHelper.DefaultSuggestions -= this.GetDefaultContactSuggestions;
				this.hashChannelPopupHelper.DefaultSuggestions -= this.GetDefaultChannelSuggestions;
				
				this.CancelLastMessageUpdate();
				this.balloonManager?.Dispose();
				this.tooltipManager?.Dispose();
				this.textMessageDebouncer.Dispose();
			}

			// Designer components are disposed even in design mode.
			if (disposing && (this.components is not null))
				this.components.Dispose();

			base.Dispose(disposing);
		}

		private void controlBody_DragDrop(object sender, DragEventArgs e)
		{
			// Drops are ignored when the drag comes from the attachments control itself or when
			// the chat does not support attachments.
			if (this.controlAttachments.Dragging || !this.SupportsAttachments)
				return;

			// A real file drop is pasted only when the data is an array of paths.
			if (e.Data!.GetDataPresent(DataFormats.FileDrop))
			{
				if (e.Data.GetData(DataFormats.FileDrop) is string[])
					this.controlAttachments.PasteFromDataObject(e.Data);
			}
			else if (FileDataObject.IsFileDataObject(e.Data))
			{
				// Virtual file data is written to temporary files first, and only those paths are
				// attached.
				string[] attachmentFiles = FileDataObject.SaveFilesToTemp(this, e.Data);

				if (attachmentFiles.Length > 0)
					this.controlAttachments.AddFiles(attachmentFiles);

				e.Effect = DragDropEffects.None; // otherwise EditableHTMLBrowserControl will paste the file name if it has text focus
			}
			else if (e.Data.GetDataPresent(DataFormats.Html))
			{
				// An HTML drop is inserted as escaped plain text at the drop point, not as markup.
				if (e.Data.GetData(DataFormats.UnicodeText) is string plainText)
				{
					Point location = this.textMessage.WebBrowser.PointToClient(new Point(e.X, e.Y));

					// The point is converted from screen to client coordinates and then divided by
					// the scale factor to get page coordinates. For example, with a scale of 1.5,
					// the client point (300, 150) becomes (200, 100).
					var scale = this.GetScaleFactor().Width;
					location = new Point((int)(location.X / scale), (int)(location.Y / scale));

					string escapedPlainText = HtmlEditorBrowser.HtmlEscapePlain(plainText);

					// see also EditableHTMLBrowserControl.OnDrop, which handles other drags within the text message field and moves the original selection
					this.textMessage.WebBrowser.ExecuteJavaScript($@"el = document.getElementById('dragDropSelection');
if (el) {{
	el.style = '';
	var rng = document.caretRangeFromPoint({location.X}, {location.Y});
	if (rng) {{
		document.execCommand('insertHTML', false, '');
		var selection = document.getSelection();
		selection.removeAllRanges();
		selection.addRange(rng);
		document.execCommand('insertHTML', false, '{escapedPlainText}');
	}}
}}");
				}

				e.Effect = DragDropEffects.None; // otherwise EditableHTMLBrowserControl will paste the file name if it has text focus
			}
			else if (this.controlAttachments.PasteFromDataObject(e.Data))
			{
				e.Effect = DragDropEffects.None; // otherwise EditableHTMLBrowserControl will paste the file name after the attachment if it has text focus
			}
		}

		private void controlBody_DragEnter(object sender, DragEventArgs e)
		{
			if (!this.SupportsAttachments)
				return;

			// The attachments control sets the drag effect for the composer.
			this.controlAttachments.OnDragEnterFromControl(e);
		}

		/// <summary>
		/// This method is called by the framework when scaling the control.
		/// </summary>
		/// <param name="factor">The factor by which to scale the control.</param>
		/// <param name="specified">The specified bounds.</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
		}

		/// <summary>
		/// Raises the <see cref="Control.BackColorChanged">BackColorChanged</see> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// Re-applies the theme styles in both the chat page and the composer so they follow
			// the new color.
			this.UpdateControlStyles(this.webBrowser, "theme_related", this.GetThemeStyle());
			this.UpdateControlStyles(this.textMessage.WebBrowser, "chat_theme", this.GetComposerThemeStyle());
		}

		/// <summary>
		/// Raises the <see cref="Control.ForeColorChanged">ForeColorChanged</see> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			this.UpdateControlStyles(this.webBrowser, "theme_related", this.GetThemeStyle());
			this.UpdateControlStyles(this.textMessage.WebBrowser, "chat_theme", this.GetComposerThemeStyle());
		}

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			this.UpdateControlStyles(this.webBrowser, "theme_related", this.GetThemeStyle());
			this.UpdateControlStyles(this.textMessage.WebBrowser, "chat_theme", this.GetComposerThemeStyle());

			IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
			// In dark themes a thread view uses the sidebar's maximized start color as its
			// background. Every other case uses the form background.
			Color back = this.IsThread && theme.IsDarkTheme ? theme.SidebarMaximizedBackgroundStart : theme.FormBackground;

			this.tableLayoutPanel.BackColor = back;
			// The two suffixes are opposites that swap in dark themes, and the hover menu uses
			// both.
			string inverted = theme.IsDarkTheme ? "_inverted" : "";
			string notInverted = theme.IsDarkTheme ? "" : "_inverted";
			this.BackColor = back;
			// With a chat loaded, the open page is updated in place. Otherwise the empty state is
			// rebuilt so that it uses the new theme.
			if (this.chatProperties is not null)
			{
				this.webBrowser.ExecuteJavaScript($"updateHoverMenuTheme('{inverted}', '{notInverted}')");
				this.webBrowser.ExecuteJavaScript("document.querySelectorAll('.nomessagestoshowimage').forEach(img => img.src = '" + this.GetNoMessagesToShowImageUrl().JavaScriptStringEncodeNoXmlEmbed(false) + "');");
			}
			else
			{
				this.SetEmptyState();
			}
		}
		
		private void SystemEvents_TimeChanged(object? sender, EventArgs e)
		{
			// Before loading finishes there are no dates on the page to refresh.
			if (!this.loadingFinished)
				return;

			this.RefreshDatesOnTimeZoneChange();
		}
	}
}
