/*
 * Drives the message list's context menus, drag-and-drop and watch-for-reply actions. When a menu
 * opens, it scans the selection, or only the current message, and accumulates flags that enable,
 * check or show menu items. Click handlers then act on GetSelectedMessagesList or pass the work to
 * shared mail operations and commands. Dropping mails from the same folder without Ctrl copies the
 * target row's flag or categories onto them when the grid is grouped by Flag or Category. The
 * watch methods set notification fields on each selected message, then show or hide the Watched
 * special folder on each form returned by UIUtils.FindMainForms(ItemType.Mail).
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI;
using RenriVel.Logging;
using RenriVel.Mail;
using static RenriVel.Program;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Settings;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Rule;
using RenriVel.UI.Commands;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using NeoSmart.AsyncLock;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    public partial class controlMessages : controlMessagesNonGenericParent
    {
        /// <summary>
        /// Determines if the current selection has any item with a specific tag
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public bool HasAnySelectedItemTag(string tag)
        {
            // Returns false when nothing is selected or there is no current item, even if the
            // other of the two is present.
            if (SelectedItemsCount == 0 || CurrentItem == null)
            {
                return false;
            }

            // The current item is checked before the selection. Tags are compared ignoring case
            // under the invariant culture, so "work" matches a category named "Work".
            if (CurrentItem != null && CurrentItem.CategoryNames.Contains(tag, StringComparer.InvariantCultureIgnoreCase))
            {
                return true;
            }

            // Falls back to scanning every selected item and stops at the first one carrying the
            // tag.
            if (SelectedItems.Any(i => i.CategoryNames.Contains(tag, StringComparer.InvariantCultureIgnoreCase)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when context menu is about to open
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuMessages_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each flag starts false and is raised by an OR as soon as one examined item allows
            // the action, so one matching item is enough to enable a menu entry.
            var canMarkRead = false;
            var canMarkUnread = false;
            var canFlag = false;
            var canClearFlag = false;
            var canWatchReply = false;
            var isInSnooze = false;
            var canChangeSendAfter = false;
            var shouldBlockSpamOperations = false;

            // True only when the shown folder is a Folder whose special type is Sent.
            var isSentOrDrafts = Folder is Folder folder && folder.SpecialType == SpecialFolderType.Sent;

            // A folder counts as archivable only when it is not the Sent folder and
            // IsArchivableFolder says so.
            bool isFolderArchivable = !isSentOrDrafts && Folder is Folder folderA && folderA.IsArchivableFolder();

            // Starts from the folder's own ability; the per-item account checks below can only
            // raise it to true.
            bool canBeArchivedViaFolder = isFolderArchivable;

            var messageItem = CurrentMessage;

            // Walks the whole selection when there is no current message or when the focused item
            // is part of the selection. Otherwise only the current message is judged, in the else
            // branch.
            if (messageItem == null || IsFocusedItemSelected)
            {
                var count = 0;

                // Maps an account id to a SpecialFolderCapableState stored as int, so each
                // account's capability is worked out once per menu opening and not once per item.
                var accountCache = new Dictionary<string, int>(); // value is if account can has sent folder (therefore can be archived)

                foreach (MailItem item in SelectedItems)
                {
                    // A read item makes "mark unread" possible and an unread item makes "mark
                    // read" possible, so a mixed selection enables both.
                    if ((item.Flags & MailFlags.Read) != 0)
                    {
                        canMarkUnread = true;
                    }
                    else
                    {
                        canMarkRead = true;
                    }

                    // canFlag records that at least one item is flagged and canClearFlag that at
                    // least one is not. Together they pick the flag check state further down.
                    canFlag |= item.Flagged;
                    canClearFlag |= !item.Flagged;

                    canWatchReply |= item.Flags.HasFlag(MailFlags.Outgoing);
                    isInSnooze |= item.EverSnoozed;
                    canChangeSendAfter |= item.CanChangeSendAfter;

                    // Any item in a spam or trash folder hides the snooze entry and the
                    // watch-for-reply entry for the whole menu.
                    shouldBlockSpamOperations |= item.Folder.IsSpamOrTrashFolder();

                    // The account lookup is skipped once archiving is already possible or the
                    // folder is Sent.
                    if (!isSentOrDrafts && !canBeArchivedViaFolder)
                    {
                        string accountId = item.AccountId;

                        // Items with a null account id never make the selection archivable.
                        if (accountId != null)
                        {
                            if (!accountCache.TryGetValue(accountId, out int value))
                            {
                                var account = item.Folder.Account;

                                // A Gmail-type IMAP account is marked Gmail. Any other account is
                                // Sent or Cannot, depending on whether it can have a Sent special
                                // folder.
                                if (account is ImapAccount ia && ia.IMAPConfiguration.ServerType == ImapServerType.Gmail)
                                {
                                    value = (int)SpecialFolderCapableState.Gmail;
                                }
                                else
                                {
                                    value = account.CanHaveSpecialFolder(SpecialFolderType.Sent) ? (int)SpecialFolderCapableState.Sent : (int)SpecialFolderCapableState.Cannot;
                                }

                                accountCache[accountId] = value;
                            }

                            // Archiving is allowed when the account supports a Sent folder. For
                            // Gmail, the item must also sit in an All-mail or label folder and
                            // carry the "\\Inbox" category, matched ordinally ignoring case. For
                            // example, a Gmail message in a label folder whose categories include
                            // "\\INBOX" qualifies, while the same message without that category
                            // does not.
                            if (value == (int)SpecialFolderCapableState.Sent ||
                                (value == (int)SpecialFolderCapableState.Gmail && item.Folder.IsGmailAllOrLabelFolder() 
                                && item.CategoryNames.Contains("\\Inbox", StringComparer.OrdinalIgnoreCase)))
                            {
                                canBeArchivedViaFolder = true;
                            }
                        }
                    }

                    count++;

                    // we went through all possible menu clicks, so no need to process other items
                    if (canMarkRead && canMarkUnread && canFlag && canClearFlag && isInSnooze && canWatchReply && canChangeSendAfter)
                    {
                        break;
                    }

                    // At the 1000th item the flags are forced to fixed values: most actions are
                    // enabled, watch-for-reply is turned off, spam-sensitive entries are blocked
                    // and archiving depends only on the folder not being Sent. The loop keeps
                    // running, so later outgoing items can still raise canWatchReply through the
                    // OR above, and the early exit can then fire.
                    if (count == 1000)
                    {
                        canMarkUnread = true;
                        canMarkRead = true;
                        canFlag = true;
                        canClearFlag = true;
                        isInSnooze = true;
                        canWatchReply = false;
                        canChangeSendAfter = true;
                        shouldBlockSpamOperations = true;
                        canBeArchivedViaFolder = !isSentOrDrafts;
                    }
                }
            }
            else
            {
                // Same accumulation rules as the loop, applied to the one current message.
                if ((messageItem.Flags & MailFlags.Read) != 0)
                {
                    canMarkUnread = true;
                }
                else
                {
                    canMarkRead = true;
                }

                canFlag |= messageItem.Flagged;
                canClearFlag |= !messageItem.Flagged;

                canWatchReply |= messageItem.Flags.HasFlag(MailFlags.Outgoing);
                isInSnooze |= messageItem.EverSnoozed;
                canChangeSendAfter |= messageItem.CanChangeSendAfter;
                shouldBlockSpamOperations |= messageItem.Folder.IsSpamOrTrashFolder();

                // For a single message, archiving is decided only by the Gmail label test. The
                // account cache and the Sent-folder capability are not consulted here.
                if (!isSentOrDrafts && !canBeArchivedViaFolder)
                {
                    canBeArchivedViaFolder = messageItem.CategoryNames.Count > 0 && messageItem.Folder.IsGmailAllOrLabelFolder() && messageItem.CategoryNames.Contains("\\Inbox", StringComparer.OrdinalIgnoreCase);
                }

            }

            // Download is enabled in both the item menu and the group header menu only while the
            // account manager reports the user online and at least one item is selected.
            menuItem_Context_DownloadSelected.Enabled = menuItem_GroupHeader_DownloadSelected.Enabled =
                                                            RenriVel.Program.AccountManager.UserOnline && IsAnyItemSelected;

           
            // The download entry is hidden entirely when mail bodies are not persisted.
            menuItem_Context_DownloadSelected.Visible = !CommonSettings.DoNotPersistMailBodies;
           
           
            menuItem_Context_MarkAsRead.Enabled = menuItem_GroupHeader_MarkAsRead.Enabled = canMarkRead;
            menuItem_Context_MarkAsUnread.Enabled = menuItem_GroupHeader_MarkAsUnread.Enabled = canMarkUnread;

            // Mixed flagged and unflagged items give Indeterminate, only flagged items give
            // Checked, and only unflagged items give Unchecked.
            if (canFlag && canClearFlag)
            {
                menuItem_Context_Flag.CheckState =
                    menuItem_GroupHeader_Flag.CheckState = CheckState.Indeterminate;
            }
            else if (canFlag)
            {
                menuItem_Context_Flag.CheckState =
                    menuItem_GroupHeader_Flag.CheckState = CheckState.Checked;
            }
            else
            {
                menuItem_Context_Flag.CheckState =
                    menuItem_GroupHeader_Flag.CheckState = CheckState.Unchecked;
            }

            // False when the shown folder is not a Folder. "Move to junk" and "move to inbox" are
            // then shown as opposites of this value, so exactly one of them is visible.
            bool isFolderSpamFolder = (Folder is Folder folderS) ? folderS.IsFolderSpamFolder() : false;

            menuItem_Context_MoveToArchive.Visible = canBeArchivedViaFolder;
            menuItem_Context_MoveToJunk.Visible = !isFolderSpamFolder;
            menuItem_Context_MoveToInbox.Visible = isFolderSpamFolder;
            
            
            menuItem_GroupHeader_MoveToArchive.Visible = canBeArchivedViaFolder;
            menuItem_GroupHeader_MoveToJunk.Visible = !isFolderSpamFolder;
            menuItem_GroupHeader_MoveToInbox.Visible = isFolderSpamFolder;

            // Watch-for-reply needs at least one outgoing message and no message from a spam or
            // trash folder.
            menuItem_Context_WatchForReply.Visible = canWatchReply && !shouldBlockSpamOperations;
            menuItem_Context_Snooze.Visible = !shouldBlockSpamOperations;
            // Unsnooze and its separator appear when any examined item was ever snoozed.
            menuItem_Context_Snooze_Unsnooze.Visible = menuItem_Context_Snooze_Separator2.Visible = isInSnooze;
            menuItem_Context_SendLater.Visible = canChangeSendAfter;

            // The tag submenus compute their own state from the selection.
            menuItem_Context_Tag.RefreshState();
            menuItem_GroupHeader_Tag.RefreshState();

            // The blacklist entries and their separator exist only in the spam folder view, in
            // both menus.
            menuItem_Context_Separator_BlackList.Visible = isFolderSpamFolder;
            menuItem_Context_BlackListSender.Visible = isFolderSpamFolder;
            menuItem_Context_BlackListSenderDomain.Visible = isFolderSpamFolder;

            menuItem_GroupHeader_Separator_BlackList.Visible = isFolderSpamFolder;
            menuItem_GroupHeader_BlackListSender.Visible = isFolderSpamFolder;
            menuItem_GroupHeader_BlackListSenderDomain.Visible = isFolderSpamFolder;
        }

        /// <summary>
        /// User clicked on NEW option inside menu for selected data grid location
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // When a folder is shown, the new mail is created with an empty first argument and the
            // folder account's bound MailAccount. Otherwise the parameterless CreateNew is used.
            // An InvalidOperationException from either path is swallowed, so the click does
            // nothing instead of failing.
            try
            {
                ((Folder is Folder)
                    ? formSendMail.CreateNew("", ((Folder)Folder).Account.GetBindingAccount<MailAccount>())
                    : formSendMail.CreateNew()).Show();
            }
            catch (InvalidOperationException)
            {
                // ignored
            }
        }

        /// <summary>
        /// After the base handling, SelectedMessageChanged is raised when the grid has a focused
        /// item, so listeners resync when the control regains focus.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            if (DataGrid.FocusedItem != null)
            {
                this.SelectedMessageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The item menu and the group header menu both route exports through ExportWithGUI with
        /// the chosen format.
        /// </summary>
        private void menuItem_Context_Export_ExportToCSV_Click(object sender, EventArgs e)
        {
            this.ExportWithGUI(ControlDataGrid.ExportFormat.CSV);
        }

        private void menuItem_Context_Export_ExportToHTML_Click(object sender, EventArgs e)
        {
            this.ExportWithGUI(ControlDataGrid.ExportFormat.HTML);
        }

        private void toolStripGroupMenuItemCollapseAll_Click(object sender, EventArgs e)
        {
            // EnsureVisible follows the collapse so the view stays in range after rows disappear.
            this.DataGrid.CollapseAll();
            this.DataGrid.EnsureVisible();
        }

        private void toolStripGroupMenuItemExpandAll_Click(object sender, EventArgs e)
        {
            // EnsureVisible follows the expand so the view stays in range after rows are added.
            this.DataGrid.ExpandAll();
            this.DataGrid.EnsureVisible();
        }

        private void toolStripGroupMenuItemExportToCSV_Click(object sender, EventArgs e)
        {
            // Export to CSV
            this.ExportWithGUI(ControlDataGrid.ExportFormat.CSV);
        }

        private void toolStripGroupMenuItemExportToHTML_Click(object sender, EventArgs e)
        {
            // Export to HTML
            this.ExportWithGUI(ControlDataGrid.ExportFormat.HTML);
        }

        private void menuItem_Context_DownloadSelected_Click(object sender, EventArgs e)
        {
            this.DownloadSelected();
        }

        /// <summary>
        /// The base effect is computed first, and the branches below may replace it.
        /// </summary>
        protected override void UpdateDragDropEffect(DragEventArgs e)
        {
            base.UpdateDragDropEffect(e);

            // Handle move/group change only in case ctrl was not pressed
            if (MailDataObject.IsMailDataObject(e.Data, false) && (e.KeyState & (int)DragDropKeyStates.ControlKey) == 0)
            {
                // A drag within the shown folder is a Move only when the grid is sorted, grouped
                // and sorted by the Flag or Category column. In every other case within the same
                // folder it is None. Mail from another folder keeps the base effect.
                if (object.Equals(MailDataObject.GetSourceFolder(e.Data), this.FolderNew))
                {
                    if (this.DataGrid.SortColumnIndex >= 0 && this.DataGrid.UseGroups)
                    {
                        if (this.DataGrid.SortColumn.Name == "Flag" || this.DataGrid.SortColumn.Name == "Category")
                        {
                            e.Effect = DragDropEffects.Move;
                            return;
                        }
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            else
            {
                // The else branch covers non-mail data and Ctrl drags. Data with file group
                // descriptors becomes a Copy, and anything else keeps the base effect.
                if (MailDataObject.ContainsFileGroupDescriptors(e.Data))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }

        }

        /// <summary>
        /// User dropped something into grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void controlMessages_DragDrop(object sender, DragEventArgs e)
        {
            // Only mail data dragged without Ctrl from the shown folder is handled here. Any other
            // drop is ignored by this handler.
            if (MailDataObject.IsMailDataObject(e.Data))
            {
                // Handle move/group change only in case ctrl was not pressed
                if ((e.KeyState & (int)DragDropKeyStates.ControlKey) == 0
                    && object.Equals(MailDataObject.GetSourceFolder(e.Data), this.FolderNew))
                {
                    // Grouping must be on, because the drop target's group value is what gets
                    // copied.
                    if (this.DataGrid.UseGroups)
                    {
                        // Converts the screen drop point to grid coordinates and takes the item
                        // there. A drop on empty space yields null and changes nothing.
                        MailItem item = (MailItem)this.DataGrid.GetItem(this.DataGrid.PointToClient(new Point(e.X, e.Y)), true);
                        if (item != null)
                        {
                            // Under Flag grouping, each dragged MailItem takes the target's
                            // Flagged value. For example, dropping three unflagged mails onto a
                            // flagged row flags all three.
                            if (this.DataGrid.SortColumn.Name == "Flag")
                            {
                                foreach (IMail draggedMail in MailDataObject.GetMails(e.Data))
                                {
                                    if (draggedMail is MailItem mail)
                                    {
                                        mail.Flagged = item.Flagged;
                                    }
                                }
                            }
                            else
                            {
                                // Under Category grouping, the dragged mails are collected and
                                // given the target's categories in one call. Under any other
                                // grouping the drop does nothing.
                                if (this.DataGrid.SortColumn.Name == "Category")
                                {
                                    List<ICategorizableItem> items = new List<ICategorizableItem>();

                                    foreach (MailItem draggedMail in MailDataObject.GetMails(e.Data))
                                    {
                                        if (draggedMail is MailItem mail)
                                        {
                                            items.Add(mail);
                                        }
                                        else
                                        {
                                            foreach (var category in item.CategoryNames)
                                            {
                                                if (!draggedMail.CategoryNames.Contains(category))
                                                {
                                                    draggedMail.CategoryNames.Add(category);
                                                }
                                            }
                                        }
                                    }

                                    // SetCategories is called only when at least one mail was
                                    // collected.
                                    if (items.Count > 0)
                                    {
                                        UI.Categories.CommonOperations.SetCategories(items, item.CategoryNames);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void menuStripNoDataLocationContext_Opening(object sender, CancelEventArgs e)
        {
            // Open is enabled only while a folder is set.
            this.menuItem_NoDataLocationContext_Open.Enabled = (this.FolderNew != null);
        }

        private void menuItem_Context_CreateMeetingFromMessage_Click(object sender, EventArgs e)
        {
            this.CreateMeetingFromCurrentMessage();
        }

        private void menuItem_Context_CreateTaskFromMessage_Click(object sender, EventArgs e)
        {
            this.CreateTaskFromCurrentMessage();
        }

        private void menuItem_Context_MoveToJunk_Click(object sender, EventArgs e)
        {
            // A null or empty selection leaves the menu click without effect. Otherwise the shared
            // operation moves the messages to spam, with the parent form as owner.
            var messageItems = GetSelectedMessagesList();

            if (messageItems == null || messageItems.Count == 0)
            {
                return;
            }

            UI.Mail.CommonOperations.MoveMessagesToSpam(ParentForm, messageItems);
        }

        private void menuItem_Context_MoveToArchive_Click(object sender, EventArgs e)
        {
            MoveToArchive();
        }

        private void menuItem_Context_MoveToJunk_MoveToJunk_Click(object sender, EventArgs e)
        {
            // The three junk sub-entries differ only in the move type passed: plain move, or move
            // plus blacklisting of the sender's address or of the sender's domain.
            MoveToJunk(moveToSpamType: MoveToSpamCommand.MoveToSpamType.JustMove);
        }

        private void menuItem_Context_MoveToJunk_MoveAndBlacklistEmail_Click(object sender, EventArgs e)
        {
            MoveToJunk(moveToSpamType: MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
        }

        private void menuItem_Context_MoveToJunk_MoveAndBlacklistDomain_Click(object sender, EventArgs e)
        {
            MoveToJunk(moveToSpamType: MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
        }

        private void menuItem_Context_BlackListSender_Click(object sender, EventArgs e)
        {
            // Adds the selected senders' addresses to the blacklist rule without moving the
            // messages.
            var messageItems = GetSelectedMessagesList();

            if (messageItems == null || messageItems.Count == 0)
            {
                return;
            }

            MoveToSpamCommand.AddAddressesToBlackListRule(messageItems, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
        }

        private void menuItem_Context_BlackListSenderDomain_Click(object sender, EventArgs e)
        {
            // Same as the sender entry, but blacklists the sender domains.
            var messageItems = GetSelectedMessagesList();

            if (messageItems == null || messageItems.Count == 0)
            {
                return;
            }

            MoveToSpamCommand.AddAddressesToBlackListRule(messageItems, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
        }

        private void menuItem_GroupHeader_BlackListSender_Click(object sender, EventArgs e)
        {
            // Group header blacklist entries reuse the item menu handlers, so both menus act on
            // the same selection.
            menuItem_Context_BlackListSender_Click(sender, e);
        }

        private void menuItem_GroupHeader_BlackListSenderDomain_Click(object sender, EventArgs e)
        {
            menuItem_Context_BlackListSenderDomain_Click(sender, e);
        }

        private void menuItem_Context_MoveToInbox_Click(object sender, EventArgs e)
        {
            // Mirrors the junk handler: a null or empty selection returns, and otherwise the
            // messages go to the inbox through the shared operation.
            var messageItems = GetSelectedMessagesList();

            if (messageItems == null || messageItems.Count == 0)
            {
                return;
            }

            UI.Mail.CommonOperations.MoveMessagesToInbox(ParentForm, messageItems);
        }

        private void menuItem_Context_MoveToInbox_MoveToInbox_Click(object sender, EventArgs e)
        {
            // The inbox sub-entries choose a plain move, or a move that also removes the
            // blacklisted address or domain.
            MoveToInbox(moveToInboxType: MoveOutFromSpamCommand.MoveToInboxType.JustMove);
        }

        private void menuItem_Context_MoveToInbox_MoveAndRemoveEmail_Click(object sender, EventArgs e)
        {
            MoveToInbox(moveToInboxType: MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedEmail);
        }

        private void menuItem_Context_MoveToInbox_MoveAndRemoveDomain_Click(object sender, EventArgs e)
        {
            MoveToInbox(moveToInboxType: MoveOutFromSpamCommand.MoveToInboxType.MoveAndRemoveBlacklistedDomain);
        }

        private void messageDetail_CurrentMailChanged(object sender, EventArgs e)
        {
            // Keeps the grid in step with the detail pane. When the pane shows a different
            // MailItem, it becomes the grid's current item. Nothing happens when the grid has no
            // current item or the pane's mail is not a MailItem.
            if (this.CurrentItem != null)
            {
                if (!this.CurrentItem.Equals(this.messageDetail.CurrentMail))
                {
                    if (this.messageDetail.CurrentMail is MailItem mailItem)
                    {
                        this.CurrentItem = mailItem;
                    }
                }
            }
        }

        private void menuItem_Context_WatchForReply_DropDownOpening(object sender, EventArgs e)
        {
            var messageItem = CurrentMessage;

            // watching becomes true if any examined item notifies on reply. notifyWhenNotReplied
            // keeps the last non-null time seen.
            var watching = false;
            DateTime? notifyWhenNotReplied = null;

            var selectedMoreThanOne = false;

            if (messageItem == null || IsFocusedItemSelected)
            {
                var count = 0;

                foreach (MailItem item in SelectedItems)
                {
                    watching |= item.NotifyWhenReplied;

                    if (item.NotifyWhenNotReplied != null)
                    {
                        notifyWhenNotReplied = item.NotifyWhenNotReplied;
                    }

                    count++;

                    // we went through all possible menu clicks, so no need to process other items
                    if (count > 1 && watching && notifyWhenNotReplied != null)
                    {
                        break;
                    }

                    // At the 1000th item both values are reset. The loop continues, so later items
                    // can set them again.
                    if (count == 1000)
                    {
                        watching = false;
                        notifyWhenNotReplied = null;
                    }
                }

                // Remembered so the current-setting entry, which shows one message's time, is
                // hidden for multiple selections.
                if (count > 1)
                {
                    selectedMoreThanOne = true;
                }
            }
            else
            {
                // For a single message its not-replied time is taken directly, including null.
                watching |= messageItem.NotifyWhenReplied;
                notifyWhenNotReplied = messageItem.NotifyWhenNotReplied;
            }


            // The current-setting entry only displays the time, so it is never clickable.
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Enabled = false;
           
            menuItem_Context_WatchForReply_NotifyWhenReplied.Checked = watching;

            menuItem_Context_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = (notifyWhenNotReplied == null);
            // Checked only for a real time. A value equal to default(DateTime) counts as set but
            // already notified.
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked = (notifyWhenNotReplied != null && notifyWhenNotReplied != default(DateTime));

            // Stop watching and its separator appear when either kind of watch is active.
            menuItem_Context_WatchForReply_Separator1.Visible = menuItem_Context_WatchForReply_StopWatching.Visible =
                (watching || notifyWhenNotReplied != null);

            if (notifyWhenNotReplied != null && !selectedMoreThanOne)
            {
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true;
                // A real time is converted to local time and formatted. The default(DateTime)
                // value shows the already-notified resource text.
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text =
                   (notifyWhenNotReplied != default(DateTime)) ? ((DateTime)notifyWhenNotReplied).ToLocalTime().ToDayAndTimeFormatString()
                   : RenriVel.Resources.UI.Forms.WatchForNotRepliedAlreadyNotified; // differs when the notification is set to UTC DateTime minimum value
            }
            else
            {
                menuItem_Context_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible = menuItem_Context_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false;
            }
        }

        private void menuItem_Context_WatchForReply_Click(object sender, EventArgs e)
        {
            // Toggles the setting by passing the opposite of the current check state on the
            // replied entry.
            WatchForReply(!menuItem_Context_WatchForReply_NotifyWhenReplied.Checked);
        }

        public void WatchForReply(bool watchForReply)
        {
            // The licensing check runs only when turning the watch on, so turning it off is never
            // blocked here.
            if (watchForReply && RenriVel.Program.LicensingManager.IsFeatureRestricted(this, Licensing.Restrictions.FeatureRestriction.RestrictedFeature.WatchForReply))
            {
                return;
            }

            var messageItems = GetSelectedMessagesList();

            // A null list returns. An empty list skips the loop but still updates the Watched
            // folder on the main forms.
            if (messageItems == null)
            {
                return;
            }

            foreach (var messageItem in messageItems)
            {
                messageItem.NotifyWhenReplied = watchForReply;
            }

            // Enabling shows the Watched special folder on each mail main form. Disabling hides it
            // only where it has become empty.
            foreach (var mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (watchForReply)
                {
                    mainForm.ShowSpecialFolder(SpecialFolderType.Watched);
                }
                else
                {
                    mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.Watched);
                }
            }
        }

        private void menuItem_Context_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object sender, EventArgs e)
        {
            // Computes the notification time for the LaterToday option.
            var notificationOption = RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday;

            DateTime notificationTime = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(notificationOption);

            // Shown only when that time's day-of-month equals DateTime.UtcNow's day. If the
            // computed time falls on the next day, the entry is hidden.
            menuItem_Context_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = (notificationTime.Day == DateTime.UtcNow.Day);
        }

        private void menuItem_Context_WatchForNotRepliedSetTime(object sender, EventArgs e)
        {
            DateTime? notificationTime = null;

            // The clicked item's Tag holds the option. A null Tag leaves the time null, which
            // clears the not-replied watch.
            if (((ToolStripMenuItem)sender).Tag != null)
            {
                notificationTime = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(((ToolStripMenuItem)sender).Tag);
            }

            WatchForNotRepliedReply(notificationTime);
        }

        public void WatchForNotRepliedReply(DateTime? notificationTime)
        {
            // As with WatchForReply, the licensing check applies only when a time is being set,
            // not when it is cleared.
            if (notificationTime != null && RenriVel.Program.LicensingManager.IsFeatureRestricted(this, Licensing.Restrictions.FeatureRestriction.RestrictedFeature.WatchForReply))
            {
                return;
            }

            var messageItems = GetSelectedMessagesList();

            if (messageItems == null)
            {
                return;
            }

            // Every selected message gets the same time, or null.
            foreach (var messageItem in messageItems)
            {
                messageItem.NotifyWhenNotReplied = notificationTime;
            }

            foreach (var mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (notificationTime != null)
                {
                    mainForm.ShowSpecialFolder(SpecialFolderType.Watched);
                }
                else
                {
                    mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.Watched);
                }
            }
        }

        private void menuItem_Context_WatchForReply_StopWatching_Click(object sender, EventArgs e)
        {
            StopWatchingForReply();
        }

        public void StopWatchingForReply()
        {
            // Clears every notification on each selected message, with no licensing check, then
            // hides the Watched folder on each mail main form where it is now empty.
            var messageItems = GetSelectedMessagesList();

            if (messageItems == null)
            {
                return;
            }

            foreach (var messageItem in messageItems)
            {
                messageItem.ClearNotifications();
            }

            foreach (var mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.Watched);
            }
        }
    }
}
