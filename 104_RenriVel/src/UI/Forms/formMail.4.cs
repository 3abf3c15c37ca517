/*
 * Event handlers for a mail window's menus and toolbar, covering actions, replies, navigation,
 * classification and snoozing. Most handlers read the form's shared state: storedMail for a single
 * message, conversation and getConversationMails() for a thread, and messageItem for whichever
 * item is shown. Drop-down "Opening" handlers rebuild or refresh their items just before display,
 * storing computed values such as snooze times or classifications in each item's Tag. The matching
 * click handlers read those Tags back and pass them to PerformMailAction, Snooze or the
 * classification operations. Reply and snooze paths check licensing restrictions first and stop
 * early when the feature is restricted.
 */
using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Licensing.Restrictions;
using RenriVel.Mail.Classification;
using RenriVel.Reminders;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Mail;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Rules;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Versioning;
using System.Web;
using System.Windows.Forms;
using WinApi;
using ReminderCommon = RenriVel.Reminders.Common;

namespace RenriVel.UI.Forms
{
    public partial class formMail : BorderlessBaseForm, Categories.ICategoryGroupEditable, Storage.Views.IUIDispatcher, IToolStripEditable
    {
        private void menuItem_Actions_DropDownOpening(object sender, EventArgs e)
        {
            // Runs each time the Actions menu opens, so the checks and visibility reflect the
            // current item rather than the state when the form was built.
            menuItem_Actions_Flag.Checked = (storedMail?.Flagged ?? false);
            // Pin shows checked when either the single mail or the conversation is pinned.
            menuItem_Actions_Pin.Checked = (storedMail?.IsPinned ?? false) || (conversation?.IsPinned ?? false);
            // In conversation view, the rule and tag items work on the most recently received
            // mail; with an empty conversation this is null.
            MailItem mail = storedMail ?? getConversationMails().OrderByDescending(m => m.ReceivedDate).FirstOrDefault();
            // The rule item is hidden when there is no mail to base a rule on, and it is only
            // given a mail, an account and a parent form when one exists.
            menuItem_Actions_Rule.Visible = mail != null;
            if (mail != null)
            {
                menuItem_Actions_Rule.Mail = mail;
                menuItem_Actions_Rule.Account = mail.GetMailAccount();
                menuItem_Actions_Rule.ParentForm = FindForm();
            }
            // The tag submenu is refreshed unless the mail's folder is read-only; with no mail the
            // expression yields false, so it is still refreshed.
            if (!(mail?.Folder.IsReadOnly ?? false))
            {
                menuItem_Actions_Tag.SetCategoryGroup(this, Storage.Application.ItemType.Mail, false);
                menuItem_Actions_Tag.RefreshState();
            }
            // Reclassification is offered only when the feature is on, an item is shown, and
            // either there is no restriction or it does not disable reclassification.
            if (Program.MailClassificationFeature.Enabled && messageItem != null && !(Program.LicensingManager.GetClassificationRestriction()?.ReclassificationDisabled ?? false))
            {
                menuItem_Actions_Classification.Visible = true;
            }
            else
            {
                menuItem_Actions_Classification.Visible = false;
            }
        }

        private void menuItem_Actions_Categorize_DropDownClosed(object sender, EventArgs e)
        {
            // After the categorize menu closes, the toolbar tag button is bound to the item again
            // so it shows any categories just changed.
            if (messageItem != null)
            {
                stripButton_Tag.SetSource(messageItem, Storage.Application.ItemType.Mail, messageItem.Account as ICategoryAccount);
            }
        }

        private void menuItem_Edit_Find_Click(object sender, EventArgs e) => controlMessageDetail1.Find();

        private void menuItem_View_Previous_Click(object sender, EventArgs e) => showPrevious(false);

        private void menuItem_View_PreviousUnread_Click(object sender, EventArgs e) => showPrevious(true);

        private void menuItem_View_Next_Click(object sender, EventArgs e) => showNext(false);

        private void menuItem_View_NextUnread_Click(object sender, EventArgs e) => showNext(true);

        private void stripButton_Reply_Click(object sender, EventArgs e) => PerformMailAction(Mail.CommonOperations.MailActionType.Reply);

        private void stripButton_ReplyAll_Click(object sender, EventArgs e) => PerformMailAction(Mail.CommonOperations.MailActionType.ReplyAll);

