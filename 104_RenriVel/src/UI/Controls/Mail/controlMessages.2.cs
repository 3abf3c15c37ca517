/*
 * Connects the message list's context menus, filter menu, column menu and quick-text submenus to
 * shared mail operations. Most handlers read the current selection through
 * GetSelectedMessagesList, CurrentMessage, SelectedItems or a selection policy, return early when
 * there is nothing to act on, and hand the work to static helpers or to MoveToJunk, MoveToInbox,
 * Snooze and ChangeFilter. DropDownOpening handlers recompute visibility, check state, text and
 * Tag just before a submenu appears, and the click handlers that follow read those Tags back.
 * Filter items act as mutually exclusive toggles that either dismiss the active filter or replace
 * it with a single new Filter.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Utils;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application.Contact;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.HtmlOperations;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Security;
using RenriVel.UI;
using RenriVel.UI.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Contact;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.CommandPalette;
using RenriVel.Storage.Application.IM;
using RenriVel.Settings;

namespace RenriVel.UI.Controls.Mail
{
	public partial class controlMessages : RenriVel.UI.Controls.Mail.controlMessagesNonGenericParent, IControlWithPopup
	{
		/// <summary>
		/// The three junk submenu handlers differ only in the MoveToSpamType they pass; each passes
		/// true as the first argument.
		/// </summary>
		private void menuItem_Context_MoveToJunk_MoveToJunk_Click(object sender, System.EventArgs e)
		{
			MoveToJunk(true, MoveToSpamCommand.MoveToSpamType.JustMove);
		}
		private void menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click(object sender, System.EventArgs e)
		{
			MoveToJunk(true, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
		}
		private void menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click(object sender, System.EventArgs e)
		{
			MoveToJunk(true, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
		}
		/// <summary>
		/// Adds the selected senders' addresses to the user's filter rules without calling
		/// MoveToJunk, reusing the MoveAndBlacklistEmail type to pick address-level rather than
		/// domain-level rules.
		/// </summary>
		private void menuItem_Context_BlackListSender_Click(object sender, System.EventArgs e)
		{
			var messages = GetSelectedMessagesList();
			// A null or empty selection returns before any rule list is touched.
			if (messages == null || messages.Count == 0)
				return;

			MoveToSpamCommand.AddAddressesToBlackListRule(
				messages,
				MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail,
				Program.MailFilterManager.UserRules);
		}

		/// <summary>
		/// Same as the sender handler above, but MoveAndBlacklistDomain makes the rule match the
		/// sender's domain instead of the full address.
		/// </summary>
		private void menuItem_Context_BlackListSenderDomain_Click(object sender, System.EventArgs e)
		{
			var messages = GetSelectedMessagesList();
			if (messages == null || messages.Count == 0)
				return;

			MoveToSpamCommand.AddAddressesToBlackListRule(
				messages,
				MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain,
				Program.MailFilterManager.UserRules);
		}

		/// <summary>
		/// The group header items delegate to the context menu handlers, so both menus act on the
		/// same current selection.
		/// </summary>
		private void menuItem_GroupHeader_BlackListSender_Click(object sender, System.EventArgs e)
		{
			menuItem_Context_BlackListSender_Click(sender, e);
		}

		private void menuItem_GroupHeader_BlackListSenderDomain_Click(object sender, System.EventArgs e)
		{
			menuItem_Context_BlackListSenderDomain_Click(sender, e);
		}

		/// <summary>
		/// The plain move goes straight to CommonOperations with ParentForm as the owner window,
		/// while the submenu variants below go through MoveToInbox with a MoveToInboxType.
		/// </summary>
		private void menuItem_Context_MoveToInbox_Click(object sender, System.EventArgs e)
		{
			var messages = GetSelectedMessagesList();
			if (messages == null || messages.Count == 0)
				return;

			RenriVel.UI.Mail.CommonOperations.MoveMessagesToInbox(this.ParentForm, messages);
		}

		private void menuItem_Context_MoveToInbox_MoveToInbox_Click(object sender, System.EventArgs e)
		{
			MoveToInbox(true, MoveOutFromSpamCommand.MoveToInboxType.JustMove);
		}

		private void menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click(object sender, System.EventArgs e)
		{
			MoveToInbox(true, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
		}

		private void menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click(object sender, System.EventArgs e)
		{
			MoveToInbox(true, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);
		}

		private void messageDetail_CurrentMailChanged(object sender, System.EventArgs e)
		{
			// Keeps the list in step with the detail pane: when the detail shows a different mail,
			// the list's CurrentItem follows it. The Equals check skips the assignment when both
			// already point at the same item, and only MailItem instances are adopted.
			if (messageDetail != null && CurrentItem != null && !CurrentItem.Equals(messageDetail.CurrentMail))
			{
				// if is set explicitly in detail
				if (messageDetail.CurrentMail is MailItem selectedMailItem)
				{
					CurrentItem = selectedMailItem;
				}
			}
		}

		/// <summary>
		/// Builds the check state of the watch-for-reply submenu. The whole selection is inspected
		/// when there is no focused message or the focused item is itself selected; otherwise only
		/// the focused message counts.
		/// </summary>
		private void menuItem_Context_WatchForReply_DropDownOpening(object sender, System.EventArgs e)
		{
			var item = CurrentMessage;

			var notifyReplied = false;
			DateTime? notifyNotReplied = null;
			var multipleSelected = false;

			if (item == null || IsFocusedItemSelected)
			{
				var count = 0;

				foreach (var selectedItem in SelectedItems)
				{
					// notifyReplied turns true once any selected item has NotifyWhenReplied set,
					// while notifyNotReplied keeps the value of the last item seen with
					// NotifyWhenNotReplied set.
					if (!notifyReplied)
						notifyReplied |= selectedItem.NotifyWhenReplied != null;
					if (selectedItem.NotifyWhenNotReplied != null)
						notifyNotReplied = selectedItem.NotifyWhenNotReplied;

					++count;

					// Once more than one item has been seen and both settings are known, no
					// further item can change the check marks, so the scan stops early.
					if (count > 1 && notifyReplied && notifyNotReplied != null)
						break;

					// On reaching the 1000th item without both settings found, both are cleared
					// and the scan continues, so only items after the 1000th can set them again.
					// Example: with 1500 selected and only item 10 watched, the menu shows as not
					// watched.
					if (count == 1000)
					{
						notifyReplied = false;
						notifyNotReplied = null;
					}
				}

				// A single selected item is treated like a single message, so its current-setting
				// row can still appear below.
				if (count > 1)
				{
					multipleSelected = true;
				}
			}
			else
			{
				notifyReplied |= item.NotifyWhenReplied != null;
				notifyNotReplied = item.NotifyWhenNotReplied;
			}

			// The current-setting row is informational only; it is disabled and checked only when
			// a real date is stored.
			menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Enabled = false;

			menuItem_Context_WatchForReply_NotifyWhenReplied.Checked = notifyReplied;
			menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = notifyNotReplied == null;
			// A non-null default(DateTime) is treated as already notified: the row is not checked,
			// and its text below uses WatchForNotRepliedAlreadyNotified instead of a date.
			menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked = notifyNotReplied != null && notifyNotReplied != default(DateTime);

			// The separator and Stop Watching share one assignment and appear whenever either kind
			// of watch is active.
			menuItem_Context_WatchForReply_Separator1.Visible =
			menuItem_Context_WatchForReply_StopWatching.Visible = notifyReplied || notifyNotReplied != null;

			// With several items selected the stored time would belong to only one of them, so the
			// current-setting row is hidden.
			if (notifyNotReplied != null && !multipleSelected)
			{
				menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible =
				menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true;

				// The stored time is converted with ToLocalTime before it is formatted for
				// display.
				menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text = notifyNotReplied != default(DateTime)
					? DateTimeUtils.DateTimeToString2(notifyNotReplied.Value.ToLocalTime(), true)
					: RenriVel.Resources.UI.Forms.WatchForNotRepliedAlreadyNotified;
			}
			else
			{
				menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible =
				menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false;
			}
		}

		private void menuItem_Context_WatchForReply_Click(object sender, System.EventArgs e)
		{
			// The click toggles: if NotifyWhenReplied is already checked, the mode becomes
			// StopWatching.
			WatchForReply(!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked);
		}

		/// <summary>
		/// Collects items through the watch selection policy with deleted messages included, packs
		/// them with the mode and this control as owner, and hands off to
		/// CommonOperations.WatchForReply behind a LicensedFeatureGate without waiting for a
		/// result.
		/// </summary>
		public void WatchForReply(bool watchForReply)
		{
			// The input may choose to include orphan messages and deleted messages
			var items = WatchMailSelectionPolicies.GetSelectedItemsForWatchForReply(WatchMailSelectionPolicies.Watch(includeDeleted: true), this);

			var mode = watchForReply
				? WatchForReplyMode.StartWatching
				: WatchForReplyMode.StopWatching;

			var args = new WatchForReplyParams(items, mode)
			{
				OwnerWindow = this,
				SetNotificationFolderVisibility = ReplyNotificationFolderVisibilityHelper.SetVisible
			};

			// Fire and forget
			RenriVel.Common.CommonOperations.WatchForReply(args, new LicensedFeatureGate());
		}

		private void menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, System.EventArgs e)
		{
			// LaterToday is computed first, and the item is shown only when that time's Day equals
			// DateTime.UtcNow.Day. Only the day of month is compared, so a result that falls on
			// tomorrow hides the item.
			var time = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(
				RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday,
				default(DateTime));

			menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = (time.Day == DateTime.UtcNow.Day);
		}

		private void menuItem_Context_WatchForNotRepliedSetTime(object sender, System.EventArgs e)
		{
			// One handler serves every preset item. Comparing against the PickDateAndTime item
			// tells the helper whether to show a picker, and the item's Tag carries the preset.
			// Nothing happens unless the helper returns true.
			var menu = (ToolStripMenuItem)sender;
			if (RenriVel.UI.Mail.CommonOperations.TrySelectWatchForReplyTime(menu == menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, menu?.Tag, this, out var retVal))
			{
				WatchForNotRepliedReply(retVal);
			}
		}

		/// <summary>
		/// Mirrors WatchForReply, but passes the chosen notification time, which may be null,
		/// through WatchForNotRepliedParams.
		/// </summary>
		public void WatchForNotRepliedReply(DateTime? notificationTime)
		{
			// The input may choose to include orphan messages and deleted messages
			var items = WatchMailSelectionPolicies.GetSelectedItemsForWatchForReply(WatchMailSelectionPolicies.Watch(includeDeleted: true), this);

			var args = new WatchForNotRepliedParams(items, notificationTime)
			{
				OwnerWindow = this,
				SetNotificationFolderVisibility = ReplyNotificationFolderVisibilityHelper.SetVisible
			};

			// Fire and forget
			RenriVel.Common.CommonOperations.WatchForNotReplied(args, new LicensedFeatureGate());
		}

		private void menuItem_Context_WatchForReply_StopWatching_Click(object sender, System.EventArgs e)
		{
			StopWatchingForReply();
		}

		public void StopWatchingForReply()
		{
			// Unlike the watch methods, stopping gathers items through GetActionableItems with
			// these options rather than GetSelectedItemsForWatchForReply.
			var options = WatchMailSelectionPolicies.StopWatching(new MailSelectionOptions(false, false, false, false, null, -1, false));

			// Convert to a list because we're passing this to a fire and forget routine
			var items = GetActionableItems(options).ToList();

			var args = new StopWatchingParams(items)
			{
				HideNotificationFolderIfEmpty = ReplyNotificationFolderVisibilityHelper.HideIfEmpty
			};

			// Fire and forget
			RenriVel.Common.CommonOperations.StopWatching(args);
		}

		private void menuItem_Context_Snooze_DropDownOpening(object sender, System.EventArgs e)
		{
			// Each preset time is recomputed when the menu opens and stored in the item's Tag for
			// menuItem_Context_Snooze_Option_Click. LaterToday, LaterThisWeek and ThisWeekend are
			// hidden when the helper returns null.
			var time = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.LaterToday);

			if (time == null)
			{
				menuItem_Context_Snooze_LaterToday.Visible = false;
			}
			else
			{
				menuItem_Context_Snooze_LaterToday.Visible = true;
				menuItem_Context_Snooze_LaterToday.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.LaterToday)
					+ " (" + time.Value.ToDayAndTimeFormatString() + ")";
				menuItem_Context_Snooze_LaterToday.Tag = time.Value;
			}

			// Tomorrow is always shown; GetValueOrDefault maps a null result to default(DateTime),
			// which then appears in the text and the Tag.
			DateTime remindTomorrowDate = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow).GetValueOrDefault();

			menuItem_Context_Snooze_Tomorrow.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow)
				+ " (" + remindTomorrowDate.ToDayAndTimeFormatString() + ")";
			menuItem_Context_Snooze_Tomorrow.Tag = remindTomorrowDate;

			// The LaterThisWeek menu item is driven by the ThisEvening option, and its label text
			// comes from that option too.
			DateTime? remindThisEvening = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.ThisEvening);
			if (remindThisEvening == null)
			{
				menuItem_Context_Snooze_LaterThisWeek.Visible = false;
			}
			else
			{
				menuItem_Context_Snooze_LaterThisWeek.Visible = true;
				menuItem_Context_Snooze_LaterThisWeek.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.ThisEvening)
					+ " (" + remindThisEvening.Value.ToDayAndTimeFormatString() + ")";
				menuItem_Context_Snooze_LaterThisWeek.Tag = remindThisEvening.Value;
			}

			// Likewise, the ThisWeekend menu item is driven by the NextWeekend option.
			DateTime? remindNextWeekend = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.NextWeekend);
			if (remindNextWeekend == null)
			{
				menuItem_Context_Snooze_ThisWeekend.Visible = false;
			}
			else
			{
				menuItem_Context_Snooze_ThisWeekend.Visible = true;
				menuItem_Context_Snooze_ThisWeekend.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.NextWeekend)
					+ " (" + remindNextWeekend.Value.ToDayAndTimeFormatString() + ")";
				menuItem_Context_Snooze_ThisWeekend.Tag = remindNextWeekend.Value;
			}

			// NextWeek, like Tomorrow, is always shown and falls back to default(DateTime) when
			// the helper returns null.
			DateTime nextWeekDate = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.NextWeek).GetValueOrDefault();

			menuItem_Context_Snooze_NextWeek.Text = RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.NextWeek)
				+ " (" + nextWeekDate.ToDayAndTimeFormatString() + ")";
			menuItem_Context_Snooze_NextWeek.Tag = nextWeekDate;
		}

		private void menuItem_Context_Snooze_Option_Click(object sender, System.EventArgs e)
		{
			// Tags hold boxed DateTime values set at opening, and they unbox directly to
			// DateTime?. A null Tag gives a null snooze time.
			Snooze((DateTime?)((ToolStripMenuItem)sender)?.Tag);
		}

		private void menuItem_Context_Snooze_PickDateAndTime_Click(object sender, System.EventArgs e)
		{
			if (RenriVel.UI.Mail.CommonOperations.TrySelectSnoozeDateTime(this, out var snoozeTime))
			{
				Snooze(snoozeTime);
			}
		}

		private void menuItem_Context_SendLater_SendNow_Click(object sender, System.EventArgs e)
		{
			// A null selection returns early; an empty list simply sends nothing.
			var mailItems = GetSelectedMessagesList();
			if (mailItems == null)
				return;

			foreach (var message in mailItems)
			{
				// Only messages that allow it get their send time set to now; the others keep
				// their scheduled time.
				if (message.CanChangeSendAfter)
					BaseCommonOperations.ChangeSendDateTime(message, DateTime.UtcNow);
			}

			// Distinct makes each account's Send run once, however many selected messages share
			// it, and messages without an account are skipped.
			var accounts = mailItems.Select(i => i.Account).Where(a => a != null).Distinct();
			foreach (var account in accounts)
			{
				Program.AccountManager.Send(account);
			}
		}

		private void menuItem_Context_SendLater_ChangeDateTime_Click(object sender, System.EventArgs e)
		{
			// The dialog is shown before the selection is read, and the chosen local time is
			// converted to UTC. No send is started here; only the stored time changes.
			using (var dateForm = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.DelayedSend))
			{
				if (dateForm.ShowDialog(this) == DialogResult.OK)
				{
					var dateToRemind = dateForm.SelectedDate.ToUniversalTime();
					var mailItems = GetSelectedMessagesList();
					if (mailItems == null)
						return;

					foreach (var message in mailItems)
					{
						if (message.CanChangeSendAfter)
							BaseCommonOperations.ChangeSendDateTime(message, dateToRemind);
					}
				}
			}
		}

		private void menuStripFilterContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The shared opening logic receives a factory that builds a mail view for a folder
			// with default view modifiers.
			OnMenuStripFilterContext_Opening(
				menuStripFilterContext,
				menuItem_Filter_Tag,
				(folder, ct) => folder.CreateMailView(this, ct, ViewModifiers.Default));
		}

		private void menuItem_Filter_Flagged_Click(object sender, System.EventArgs e)
		{
			if (menuItem_Filter_Flagged.Checked)
			{	// To avoid being checked all other filters
				DismissFilter();
				return;
			}

			// Clearing every filter check before setting this one keeps at most one filter item
			// checked.
			ResetFilterContextChecked();
			menuItem_Filter_Flagged.Checked = true;

			// The flag filters differ only in the ItemFlags value they query and in the menu text
			// given to the Filter.
			var queryCondition = new ItemFlagsQuery(ItemFlags.Flagged);

			ChangeFilter(new Filter(queryCondition, sender.GetToolStripMenuItemExText()));
		}

		private void menuItem_Filter_Unread_Click(object sender, System.EventArgs e)
		{
			if (menuItem_Filter_Unread.Checked)
			{	// To avoid being checked all other filters
				DismissFilter();
				return;
			}

			ResetFilterContextChecked();
			menuItem_Filter_Unread.Checked = true;

			// Unread uses the shared UnreadAndNotSnoozedQuery instance instead of a flag query, so
			// snoozed unread mail is left out.
			var queryCondition = UnreadAndNotSnoozedQuery.Query;

			ChangeFilter(new Filter(queryCondition, sender.GetToolStripMenuItemExText()));
		}

		private void menuItem_Filter_WithAttachments_Click(object sender, System.EventArgs e)
		{
			if (menuItem_Filter_WithAttachments.Checked)
			{	// To avoid being checked all other filters
				DismissFilter();
				return;
			}

			ResetFilterContextChecked();
			menuItem_Filter_WithAttachments.Checked = true;

			var queryCondition = new ItemFlagsQuery(ItemFlags.HasAttachments);

			ChangeFilter(new Filter(queryCondition, sender.GetToolStripMenuItemExText()));
		}

		private void menuItem_Filter_Encrypted_Click(object sender, System.EventArgs e)
		{
			if (menuItem_Filter_Encrypted.Checked)
			{	// To avoid being checked all other filters
				DismissFilter();
				return;
			}

			ResetFilterContextChecked();
			menuItem_Filter_Encrypted.Checked = true;

			var queryCondition = new ItemFlagsQuery(ItemFlags.IsEncrypted);

			ChangeFilter(new Filter(queryCondition, sender.GetToolStripMenuItemExText()));
		}

		private void menuItem_Filter_Signed_Click(object sender, System.EventArgs e)
		{
			if (menuItem_Filter_Signed.Checked)
			{	// To avoid being checked all other filters
				DismissFilter();
				return;
			}

			ResetFilterContextChecked();
			menuItem_Filter_Signed.Checked = true;

			var queryCondition = new ItemFlagsQuery(ItemFlags.Signed);

			ChangeFilter(new Filter(queryCondition, sender.GetToolStripMenuItemExText()));
		}

		private void menuItem_Filter_TrackingPixel_Click(object sender, System.EventArgs e)
		{
			if (menuItem_Filter_TrackingPixel.Checked)
			{   // To avoid being checked all other filters
				DismissFilter();
				return;
			}

			ResetFilterContextChecked();
			menuItem_Filter_TrackingPixel.Checked = true;

			var queryCondition = new ItemFlagsQuery(ItemFlags.TrackingPixelDetected);

			ChangeFilter(new Filter(queryCondition, sender.GetToolStripMenuItemExText()));
		}

		private void menuItem_Filter_TagOption_CategoriesChanged(object sender, System.EventArgs e)
		{
			// Picking a tag category applies the filter through the shared categories handler,
			// with the Tag menu item as context.
			OnMenuItem_Filter_Tag_CategoriesChanged(menuItem_Filter_Tag, e);
		}

		private void menuItem_Filter_Invitations_Click(object sender, System.EventArgs e)
		{
			if (menuItem_Filter_Invitations.Checked)
			{   // To avoid being checked all other filters
				DismissFilter();
				return;
			}

			ResetFilterContextChecked();
			menuItem_Filter_Invitations.Checked = true;

			var queryCondition = new ItemFlagsQuery(ItemFlags.Imip);

			ChangeFilter(new Filter(queryCondition, sender.GetToolStripMenuItemExText()));
		}

		private void menuItem_Filter_Tag_Click(object sender, System.EventArgs e)
		{
			// The Tag item's own click only dismisses an active tag filter, after closing the
			// filter menu first; a tag filter is applied through the categories handler above.
			if (menuItem_Filter_Tag.Checked)
			{	// To avoid being checked all other filters
				menuStripFilterContext?.Close();
				DismissFilter();
			}
		}

		private void menuItem_Filter_WithNote_Click(object sender, EventArgs e)
		{
			if (menuItem_Filter_WithNote.Checked)
			{	// To avoid being checked all other filters
				DismissFilter();
				return;
			}

			ResetFilterContextChecked();
			menuItem_Filter_WithNote.Checked = true;

			var queryCondition = new ItemFlagsQuery(ItemFlags.HasNote);

			ChangeFilter(new Filter(queryCondition, sender.GetToolStripMenuItemExText()));
		}

		#region Avatar for Message
		private void AvatarMenuItem_Click(object sender, EventArgs e)
		{
			// The check is toggled first, and then the negation of the new check state is passed
			// to ChangeAvatarVisibility along with the behaviour handler.
			avatarMenuItem.Checked = !avatarMenuItem.Checked;
			AvatarUtils.ChangeAvatarVisibility(this, !avatarMenuItem.Checked, behaviourHandler as MailItemBehaviour);
		}

		#endregion

		private void menuItemPreview_DropDownOpening(object sender, System.EventArgs e)
		{
			// Checks the single entry whose int Tag equals the current PreviewMaxNumberOfLines.
			// Entries with non-int tags, and every entry when the handler is not a
			// MailItemBehaviour, end up unchecked.
			foreach (ToolStripMenuItem item in ((ToolStripMenuItem)sender)?.DropDownItems)
			{
				item.Checked = item.Tag is int && (int)item.Tag == (behaviourHandler as MailItemBehaviour)?.PreviewMaxNumberOfLines;
			}
		}

		protected override void menuColumns_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			base.menuColumns_Opening(sender, e);

			var folder = this.Folder as Folder;

			// Show Classifications only if tabs are enabled.
			bool showClassifications = folder != null && folder.SpecialType != SpecialFolderType.Outbox && !folder.Flags.HasFlag(FolderFlags.WriteOnly) && RenriVel.UI.Mail.Classification.CommonOperations.TabsEnabled;

			// The separator is shown when at least one of the entries under it is visible.
			previewSeparator.Visible = (DataGrid.MultiLine || showClassifications);

			classificationsMenuItem.Visible = showClassifications;

			// Avatar and preview settings apply only to the multi-line layout, so both entries are
			// hidden otherwise.
			avatarMenuItem.Visible = previewMenuItem.Visible = DataGrid.MultiLine;
			if (DataGrid.MultiLine)
			{
				// Avatar is checked only when the multi-line column config has a column named
				// "Avatar" and the handler shows avatars; without a MailItemBehaviour the check
				// state is left unchanged.
				ColumnItem test = ColumnConfigMultiline.Columns.Where(c => c.Name == "Avatar").FirstOrDefault();
				if (behaviourHandler is MailItemBehaviour handler)
					avatarMenuItem.Checked = test != null && handler.ShowAvatar;
			}
		}
		#region Preview menu

		private void menuItemPreview_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Preview entries carry their line count in an int Tag, and clicking one stores it on
			// the behaviour handler; other items are ignored.
			if (e.ClickedItem?.Tag is int index)
			{
				if (behaviourHandler is MailItemBehaviour handler)
					handler.PreviewMaxNumberOfLines = index;
			}
		}
		#endregion

		#region QuickText
		private void ReplyWithQuickTextsOpening(object sender, System.EventArgs e)
		{
			ReplyWithQuickTextsOpeningWithAction(RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyWithQuickText, sender);
		}

		private void ReplyAllWithQuickTextsOpening(object sender, System.EventArgs e)
		{
			ReplyWithQuickTextsOpeningWithAction(RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyAllWithQuickText, sender);
		}

		/// <summary>
		/// Rebuilds the submenu each time it opens so it lists the current quick texts, each bound
		/// to the given reply action. When there are none, a single disabled placeholder is added.
		/// </summary>
		private void ReplyWithQuickTextsOpeningWithAction(RenriVel.UI.Mail.CommonOperations.MailActionType action, object sender)
		{
			ToolStripMenuItemEx senderItem = sender as ToolStripMenuItemEx;
			if (senderItem == null)
				return;

			senderItem.DropDownItems.Clear();
			senderItem.DropDownItems.AddRange(Program.Snippets.QuickTextMenuItems(r => ReplyWithQuickText(action, r)));
			if (senderItem.DropDownItems.Count == 0)
			{
				var menuItem = new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.NoQuickTextFound);
				menuItem.Enabled = false;
				senderItem.DropDownItems.Add(menuItem);
			}
		}

		private void ReplyWithQuickText(RenriVel.UI.Mail.CommonOperations.MailActionType action, Storage.Application.Snippet.Snippet quickText)
		{
			// The chosen snippet travels as the only element of the extra-argument array to
			// PerformMailAction.
			PerformMailAction(true, action, null, null, true, new object[] { quickText });
		}
		#endregion
	}
}
