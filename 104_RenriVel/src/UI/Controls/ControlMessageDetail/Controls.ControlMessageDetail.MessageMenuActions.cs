/*
 * Handles the clicks and opening events of the address, attachment and actions context menus of a
 * message view whose content is shown in an embedded web browser. The address handlers read
 * menuAddress.Tag as a tuple: Item1 names an address list ("to", "cc", "bcc" or "from"), Item2 is
 * a message id resolved with tryGetMail, and Item3 is the clicked address. The attachment handlers
 * for a selection ask the page script for the selected attachment IDs and do their work in the
 * reply callback. The handlers for all attachments look up the message by the id string in
 * menuAttachment.Tag instead. menuActions_Opening resolves the message in menuActions.Tag, stores
 * its item in contextMenuMailItem and sets which action items are shown and enabled before the
 * menu appears.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.UI.Mail;
using RenriVel.UI.DataObjects;
using RenriVel.Abstractions;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Storage.Mail;
using RenriVel.UI.Contacts;
using RenriVel.Accounts;
using RenriVel.UI.Rules;
using RenriVel.UI.MailDetail;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Forms;
using RenriVel.Storage.Application;
using System.Windows.Threading;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Schedule.Imip;
using RenriVel.Reminders;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Utils;
using RenriVel.UI.Controls.ToolStripMenuItems;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
	public partial class ControlMessageDetail
	{
		private void menuItem_Address_AddAllContacts_Click(object sender, EventArgs e)
		{
			var tag = menuAddress.Tag as Tuple<string, string, MailAddress>;

			// The action gets every address of the list named by Item1, not only the clicked one,
			// so one click can create contacts for a whole recipient list.
			performAllMailAddressesAction(tag.Item1, tag.Item2, (addresses) =>
			{
				RenriVel.UI.Contacts.CommonOperations.CreateContactInFolder(this, addresses);
			});
		}

		private void menuItem_Address_CopyName_Click(object sender, EventArgs e)
		{
			// The catch takes any exception, from the tag cast as well as from the clipboard, so
			// the click never raises.
			try
			{
				CommonUIUtils.SetTextToClipboard((menuAddress.Tag as Tuple<string, string, MailAddress>).Item3.Name);
			}
			catch
			{

			}
		}

		private void menuItem_Address_CopyAddress_Click(object sender, EventArgs e)
		{
			try
			{
				CommonUIUtils.SetTextToClipboard((menuAddress.Tag as Tuple<string, string, MailAddress>).Item3.Address);
			}
			catch
			{
			}
		}

		private void menuItem_Address_CopyAllAddresses_Click(object sender, EventArgs e)
		{
			var tag = menuAddress.Tag as Tuple<string, string, MailAddress>;

			performAllMailAddressesAction(tag.Item1, tag.Item2, (addresses) =>
			{
                // The builder comes from a shared cache and must go back through
                // GetStringAndRelease below. A separator is written only once something is already
                // in the builder, so the addresses a@x and b@y give "a@x, b@y", with no leading
                // comma.
                var sb = RenriVel.Utils.Text.StringBuilderCache.Acquire();

				foreach (var item in addresses)
				{
					if (sb.Length > 0)
					{
						sb.Append(", ");
					}

					sb.Append(item.Address);
				}

                var text = RenriVel.Utils.Text.StringBuilderCache.GetStringAndRelease(sb);

				try
				{
					CommonUIUtils.SetTextToClipboard(text);
				}
				catch
				{
				}
			});
		}

		private void menuItem_Address_CommunicationHistory_Click(object sender, EventArgs e)
		{
			// A stored contact found for the address is preferred. Only when none is found is the
			// history form built from the bare address.
			var address = (menuAddress.Tag as Tuple<string, string, MailAddress>).Item3;
			ContactItem contact = null;

			if (address != null)
			{
				contact = findContact(address);
			}

			Form form;
			
			if (contact != null)
			{
				form = new formCommunicationHistory(contact);
			}
			else
			{
				form = new formCommunicationHistory(address);
			}

			// Show(this) opens the form modeless, with this control as its owner, so the click
			// returns at once.
			form.Show(this);
		}

		private void menuItem_Address_AttachmentHistory_Click(object sender, EventArgs e)
		{
			var address = (menuAddress.Tag as Tuple<string, string, MailAddress>).Item3;
			ContactItem contact = null;

			if (address != null)
			{
				contact = findContact(address);
			}

			Form form;

			if (contact != null)
			{
				form = new formAttachmentHistory(contact);
			}
			else
			{
				form = new formAttachmentHistory(address);
			}

			form.Show(this);
		}

		private void menuItem_Address_CreateFilterFrom_Click(object sender, EventArgs e)
		{
			var tag = menuAddress.Tag as Tuple<string, string, MailAddress>;

			MailDisplayInfo mailInfo;
			// Nothing happens unless Item2 names a message that tryGetMail can find, because the
			// rules account is taken from that message's account.
			if (tag != null && tryGetMail(tag.Item2, out mailInfo))
			{
				var control = GetDialogOwner();
				var account = mailInfo.MailItem?.GetMailAccount();

				IServerRulesAccount rulesAccount;
				// Also does nothing when the account has no server rules support. Otherwise the
				// new rule is composed from the clicked address alone.
				if (RenriVel.UI.Rules.Common.TryGetServerRulesAccount(control, account, out rulesAccount))
				{
					RenriVel.UI.Mail.CommonOperations.ComposeRuleFromEmails(GetDialogOwner(), rulesAccount, new[] { tag.Item3 });
				}
			}
		}

		private void menuItem_Address_Copy_Click(object sender, EventArgs e)
		{
			webBrowser.Copy();
		}

		private void menuItem_Address_SelectAll_Click(object sender, System.EventArgs e)
		{
			// Runs only once the page script has defined isLoaded. The node to select is chosen in
			// order: a date_text ancestor of the current focus node, then the summary content if
			// the right-click point headerContextMenuX/Y lies inside summary-message, then the
			// first date_text element. The coordinates are spliced into the script text, and the
			// selection is replaced by a range around the chosen node.
			string js = @"
				if (typeof(isLoaded) !== 'undefined') {
					var selection = document.getSelection();
					var range = document.createRange();
					var node;
					if (selection.focusNode)
						node = findParent(selection.focusNode, 'date_text');

					if (node == null) {
						var summaryEl = document.elementFromPoint(" + headerContextMenuX + ", " + headerContextMenuY + @");
						var summaryParent = document.getElementById('summary-message');
						if (summaryParent != null && summaryEl != null && summaryParent.contains(summaryEl))
							node = document.getElementById('summary-message-content');
					}

					if (node == null)
						node = document.getElementsByClassName('date_text')[0]

					if (node != null)
						range.selectNode(node);

					selection.removeAllRanges();
					selection.addRange(range);
				}
			";
			ExecuteJavaScriptWithTestAssert(js);
		}

		/// <summary>
		/// Uses the message named by messageId when tryGetMail finds it and falls back to
		/// currentMessageInfo otherwise. When neither exists the action is not called.
		/// </summary>
		private void performAllMailAddressesAction(string addressType, string messageId, PerformAllMailAddressesDelegate action)
		{
			var info = currentMessageInfo;
			MailDisplayInfo mailInfo;

			if (tryGetMail(messageId, out mailInfo))
				info = mailInfo;

			if (info != null)
			{
				ICollection<MailAddress> addresses;

				// "from" and any other value, including the null Item1 set for mailto links, give
				// a one-element array holding the sender. "cc" passes the envelope's CC collection
				// as it is.
				switch (addressType)
				{
					case "to":
						addresses = info.MailEnvelope.To;
						break;

					case "cc":
						addresses = info.MailEnvelope.CC;
						break;

					case "bcc":
						addresses = info.MailEnvelope.Bcc;
						break;

					case "from":
					default:
						addresses = new[] { info.MailEnvelope.From };
						break;
				}

				action(addresses);
			}
		}

		/// <summary>
		/// Shows the address menu at the cursor for the address of a clicked mailto link (the text
		/// after "mailto:", whose query part is not the address); the link belongs to no address
		/// list of a message.
		/// </summary>
		private void ShowContextMenuMail(string mailto)
		{
			int query = mailto.IndexOf('?');
			var address = MailAddress.Create(Uri.UnescapeDataString(query >= 0 ? mailto.Substring(0, query) : mailto));

			// The tag is set before Show inside the same posted call, so every handler started
			// from the menu reads this address.
			this.SafeBeginInvoke(() =>
			{
				menuAddress.Tag = new Tuple<string, string, MailAddress>(null, null, address);
				menuAddress.Show(Cursor.Position);
			});
		}

		private void contextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// When the address menu closes with a null Tag, the page selection is left as it is.
			// In every other case a script clearing it is run from a thread pool thread instead of
			// inside the Closed handler.
			if (sender == menuAddress && menuAddress.Tag == null)
				return;

			ThreadPool.QueueUserWorkItem((state) => ExecuteJavaScriptWithTest(@"document.getSelection().removeAllRanges();"));
		}

		#region Attachment Context Menu

		private void menuItemOpenAttachments_Click(object sender, EventArgs e)
		{
			// The page function returns the selected IDs as one string in the first reply
			// argument. The same string gives both the attachments and the message that owns them.
			webBrowser.EvaluateJavaScript(@"if (typeof(getSelectedAttachmentIDs) !== 'undefined') getSelectedAttachmentIDs();", message =>
			{
				// using var disposes the reply arguments when the callback ends. EnsureNotNull
				// guards against a reply with no arguments.
				using var messageArguments = message.Arguments.EnsureNotNull();
				var attachments = getAttachmentsFromAttachmentIds(messageArguments.GetString(0));
				var info = getMailDisplayInfoFromAttachmentIds(messageArguments.GetString(0));

				// A single attachment opens on its own. Any other count, zero included, goes to
				// OpenAttachments. The sender address is null when the owning message is not
				// found, because info?. short-circuits the whole chain.
				if (attachments.Count == 1)
				{
					var attachment = attachments[0];

					RenriVel.UI.Mail.CommonOperations.OpenAttachment(GetDialogOwner(), attachment, info?.MailEnvelope.From.Address, null);
				}
				else
				{
					RenriVel.UI.Mail.CommonOperations.OpenAttachments(GetDialogOwner(), attachments, info?.MailEnvelope.From.Address);
				}
			});
		}

		private void menuItemPreviewAttachments_Click(object sender, EventArgs e)
		{
			PreviewSelectedAttachments();
		}

		private void menuItemSaveAttachments_Click(object sender, EventArgs e)
		{
			// The callback is async, so each save finishes before the callback ends and disposes
			// the arguments.
			webBrowser.EvaluateJavaScript(@"if (typeof(getSelectedAttachmentIDs) !== 'undefined') getSelectedAttachmentIDs();", async message =>
			{
				using var messageArguments = message.Arguments.EnsureNotNull();
				var attachments = getAttachmentsFromAttachmentIds(messageArguments.GetString(0));

				if (attachments.Count == 1)
				{
					var attachment = attachments[0];

					await RenriVel.UI.Mail.CommonOperations.SaveAttachmentAsync(GetDialogOwner(), attachment, null);
				}
				else
				{
					await RenriVel.UI.Mail.CommonOperations.SaveAttachmentsAsync(GetDialogOwner(), attachments);
				}
			});
		}

		/// <summary>
		/// Forwards the selected attachments: a new message opens with them attached.
		/// </summary>
		private void menuItemCopyAttachments_Forward(object sender, EventArgs e)
			=> webBrowser.EvaluateJavaScript(@"if (typeof(getSelectedAttachmentIDs) !== 'undefined') getSelectedAttachmentIDs();", message =>
			{
				using var messageArguments = message.Arguments.EnsureNotNull();
				var attachments = getAttachmentsFromAttachmentIds(messageArguments.GetString(0));
				// The new message window is created inside SafeBeginInvoke, the same way
				// ShowContextMenuMail shows its menu, not directly in the script reply callback.
				this.SafeBeginInvoke(() =>
				{
					var newMail = formSendMail.CreateNew();
					foreach (var attachment in attachments)
						newMail.AddAttachment(attachment);
					newMail.Show();
				});
			});

		private void menuItemCopyAttachments_Click(object sender, EventArgs e)
		{
			webBrowser.EvaluateJavaScript(@"if (typeof(getSelectedAttachmentIDs) !== 'undefined') getSelectedAttachmentIDs();", message =>
			{
				using var messageArguments = message.Arguments.EnsureNotNull();
				var attachmentIds = messageArguments.GetString(0);
				var attachments = getAttachmentsFromAttachmentIds(attachmentIds);
				var info = getMailDisplayInfoFromAttachmentIds(attachmentIds);
				var mail = info?.Mail;

				// The data object carries both the attachments and their message. The message is
				// null when the IDs resolve to no known message.
				var dataObj = MailAttachmentDataObject.Create(attachments, mail);

				try
				{
					Clipboard.SetDataObject(dataObj.AsIDataObject());
				}
				catch (System.Runtime.InteropServices.ExternalException)
				{
					// nothing we can do
				}
			});
		}

		private void menuItemRemove_Click(object sender, EventArgs e)
		{
			webBrowser.EvaluateJavaScript(@"if (typeof(getSelectedAttachmentIDs) !== 'undefined') getSelectedAttachmentIDs();", message =>
			{
                using var messageArguments = message.Arguments.EnsureNotNull();

				// EnsureNotNull hands removeAttachments a non-null ID string even when the page
				// returned nothing.
				removeAttachments(messageArguments.GetString(0).EnsureNotNull());
			});
		}

		private void menuItemSelectAll_Click(object sender, EventArgs e)
		{
			// The message id from menuAttachment.Tag is placed between single quotes inside the
			// script call.
			ExecuteJavaScriptWithTest(string.Format("selectAllAttachments('{0}');", menuAttachment.Tag as string));
		}

		private void menuItemOpenAllAttachments_Click(object sender, EventArgs e)
		{
			MailDisplayInfo info;
			// Acts on every attachment of the message in AttachmentIDs.Values, not on the
			// selection, and only after the user confirms with Yes.
			if (tryGetMail(menuAttachment.Tag as string, out info))
			{
				if (RenriVel.Common.UI.MessageBox.Show(GetDialogOwner(), Resources.UI.Controls_base.AreYouSureYouWantToOpenAllAttachemnts, 
					Resources.UI.Controls_base.OpenAllAttachments, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					RenriVel.UI.Mail.CommonOperations.OpenAttachments(GetDialogOwner(), info.AttachmentIDs.Values, info?.MailEnvelope.From.Address);
				}
			}
		}

		private async void menuItemSaveAllAttachments_Click(object sender, EventArgs e)
		{
			MailDisplayInfo info;
			if (tryGetMail(menuAttachment.Tag as string, out info))
			{
				// async void is needed here because this is an event handler, and it awaits the
				// whole save.
				await RenriVel.UI.Mail.CommonOperations.SaveAttachmentsAsync(GetDialogOwner(), info.AttachmentIDs.Values);
			}
		}
		#endregion

		#region Action Menu
		private void menuActions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Diagnostics.Debug.WriteLine("In ControlMessageDetail, menuJunkMail_Opening(sender, e)");

			MailDisplayInfo info;
			// contextMenuMailItem is set again on every opening, to the message's item or to null.
			// The other action handlers read it.
			if (tryGetMail(menuActions.Tag as string, out info))
			{
				var item = info.MailItem;

				if (item != null)
				{
					// Create meeting is disabled for messages whose headers mark them as calendar
					// invitations.
					menuItem_Actions_CreateMeetingFromMessage.Enabled = !ImipProcessor.IsImipByHeader(info.Mail);
					menuItem_Actions_Flag.Checked = item.Flagged;
					menuItem_Actions_Pin.Checked = item.IsPinned;
					menuItem_Actions_SaveAttachments.Enabled = info.AttachmentIDs.Count != 0;
				}

				contextMenuMailItem = item;
			}
			else
			{
				contextMenuMailItem = null;
			}

			// readOnlyFolder is false when there is no item.
			var readOnlyFolder = contextMenuMailItem?.Folder.IsReadOnly == true;

			// The junk and inbox moves exclude each other: the spam folder test picks which one is
			// shown.
			menuItem_Actions_MoveToJunk.Visible = contextMenuMailItem != null && !readOnlyFolder && !contextMenuMailItem.Folder.IsFolderSpamFolder();
			menuItem_Actions_MoveToInbox.Visible = contextMenuMailItem != null && !readOnlyFolder && contextMenuMailItem.Folder.IsFolderSpamFolder();
			// && binds tighter than ||, so the "\\Inbox" category check applies only to Gmail
			// all-mail or label folders. Archivable folders show the item without that check.
			menuItem_Actions_MoveToArchive.Visible = contextMenuMailItem != null && (contextMenuMailItem.Folder.IsArchivableFolder() || contextMenuMailItem.Folder.IsGmailAllOrLabelFolder() && contextMenuMailItem.CategoryNames.Contains("\\Inbox"));
				
			menuItem_Actions_Tag.RefreshState();

			// isSent is false when there is no item.
			var isSent = contextMenuMailItem?.Flags.HasFlag(MailFlags.Sent) == true;

			menuItem_Actions_SendLater.Visible = contextMenuMailItem?.CanChangeSendAfter == true && !readOnlyFolder;
			// Reply watching and resend are offered only for messages the user sent. Snooze is
			// offered only for the others.
			menuItem_Actions_WatchForReply.Visible = isSent && !readOnlyFolder;
			menuItem_Actions_Forward_Resend.Visible = isSent;
			// Unsnooze and its separator appear only for items that were snoozed at some point.
			menuItem_Actions_Snooze_Unsnooze.Visible = menuItem_Actions_Snooze_Separator2.Visible = contextMenuMailItem?.EverSnoozed == true && !readOnlyFolder;
			menuItem_Actions_Snooze.Visible = !isSent && !readOnlyFolder;

			// Open draft appears only for items carrying the Hidden flag.
			menuItem_Actions_OpenDraft.Visible = separator_Actions_OpenDraft.Visible = contextMenuMailItem?.Flags.HasFlag(MailFlags.Hidden) == true;
			// Chained assignment gives all of these the same value, so they are all shown only
			// when an item exists.
			menuItem_Actions_Flag.Visible		= menuItem_Actions_MarkAsRead.Visible	= menuItem_Actions_MarkAsUnread.Visible					=
			menuItem_Actions_Delete.Visible		= menuItem_Actions_MoveToFolder.Visible	= menuItem_Actions_CopyToFolder.Visible					=
			menuItem_Actions_Separator3.Visible	= menuItem_Actions_Format.Visible		= menuItem_Actions_SeparatorFormat.Visible				=
			menuItem_Actions_EditNote.Visible	= menuItem_Actions_Tag.Visible			= menuItem_Actions_Separator2.Visible = menuItem_Actions_Customize.Visible = contextMenuMailItem != null;
			// Collapse and expand all appear only when the view shows more than one message.
			menuItem_Actions_CollapseAll.Visible= menuItem_Actions_ExpandAll.Visible	= menuItem_Actions_Separator7.Visible					= contextMenuMailItem != null && allMessages.Count > 1;

			// These are enabled only outside read-only folders. With no item the same rule enables
			// them, but most of them are hidden by the visibility rules above.
			menuItem_Actions_Tag.Enabled		= menuItem_Actions_EditNote.Enabled		= menuItem_Actions_MoveToFolder.Enabled					=
			menuItem_Actions_Delete.Enabled		= menuItem_Actions_Flag.Enabled			= menuItem_Actions_Snooze.Enabled						= !readOnlyFolder;
			// With no item, IsUnread?. gives null, which is neither true nor false, so both mark
			// items are disabled.
			menuItem_Actions_MarkAsRead.Enabled	= !readOnlyFolder && contextMenuMailItem?.IsUnread == true;
			menuItem_Actions_MarkAsUnread.Enabled = !readOnlyFolder && contextMenuMailItem?.IsUnread == false;

			// With no item isSent is false, so the snooze rule above would show Snooze. This hides
			// it again, along with reply watching.
			if (contextMenuMailItem == null)
			{
				menuItem_Actions_Snooze.Visible = menuItem_Actions_WatchForReply.Visible = false;
			}

			// A null account is passed when there is no item. The result alone decides whether the
			// classification item is shown.
			if (Program.MailClassificationFeature.ReclassificationEnabledForAccount(contextMenuMailItem?.Account, false))
				menuItem_Actions_Classification.Visible = true;
			else
				menuItem_Actions_Classification.Visible = false;

			UpdateRulesMenuItem(menuItem_Actions_CreateRuleFromMessage, menuActions.Tag as string);

			// The label reads Edit when the item already has notes, and Add otherwise, which
			// includes the case with no item.
			menuItem_Actions_EditNote.Text = contextMenuMailItem != null && contextMenuMailItem.HasNotes ? Resources.UI.Controls_base.EditNote : Resources.UI.Controls_base.AddNote;
			menuItem_Actions_Translate.Visible = Program.Settings.EnableMessageTranslating && Program.LicensingManager.CanOfferTranslate() && contextMenuMailItem != null;
			// The AI reply items depend only on the build's features and the user setting, not on
			// the message.
			menuItem_Actions_Reply_ReplyWithAI.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence;
			menuItem_Actions_ReplyAll_ReplyWithAI.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence;
		}

		private void menuItem_Actions_EditNote_Click(object sender, EventArgs e)
		{
			MailDisplayInfo info;
			if (tryGetMail(menuActions.Tag as string, out info))
			{
				if (info.MailItem != null)
				{
					EditNote(info.MailItem);
				}
			}
		}

		/// <summary>
		/// Public, so a note can be edited for any item. The note form is owned by
		/// GetDialogOwner().
		/// </summary>
		public void EditNote(MailItem mail)
		{
			FormEditNote.Show(GetDialogOwner(), mail);
		}

		private void menuItem_Actions_Translate_Click(object sender, EventArgs e)
		{
			TranslateWithLanguageSelection(menuActions.Tag as string);
		}

		/// <summary>
		/// Times are computed again each time the drop-down opens, so the labels follow the current
		/// clock. Each item's text gets the time in parentheses, and its Tag holds that DateTime.
		/// </summary>
		private void menuItem_Actions_Snooze_DropDownOpening(object sender, EventArgs e)
		{
			//Later today
			DateTime? laterTodayNullable = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.LaterToday);

			// Later today is hidden when no such time is returned, as are the later this week and
			// weekend options below.
			if (laterTodayNullable == null)
			{
				menuItem_Actions_Snooze_LaterToday.Visible = false;
			}
			else
			{
				menuItem_Actions_Snooze_LaterToday.Visible = true;
				menuItem_Actions_Snooze_LaterToday.Text = Resources.UI.Reminders.SnoozeButtonLaterToday + " (" +
					DateTimeUtils.ToDayAndTimeFormatString(laterTodayNullable.Value) + ")";
				menuItem_Actions_Snooze_LaterToday.Tag = laterTodayNullable.Value;
			}

			//Tomorrow afternoon
			DateTime tomorrow = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow).GetValueOrDefault();
			menuItem_Actions_Snooze_Tomorrow.Text = Resources.UI.Reminders.SnoozeButtonTomorrow + " (" +
				DateTimeUtils.ToDayAndTimeFormatString(tomorrow) + ")";
			menuItem_Actions_Snooze_Tomorrow.Tag = tomorrow;

			//Later this week
			DateTime? laterThisWeekNullable = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.LaterThisWeek);

			if (laterThisWeekNullable == null)
			{
				menuItem_Actions_Snooze_LaterThisWeek.Visible = false;
			}
			else
			{
				menuItem_Actions_Snooze_LaterThisWeek.Visible = true;
				menuItem_Actions_Snooze_LaterThisWeek.Text = Resources.UI.Reminders.SnoozeButtonLaterThisWeek + " (" +
					DateTimeUtils.ToDayAndTimeFormatString(laterThisWeekNullable.Value) + ")";
				menuItem_Actions_Snooze_LaterThisWeek.Tag = laterThisWeekNullable.Value;
			}

			//This weekend
			DateTime? thisWeekendNullable = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.ThisWeekend);

			if (thisWeekendNullable == null)
			{
				menuItem_Actions_Snooze_ThisWeekend.Visible = false;
			}
			else
			{
				menuItem_Actions_Snooze_ThisWeekend.Visible = true;
				menuItem_Actions_Snooze_ThisWeekend.Text = Resources.UI.Reminders.SnoozeButtonThisWeekend + " (" +
					DateTimeUtils.ToDayAndTimeFormatString(thisWeekendNullable.Value) + ")";
				menuItem_Actions_Snooze_ThisWeekend.Tag = thisWeekendNullable.Value;
			}

			//Next week
			DateTime nextWeek = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.NextWeek).GetValueOrDefault();
			menuItem_Actions_Snooze_NextWeek.Text = Resources.UI.Reminders.SnoozeButtonNextWeek + " (" +
				DateTimeUtils.ToDayAndTimeFormatString(nextWeek) + ")";
			menuItem_Actions_Snooze_NextWeek.Tag = nextWeek;
		}
		#endregion
	}
}
