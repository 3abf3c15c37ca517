/*
 * Connects the conversation list to a message detail pane and carries the list's context-menu
 * commands. Most commands collect the mails to act on through GetActionableItems and hand them to
 * the shared mail operations. Pin and Unpin also include the sub-items chosen under expanded rows.
 * The pane is held in messageDetail, and its CurrentMailChanged event is moved whenever the pane
 * is replaced. The classification submenu is rebuilt from the current selection each time it
 * opens, and a click on it applies the chosen value to that selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Mail;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;

#nullable enable

namespace RenriVel.UI.Controls.Mail
{
    /// <summary>
    /// The conversation list's bound message detail, its events and the operations the main view's
    /// message container passes on beside those of the other files.
    /// </summary>
    public partial class controlConversations
    {
        public event EventHandler<EventArgs>? SelectedMessageChanged;

        /// <summary>Raised before the selection moves, so handlers can still act on the old message.</summary>
        public event EventHandler<EventArgs>? SelectedMessageChanging;

        /// <summary>The detail pane tied to this list; null when none is attached.</summary>
        private ControlMailDetail? messageDetail;

        /// <summary>
        /// DefaultValue only tells the designer which value need not be written out; as a bool
        /// auto-property the flag starts false.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowFlagUndo { get; set; }

        /// <summary>
        /// The pane is hidden from the property grid and never written into designer code, so it
        /// has to be assigned in code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlMailDetail? BoundMessageDetail
        {
            get => messageDetail;
            set
            {
                // The old pane's subscription is removed before the new pane is stored, so a
                // replaced pane no longer calls back into this list. Assigning the same pane twice
                // still leaves a single handler, because the handler is removed before it is added
                // again.
                if (messageDetail != null)
                    messageDetail.CurrentMailChanged -= messageDetail_CurrentMailChanged;
                messageDetail = value;
                if (messageDetail != null)
                    messageDetail.CurrentMailChanged += messageDetail_CurrentMailChanged;
            }
        }

        /// <summary>True while no view is being built, so the folder counts can be shown.</summary>
        public bool FolderCountUpdated => creatingViewCount == 0;

        /// <summary>
        /// Pins the newest mail of each selected conversation that has no pinned mail, and the
        /// selected mails not pinned yet.
        /// </summary>
        public void Pin() => CommonOperations.Pin(GetActionableItems(false, false, true).GroupBy(m => m.DataObject.ConversationId)
            .Where(g => !g.Any(m => m.Flags.HasFlag(MailFlags.Pinned))).Select(g => g.OrderByDescending(m => m.ReceivedDate).First())
            .Concat(GetActionableSubItems(false).Where(m => !m.Flags.HasFlag(MailFlags.Pinned))).Distinct().ToList(), true, RunAnimation);

        /// <summary>Unpins the pinned mails of the selected conversations and the selected pinned mails.</summary>
        public void Unpin() => CommonOperations.Pin(GetActionableItems(false, false, true).Concat(GetActionableSubItems(false))
            .Where(m => m.Flags.HasFlag(MailFlags.Pinned)).Distinct().ToList(), true, RunAnimation);

        /// <summary>Translates the messages shown in the bound message detail.</summary>
        public void Translate() => messageDetail?.TranslateDisplayed();

        /// <summary>
        /// Tells that messages were handed over for sending: the notice lasts from the hand-over
        /// (local time) until they go out (their send-after time, UTC), and its undo link takes them
        /// back to the drafts.
        /// </summary>
        public void NotifyMessagesSent(UIUtils.MessagesSentEventArgs args)
        {
            // Duration runs from the hand-over time, converted to UTC, to the latest SendAfter of
            // the messages. For example, a hand-over at 10:00:00 local time is 08:00:00 UTC at an
            // offset of +2, and a latest SendAfter of 08:00:30 UTC gives 30000 ms. A SendAfter
            // already in the past gives a negative span, which is clamped to 0. Messages must not
            // be empty, because Max throws on an empty sequence.
            RunAnimation(new ControlAnimatedPopUp.AnimationSetup
            {
                Text = RenriVel.Resources.UI.Forms.SendingMessage,
                DefaultUndo = true,
                Duration = (int)Math.Max(0, (args.Messages.Max(m => m.SendAfter) - args.SendingTime.ToUniversalTime()).TotalMilliseconds),
                UndoAction = () => BaseCommonOperations.UndoSend(Program.AccountManager, args.Messages)
            });
        }

        #region Context menu commands

        /// <summary>
        /// These handlers are async void because an event handler must return void. Awaiting the
        /// call means an exception from PerformMailAction is rethrown on the UI thread's context.
        /// </summary>
        private async void menuItem_Context_ReplyToAll_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ReplyAll);

        private async void menuForward_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.Forward);

        private async void menuForward_Forward_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ForwardWithCustomSetting);

        private async void menuItem_Context_ForwardAsAttachment_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ForwardAsAttachment);

        private async void menuItem_Context_ForwardAsOriginal_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ForwardAsOriginal);

        private async void menuItem_Context_Resend_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.Resend);

        private void menuMarkAsRead_Click(object sender, EventArgs e)
        {
            this.MarkAsRead(true);
        }

        private void menuMarkAsUnread_Click(object sender, EventArgs e)
        {
            this.MarkAsUnread(true);
        }

        private void menuMove_Click(object sender, EventArgs e)
        {
            this.MoveToFolder(true);
        }

        private void menuCopy_Click(object sender, EventArgs e)
        {
            this.CopyToFolder(true);
        }

        private void menuDelete_Click(object sender, EventArgs e)
        {
            // Confirmation is skipped while UIUtils.IsFusePressed is true; otherwise Delete is
            // called the same way as from the other context items.
            this.Delete(false, true, noConfirmation: UIUtils.IsFusePressed);
        }

        private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
        {
            this.SaveAs(true);
        }

        private void menuFlag_Click(object sender, EventArgs e)
        {
            FollowUp(true);
        }

        private void menuPin_Click(object sender, EventArgs e) => PinOrUnpin(true);

        private void menuItem_Context_MoveToJunk_Click(object sender, EventArgs e)
        {
            // The selection is copied into a list, so it is enumerated once and its count can be
            // tested. An empty selection returns without calling the spam operation.
            var items = new List<MailItem>(GetActionableItems(true));
            if (items == null || items.Count == 0)
                return;

            RenriVel.UI.Mail.CommonOperations.MoveMessagesToSpam(ParentForm, items);
        }

        private void menuItem_Context_MoveToArchive_Click(object sender, EventArgs e)
        {
            MoveToArchive(true);
        }

        private void menuItem_Context_MoveToJunk_MoveToJunk_Click(object sender, EventArgs e)
        {
            // The three spam items share MoveToJunk and differ only in the MoveToSpamType they
            // pass.
            MoveToJunk(true, RenriVel.UI.Commands.MoveToSpamCommand.MoveToSpamType.JustMove);
        }

        private void menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click(object sender, EventArgs e)
        {
            MoveToJunk(true, RenriVel.UI.Commands.MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
        }

        private void menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click(object sender, EventArgs e)
        {
            MoveToJunk(true, RenriVel.UI.Commands.MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
        }

        private void menuItem_Context_BlackListSender_Click(object sender, EventArgs e)
        {
            var items = new List<MailItem>(GetActionableItems(true));
            if (items == null || items.Count == 0)
                return;

            // Only the rule list is passed here. The MoveToSpamType value is what tells
            // AddAddressesToBlackListRule whether to add the sender addresses or their domains;
            // the next handler passes the domain variant.
            MoveToSpamCommand.AddAddressesToBlackListRule(items, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail, Program.MailFilterManager.UserRules);
        }

        private void menuItem_Context_BlacListSenderDomain_Click(object sender, EventArgs e)
        {
            var items = new List<MailItem>(GetActionableItems(true));
            if (items == null || items.Count == 0)
                return;

            MoveToSpamCommand.AddAddressesToBlackListRule(items, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain, Program.MailFilterManager.UserRules);
        }

        /// <summary>
        /// The group-header items reuse the context handlers, so they act on the same
        /// GetActionableItems(true) selection.
        /// </summary>
        private void menuItem_GroupHeader_BlackListSender_Click(object sender, EventArgs e)
        {
            menuItem_Context_BlackListSender_Click(sender, e);
        }

        private void menuItem_GroupHeader_BlackListSenderDomain_Click(object sender, EventArgs e)
        {
            menuItem_Context_BlacListSenderDomain_Click(sender, e);
        }

        private void menuItem_Context_MoveToInbox_Click(object sender, EventArgs e)
        {
            var items = new List<MailItem>(GetActionableItems(true));
            if (items == null || items.Count == 0)
                return;

            RenriVel.UI.Mail.CommonOperations.MoveMessagesToInbox(ParentForm, items);
        }

        private void menuItem_Context_MoveToInbox_MoveToInbox_Click(object sender, EventArgs e)
        {
            // The inbox variants mirror the spam ones: only the MoveToInboxType value changes
            // between the three handlers.
            MoveToInbox(true, RenriVel.UI.Commands.MoveOutFromSpamCommand.MoveToInboxType.JustMove);
        }

        private void menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click(object sender, EventArgs e)
        {
            MoveToInbox(true, RenriVel.UI.Commands.MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
        }

        private void menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click(object sender, EventArgs e)
        {
            MoveToInbox(true, RenriVel.UI.Commands.MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);
        }

        #endregion

        #region Classification

        /// <summary>
        /// Lists the classifications a mail can be given (None left out, in their natural order);
        /// one is checked when every selected mail has it.
        /// </summary>
        private void menuItem_Context_Classification_DropDownOpening(object? sender, EventArgs e)
        {
            // Only a ToolStripMenuItem sender has a drop-down to fill; anything else is ignored.
            if (sender is not System.Windows.Forms.ToolStripMenuItem item) return;

            // Entries from the previous opening are cleared and disposed first, so repeated
            // openings neither pile up items nor keep their resources.
            RenriVel.Common.UI.CommonUIUtils.ClearAndDispose(item.DropDownItems);
            var mails = GetActionableItems(true).ToList();
            // With no mails selected, the submenu stays empty after the clear.
            if (mails.Count == 0) return;

            // Layout is suspended while the items are added, so the drop-down lays out once
            // instead of after each item; ResumeLayout below must run to undo it.
            item.DropDown.SuspendLayout();
            // Every classification except None is listed, sorted by GetNaturalOrder rather than by
            // the enum's numeric values.
            foreach (var classification in Enum.GetValues<RenriVel.Mail.Classification.MailClassification>()
                .Except([RenriVel.Mail.Classification.MailClassification.None]).OrderBy(c => RenriVel.Mail.Classification.MailClassificationExtensions.GetNaturalOrder(c)))
            {
                // Tag holds the enum value for the click handler. Checked uses All, so a selection
                // that mixes two classifications leaves every entry unchecked.
                item.DropDownItems.Add(new RenriVel.Common.UI.Controls.ToolStripMenuItemEx(RenriVel.Mail.Classification.MailClassificationExtensions.GetDisplayName(classification))
                {
                    Tag = classification,
                    Checked = mails.All(m => m.Classification == classification),
                });
            }
            item.DropDown.ResumeLayout();
        }

        /// <summary>
        /// Gives the selected mails the clicked classification. Shift forces it (as ham) even when
        /// it is already checked; Alt skips retraining.
        /// </summary>
        private void menuItem_Context_Classification_DropDownItemClicked(object? sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            // Clicks on entries without a MailClassification tag are ignored.
            if (e.ClickedItem is not System.Windows.Forms.ToolStripMenuItem subItem || subItem.Tag is not RenriVel.Mail.Classification.MailClassification classification) return;

            // The modifier keys are read at the moment of the click, not when the menu opened.
            bool markAsHam = System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift);
            bool dontRetrain = System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Alt);
            // Clicking a checked entry without Shift does nothing, since every selected mail
            // already has that classification. With Shift held, the click goes on with markAsHam
            // set to true.
            if (subItem.Checked && !markAsHam) return;

            var mails = GetActionableItems(true).ToList();
            // The selection is read again at click time. CanReclassifyMessagesFromContextMenu can
            // stop the operation by returning false.
            if (mails.Count == 0 || !RenriVel.UI.Mail.Classification.CommonOperations.CanReclassifyMessagesFromContextMenu(ParentForm, classification)) return;

            // ParentForm is asserted non-null with the ! operator. The selected mails, the
            // classification and both modifier flags are passed on together.
            RenriVel.UI.Mail.Classification.CommonOperations.ReclassifyMessages(ParentForm!, null, mails, null, null, classification, markAsHam, dontRetrain);
        }

        #endregion
    }
}
