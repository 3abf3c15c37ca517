using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ToolStripControls;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.UI.Categories;
using RenriVel.Accounts;
using RenriVel.Storage.Mail.Data;
using System.Linq.Expressions;
using Microsoft.Win32;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;

namespace RenriVel.UI.Controls
{
    public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable
    {
        #region Context menu

        private void menuItem_Context_CreateRuleSender_Click(object sender, EventArgs e)
        {

        }

        private void menuItem_Context_SenderAsSpam_Click(object sender, EventArgs e)
        {

        }

        private void menuItem_Context_MoveToJunk_Click(object sender, EventArgs e)
        {
            // Nothing is done when no actionable items exist.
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
            // Only the senders' addresses are blacklisted here; the messages are not moved.
            var items = new List<MailItem>(GetActionableItems(true));
            if (items == null || items.Count == 0)
                return;

            MoveToSpamCommand.AddAddressesToBlackListRule(items, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
        }

        private void menuItem_Context_BlacListSenderDomain_Click(object sender, EventArgs e)
        {
            // The senders' domains are blacklisted; the messages are not moved.
            var items = new List<MailItem>(GetActionableItems(true));
            if (items == null || items.Count == 0)
                return;

            MoveToSpamCommand.AddAddressesToBlackListRule(items, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
        }

        /// <summary>
        /// The group-header entry shares the context-menu behaviour.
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

        void ConversationItems_NewItems(object sender, Storage.ItemEventArgs<ConversationItem> e)
        {
            // The counter is shared with other threads, so it changes under unreadLock. The
            // item-count display is refreshed on the UI thread by SafeBeginInvoke, without
            // blocking the caller.
            lock (unreadLock)
            {
                // Events from collections other than the current unread collection are ignored.
                // This keeps a replaced collection from skewing the count.
                if (unreadCollection == sender)
                {
                    unreadCount += e.Items.Count;

                    this.SafeBeginInvoke(new MethodInvoker(UpdateItemCount));
                }
            }
        }

        void ConversationItems_RemoveItems(object sender, Storage.ItemEventArgs<ConversationItem> e)
        {
            lock (unreadLock)
            {
                if (unreadCollection == sender)
                {
                    unreadCount -= e.Items.Count;

                    this.SafeBeginInvoke(new MethodInvoker(UpdateItemCount));
                }
            }
        }

        #endregion

        protected override ConversationItem FolderColumnsLastItem
        {
            // Without folder columns, the last active conversation reads as null and writes are
            // dropped.
            get { return FolderColumns == null ? null : FolderColumns.LastActiveConversation; }
            set { if (FolderColumns != null) FolderColumns.LastActiveConversation = value; }
        }

        /// <summary>
        /// Without folder columns, this reads false and writes are dropped.
        /// </summary>
        protected override bool FolderColumnsEnsureVisible
        {
            get { return FolderColumns != null && FolderColumns.LastConversationEnsureVisible; }
            set { if (FolderColumns != null) FolderColumns.LastConversationEnsureVisible = value; }
        }

        public override void GetItemsCount(out int unread, out int total)
        {
            base.GetItemsCount(out unread, out total);

            // -1 tells callers that no unread count is tracked, as distinct from zero unread.
            unread = (unreadCollection == null ? -1 : unreadCount);
        }

        /// <summary>
        /// True whenever a row is focused, even if nothing is selected.
        /// </summary>
        public bool IsAnyItemSelected
        {
            get
            {
                return SelectedItemsCount > 0 || CurrentItem != null;
            }
        }

        /// <summary>
        /// Tag names are compared case-insensitively. The focused row is checked first, then the
        /// selection.
        /// </summary>
        public bool HasAnySelecetdItemTag(string tag)
        {
            if (SelectedItemsCount == 0 && CurrentItem == null)
            {
                return false;
            }

            if (CurrentItem != null)
            {
                if (CurrentItem.CategoryNames.Contains(tag, StringComparer.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            if (SelectedItems.Any(i => i.CategoryNames.Contains(tag, StringComparer.InvariantCultureIgnoreCase)))
            {
                return true;
            }

            return false;
        }

        private void contextMenuMessages_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var markAsReadOff = false;
            var markAsUnreadOff = false;

            var flagOn = false;
            var flagOff = false;

            var watchForReplyOn = false;

            var snoozingEnabled = false;

            var excludeFromConversation = false;

            var inspectArchive = false;

            Storage.Application.Folder sf = Folder as Storage.Application.Folder;

            var isArchiveFolder = sf != null && sf.SpecialType == SpecialFolderType.Archive;

            // Selection counts only when the focused row is part of it, or when nothing is
            // focused; otherwise the menu reflects the focused row alone.
            if (
                (CurrentItem == null) ||
                (IsFocusedItemSelected)
                )
            {
                int totalSelected = 0;
                int inspectedAccountsCount = 0;
                // Caches the archive check per account. It only ever stores 0 (no archive) or 2
                // (Gmail without the Inbox label), because result 1 ends the archive check at
                // once.
                var inspectedAccounts = new Dictionary<string, int>();

                // we calculate everything according to select elements
                foreach (ConversationItem item in SelectedItems)
                {
                    // Enabling rule: Mark as read is enabled if any item is unread, and Mark as
                    // unread if any item is read.
                    if (item.IsUnread)
                        markAsReadOff = true;
                    else
                        markAsUnreadOff = true;

                    if (item.IsFlagged) flagOn = true;
                    if (!item.IsFlagged) flagOff = true;
                    if (item.EverSnoozed) snoozingEnabled = true;
                    if (item.ConversationId.Kind != ConversationKind.Field) excludeFromConversation = true;

                    totalSelected++;

                    // Once every option is already as open as it can get, later items cannot
                    // change the menu, so the loop stops early.
                    if (
                        markAsReadOff && markAsUnreadOff &&
                        flagOff && flagOn &&
                        snoozingEnabled && (inspectArchive || isArchiveFolder)
                        )
                        break;
                    else
                    {
                        // now check if moving option should be showed (all emails are already in archive)
                        if (!isArchiveFolder && !inspectArchive)
                        {
                            var accountId = item.AccountId;

                            if (accountId != null)
                            {
                                int inspectResult;

                                if (!inspectedAccounts.TryGetValue(accountId, out inspectResult))
                                {
                                    var account = item.Folder.Account;

                                    // Codes: 2 is a Gmail account, where archiving means removing
                                    // the Inbox label, so it depends on each item. 1 is an account
                                    // with an Archive folder. 0 is neither.
                                    if (account is ImapAccount imapAccount && imapAccount.IMAPConfiguration.ServerType == ImapServerType.Gmail)
                                        inspectResult = 2;
                                    else
                                        inspectResult = account.CanHaveSpecialFolder(SpecialFolderType.Archive) ? 1 : 0;
                                }

                                // && binds tighter than ||. So this is true for result 1, or for
                                // Gmail only when the item still carries the \Inbox label.
                                if (inspectResult == 1 || inspectResult == 2 && item.CategoryNames.Contains("\\Inbox", StringComparer.OrdinalIgnoreCase))
                                    inspectArchive = true;
                                else
                                {
                                    inspectedAccounts[accountId] = inspectResult;

                                    // After 1000 distinct accounts recorded as non-archivable,
                                    // Archive is shown anyway instead of continuing to inspect.
                                    if (++inspectedAccountsCount >= 1000) //MAGIC! = some big number
                                        inspectArchive = true;
                                }
                            }
                        }

                        // At 1000 items the scan gives up and enables every option, so a huge
                        // selection does not stall the UI. Archive is shown unless already in the
                        // Archive folder.
                        if (totalSelected == 1000) //MAGIC! = some big number - just prevents bloking UI for too long
                        {
                            markAsReadOff = markAsUnreadOff = flagOff = flagOn = snoozingEnabled = excludeFromConversation = true;
                            inspectArchive = !isArchiveFolder;
                            break;
                        }
                    }
                }

                // With a single item, the state comes from that item's own messages.
                // Watch-for-reply needs a message flagged Waiting, and archiving needs an
                // archivable folder or a Gmail label folder with \Inbox.
                if (totalSelected == 1)
                {
                    watchForReplyOn = GetActionableItems(true, false, false, new ItemFlagsQuery(ItemFlags.Waiting)).Any();

                    inspectArchive = GetActionableItems(true, false, false).Any(mi => FolderExtensions.IsArchivableFolder(mi.Folder) || FolderExtensions.IsGmailAllOrLabelFolder(mi.Folder) && mi.CategoryNames.Contains("\\Inbox"));
                }
            }
            else
            {
                if (CurrentItem.IsUnread)
                    markAsReadOff = true;
                else
                    markAsUnreadOff = true;

                if (CurrentItem.IsFlagged) flagOn = true;
                if (!CurrentItem.IsFlagged) flagOff = true;
                if (CurrentItem.EverSnoozed) snoozingEnabled = true;

                // Same per-message checks as the single-selection case, applied to the focused
                // row.
                watchForReplyOn = GetActionableItems(true, false, false, new ItemFlagsQuery(ItemFlags.Waiting)).Any();

                if (CurrentItem.ConversationId.Kind != ConversationKind.Field) excludeFromConversation = true;

                inspectArchive = GetActionableItems(true, false, false).Any(mi => FolderExtensions.IsArchivableFolder(mi.Folder) || FolderExtensions.IsGmailAllOrLabelFolder(mi.Folder) && mi.CategoryNames.Contains("\\Inbox"));
            }

            // Downloading needs the account manager online and something selected. The item is
            // hidden entirely when mail bodies are not persisted.
            menuItem_Context_DownloadSelected.Enabled = menuItem_GroupHeader_DownloadSelected.Enabled = Program.AccountManager.UserOnline && IsAnyItemSelected;
            menuItem_Context_DownloadSelected.Visible = !CommonSettings.DoNotPersistMailBodies;

            menuItem_Context_MarkAsRead.Enabled = menuItem_GroupHeader_MarkAsRead.Enabled = markAsReadOff;
            menuItem_Context_MarkAsUnread.Enabled = menuItem_GroupHeader_MarkAsUnread.Enabled = markAsUnreadOff;

            // A mixed selection shows the Flag item as indeterminate.
            if (flagOn && flagOff)
                menuItem_Context_Flag.CheckState = menuItem_GroupHeader_Flag.CheckState = CheckState.Indeterminate;
            else if (flagOn)
                menuItem_Context_Flag.CheckState = menuItem_GroupHeader_Flag.CheckState = CheckState.Checked;
            else
                menuItem_Context_Flag.CheckState = menuItem_GroupHeader_Flag.CheckState = CheckState.Unchecked;

            Storage.Application.Folder sf2 = Folder as Storage.Application.Folder;
            // In the spam folder, Move to inbox and the blacklist items replace Move to junk.
            var isSpamFolder = sf2 != null && UIUtils.IsFolderSpamFolder(sf2);

            menuItem_Context_MoveToArchive.Visible = inspectArchive;
            menuItem_Context_MoveToJunk.Visible = !isSpamFolder;
            menuItem_Context_MoveToInbox.Visible = isSpamFolder;

            menuItem_GroupHeader_MoveToArchive.Visible = inspectArchive;
            menuItem_GroupHeader_MoveToJunk.Visible = !isSpamFolder;
            menuItem_GroupHeader_MoveToInbox.Visible = isSpamFolder;

            // Tagging needs a real selection; a focused but unselected row is not enough here.
            menuItem_Context_Tag.Enabled = menuItem_GroupHeader_Tag.Enabled = SelectedItemsCount > 0;
            menuItem_Context_Tag.RefreshSubmenu();
            menuItem_GroupHeader_Tag.RefreshSubmenu();

            // Watch-for-reply and snooze apply only when every considered item is grouped by the
            // Field conversation kind.
            menuItem_Context_WatchForReply.Visible = watchForReplyOn && !excludeFromConversation;
            menuItem_Context_Snooze.Visible = !excludeFromConversation;
            menuItem_Context_Snooze_Unsnooze.Visible = menuItem_Context_Snooze_Separator2.Visible = snoozingEnabled;

            menuItem_Context_Separator_BlackList.Visible = isSpamFolder;
            menuItem_Context_BlackListSender.Visible = isSpamFolder;
            menuItem_Context_BlackListSenderDomain.Visible = isSpamFolder;

            menuItem_GroupHeader_Separator_BlackList.Visible = isSpamFolder;
            menuItem_GroupHeader_BlackListSender.Visible = isSpamFolder;
            menuItem_GroupHeader_BlackListSenderDomain.Visible = isSpamFolder;
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new message is bound to the current folder's account when the folder is a storage
            // folder; otherwise the default compose window opens.
            try
            {
                (Folder is Storage.Application.Folder ? formSendMail.CreateNew(string.Empty,
                    AccountUtils.GetBindingAccount<MailAccount>(((Storage.Application.Folder)Folder).Account)) :
                    formSendMail.CreateNew()).Show();
            }
            catch (InvalidOperationException)
            {
                return;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Raised again on focus so listeners resync with the row focused on return.
            if (DataGrid.FocusedItem != null)
                SelectedMessageChanged?.Invoke(this, EventArgs.Empty);
        }

        private void menuItem_Context_Export_ExportToCSV_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
        }

        private void menuItem_Context_Export_ExportToHTML_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.HTML, true);
        }

        private void toolStripGroupMenuItemCollapseAll_Click(object sender, EventArgs e)
        {
            // Keeps the focused row in view after the group layout changes.
            DataGrid.CollapseAll();
            DataGrid.EnsureVisible();
        }

        private void toolStripGroupMenuItemExpandAll_Click(object sender, EventArgs e)
        {
            // Keeps the focused row in view after the group layout changes.
            DataGrid.ExpandAll();
            DataGrid.EnsureVisible();
        }

        private void toolStripGroupMenuItemExportToCSV_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
        }

        private void toolStripGroupMenuItemExportToHTML_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.HTML, true);
        }

