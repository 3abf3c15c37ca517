/*
 * Renders a conversation as HTML in the embedded browser and keeps that page in step with the
 * control's own lists. SetDocumentHtml resets the shared render state (messages, threadReplies,
 * isFirstMessage, scriptsCreated) and writes either the empty state or a skeleton with no script.
 * AddScripts must run on each new page before any page function such as addMessages can be called.
 * Messages pass through getMessageHtml and GetBaseMessageHtml into AddMessagesToControl, which
 * feeds both the page and the messages list. History pages are fetched through historyProvider,
 * and the remaining methods move to threads, conversations and reminders.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.IM;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Chat;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Controls.RightSpine;
using RenriVel.UI.Forms;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.Chat
{
	/// <summary>
	/// Rendering and loading of the conversation page: the page skeleton and its script, the HTML
	/// of each message, and the paging of the history.
	/// </summary>
	public partial class ControlChat
	{
		/// <summary>
		/// Must match the id 'messages' hard-coded in the page script, both in addMessages and in
		/// the '#messages &gt; .message' selectors; renaming only one side breaks message insertion
		/// and grouping.
		/// </summary>
		private const string messagesContainerId = "messages";

		/// <summary>
		/// Script of the conversation page; defines every function the control calls on the page.
		/// </summary>
		private const string chatPageScript = @"
var isThreadView = false;
function init(isThread) { isThreadView = !!isThread; }
function scrollBottom() { window.scrollTo(0, document.body.scrollHeight); }
function windowResized() { if (document.body.dataset.atBottom !== 'false') scrollBottom(); }
window.addEventListener('scroll', function () { document.body.dataset.atBottom = ((window.innerHeight + window.scrollY) >= document.body.scrollHeight - 2) ? 'true' : 'false'; });
function addMessages(html, prepend, scroll) {
  var c = document.getElementById('messages');
  if (prepend) {
    var h = document.body.scrollHeight;
    c.insertAdjacentHTML('afterbegin', html);
    window.scrollBy(0, document.body.scrollHeight - h);
  } else {
    c.insertAdjacentHTML('beforeend', html);
    if (scroll) scrollBottom();
  }
  document.body.classList.remove('nomessagestoshow');
}
function addThreadReply(containerId, html) {
  var c = document.getElementById(containerId);
  if (c) c.insertAdjacentHTML('beforeend', html);
}
function hideReplies(id) { var e = document.querySelector('#' + id); if (e) e.classList.add('hidden'); }
function updateMessage(divId, html) {
  var e = document.getElementById(divId);
  if (!e) return;
  var t = document.createElement('div');
  t.innerHTML = html;
  if (t.firstElementChild) e.replaceWith(t.firstElementChild);
  updateDatesAndAvatars();
}
function deleteMessage(id) { var e = document.getElementById('msg_' + id); if (e) e.remove(); updateDatesAndAvatars(); }
function hideAvatars() { document.querySelectorAll('#messages > .message.continued .avatar').forEach(function (e) { e.classList.add('hidden'); }); }
function updateDatesAndAvatars() {
  var list = document.querySelectorAll('#messages > .message');
  var prev = null;
  document.querySelectorAll('#messages > .dateseparator').forEach(function (e) { e.remove(); });
  list.forEach(function (m) {
    var d = new Date(m.dataset.utc);
    var continued = prev != null && prev.dataset.sender === m.dataset.sender && (d - new Date(prev.dataset.utc)) < 300000;
    m.classList.toggle('continued', continued);
    if (prev == null || new Date(prev.dataset.utc).toDateString() !== d.toDateString()) {
      var s = document.createElement('div');
      s.className = 'dateseparator';
      s.dataset.utc = m.dataset.utc;
      m.insertAdjacentElement('beforebegin', s);
    }
    prev = m;
  });
  hideAvatars();
}
function getDates() { return Array.from(document.querySelectorAll('.msgtime, .dateseparator')).map(function (e) { return e.dataset.utc; }); }
function updateTimeSpans(values) {
  var list = document.querySelectorAll('.msgtime, .dateseparator');
  for (var i = 0; i < list.length && i < values.length; i++) {
    if (values[i] == null) continue;
    list[i].textContent = list[i].classList.contains('dateseparator') ? values[i].date : values[i].time;
  }
}
function removeLastReadLine() { document.querySelectorAll('.lastread').forEach(function (e) { e.classList.remove('lastread'); }); }
function setErrorMessage(id, html, isNoMessages) {
  var e = document.getElementById(id);
  e.innerHTML = html;
  e.className = 'visible';
  if (isNoMessages) document.body.classList.add('nomessagestoshow');
}
function updateThreadRepliesCount(text) { var e = document.getElementById('threadrepliescount'); if (e) e.textContent = text; }
function updateHoverMenuTheme(inverted, notInverted) { document.body.dataset.hoverInverted = inverted; document.body.dataset.hoverNotInverted = notInverted; }
function showInvitation(creator, name) {
  var e = document.getElementById('erroroccurred');
  e.textContent = creator + ' \u2192 ' + name;
  e.className = 'visible';
}
";

		/// <summary>
		/// Writes the conversation page into the browser: the empty state when <paramref name="clean"/>,
		/// else the skeleton that the loaded messages are added to.
		/// </summary>
		private void SetDocumentHtml(bool clean)
		{
			// messages and threadReplies mirror what the current page holds. They are cleared
			// together with the render state so that the new document and the lists start empty at
			// the same time.
			this.messages.Clear();
			this.threadReplies.Clear();
			this.isFirstMessage = true;
			this.currentMessageDirection = IMFlags.None;
			this.currentMessageDateTimeString = string.Empty;
			this.loadingFinished = false;
			// Cleared so that the next AddScripts call runs the script on the new page instead of
			// returning early.
			this.scriptsCreated = false;

			if (clean)
			{
				// The empty state returns before any skeleton is written, but the state above has
				// already been reset.
				this.SetEmptyState();
				return;
			}

			// With no provider, hasOlder is false and the show-older link starts hidden; the
			// show-later link always starts hidden.
			bool hasOlder = this.historyProvider?.HasOlderMessages ?? false;
			StringBuilder sb = new StringBuilder();
			sb.Append("<html><head><meta charset=\"utf-8\"><style>");
			sb.Append("body { font-family: Segoe UI, Helvetica, Tahoma; font-size: 12px; margin: 0 8px; } .hidden { display: none; } ");
			sb.Append(".message { display: flex; gap: 8px; margin-top: 8px; } .message.continued { margin-top: 2px; } .message.continued h1 { display: none; } ");
			sb.Append(".message h1 { font-size: 12px; margin: 0; display: inline; } .msgtime { opacity: 0.6; margin-left: 6px; } .avatar { width: 32px; height: 32px; border-radius: 50%; } ");
			sb.Append(".continued .avatar { visibility: hidden; } .dateseparator { text-align: center; opacity: 0.6; margin: 8px 0; } .selectedmessage { outline: 1px solid; } .reactions a { margin-right: 4px; } ");
			sb.Append("</style></head><body>");
			// Element ids come from the class-name constants that EnableHtmlElement and
			// DisableHtmlElement use to address these blocks; the link text is HTML-escaped.
			sb.Append($"<div id=\"{showOlderMessagesClass}\" class=\"{(hasOlder ? "visible" : "hidden")}\"><a href=\"loadolder://\">{HtmlConversion.HtmlConversion.HtmlEscape(Controls_base.ShowOlderMessages)}</a></div>");
			sb.Append($"<div id=\"{loadingClass}\" class=\"hidden\">&hellip;</div>");
			// The message container sits between the two loading blocks, so older pages are
			// inserted above the existing messages and later pages below them.
			sb.Append($"<div id=\"{messagesContainerId}\"></div>");
			sb.Append($"<div id=\"{loadingLaterClass}\" class=\"hidden\">&hellip;</div>");
			sb.Append($"<div id=\"{showLaterMessagesClass}\" class=\"hidden\"><a href=\"loadlatter://\">&hellip;</a></div>");
			// setErrorMessage and showInvitation in the page script look this element up by id.
			sb.Append($"<div id=\"{errorOccurredClass}\" class=\"hidden\"></div>");
			sb.Append("</body></html>");
			// The written skeleton defines no functions yet; AddScripts has to follow before
			// anything is added.
			this.webBrowser.SetDocumentHtml(sb.ToString());
		}

		/// <summary>
		/// Adds the page script and the theme style once per page.
		/// </summary>
		private void AddScripts()
		{
			// Guards against running the script twice on one page; SetDocumentHtml is what clears
			// the flag.
			if (this.scriptsCreated)
			{
				return;
			}
			// The order matters: init is defined by the script, so it can only be called after the
			// script has run. The script converts the passed value with !!.
			this.webBrowser.ExecuteJavaScript(chatPageScript, "chat_page");
			this.UpdateControlStyles(this.webBrowser, "chat_theme", this.GetThemeStyle());
			this.webBrowser.ExecuteJavaScript("init(" + this.IsThread.ToJS() + ");");
			this.scriptsCreated = true;
		}

		/// <summary>
		/// Groups consecutive messages of one sender, inserts the date separators and formats the
		/// shown times for the local time zone.
		/// </summary>
		private void UpdateDatesAndAvatars()
		{
			// The typeof guard turns the call into a no-op rather than a script error when the
			// page script is not loaded. Message HTML leaves the time spans empty; they carry only
			// data-utc until their text is filled.
			this.webBrowser.ExecuteJavaScript("if (typeof updateDatesAndAvatars === 'function') updateDatesAndAvatars();");
			this.RefreshDatesOnTimeZoneChange();
		}

		/// <summary>
		/// Adds received messages that the view does not show yet at its end.
		/// </summary>
		public void ShowMessages(IEnumerable<IIMMessage> newMessages)
		{
			// Messages that are already shown are dropped. If none remain, the method returns
			// without hiding an error that is currently displayed.
			IIMMessage[] notShown = newMessages.Where(this.IsMessageNotShown).ToArray();
			if (notShown.Length == 0)
			{
				return;
			}
			this.HideErrorMessage();
			// Scrolls to the end unless dontScroll is set.
			this.AddMessagesToControl(notShown, false, !this.dontScroll);
		}

		/// <summary>
		/// Adds the messages (ordered by time) to the page, at its start when <paramref name="prepend"/>.
		/// </summary>
		private void AddMessagesToControl(IIMMessage[] newMessages, bool isThreadMessage, bool scrollToEnd, bool prepend = false)
		{
			if (newMessages.Length == 0)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			// Sorting by Time puts both the HTML and the list in the same chronological order.
			// Example: adding [t3, t1] builds the HTML for t1 and then t3.
			foreach (IIMMessage message in newMessages.OrderBy(m => m.Time))
			{
				// getMessageHtml also updates currentMessageDirection and the date string, so
				// after this loop they describe the last message rendered.
				sb.Append(this.getMessageHtml(message, isThreadMessage));
			}
			if (prepend)
			{
				// InsertRange at 0 keeps the list in page order when an older page is prepended.
				// Example: list [t5] plus older [t3, t1] gives [t1, t3, t5].
				this.messages.InsertRange(0, newMessages.OrderBy(m => m.Time));
			}
			else
			{
				this.messages.AddRange(newMessages.OrderBy(m => m.Time));
			}
			this.AddMessageHtml(sb.ToString(), prepend, isThreadMessage, scrollToEnd);
		}

		/// <summary>
		/// Inserts ready message HTML into the page.
		/// </summary>
		private void AddMessageHtml(string html, bool prepend, bool isThreadMessage, bool scrollToEnd)
		{
			// The HTML is encoded into a single-quoted JavaScript literal. Thread messages never
			// scroll. When prepending, the script keeps the view steady by scrolling by the growth
			// in height: a page that goes from 1000 to 1600 pixels is scrolled down by 600.
			this.webBrowser.ExecuteJavaScript($"addMessages('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(html)}', {prepend.ToJS()}, {(scrollToEnd && !isThreadMessage).ToJS()});");
		}

		/// <summary>
		/// Adds one reply under its thread root, when the root is shown.
		/// </summary>
		private void AddThreadReply(IIMMessage reply)
		{
			// Replies without a thread id, and replies already recorded in threadReplies, are
			// skipped.
			if (string.IsNullOrEmpty(reply.Thread) || this.threadReplies.Contains(reply))
			{
				return;
			}
			this.threadReplies.Add(reply);
			string html = this.getMessageHtml(reply, true);
			// The target id "replies_" plus the thread id matches the container that
			// GetBaseMessageHtml writes under each root message. If that container is missing,
			// addThreadReply does nothing.
			this.webBrowser.ExecuteJavaScript($"addThreadReply('replies_{JsUtils.JavaScriptStringEncodeNoXmlEmbed(reply.Thread)}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(html)}');");
		}

		/// <summary>
		/// HTML of one message: avatar, sender, time, text, attachments, reactions and thread link.
		/// </summary>
		private string getMessageHtml(IIMMessage message, bool isThreadMessage)
		{
			// For outgoing messages the name is the account user name, or the localized "You" when
			// the name is empty or chatProperties is null. For incoming messages it is the
			// sender's FileAs, then UserUIN, then "?".
			bool outgoing = message.Flags.HasFlag(IMFlags.Outgoing);
			string senderName = outgoing
				? (string.IsNullOrEmpty(this.chatProperties?.IMAccount.IMConfiguration.Credentials.Username) ? Resources.UI.Forms.You : this.chatProperties.IMAccount.IMConfiguration.Credentials.Username)
				: message.Sender?.FileAs ?? message.UserUIN ?? "?";
			// The avatar is one image per direction, not a picture of the sender.
			string avatarUrl = InternetProtocol.ImageProtocol.GetImageUrl(outgoing ? "avatar_chatavatarme" : "avatar_chatavatarother", new Size(AVATAR_SIZE, AVATAR_SIZE), false, null);
			string avatar = "<img src=\"" + HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(avatarUrl) + "\" class=\"avatar\">";
			string from = "<h1>" + HtmlConversion.HtmlConversion.HtmlEscape(senderName) + "</h1>";
			string subject = string.IsNullOrEmpty(message.Subject) ? string.Empty : "<div class=\"subject\">" + HtmlConversion.HtmlConversion.HtmlEscape(message.Subject) + "</div>";
			// Plain-text bodies are escaped and each "\n" becomes "<br>". Any other body is
			// inserted unchanged as HTML.
			string body = message.MessageType.HasFlag(MessageType.PlainText)
				? HtmlConversion.HtmlConversion.HtmlEscape(message.Message ?? string.Empty).Replace("\n", "<br>")
				: message.Message ?? string.Empty;

			StringBuilder attachments = new StringBuilder();
			// Attachment links are written only when HasAttachments is set and the list is
			// non-null; each link carries the attachment Oid.
			if (message.HasAttachments && message.Attachments != null)
			{
				foreach (IAttachment attachment in message.Attachments)
				{
					attachments.Append($"<div class=\"attachment\"><a href=\"openfile://{attachment.Oid}\">{HtmlConversion.HtmlConversion.HtmlEscape(attachment.Filename)}</a> <a href=\"downloadfile://{attachment.Oid}\">&#x2913;</a></div>");
				}
			}

			StringBuilder reactions = new StringBuilder();
			if (message.Reactions != null && message.Reactions.Count > 0)
			{
				// Reactions are grouped by Name. Each link uses the ShortName of the group's first
				// reaction and shows the name with the count, so three "like" reactions become one
				// link reading "like 3".
				foreach (IGrouping<string, ItemReaction> group in message.Reactions.GroupBy(r => r.Name))
				{
					reactions.Append($"<a href=\"reactionname://{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(group.First().ShortName)}\">{HtmlConversion.HtmlConversion.HtmlEscape(group.Key)} {group.Count()}</a>");
				}
			}

			// The reply link appears only on non-thread messages that have replies. The text is
			// chosen from the resources for 1, 2–4 and 5 or more, so 3 replies uses
			// MessageThreadRepliesCount2_4.
			int replyCount = message.ThreadInfo?.ReplyCount ?? 0;
			string thread = string.Empty;
			if (!isThreadMessage && replyCount > 0)
			{
				string text = ResourceUtils.GetLocalizedCountText(replyCount, Resources.UI.Chat.MessageThreadRepliesCount1, Resources.UI.Chat.MessageThreadRepliesCount2_4, Resources.UI.Chat.MessageThreadRepliesCount5AndMore);
				// Both query values pass through Uri.EscapeDataString; userid is empty when
				// ContactIM is null.
				thread = $"<a href=\"openthread://x?threadid={Uri.EscapeDataString(message.UniqueId ?? string.Empty)}&userid={Uri.EscapeDataString(this.ContactIM?.Uin ?? string.Empty)}\">{HtmlConversion.HtmlConversion.HtmlEscape(text)}</a>";
			}

			// The version value derives from Time.ToBinary. Because SelectedMessage and message
			// are interface-typed, == compares references, so a message is marked selected only
			// when it is the same instance.
			string html = this.GetBaseMessageHtml(message.UniqueId, "ver_" + message.Time.ToBinary(), avatar, message.Time, from, subject, body,
				attachments.ToString(), reactions.ToString(), thread, message.UserUIN ?? string.Empty, string.Empty,
				message == this.SelectedMessage, replyCount, outgoing ? IMFlags.Outgoing : IMFlags.Incoming, message.MessageType, isThreadMessage);
			// This state is updated after every render, so isFirstMessage is false from the second
			// message on.
			this.currentMessageDirection = outgoing ? IMFlags.Outgoing : IMFlags.Incoming;
			this.currentMessageDateTimeString = message.Time.ToLocalTime().ToUIString();
			this.isFirstMessage = false;
			return html;
		}

		/// <summary>
		/// The frame every message of the page shares; its element id is "msg_" and the id.
		/// </summary>
		private string GetBaseMessageHtml(string id, string version, string avatarHtml, DateTime time, string fromHtml, string subjectHtml, string bodyHtml,
			string attachmentsHtml, string reactionsHtml, string threadHtml, string sender, string extraClass, bool selected, int replyCount,
			IMFlags direction, MessageType type, bool isThreadMessage)
		{
			// The "outgoing" and "incoming" classes come from the direction flag; the other
			// classes are added only when their condition holds.
			string classes = "message" + (direction.HasFlag(IMFlags.Outgoing) ? " outgoing" : " incoming")
				+ (type.HasFlag(MessageType.SystemMessage) ? " systemmessage" : string.Empty)
				+ (isThreadMessage ? " " + threadMessageClass : string.Empty)
				+ (selected ? " selectedmessage" : string.Empty)
				+ (string.IsNullOrEmpty(extraClass) ? string.Empty : " " + extraClass);
			// Local times are converted to UTC. Utc and Unspecified values are written unchanged
			// in the round-trip "o" format, and an Unspecified value carries no zone suffix.
			string utc = (time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time).ToString("o");
			// The script compares data-sender to group messages: the same sender less than 300000
			// ms (5 minutes) apart gets the "continued" class, which hides the header. An empty
			// sender falls back to "me" or "other", so such messages still group by direction.
			string senderKey = string.IsNullOrEmpty(sender) ? (direction.HasFlag(IMFlags.Outgoing) ? "me" : "other") : sender;
			StringBuilder sb = new StringBuilder();
			// The element id is "msg_" plus the message id, which is the form that deleteMessage
			// in the page script builds.
			sb.Append($"<div id=\"msg_{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(id)}\" class=\"{classes}\" data-version=\"{version}\" data-utc=\"{utc}\" data-sender=\"{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(senderKey)}\" data-replies=\"{replyCount}\">");
			sb.Append("<div class=\"avatarcolumn\">").Append(avatarHtml).Append("</div>");
			sb.Append("<div class=\"content\">");
			// The time span is left empty; only its data-utc value is written here.
			sb.Append(fromHtml).Append($"<span class=\"msgtime\" data-utc=\"{utc}\"></span>");
			sb.Append(subjectHtml);
			sb.Append("<div class=\"body\">").Append(bodyHtml).Append("</div>");
			sb.Append(attachmentsHtml);
			if (reactionsHtml.Length > 0)
			{
				sb.Append("<div class=\"reactions\">").Append(reactionsHtml).Append("</div>");
			}
			sb.Append(threadHtml);
			// Only non-thread messages get a replies container, so replies never nest inside other
			// replies.
			if (!isThreadMessage)
			{
				sb.Append($"<div id=\"replies_{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(id)}\" class=\"replies\"></div>");
			}
			sb.Append("</div></div>");
			return sb.ToString();
		}

		/// <summary>
		/// Loads the previous history page and adds it at the start of the page.
		/// </summary>
		private async Task LoadOlderMessages()
		{
			// The provider is read once, so the later checks use the same provider even if the
			// field changes during the awaits.
			IMessageHistoryProvider provider = this.historyProvider;
			if (provider == null || !provider.HasOlderMessages)
			{
				return;
			}
			// The token is taken before the awaits. After each await a cancelled token makes the
			// method return without touching the page.
			CancellationToken token = this.tokenSource.Token;
			// Hides the link and shows the loading block, so the link cannot be clicked again
			// while the page loads.
			this.DisableHtmlElement(showOlderMessagesClass);
			this.EnableHtmlElement(loadingClass);
			ChatPage page = await provider.GetOlderMessages(token);
			if (token.IsCancellationRequested)
			{
				return;
			}
			IIMMessage[] older = page.Messages.Where(this.IsMessageNotShown).ToArray();
			// Replies are added after their roots, so the "replies_" containers exist when
			// addThreadReply looks for them.
			List<IIMMessage> replies = await this.GetThreadRepliesForMessages(older);
			if (token.IsCancellationRequested)
			{
				return;
			}
			this.DisableHtmlElement(loadingClass);
			// Inserted at the start of the page without scrolling.
			this.AddMessagesToControl(older, false, false, true);
			this.AddThreadReplies(replies);
			// The link is shown again only when the provider still reports more history.
			if (provider.HasOlderMessages)
			{
				this.EnableHtmlElement(showOlderMessagesClass);
			}
			// A localized error from the page takes precedence over the generic loading error.
			if (!string.IsNullOrEmpty(page.LocalizedError))
			{
				this.ShowErrorMessage(page.LocalizedError);
			}
			else if (page.HasError)
			{
				this.ShowErrorMessage(Controls_base.ChatLoadingErrorMessage);
			}
			// Runs after insertion because new neighbours change the grouping and the date
			// separators.
			this.UpdateDatesAndAvatars();
		}

		/// <summary>
		/// Loads the next history page and adds it at the end of the page.
		/// </summary>
		private async Task LoadLaterMessages()
		{
			IMessageHistoryProvider provider = this.historyProvider;
			if (provider == null || !provider.HasLaterMessages)
			{
				return;
			}
			CancellationToken token = this.tokenSource.Token;
			this.DisableHtmlElement(showLaterMessagesClass);
			this.EnableHtmlElement(loadingLaterClass);
			ChatPage page = await provider.GetLaterMessages(token);
			if (token.IsCancellationRequested)
			{
				return;
			}
			// Mirrors LoadOlderMessages, except that the page is appended at the end and the
			// later-message elements are toggled.
			IIMMessage[] later = page.Messages.Where(this.IsMessageNotShown).ToArray();
			List<IIMMessage> replies = await this.GetThreadRepliesForMessages(later);
			if (token.IsCancellationRequested)
			{
				return;
			}
			this.DisableHtmlElement(loadingLaterClass);
			this.AddMessagesToControl(later, false, false);
			this.AddThreadReplies(replies);
			if (provider.HasLaterMessages)
			{
				this.EnableHtmlElement(showLaterMessagesClass);
			}
			if (!string.IsNullOrEmpty(page.LocalizedError))
			{
				this.ShowErrorMessage(page.LocalizedError);
			}
			else if (page.HasError)
			{
				this.ShowErrorMessage(Controls_base.ChatLoadingErrorMessage);
			}
			this.UpdateDatesAndAvatars();
		}

		/// <summary>
		/// Shows the thread of the message in the sidebar thread box of the window.
		/// </summary>
		private async Task OpenThreadView(string threadId, string userId)
		{
			// Needs both a thread id and an account.
			if (string.IsNullOrEmpty(threadId) || this.Account == null)
			{
				return;
			}
			// A user id is looked up as a channel; with no id, or no match, the current Channel is
			// used.
			IContact channel = (string.IsNullOrEmpty(userId) ? null : await this.FindChannelForUser(userId)) ?? this.Channel;
			// Searches the whole control tree of the form; FindForm returns null when the control
			// is on no form, and FindControl then returns null too.
			ControlSidebarBoxThread box = FindControl<ControlSidebarBoxThread>(this.FindForm());
			if (channel != null && box != null)
			{
				box.ShowThread(new ControlSidebarBoxThread.ChatThreadProperties(this.Account, channel, threadId, false));
			}
		}

		/// <summary>
		/// Opens the thread of the selected message.
		/// </summary>
		public void OpenSelectedMessageThread()
		{
			if (this.SelectedMessage != null)
			{
				// The message's own UniqueId is used as the thread id. The task is discarded, so
				// this method does not observe its exceptions.
				_ = this.OpenThreadView(this.SelectedMessage.UniqueId, this.ContactIM?.Uin);
			}
		}

		/// <summary>
		/// Depth-first search in pre-order: each child is tested itself before its descendants, and
		/// the first match wins.
		/// </summary>
		private static T FindControl<T>(Control parent) where T : Control
		{
			if (parent == null)
			{
				return null;
			}
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? FindControl<T>(child);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Downloads the image to a temporary file and opens it in the default application.
		/// </summary>
		private async Task DownloadAndOpenImageAsync(string url)
		{
			// Only absolute URLs are handled; anything else returns silently.
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
			{
				return;
			}
			// Local file URLs are opened in place without a copy.
			if (uri.IsFile)
			{
				UIUtils.OpenFileInDefaultApp(uri.LocalPath);
				return;
			}
			string fileName = System.IO.Path.GetFileName(uri.LocalPath);
			// Each download gets its own GUID subfolder, so files with the same name do not
			// collide. Example: ".../a/pic.png" is saved as temp\<guid>\pic.png, and "image" is
			// used when the path has no file name.
			string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), string.IsNullOrEmpty(fileName) ? "image" : fileName);
			try
			{
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
				using (System.Net.WebClient client = new System.Net.WebClient())
				{
					await client.DownloadFileTaskAsync(uri, path);
				}
				UIUtils.OpenFileInDefaultApp(path);
			}
			catch (Exception ex)
			{
				// Failures in creating the folder, downloading or opening the file are shown in a
				// message box.
				RenriVel.Common.UI.MessageBox.Show(this, ex.Message, Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The channel of the given id: a stored contact, else the one the account fetches.
		/// </summary>
		private async Task<IContact> FindChannelForUser(string contactId)
		{
			if (string.IsNullOrEmpty(contactId) || this.Account == null)
			{
				return null;
			}
			// A stored contact is preferred; the account is asked for the channel only when none
			// is found, using the control's token.
			return (IContact)this.FindContact(contactId) ?? await this.Account.GetChannel(contactId, this.tokenSource.Token);
		}

		/// <summary>
		/// Shows the conversation with the channel in the main chat view, or in a chat window.
		/// </summary>
		private void ShowConversation(IContact contact)
		{
			if (contact == null || this.Account == null)
			{
				return;
			}
			// Inside a main chat view the channel is selected there; otherwise IMManager starts
			// the chat.
			ControlMainViewChat view = this.FindMainViewChat();
			if (view != null)
			{
				view.SelectChannel(contact, true);
			}
			else
			{
				IMManager.Instance.StartChat(this, this.Account, contact);
			}
		}

		/// <summary>
		/// Shows the channel's conversation at the given message.
		/// </summary>
		private void ShowMessage(IContact contact, string messageId)
		{
			ControlMainViewChat view = this.FindMainViewChat();
			if (view != null)
			{
				view.ShowMessage(contact, messageId);
			}
			else
			{
				// Without a main view, the conversation opens but is not positioned at the
				// message.
				this.ShowConversation(contact);
			}
		}

		private ControlMainViewChat FindMainViewChat()
		{
			// Walks up the parent chain and returns the nearest ControlMainViewChat ancestor.
			for (Control parent = this.Parent; parent != null; parent = parent.Parent)
			{
				if (parent is ControlMainViewChat view)
				{
					return view;
				}
			}
			return null;
		}

		/// <summary>
		/// Asks for a time and sets a reminder of the message on the account.
		/// </summary>
		public async void RemindMeMessage(IIMMessage message)
		{
			if (message == null || this.Account == null || this.ContactIM == null)
			{
				return;
			}
			// The picker works in local time; the chosen value is converted to UTC before
			// AddReminder is called.
			DateTime? time = AskReminderTime(this);
			if (time == null)
			{
				return;
			}
			// Callers cannot await this async void method, so failures of AddReminder are caught
			// and shown here.
			try
			{
				await this.Account.AddReminder(this.ContactIM, message.UniqueId, null, time.Value.ToUniversalTime());
			}
			catch (Exception ex)
			{
				RenriVel.Common.UI.MessageBox.Show(this, ex.Message, Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private static DateTime? AskReminderTime(IWin32Window owner)
		{
			using (Form form = new Form())
			{
				form.Text = Resources.UI.Chat.RemindMeTooltip;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = form.MaximizeBox = false;
				form.ClientSize = new Size(260, 70);
				// Defaults to one hour from now; the "g" format shows the date and short time.
				DateTimePicker picker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "g", Value = DateTime.Now.AddHours(1), Location = new Point(10, 10), Width = 240 };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(94, 40) };
				// The '&' mnemonic marker is removed from the shared Cancel text.
				Button cancel = new Button { Text = Controls_base.Cancel.Replace("&", string.Empty), DialogResult = DialogResult.Cancel, Location = new Point(175, 40) };
				form.Controls.AddRange(new Control[] { picker, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				// picker.Value is read inside the using block, before the form is disposed.
				// Closing or cancelling the dialog returns null.
				return form.ShowDialog(owner) == DialogResult.OK ? picker.Value : (DateTime?)null;
			}
		}

		private void menuItem_WebBrowser_ReplyInThread_Click(object sender, EventArgs e)
		{
			this.OpenSelectedMessageThread();
		}

		private void menuItem_WebBrowser_RemindMe_Click(object sender, EventArgs e)
		{
			this.RemindMeMessage(this.SelectedMessage);
		}

		private void menuItem_WebBrowser_Invite_Click(object sender, EventArgs e)
		{
			// Only ContactItem channels can show members; for any other channel the click does
			// nothing.
			if (this.Channel is ContactItem channel)
			{
				new FormChatProperties(channel).ShowMembers(this);
			}
		}
	}
}
