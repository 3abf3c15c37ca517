/*
 * Handles the mail form's toolbar buttons and context-menu items: reply watching, forwarding,
 * marking, junk and inbox moves, archiving, message format, printing, moving or copying to a
 * folder and flag toggling. The reply-watching handlers act on one target mail: storedMail when it
 * is set, otherwise the last conversation mail that already has NotifyWhenReplied. After a change,
 * every main mail form shows or hides its ReplyNotification special folder. The drop-down opening
 * handlers read the current state and set Checked, Visible and Text on the items just before the
 * menu appears. Most other handlers only pass a fixed action type to shared form methods.
 */
using RenriVel.UI.CommandPalette.Commands;
using RenriVel.Common.UI;
using Microsoft.Win32.SafeHandles;
using RenriVel.Licensing.Restrictions;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using static RenriVel.Reminders.Common;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;

namespace RenriVel.UI.Forms;

public partial class formMail
{
	/// <summary>
	/// Fills the context menu's watch-for-reply items. Without storedMail it combines every watched
	/// conversation mail, and two or more such mails hide the single current-setting entry. For
	/// example, with two watched mails where only the second has a not-replied time, the loop
	/// counts 2, stops, and shows the stop-watching item but not the current time.
	/// </summary>
	private void menuItem_Context_WatchForReply_DropDownOpening(object sender, EventArgs e)
	{
		bool isWatchForReply = false;
		DateTime? notifyWhenNotReplied = null;
		bool multipleDifferentAddinSettings = false;
		int counter = 0;
		if (this.storedMail != null)
		{
			isWatchForReply = storedMail.NotifyWhenReplied != null;
			if (storedMail.NotifyWhenNotReplied != null)
			{
				notifyWhenNotReplied = storedMail.NotifyWhenNotReplied;
			}
		}
		else
		{
			// With no stored mail, the state is read from the conversation mails that are watched
			// for a reply (NotifyWhenReplied set).
			IEnumerable<MailItem> enumerable = from m in getConversationMails()
				where m.NotifyWhenReplied.HasValue
				select m;
			// The query keeps only mails with NotifyWhenReplied, so each pass sets
			// isWatchForReply, and notifyWhenNotReplied keeps the last non-null time seen.
			foreach (MailItem item in enumerable)
			{
				isWatchForReply |= item.NotifyWhenReplied != null;
				if (item.NotifyWhenNotReplied != null)
				{
					notifyWhenNotReplied = item.NotifyWhenNotReplied;
				}
				counter++;
				// Scanning stops once more than one mail has been counted and a not-replied time
				// is known; counter is then above 1, so the entry is treated as mixed.
				if (counter > 1 && isWatchForReply && notifyWhenNotReplied.HasValue)
				{
					break;
				}
				// This runs only when none of the first 1000 mails had a not-replied time, because
				// a time would have triggered the break above first. It clears isWatchForReply,
				// and the next mail sets it again.
				if (counter == 1000)
				{
					isWatchForReply = false;
					notifyWhenNotReplied = null;
				}
			}
			if (counter > 1)
			{
				multipleDifferentAddinSettings = true;
			}
		}
		menuItem_Context_WatchForReply_NotifyWhenReplied.Checked = isWatchForReply;
		// "No notification" is checked whenever no not-replied time was found.
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = !notifyWhenNotReplied.HasValue;
		// default(DateTime) stands for a time that has already been notified. The entry stays
		// unchecked for it, and the text below shows WatchForNotRepliedAlreadyNotified instead of
		// a time.
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked = notifyWhenNotReplied.HasValue && notifyWhenNotReplied.Value != default(DateTime);
		// Stop watching and its separator appear when either kind of notification is set.
		menuItem_Context_WatchForReply_Separator1.Visible = (menuItem_Context_WatchForReply_StopWatching.Visible = isWatchForReply || notifyWhenNotReplied.HasValue);
		if (notifyWhenNotReplied.HasValue && !multipleDifferentAddinSettings)
		{
			menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = (menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true);
			DateTime? dateTime = notifyWhenNotReplied;
			DateTime defaultDate = default(DateTime);
			// The stored time is converted with ToLocalTime before it is formatted, so it is kept
			// as UTC.
			menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text = ((dateTime == defaultDate) ? Resources.UI.Forms.WatchForNotRepliedAlreadyNotified : DateTimeUtils.ToDayAndTimeFormatString(notifyWhenNotReplied.Value.ToLocalTime()));
		}
		else
		{
			menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = (menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false);
		}
	}