        private void menuItem_Context_DownloadSelected_Click(object sender, EventArgs e)
        {
            DownloadSelected();
        }

        private void toolStripGroupMenuItemDownloadSelected_Click(object sender, EventArgs e)
        {
            DownloadSelected();
        }

        protected override void UpdateDragDropEffect(DragEventArgs e)
        {
            base.UpdateDragDropEffect(e);

            // Bit 8 of KeyState is the Ctrl key. Without Ctrl, a drop back into the same folder
            // only means something when the grid is grouped by Flag or Category, where it copies
            // the target group's value onto the dragged mail; any other layout rejects the drop.
            if (MailDataObject.IsMailDataObject(e.Data, false) && (e.KeyState & 8) == 0)
            {
                if (object.Equals(MailDataObject.GetSourceFolder(e.Data), FolderNew))
                {
                    if ((DataGrid.SortColumnIndex >= 0) && DataGrid.UseGroups)
                    {
                        if (DataGrid.SortColumn.Name == "Flag" || DataGrid.SortColumn.Name == "Category")
                        {
                            e.Effect = DragDropEffects.Move;
                        }
                        else
                        {
                            e.Effect = DragDropEffects.None;
                        }
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            else if (MailDataObject.ContainsFileGroupDescriptors(e.Data))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void controlMessages_DragDrop(object sender, DragEventArgs e)
        {
            if (MailDataObject.IsMailDataObject(e.Data))
            {
                // These are the same conditions UpdateDragDropEffect checks, so a drop only acts
                // in a case where Move was shown.
                if ((e.KeyState & 8) == 0 && object.Equals(MailDataObject.GetSourceFolder(e.Data), FolderNew)
                    && DataGrid.UseGroups)
                {
                    // The row under the cursor supplies the flag state or tag set that every
                    // dropped message receives.
                    ConversationItem dropItem = (ConversationItem)DataGrid.GetItem(DataGrid.PointToClient(new Point(e.X, e.Y)), true);

                    if (dropItem != null)
                    {
                        if (DataGrid.SortColumn.Name == "Flag")
                        {
                            foreach (var item in MailDataObject.GetMails(e.Data))
                            {
                                if (item is MailItem)
                                {
                                    ((MailItem)item).Flagged = dropItem.IsFlagged;
                                }
                            }
                        }
                        else if (DataGrid.SortColumn.Name == "Category")
                        {
                            List<Storage.Application.ICategorizableItem> items = new List<Storage.Application.ICategorizableItem>();
                            foreach (MailItem item in MailDataObject.GetMails(e.Data))
                            {
                                var mailItem = item as MailItem;

                                if (mailItem != null)
                                    items.Add(mailItem);
                                else
                                {
                                    foreach (string category in dropItem.CategoryNames)
                                    {
                                        if (!item.CategoryNames.Contains(category))
                                        {
                                            item.CategoryNames.Add(category);
                                        }
                                    }
                                }
                            }

                            // Categories are written in one batch for all dropped mail items,
                            // replacing their tags with the target row's tag set.
                            if (items.Count > 0)
                                RenriVel.UI.Categories.CommonOperations.SetCategories(items, dropItem.CategoryNames);
                        }
                    }
                }
            }
        }

        private void menuStripNoDataLocationContext_Opening_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Open needs a folder to open.
            menuItem_NoDataLocationContext_Open.Enabled = (FolderNew != null);
        }

        private void menuItem_Context_CreateMeetingFromMessage_Click(object sender, EventArgs e)
        {
            CreateMeetingFromCurrentMessage(true);
        }

        private void menuItem_Context_CreateTaskFromMessage_Click(object sender, EventArgs e)
        {
            CreateTaskFromCurrentMessage(true);
        }

        private void messageDetail_CurrentMailChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns conversation rows into every mail item of those conversations, so a tag reaches
        /// each message and not just the summary row. Items are grouped by folder so each folder
        /// runs one query for all its conversations. Results come lazily, ordered by received date
        /// within each folder.
        /// </summary>
        private IEnumerable<ICategorizableItem> ExpandCategorizableItems(IEnumerable<ICategorizableItem> items)
        {
            foreach (var group in items.Cast<ConversationItem>().GroupBy(i => i.Folder))
            {
                foreach (var item in group.Key.CreateFilteredFolder(new QueryDefinition(new ConversationIdQuery(group.Select(i => i.ConversationId)), null,
                    new OrderModifier(new SortField[] { ConversationSort.ReceivedDate })), false).MailItems)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Tag operations on conversations act on their expanded messages.
        /// </summary>
        public override void GroupCategorize(IEnumerable<ICategorizableItem> items, params string[] categoryNames)
        {
            base.GroupCategorize(ExpandCategorizableItems(items), categoryNames);
        }

        public override void GroupUncategorize(IEnumerable<ICategorizableItem> items, params string[] categoryNames)
        {
            base.GroupUncategorize(ExpandCategorizableItems(items), categoryNames);
        }

        public override void GroupToggleCategory(IEnumerable<ICategorizableItem> items, string categoryName)
        {
            base.GroupToggleCategory(ExpandCategorizableItems(items), categoryName);
        }

        protected override bool UpdateCategories(ConversationItem categorizableItem, ICollection<string> selectedCategories)
        {
            // Compares the tag sets ignoring order; for example, {A,B} and {B,A} count as equal.
            // Names are compared with the default ordering, so a case difference counts as a
            // change.
            if (categorizableItem.CategoryNames.Count != selectedCategories.Count ||
                !categorizableItem.CategoryNames.OrderBy(i => i).SequenceEqual(selectedCategories.OrderBy(i => i)))
            {
                // Every message of the conversation in this folder receives the same tag set,
                // replacing the tags it had.
                var items = categorizableItem.Folder
                    .CreateFilteredFolder(new QueryDefinition(new ConversationIdQuery(categorizableItem.ConversationId)), false).MailItems;

                items.SetItemsCategories(items.ToList(), selectedCategories);

                // True means tags were written. False means the set was unchanged and nothing was
                // touched.
                return true;
            }

            return false;
        }
    }
}
