/*
 * Adds the mail actions to the conversation list control: marking read or unread, flagging,
 * deleting, moving, copying, archiving, junk handling, snoozing, printing, saving, downloading and
 * creating meetings or tasks from a message. Most actions first collect mail items through
 * GetActionableItems or GetActionableItemsLastOnly, using the fromContextMenu flag to choose the
 * item source. Bulk changes then group the items by owning folder, so each folder's MailItems
 * collection only receives its own mails. Flag, delete and archive results are announced through
 * conversationPopup, and long actions run with a wait cursor or through FormLongOperation. The
 * context menu handlers at the end only forward to these public methods with fromContextMenu set
 * to true.
 */
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Licensing.Restrictions;
using RenriVel.Logging;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Schedule.Task;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Category;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Categories;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.UI.Tasks;
using ControlMailDetail = RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Printing;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Control showing list of conversations.
    /// </summary>
    public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable
    {
        #region Public Methods

        #region Mark As Unread

        /// <summary>
        /// Marks the specified selectedMessages as unread.
        /// </summary>
        /// <param name="selectedMessages">The messages to mark.</param>
        public void MarkAsUnread(IEnumerable<MailItem> selectedMessages)
        {
            // Grouping by Folder gives each folder's MailItems collection one call with only its
            // own mails. ToList materializes the groups so List.ForEach can be used. An empty
            // input produces no groups and makes no calls.
            selectedMessages
                .GroupBy(m => m.Folder)
                .ToList()
                .ForEach(g => g.Key.MailItems.MarkAsUnread(g));
        }

        #endregion

        #region MarkAllAsRead
        /// <summary>
        /// Marks all messages in conversations as read.
        /// </summary>
        public void MarkAllAsRead()
        {
            // The cursor is set back to Arrow after all folders have been processed.
            Cursor.Current = Cursors.WaitCursor;

            // For each conversation in Items, this builds a filtered view of its folder that
            // matches the conversation id, sorted by received date, and takes its mails. All mails
            // are flattened and regrouped by their real folder. For example, two conversations in
            // folder A with 3 and 2 mails become one group of 5 mails, passed in one MarkAsRead
            // call on A.
            Items.SelectMany(c => c.Folder.CreateFilteredFolder(
                    new QueryDefinition(
                        new ConversationIdQuery(c.ConversationId),
                        null,
                        new OrderModifier(new SortField[] { ConversationSort.ReceivedDate })),
                    matchFolderQuery: false)
                .MailItems)
                .GroupBy(m => m.Folder)
                .ToList()
                .ForEach(g => g.Key.MailItems.MarkAsRead(g));

            Cursor.Current = Cursors.Arrow;
        }
        #endregion

        #region Follow Up
        /// <summary>
        /// The items are copied into a list because the private overload enumerates them more than
        /// once, in Any and then in the chosen command. Folder permissions are checked while
        /// collecting.
        /// </summary>
        public void FollowUp(bool fromContextMenu)
        {
            FollowUp(
                GetActionableItems(
                        fromContextMenu,
                        withFolderPermissionsCheck: true)
                    .ToList());
        }
        /// <summary>
        /// Changes flag state (Flag / Unflag) of passed mails
        /// </summary>
        /// <param name="selectedMessages">Mails which flag state should be toggled</param>
        private void FollowUp(IEnumerable<MailItem> selectedMessages)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Despite the variable name, Any is used here, so a single flagged mail is enough to
            // unflag the whole selection. For example, with 3 selected mails where one is flagged,
            // all 3 are passed to UnflagCommand.
            bool allSelectedFLagged = selectedMessages.Any(m => m.Flagged);
            if (allSelectedFLagged)
            {
                new UnflagCommand(selectedMessages, AllowFlagUndo, background: true, Program.LongOperationService).SetUndoIfPossibleAndExecute();
            }
            else
            {
                // Flagging marks only the newest mail of each conversation. Mails are grouped by
                // ConversationId, ordered by ReceivedDate descending, and the first one is kept.
                // For example, a conversation with mails received at times 1 and 2 only gets the
                // mail from time 2 flagged.
                new FlagCommand(
                    selectedMessages
                        .GroupBy(m => m.DataObject.ConversationId)
                        // From every conversation grab only the last mail
                        .Select(g => g.OrderByDescending(m => m.ReceivedDate).First()),
                    AllowFlagUndo, background: true, Program.LongOperationService)
                .SetUndoIfPossibleAndExecute();
            }

            // The popup only shows when undo is allowed. Its text follows the branch taken above.
            if (AllowFlagUndo)
            {
                conversationPopup.RunAnimation(allSelectedFLagged ? Resources.UI.Controls_base.MailUnflagged : Resources.UI.Controls_base.MailFlagged, showUndoMessage: true);
            }

            Cursor.Current = Cursors.Arrow;
        }
        #endregion

        #region Delete
        public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation)
        {
            // Only a Folder whose SpecialType is Deleted counts as the deleted items folder. This
            // result is passed as the second argument when collecting items.
            bool isDeletedItemsFolder = Folder is Folder f && f.SpecialType == SpecialFolderType.Deleted;
            Delete(GetActionableItems(fromContextMenu, isDeletedItemsFolder, withFolderPermissionsCheck: true).ToList(), permanently, noConfirmation: noConfirmation);
        }
        public void Delete(IEnumerable<MailItem> selectedMessages, bool permanently, bool noConfirmation)
        {
            try
            {
                // Null or empty input returns before any confirmation or cursor change. The
                // finally block still resets the cursor to Arrow.
                if (selectedMessages == null || selectedMessages.Count() == 0)
                {
                    return;
                }

                //Ask user if delete selected messages
                if (!noConfirmation && !UIUtils.AllowDeleteMails(selectedMessages, permanently))
                {
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;

                // The factory receives moveToTrash as the inverse of permanently. CanUndo is read
                // before execution and decides whether the popup offers the undo message.
                var command = MoveToTrashCommandFactory.Create(selectedMessages, moveToTrash: !permanently, permanently, background: true);
                bool showUndoMessage = command.CanUndo;
                command.SetUndoIfPossibleAndExecute();

                conversationPopup.RunAnimation(Resources.UI.Controls_base.MailDeleted, showUndoMessage);
            }
            catch (Exception e) when (((e as TargetInvocationException)?.InnerException ?? e) as OperationException is OperationException oe)
            {
                // The filter unwraps a TargetInvocationException to its inner exception and only
                // catches it when that is an OperationException. Its message is then shown as a
                // warning. Any other exception propagates after finally restores the cursor.
                MessageBox.Show(oe.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
            }
        }
        #endregion

        #region MoveToFolder
        /// <summary>
        /// Move to folder
        /// </summary>
        public void MoveToFolder(bool fromContextMenu)
        {
            // A null target folder makes MoveOrCopyToFolder ask the user for a folder.
            this.MoveOrCopyToFolder(null, true, fromContextMenu);
        }
        #endregion

        #region CopyToFolder
        /// <summary>
        /// Copy To Folder
        /// </summary>
        public void CopyToFolder(bool fromContextMenu)
        {
            this.MoveOrCopyToFolder(null, false, fromContextMenu);
        }
        #endregion

        #region Manipulation with selected messages

        #region PerformMailAction
        /// <summary>
        /// Performs the given mail action.
        /// </summary>
        public void PerformMailAction(bool context, CommonOperations.MailActionType forwardReplyType)
        {
            // Non-draft mails get the requested reply or forward action. Drafts are instead opened
            // for editing, with the current folder, view modifiers and sort fields passed along.
            var mailItemsToSend = GetActionableItemsLastOnly(context);
            CommonOperations.PerformMailAction(mailItemsToSend.Where(m => !m.IsDraft), forwardReplyType, ParentForm);
            CommonOperations.OpenMultiple(mailItemsToSend.Where(m => m.IsDraft).ToList(), ParentForm, Folder, ViewModifiers, GetCurrentSortFields());
        }

        public void PerformOpenAction(bool context)
        {
            // The context flag chooses between ActiveItems and SelectedItems. The chosen items are
            // copied into a new list of ConversationItem.
            CommonOperations.OpenMultiple(new List<ConversationItem>(context ? ActiveItems : SelectedItems), ParentForm, Folder, ViewModifiers, GetCurrentSortFields());
        }
        #endregion

        #region Save As
        /// <summary>
        /// Save item to desired location
        /// </summary>
        public void SaveAs(bool fromContextMenu)
        {
            var selectedItems = GetActionableItems(fromContextMenu, withFolderPermissionsCheck: true);
            // Exactly one item uses the single-item SaveAs overload. Zero or several items go to
            // the collection overload.
            if (selectedItems.Count() == 1)
            {
                CommonOperations.SaveAs(FindForm(), selectedItems.First());
            }
            else
            {
                CommonOperations.SaveAs(FindForm(), selectedItems);
            }
        }
        #endregion

        #region Attachments
        public bool HasAttachments(bool fromContextMenu)
        {
            // Folder permissions are not checked here, unlike SaveAttachments below.
            return CommonOperations.HasAttachments(null, GetActionableItems(fromContextMenu));
        }

        /// <summary>
        /// Performs save attachment operation
        /// </summary>
        public void SaveAttachments(bool fromContextMenu)
        {
            CommonOperations.SaveAttachments(FindForm(), GetActionableItems(fromContextMenu, withFolderPermissionsCheck: true));
        }
        #endregion

        #region MoveToFolder
        /// <summary>
        /// Move to folder
        /// </summary>
        public void MoveToFolder(Folder targetFolder, bool fromContextMenu)
        {
            this.MoveOrCopyToFolder(targetFolder, true, fromContextMenu);
        }
        #endregion

        #region CopyToFolder
        /// <summary>
        /// Copy to folder
        /// </summary>
        public void CopyToFolder(Folder targetFolder, bool fromContextMenu)
        {
            this.MoveOrCopyToFolder(targetFolder, false, fromContextMenu);
        }
        #endregion

        #region MoveToJunk
        public void MoveToJunk(bool fromContextMenu, Commands.MoveToSpamCommand.MoveToSpamType type)
        {
            // An empty selection returns early, so MoveToSpam is never called with no items.
            var allItems = new List<MailItem>(GetActionableItems(fromContextMenu));
            if (allItems == null || allItems.Count == 0)
            {
                return;
            }

            CommonOperations.MoveToSpam(allItems, type);
        }
        #endregion

        #region MoveToInbox

        public void MoveToInbox(bool fromContextMenu, Commands.MoveOutFromSpamCommand.MoveToInboxType type)
        {
            // An empty selection returns early, so MoveToInbox is never called with no items.
            var allItems = new List<MailItem>(GetActionableItems(fromContextMenu));
            if (allItems == null || allItems.Count == 0)
            {
                return;
            }

            CommonOperations.MoveToInbox(allItems, type);
        }

        #endregion
        
        #region MoveToArchive
        public void MoveToArchive(bool fromContextMenu)
        {
            CommonOperations.MoveToArchive(GetActionableItems(fromContextMenu));
            // The archived popup with the undo message is shown after every call, whatever the
            // number of items collected.
            conversationPopup.RunAnimation(Resources.UI.Controls_base.MailArchived, showUndoMessage: true);
        }
        #endregion

        private void MoveOrCopyToFolder(Folder targetFolder, bool move, bool fromContextMenu)
        {
            // The selection is materialized once with folder permissions checked. An empty
            // selection returns before any folder dialog opens.
            var selectedMessages = GetActionableItems(fromContextMenu, true, withFolderPermissionsCheck: true).ToList();
            if (selectedMessages.Count == 0)
            {
                return;
            }

            if (targetFolder == null)
            {
                // The dialog opens at the last selected mail folder and lists only mail folders.
                // If it is cancelled or nothing is selected, targetFolder stays null and nothing
                // is moved or copied.
                using (var selectFolderDialog = new formSelectFolder(
                    formSelectFolder.LastSelectedMailFolder,
                    FolderType.Mail, false, false))
                {
                    if (selectFolderDialog.ShowDialog(TopLevelControl) == DialogResult.OK &&
                        selectFolderDialog.SelectedFolder != null)
                    {
                        targetFolder = selectFolderDialog.SelectedFolder;
                    }
                }
            }

            if (targetFolder != null)
            {
                // The source folder is the current Folder when it is a Folder, otherwise
                // FolderNew. Its associated category name is read before the long operation
                // starts.
                var originalFolder = Folder as Folder ?? FolderNew;
                string categoryName = originalFolder?.AssociatedCategoryName;
                try
                {
                    if (move)
                    {
                        FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, (cancellationToken) =>
                        {
                            // Groups whose folder fails CheckModificationAllowed are skipped.
                            // ToList is needed because the groups are enumerated twice, once for
                            // category removal and once for the move, and it keeps
                            // CheckModificationAllowed from running twice.
                            var mailItemGroups = selectedMessages
                            .GroupBy(c => c.Folder)
                            .Where(g => CheckModificationAllowed(g.Key))
                            .ToList();

                            // Categories are only removed when the source folder has an associated
                            // category. The removal goes through each group's source folder
                            // collection, so it must run before MoveRange takes the items out of
                            // that folder.
                            if (categoryName != null)
                            {
                                //Remove categories from originating folders so items aren't Re-categorized after they are deleted.
                                mailItemGroups.ForEach(g => g.Key.MailItems.RemoveItemsCategories(g, new[] {categoryName}));
                            }
                            //Move items from their containing folders to the target folder
                            mailItemGroups.ForEach(g => g.Key.MailItems.MoveRange(g, targetFolder, cancellationToken));
                        });
                    }
                    else
                    {
                        FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, (cancellationToken) =>
                        {
                            // Copying applies the same per-folder permission filter. It removes no
                            // categories because the originals stay in place.
                            selectedMessages
                            .GroupBy(c => c.Folder)
                            .Where(g => CheckModificationAllowed(g.Key))
                            .ToList()
                            .ForEach(g => g.Key.MailItems.CopyRange(g, targetFolder, cancellationToken));
                        });
                    }
                }
                catch (TargetInvocationException ex)
                {
                    // Errors raised inside the long operation arrive wrapped in a
                    // TargetInvocationException. An inner OperationException is shown as a
                    // warning. Anything else is rethrown with throw, which keeps the original
                    // stack trace.
                    if (ex.InnerException is OperationException oe)
                    {
                        MessageBox.Show(oe.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        #endregion

        #region Update Date Settings
        /// <summary>
        /// Updates column settings.
        /// </summary>
        public void UpdateDateSettings()
        {
            string dtFormat;
            // The ShowCompleteDate setting defaults to false. When it is true, the standard .NET
            // "g" pattern (short date plus short time) is used. Otherwise the "[smart2]" format
            // string is handed to the column as it is.
            if (Program.Settings.GetValue("ShowCompleteDate", false))
            {
                dtFormat = "g";
            }
            else
            {
                dtFormat = "[smart2]";
            }
            // Only the Received and Sent columns are touched. The format is assigned only when it
            // differs, which avoids redundant property sets.
            foreach (DataGridColumn column in DataGrid.Columns)
            {
                if (column.Name == "Received" || column.Name == "Sent")
                {
                    if (column.DateTimeFormat != dtFormat)
                    {
                        column.DateTimeFormat = dtFormat;
                    }
                }
            }
        }
        #endregion

        #region Print
        /// <summary>
        /// Printing all is possible only when the grid has a non-null data source with at least one
        /// row.
        /// </summary>
        public bool CanPrintAll => DataGrid.DataSource != null && DataGrid.DataSource.Count > 0;

        public void PrintAll(bool printPreview)
        {
            // Nothing happens unless the message detail and its web browser exist. The selected
            // items are cast to IMail, and the focused mail from the detail pane is passed so the
            // printer can take it into account.
            if (messageDetail != null && messageDetail.WebBrowser != null)
            {
                var toPrint = new List<IMail>(GetActionableItems(false).Cast<IMail>());
                if (toPrint.Count > 0)
                {
                    MailPrinter.PrintMultipleWithSelected(this, toPrint, printPreview, messageDetail.GetFocusedMail(), messageDetail.WebBrowser, null, true);
                }
                else
                {
                    MessageBox.Show(ParentForm, Resources.UI.Controls_base.PleaseSelectMessage, Resources.UI.Controls_base.Printing, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        #endregion

        #endregion

        #region Misc methods
        public void DownloadSelected()
        {
            // Selected mails are prefetched per folder with attachments and headers at the fastest
            // synchronization priority. The callback only reacts to a Faulted completion, showing
            // the exception message or a generic unknown error text.
            GetActionableItems(false).GroupBy(m => m.Folder).ToList().ForEach(g => g.Key.MailItems.Prefetch(g, PrefetchType.WithAttachmentsAndHeaders, SynchronizationPriority.Fastest, e =>
            {
                if (e.CompletionStatus == CompletionStatus.Faulted)
                {
                    MessageBox.Show(e.Exception?.Message ?? Resources.UI.Forms.UnknownError, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }));
        }
        #endregion

        #region Menu handlers
        public void CreateMeetingFromCurrentMessage(bool fromContextMenu)
        {
            // Only the first of the last-only items is used. Without an item, or without a default
            // calendar for the item's mail account, no form opens.
            var item = GetActionableItemsLastOnly(fromContextMenu).FirstOrDefault();
            if (item != null)
            {
                var eventCalendar = UIUtils.GetDefaultFolderCalendar(AccountUtils.GetMailAccount(item));
                if (eventCalendar != null)
                {
                    formEvent.ShowEventForm(eventCalendar, item);
                }
            }
        }
        public void CreateTaskFromCurrentMessage(bool fromContextMenu)
        {
            // Same pattern as meeting creation. Nothing happens without an item or without a
            // default task folder for the item's mail account.
            var item = GetActionableItemsLastOnly(fromContextMenu).FirstOrDefault();
            if (item != null)
            {
                var taskFolder = UIUtils.GetDefaultFolderTask(AccountUtils.GetMailAccount(item));
                if (taskFolder != null)
                {
                    formTask.ShowTaskForm(taskFolder, item);
                }
            }
        }
        public void Snooze(DateTime? snoozeUntil)
        {
            // The license restriction is checked only when snoozing. A null snoozeUntil
            // (unsnoozing) skips the check.
            if (snoozeUntil.HasValue && Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.Snooze, featureNameIsSufficient: true))
            {
                return;
            }

            // Items are always taken as from the context menu, without a folder permission check,
            // and the filter drops items that carry the Snoozed flag.
            var items = GetActionableItems(
                fromContextMenu: true,
                withFolderPermissionsCheck: false,
                filter: new NotQuery(new ItemFlagsQuery(ItemFlags.Snoozed)));
            
            Snooze(items, snoozeUntil);
        }

        public void Snooze(IEnumerable<MailItem> selectedMessages, DateTime? snoozeUntil)
        {
            var items = selectedMessages;
            // When snoozing, only one mail per conversation is kept: LastOrDefault takes the last
            // mail in enumeration order, not the newest by date as FollowUp does. For example, a
            // conversation enumerated as [a, b] snoozes only b. When unsnoozing, every item is
            // processed.
            if (snoozeUntil != null)
            {
                // Only snooze the last item of each conversation.
                items = items
                    .GroupBy(g => g.DataObject.ConversationId)
                    .Select(g => g.LastOrDefault());
            }
            foreach (var item in items)
            {
                item.Snooze(snoozeUntil);
            }

            // Every main mail form shows the Snoozed special folder after a snooze. After an
            // unsnooze it hides that folder only if it is now empty.
            foreach (var mdiParent in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (snoozeUntil != null)
                {
                    mdiParent.ShowSpecialFolder(SpecialFolderType.Snoozed);
                }
                else
                {
                    mdiParent.HideSpecialFolderIfEmpty(SpecialFolderType.Snoozed);
                }
            }
        }
        #endregion

        #region Events
        #region Context Menu Events
        private void menuOpen_Click(object sender, EventArgs e)
        {
            PerformOpenAction(true);
        }
        private void menuPrint_Click(object sender, EventArgs e)
        {
            PrintAll(true);
        }
        private void menuApplyRule_Click(object sender, EventArgs e)
        {
        }
        private void menuReply_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, CommonOperations.MailActionType.Reply);
        }
        private void menuItem_Context_ReplyToAll_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, CommonOperations.MailActionType.ReplyAll);
        }
        private void menuForward_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, CommonOperations.MailActionType.Forward);
        }

        private void menuForward_Forward_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, CommonOperations.MailActionType.ForwardWithCustomSetting);
        }

        private void menuItem_Context_ForwardAsAttachment_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, CommonOperations.MailActionType.ForwardAsAttachment);
        }

        private void menuItem_Context_ForwardAsOriginal_Click(object sender, EventArgs e)
        {
            PerformMailAction(true, CommonOperations.MailActionType.ForwardAsOriginal);
        }

        private void menuMarkAsRead_Click(object sender, EventArgs e)
        {
            // This calls the MarkAsRead overload that takes a context-menu flag.
            this.MarkAsRead(true);
        }

        private void menuMarkAsUnread_Click(object sender, EventArgs e)
        {
            // This calls the MarkAsUnread overload that takes a context-menu flag, not the
            // overload above that takes a message list.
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
            // This is a non-permanent delete of the context menu selection. Confirmation is
            // skipped whenever UIUtils.IsFusePressed is true.
            this.Delete(false, true, noConfirmation: UIUtils.IsFusePressed);
        }

        private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
        {
            this.SaveAs(true);
        }
        /// <summary>
        /// Flag program event handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void menuFlag_Click(object sender, EventArgs e)
        {
            FollowUp(true);
        }
        #endregion
        #endregion

    }
}