        private void menuItem_Reply_ReplyAll_Click(object sender, EventArgs e) => PerformMailAction(Mail.CommonOperations.MailActionType.ReplyAll);

        private void menuItem_Reply_ReplyWithAI_Click(object sender, EventArgs e) => menuItem_ReplyWithAI(Mail.CommonOperations.MailActionType.ReplyWithAI, sender, e);
        /// <summary>
        /// Toolbar buttons pass a fixed menu item instead of themselves, because
        /// menuItem_ReplyWithAI needs a ToolStripMenuItemEx whose Tag carries the AI reply kind.
        /// </summary>
        private void stripButton_ReplyWithAI_Click(object sender, EventArgs e) => menuItem_ReplyWithAI(Mail.CommonOperations.MailActionType.ReplyWithAI, menuItem_ReplyWithAI_Reply, e);
        private void stripButton_ReplyAllWithAI_Click(object sender, EventArgs e) => menuItem_ReplyWithAI(Mail.CommonOperations.MailActionType.ReplyAllWithAI, menuItem_ReplyAllWithAI_Reply, e);

        /// <summary>
        /// Shared path for AI replies: license check, then the sender's Tag chooses the reply kind,
        /// optionally with a chosen contact as extra text.
        /// </summary>
        private void menuItem_ReplyWithAI(Mail.CommonOperations.MailActionType action, object sender, EventArgs e)
        {
            // A restricted AI feature shows its own dialog and ends here, so no reply is started.
            if (Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.AI, false))
            {
                Licensing.zaltaVikLicenseSource.ShowAIFeatureRestrictedDialog(this);
                return;
            }

            // Any other sender type is ignored silently.
            if (!(sender is ToolStripMenuItemEx menuItem))
            {
                return;
            }

            string selectedFriendText = null;
            // Only the "resolve with someone else" kind asks the user to choose a contact.
            if (menuItem.Tag is Protocols.AI.ReplyWithAI tagReplyWithAI && tagReplyWithAI == Protocols.AI.ReplyWithAI.ResolveWithSomeoneElse)
            {
                using (var dialog = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, false))
                {
                    if (dialog.ShowDialog() == DialogResult.OK && dialog.SelectedContact != null)
                    {
                        var contact = dialog.SelectedContact;
                        // The text is the display name, or empty when that is null, followed by
                        // the primary email in parentheses when there is one.
                        selectedFriendText = contact.Name.DisplayName ?? "";
                        if (contact.PrimaryEmail != null)
                        {
                            selectedFriendText += $" ({contact.PrimaryEmail.Email})";
                        }
                    }
                }
            }

