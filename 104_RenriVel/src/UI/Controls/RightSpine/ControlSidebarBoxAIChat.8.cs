/*
 * Shows hover balloons for item and contact links in the embedded Chromium chat page, passes chat
 * engine callbacks to the page for one prompt, and keeps caches of avatar addresses and contact
 * lookups. The renderer reports a link's rectangle in page units; the handlers scale it by the
 * reported scale factor and the browser zoom, skip the event if the open balloon already overlaps
 * the link, resolve what the link points to, and queue the balloon on the UI thread through
 * SafeBeginInvokeShowBalloon. The shared balloonManager, webBrowser, iconsSalt and a static icon
 * reference count tie these paths together. InitializeBrowserIcons and ClearBrowserIcons are meant
 * to be called in pairs, and GetIconUrl and RefreshIcons both use the same salt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel;
using RenriVel.AI.Chat;
using RenriVel.AppLinks;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Folders;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using TextContent = Microsoft.Extensions.AI.TextContent;
using MCCommon = RenriVel.Common;
using FolderCountInfo = RenriVel.UI.Controls.Folders.controlFolders.FolderCountInfo;
#nullable enable

namespace RenriVel.UI.Controls.RightSpine
{
	public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
	{
		/// <summary>
		/// Built-in model list, static and shared by every instance; each entry gives a display
		/// name, a model identifier and a numeric third value.
		/// </summary>
		private static AvailableModel[] defaultModels = new[]
		{
			new AvailableModel("GPT 6 Luna", "gpt-6-luna", 0.1),
			new AvailableModel("GPT 6 Sol", "gpt-6-sol", 1.7),
			new AvailableModel("GPT 5.6 Luna", "gpt-5.6-luna", 0.2),
			new AvailableModel("GPT 5.6 Terra", "gpt-5.6-terra", 2.5),
			new AvailableModel("GPT 5.6 Sol", "gpt-5.6-sol", 5.0),
		};

		/// <summary>
		/// Counts live instances that registered the aichat_ image lists on the process-wide image
		/// protocol, so the images are removed only when the last user calls ClearBrowserIcons.
		/// </summary>
		private static int initializeBrowserIconsRefCount = 0;

		/// <summary>
		/// The message arguments are the item id at index 1, x, y, width and height in page units
		/// at 2 to 5, and the scale factor read from index 6. Each number is multiplied by the
		/// scale factor and by the zoom percent over 100. For example, x = 100 with scale 1.5 at
		/// zoom 125 gives 100 × 1.5 × 1.25 = 187.5, and the int cast makes it 187.
		/// </summary>
		private void OnItemMouseEnter(CefProcessMessage message, CefListValue messageArguments)
		{
			var itemId = messageArguments.GetString(1);

			if (string.IsNullOrWhiteSpace(itemId))
			{
				return;
			}

			var scaleFactor = UIUtils.GetScaleFactor(messageArguments, 6);
			var zoom = this.webBrowser.Zoom / 100.0;

			var x = (int)(messageArguments.GetNumber(2) * scaleFactor * zoom);
			var y = (int)(messageArguments.GetNumber(3) * scaleFactor * zoom);
			var width = (int)(messageArguments.GetNumber(4) * scaleFactor * zoom);
			var height = (int)(messageArguments.GetNumber(5) * scaleFactor * zoom);

			var linkRect = new Rectangle(x, y, width, height);
			// The rectangle stays in browser client coordinates for the balloon, and a screen copy
			// is made only for the overlap test.
			var linkScreenRect = new Rectangle(webBrowser.PointToScreen(linkRect.Location), linkRect.Size);

			// If the balloon already on screen covers the link, the event is ignored and the open
			// balloon stays as it is.
			if (balloonManager.CurrentBalloonBounds.IntersectsWith(linkScreenRect))
			{
				return;
			}

			// Only strings that decode as item ids are looked up. Anything else shows nothing.
			if (ItemIdUtils.DecodeItemIdString(itemId) != null)
			{

				MailItem? mailItem = null;
				var item = ItemIdUtils.GetItemFromId(itemId);

				if (item is MailItem)
				{
					mailItem = (MailItem)item;
				}
				else if (item is ConversationItem)
				{
					var conversation = (ConversationItem)item;

					// For a conversation, the balloon shows the oldest unread, not-deleted
					// message, ordered by received date, or the oldest message if all are read.
					// For example, messages received at 9:00 (read) and 10:00 (unread) give the
					// 10:00 one.
					var orderedMailItems = conversation.Folder.Account.FolderCache.AllItemFolder.CreateFilteredFolder(BooleanQuery.MatchAll(
						new NotDeletedQuery(),
						new ConversationIdQuery(conversation.ConversationId)), false).MailItems.OrderBy(m => m.ReceivedDate);

					mailItem = orderedMailItems.FirstOrDefault(m => (m.Flags & RenriVel.Storage.MailFlags.HasBeenRead) == 0) ?? orderedMailItems.FirstOrDefault();
				}
				else if (item is Folder)
				{
					var folder = (Folder)item;
					// Counting starts here and runs off the UI thread in GetFolderItemCountAsync.
					// The balloon gets the still-running task paired with the folder, not finished
					// counts.
					var countTask = GetFolderItemCountAsync(folder);
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.SafeBeginInvokeShowBalloon<TDetail>(object, Control, Rectangle, BalloonAlignment, object, bool, bool, Padding?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBox' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					// Folder balloons appear without fading, with no popup arrow, and with a
					// tighter 5,3,5,3 padding. The last call to set these options on
					// balloonManager wins.
					SafeBeginInvokeShowBalloon<ControlBalloonFolderCount>(new ValueTuple<Task<FolderCountInfo>, Folder>(countTask, folder),
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBox' is unsupported on: 'ios', 'maccatalyst', 'tvos'
						webBrowser,
						linkRect,
						BalloonAlignment.Bottom,
						null,
						true,
						false,
						new Padding(5, 3, 5, 3)
						);
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.SafeBeginInvokeShowBalloon<TDetail>(object, Control, Rectangle, BalloonAlignment, object, bool, bool, Padding?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					return;
				}
				else if (item is IAccountWithFolder)
				{
					var accountWithFolder = (IAccountWithFolder)item;
					// For an account, counts come from the account's all-items folder, but the
					// balloon is given the account folder itself.
					var countTask = GetFolderItemCountAsync(accountWithFolder.FolderCache.AllItemFolder);
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.SafeBeginInvokeShowBalloon<TDetail>(object, Control, Rectangle, BalloonAlignment, object, bool, bool, Padding?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBox' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					SafeBeginInvokeShowBalloon<ControlBalloonFolderCount>(new ValueTuple<Task<FolderCountInfo>, Folder>(countTask, accountWithFolder.FolderCache.AccountFolder),
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBox' is unsupported on: 'ios', 'maccatalyst', 'tvos'
						webBrowser,
						linkRect,
						BalloonAlignment.Bottom,
						null,
						true,
						false,
						new Padding(5, 3, 5, 3)
						);
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.SafeBeginInvokeShowBalloon<TDetail>(object, Control, Rectangle, BalloonAlignment, object, bool, bool, Padding?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					return;
				}
				else if (item is LocalAttachmentId || item is MailAttachmentId)
				{
					// Attachments get no balloon. Only the flag is reset here, and
					// SafeBeginInvokeHideBalloon sets it back to true.
					this.baloonCancelledCheck = false;
					return;

				}

				// Null when the item is of an unhandled type or a conversation has no non-deleted
				// messages.
				if (mailItem == null)
				{
					return;
				}

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.SafeBeginInvokeShowBalloon<TDetail>(object, Control, Rectangle, BalloonAlignment, object, bool, bool, Padding?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBox' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				// Mail balloons use the default options: fading, an arrow, and the default
				// padding.
				SafeBeginInvokeShowBalloon<ControlBalloonMailDetail>(mailItem,
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBox' is unsupported on: 'ios', 'maccatalyst', 'tvos'
					webBrowser,
					linkRect,
					BalloonAlignment.Bottom,
					null);
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.SafeBeginInvokeShowBalloon<TDetail>(object, Control, Rectangle, BalloonAlignment, object, bool, bool, Padding?)' is unsupported on: 'ios', 'maccatalyst', 'tvos'

			}
		}

		/// <summary>
		/// The hide is queued onto the UI thread like the show, so the two run in the order the
		/// renderer sent them.
		/// </summary>
		private void OnItemMouseLeave(CefProcessMessage message, CefListValue messageArguments)
		{
			this.SafeBeginInvokeHideBalloon();
		}

		/// <summary>
		/// The arguments are the href at index 1, the display name at 2, the rectangle at 3 to 6,
		/// and the scale factor at 7. Only mailto links are handled.
		/// </summary>
		private void OnContactMouseEnter(CefProcessMessage message, CefListValue messageArguments)
		{
			var href = messageArguments.GetString(1);
			if (string.IsNullOrWhiteSpace(href) || !href.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			var scaleFactor = UIUtils.GetScaleFactor(messageArguments, 7);
			var zoom = this.webBrowser.Zoom / 100.0;
			var displayName = messageArguments.GetString(2);
			var x = (int)(messageArguments.GetNumber(3) * scaleFactor * zoom);
			var y = (int)(messageArguments.GetNumber(4) * scaleFactor * zoom);
			var width = (int)(messageArguments.GetNumber(5) * scaleFactor * zoom);
			var height = (int)(messageArguments.GetNumber(6) * scaleFactor * zoom);

			var linkRect = new Rectangle(x, y, width, height);
			var linkScreenRect = new Rectangle(webBrowser.PointToScreen(linkRect.Location), linkRect.Size);


			if (balloonManager.CurrentBalloonBounds.IntersectsWith(linkScreenRect))
			{
				return;
			}

			// Drops the seven characters of "mailto:" and keeps the first valid To address. Other
			// recipients in the link are ignored.
			var email = new MailtoUriParser(href[7..]).GetValidToAddresses().FirstOrDefault();

			if (email == null || email.Address == MailAddress.Invalid.Address)
			{
				return;
			}

			// A blank name, or a name that only repeats the address, becomes null. The lookup then
			// goes by address alone and is cached under (address, null).
			if (string.IsNullOrWhiteSpace(displayName) || displayName.Equals(email.Address, StringComparison.OrdinalIgnoreCase))
			{
				displayName = null;
			}

			ContactItem? contact = this.contactsCache.FindContactByEmailAndDisplayName(email.Address, displayName);

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlBalloonDetail' is unsupported on: 'ios', 'maccatalyst', 'tvos'
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlBalloonDetail' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			// When no contact matches, the balloon gets the parsed address instead. The address is
			// also passed as additional info. The balloon may fade in, shows an arrow, and uses
			// the default padding.
			this.SafeBeginInvokeShowBalloon<RenriVel.UI.Controls.DetailControls.ControlSidebarContactDetails>((object?)contact ?? email,
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlBalloonDetail' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				this.webBrowser,
				linkRect,
				BalloonAlignment.Bottom,
				email,
				false,
				true,
				default);
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlBalloonDetail' is unsupported on: 'ios', 'maccatalyst', 'tvos'
		}

		/// <summary>
		/// Binds the engine's callbacks to one prompt's message id. Each callback forwards to the
		/// owner with that id, so the output, errors and status of the prompt update only its own
		/// message in the page.
		/// </summary>
		private sealed class PromptObserver : IAIChatEngineObserver
		{
			private readonly ControlSidebarBoxAIChat owner;
			private readonly string messageId;

			public PromptObserver (ControlSidebarBoxAIChat owner, string messageId)
			{
				this.owner = owner;
				
				this.messageId = messageId;
			}

			public ValueTask OnContentAsync(string responseId, AIContent content, CancellationToken cancellationToken)
			{
				this.owner.RenderContent(this.messageId, responseId, content);
				return ValueTask.CompletedTask;
			}

			public Task<AIChatToolApprovalResult> RequestToolApprovalAsync(string responseId, ToolApprovalRequestContent request, string? description, CancellationToken cancellationToken)
			{
				return this.owner.RequestToolApprovalAsync(this.messageId, responseId, request, description, cancellationToken);
			}

			public void OnTransientError(AIChatTransientErrorStatus status)
			{
				this.owner.UpdateChatTransientErrorStatus(this.messageId, status);
			}

			public void OnTerminalError(AIChatTerminalErrorStatusKind kind)
			{
				this.owner.ReportChatTerminalErrorStatus(this.messageId, kind);
			}

			public void OnCancelled ()
			{
				// Cancellation runs page script directly, so it does not pass through the error
				// reporting paths.
				this.owner.webBrowser.ExecuteJavaScript(this.owner.CancelPromptJS(this.messageId));
			}

			public void OnProviderDetection(AIProviderProfile candidate)
			{
				// Provider detection is shown as the transient status "detecting-provider" with a
				// second value of 0. Completion goes through OnProviderDetected.
				this.owner.webBrowser.ExecuteJavaScript(this.owner.UpdatePromptTransientErrorStatusJS(this.messageId, "detecting-provider", 0));
			}

			public void OnProviderDetected(AIProviderProfile profile)
			{
				this.owner.OnProviderDetected(this.messageId);
			}

			public void OnError(AIChatEngineError error)
			{
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.ReportEngineError(string, AIChatEngineError)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.ReportEngineError(string, AIChatEngineError)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
				this.owner.ReportEngineError(this.messageId, error);
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.ReportEngineError(string, AIChatEngineError)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.ReportEngineError(string, AIChatEngineError)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			}
		}

		private void OnContactMouseLeave(CefProcessMessage message, CefListValue messageArguments)
		{
			this.SafeBeginInvokeHideBalloon();
		}

		/// <summary>
		/// Remembers addresses (case-insensitive) whose avatars were requested. Add and Contains
		/// are guarded by the lock. When more than highWaterMark addresses are held (200 at first),
		/// a prune asks the page which avatar images are still shown, keeps only those, and sets
		/// the mark to the remaining count plus 200. For example, 201 held with 40 shown leaves 40
		/// and a mark of 240.
		/// </summary>
		private class AvatarsTracker
		{
			private readonly Lock @lock = new();
			private readonly ControlSidebarBoxAIChat control;
			private readonly HashSet<string> addresses = new (StringComparer.OrdinalIgnoreCase);
			private bool pruneInProgress;
			private int highWaterMark = 200;
			public AvatarsTracker(ControlSidebarBoxAIChat control)
			{
				this.control = control;
			}

			public void Add(string address)
			{
				using (@lock.EnterScope())
				{
					addresses.Add(address);
					if (this.addresses.Count > highWaterMark)
					{
						this.PruneCache();
					}
				}
			}
			public bool Contains(string address)
			{
				using (@lock.EnterScope())
				{
					return this.addresses.Contains(address);
				}
			}

			private void PruneCache()
			{
				lock (this)
				{
					// Only one prune runs at a time. The flag stays set until
					// RemoveAllButActiveEmails clears it, so further Adds over the mark start
					// nothing meanwhile.
					if (this.pruneInProgress) return;
					this.pruneInProgress = true;
					// Disposal is checked at each hop: before marshalling, on the UI thread, and
					// in the script reply, because the control can be disposed between them.
					Task.Run(() =>
					{
						if (this.control.Disposing || this.control.IsDisposed) return;
						this.control.SafeInvoke(() =>
						{
							if (this.control.Disposing || this.control.IsDisposed) return;
							// The script returns the avatar-email attribute of every image that
							// has one, as a list.
							this.control.webBrowser.EvaluateJavaScript(
@"(function() {
	const result = new Array();
	for (const img of document.querySelectorAll(""img[avatar-email]"")) {
		const email = img.getAttribute(""avatar-email"");
		result.push(email);
	}
	return result;
})();", message =>
							{
								if (this.control.Disposing || this.control.IsDisposed) return;
								// Collects the non-blank strings from the first list in the reply.
								// A missing or empty list gives an empty set, which prunes every
								// address.
								var emails = new List<string>();
								using (var args = message.Arguments.EnsureNotNull())
								{
									var martix = args.GetList(0);
									if (martix != null && martix.Count > 0)
									{
										for (int i = 0; i < martix.Count; i++)
										{
											var email = martix.GetString(i);
											if (string.IsNullOrWhiteSpace(email))
											{
												continue;
											}
											emails.Add(email);
										}
									}
								}

								// Parsing and pruning run off the UI thread.
								Task.Run(() => this.RemoveAllButActiveEmails(emails));

							});
						});
					});
				}
			}

			/// <summary>
			/// Attribute values may carry a mailto: prefix, which is stripped before parsing. Blank
			/// values, values that fail to parse, and values that give the invalid address are
			/// skipped.
			/// </summary>
			private void RemoveAllButActiveEmails(List<string> emails)
			{
				var actuallyDisplayedEmails = new HashSet<string>();
				foreach (var email in emails)
				{
					if (string.IsNullOrWhiteSpace(email))
					{
						continue;
					}

					if (email.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
					{
						if (MailAddress.TryCreateFromDisplay(email[7..], out var mailAddress))
						{
							if (mailAddress != MailAddress.Invalid)
							{
								actuallyDisplayedEmails.Add(mailAddress.Address);
							}
						}
					}
					else
					{
						if (MailAddress.TryCreateFromDisplay(email, out var mailAddress))
						{
							if (mailAddress != MailAddress.Invalid)
							{
								actuallyDisplayedEmails.Add(mailAddress.Address);
							}
						}
					}
				}

				using (@lock.EnterScope())
				{
					// Addresses added while the prune was running are kept only if the page
					// reported them.
					this.addresses.IntersectWith(actuallyDisplayedEmails);
					this.highWaterMark = this.addresses.Count + 200;
					this.pruneInProgress = false;
				}
			}
		}

		private partial class ContactsCache : IDisposable
		{
			private readonly ControlSidebarBoxAIChat control;
			private readonly AccountRepositoryHelper accountRepositoryHelper;
			private bool pruneInProgress = false;
			/// <summary>
			/// The key is the lowercased address with the display name as given. Null values record
			/// misses, so a failed lookup is not repeated.
			/// </summary>
			private readonly Dictionary<(string Email, string? DisplayName), ContactItem?> contacts = new();

			public ContactsCache(ControlSidebarBoxAIChat control)
			{
				// The cache is kept separately from the lookup below, so the lookup runs outside
				// the lock and two callers may both query and both store the same result.
				this.control = control;
				// An account that comes or goes changes which contacts can be found, so the cache
				// starts over and the shown avatars are loaded again.
				this.accountRepositoryHelper = new AccountRepositoryHelper(Program.AccountManager, (account, folder) => Clear(), (account, folder) => Clear());
			}

			/// <summary>
			/// The contact for the address, preferring one whose name matches; a miss is cached too.
			/// </summary>
			public ContactItem? FindContactByEmailAndDisplayName(string email, string? displayName)
			{
				var key = (email.ToLowerInvariant(), displayName);
				lock (contacts)
				{
					if (contacts.TryGetValue(key, out var cached))
						return cached;
				}
				// Asks for matches by address and name, falling back to the address alone, and
				// keeps the first match.
				var contact = Program.AccountManager.FindContactByEmailAndDisplayName(email, displayName, fallbackToEmailOnly: true).FirstOrDefault();
				lock (contacts)
				{
					contacts[key] = contact;
				}
				return contact;
			}

			private void Clear()
			{
				lock (contacts)
				{
					// Nothing is refreshed when the cache was already empty. Otherwise the page
					// images are reloaded after the lock is released.
					if (contacts.Count == 0)
						return;
					contacts.Clear();
				}
				control.RefreshIcons();
			}

			public void Dispose()
			{
				accountRepositoryHelper.Dispose();
			}
		}

		/// <summary>
		/// Queued onto the UI thread. Each call makes a new salt and rewrites every aichat_ image
		/// URL in the page. Width and height are updated only when the URL already has both. The
		/// changed salt makes the browser request the image again.
		/// </summary>
		private void RefreshIcons()
		{
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.SafeBeginInvoke(Action)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
			this.SafeBeginInvoke(() =>
			{
				var newSize = ScaleUtils.Scale(this, new Size(16, 16));
				iconsSalt = Guid.NewGuid().ToString();
				this.webBrowser.ExecuteJavaScript($$"""
	for (const img of document.querySelectorAll("img[src^='img://aichat_']")) {
		const url = new URL(img.src);
		if (url.searchParams.has("width") && url.searchParams.has("height")) {
			url.searchParams.set("width", {{newSize.Width}});
			url.searchParams.set("height", {{newSize.Height}});
		}
		url.searchParams.set("salt", "{{iconsSalt}}");
		img.src = url.toString();
	}
""");
			});
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'ControlSidebarBoxAIChat.SafeBeginInvoke(Action)' is unsupported on: 'ios', 'maccatalyst', 'tvos'
		}

		/// <summary>
		/// Encodes the text first, then turns CRLF into a break before lone LF, so "a\r\nb" becomes
		/// "a&lt;br /&gt;b" with a single break.
		/// </summary>
		private string EncodeHtmlMultiline(string text)
		{
			return WebUtility.HtmlEncode(text)
				.Replace("\r\n", "<br />", StringComparison.Ordinal)
				.Replace("\n", "<br />", StringComparison.Ordinal);
		}

		/// <summary>
		/// Looks for the script in the executing assembly first, then in the assembly that holds
		/// WebBrowserJsUtils. The second lookup must succeed. The script text runs under the given
		/// name.
		/// </summary>
		private static void ExecuteScriptFile(string path, string name, MCCommon.UI.Controls.CefWebBrowserEx.CefWebBrowserEx browser)
		{
			var jsBuilder = StringBuilderCache.Acquire(16);
			using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path) ?? typeof(RenriVel.HtmlOperations.WebBrowserJsUtils).Assembly.GetManifestResourceStream(path).EnsureNotNull())
			using (var reader = new StreamReader(stream))
			{
				jsBuilder.AppendReaderContent(reader);
				var js = StringBuilderCache.GetStringAndRelease(jsBuilder);
				browser.ExecuteJavaScript(js, name);
			}
		}

		/// <summary>
		/// Setting names are stored with the "__AiChat_" prefix. A missing setting defaults to true
		/// only for "ShowUsage".
		/// </summary>
		private bool GetDisplaySettings(string key)
		{
			var settings = RenriVel.Program.Settings;
			return settings.GetDynamicKeyBoolValue("__AiChat_" + key, key == "ShowUsage");
		}

		private string ExtractCode (Microsoft.Extensions.AI.CodeInterpreterToolCallContent interpreterContent)
		{
			if (interpreterContent.Inputs == null || interpreterContent.Inputs.Count == 0)
				return string.Empty;

			var stringBuilder = new StringBuilder();
			foreach (var content in interpreterContent.Inputs)
			{
				if (content is Microsoft.Extensions.AI.TextContent text)
				{
					stringBuilder.Append(text.Text);
				}
				else if (content is Microsoft.Extensions.AI.DataContent data && data.MediaType.StartsWith("text/", StringComparison.OrdinalIgnoreCase))
				{
					stringBuilder.Append(Encoding.UTF8.GetString(data.Data.Span));
				}
			}
			return stringBuilder.ToString() ?? string.Empty;
		}

		/// <summary>
		/// Same as for inputs, except that each output is followed by a line break.
		/// </summary>
		private string ExtractCode (Microsoft.Extensions.AI.CodeInterpreterToolResultContent interpreterContent)
		{
			if (interpreterContent.Outputs == null || interpreterContent.Outputs.Count == 0)
				return string.Empty;

			var stringBuilder = new StringBuilder();
			foreach (var content in interpreterContent.Outputs)
			{
				if (content is Microsoft.Extensions.AI.TextContent text)
				{
					stringBuilder.AppendLine(text.Text);
				}
				else if (content is Microsoft.Extensions.AI.DataContent data && data.MediaType.StartsWith("text/", StringComparison.OrdinalIgnoreCase))
				{
					stringBuilder.AppendLine(Encoding.UTF8.GetString(data.Data.Span));
				}
			}
			return stringBuilder.ToString() ?? string.Empty;
		}

		/// <summary>
		/// Does nothing when the stored value already matches. Otherwise it refreshes the page,
		/// stores the value, and saves the settings at once.
		/// </summary>
		private void UpdateDisplaySettings(string key, bool value)
		{
			if (this.GetDisplaySettings(key) == value)
			{
				return;
			}

			this.RefreshBrowserContent();
			RenriVel.Program.Settings.SetDynamicKeyBoolValue("__AiChat_" + key, value);
			RenriVel.Program.Settings.ForceSave();
		}

		/// <summary>
		/// Suppressing flow keeps the caller's execution context, such as async-local values, out
		/// of the queued action. All three options are set on the shared balloonManager just before
		/// each show, so settings from a previous balloon do not carry over.
		/// </summary>
		private void SafeBeginInvokeShowBalloon<TDetail>(
			object value,
			Control control,
			Rectangle rect,
			BalloonAlignment alignment,
			object? additionalInfo,
			bool showWithoutFading = false,
			bool showPopupArrow = true,
			Padding? detailPadding = null)
			where TDetail : ControlBalloonDetail, new()
		{
			using (ExecutionContext.SuppressFlow())
			{
				this.SafeBeginInvokeNoCheck(() =>
				{
					this.balloonManager.DetailPadding = detailPadding ?? BalloonManager.DefaultDetailPadding;
					this.balloonManager.ShowPopupArrow = showPopupArrow;
					this.balloonManager.ShowWithoutFading = showWithoutFading;
					this.balloonManager.ShowBalloon<TDetail>(value, control, rect, alignment, additionalInfo);
				});
			}
		}

		private void SafeBeginInvokeHideBalloon()
		{
			this.SafeBeginInvokeNoCheck(() =>
			{
				this.baloonCancelledCheck = true;
				this.balloonManager.HideBalloon();
			});
		}

		/// <summary>
		/// Compares the browser's client area in screen coordinates with the current cursor
		/// position, and hides the balloon only when one is shown and the cursor is outside.
		/// </summary>
		private void HideBalloonIfPointerLeftBrowser()
		{
			if (!this.balloonManager.IsBalloonShown || this.webBrowser.IsDisposed)
			{
				return;
			}

			if (this.webBrowser.RectangleToScreen(this.webBrowser.ClientRectangle).Contains(Control.MousePosition))
			{
				return;
			}

			this.balloonManager.HideBalloon();
		}

		/// <summary>
		/// Folders that are not mail folders get FolderCount.None. Drafts and Sent get only a
		/// total, with no unread count. Any exception leaves the counts not yet computed at None.
		/// Because of ConfigureAwait(false), the result may complete off the UI thread.
		/// </summary>
		private async Task<FolderCountInfo> GetFolderItemCountAsync(Folder folder)
		{
			if ((folder.Type & FolderType.Mail) != 0)
			{
				var unread = FolderCount.None;
				var allCount = FolderCount.None;
				await Task.Run(() =>
				{
					try
					{
						allCount = GetFolderCountByKind(folder, this.UseConversations, FolderCountKind.All);
						if (folder.SpecialType is not (SpecialFolderType.Draft or SpecialFolderType.Sent))
						{
							unread = GetFolderCountByKind(folder, this.UseConversations, FolderCountKind.Unread);
						}
					}
					catch
					{
					}
				}).ConfigureAwait(false);
				return new FolderCountInfo(allCount, unread);
			}

			return new FolderCountInfo(FolderCount.None);
		}

		/// <summary>
		/// Sets the current thread's UI culture to the culture chosen in the application, but only
		/// when they differ.
		/// </summary>
		private void CheckCulture()
		{
			var culture = CultureChanger.Instance.CurrentCulture;
			if (CultureInfo.CurrentUICulture != culture)
			{
				CultureInfo.CurrentUICulture = culture;
			}
		}

		/// <summary>
		/// Registers the handler on the main frame of the browser.
		/// </summary>
		private void RegisterHandler(Action<CefProcessMessage, CefListValue> handler, string name, params string[] args)
		{
			this.RegisterHandler(handler, this.webBrowser.Browser.GetMainFrame().EnsureNotNull(), name, args);
		}

		/// <summary>
		/// Stores the handler by name, so registering the same name again replaces it. It then
		/// sends the renderer a "RegisterFunctionHandler" message with the name at index 0 and the
		/// extra strings at 1 onward.
		/// </summary>
		private void RegisterHandler(Action<CefProcessMessage, CefListValue> handler, CefFrame frame, string name, params string[] args)
		{
			this.jsHandlers[name] = handler;
			using (var message = CefProcessMessage.Create("RegisterFunctionHandler"))
			using (var messageArguments = message.Arguments.EnsureNotNull())
			{
				messageArguments.SetString(0, name);
				for (int i = 0; i < args.Length; i++)
				{
					messageArguments.SetString(i + 1, args[i]);
				}
				frame.SendProcessMessage(CefProcessId.Renderer, message);
			}
		}

		/// <summary>
		/// Adds seven image lists under aichat_ keys, then increments the shared count that
		/// ClearBrowserIcons decrements.
		/// </summary>
		private void InitializeBrowserIcons()
		{
			InternetProtocol.ImageProtocol.AddImageList("aichat_folder", RenriVel.UI.MultiResImageResources.Folder);
			InternetProtocol.ImageProtocol.AddImageList("aichat_inbox", RenriVel.UI.MultiResImageResources.FolderInbox);
			InternetProtocol.ImageProtocol.AddImageList("aichat_drafts", RenriVel.UI.MultiResImageResources.FolderDraft);
			InternetProtocol.ImageProtocol.AddImageList("aichat_sent", RenriVel.MultiResImageResources.Send);
			InternetProtocol.ImageProtocol.AddImageList("aichat_trash", RenriVel.MultiResImageResources.Trash);
			InternetProtocol.ImageProtocol.AddImageList("aichat_spam", RenriVel.UI.MultiResImageResources.FolderJunk);
			InternetProtocol.ImageProtocol.AddImageList("aichat_archive", RenriVel.MultiResImageResources.Archive);
			Interlocked.Increment(ref initializeBrowserIconsRefCount);
		}

		private void ClearBrowserIcons()
		{
			// At zero or below, every image whose key starts with "aichat_" is removed for all
			// instances.
			if (Interlocked.Decrement(ref initializeBrowserIconsRefCount) <= 0)
			{
				InternetProtocol.ImageProtocol.RemoveImages("aichat_");
			}
		}

		/// <summary>
		/// The size is 16×16 scaled for this control's DPI. The current salt is appended so that
		/// RefreshIcons can later change these URLs.
		/// </summary>
		private string GetIconUrl(string key, Color? tint = null)
		{
			var size = ScaleUtils.Scale(this, new Size(16, 16));
			return InternetProtocol.ImageProtocol.GetImageUrl(key, size, false, tint) + "&salt=" + this.iconsSalt;
		}

		/// <summary>
		/// These three are null when no third-party options are configured.
		/// </summary>
		private string? CustomAIEndpoint => this.aIServiceConfigurationProvider.Current.ThirdPartyOptions?.BaseUri.AbsoluteUri;
		private string? CustomAIApiKey => this.aIServiceConfigurationProvider.Current.ThirdPartyOptions?.ApiKey;
		/// <summary>
		/// Each configured name is used as both the display name and the identifier. A missing or
		/// empty list gives null.
		/// </summary>
		private AvailableModel[]? CustomAIModels => this.aIServiceConfigurationProvider.Current.ThirdPartyOptions?.AssistantModels is var models and { Count: > 0 }
			? models.Select(m => new AvailableModel(m, m, -1.0)).ToArray()
			: null;

		/// <summary>
		/// Checks run in order and only the first failure is reported: a missing or incomplete
		/// endpoint, or no third-party options at all; then an invalid base URL; then a blank
		/// model, an empty model list, or a model configuration error. Returns true only when none
		/// apply.
		/// </summary>
		private bool ValidateCustomAISettingsBeforePrompt(string model)
		{
			var current = this.aIServiceConfigurationProvider.Current;

			if (current.Error is AIServiceConfigurationError.MissingThirdPartyBaseUrl or AIServiceConfigurationError.IncompleteThirdPartyConfiguration || current.ThirdPartyOptions == null)
			{
				this.ReportCustomAIEndpointMissingErrorStatus();
				return false;
			}

			if (current.Error is AIServiceConfigurationError.InvalidThirdPartyBaseUrl)
			{
				this.ReportCustomAIEndpointInvalidErrorStatus();
				return false;
			}

			if (string.IsNullOrWhiteSpace(model) || this.availableModels.Count == 0
				|| current.Error is AIServiceConfigurationError.MissingThirdPartyPrimaryModel or AIServiceConfigurationError.MissingThirdPartyAssistantModels or AIServiceConfigurationError.InvalidThirdPartyAssistantModels)
			{
				this.ReportCustomAIModelsMissingErrorStatus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only All, Unread and Recent produce counts; any other kind gives FolderCount.None.
		/// </summary>
		private static RenriVel.UI.Folders.FolderCount GetFolderCountByKind(RenriVel.Storage.Application.Folder folder, bool useConversations, RenriVel.UI.Folders.FolderCountKind kind)
		{
			// Counted as the folder tree counts: conversations or messages, all or the unseen ones.
			return kind switch
			{
				RenriVel.UI.Folders.FolderCountKind.All => RenriVel.UI.Folders.FolderCount.All(useConversations ? folder.ConversationItems.Count : folder.MailItems.GetCount(null)),
				RenriVel.UI.Folders.FolderCountKind.Unread => RenriVel.UI.Folders.FolderCount.Unread(useConversations ? folder.ConversationItems.CountUnseen : folder.MailItems.CountUnseen),
				RenriVel.UI.Folders.FolderCountKind.Recent => RenriVel.UI.Folders.FolderCount.Recent(folder.MailItems.CountRecent),
				_ => RenriVel.UI.Folders.FolderCount.None
			};
		}

	}
}
