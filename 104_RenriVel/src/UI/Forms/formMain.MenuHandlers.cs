/*
 * Menu and toolbar handlers for the main form. Most of them turn a click into a FormMainCommand,
 * plus an optional argument, and pass it to activeViewControl.PerformCommand; when no view is
 * active they do nothing. Several dropdowns are rebuilt each time they open: snooze options with
 * freshly computed times stored in each item's Tag, the quick-action list and the quick-text list.
 * Navigation handlers cast activeViewControl to a concrete mail, calendar or task view and act
 * only when the cast succeeds. The DropDown.Tag of the snooze and watch-for-reply buttons serves
 * as a flag: a boolean true there switches those buttons to their "already snoozed" or "already
 * watching" behavior.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.ErrorReporter;
using RenriVel.Interop;
using RenriVel.Licensing;
using RenriVel.Licensing.Restrictions;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.QuickActions;
using RenriVel.Reminders;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Snippet;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Folders;
using RenriVel.UI.Mail;
using RenriVel.UI.Shortcuts;
using RenriVel.UI.Themes;
using RenriVel.Utils;
using Microsoft.Extensions.DependencyInjection;
using WinApi;
using ColumnHeader = System.Windows.Forms.ColumnHeader;
using ToolStripMenuItemEx = RenriVel.Common.UI.Controls.ToolStripMenuItemEx;
using MailItem = RenriVel.Storage.Application.Mail.MailItem;
using Suggestion = RenriVel.UI.Controls.Suggestion;
using ReplyWithAI = RenriVel.Protocols.AI.ReplyWithAI;
using SnoozeOptions = RenriVel.Reminders.Common.SnoozeOptions;
using MailNotificationNotifyWhenNotRepliedOptions = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions;

namespace RenriVel.UI.Forms
{
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
        private void menuItem_ForwardAsAttachment_Click(object sender, EventArgs e)
        {
            // No argument is passed: each forward variant is chosen only by its FormMainCommand
            // value.
            activeViewControl?.PerformCommand(FormMainCommand.ForwardAsAttachment, null);
        }

        private void menuItem_ForwardAsOriginal_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.ForwardOriginal, null);
        }

        private void menuItem_Forward_Resend_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.Resend, null);
        }

        private void menuItem_Reply_ReplyAll_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.ReplyAll, null);
        }

        /// <summary>
        /// The clicked item's Tag carries the AI reply option forwarded to the view, so one handler
        /// serves every option item in the reply dropdown.
        /// </summary>
        private void menuItem_Reply_ReplyWithAI_Click(object sender, EventArgs e)
        {
            // Only a ToolStripMenuItemEx has the Tag this handler relies on; any other sender type
            // returns without sending a command.
            if (sender is not ToolStripMenuItemEx menuItem)
                return;

            activeViewControl?.PerformCommand(FormMainCommand.ReplyWithAI, menuItem.Tag);
        }

        private void menuItem_Reply_ReplyWithPrompt_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.ReplyWithPrompt, null);
        }

        /// <summary>
        /// Sends the same command as menuItem_Reply_ReplyWithPrompt_Click; the Actions menu and the
        /// reply dropdown keep separate handlers that behave identically.
        /// </summary>
        private void menuItem_Actions_Reply_ReplyWithPrompt_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.ReplyWithPrompt, null);
        }

        /// <summary>
        /// Reply-all counterpart of menuItem_Reply_ReplyWithAI_Click: the option still comes from
        /// the menu item's Tag.
        /// </summary>
        private void menuItem_ReplyAll_ReplyWithAI_Click(object sender, EventArgs e)
        {
            if (sender is not ToolStripMenuItemEx menuItem)
                return;

            activeViewControl?.PerformCommand(FormMainCommand.ReplyAllWithAI, menuItem.Tag);
        }

        private void menuItem_ReplyAll_ReplyWithPrompt_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.ReplyAllWithPrompt, null);
        }

        private void stripButton_ReplyWithAI_Click(object sender, EventArgs e)
        {
            // Toolbar buttons have no option list, so they always use ReplyWithAI.Reply.
            activeViewControl?.PerformCommand(FormMainCommand.ReplyWithAI, ReplyWithAI.Reply);
        }

        /// <summary>
        /// Reply-all counterpart of stripButton_ReplyWithAI_Click, with the same fixed
        /// ReplyWithAI.Reply argument.
        /// </summary>
        private void stripButton_ReplyAllWithAI_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.ReplyAllWithAI, ReplyWithAI.Reply);
        }

        private void menuItem_Actions_ReplyAll_ReplyWithPrompt_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.ReplyAllWithPrompt, null);
        }

        private void menuItem_Mark_FollowUp_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.FollowUp, null);
        }

        private void menuItem_Mark_MarkAsRead_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MarkAsRead, null);
        }

        private void menuItem_Mark_MarkAsUnread_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MarkAsUnread, null);
        }

        /// <summary>
        /// Passes null instead of a MoveToSpamType, unlike the Junk submenu items below, so the
        /// view control decides how a plain move-to-junk is handled.
        /// </summary>
        private void menuItem_Mark_MoveToJunk_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToJunk, null);
        }

        /// <summary>
        /// The Mark_Junk_* handlers and the Junk_* handlers further down form two menus that send
        /// the same three MoveToSpamType values.
        /// </summary>
        private void menuItem_Mark_Junk_MoveToJunk_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToJunk, MoveToSpamCommand.MoveToSpamType.JustMove);
        }

        private void menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToJunk, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
        }

        private void menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToJunk, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
        }

        /// <summary>
        /// As with MoveToJunk, the top-level item passes null, while the Inbox submenu items pass
        /// an explicit MoveToInboxType.
        /// </summary>
        private void menuItem_Mark_MoveToInbox_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToInbox, null);
        }

        private void menuItem_Mark_Inbox_MoveToInbox_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToInbox, MoveOutFromSpamCommand.MoveToInboxType.JustMove);
        }

        private void menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToInbox, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);
        }

        private void menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToInbox, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
        }

        private void menuItem_Mark_MoveToArchive_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToArchive, null);
        }

        private void menuItem_Junk_MoveToJunk_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToJunk, MoveToSpamCommand.MoveToSpamType.JustMove);
        }

        private void menuItem_Junk_MoveToJunkAndBlacklistEmail_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToJunk, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
        }

        private void menuItem_Junk_MoveToJunkAndBlacklistDomain_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToJunk, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
        }

        private void menuItem_Inbox_MoveToInbox_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToInbox, MoveOutFromSpamCommand.MoveToInboxType.JustMove);
        }

        private void menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToInbox, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
        }

        private void menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.MoveToInbox, MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);
        }

        /// <summary>
        /// Rebuilds the snooze option texts and Tags on every opening, so the displayed times
        /// reflect the current clock. Each option's Tag receives the DateTime that
        /// menuItem_Snooze_Option_Click later passes to the view.
        /// </summary>
        private void stripButton_Snooze_DropDownOpening(object sender, EventArgs e)
        {
            string prefix = string.Empty;

            // The `is true` pattern matches only a boolean true; null, false or any other object
            // leaves the prefix empty.
            if (stripButton_Snooze.DropDown.Tag.EnsureNotNull() is true)
            {
                // is snoozed
                prefix = Resources.UI.Forms.SnoozeUntilToolbarPrefixForSnoozedItems + " ";
            }

            // Later today
            DateTime? laterToday = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.LaterToday);
            // An option whose time comes back null is hidden rather than shown without a time.
            if (laterToday == null)
            {
                menuItem_Snooze_LaterToday.Visible = false;
            }
            else
            {
                // Visible must be set back to true because an earlier opening may have hidden this
                // item.
                menuItem_Snooze_LaterToday.Visible = true;
                menuItem_Snooze_LaterToday.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.LaterToday)} ({laterToday.Value.ToDayAndTimeFormatString()})";
                menuItem_Snooze_LaterToday.Tag = laterToday.Value;
            }

            // Tomorrow
            DateTime tomorrow = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.Tomorrow) ?? default;
            // Tomorrow is never hidden; if GetSnoozeTimeFromOption returns null, the ?? default
            // above falls back to default(DateTime), and that value is both displayed and stored
            // in Tag.
            menuItem_Snooze_Tomorrow.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.Tomorrow)} ({tomorrow.ToDayAndTimeFormatString()})";
            menuItem_Snooze_Tomorrow.Tag = tomorrow;

            // Later this week
            DateTime? later = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.LaterThisWeek);
            if (later == null)
            {
                menuItem_Snooze_LaterThisWeek.Visible = false;
            }
            else
            {
                // Re-shown for the same reason as LaterToday: a previous opening may have hidden
                // it.
                menuItem_Snooze_LaterThisWeek.Visible = true;
                menuItem_Snooze_LaterThisWeek.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.LaterThisWeek)} ({later.Value.ToDayAndTimeFormatString()})";
                menuItem_Snooze_LaterThisWeek.Tag = later.Value;
            }

            // This weekend
            DateTime? weekend = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.ThisWeekend);
            if (weekend == null)
            {
                menuItem_Snooze_ThisWeekend.Visible = false;
            }
            else
            {
                // Same show-and-fill steps as the other optional entries, with the weekend time
                // also kept in Tag.
                menuItem_Snooze_ThisWeekend.Visible = true;
                menuItem_Snooze_ThisWeekend.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.ThisWeekend)} ({weekend.Value.ToDayAndTimeFormatString()})";
                menuItem_Snooze_ThisWeekend.Tag = weekend.Value;
            }

            // Next week
            DateTime nextWeek = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.NextWeek) ?? default;
            // Like Tomorrow, Next week is always shown, with default(DateTime) standing in for a
            // null result.
            menuItem_Snooze_NextWeek.Text = $"{prefix}{Reminders.Common.GetSnoozeText(SnoozeOptions.NextWeek)} ({nextWeek.ToDayAndTimeFormatString()})";
            menuItem_Snooze_NextWeek.Tag = nextWeek;

            // Pick date and time...
            menuItem_Snooze_PickDateAndTime.Text = prefix + Resources.UI.Reminders.SnoozeButtonPickDateAndTime;


            // A view that does not implement IItemsViewControlWithSnooze yields null, which is not
            // true, so the unsnooze entries stay hidden.
            if ((activeViewControl as IItemsViewControlWithSnooze)?.SelectedItemsEverSnoozed() == true)
            {
                menuItem_Snooze_SeparatorUnsnooze.Visible = true;
                menuItem_Snooze_Unsnooze.Visible = true;
            }
            else
            {
                menuItem_Snooze_SeparatorUnsnooze.Visible = false;
                menuItem_Snooze_Unsnooze.Visible = false;
            }
        }


        /// <summary>
        /// Clicking the button body snoozes to tomorrow when the selection is not flagged as
        /// snoozed; when it is flagged, p stays null and the command is sent without a time.
        /// </summary>
        private void stripButton_Snooze_Click(object sender, EventArgs e)
        {
            object? p = null;
            if (stripButton_Snooze.DropDown.Tag.EnsureNotNull() is not true)
            {
                p = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.Tomorrow);
            }

            activeViewControl?.PerformCommand(FormMainCommand.Snooze, p);
        }


        /// <summary>
        /// When the QuickActions feature flag is off, it returns before touching the dropdown, so
        /// the items are neither cleared nor rebuilt.
        /// </summary>
        private void stripButton_QuickActions_DropDownOpening(object sender, EventArgs e)
        {
            if (!(BrandingUtils.Features).HasFlag(ApplicationFeatures.QuickActions))
                return;

            // SuspendLayout and ResumeLayout bracket the clear-and-refill so the dropdown lays out
            // once instead of once per added item.
            stripButton_QuickActions.SuspendLayout();


            // Prepare menu items
            stripButton_QuickActions.DropDown.Items.Clear();

            IEnumerable<IQuickAction> quckActions = Program.QuickActionsManager.GetQuickActions();

            // The separator is added only when at least one quick action exists, so an empty list
            // shows only the manage entry, with no separator above it.
            if (quckActions.Any())
            {
                // We have some quick actions
                foreach (var qa in quckActions)
                {
                    // Since C# 5 each foreach iteration has its own qa, so every item's lambda
                    // sends the quick action it was created for.
                    ToolStripMenuItemEx item = new ToolStripMenuItemEx(qa.Name, null,
                    (_, _) => activeViewControl?.PerformCommand(FormMainCommand.QuickAction, qa));

                    // The shortcut text is shown only when the sequence is reported valid;
                    // otherwise the item has no shortcut display.
                    string? shortcutString = ShortcutManager.GetSequenceString(qa.Shortcut, out var valid);
                    if (valid)
                    {
                        item.ShortcutKeyDisplayString = shortcutString;
                    }

                    stripButton_QuickActions.DropDown.Items.Add(item);
                }
                stripButton_QuickActions.DropDown.Items.Add(new ToolStripSeparator());
            }

            // The manage entry simply clicks menuItem_QuickActions, so it runs whatever that
            // main-menu item's handler does.
            stripButton_QuickActions.DropDown.Items.Add(new ToolStripMenuItemEx(Resources.UI.Forms.ManageQuickActionsStripButtonItem, null,
                (_, _) => menuItem_QuickActions.PerformClick()));

            stripButton_QuickActions.ResumeLayout();
        }


        private void stripButton_QuickActions_Click(object sender, EventArgs e)
        {
            // Opening the dropdown raises DropDownOpening, which rebuilds the list before it
            // appears.
            stripButton_QuickActions.ShowDropDown();
        }

        private void stripButton_EditNote_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.Edit, null);
            // The enabled state of the toolbar buttons is refreshed after the edit command, since
            // the command can change which actions apply.
            updateButtonsEnabledState();
        }

        /// <summary>
        /// Acts only on the mail view. The button is disabled while the summary is awaited so that
        /// repeated clicks do not start overlapping summaries.
        /// </summary>
        private async void stripButton_SummarizeMessage_Click(object sender, EventArgs e)
        {
            if (activeViewControl is ControlMainViewMail controlMainViewMail)
            {
                ControlMailDetail detail = controlMainViewMail.MessageDetail;
                stripButton_SummarizeMessage.Enabled = false;
                await detail.SummarizeSelectedMessage();
                stripButton_SummarizeMessage.Enabled = true;
            }
        }

        /// <summary>
        /// When the selection was never snoozed, this picks a default time: Later today if that
        /// option yields one, else Tomorrow, else default(DateTime). When the selection was snoozed
        /// before, null is sent.
        /// </summary>
        private void menuItem_Snooze_Click(object sender, EventArgs e)
        {
            DateTime? snoozeTime = null;

            if ((activeViewControl as IItemsViewControlWithSnooze)?.SelectedItemsEverSnoozed() != true)
            {
                snoozeTime = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.LaterToday);
                // ??= assigns only when LaterToday gave null, so a non-null Later today time is
                // kept.
                snoozeTime ??= Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.Tomorrow) ?? default;
            }

            activeViewControl?.PerformCommand(FormMainCommand.Snooze, snoozeTime);
        }

        private void menuItem_Snooze_Option_Click(object sender, EventArgs e)
        {
            // The Tag is the DateTime stored by stripButton_Snooze_DropDownOpening; the cast
            // throws InvalidCastException if the sender is not a ToolStripItem.
            activeViewControl?.PerformCommand(FormMainCommand.Snooze, ((ToolStripItem)sender).Tag);
        }

        private void menuItem_Snooze_PickDateAndTime_Click(object sender, EventArgs e)
        {
            // The command is sent only when the date-time selection reports success; a cancelled
            // choice sends nothing.
            if (CommonOperations.TrySelectSnoozeDateTime(this, out DateTime? snoozeTime))
            {
                activeViewControl?.PerformCommand(FormMainCommand.Snooze, snoozeTime);
            }
        }

        private void stripButton_WatchForReply_Click(object sender, EventArgs e)
        {
            // The button toggles: when the flag is true it stops watching, otherwise it starts
            // watching.
            if (stripButton_WatchForReply.DropDown.Tag.EnsureNotNull() is true)
            {
                activeViewControl?.PerformCommand(FormMainCommand.StopWatching, null);
            }
            else
            {
                activeViewControl?.PerformCommand(FormMainCommand.WatchForReply, null);
            }
        }

        private void menuItem_WatchForReply_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.WatchForReply, null);
        }

        private void menuItem_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, EventArgs e)
        {
            // Shows the Later today item only when the next-week notify time has the same
            // day-of-month as the current UTC time; only the Day component is compared, not month
            // or year.
            DateTime nextWeek = Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(MailNotificationNotifyWhenNotRepliedOptions.NextWeek, default);

            menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = nextWeek.Day == DateTime.UtcNow.Day;
        }

        private void menuItem_WatchForNotRepliedSetTime(object sender, EventArgs e)
        {
            var senderAsToolStripItem = ((System.Windows.Forms.ToolStripMenuItem)sender);

            // The first argument is true only for the two PickDateAndTime items (Actions menu and
            // dropdown); the item's Tag is passed along as well, and the command is sent only when
            // selection succeeds.
            if (CommonOperations.TrySelectWatchForReplyTime(senderAsToolStripItem == menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime || senderAsToolStripItem == menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime, senderAsToolStripItem?.Tag, this, out DateTime? dateTime))
            {
                activeViewControl?.PerformCommand(FormMainCommand.WatchForNotReplied, dateTime);
            }
        }

        private void menuItem_WatchForReply_StopWatching_Click(object sender, EventArgs e)
        {
            activeViewControl?.PerformCommand(FormMainCommand.StopWatching, null);
        }

        private void menuItem_Actions_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, EventArgs e)
        {
            // Mirrors the dropdown version above for the Actions menu's own Later today item.
            DateTime nextWeek = Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(MailNotificationNotifyWhenNotRepliedOptions.NextWeek, default);

            menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = nextWeek.Day == DateTime.UtcNow.Day;
        }

        private void menuItem_Go_QuickSwitch_Click(object sender, EventArgs e)
        {
            // Chat views get contact suggestions; other views get the folder provider, whose
            // lambda reads activeControlFolders when it is queried rather than when the dialog is
            // built. The dialog title is the menu text without its mnemonic, or empty if that
            // yields null.
            using (formQuickSelect qs = new formQuickSelect(activatedItemType == DisplayItemType.Chat ?
                QuickSwitchChatSuggestion
                : CreateQuickSwitchSuggestionProvider(() => activeControlFolders),
                ((ToolStripItem)menuItem_Go_QuickSwitch).Text.RemoveMnemonic() ?? string.Empty, MultiResImageResources.Folder))
            {

                var dr = qs.ShowDialog(this);
                if (dr == DialogResult.OK)
                {
                    // The result is handled by its type: a Folder selects that folder, and a
                    // ContactItem selects that contact only in a chat folder control. Since a
                    // value has one type, at most one of the two OK branches acts.
                    if (qs.SelectedValue is Folder folder)
                        if (activeControlFolders != null)
                            activeControlFolders.SelectedFolder = folder;

                }
                if (dr == DialogResult.OK)
                {
                    if (qs.SelectedValue is Storage.Application.Contact.ContactItem item)
                        if (activeControlFolders is controlChatFolders folder)
                            folder.SelectContact(item);
                }
            }
        }

        /// <summary>
        /// Returns no suggestions unless the folder control is a chat control. Nodes are
        /// force-loaded first so Contacts is populated. Matching is a case-insensitive substring
        /// test on FileAs, keeping the first 10 matches in Contacts order with score 0; for example
        /// "an" matches both "Anna" and "Dan".
        /// </summary>
        private Suggestion[] QuickSwitchChatSuggestion(string text)
        {
            if (activeControlFolders is not controlChatFolders folders)
                return [];

            folders.ForceLoadNodes();

            return folders.Contacts
                .Where(f => f.FileAs.Contains(text, StringComparison.CurrentCultureIgnoreCase))
                .Take(10)
                .Select(c => new Suggestion(c.FileAs, null, c, 0d))
                .ToArray();
        }

        internal void menuItem_Go_Next_Message_Click(object sender, EventArgs e)
        {
            // These navigation handlers act only on the mail view and do nothing in calendar, task
            // or chat views.
            ControlMainViewMail? controlMail = activeViewControl as ControlMainViewMail;

            if (controlMail == null)
                return;

            controlMail.DataGrid.SelectNext();
        }

        internal void menuItem_Go_Next_UnreadMessage_Click(object sender, EventArgs e)
        {
            ControlMainViewMail? controlMail = activeViewControl as ControlMainViewMail;

            if (controlMail == null)
                return;

            // The predicate accepts unread MailItem and unread ConversationItem rows and skips
            // every other row; its first parameter is ignored.
            controlMail.DataGrid.SelectNext((_, o) => (o is MailItem && ((MailItem)o).IsUnread) || (o is ConversationItem && ((ConversationItem)o).IsUnread));
        }

        internal void menuItem_Go_Previous_Message_Click(object sender, EventArgs e)
        {
            ControlMainViewMail? controlMail = activeViewControl as ControlMainViewMail;

            if (controlMail == null)
                return;

            controlMail.DataGrid.SelectPrevious();
        }

        private void menuItem_Go_Previous_UnreadMessage_Click(object sender, EventArgs e)
        {

            ControlMainViewMail? controlMail = activeViewControl as ControlMainViewMail;

            if (controlMail == null)
                return;

            // Same unread predicate as the next-unread handler, applied in the opposite direction.
            controlMail.DataGrid.SelectPrevious((_, o) => (o is MailItem && ((MailItem)o).IsUnread) || (o is ConversationItem && ((ConversationItem)o).IsUnread));
        }

        private void menuItem_Go_Today_Click(object sender, EventArgs e)
        {
            // Today applies only to the calendar view; other views ignore it.
            ControlMainViewEvent? controlCalendar = activeViewControl as ControlMainViewEvent;

            if (controlCalendar != null)
                controlCalendar.PerformCommand(FormMainCommand.Today, null);
        }

        private void menuItem_Go_CustomDate_Click(object sender, EventArgs e)
        {
            ControlMainViewEvent? controlCalendar = activeViewControl as ControlMainViewEvent;

            if (controlCalendar != null)
            {
                // Sends SetView with false to the calendar view, then calls GoToDate on its
                // calendar control.
                controlCalendar.PerformCommand(FormMainCommand.SetView, false);
                controlCalendar.ControlCalendar.GoToDate();
            }
        }


        private void menuItem_Go_Home_Click(object sender, EventArgs e)
        {
            // Navigates to the configured startup target first; any restricted-feature result from
            // GoOnStartup is discarded.
            GoOnStartup(CommonSettings.GoOnStartup, out FeatureRestriction.RestrictedFeature _);

            ControlMainViewMail? controlMail = activeViewControl as ControlMainViewMail;

            if (controlMail != null)
            {
                // If the grid already has data, the first row is selected now; otherwise selection
                // waits for the mail view's next FolderChanged event.
                if (controlMail.DataGrid.DataSource != null)
                {
                    controlMail.DataGrid.SelectFirst();
                }
                else
                {
                    controlMail.FolderChanged += SelectFirstOnFolderChanged;
                }
            }
        }

        /// <summary>
        /// A one-shot handler: it selects the first row of the active mail view, then unsubscribes
        /// itself so later folder changes do not jump back to the top.
        /// </summary>
        private void SelectFirstOnFolderChanged(object? sender, EventArgs e)
        {
            ControlMainViewMail? controlMail = activeViewControl as ControlMainViewMail;

            if (controlMail != null)
            {
                controlMail.DataGrid.SelectFirst();
                controlMail.FolderChanged -= SelectFirstOnFolderChanged;
            }
        }

        private void menuItem_Actions_MarkCompleted_Click(object sender, EventArgs e)
        {
            ControlMainViewTask? controlTasks = activeViewControl as ControlMainViewTask;

            // Only the task view receives MarkAsCompleted; for any other view the cast yields null
            // and nothing happens.
            controlTasks?.PerformCommand(FormMainCommand.MarkAsCompleted, null);
        }

        private void ReplyWithQuickTextsOpening(object sender, EventArgs e)
        {
            // Both quick-text openers share ReplyWithQuickTextsOpeningWithAction and differ only
            // in the command bound to each item.
            ReplyWithQuickTextsOpeningWithAction(FormMainCommand.ReplyWithQuickText, sender);
        }

        private void ReplyAllWithQuickTextsOpening(object sender, EventArgs e)
        {
            ReplyWithQuickTextsOpeningWithAction(FormMainCommand.ReplyAllWithQuickText, sender);
        }

        /// <summary>
        /// Rebuilds the submenu each time it opens from Program.Snippets, binding each item's
        /// callback to the given command. When no items result, a disabled "no quick text" entry is
        /// added so the submenu is never empty.
        /// </summary>
        private void ReplyWithQuickTextsOpeningWithAction(FormMainCommand command, object sender)
        {
            if (sender is not ToolStripMenuItemEx menuItem)
                return;

            menuItem.DropDownItems.Clear();
            menuItem.DropDownItems.AddRange(
                Program.Snippets.QuickTextMenuItems(quickText => ReplyWithQuickText(command, quickText))
            );

            if (menuItem.DropDownItems.Count == 0)
            {
                ToolStripMenuItemEx toolStripMenuItemEx = new ToolStripMenuItemEx(Resources.UI.Forms.NoQuickTextFound);
                toolStripMenuItemEx.Enabled = false;
                menuItem.DropDownItems.Add(toolStripMenuItemEx);
            }
        }

        private void ReplyWithQuickText(FormMainCommand command, Snippet quickText)
        {
            // The chosen Snippet itself is the command argument, so the view receives the quick
            // text to insert in the reply.
            activeViewControl?.PerformCommand(command, quickText);
        }
    }
}