            // If the contact dialog is cancelled, selectedFriendText stays null and the reply is
            // still performed with the Tag alone.
            PerformMailAction(action, menuItem.Tag, selectedFriendText);
        }

        private void menuItem_ReplyAll_ReplyWithAI_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItemEx))
            {
                return;
            }

            menuItem_ReplyWithAI(Mail.CommonOperations.MailActionType.ReplyAllWithAI, sender, e);
        }

        private void menuItem_Reply_ReplyWithPrompt_Click(object sender, EventArgs e) => PerformMailAction(Mail.CommonOperations.MailActionType.ReplyWithPrompt);

        private void menuItem_ReplyAll_ReplyWithPrompt_Click(object sender, EventArgs e) => PerformMailAction(Mail.CommonOperations.MailActionType.ReplyAllWithPrompt);

        private void ReplyWithQuickTextsOpening(object sender, EventArgs e)
        {
            ReplyWithQuickTextsOpeningWithAction(Mail.CommonOperations.MailActionType.ReplyWithQuickText, sender);
        }

        private void ReplyAllWithQuickTextsOpening(object sender, EventArgs e)
        {
            ReplyWithQuickTextsOpeningWithAction(Mail.CommonOperations.MailActionType.ReplyAllWithQuickText, sender);
        }

        /// <summary>
        /// Rebuilds the quick-text submenu on every opening, so snippets added since the last
        /// opening appear; each entry is tied to the reply action given here.
        /// </summary>
        private void ReplyWithQuickTextsOpeningWithAction(Mail.CommonOperations.MailActionType action, object sender)
        {
            if (!(sender is ToolStripMenuItemEx menuItem))
            {
                return;
            }

            menuItem.DropDownItems.Clear();
            menuItem.DropDownItems.AddRange(Program.Snippets.QuickTextMenuItems(x => ReplyWithQuickText(action, x)));
            // With no snippets the submenu would be empty, so a disabled placeholder tells the
            // user that none were found.
            if (menuItem.DropDownItems.Count == 0)
            {
                ToolStripMenuItemEx menuItemEx = new ToolStripMenuItemEx(Resources.UI.Forms.NoQuickTextFound);
                menuItemEx.Enabled = false;
                menuItem.DropDownItems.Add(menuItemEx);
            }
        }

        private void ReplyWithQuickText(Mail.CommonOperations.MailActionType action, Snippet quickText)
        {
            PerformMailAction(action, quickText);
        }

        /// <summary>
        /// The test is an exact match: Shift alone passes true, while Shift with Ctrl passes false.
        /// </summary>
        private void stripButton_Delete_Click(object sender, EventArgs e) => delete(Control.ModifierKeys == Keys.Shift);

        private void stripButton_Pin_Click(object sender, EventArgs e) => Pin();

        private void menuItem_Actions_Classification_DropDownOpening(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem menuItem))
            {
                return;
            }

            // Items from the previous opening are removed and disposed before the list is rebuilt.
            menuItem.DropDownItems.ClearAndDispose();

            MailClassification currentClassification;
            if (messageItem is IMailMessageItem m)
            {
                // A null classification counts as Missing; because Missing is left out below, no
                // item is checked in that case.
                currentClassification = m.Classification ?? MailClassification.Missing;
            }
            else
            {
                // Items that carry no classification leave the submenu empty.
                return;
            }

            // Layout is suspended while items are added so the drop-down is laid out once rather
            // than once per item.
            menuItem.DropDown.SuspendLayout();
            // Missing is not a choice the user can assign; the rest follow their natural order,
            // not enum order.
            foreach (var item in Enum.GetValues<MailClassification>()
                                     .Except([MailClassification.Missing])
                                     .OrderBy(c => c.GetNaturalOrder()))
            {
                // Each item's Tag holds its classification, which the click handler reads back.
                menuItem.DropDownItems.Add(new ToolStripMenuItemEx(item.GetDisplayName())
                {
                    Tag = item,
                    Checked = (currentClassification == item)
                });
            }
            menuItem.DropDown.ResumeLayout();
        }

        /// <summary>
        /// Applies the clicked classification to the shown conversation or mail.
        /// </summary>
        private void menuItem_Action_Classification_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (!(sender is ToolStripMenuItem _parent))
            {
                return;
            }

            ToolStripMenuItemEx menuItem;
            MailClassification classification;
            switch (e.ClickedItem)
            {
                // Clicks on anything but a tagged ToolStripMenuItemEx, such as a separator, are
                // ignored.
                case ToolStripMenuItemEx item when item.Tag is MailClassification c:
                    menuItem = item;
                    classification = c;
                    break;
                default:
                    return;
            }
            if (messageItem == null)
            {
                return;
            }

            // HasFlag lets modifiers combine: Shift+Alt sets both recalibrate and retrain.
            bool recalibrate = Control.ModifierKeys.HasFlag(Keys.Shift);
            bool retrain = Control.ModifierKeys.HasFlag(Keys.Alt);
            // Choosing the current classification again does nothing unless Shift is held to
            // recalibrate.
            if (menuItem.Checked && !recalibrate)
            {
                return;
            }

            if (Mail.Classification.CommonOperations.CanReclassifyMessagesFromContextMenu(ParentForm, classification))
            {
                // Exactly one of the two lists is filled, depending on whether messageItem is a
                // ConversationItem or a MailItem; the other is passed as null.
                Mail.Classification.CommonOperations.ReclassifyMessages(ParentForm, messageItem is ConversationItem conversationItem ? [ conversationItem ] : null, messageItem is MailItem mailItem ? [ mailItem ] : null, null, null, classification, recalibrate, retrain);
            }
        }

        /// <summary>
        /// Recomputes every snooze time when the Actions snooze menu opens, so the labels and the
        /// Tag values match the moment of opening.
        /// </summary>
        private void menuItem_Actions_Snooze_DropDownOpening(object sender, EventArgs e)
        {
            string extraText = string.Empty;
            DateTime? snoozeUntil = null;
            // Later today, later this week and this weekend may have no time; their items are
            // hidden when the option returns null.
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.LaterToday);
            if (!snoozeUntil.HasValue)
            {
                menuItem_Actions_Snooze_LaterToday.Visible = false;
            }
            else
            {
                menuItem_Actions_Snooze_LaterToday.Visible = true;
                menuItem_Actions_Snooze_LaterToday.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.LaterToday)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
                // The Tag keeps the exact DateTime shown in the label, and
                // menuItem_Snooze_Option_Click passes it straight to Snooze.
                menuItem_Actions_Snooze_LaterToday.Tag = snoozeUntil.Value;
            }
            // Tomorrow and next week have no hiding branch; a null result falls back to
            // default(DateTime).
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.Tomorrow) ?? default;
            menuItem_Actions_Snooze_Tomorrow.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.Tomorrow)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
            menuItem_Actions_Snooze_Tomorrow.Tag = snoozeUntil.Value;
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.LaterThisWeek);
            if (!snoozeUntil.HasValue)
            {
                menuItem_Actions_Snooze_LaterThisWeek.Visible = false;
            }
            else
            {
                menuItem_Actions_Snooze_LaterThisWeek.Visible = true;
                menuItem_Actions_Snooze_LaterThisWeek.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.LaterThisWeek)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
                menuItem_Actions_Snooze_LaterThisWeek.Tag = snoozeUntil.Value;
            }
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.ThisWeekend);
            if (!snoozeUntil.HasValue)
            {
                menuItem_Actions_Snooze_ThisWeekend.Visible = false;
            }
            else
            {
                menuItem_Actions_Snooze_ThisWeekend.Visible = true;
                menuItem_Actions_Snooze_ThisWeekend.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.ThisWeekend)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
                menuItem_Actions_Snooze_ThisWeekend.Tag = snoozeUntil.Value;
            }
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.NextWeek) ?? default;
            menuItem_Actions_Snooze_NextWeek.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.NextWeek)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
            menuItem_Actions_Snooze_NextWeek.Tag = snoozeUntil.Value;
            menuItem_Actions_Snooze_PickDateAndTime.Text = $"{extraText}{Resources.UI.Reminders.SnoozeButtonPickDateAndTime}";
            bool everSnoozed = false;
            // The single mail's flag takes precedence; the conversation's flag is read only when
            // there is no stored mail, and the outer check ensures one of them exists.
            if (storedMail != null || conversation != null)
            {
                everSnoozed = storedMail?.EverSnoozed ?? conversation.EverSnoozed;
            }

            // Unsnooze and its separator appear only for items that have been snoozed at some
            // point.
            if (everSnoozed)
            {
                menuItem_Actions_Snooze_Separator2.Visible = true;
                menuItem_Actions_Snooze_Unsnooze.Visible = true;
            }
            else
            {
                menuItem_Actions_Snooze_Separator2.Visible = false;
                menuItem_Actions_Snooze_Unsnooze.Visible = false;
            }
        }

        /// <summary>
        /// Same logic as the Actions snooze menu, applied to the toolbar's own set of snooze items.
        /// </summary>
        private void stripButton_Snooze_DropDownOpening(object sender, EventArgs e)
        {
            string extraText = string.Empty;
            DateTime? snoozeUntil = null;
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.LaterToday);
            if (!snoozeUntil.HasValue)
            {
                menuItem_Snooze_LaterToday.Visible = false;
            }
            else
            {
                menuItem_Snooze_LaterToday.Visible = true;
                menuItem_Snooze_LaterToday.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.LaterToday)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
                menuItem_Snooze_LaterToday.Tag = snoozeUntil.Value;
            }
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.Tomorrow) ?? default;
            menuItem_Snooze_Tomorrow.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.Tomorrow)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
            menuItem_Snooze_Tomorrow.Tag = snoozeUntil.Value;
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.LaterThisWeek);
            if (!snoozeUntil.HasValue)
            {
                menuItem_Snooze_LaterThisWeek.Visible = false;
            }
            else
            {
                menuItem_Snooze_LaterThisWeek.Visible = true;
                menuItem_Snooze_LaterThisWeek.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.LaterThisWeek)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
                menuItem_Snooze_LaterThisWeek.Tag = snoozeUntil.Value;
            }
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.ThisWeekend);
            if (!snoozeUntil.HasValue)
            {
                menuItem_Snooze_ThisWeekend.Visible = false;
            }
            else
            {
                menuItem_Snooze_ThisWeekend.Visible = true;
                menuItem_Snooze_ThisWeekend.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.ThisWeekend)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
                menuItem_Snooze_ThisWeekend.Tag = snoozeUntil.Value;
            }
            snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.NextWeek) ?? default;
            menuItem_Snooze_NextWeek.Text = $"{extraText}{ReminderCommon.GetSnoozeText(ReminderCommon.SnoozeOptions.NextWeek)} ({snoozeUntil.Value.ToDayAndTimeFormatString()})";
            menuItem_Snooze_NextWeek.Tag = snoozeUntil.Value;
            menuItem_Snooze_PickDateAndTime.Text = $"{extraText}{Resources.UI.Reminders.SnoozeButtonPickDateAndTime}";
            bool everSnoozed = false;
            if (storedMail != null || conversation != null)
            {
                everSnoozed = storedMail?.EverSnoozed ?? conversation.EverSnoozed;
            }

            if (everSnoozed)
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
        /// Acts as a toggle: an item never snoozed gets a default time, while an item already
        /// snoozed gets null.
        /// </summary>
        private void menuItem_Snooze_Click(object sender, EventArgs e)
        {
            DateTime? snoozeUntil = default(DateTime?);
            // Resolves to true when the shown mail, or failing that the conversation, was never
            // snoozed, and also when neither exists.
            if (!storedMail?.EverSnoozed ?? !conversation?.EverSnoozed ?? true)
            {
                // Later today is preferred; when it has no time, tomorrow is used instead.
                snoozeUntil = ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.LaterToday) ?? ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.Tomorrow).Value;
            }

            // A null time skips the license check in Snooze and leaves the form open.
            Snooze(snoozeUntil);
        }

        private void stripButton_Snooze_Click(object sender, EventArgs e) => Snooze(ReminderCommon.GetSnoozeTimeFromOption(ReminderCommon.SnoozeOptions.Tomorrow));

        /// <summary>
        /// The sender's Tag must hold the DateTime stored by an opening handler; hidden items keep
        /// their last Tag but cannot be clicked.
        /// </summary>
        private void menuItem_Snooze_Option_Click(object sender, EventArgs e) => Snooze((DateTime?)((ToolStripItem)sender).Tag);

        private void menuItem_Snooze_PickDateAndTime_Click(object sender, EventArgs e)
        {
            // Snoozes only if the user confirms a date and time in the picker.
            if (Mail.CommonOperations.TrySelectSnoozeDateTime(this, out DateTime? snoozeUntil))
            {
                Snooze(snoozeUntil);
            }
        }

        /// <summary>
        /// Snoozes the shown mail, or the thread's mails when showing a conversation, until the
        /// given time; null is passed through unchanged.
        /// </summary>
        public void Snooze(DateTime? snoozeUntil)
        {
            // The license check applies only when a time is given, so a null call is never blocked
            // by it.
            if (snoozeUntil.HasValue)
            {
                if (Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.Snooze, true))
                {
                    return;
                }
            }

            IReadOnlyList<MailItem> items;
            if (storedMail != null)
            {
                items = [storedMail];
            }
            else
            {
                // In conversation view, mails already flagged as snoozed are left out.
                var forSnooze = getConversationMails().Where(m => !m.Flags.HasFlag(RenriVel.Storage.MailFlags.Snoozed));
                if (snoozeUntil.HasValue)
                {
                    // When a time is given, only the last unsnoozed mail of each conversation id
                    // is kept; for example, three mails in one conversation and one in another
                    // yield two items.
                    forSnooze =
                        forSnooze.GroupBy(g => g.DataObject.ConversationId)
                                 .Select(g => g.LastOrDefault())
                                 .Where(m => m != null)
                                 .Cast<MailItem>();
                }
                items = forSnooze.ToList();
            }
            Mail.CommonOperations.Snooze(items.ToList(), snoozeUntil, this);

            // After a real snooze the window closes; a null call keeps it open.
            if (snoozeUntil.HasValue)
            {
                Close();
            }
        }
    }
}
