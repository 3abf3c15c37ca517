/*
 * Carries out user actions on the mail list: flagging, deleting, moving, copying, archiving,
 * saving, printing, downloading, snoozing and reply or forward actions. Each action first picks
 * its target messages from the current selection, the context-menu items or the current message.
 * Most bulk actions then group the messages by their source folder and hand each group to that
 * folder's MailItems collection, or pass the list to command objects or CommonOperations helpers.
 * The context-menu handlers near the end call the public methods with fromContextMenu set to true.
 * An unread counter guarded by unreadLock is updated from collection events, and GetItemsCount
 * reports it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Licensing.Restrictions;
using RenriVel.Logging;
using RenriVel.Licensing;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Resources.UI;
using RenriVel.Common.UI;
using FormViewSource = RenriVel.UI.Forms.formSource;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Widget;

namespace RenriVel.UI.Controls
{
    public partial class controlMessages : controlMessagesNonGenericParent
    {
        public void MarkAllAsRead()
        {
            Cursor.Current = Cursors.WaitCursor;

            // The Items are copied into a new list before grouping, so GroupBy runs over that
            // snapshot rather than the live sequence. Each folder's collection then marks only the
            // messages that belong to it.
            new List<MailItem>(Items).GroupBy(m => m.Folder).ToList().ForEach(g => g.Key.MailItems.MarkAsRead(g));

            Cursor.Current = Cursors.Arrow;
        }

        public void FollowUp(bool fromContextMenu)
        {
            // A null list means there is nothing to act on, so no command is built.
            List<MailItem> selectedMessages = GetSelectedMessagesList(fromContextMenu);
            if (selectedMessages != null)
            {
                FollowUp(selectedMessages);
            }
        }

        private void FollowUp(IEnumerable<MailItem> selectedMessages)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The action toggles for the whole selection. If any message is flagged, all of them
            // are unflagged; otherwise all are flagged. For example, with three selected messages
            // of which one is flagged, all three end up unflagged.
            bool wasFlagged = selectedMessages.Any(m => m.Flagged);

            if (wasFlagged)
            {
                new UnflagCommand(selectedMessages, AllowFlagUndo, true, Program.LongOperationService).SetUndoIfPossibleAndExecute();
            }
            else
            {
                new FlagCommand(selectedMessages, AllowFlagUndo, true, Program.LongOperationService).SetUndoIfPossibleAndExecute();
            }

            if (AllowFlagUndo)
            {
                // The message is chosen from wasFlagged, which was read before the command ran,
                // because the flags have changed by this point. The popup is shown only when undo
                // is allowed.
                mailPopup.RunAnimation(wasFlagged ? Controls_base.MailUnflagged : Controls_base.MailFlagged, true);
            }

            Cursor.Current = Cursors.Arrow;
        }

        public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation)
        {
            Delete(GetSelectedMessagesList(fromContextMenu), permanently, noConfirmation);
        }


        private void Delete(IEnumerable<MailItem> selectedMessages, bool permanently, bool noConfirmation)
        {
            try
            {
                // This guard returns before the wait cursor is set. The finally block still sets
                // the cursor to Arrow on this path.
                if (selectedMessages == null || selectedMessages.Count() == 0)
                {
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;

                // The confirmation prompt is skipped when noConfirmation is true. If the user
                // declines, nothing is deleted.
                if (!noConfirmation && !UIUtils.AllowDeleteMails(selectedMessages, permanently))
                {
                    return;
                }

                // The factory receives permanently and its negation as separate flags, along with
                // the messages.
                var command = MoveToTrashCommandFactory.Create(selectedMessages, !permanently, permanently, true);
                // CanUndo is read before execution, and that value decides how the deletion
                // animation is run.
                bool gotUndo = command.CanUndo;
                command.SetUndoIfPossibleAndExecute();
                mailPopup.RunAnimation(Controls_base.MailDeleted, gotUndo);
            }
            catch (Exception ex) when (((ex as TargetInvocationException)?.InnerException ?? ex) is OperationException operationException)
            {
                MessageBox.Show(operationException.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
            }
        }

        public void MoveToJunk(bool fromContextMenu, MoveToSpamCommand.MoveToSpamType type)
        {
            List<MailItem> selectedMessages = GetSelectedMessagesList(fromContextMenu);
            // Empty and null selections are both ignored, so the spam helper is never called with
            // no messages.
            if (selectedMessages == null || selectedMessages.Count == 0)
            {
                return;
            }

            CommonOperations.MoveToSpam(selectedMessages, type);
        }

        public void MoveToInbox(bool fromContextMenu, MoveOutFromSpamCommand.MoveToInboxType type)
        {
            List<MailItem> selectedMessages = GetSelectedMessagesList(fromContextMenu);
            if (selectedMessages == null || selectedMessages.Count == 0)
            {
                return;
            }

            CommonOperations.MoveToInbox(selectedMessages, type);
        }

        public void MoveToArchive(bool fromContextMenu)
        {
            List<MailItem> selectedMessages = GetSelectedMessagesList(fromContextMenu);
            if (selectedMessages == null || selectedMessages.Count == 0)
            {
                return;
            }

            CommonOperations.MoveToArchive(selectedMessages);

            // The archive animation runs after CommonOperations.MoveToArchive returns. It is
            // always given true, unlike Delete, which passes the command's undo availability.
            mailPopup.RunAnimation(Controls_base.MailArchived, true);
        }

        public void MoveToFolder(bool fromContextMenu)
        {
            MoveOrCopyToFolder(null, true, fromContextMenu);
        }

        public void CopyToFolder(bool fromContextMenu)
        {
            MoveOrCopyToFolder(null, false, fromContextMenu);
        }

        public void PerformMailAction(bool context, CommonOperations.MailActionType forwardReplyType)
        {
            // When context is true the command targets ActiveItems, otherwise SelectedItems. The
            // chosen items are copied into a new list before being passed on.
            CommonOperations.PerformMailAction(new List<MailItem>(context ? ActiveItems : SelectedItems),
                                               forwardReplyType, ParentForm);
        }

        public void PerformOpenAction(bool context)
        {
            CommonOperations.OpenMultiple((new List<MailItem>(context ? ActiveItems : SelectedItems)), ParentForm, Folder,
                                          ViewModifiers, GetCurrentSortFields());
        }

        public void SaveAs(bool fromContextMenu)
        {
            // This branch runs unless the call comes from the context menu while the focused row
            // is not selected. In that case only CurrentMessage is considered.
            if (IsFocusedItemSelected || !fromContextMenu)
            {
                // Selected group headers may add their rows to the selection. If the user refuses
                // that change, the save is abandoned.
                if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
                {
                    return;
                }

                // A non-null second element means at least two messages are selected, which leads
                // to a multi-message save.
                if (SelectedItems.ElementAtOrDefault(1) != null)
                {
                    CommonOperations.SaveAs(FindForm(), SelectedItems);
                }
                else if (CurrentMessage is IMail)
                {
                    CommonOperations.SaveAs(FindForm(), CurrentMessage, false);
                }
                else
                {
                    // The loop saves at most the first selected item because of the break. With
                    // nothing selected it saves nothing.
                    foreach (IMail mail in SelectedItems)
                    {
                        CommonOperations.SaveAs(FindForm(), mail, false);
                        break;
                    }
                }
            }
            else
            {
                if (CurrentMessage is IMail)
                {
                    CommonOperations.SaveAs(FindForm(), CurrentMessage, false);
                }
            }
        }

        public bool HasAttachments(bool fromContextMenu)
        {
            if (IsFocusedItemSelected || !fromContextMenu)
            {
                // If the user refuses to extend the selection through group headers, the method
                // reports no attachments.
                if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
                {
                    return false;
                }

                // With two or more messages selected, the whole selection is checked and the
                // single-mail argument is null.
                if (SelectedItems.ElementAtOrDefault(1) != null)
                {
                    return CommonOperations.HasAttachments(null, SelectedItems);
                }

                MailItem mail = CurrentMessage;
                // CurrentMessage takes precedence over the selection when only one message or none
                // is selected.
                if (CurrentMessage != null)
                {
                    return CommonOperations.HasAttachments(mail, null);
                }

                return CommonOperations.HasAttachments(null, SelectedItems);
            }
            else
            {
                // From the context menu on an unselected focused row, only CurrentMessage is
                // checked.
                return CommonOperations.HasAttachments(CurrentMessage, null);
            }
        }

        public void SaveAttachments(bool fromContextMenu)
        {
            if (IsFocusedItemSelected || !fromContextMenu)
            {
                if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
                {
                    return;
                }

                // Two or more selected messages go to the multi-message overload. Otherwise the
                // loaded message is preferred, and the selection is used only when no message is
                // loaded.
                if (SelectedItems.ElementAtOrDefault(1) != null)
                {
                    CommonOperations.SaveAttachments(FindForm(), SelectedItems);
                }
                else
                {
                    IMail loadedMail = CurrentMessage;
                    if (loadedMail != null)
                    {
                        CommonOperations.SaveAttachments(FindForm(), loadedMail);
                    }
                    else
                    {
                        CommonOperations.SaveAttachments(FindForm(), SelectedItems);
                    }
                }
            }
            else
            {
                // Nothing is saved when there is no current message in this path.
                IMail mail = CurrentMessage;
                if (mail != null)
                {
                    CommonOperations.SaveAttachments(FindForm(), mail);
                }
            }
        }

        public IMail GetNextMessage(IMail item)
        {
            // If item is not a MailItem, the cast gives null, and that null is what GetNextItem
            // receives.
            return GetNextItem(item as MailItem);
        }

        public IMail GetPreviousMessage(IMail item)
        {
            return GetPreviousItem(item as MailItem);
        }

        public void MoveToFolder(Folder targetFolder, bool fromContextMenu)
        {
            MoveOrCopyToFolder(targetFolder, true, fromContextMenu);
        }

        public void CopyToFolder(Folder targetFolder, bool fromContextMenu)
        {
            MoveOrCopyToFolder(targetFolder, false, fromContextMenu);
        }

        private void MoveOrCopyToFolder(Folder targetFolder, bool move, bool fromContextMenu)
        {
            List<MailItem> selectedMessages = GetSelectedMessagesList(fromContextMenu);
            // The method returns before any folder dialog is opened when nothing is selected.
            if (selectedMessages == null || selectedMessages.Count == 0)
            {
                return;
            }

            if (targetFolder == null)
            {
                // When no target is given, the user picks one. The dialog starts at the last
                // selected mail folder and offers only mail folders.
                using (formSelectFolder selectFolder = new formSelectFolder(formSelectFolder.LastSelectedMailFolder,
                                                                            FolderType.Mail, false, false))
                {
                    // If the dialog is cancelled or returns no folder, targetFolder stays null and
                    // nothing is moved or copied.
                    if (selectFolder.ShowDialog(this.TopLevelControl) == DialogResult.OK && selectFolder.SelectedFolder != null)
                    {
                        targetFolder = selectFolder.SelectedFolder;
                    }
                }
            }

            if (targetFolder != null)
            {
                // The category comes from the folder being viewed: Folder when it is a Folder,
                // otherwise FolderNew. The name is read into a local before the operation starts,
                // and the lambda uses that value.
                Folder folder = Folder as Folder ?? FolderNew;
                string categoryName = folder?.AssociatedCategoryName;
                try
                {
                    if (move)
                    {
                        FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.MovingItems, cancellationToken =>
                        {
                            // Messages are grouped by their source folder because each folder's
                            // own MailItems collection performs the removal and the move.
                            var messagesPerFolders = selectedMessages.GroupBy(c => c.Folder).ToList();
                            if (categoryName != null)
                            {
                                // On a move, the viewed folder's associated category is stripped
                                // from the messages before they leave. A copy keeps its
                                // categories.
                                messagesPerFolders.ForEach(g => g.Key.MailItems.RemoveItemsCategories(g, new[] { categoryName }));
                            }

                            // The cancellation token from the long operation is passed to every
                            // MoveRange call, so each group's move is handed the same
                            // cancellation.
                            messagesPerFolders.ForEach(g => g.Key.MailItems.MoveRange(g, targetFolder, cancellationToken));
                        });
                    }
                    else
                    {
                        FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.CopyingItems, cancellationToken =>
                        {
                            selectedMessages.GroupBy(c => c.Folder).ToList()
                                            .ForEach(g => g.Key.MailItems.CopyRange(g, targetFolder, cancellationToken));
                        });
                    }
                }
                catch (TargetInvocationException exception) when (exception.InnerException is OperationException operationException)
                {
                    MessageBox.Show(operationException.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
            }
        }

        public void UpdateDateSettings()
        {
            string format;
            // The ShowCompleteDate setting defaults to false when it is absent. The format "g" is
            // the standard .NET general date with short time.
            if (Program.Settings.GetValue<bool>("ShowCompleteDate", false))
            {
                format = "g";
            }
            else
            {
                format = "[smart2]";
            }

            foreach (DataGridColumn column in DataGrid.Columns)
            {
                if (column.Name == "Received" || column.Name == "Sent")
                {
                    // The format is assigned only when it differs, so columns that already match
                    // are not set again.
                    if (column.DateTimeFormat != format)
                    {
                        column.DateTimeFormat = format;
                    }
                }
            }
        }

        public bool CanPrintAll
        {
            // This is false both when there is no data source and when the source has zero rows.
            get { return DataGrid.DataSource != null && DataGrid.DataSource.Count > 0; }
        }

        public void PrintAll(bool printPreview)
        {
            // Printing needs the detail pane's browser. Without it, the method does nothing and
            // shows no message.
            if (messageDetail != null && messageDetail.WebBrowser != null)
            {
                // The multi-print path is taken when the focused item is selected and either more
                // than one item is selected, or exactly one is selected while there is no focused
                // item. For example, three selected rows with one of them focused print together,
                // and the focused one is passed as the selected mail.
                if (DataGrid.IsFocusedItemSelected && (DataGrid.SelectedItemsCount > 1 || (DataGrid.SelectedItemsCount == 1 && DataGrid.FocusedItem == null)))
                {
                    List<IMail> mails = new List<IMail>();
                    foreach (IMail item in DataGrid.SelectedItems)
                    {
                        mails.Add(item);
                    }

                    if (mails.Count > 0)
                    {
                        // The focused item is passed separately and may be null when it is not an
                        // IMail.
                        Printing.MailPrinter.PrintMultipleWithSelected(this, mails, printPreview, DataGrid.FocusedItem as IMail, messageDetail.WebBrowser);
                    }
                    else
                    {
                        MessageBox.Show(ParentForm, Controls_base.PleaseSelectMessage, Controls_base.Printing,
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    // In the single path, only the focused item is printed. When it is absent or
                    // not an IMail, the user is warned instead.
                    IMail mail = DataGrid.FocusedItem as IMail;
                    if (mail != null)
                    {
                        Printing.MailPrinter.PrintWithSelected(this, mail, printPreview, messageDetail.WebBrowser);
                    }
                    else
                    {
                        MessageBox.Show(ParentForm, Controls_base.PleaseSelectMessage, Controls_base.Printing,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        public void DownloadSelected()
        {
            // Each source folder prefetches its own messages in full at Instant priority. The
            // callback runs per folder group.
            SelectedItems.GroupBy(m => m.Folder).ToList().ForEach(g => g.Key.MailItems.Prefetch(g, PrefetchType.Entire,
                                                                                                SynchronizationPriority.Instant, e =>
                                                                                                {
                                                                                                    if (e.CompletionStatus == CompletionStatus.Faulted)
                                                                                                    {
                                                                                                        // When a faulted prefetch carries no exception, a
                                                                                                        // generic unknown-error text is shown instead.
                                                                                                        MessageBox.Show(e.Exception?.Message ?? RenriVel.Resources.UI.Forms.UnknownError, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                                                    }
                                                                                                }));
        }

        public void CreateMeetingFromCurrentMessage()
        {
            var mail = CurrentMessage;
            if (mail == null)
            {
                return;
            }

            // The calendar folder is the default one for the account that owns the current
            // message. When none is found, no event form opens.
            var targetCalendarFolder = UIUtils.GetDefaultFolderCalendar(AccountUtils.GetMailAccount((IMail)mail));
            if (targetCalendarFolder != null)
            {
                formEvent.ShowEventForm(targetCalendarFolder, (IMail)mail);
            }
        }

        public void CreateTaskFromCurrentMessage()
        {
            var mail = CurrentMessage;
            if (mail == null)
            {
                return;
            }

            // The task folder is resolved the same way from the message's account. No form opens
            // when that lookup returns null.
            var targetTaskFolder = UIUtils.GetDefaultFolderTask(AccountUtils.GetMailAccount((IMail)mail));
            if (targetTaskFolder != null)
            {
                formTask.ShowTaskForm(targetTaskFolder, (IMail)mail);
            }
        }

        public void Snooze(DateTime? snoozeUntil)
        {
            // The license check applies only when a snooze time is given. Clearing a snooze with
            // null is never blocked by this check.
            if (snoozeUntil != null && Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.Snooze, true))
            {
                return;
            }

            // The selection is always read as if from the context menu.
            List<MailItem> selectedMessages = GetSelectedMessagesList(true);
            if (selectedMessages != null)
            {
                Snooze(selectedMessages, snoozeUntil);
            }
        }

        public void Snooze(IEnumerable<MailItem> selectedMessages, DateTime? snoozeUntil)
        {
            foreach (MailItem item in selectedMessages)
            {
                item.Snooze(snoozeUntil);
            }

            // After the messages are updated, every main mail form either shows the snoozed
            // special folder or, when snoozing was cleared, hides it if empty.
            foreach (formMain mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (snoozeUntil.HasValue)
                {
                    mainForm.ShowSpecialFolder(SpecialFolderType.OutboxSnoozed);
                }
                else
                {
                    mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.OutboxSnoozed);
                }
            }
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            PerformOpenAction(true);
        }

        private void menuPrint_Click(object sender, EventArgs e)
        {
            // The context menu's print command passes true, which requests a print preview.
            this.PrintAll(true);
        }

        private void menuShowHeader_Click(object sender, EventArgs e)
        {
            IMail mail = CurrentMessage;
            if (mail != null)
            {
                FormViewSource.CreateMailHeaderView(mail)?.Show();
            }
        }

        private void menuApplyRule_Click(object sender, System.EventArgs e)
        {

        }

        private void menuReply_Click(object sender, EventArgs e)
        {
            this.PerformMailAction(true, CommonOperations.MailActionType.Reply);
        }

        private void menuItem_Context_ReplyToAll_Click(object sender, EventArgs e)
        {
            this.PerformMailAction(true, CommonOperations.MailActionType.ReplyAll);
        }

        private void menuForward_Click(object sender, EventArgs e)
        {
            this.PerformMailAction(true, CommonOperations.MailActionType.Forward);
        }

        private void menuForward_Forward_Click(object sender, EventArgs e)
        {
            this.PerformMailAction(true, CommonOperations.MailActionType.ForwardWithCustomSetting);
        }

        private void menuItem_Context_ForwardAsAttachment_Click(object sender, EventArgs e)
        {
            this.PerformMailAction(true, CommonOperations.MailActionType.ForwardAsAttachment);
        }

        private void menuItem_Context_ForwardAsOriginal_Click(object sender, EventArgs e)
        {
            this.PerformMailAction(true, CommonOperations.MailActionType.ForwardAsOriginal);
        }

        private void menuMarkAsRead_Click(object sender, EventArgs e)
        {
            MarkAsRead(true);
        }

        private void menuMarkAsUnread_Click(object sender, EventArgs e)
        {
            MarkAsUnread(true);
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
            // The value of UIUtils.IsFusePressed is passed as noConfirmation and decides whether
            // the delete prompt is skipped.
            this.Delete(false, true, UIUtils.IsFusePressed);
        }

        private void menuShowSource_Click(object sender, EventArgs e)
        {
            IMail mail = CurrentMessage;
            if (mail != null)
            {
                FormViewSource.CreateMailSourceView(mail)?.Show();
            }
        }

        private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
        {
            SaveAs(true);
        }

        private void menuItem_Context_CreateRuleSender_Click(object sender, EventArgs e)
        {
            // Any with an always-true predicate tests whether the selection has at least one item.
            if (SelectedItems.Any(x => true))
            {
                // The list's capacity is preset from the selection count. One From address is
                // added per message, and duplicates are kept.
                List<MailAddress> mailAddresses = new List<MailAddress>((int)SelectedItemsCount);
                foreach (var item in SelectedItems)
                {
                    mailAddresses.Add(item.Envelope.From);
                }
                CommonOperations.ComposeRuleFromEmails(mailAddresses);
            }
        }

        private void menuItem_Context_SenderAsSpam_Click(object sender, EventArgs e)
        {
            if (SelectedItems.Any(x => true))
            {
                // The addresses are collected the same way as for a sender rule, but a spam rule
                // is built from them.
                List<MailAddress> mailAddresses = new List<MailAddress>((int)SelectedItemsCount);
                foreach (var item in SelectedItems)
                {
                    mailAddresses.Add(item.Envelope.From);
                }
                CommonOperations.CreateSpamRuleFromEmails(mailAddresses);
            }
        }

        private void menuFlag_Click(object sender, EventArgs e)
        {
            FollowUp(true);
        }

        private void MailItems_NewItems(object sender, ItemEventArgs<MailItem> e)
        {
            // The counter changes under unreadLock. Only events raised by the tracked
            // unreadCollection count, because this handler may also receive events from other
            // collections. For example, with unreadCount at 5, an event carrying 2 items raises it
            // to 7.
            lock (unreadLock)
            {
                if (unreadCollection == sender)
                {
                    this.unreadCount += e.Items.Count;
                    // The display refresh is posted through Marshalling.SafeBeginInvoke rather
                    // than called directly from the event.
                    Marshalling.SafeBeginInvoke(this, (MethodInvoker)(() => UpdateItemCount()));
                }
            }
        }

        private void MailItems_RemoveItems(object sender, ItemEventArgs<MailItem> e)
        {
            lock (unreadLock)
            {
                if (unreadCollection == sender)
                {
                    // Removals lower the counter by the number of items in the event, which
                    // mirrors the addition in MailItems_NewItems.
                    this.unreadCount -= e.Items.Count;
                    Marshalling.SafeBeginInvoke(this, (MethodInvoker)(() => UpdateItemCount()));
                }
            }
        }

        protected override MailItem FolderColumnsLastItem
        {
            get
            {
                // This property forwards to FolderColumns. It reads as null when FolderColumns is
                // null, and a set is then ignored.
                if (this.FolderColumns != null)
                {
                    return FolderColumns.LastActiveMail;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (this.FolderColumns != null)
                {
                    FolderColumns.LastActiveMail = value;
                }
            }
        }

        protected override bool FolderColumnsEnsureVisible
        {
            get
            {
                // This reads as false, and a set is ignored, when FolderColumns is null.
                return FolderColumns != null && FolderColumns.LastMailEnsureVisible;
            }
            set
            {
                if (FolderColumns != null)
                {
                    FolderColumns.LastMailEnsureVisible = value;
                }
            }
        }

        public override void GetItemsCount(out int unread, out int total)
        {
            // The total comes from the base class. The base unread value is replaced by the
            // tracked counter, or by -1 when no unread collection is being watched.
            base.GetItemsCount(out unread, out total);
            unread = unreadCollection == null ? -1 : unreadCount;
        }

        public bool IsAnyItemSelected
        {
            get
            {
                // A current item alone counts as selected, even when SelectedItemsCount is zero.
                return SelectedItemsCount > 0 || CurrentItem != null;
            }
        }
    }
}
