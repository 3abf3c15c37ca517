/*
 * Builds the message-detail toolbar and handles the context, actions, address, snooze, send-later
 * and watch-for-reply menu commands for the message on show. Most context-menu handlers take the
 * message id from menuContext.Tag as a string and pass it to helper methods elsewhere in the
 * class. The quick-text handlers for the actions menu read menuActions.Tag instead. Snooze,
 * send-later and watch-for-reply handlers work on contextMenuMailItem, so that field must hold the
 * right item before those menus are used. Dropdown-opening handlers rebuild or relabel their items
 * on every opening, so labels match the current time and the item's current state. Watch-for-reply
 * changes then show or hide the reply-notification special folder in every main mail form.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using RenriVel;
using RenriVel.UI;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail;

using RenriVel.Accounts;

using RenriVel.Attachments;

using RenriVel.Common.UI.Controls;


using RenriVel.HtmlOperations;

using RenriVel.Logging;
using RenriVel.Protocols.AI;
using RenriVel.Resources;

using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;

using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Views;

using RenriVel.UI.Categories;
using RenriVel.UI.Contacts;
using RenriVel.UI.Forms;
using RenriVel.UI.MailDetail;
using RenriVel.UI.Rules;

using RenriVel.Utils;


using Timer = System.Threading.Timer;
using MailActionType = RenriVel.UI.Mail.CommonOperations.MailActionType;
using ControlToolStrip = RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip;
using ToolStripItemPosition = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition;
using RenriVel.Reminders;
using static RenriVel.Reminders.Common;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
	public partial class ControlMessageDetail : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable, IMailDetailView
	{
        /// <summary>
        /// Adds fourteen buttons in display order. The first three (reply, reply all, forward) sit
        /// directly on the strip and the other eleven go under the overflow "more" position. Each
        /// button copies its text from the matching actions-menu item, so toolbar and menu labels
        /// stay the same.
        /// </summary>
        void InitDefaultToolStripItems(ControlToolStrip toolstrip)
        {
            toolstrip.Items.Add(CreateStripButton("stripButton_Reply", menuItem_Actions_Reply.Text, MultiResImageResources.Reply, ToolStripItemPosition.ShowInToolStrip));
            toolstrip.Items.Add(CreateStripButton("stripButton_ReplyAll", menuItem_Actions_ReplyAll.Text, MultiResImageResources.ReplyAll, ToolStripItemPosition.ShowInToolStrip));
            toolstrip.Items.Add(CreateStripButton("stripButton_Forward", menuItem_Actions_Forward.Text, MultiResImageResources.Forward, ToolStripItemPosition.ShowInToolStrip));

            toolstrip.Items.Add(CreateStripButton("stripButton_Archive", menuItem_Actions_MoveToArchive.Text, MultiResImageResources.Archive, ToolStripItemPosition.ShowUnderMore));
            toolstrip.Items.Add(CreateStripButton("stripButton_Junk", menuItem_Actions_MoveToJunk.Text, MultiResImageResources.Junk, ToolStripItemPosition.ShowUnderMore));
            toolstrip.Items.Add(CreateStripButton("stripButton_Snooze", menuItem_Actions_Snooze.Text, MultiResImageResources.Snooze, ToolStripItemPosition.ShowUnderMore));
            toolstrip.Items.Add(CreateStripButton("stripButton_Delete", menuItem_Actions_Delete.Text, MultiResImageResources.Trash, ToolStripItemPosition.ShowUnderMore));
            toolstrip.Items.Add(CreateStripButton("stripButton_Flag", menuItem_Actions_Flag.Text, MultiResImageResources.FlagBlack2, ToolStripItemPosition.ShowUnderMore));

            toolstrip.Items.Add(CreateStripButton("stripButton_Print", menuItem_Actions_Print.Text, MultiResImageResources.Print, ToolStripItemPosition.ShowUnderMore));

            toolstrip.Items.Add(CreateStripButton("stripButton_EditNote", menuItem_Actions_EditNote.Text, MultiResImageResources.Note, ToolStripItemPosition.ShowUnderMore));

            toolstrip.Items.Add(CreateStripButton("stripButton_Task", menuItem_Actions_CreateTaskFromMessage.Text, MultiResImageResources.CreateTask, ToolStripItemPosition.ShowUnderMore));

            toolstrip.Items.Add(CreateStripButton("stripButton_Properties", menuItem_Actions_Properties.Text, MultiResImageResources.Details, ToolStripItemPosition.ShowUnderMore));
            toolstrip.Items.Add(CreateStripButton("stripButton_ViewMailHeader", menuItem_Actions_ViewMailHeader.Text, MultiResImageResources.MessageHeader, ToolStripItemPosition.ShowUnderMore));

            toolstrip.Items.Add(CreateStripButton("stripButton_ViewMailSource", menuItem_Actions_ViewMailSource.Text, MultiResImageResources.MessageSource, ToolStripItemPosition.ShowUnderMore));
        }

        /// <summary>
        /// A tool strip button with the name, text, image and place given.
        /// </summary>
        static global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton CreateStripButton(string name, string text, RenriVel.Common.UI.ImageList.ImageList image, ToolStripItemPosition position)
        {
            return new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton { Name = name, Text = text, ImageList = image, Position = position };
        }

        /// <summary>
        /// The as cast gives null rather than throwing when menuContext.Tag holds something other
        /// than a string, and that null is what the helper then receives; the context handlers
        /// below read the id the same way.
        /// </summary>
        void menuItem_Context_Reply_Click(object sender, EventArgs e)
        {
            reply(menuContext.Tag as string);
        }

        void menuItem_Context_Reply_ReplyWithAI_Click(object sender, EventArgs e)
        {
            // Passes sender on so the shared routine can read the clicked item's Tag, which
            // selects how the AI reply is aimed.
            menuItem_ReplyWithAI(menuContext.Tag as string, MailActionType.ReplyWithAI, sender, e);
        }

        void menuItem_Context_Reply_ReplyWithPrompt_Click(object sender, EventArgs e)
        {
            // The prompt variant goes straight to PerformMailAction with only the id and action,
            // with no sender tag or contact text.
            PerformMailAction(menuContext.Tag as string, MailActionType.ReplyWithPrompt);
        }

        void menuItem_Context_ReplyAll_Click(object sender, EventArgs e)
        {
            replyAll(menuContext.Tag as string);
        }

        void menuItem_Context_ReplyAll_ReplyWithAI_Click(object sender, EventArgs e)
        {
            menuItem_ReplyWithAI(menuContext.Tag as string, MailActionType.ReplyAllWithAI, sender, e);
        }

        void menuItem_Context_ReplyAll_ReplyWithPrompt_Click(object sender, EventArgs e)
        {
            PerformMailAction(menuContext.Tag as string, MailActionType.ReplyAllWithPrompt);
        }

        /// <summary>
        /// Shared by the reply and reply-all AI items. The order matters: the licensing check runs
        /// first and shows the restriction dialog; a sender that is not a ToolStripMenuItemEx ends
        /// the call silently; only then may a contact be picked. The sender's Tag and the chosen
        /// contact text are both forwarded to PerformMailAction.
        /// </summary>
        void menuItem_ReplyWithAI(string messageId, MailActionType action, object sender, EventArgs e)
        {
            if (Program.LicensingManager.IsFeatureRestricted(this, Licensing.Restrictions.FeatureRestriction.RestrictedFeature.AI))
            {
                Licensing.zaltaVikLicenseSource.ShowAIFeatureRestrictedDialog(this);
                return;
            }

            if (!(sender is ToolStripMenuItemEx senderMenuItem))
            {
                return;
            }

            // Stays null when the tag is not ResolveWithSomeoneElse, the dialog is cancelled, or
            // no contact was chosen, and that null is what PerformMailAction receives.
            var receiverContactName = default(string);

            if (senderMenuItem.Tag is ReplyWithAI With && With == ReplyWithAI.ResolveWithSomeoneElse)
            {
                using (var dlg = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, false))
                {
                    if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedContact != null)
                    {
                        var contact = dlg.SelectedContact;
                        // A null display name becomes an empty string. With a primary email the
                        // result is then a leading space followed by the email in parentheses, and
                        // without one it is just empty.
                        receiverContactName = (contact.Name.DisplayName ?? "");

                        if (contact.PrimaryEmail != null)
                        {
                            receiverContactName = $"{receiverContactName} ({contact.PrimaryEmail.Email})";
                        }
                    }
                }
            }

            // The menu item's Tag goes through unchanged as the extra action argument alongside
            // the contact text.
            PerformMailAction(messageId, action, senderMenuItem.Tag, receiverContactName);
        }

        void ReplyWithQuickTextsContextOpening(object sender, EventArgs e)
        {
            ReplyWithQuickTextsOpeningWithAction(menuContext.Tag as string, MailActionType.ReplyWithQuickText, sender);
        }

        void ReplyAllWithQuickTextsContextOpening(object sender, EventArgs e)
        {
            ReplyWithQuickTextsOpeningWithAction(menuContext.Tag as string, MailActionType.ReplyAllWithQuickText, sender);
        }

        /// <summary>
        /// The actions-menu variants differ from the context ones only in taking the message id
        /// from menuActions.Tag.
        /// </summary>
        void ReplyWithQuickTextsActionsOpening(object sender, EventArgs e)
        {
            ReplyWithQuickTextsOpeningWithAction(menuActions.Tag as string, MailActionType.ReplyWithQuickText, sender);
        }

        void ReplyAllWithQuickTextsActionsOpening(object sender, EventArgs e)
        {
            ReplyWithQuickTextsOpeningWithAction(menuActions.Tag as string, MailActionType.ReplyAllWithQuickText, sender);
        }

        /// <summary>
        /// Called each time a quick-text dropdown opens. Every snippet item gets a callback that
        /// holds the message id and action current at this opening. A sender that is not a
        /// ToolStripMenuItemEx leaves the dropdown unchanged.
        /// </summary>
        void ReplyWithQuickTextsOpeningWithAction(string messageId, MailActionType action, object sender)
        {
            var dropdown = sender as ToolStripMenuItemEx;

            if (dropdown == null) return;

            // Clearing first stops items from piling up when the same dropdown is opened more than
            // once.
            dropdown.DropDownItems.Clear();
            dropdown.DropDownItems.AddRange(
                Program.Snippets.QuickTextMenuItems(quickText => ReplyWithQuickText(messageId, action, quickText)));
            // With no snippets, a single disabled placeholder is added so the dropdown still shows
            // something and cannot trigger an action.
            if (dropdown.DropDownItems.Count == 0)
            {
                var item = new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.NoQuickTextFound);
                item.Enabled = false;

                dropdown.DropDownItems.Add(item);
            }
        }

        void ReplyWithQuickText(string messageId, MailActionType action, Snippet quickText)
        {
            // The chosen snippet is passed as the extra argument of the quick-text reply or
            // reply-all action.
            PerformMailAction(messageId, action, quickText);
        }

        void menuItem_Context_Forward_Click(object sender, EventArgs e)
        {
            forward(menuContext.Tag as string);
        }

        void menuItem_Context_ForwardAsOriginal_Click(object sender, EventArgs e)
        {
            forwardAsOriginal(menuContext.Tag as string);
        }

        void menuItem_Context_Resend_Click(object sender, EventArgs e)
        {
            Resend(menuContext.Tag as string);
        }
        void menuItem_Context_ForwardAsAttachment_Click(object sender, EventArgs e)
        {
            forwardAsAttachment(menuContext.Tag as string);
        }
        void menuItem_Context_FollowUp_Click(object sender, EventArgs e)
        {
            followUp(menuContext.Tag as string);
        }
        void menuItem_Context_Pin_Click(object sender, EventArgs e)
        {
            Pin(menuContext.Tag as string);
        }
        void menuItem_Context_MarkAsRead_Click(object sender, EventArgs e)
        {
            markAsRead(menuContext.Tag as string);
        }
        void menuItem_Context_MarkAsUnread_Click(object sender, EventArgs e)
        {
            markAsUnread(menuContext.Tag as string);
        }
        void menuItem_Context_Print_Click(object sender, EventArgs e)
        {
            print(menuContext.Tag as string);
        }
        void menuItem_Context_Delete_Click(object sender, EventArgs e)
        {
            delete(menuContext.Tag as string);
        }

        void menuItem_Context_CreateMeetingFromMessage_Click(object sender, EventArgs e)
        {
            createMeeting(menuContext.Tag as string);
        }

        void menuItem_Context_CreateTaskFromMessage_Click(object sender, EventArgs e)
        {
            createTask(menuContext.Tag as string);
        }

        /// <summary>
        /// async void is needed because event handlers must return void. Control goes back to the
        /// menu at the first await inside SaveAsAsync.
        /// </summary>
        async void menuItem_Context_Save_Click(object sender, EventArgs e)
        {
            await SaveAsAsync(menuContext.Tag as string);
        }

        async void menuItem_Context_SaveAttachments_Click(object sender, EventArgs e)
        {
            MailDisplayInfo mailInfo;
            // When the id does not resolve to a mail, nothing is saved and no dialog is shown.
            // Otherwise every attachment id of the message is passed, using the dictionary's
            // values.
            if (tryGetMail(menuContext.Tag as string, out mailInfo))
            {
                await RenriVel.UI.Mail.CommonOperations.SaveAttachmentsAsync(GetDialogOwner(), mailInfo.AttachmentIDs.Values);
            }
        }

        void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
        {
            moveOrCopyToFolder(menuContext.Tag as string, true);
        }

        void menuItem_Context_MoveToJunk_Click(object sender, EventArgs e)
        {
            // The top-level junk item reuses the plain move handler, so both paths move without
            // blacklisting.
            menuItem_Context_MoveToJunk_MoveToJunk_Click(sender, e);
        }

        void menuItem_Context_MoveToJunk_MoveToJunk_Click(object sender, EventArgs e)
        {
            // The three junk handlers differ only in the MoveToSpamType they pass: just move, also
            // blacklist the sender address, or also blacklist the domain.
            MoveToJunk(menuContext.Tag as string, Commands.MoveToSpamCommand.MoveToSpamType.JustMove);
        }

        void menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click(object sender, EventArgs e)
        {
            MoveToJunk(menuContext.Tag as string, Commands.MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
        }

        void menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click(object sender, EventArgs e)
        {
            MoveToJunk(menuContext.Tag as string, Commands.MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
        }

        void menuItem_Context_MoveToArchive_Click(object sender, EventArgs e)
        {
            // Unlike its neighbours, this handler passes no message id to MoveToArchive.
            MoveToArchive();
        }

        void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
        {
            // Shares moveOrCopyToFolder with the move handler; the false flag picks copy instead
            // of move.
            moveOrCopyToFolder(menuContext.Tag as string, false);
        }
        /// <summary>
        /// Recomputes every snooze label on each opening so the shown times follow the clock. Later
        /// today, later this week and this weekend are hidden when their option yields no time.
        /// Tomorrow and next week are always shown, and GetValueOrDefault turns a missing time into
        /// the default DateTime.
        /// </summary>
        void menuItem_Context_Snooze_DropDownOpening(object sender, EventArgs e)
        {
            var laterToday = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.LaterToday);
            if (!laterToday.HasValue)
            {
                menuItem_Context_Snooze_LaterToday.Visible = false;
            }
            else
            {
                menuItem_Context_Snooze_LaterToday.Visible = true;
                menuItem_Context_Snooze_LaterToday.Text = RenriVel.Resources.UI.Reminders.SnoozeButtonLaterToday + " (" + DateTimeUtils.ToDayAndTimeFormatString(laterToday.Value) + ")";
                // The Tag keeps the exact time that is shown; menuItem_Context_Snooze_Option_Click
                // reads it back when the item is clicked.
                menuItem_Context_Snooze_LaterToday.Tag = laterToday.Value;
            }

            var tomorrow = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.Tomorrow).GetValueOrDefault();
            menuItem_Context_Snooze_Tomorrow.Text = RenriVel.Resources.UI.Reminders.SnoozeButtonTomorrow + " (" + DateTimeUtils.ToDayAndTimeFormatString(tomorrow) + ")";
            menuItem_Context_Snooze_Tomorrow.Tag = tomorrow;

            var laterThisWeek = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.LaterThisWeek);
            if (!laterThisWeek.HasValue)
            {
                menuItem_Context_Snooze_LaterThisWeek.Visible = false;
            }
            else
            {
                menuItem_Context_Snooze_LaterThisWeek.Visible = true;
                menuItem_Context_Snooze_LaterThisWeek.Text = RenriVel.Resources.UI.Reminders.SnoozeButtonLaterThisWeek + " (" + DateTimeUtils.ToDayAndTimeFormatString(laterThisWeek.Value) + ")";
                menuItem_Context_Snooze_LaterThisWeek.Tag = laterThisWeek.Value;
            }

            var thisWeekend = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.ThisWeekend);
            if (!thisWeekend.HasValue)
            {
                menuItem_Context_Snooze_ThisWeekend.Visible = false;
            }
            else
            {
                menuItem_Context_Snooze_ThisWeekend.Visible = true;
                menuItem_Context_Snooze_ThisWeekend.Text = RenriVel.Resources.UI.Reminders.SnoozeButtonThisWeekend + " (" + DateTimeUtils.ToDayAndTimeFormatString(thisWeekend.Value) + ")";
                menuItem_Context_Snooze_ThisWeekend.Tag = thisWeekend.Value;
            }

            var nextWeek = Reminders.Common.GetSnoozeTimeFromOption(SnoozeOptions.NextWeek).GetValueOrDefault();
            menuItem_Context_Snooze_NextWeek.Text = RenriVel.Resources.UI.Reminders.SnoozeButtonNextWeek + " (" + DateTimeUtils.ToDayAndTimeFormatString(nextWeek) + ")";
            menuItem_Context_Snooze_NextWeek.Tag = nextWeek;
        }

        void menuItem_Context_Snooze_Option_Click(object sender, EventArgs e)
        {
            // One handler serves all fixed snooze options. A sender that is not a ToolStripItem,
            // or a Tag that is not a DateTime, gives a null time through ?. and as.
            Snooze(contextMenuMailItem, (sender as System.Windows.Forms.ToolStripItem)?.Tag as DateTime?);
        }

        void menuItem_Context_Snooze_PickDateAndTime_Click(object sender, EventArgs e)
        {
            Snooze(contextMenuMailItem);
        }

        /// <summary>
        /// Shows the date-time picker and snoozes only when a time is confirmed; cancelling does
        /// nothing.
        /// </summary>
        public void Snooze(MailItem mail)
        {
            if (RenriVel.UI.Mail.CommonOperations.TrySelectSnoozeDateTime(GetDialogOwner(), out var snoozeUntil))
            {
                Snooze(mail, snoozeUntil);
            }
        }

        /// <summary>
        /// A null mail is ignored. A single mail is wrapped in a one-item list because the shared
        /// operation takes a list.
        /// </summary>
        private void Snooze(MailItem mail, DateTime? snoozeUntil)
        {
            if (mail == null) return;

            RenriVel.UI.Mail.CommonOperations.Snooze(new List<MailItem> { mail }, snoozeUntil, GetDialogOwner());
        }

        /// <summary>
        /// The send time is moved to now (in UTC) only when the item allows it. The send is then
        /// started for the item's whole account whenever an account is set, even if the time could
        /// not be changed.
        /// </summary>
        void menuItem_Context_SendLater_SendNow_Click(object sender, EventArgs e) 
        {
            if (contextMenuMailItem.CanChangeSendAfter)
            {
                RenriVel.UI.Mail.BaseCommonOperations.ChangeSendDateTime(contextMenuMailItem, DateTime.UtcNow);
            }

            if (contextMenuMailItem.Account != null)
            {
                Program.AccountManager.Send(contextMenuMailItem.Account);
            }
        }

        void menuItem_Context_SendLater_ChangeDateTime_Click(object sender, EventArgs e)
        {
            using (var fm = new formDateTimeSelect(formDateTimeSelect.DateTimeSelectFormMode.DelayedSend))
            {
                if (fm.ShowDialog(this) == DialogResult.OK)
                {
                    // The picked local time is turned into UTC, the same base as DateTime.UtcNow
                    // in the send-now handler.
                    var selectedDate = fm.SelectedDate.ToUniversalTime();

                    if (contextMenuMailItem.CanChangeSendAfter)
                    {
                        RenriVel.UI.Mail.BaseCommonOperations.ChangeSendDateTime(contextMenuMailItem, selectedDate);
                    }
                }
            }
        }

        /// <summary>
        /// Sets checks and visibility from the item's stored values. DateTime.MinValue in
        /// NotifyWhenReplied is the marker written by menuItem_Context_WatchForReply_Click for
        /// active reply watching. For NotifyWhenNotReplied, null means no reminder, the default
        /// DateTime means already notified, and any other value is a pending time.
        /// </summary>
        void menuItem_Context_WatchForReply_DropDownOpening(object sender, EventArgs e)
        {
            var notifyWhenReplied = contextMenuMailItem!.NotifyWhenReplied;
            var notifyWhenNotReplied = contextMenuMailItem!.NotifyWhenNotReplied;

            menuItem_Context_WatchForReply_NotifyWhenReplied.Checked = notifyWhenReplied == DateTime.MinValue;
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = !notifyWhenNotReplied.HasValue;
            // Checked only for a real pending time, not for the already-notified default value.
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked = notifyWhenNotReplied != null && notifyWhenNotReplied.Value != default(DateTime);

            // Stop watching and its separator appear only when at least one of the two
            // notifications is set.
            menuItem_Context_WatchForReply_Separator1.Visible =
                menuItem_Context_WatchForReply_StopWatching.Visible = notifyWhenReplied != null || notifyWhenNotReplied != null;

            if (notifyWhenNotReplied != null)
            {
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible =
                    menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true;

                // A pending time is shown in local time; the default value shows the
                // already-notified text instead.
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text =
                    notifyWhenNotReplied.Value != default(DateTime) ? DateTimeUtils.ToDayAndTimeFormatString(notifyWhenNotReplied.Value.ToLocalTime()) : RenriVel.Resources.UI.Forms.WatchForNotRepliedAlreadyNotified;
            }
            else
            {
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible =
                    menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false;
            }
        }

        /// <summary>
        /// The item's Checked state, set when the dropdown opened, decides the direction. When
        /// unchecked, the click turns watching on: the licensing check with promo dialog runs
        /// first, then NotifyWhenReplied becomes the MinValue marker and the folder is shown. When
        /// checked, the value is cleared to null and the folder is hidden if empty. Turning
        /// watching off is not license-checked.
        /// </summary>
        void menuItem_Context_WatchForReply_Click(object sender, EventArgs e)
        {
            if (!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked &&
                Program.LicensingManager.IsFeatureRestricted(this,
                    Licensing.Restrictions.FeatureRestriction.RestrictedFeature.WatchForReply, showPromoDialog: true))
            {
                return;
            }

            if (contextMenuMailItem == null) return;

            contextMenuMailItem!.NotifyWhenReplied = menuItem_Context_WatchForReply_NotifyWhenReplied.Checked
                ? default(DateTime?)
                : DateTime.MinValue;

            foreach (formMain form in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked)
                {
                    form.ShowSpecialFolder(SpecialFolderType.ReplyNotification);
                }
                else
                {
                    form.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
                }
            }
        }

        /// <summary>
        /// Shows the later-today entry only when the time from the 24-hour option has the same
        /// day-of-month as DateTime.UtcNow. Only the Day numbers are compared: a computed day of 14
        /// against a current day of 14 shows the entry, and any other pair hides it.
        /// </summary>
        void menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, EventArgs e)
        {
            var replyTime = MailNotificationNotifyWhenNotRepliedOptions.ReminderIn24HoursAfterReply.GetNotifyTimeWhenNotRepliedFromOption();

            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = replyTime.Day == DateTime.UtcNow.Day;
        }

        /// <summary>
        /// Shared by several not-replied items. The direct cast throws InvalidCastException if the
        /// sender is not a ToolStripMenuItem. The pick-date items from both the context and the
        /// actions menus set the flag passed to the time selector, together with the clicked item's
        /// Tag.
        /// </summary>
        void menuItem_Context_WatchForNotRepliedSetTime(object sender, EventArgs e)
        {
            var tsItem = (ToolStripMenuItem)sender;

            var isWatchForRepliesFolderContextMenu =
                (tsItem == menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime ||
                tsItem == menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime);

            if (!RenriVel.UI.Mail.CommonOperations.TrySelectWatchForReplyTime(isWatchForRepliesFolderContextMenu, tsItem?.Tag, GetDialogOwner(), out var remindWhenUserNotRepliesUntil))
            {
                return;
            }

            // The licensing check runs only when a time was chosen, so clearing the reminder with
            // a null result is always allowed.
            if (remindWhenUserNotRepliesUntil.HasValue &&
                Program.LicensingManager.IsFeatureRestricted(this, Licensing.Restrictions.FeatureRestriction.RestrictedFeature.WatchForReply, showPromoDialog: true))
            {
                return;
            }

            // The chosen value, or null, is stored on the item first; every main mail form then
            // shows the notification folder or hides it if empty.
            contextMenuMailItem!.NotifyWhenNotReplied = remindWhenUserNotRepliesUntil;
            foreach (formMain form in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (remindWhenUserNotRepliesUntil.HasValue)
                {
                    form.ShowSpecialFolder(SpecialFolderType.ReplyNotification);
                }
                else
                {
                    form.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
                }
            }
        }

        void menuItem_Context_WatchForReply_StopWatching_Click(object sender, EventArgs e)
        {
            if (contextMenuMailItem == null) return;

            // Clears the item's reply notifications, then asks every main mail form to hide the
            // notification folder if it is now empty.
            contextMenuMailItem!.ClearNotifications();

            foreach (formMain form in UIUtils.FindMainForms(ItemType.Mail))
            {
                form.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
            }
        }

        void menuItem_Address_SendMail_Click(object sender, EventArgs e)
        {
            // menuAddress.Tag must hold this three-part tuple before the menu is used. The as cast
            // gives null otherwise and reading Item3 then throws. Only the third part, the mail
            // address, is used.
            var r = (menuAddress.Tag as Tuple<string, string, RenriVel.Mail.MailAddress>);
            UIUtils.ShowNewMessage(r.Item3, UIUtils.FindMainForm(this));
        }

        void menuItem_Address_AddContact_Click(object sender, EventArgs e)
        {
            var r = (menuAddress.Tag as Tuple<string, string, RenriVel.Mail.MailAddress>);
            // Uses the same tuple's mail address to show a contact built from it, with this
            // control as the owner.
            Contacts.CommonOperations.ShowContactFromMailAddress(this, r.Item3);
        }
    }
}
