/*
 * Reacts to incoming IM messages, to links clicked inside the embedded chat browser, and to that
 * browser's document lifecycle. Incoming messages are filtered against the current channel and
 * thread, then rendered on the UI thread via SafeInvokeLocal, and any thread-reply fetches they
 * trigger are awaited afterwards with failures ignored. Clicked links are dispatched by URI scheme
 * to one action each, after the account gets a chance to rewrite the URI. Once the document
 * exists, the first history page is loaded through the history provider, and the cancellation
 * token is checked after each await so a cancelled load stops before touching the view.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Views;
using RenriVel.UI.Chat;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Chat;

public partial class ControlChat : UserControl, IUIDispatcher
{
	private async void OnMessagesReceived(object sender, ItemWithAccountEventArgs<IIMMessage> e)
	{
		// Reading the field once means the whole handler, including the deferred UI delegate,
		// works with one snapshot.
		ChatProperties properties = chatProperties;
		if (properties == null)
		{
			return;
		}
		List<IIMMessage> newMessages = new List<IIMMessage>();
		List<Task<ChatPage>> list = new List<Task<ChatPage>>(e.Items.Count);
		bool hasThreadReplies = false;
		foreach (IIMMessage item in e.Items)
		{
			// Live (non-history) messages are dropped while the provider reports later messages,
			// meaning the view is not showing the newest page.
			if (!item.MessageType.HasFlag(MessageType.HistoryRetrieve) && (historyProvider?.HasLaterMessages).GetValueOrDefault())
			{
				continue;
			}
			// A null Thread counts as empty, so flag needs an exact Thread match and flag2 lets
			// channel updates through only in the main, non-thread view.
			string text = Thread ?? string.Empty;
			bool flag = !item.MessageType.HasFlag(MessageType.ChannelUpdate) && text == item.Thread;
			bool flag2 = item.MessageType.HasFlag(MessageType.ChannelUpdate) && text == string.Empty;
			bool flag3 = (item.MessageType.HasFlag(MessageType.ProposedChange) || item.MessageType.HasFlag(MessageType.Reaction)) && properties.ShowThreadReplies;
			bool flag4 = item.MessageType.HasFlag(MessageType.Reaction);
			if (flag3)
			{
				// A proposed change that belongs to a thread, seen from the main view, is added as
				// a reply at once; dontScroll is raised around the call and then restored to its
				// earlier value.
				if (!StringExtensions.IsNullOrEmpty(item.Thread) && item.MessageType.HasFlag(MessageType.ProposedChange) && !IsThread)
				{
					hasThreadReplies = true;
					bool previousDontScroll = dontScroll;
					dontScroll = true;
					AddThreadReplies(new IIMMessage[] { item });
					dontScroll = previousDontScroll;
				}
			}
			else if (Channel != null && item.Channel?.ComponentUid == Channel.ComponentUid && (flag || flag2 || flag3 || flag4) && (!IsThread || text == item.Thread))
			{
				newMessages.Add(item);
			}
			// A channel update carrying a thread id in the main view starts a reply fetch; the
			// task is collected here and awaited at the end.
			if (properties.ShowThreadReplies && !StringExtensions.IsNullOrEmpty(item.Thread) && item.MessageType.HasFlag(MessageType.ChannelUpdate) && !IsThread && item.Channel != null)
			{
				Task<ChatPage> item2 = GetThreadReplies(item.Channel, item.Thread);
				list.Add(item2);
			}
			// With mentions enabled, this account's messages are also shown when they are the
			// user's own messages with reactions or mention the user.
			if (properties.ShowMyMentions && item is IMMessage iMMessage && iMMessage.AccountId == properties.IMAccount.IMConfiguration.ConfigurationUID && (IsMyMessageWithReactions(item) || HasMentionMe(item)))
			{
				newMessages.Add(item);
			}
		}
		if (newMessages.Count > 0)
		{
			// Rendering and selection run inside SafeInvokeLocal so the control is touched from
			// the UI thread.
			SafeInvokeLocal(delegate
			{
				ShowMessages(newMessages);
				if (newMessages.Count > 0)
				{
					UpdateLastReadLineVisibility();
				}
				IIMMessage preselectedMessage = newMessages.FirstOrDefault((IIMMessage m) => m.UniqueId == properties.PreselectedMessageId);
				if (preselectedMessage != null)
				{
					SelectMessage(preselectedMessage);
				}
			});
			// Replies added directly in the loop need dates and avatars refreshed.
			if (hasThreadReplies)
			{
				UpdateDatesAndAvatars();
			}
		}
		// Tasks are awaited one at a time and their exceptions swallowed, so one failed fetch
		// neither skips the rest nor escapes this async void handler.
		foreach (Task<ChatPage> task in list)
		{
			try
			{
				await task;
			}
			catch (Exception)
			{
			}
		}
	}

	private async Task HandleUriAsync(Uri uri)
	{
		// A non-empty local form from the account replaces the clicked URI before the scheme is
		// examined.
		string text = ((Account == null) ? null : (await Account.TransformUriToLocal(uri)));
		if (!StringExtensions.IsNullOrEmpty(text))
		{
			uri = new Uri(text);
		}
		if (uri.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
		{
			string text3 = uri.ToString();
			try
			{
				// The "mailto:" prefix (7 characters) is cut so only the recipient part reaches
				// the new mail form; an InvalidOperationException from the form is ignored.
				formSendMail.CreateNew(text3.StartsWith("mailto:") ? text3.Substring(7) : text3, null, null).Show();
			}
			catch (InvalidOperationException)
			{
			}
			return;
		}
		if (uri.Scheme == "http" || uri.Scheme == "https" || uri.Scheme == "ftp")
		{
			UIUtils.OpenUrl(uri.AbsoluteUri);
			return;
		}
		if (uri.Scheme == "loadolder")
		{
			await LoadOlderMessages();
			return;
		}
		if (uri.Scheme == "loadlatter")
		{
			await LoadLaterMessages();
			return;
		}
		if (uri.Scheme == "openthread")
		{
			// Missing threadid or userid values become empty strings.
			NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(uri.Query);
			string text4 = nameValueCollection["threadid"] ?? "";
			string text5 = nameValueCollection["userid"] ?? "";
			await OpenThreadView(text4, text5);
			return;
		}
		if (uri.Scheme == "cancelfiletransfer")
		{
			// The transfer id travels in the host part; an unknown id does nothing.
			IMFileTransfer fileTransfer = IMManager.Instance.FileTransferManager.GetFileTransfer(uri.Host);
			if (fileTransfer != null)
			{
				fileTransfer.Stop();
			}
			return;
		}
		if (uri.Scheme == "openfiletransfer")
		{
			IMFileTransfer fileTransfer2 = IMManager.Instance.FileTransferManager.GetFileTransfer(uri.Host);
			// Only a completed transfer is opened in the default application.
			if (fileTransfer2 != null && fileTransfer2.State == IMFileTransfer.FileTransferState.Completed)
			{
				UIUtils.OpenFileInDefaultApp(fileTransfer2.FileName);
			}
			return;
		}
		if (uri.Scheme == "openimage")
		{
			// Not awaited, so the handler returns before the download finishes.
			DownloadAndOpenImageAsync(EncodedImageUriToUrl(uri));
			return;
		}
		if (uri.Scheme == "openfile")
		{
			// The attachment id is the host and must parse as ulong; otherwise, or without chat
			// properties, nothing happens.
			if (ulong.TryParse(uri.Host, out var attachmentId) && chatProperties != null)
			{
				IMManager.Instance.OpenAttachment(attachmentId, chatProperties.IMAccount, this);
			}
			return;
		}
		if (uri.Scheme == "downloadfile")
		{
			if (ulong.TryParse(uri.Host, out var downloadId) && chatProperties != null)
			{
				await IMManager.Instance.DownloadAttachmentAsync(downloadId, chatProperties.IMAccount, this);
			}
			return;
		}
		if (uri.Scheme == "mentionchannel")
		{
			string contactId = HttpUtility.ParseQueryString(uri.Query)["contactId"];
			RenriVel.Contact.IContact contact = await FindChannelForUser(contactId);
			ShowConversation(contact);
			return;
		}
		if (uri.Scheme == "openmessage")
		{
			NameValueCollection nameValueCollection2 = HttpUtility.ParseQueryString(uri.Query);
			string contactId2 = nameValueCollection2["userid"];
			string timestamp = nameValueCollection2["ts"];
			RenriVel.Contact.IContact result3 = await FindChannelForUser(contactId2);
			if (result3 != null)
			{
				ShowMessage(result3, timestamp);
			}
			return;
		}
		if (uri.Scheme == "delete")
		{
			string messageId = HttpUtility.ParseQueryString(uri.Query)["messageid"];
			await DeleteMessageAsync(messageId);
			return;
		}
		if (uri.Scheme == "reaction")
		{
			// Reactions apply to the message currently hovered; with none hovered the click is
			// ignored.
			if (hoveredReactionMessage == null)
			{
				return;
			}
			string emoji = HttpUtility.ParseQueryString(uri.Query)["emoji"];
			// The host holds dash-separated decimal byte values decoded as UTF-8, e.g. "65-66"
			// gives "AB"; a part that is not a number from 0 to 255 makes Convert.ToByte throw.
			byte[] bytes = uri.Host.Split('-').Select((string b) => Convert.ToByte(b)).ToArray();
			string emoji2 = Encoding.UTF8.GetString(bytes);
			string reactionText = ((emoji == null) ? null : emoji);
			await AddMessageReaction(hoveredReactionMessage, emoji2, reactionText);
			return;
		}
		if (uri.Scheme == "reactionname")
		{
			if (SelectedMessage == null)
			{
				return;
			}
			string host = uri.Host;
			// Here the reaction is given by name only, so the emoji text is empty.
			await AddMessageReaction(SelectedMessage, string.Empty, host);
			return;
		}
		if (uri.Scheme == "reactionform")
		{
			string messageId2 = HttpUtility.ParseQueryString(uri.Query)["messageid"];
			IMMessage iMMessage = FindMessage(messageId2, recalculateMessage: false);
			AddReaction(iMMessage);
			return;
		}
		if (uri.Scheme == "remind")
		{
			// Unlike the other message actions, the id comes from the host rather than a messageid
			// query value.
			string messageId3 = uri.Host;
			IMMessage iMMessage2 = FindMessage(messageId3, recalculateMessage: false);
			RemindMeMessage(iMMessage2);
			return;
		}
		if (uri.Scheme == "savemessage")
		{
			string messageId4 = HttpUtility.ParseQueryString(uri.Query)["messageid"];
			IMMessage message = FindMessage(messageId4, recalculateMessage: false);
			await SaveMessage(message);
			return;
		}
		if (uri.Scheme == "editmessage")
		{
			string messageId5 = HttpUtility.ParseQueryString(uri.Query)["messageid"];
			IMMessage message2 = FindMessage(messageId5, recalculateMessage: false);
			StartMessageEditing(message2);
		}
		else if (uri.Scheme == "accountsettings")
		{
			formAccounts.ShowAccountProperties(Account);
		}
	}

	private async void OnDocumentChange(object sender, CefWebBrowserEx.DocumentChangeEventArgs e)
	{
		// The blank page finishing initialization triggers loading the real chat HTML; its later
		// DocumentCreated event runs the rest of this method.
		if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.InitializationDone && e.Frame.Url == "about:blank")
		{
			SetDocumentHtml(false);
			return;
		}
		if (e.ChangeType != CefWebBrowserEx.DocumentChangeType.DocumentCreated)
		{
			return;
		}
		// Unsubscribing first makes the history load below run only once, even if the document is
		// created again.
		webBrowser.DocumentChange -= OnDocumentChange;
		AddScripts();
		panelOverlay.Visible = false;
		ChatProperties properties = chatProperties;
		IMessageHistoryProvider provider = historyProvider;
		if (properties == null || provider == null)
		{
			return;
		}
		// For an invited channel only the invitation is shown, naming the creator by FileAs when
		// the contact is found, else by the raw creator value; history is not loaded.
		if (Account != null && Channel is ContactItem contactItem)
		{
			ContactIM primaryIM = contactItem.PrimaryIM;
			if (primaryIM != null && primaryIM.Flags.HasFlag(ContactChatFlags.IsInvited))
			{
				string str = primaryIM.Creator;
				if (str != null)
				{
					ContactItem contactItem2 = FindContact(str);
					if (contactItem2 != null)
					{
						str = contactItem2.FileAs;
					}
				}
				// JavaScriptStringEncode keeps quotes in names from breaking the single-quoted
				// script arguments.
				webBrowser.ExecuteJavaScript("showInvitation('" + HttpUtility.JavaScriptStringEncode(str) + "', '" + HttpUtility.JavaScriptStringEncode(contactItem.FileAs) + "');");
				return;
			}
		}
		EnableHtmlElement(loadingClass);
		// When online with a server message archive, local history for this contact is cleared
		// before the first page is requested.
		if (properties.IMAccount.GetOnlineState(out OfflineReason _) && properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.MessageArchive) && ContactIM != null)
		{
			properties.IMAccount.DeleteHistory(ContactIM.IMType, ContactIM.Uin);
		}
		// The token is taken once and checked after each await, so a cancelled load leaves the
		// loading indicator and view as they were.
		CancellationToken token = tokenSource.Token;
		ChatPage chatPage = await provider.GetOlderMessages(token);
		if (token.IsCancellationRequested)
		{
			return;
		}
		IEnumerable<IIMMessage> pageMessages = chatPage.Messages;
		List<IIMMessage> list = await GetThreadRepliesForMessages(pageMessages);
		if (token.IsCancellationRequested)
		{
			return;
		}
		DisableHtmlElement(loadingClass);
		if (provider.HasLaterMessages)
		{
			EnableHtmlElement(showLaterMessagesClass);
		}
		if (shouldActivateTextBox)
		{
			ActiveControl = textMessage.WebBrowser;
		}
		if (properties.ThreadMessage != null)
		{
			// The thread's root message, if set, is added ahead of the page.
			AddMessagesToControl(new IIMMessage[1] { properties.ThreadMessage }, true, false, false);
		}
		if (pageMessages.Any())
		{
			// Messages already held in messages, such as the root or ones shown earlier, are
			// skipped so nothing is added twice.
			AddMessagesToControl(pageMessages.Where((IIMMessage m) => !messages.Contains(m)).ToArray(), false, false, false);
			AddThreadReplies(list);
			IIMMessage iIMMessage = pageMessages.FirstOrDefault((IIMMessage m) => m.UniqueId == properties.PreselectedMessageId);
			if (iIMMessage != null)
			{
				SelectMessage(iIMMessage);
			}
			webBrowser.ExecuteJavaScript("scrollBottom();");
		}
		// Only one notice is shown: a localized error first, then the generic error, and "no
		// messages" only when not loading the archive and not in a thread.
		if (!StringExtensions.IsNullOrEmpty(chatPage.LocalizedError))
		{
			ShowErrorMessage(chatPage.LocalizedError);
		}
		else if (chatPage.HasError)
		{
			ShowErrorMessage(Controls_base.ChatLoadingErrorMessage);
		}
		else if (!pageMessages.Any() && !chatPage.ArchiveLoading && !IsThread)
		{
			ShowErrorMessage(Controls_base.NoMessagesToShow);
		}
		UpdateDatesAndAvatars();
		UpdateFileTransfers();
		// loadingFinished is set only after the page, replies and transfers are in place;
		// windowResized runs last to lay out the filled document.
		loadingFinished = true;
		webBrowser.ExecuteJavaScript("windowResized()");
	}
}
