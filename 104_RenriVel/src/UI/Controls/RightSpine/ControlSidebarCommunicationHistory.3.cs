/*
 * Handles the communication history sidebar tab's context menu, its snooze and watch-for-reply
 * submenus, and its inline search box. Most handlers take the current selection from ActiveItems,
 * narrow it to mail with OfType, and pass the list to shared CommonOperations routines. Some
 * handlers skip an empty selection, while others pass the empty list on. Reply, forward and resend
 * commands all go through PerformMailAction with interactive set; the AI and quick-text variants
 * first work out an extra argument. Dropdown-opening handlers set menu text and Tag values just
 * before display, the matching click handlers read those Tags back, and showSearch and hideSearch
 * move focus between the search field and controlDataGrid.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Licensing;
using RenriVel.Licensing.Restrictions;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.AI;
using RenriVel.Reminders;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Snippet;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.UI.Tasks;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;

namespace RenriVel.UI.Controls.RightSpine
{
	public partial class ControlSidebarCommunicationHistory : ControlSidebarTab, ISidebarDatagridContainer, RenriVel.UI.Categories.ICategoryGroupEditable
	{
		private void menuItem_Context_Classification_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Only a click from a ToolStripMenuItem dropdown is handled, and the clicked entry
			// must carry a MailClassification in its Tag; any other item is ignored.
			if (sender is ToolStripMenuItem) {
				if (e.ClickedItem is ToolStripMenuItemEx toolStripMenuItemEx && toolStripMenuItemEx.Tag is MailClassification mailClassification) {
					IEnumerable<MailItem> enumerable = ActiveItems.OfType<MailItem>();
					if (enumerable.Any()) {
						// Modifier keys are read when the click is handled: Shift sets
						// breakMessageConversation and Alt sets invertMessageSelection, and both
						// are passed on to ReclassifyMessages.
						bool breakMessageConversation = Control.ModifierKeys.HasFlag(Keys.Shift);
						bool invertMessageSelection = Control.ModifierKeys.HasFlag(Keys.Alt);
						// Picking the classification that is already checked does nothing, unless
						// Shift is held. With Shift held, the call still goes through so the
						// conversation-breaking path can run.
						if (toolStripMenuItemEx.Checked && !breakMessageConversation) {
							return;
						}
						// Reclassification happens only if CanReclassifyMessagesFromContextMenu
						// allows it for this form and target classification. If it refuses, the
						// handler quietly does nothing.
						if (RenriVel.UI.Mail.Classification.CommonOperations.CanReclassifyMessagesFromContextMenu(ParentForm, mailClassification)) {
							RenriVel.UI.Mail.Classification.CommonOperations.ReclassifyMessages(ParentForm, null, enumerable, null, null, mailClassification, breakMessageConversation, invertMessageSelection);
						}
					}
				}
			}
		}

		private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.SelectAll();
		}

		private void menuItem_Context_ExpandAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.ExpandAll();
		}

		private void menuItem_Context_CollapseAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.CollapseAll();
		}

		private void menuItem_Context_Print_Click(object sender, EventArgs e)
		{
			// Printing takes every IMail in the selection, not just MailItem, and only runs when
			// at least one is selected.
			List<IMail> list = ActiveItems.OfType<IMail>().ToList();
			if (list.Count > 0) {
				MailPrinter.PrintMultiple(this, list, true);
			}
		}

		private void menuItem_Context_Reply_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.Reply);
		}

		private void menuItem_Context_ReplyAll_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.ReplyAll);
		}

		private void menuItem_Context_Forward_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.Forward);
		}

		private void menuItem_Context_ForwardAppended_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.ForwardWithCustomSetting);
		}

		private void menuItem_Context_ForwardAsAttachment_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.ForwardAsAttachment);
		}

		private void menuItem_Context_ForwardAsOriginal_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.ForwardAsOriginal);
		}

		private void menuItem_Context_Resend_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.Resend);
		}

		private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
		{
			// Moving, archiving and copying are handed to the tab's own moveToFolder,
			// moveToArchive and copyToFolder methods, which work from the current selection.
			moveToFolder();
		}

		private void menuItem_Context_MoveToArchive_Click(object sender, EventArgs e)
		{
			moveToArchive();
		}

		private void menuItem_Context_ShowMailHeader_Click(object sender, EventArgs e)
		{
			// Header and source views work on FocusedMail, the single focused message, and do
			// nothing when no message is focused.
			if (FocusedMail != null) {
				CommonOperations.ShowHeader(FocusedMail);
			}
		}

		private void menuItem_Context_ShowMailSource_Click(object sender, EventArgs e)
		{
			if (FocusedMail != null) {
				CommonOperations.ShowSource(FocusedMail);
			}
		}

		private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
		{
			copyToFolder();
		}

		private void menuItem_Context_Delete_Click(object sender, EventArgs e)
		{
			// Deletes the whole ActiveItems selection, not only mail, with the flag set to false.
			delete(ActiveItems, false);
		}

		private void menuItem_Context_Open_Click(object sender, EventArgs e)
		{
			// Both steps always run in this order, each with true: performOpenAction first, then
			// startChat.
			performOpenAction(true);
			startChat(true);
		}

		private async void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
		{
			List<MailItem> list = ActiveItems.OfType<MailItem>().ToList();
			// With exactly one mail item, the single-item SaveAsAsync overload is used. Zero or
			// several items use the collection overload; for example, two selected messages become
			// one call with a two-item list.
			if (list.Count == 1) {
				await CommonOperations.SaveAsAsync(((Control)this).FindForm(), list[0]);
			} else {
				await CommonOperations.SaveAsAsync((IWin32Window)((Control)this).FindForm(), (IEnumerable<MailItem>)list);
			}
		}

		private void menuItem_Context_Flag_Click(object sender, EventArgs e)
		{
			// Flag, Pin and the read-state commands pass the mail list even when it is empty. The
			// read-state calls ask for sync with withSync: true.
			CommonOperations.Flag(ActiveItems.OfType<MailItem>().ToList(), false);
		}

		private void menuItem_Context_Pin_Click(object sender, EventArgs e)
		{
			CommonOperations.Pin(ActiveItems.OfType<MailItem>().ToList(), false);
		}

		private void menuItem_Context_MarkAsRead_Click(object sender, EventArgs e)
		{
			CommonOperations.MarkAsRead(ActiveItems.OfType<MailItem>().ToList(), withSync: true);
		}

		private void menuItem_Context_MarkAsUnread_Click(object sender, EventArgs e)
		{
			CommonOperations.MarkAsUnread(ActiveItems.OfType<MailItem>().ToList(), withSync: true);
		}

		public void menuItem_Context_CreateMeetingFromMessage_Click(object sender, EventArgs e)
		{
			MailItem focusedMail = FocusedMail;
			if (focusedMail != null) {
				// The calendar folder comes from the message's mail account. If GetMailAccount
				// gives null, the default local account is used instead, and if no default
				// calendar folder is found, no event form opens.
				Folder defaultFolderCalendar = UIUtils.GetDefaultFolderCalendar(AccountUtils.GetMailAccount(focusedMail) ?? Program.AccountManager.DefaultLocalAccount);
				if (defaultFolderCalendar != null) {
					RenriVel.UI.Forms.formEvent.ShowEventForm(base.ParentForm, defaultFolderCalendar, focusedMail);
				}
			}
		}

		public void menuItem_Context_CreateTaskFromMessage_Click(object sender, EventArgs e)
		{
			MailItem focusedMail = FocusedMail;
			if (focusedMail != null) {
				// Works like the meeting command, but looks up the default task folder. A null
				// folder means no task form is shown.
				Folder defaultFolderTask = UIUtils.GetDefaultFolderTask(AccountUtils.GetMailAccount(focusedMail) ?? Program.AccountManager.DefaultLocalAccount);
				if (defaultFolderTask != null) {
					RenriVel.UI.Forms.formTask.ShowTaskForm(base.ParentForm, defaultFolderTask, focusedMail);
				}
			}
		}

		private void menuItem_Context_MoveToJunk_MoveToJunk_Click(object sender, EventArgs e)
		{
			MoveToJunk(fromContextMenu: true, MoveToSpamCommand.MoveToSpamType.JustMove);
		}

		private void menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click(object sender, EventArgs e)
		{
			MoveToJunk(fromContextMenu: true, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
		}

		private void menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click(object sender, EventArgs e)
		{
			MoveToJunk(fromContextMenu: true, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
		}

		/// <summary>
		/// All three junk menu items route here; only the MoveToSpamType differs. An empty mail
		/// selection skips the move.
		/// </summary>
		private void MoveToJunk(bool fromContextMenu, MoveToSpamCommand.MoveToSpamType type)
		{
			List<MailItem> list = ActiveItems.OfType<MailItem>().ToList();
			if (list != null && list.Count != 0) {
				CommonOperations.MoveToSpam(this, list, type);
			}
		}

		private void menuItem_Context_Snooze_DropDownOpening(object sender, EventArgs e)
		{
			// Every snooze label starts with this same five-space string.
			object obj = "     ";
			DateTime? snoozeTimeFromOption = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.LaterToday);
			// Later today can have no time, and then its item is hidden. When it has a time, the
			// label shows that time and Tag stores it for menuItem_Context_Snooze_Option_Click.
			if (snoozeTimeFromOption.HasValue) {
				((ToolStripItem)menuItem_Context_Snooze_LaterToday).Visible = true;
				((ToolStripItem)menuItem_Context_Snooze_LaterToday).Text = $"{obj}{RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.LaterToday)} ({snoozeTimeFromOption.Value.ToDayAndTimeFormatString()})";
				((ToolStripItem)menuItem_Context_Snooze_LaterToday).Tag = snoozeTimeFromOption.Value;
			} else {
				((ToolStripItem)menuItem_Context_Snooze_LaterToday).Visible = false;
			}
			// Tomorrow always stays visible. GetValueOrDefault turns a missing time into
			// DateTime.MinValue, and that value goes into both the label and the Tag.
			DateTime value = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow).GetValueOrDefault();
			((ToolStripItem)menuItem_Context_Snooze_Tomorrow).Text = $"{obj}{RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.Tomorrow)} ({value.ToDayAndTimeFormatString()})";
			((ToolStripItem)menuItem_Context_Snooze_Tomorrow).Tag = value;
			// Later this week follows the later-today pattern: it is hidden when no time comes
			// back, otherwise it is labelled and tagged with that time.
			DateTime? snoozeTimeFromOption2 = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.LaterThisWeek);
			if (snoozeTimeFromOption2.HasValue) {
				((ToolStripItem)menuItem_Context_Snooze_LaterThisWeek).Visible = true;
				((ToolStripItem)menuItem_Context_Snooze_LaterThisWeek).Text = $"{obj}{RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.LaterThisWeek)} ({snoozeTimeFromOption2.Value.ToDayAndTimeFormatString()})";
				((ToolStripItem)menuItem_Context_Snooze_LaterThisWeek).Tag = snoozeTimeFromOption2.Value;
			} else {
				((ToolStripItem)menuItem_Context_Snooze_LaterThisWeek).Visible = false;
			}
			// This weekend follows the same show-or-hide pattern, based on whether
			// GetSnoozeTimeFromOption returns a value.
			DateTime? snoozeTimeFromOption3 = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.ThisWeekend);
			if (snoozeTimeFromOption3.HasValue) {
				((ToolStripItem)menuItem_Context_Snooze_ThisWeekend).Visible = true;
				((ToolStripItem)menuItem_Context_Snooze_ThisWeekend).Text = $"{obj}{RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.ThisWeekend)} ({snoozeTimeFromOption3.Value.ToDayAndTimeFormatString()})";
				((ToolStripItem)menuItem_Context_Snooze_ThisWeekend).Tag = snoozeTimeFromOption3.Value;
			} else {
				((ToolStripItem)menuItem_Context_Snooze_ThisWeekend).Visible = false;
			}
			// Next week, like Tomorrow, is always shown and falls back to DateTime.MinValue when
			// no time is returned.
			DateTime value2 = RenriVel.Reminders.Common.GetSnoozeTimeFromOption(RenriVel.Reminders.Common.SnoozeOptions.NextWeek).GetValueOrDefault();
			((ToolStripItem)menuItem_Context_Snooze_NextWeek).Text = $"{obj}{RenriVel.Reminders.Common.GetSnoozeText(RenriVel.Reminders.Common.SnoozeOptions.NextWeek)} ({value2.ToDayAndTimeFormatString()})";
			((ToolStripItem)menuItem_Context_Snooze_NextWeek).Tag = value2;
			((ToolStripItem)menuItem_Context_Snooze_PickDateAndTime).Text = obj + Resources.UI.Reminders.SnoozeButtonPickDateAndTime;
		}

		private void menuItem_Context_Snooze_Option_Click(object sender, EventArgs e)
		{
			// The Tag set when the dropdown opened holds a boxed DateTime, so the cast gives the
			// snooze time back. A null sender or Tag becomes a null snoozeUntil.
			Snooze((DateTime?)((ToolStripItem)sender)?.Tag);
		}

		private void menuItem_Context_Snooze_PickDateAndTime_Click(object sender, EventArgs e)
		{
			DateTime? snoozeUntil;
			// Snooze runs only if the picker reports a selection, and the chosen value is passed
			// through unchanged.
			if (CommonOperations.TrySelectSnoozeDateTime(this, out snoozeUntil)) {
				Snooze(snoozeUntil);
			}
		}

		public void Snooze(DateTime? snoozeUntil)
		{
			// Applies to every mail item in ActiveItems; this tab is passed along as the owner.
			CommonOperations.Snooze(ActiveItems.OfType<MailItem>().ToList(), snoozeUntil, this);
		}

		private void menuItem_Context_WatchForReply_Click(object sender, EventArgs e)
		{
			// The Checked state of the NotifyWhenReplied item decides the direction. When it is
			// unchecked, this click turns watching on, and only that direction checks the
			// WatchForReply license restriction.
			if (!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked && Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.WatchForReply)) {
				return;
			}
			foreach (MailItem item in ActiveItems.OfType<MailItem>().ToList()) {
				// Turning on stores DateTime.MinValue in NotifyWhenReplied, and turning off stores
				// null.
				item.NotifyWhenReplied = (!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked ? new DateTime?(DateTime.MinValue) : default(DateTime?));
			}
			// Every main mail window is updated. Turning on shows the ReplyNotification special
			// folder, and turning off hides it only if it is empty.
			foreach (formMain item2 in UIUtils.FindMainForms(ItemType.Mail)) {
				if (!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked) {
					item2.ShowSpecialFolder(SpecialFolderType.ReplyNotification);
				} else {
					item2.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
				}
			}
		}

		private void menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, EventArgs e)
		{
			DateTime notifyTimeWhenNotRepliedFromOption = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday);
			((ToolStripItem)menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday).Visible = notifyTimeWhenNotRepliedFromOption.Day == DateTime.UtcNow.Day;
		}

		private void menuItem_Context_WatchForNotRepliedSetTime(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
			// The first argument is true only for the pick-date-and-time entry, and the clicked
			// entry's Tag is passed in. The license check applies only when a time was chosen, so
			// a null result, which clears the setting, is never restricted.
			if (CommonOperations.TrySelectWatchForReplyTime(toolStripMenuItem == menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, ((ToolStripItem)toolStripMenuItem)?.Tag, this, out var snoozeUntil) && (!snoozeUntil.HasValue || !Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.WatchForReply))) {
				foreach (MailItem item in ActiveItems.OfType<MailItem>().ToList()) {
					// The same chosen value, possibly null, is written to every selected mail
					// item.
					item.NotifyWhenNotReplied = snoozeUntil;
				}
				foreach (formMain item2 in UIUtils.FindMainForms(ItemType.Mail)) {
					if (snoozeUntil.HasValue) {
						item2.ShowSpecialFolder(SpecialFolderType.ReplyNotification);
					} else {
						item2.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
					}
				}
			}
		}

		private void menuItem_Context_WatchForReply_StopWatching_Click(object sender, EventArgs e)
		{
			foreach (MailItem item in ActiveItems.OfType<MailItem>().ToList()) {
				// ClearNotifications is called on each selected mail item. The special folder is
				// then hidden in each main window, but only if it is empty.
				item.ClearNotifications();
			}
			foreach (formMain item2 in UIUtils.FindMainForms(ItemType.Mail)) {
				item2.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
			}
		}

		private void menuItem_Context_EditNotes_Click(object sender, EventArgs e)
		{
			IEnumerable<MailItem> selectedMails = ActiveItems.OfType<MailItem>();
			// The lazy mail sequence is passed straight to FormEditNote.Show and is not copied
			// into a list first.
			FormEditNote.Show(this, selectedMails);
		}

		private void menuItem_Context_Reply_ReplyWithAI_Click(object sender, EventArgs e)
		{
			menuItem_ReplyWithAI(CommonOperations.MailActionType.ReplyWithAI, sender, e);
		}

		private void menuItem_Context_ReplyAll_ReplyWithAI_Click(object sender, EventArgs e)
		{
			menuItem_ReplyWithAI(CommonOperations.MailActionType.ReplyAllWithAI, sender, e);
		}

		private void menuItem_Context_Reply_ReplyWithPrompt_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.ReplyWithPrompt);
		}

		private void menuItem_Context_ReplyAll_ReplyWithPrompt_Click(object sender, EventArgs e)
		{
			PerformMailAction(interactive: true, CommonOperations.MailActionType.ReplyAllWithPrompt);
		}

		private void menuItem_ReplyWithAI(CommonOperations.MailActionType action, object sender, EventArgs e)
		{
			// The restriction check is told not to show its own promo dialog, because
			// zaltaVikLicenseSource.ShowAIFeatureRestrictedDialog is shown here instead, and then
			// the handler stops.
			if (Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.AI, showPromoDialog: false)) {
				zaltaVikLicenseSource.ShowAIFeatureRestrictedDialog(this);
				return;
			}
			if (!(sender is ToolStripMenuItemEx toolStripMenuItemEx)) {
				return;
			}
			string context = null;
			if (toolStripMenuItemEx.Tag is ReplyWithAI replyWithAI) {
				// Only ResolveWithSomeoneElse asks for a contact. If the dialog is cancelled, context stays
				// null and the reply is still drafted without it.
				if (replyWithAI == ReplyWithAI.ResolveWithSomeoneElse) {
					using formSelectContact selectContactForm = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, false);
					if (selectContactForm.ShowDialog() == DialogResult.OK && selectContactForm.SelectedContact != null) {
						ContactItem selectedContact = selectContactForm.SelectedContact;
						// A null DisplayName becomes an empty string, so context is never null
						// once a contact has been picked.
						context = selectedContact.Name.DisplayName ?? "";
						if (selectedContact.PrimaryEmail != null) {
							// A contact with DisplayName "A" and email "a@x" gives context "A
							// (a@x)". With no display name it gives " (a@x)".
							context += $" ({selectedContact.PrimaryEmail.Email})";
						}
					}
				}
			}
			// The menu entry's Tag, whether or not it is a ReplyWithAI value, is passed to
			// PerformMailAction together with the optional contact context.
			PerformMailAction(interactive: true, action, toolStripMenuItemEx.Tag, context);
		}

		private void ReplyWithQuickTextsOpening(object sender, EventArgs e)
		{
			ReplyWithQuickTextsOpeningWithAction(CommonOperations.MailActionType.ReplyWithQuickText, sender);
		}

		private void ReplyAllWithQuickTextsOpening(object sender, EventArgs e)
		{
			ReplyWithQuickTextsOpeningWithAction(CommonOperations.MailActionType.ReplyAllWithQuickText, sender);
		}

		private void ReplyWithQuickTextsOpeningWithAction(CommonOperations.MailActionType action, object sender)
		{
			if (!(sender is ToolStripMenuItemEx toolStripMenuItemEx)) {
				return;
			}
			// The submenu is cleared and rebuilt every time it opens, so older quick-text entries
			// do not pile up. Each new entry's callback captures the action, either reply or
			// reply-all.
			toolStripMenuItemEx.DropDownItems.Clear();
			toolStripMenuItemEx.DropDownItems.AddRange(Program.Snippets.QuickTextMenuItems((Snippet quickText) => ReplyWithQuickText(action, quickText)));
			// When there are no quick texts, a single disabled placeholder entry is added so the
			// submenu is not left empty.
			if (toolStripMenuItemEx.DropDownItems.Count == 0) {
				ToolStripMenuItemEx toolStripMenuItemEx2 = new ToolStripMenuItemEx(Resources.UI.Forms.NoQuickTextFound);
				toolStripMenuItemEx2.Enabled = false;
				toolStripMenuItemEx.DropDownItems.Add(toolStripMenuItemEx2);
			}
		}

		private void ReplyWithQuickText(CommonOperations.MailActionType action, Snippet quickText)
		{
			PerformMailAction(interactive: true, action, quickText);
		}

		/// <summary>
		/// Showing search makes the toolbar visible and puts focus in the search field. Later
		/// keystrokes depend on that focus.
		/// </summary>
		private void showSearch()
		{
			((Control)controlToolbar).Visible = true;
			((Control)controlSidebarSearch).Focus();
		}

		private void hideSearch()
		{
			((Control)controlToolbar).Visible = false;
			// Focus can only be given to the grid once it is visible. If it is hidden, focusing is
			// put off until its VisibleChanged event fires.
			if (((Control)controlDataGrid).Visible) {
				((Control)controlDataGrid).Focus();
			} else {
				((Control)controlDataGrid).VisibleChanged += controlDataGrid_VisibleChanged;
			}
		}

		/// <summary>
		/// The handler removes itself after focusing the grid, so the delayed focus happens once
		/// for each subscription.
		/// </summary>
		private void controlDataGrid_VisibleChanged(object sender, EventArgs e)
		{
			((Control)controlDataGrid).Focus();
			((Control)controlDataGrid).VisibleChanged -= controlDataGrid_VisibleChanged;
		}

		private void menuItem_Options_Search_Click(object sender, EventArgs e)
		{
			showSearch();
			Control parent = base.Parent;
			// Walks up the parent chain until it reaches a ControlSidebarBox, then expands that
			// box if it is collapsed so the search field can be seen.
			while (!(parent is ControlSidebarBox)) {
				parent = parent.EnsureNotNull().Parent;
			}
			if (parent is ControlSidebarBox controlSidebarBox && !controlSidebarBox.Expanded) {
				controlSidebarBox.Expand();
			}
		}

		private void controlSidebarSearch_Leave(object sender, EventArgs e)
		{
			// Leaving the search field hides it only when the field is empty. A field that still
			// holds filter text stays visible.
			if (((Control)controlSidebarSearch).Text == "") {
				hideSearch();
			}
		}

		private void controlSidebarSearch_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape clears the text, sets IsFiltered back to false and hides the search toolbar,
			// which moves focus to the grid.
			if (e.KeyCode == Keys.Escape) {
				((Control)controlSidebarSearch).Text = "";
				controlSidebarSearch.IsFiltered = false;
				hideSearch();
			}
		}

		private void controlSidebarSearch_FilterChanged(object sender, EventArgs e)
		{
			filter();
		}

		private void controlSidebarSearch_FilterClear(object sender, RenriVel.UI.Controls.TextBox.ControlSearchTextBox.FilterClearEventArgs e)
		{
			// The search bar is hidden only when the filter was cleared from the keyboard. filter
			// runs again for every clear reason.
			if (e.FilterClearReason == RenriVel.UI.Controls.TextBox.ControlSearchTextBox.FilterReason.ByKeyboard) {
				hideSearch();
			}
			filter();
		}

		private void controlDataGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Typing a letter or digit in the grid opens search and starts it with that character,
			// for example "a". ScrollToEnd with moveCaret puts the caret after it, so the next
			// keystrokes are added to the end.
			if (char.IsLetterOrDigit(e.KeyChar)) {
				showSearch();
				((Control)controlSidebarSearch).Text = e.KeyChar.ToString();
				controlSidebarSearch.IsFiltered = true;
				((RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox)controlSidebarSearch).ScrollToEnd(moveCaret: true);
			}
		}
	}
}