	/// <summary>
	/// The Checked state set when the context menu opened is read as the state before the click.
	/// Unchecked means start watching, and only that path checks the license restriction.
	/// </summary>
	private void menuItem_Context_WatchForReply_Click(object sender, EventArgs e)
	{
		if (!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked && Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.WatchForReply, true))
		{
			return;
		}
		// When the conversation has no watched mail, mailItem is null and no mail changes, but the
		// folder loop below still runs.
		MailItem mailItem = storedMail ?? getConversationMails().Where((MailItem m) => m.NotifyWhenReplied.HasValue).LastOrDefault();
		if (mailItem != null)
		{
			// Watching is stored as DateTime.MinValue, and stopping is stored as null.
			mailItem.NotifyWhenReplied = (menuItem_Context_WatchForReply_NotifyWhenReplied.Checked ? null : new DateTime?(DateTime.MinValue));
		}
		// Every main form that shows mail items gets the folder update, not only the one that
		// opened this form.
		IEnumerable<formMain> collection = UIUtils.FindMainForms(ItemType.Mail);
		foreach (formMain item in collection)
		{
			if (!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked)
			{
				item.ShowSpecialFolder(SpecialFolderType.ReplyNotification);
			}
			else
			{
				item.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
			}
		}
	}

	/// <summary>
	/// Computes the notify time for the None option from a default date. "Later today" is shown
	/// only when that time's day of the month matches today's day in UTC.
	/// </summary>
	private void menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, EventArgs e)
	{
		DateTime dateTime = default(DateTime);
		dateTime = (MailNotificationNotifyWhenNotRepliedOptions.None.GetNotifyTimeWhenNotRepliedFromOption(dateTime));
		menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = dateTime.Day == DateTime.UtcNow.Day;
	}

	/// <summary>
	/// Shared by the time items of both the context menu and the toolbar drop-down. The first
	/// argument is true only for the two pick-date-and-time items, and the item's Tag is passed as
	/// the chosen option.
	/// </summary>
	private void menuItem_Context_WatchForNotRepliedSetTime(object sender, EventArgs e)
	{
		ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
		if (!CommonOperations.TrySelectWatchForReplyTime(toolStripMenuItem == menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime || toolStripMenuItem == menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, toolStripMenuItem?.Tag, this, out DateTime? newNotifyTime))
		{
			// A false result means no time was chosen, so nothing changes.
			return;
		}
		// Only setting a time is checked against the license; clearing it with null is always
		// allowed.
		if (newNotifyTime.HasValue && Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.WatchForReply, true))
		{
			return;
		}
		MailItem mailItem = storedMail ?? getConversationMails().Where((MailItem m) => m.NotifyWhenReplied.HasValue).LastOrDefault();
		if (mailItem != null)
		{
			// A null time removes the not-replied notification from the target mail.
			mailItem.NotifyWhenNotReplied = newNotifyTime;
		}
		foreach (formMain item in UIUtils.FindMainForms(ItemType.Mail))
		{
			if (newNotifyTime.HasValue)
			{
				item.ShowSpecialFolder(SpecialFolderType.ReplyNotification);
			}
			else
			{
				item.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
			}
		}
	}

	private void menuItem_Context_WatchForReply_StopWatching_Click(object sender, EventArgs e)
	{
		MailItem mailItem = storedMail ?? getConversationMails().Where((MailItem m) => m.NotifyWhenReplied.HasValue).LastOrDefault();
		// The null-conditional call skips clearing when no target mail was found, but the folders
		// are still hidden if empty.
		mailItem?.ClearNotifications();
		foreach (formMain item in UIUtils.FindMainForms(ItemType.Mail))
		{
			item.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
		}
	}

	private void stripButton_WatchForReply_Click(object sender, EventArgs e)
	{
		// Runs the context-menu handler, so the toggle reads the context menu item's Checked
		// state, not the toolbar drop-down's.
		menuItem_Context_WatchForReply_Click(sender, e);
	}

	/// <summary>
	/// Same logic as the context-menu drop-down opening handler, applied to the toolbar drop-down's
	/// own items.
	/// </summary>
	private void stripButton_WatchForReply_DropDownOpening(object sender, EventArgs e)
	{
		bool isWatchForReply = false;
		DateTime? notifyWhenNotReplied = null;
		bool multipleDifferentAddinSettings = false;
		int counter = 0;
		if (this.storedMail != null)
		{
			isWatchForReply = storedMail.NotifyWhenReplied != null;
			if (storedMail.NotifyWhenNotReplied != null)
			{
				notifyWhenNotReplied = storedMail.NotifyWhenNotReplied;
			}
		}
		else
		{
			IEnumerable<MailItem> enumerable = from m in getConversationMails()
				where m.NotifyWhenReplied.HasValue
				select m;
			foreach (MailItem item in enumerable)
			{
				isWatchForReply |= item.NotifyWhenReplied != null;
				if (item.NotifyWhenNotReplied != null)
				{
					notifyWhenNotReplied = item.NotifyWhenNotReplied;
				}
				counter++;
				if (counter > 1 && isWatchForReply && notifyWhenNotReplied.HasValue)
				{
					break;
				}
				if (counter == 1000)
				{
					isWatchForReply = false;
					notifyWhenNotReplied = null;
				}
			}
			if (counter > 1)
			{
				multipleDifferentAddinSettings = true;
			}
		}
		menuItem_WatchForReply_NotifyWhenReplied.Checked = isWatchForReply;
		menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = !notifyWhenNotReplied.HasValue;
		menuItem_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked = notifyWhenNotReplied.HasValue && notifyWhenNotReplied.Value != default(DateTime);
		menuItem_WatchForReply_Separator1.Visible = (menuItem_WatchForReply_StopWatching.Visible = isWatchForReply || notifyWhenNotReplied.HasValue);
		if (notifyWhenNotReplied.HasValue && !multipleDifferentAddinSettings)
		{
			menuItem_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = (menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true);
			DateTime? dateTime = notifyWhenNotReplied;
			DateTime defaultDate = default(DateTime);
			menuItem_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text = ((dateTime == defaultDate) ? Resources.UI.Forms.WatchForNotRepliedAlreadyNotified : DateTimeUtils.ToDayAndTimeFormatString(notifyWhenNotReplied.Value.ToLocalTime()));
		}
		else
		{
			menuItem_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = (menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false);
		}
	}

	private void stripButton_Previous_Click(object sender, EventArgs e)
	{
		showPrevious(false);
	}

	private void stripButton_Next_Click(object sender, EventArgs e)
	{
		showNext(false);
	}

	private void menuItem_Forward_Forward_Click(object sender, EventArgs e)
	{
		PerformMailAction(CommonOperations.MailActionType.Forward);
	}

	private void stripButton_Forward_Click(object sender, EventArgs e)
	{
		PerformMailAction(CommonOperations.MailActionType.Forward);
	}

	private void menuItem_Forward_ForwardAsAttachment_Click(object sender, EventArgs e)
	{
		PerformMailAction(CommonOperations.MailActionType.ForwardAsAttachment);
	}

	private void menuItem_Forward_ForwardAsOriginal_Click(object sender, EventArgs e)
	{
		PerformMailAction(CommonOperations.MailActionType.ForwardAsOriginal);
	}

	private void menuItem_Forward_Resend_Click(object sender, EventArgs e)
	{
		PerformMailAction(CommonOperations.MailActionType.Resend);
	}

	/// <summary>
	/// Clicking the Mark button runs the first available plain menu item: one with no Tag that is
	/// not the clear-categories item. When none qualifies, the drop-down opens instead.
	/// </summary>
	private void stripButton_Mark_Click(object sender, EventArgs e)
	{
		bool clickDropDownMenuItem = false;
		foreach (ToolStripItem dropDownItem in stripButton_Mark.DropDownItems)
		{
			if (dropDownItem is ToolStripMenuItem && !(dropDownItem is ClearCategoriesToolStripItem) && dropDownItem.Tag == null && dropDownItem.Available)
			{
				dropDownItem.PerformClick();
				clickDropDownMenuItem = true;
				// Only the first matching item is clicked.
				break;
			}
		}
		if (!clickDropDownMenuItem)
		{
			stripButton_Mark.ShowDropDown();
		}
	}

	private void menuItem_Mark_FollowUp_Click(object sender, EventArgs e)
	{
		followUp();
	}

	private void menuItem_Mark_MarkAsRead_Click(object sender, EventArgs e)
	{
		markAsRead();
	}

	private void menuItem_Mark_MarkAsUnread_Click(object sender, EventArgs e)
	{
		markAsUnread();
	}

	private void menuItem_Mark_MoveToJunk_Click(object sender, EventArgs e)
	{
		moveToSpam();
	}

	private void menuItem_Mark_Junk_MoveToJunk_Click(object sender, EventArgs e)
	{
		moveToSpam(MoveToSpamCommand.MoveToSpamType.JustMove);
	}

	private void menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain_Click(object sender, EventArgs e)
	{
		moveToSpam(MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
	}

	private void menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail_Click(object sender, EventArgs e)
	{
		moveToSpam(MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
	}

	private void menuItem_Mark_MoveToInbox_Click(object sender, EventArgs e)
	{
		moveToInbox();
	}

	private void menuItem_Mark_Inbox_MoveToInbox_Click(object sender, EventArgs e)
	{
		moveToInbox(MoveOutFromSpamCommand.MoveToInboxType.JustMove);
	}

	private void menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain_Click(object sender, EventArgs e)
	{
		moveToInbox(MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);
	}

	private void menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail_Click(object sender, EventArgs e)
	{
		moveToInbox(MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
	}

	private void menuItem_Mark_MoveToArchive_Click(object sender, EventArgs e)
	{
		MoveToArchive();
	}

	/// <summary>
	/// Checks whichever format item matches the detail control's preferred format, so at most one
	/// of the two is checked.
	/// </summary>
	private void menuItem_Actions_Format_DropDownOpening(object sender, EventArgs e)
	{
		ControlMessageDetail.MessageFormatType preferredMessageFormat = controlMessageDetail1.GetPreferredMessageFormat();
		menuItem_Format_HTML.Checked = preferredMessageFormat == ControlMessageDetail.MessageFormatType.HTML;
		menuItem_Format_PlainText.Checked = preferredMessageFormat == ControlMessageDetail.MessageFormatType.PlainText;
	}

	private void menuItem_Format_HTML_Click(object sender, EventArgs e)
	{
		// Forces the detail control to redraw the message as HTML.
		controlMessageDetail1.ForceRefreshWithPreferredMessageFormat(ControlMessageDetail.MessageFormatType.HTML);
	}

	private void menuItem_Format_PlainText_Click(object sender, EventArgs e)
	{
		controlMessageDetail1.ForceRefreshWithPreferredMessageFormat(ControlMessageDetail.MessageFormatType.PlainText);
	}

	private void stripButton_FollowUp_Click(object sender, EventArgs e)
	{
		followUp();
	}

	private void stripButton_MarkAsRead_Click(object sender, EventArgs e)
	{
		markAsRead();
	}

	private void stripButton_MarkAsUnread_Click(object sender, EventArgs e)
	{
		markAsUnread();
	}

	private void stripButton_Print_Click(object sender, EventArgs e)
	{
		controlMessageDetail1.Print(true, true);
	}

	private void stripButton_MoveToArchive_Click(object sender, EventArgs e)
	{
		MoveToArchive();
	}

	private void stripButton_MoveToInbox_Click(object sender, EventArgs e)
	{
		moveToInbox();
	}

	private void stripButton_MoveToJunk_Click(object sender, EventArgs e)
	{
		moveToSpam();
	}

	private void stripButton_ForwardAsAttachment_Click(object sender, EventArgs e)
	{
		PerformMailAction(CommonOperations.MailActionType.ForwardAsAttachment);
	}

	private void stripButton_ForwardAsOriginal_Click(object sender, EventArgs e)
	{
		PerformMailAction(CommonOperations.MailActionType.ForwardAsOriginal);
	}

	private void stripButton_Resend_Click(object sender, EventArgs e)
	{
		PerformMailAction(CommonOperations.MailActionType.Resend);
	}

	private void stripButton_EditNote_Click(object sender, EventArgs e)
	{
		EditNote();
	}

	private void stripButton_CreateTaskFromMessage_Click(object sender, EventArgs e)
	{
		createTaskFromMessage();
	}

	private void stripButton_CreateEventFromMessage_Click(object sender, EventArgs e)
	{
		createMeetingFromMessage();
	}

	private void stripButton_CopyToFolder_Click(object sender, EventArgs e)
	{
		// move: false copies the items, and move: true moves them, unless only a single mail
		// outside the store is open.
		MoveOrCopyToFolder(move: false);
	}

	private void stripButton_MoveToFolder_Click(object sender, EventArgs e)
	{
		MoveOrCopyToFolder(move: true);
	}

	private void menuItem_Junk_MoveToJunk_Click(object sender, EventArgs e)
	{
		moveToSpam(MoveToSpamCommand.MoveToSpamType.JustMove);
	}

	private void menuItem_Junk_MoveToJunkAndBlacklistEmail_Click(object sender, EventArgs e)
	{
		moveToSpam(MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
	}

	private void menuItem_Junk_MoveToJunkAndBlacklistDomain_Click(object sender, EventArgs e)
	{
		moveToSpam(MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
	}

	private void menuItem_Inbox_MoveToInbox_Click(object sender, EventArgs e)
	{
		moveToInbox(MoveOutFromSpamCommand.MoveToInboxType.JustMove);
	}

	private void menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail_Click(object sender, EventArgs e)
	{
		moveToInbox(MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
	}

	private void menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain_Click(object sender, EventArgs e)
	{
		moveToInbox(MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);
	}

	/// <summary>
	/// The current folder is passed as the source, so a move out of a category's folder takes that
	/// category off the mails. Outside a Folder view there is no source folder.
	/// </summary>
	private void MoveOrCopyToFolder(bool move, Folder targetFolder = null)
	{
		// Stops when there is nothing to move or copy, for example an open conversation with no
		// mails.
		if (!TryGetMoveOrCopyItems(move, out var mails, out var copySingleMail))
		{
			return;
		}
		// When copySingleMail is true, the move flag is passed as false, so a mail that is not in
		// the store is always copied. The delegate does the actual copy into the chosen folder.
		CommonOperations.MoveOrCopyToFolder(this, mails, targetFolder, move && !copySingleMail, viewProvider as Folder, null, delegate(IReadOnlyList<MailItem> selectedMails, Folder folder, CancellationToken cancellationToken)
		{
			if (copySingleMail)
			{
				// Adds a new MailItem built from the open mail to the target folder.
				folder.MailItems.Add(new MailItem(mail), cancellationToken);
			}
			else
			{
				// Stored mails are copied in batches, one CopyRange call for each source folder
				// and its selected mails.
				selectedMails.ForEachFolder(delegate(Folder f, IReadOnlyList<MailItem> i)
				{
					f.MailItems.CopyRange(i, folder, cancellationToken);
				});
			}
		});
	}

	/// <summary>
	/// Picks the items in a fixed order: storedMail, then the conversation's mails, then the
	/// unstored mail. Only the last case sets copySingleMail. It returns false for an empty
	/// conversation or when none of the three is set.
	/// </summary>
	private bool TryGetMoveOrCopyItems(bool move, out List<MailItem> mails, out bool copySingleMail)
	{
		if (this.storedMail != null)
		{
			mails = new List<MailItem> { storedMail };
			copySingleMail = false;
			return true;
		}
		if (this.conversation != null)
		{
			mails = getConversationMails().ToList();
			copySingleMail = false;
			return mails.Count > 0;
		}
		if (this.mail != null)
		{
			// Wraps the open mail in a new MailItem so that it can go through the same list-based
			// operations.
			mails = new List<MailItem> { new MailItem(this.mail) };
			copySingleMail = true;
			return true;
		}
		mails = new List<MailItem>();
		copySingleMail = false;
		return false;
	}

	/// <summary>
	/// Toggles the flag by using the newest mail of the first ConversationId group as the current
	/// state. If that mail is flagged, every conversation mail is unflagged, folder by folder;
	/// otherwise only that newest mail is flagged. For example, with three mails whose newest is
	/// flagged, all three are unflagged; if it is not flagged, only the newest becomes flagged.
	/// </summary>
	private void toggleCategoryFlag()
	{
		List<MailItem> collection = getConversationMails().ToList();
		MailItem mailItem = collection.GroupBy((MailItem m) => m.DataObject.ConversationId).Select(delegate(IGrouping<ConversationId, MailItem> g)
		{
			IEnumerable<MailItem> source = g;
			// OrderByDescending on ReceivedDate followed by First picks the most recently received
			// mail in the group.
			return source.OrderByDescending((MailItem m) => m.ReceivedDate).First();
		}).FirstOrDefault();
		if (mailItem != null)
		{
			if (mailItem.Flagged)
			{
				collection.ForEachFolder(delegate(Folder f, IReadOnlyList<MailItem> i)
				{
					f.MailItems.UnFlag(i);
				});
			}
			else
			{
				mailItem.Flagged = true;
			}
		}
	}
}
