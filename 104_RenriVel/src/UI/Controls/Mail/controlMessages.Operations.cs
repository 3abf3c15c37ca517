/*
 * The message list's commands on mails: most of them first resolve the mails they act on through
 * GetActionableItems, where the context-menu flag chooses what is taken, copy them into a list,
 * and hand that list to the shared CommonOperations helpers that do the work. Several of them then
 * report back through RunAnimation popups, some with an undo link. The bound message detail in
 * messageDetail is shared state: its change event is rewired whenever it is replaced, and printing
 * and translating read from it. The context menu handlers are thin wrappers that call the public
 * commands with the context-menu flag set to true. The classification submenu is rebuilt each time
 * it opens and is applied when an entry is clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Imap;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;
using MessageBox = RenriVel.Common.UI.MessageBox;

#nullable enable

namespace RenriVel.UI.Controls.Mail
{
    /// <summary>
    /// The operations of the message list on its selection (the main view's message container
    /// passes its commands on to them); each row is one mail.
    /// </summary>
    public partial class controlMessages
    {
        /// <summary>
        /// Browsable(false) and the Hidden serialization setting keep this property out of the
        /// designer's property grid and out of the generated designer code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlMailDetail? BoundMessageDetail
        {
            get => messageDetail;
            // The handler is removed from the old pane before the field is replaced, so the old
            // pane no longer reports CurrentMailChanged to this list. Assigning the same pane
            // again detaches and then reattaches it, so the handler is never registered twice, and
            // assigning null just detaches.
            set
            {
                if (messageDetail != null)
                    messageDetail.CurrentMailChanged -= messageDetail_CurrentMailChanged;
                messageDetail = value;
                if (messageDetail != null)
                    messageDetail.CurrentMailChanged += messageDetail_CurrentMailChanged;
            }
        }

        /// <summary>
        /// The grid's current row. The context menu treats a null here as having no current message
        /// and falls back to the selection.
        /// </summary>
        public MailItem CurrentMessage => CurrentItem;

        /// <summary>The mails a context menu command takes, as a list.</summary>
        private List<MailItem> GetSelectedMessagesList(bool fromContextMenu = true) => GetActionableItems(fromContextMenu).ToList();

        /// <summary>The mails an action takes: from the context menu an unselected focused row alone, else the selection.</summary>
        public IEnumerable<MailItem> GetActionableItems(bool fromContextMenu, bool currentFolderOnly = false) =>
            GetActionableItems(new MailSelectionOptions(fromContextMenu, currentFolderOnly, false, false, null, -1, false));

        /// <summary>
        /// Both overloads copy the mails into a list with ToList before the helper runs, so the
        /// batch is fixed at that moment and later changes to the selection do not alter it.
        /// </summary>
        public void MarkAsRead(bool fromContextMenu) => MarkAsRead(GetActionableItems(fromContextMenu));

        public void MarkAsRead(IEnumerable<MailItem> selectedMessages) => CommonOperations.MarkAsRead(selectedMessages.ToList());

        public void MarkAsUnread(bool fromContextMenu) => MarkAsUnread(GetActionableItems(fromContextMenu));

        public void MarkAsUnread(IEnumerable<MailItem> selectedMessages) => CommonOperations.MarkAsUnread(selectedMessages.ToList());

        /// <summary>
        /// Acts on every item loaded in the list, not only on the selection.
        /// </summary>
        public void MarkAllAsRead()
        {
            // WrapIntoLongOperation is false, so no long-operation wrapper is used; the two side
            // effects switch to the wait cursor before the work and back to the arrow after it.
            RenriVel.Common.CommonOperations.MarkAsRead(new RenriVel.Common.MarkAsReadParams(Items.ToList())
            {
                WrapIntoLongOperation = false,
                SideEffectBefore = () => Cursor.Current = Cursors.WaitCursor,
                SideEffectAfter = () => Cursor.Current = Cursors.Arrow
            }, Program.LongOperationService);
        }

        /// <summary>
        /// Resolves the mails from the flag, then uses the overload below, which passes
        /// AllowFlagUndo and RunAnimation so the helper can offer an undo popup.
        /// </summary>
        public void FollowUp(bool fromContextMenu) => FollowUp(GetActionableItems(fromContextMenu));

        /// <summary>Flags the mails, or unflags them all when any is flagged.</summary>
        public void FollowUp(IEnumerable<MailItem> selectedMessages) => CommonOperations.Flag(selectedMessages.ToList(), AllowFlagUndo, RunAnimation);

        /// <summary>Pins the mails, or unpins them all when any is pinned.</summary>
        public void PinOrUnpin(bool fromContextMenu) => CommonOperations.Pin(GetActionableItems(fromContextMenu).ToList(), true, RunAnimation);

        /// <summary>Pins the selected mails that are not pinned yet.</summary>
        public void Pin() => CommonOperations.Pin(GetActionableItems(false).Where(m => !m.Flags.HasFlag(MailFlags.Pinned)).ToList(), true, RunAnimation);

        /// <summary>Unpins the selected mails that are pinned.</summary>
        public void Unpin() => CommonOperations.Pin(GetActionableItems(false).Where(m => m.Flags.HasFlag(MailFlags.Pinned)).ToList(), true, RunAnimation);

        /// <summary>
        /// Always passes true, so it takes the same mails as a context menu action. The snoozeUntil
        /// value, which may be null, is passed on unchanged.
        /// </summary>
        public void Snooze(DateTime? snoozeUntil) => Snooze(GetActionableItems(true), snoozeUntil);

        public void Snooze(IEnumerable<MailItem> selectedMessages, DateTime? snoozeUntil) =>
            CommonOperations.Snooze(selectedMessages.ToList(), snoozeUntil, this, RunAnimation);

        /// <summary>
        /// The list is built once, so the emptiness test, the confirmation and the command below
        /// all see the same mails.
        /// </summary>
        public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation)
        {
            Delete(GetActionableItems(fromContextMenu).ToList(), permanently, noConfirmation);
        }

        public void Delete(IEnumerable<MailItem> selectedMessages, bool permanently, bool noConfirmation = false)
        {
            // The finally block sets the arrow cursor on every path, including the early returns.
            try
            {
                // Null or empty input returns at once, without a prompt or a command.
                if (selectedMessages == null || !selectedMessages.Any())
                {
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;

                // A refused confirmation ends the delete with nothing changed.
                if (!noConfirmation && !UIUtils.AllowDeleteMails(selectedMessages, permanently))
                {
                    return;
                }

                var command = RenriVel.UI.Commands.MoveToTrashCommandFactory.Create(selectedMessages, !permanently, permanently, true);
                // CanUndo is read before execution so the popup can say whether undo is offered.
                bool gotUndo = command.CanUndo;
                // The command runs after CanUndo has been read. The deleted popup follows, and it
                // shows its undo link only when gotUndo was true.
                command.SetUndoIfPossibleAndExecute();
                mailPopup.RunAnimation(Controls_base.MailDeleted, gotUndo);
            }
            catch (Exception ex) when (((ex as TargetInvocationException)?.InnerException ?? ex) is OperationException operationException)
            {
                // Only an OperationException is shown here, either thrown directly or wrapped as
                // the inner exception of a TargetInvocationException. Any other exception passes
                // on after the finally block restores the cursor.
                MessageBox.Show(operationException.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
            }
        }

        public void MoveToFolder(bool fromContextMenu) => MoveOrCopyToFolder(null, true, fromContextMenu);

        public void CopyToFolder(bool fromContextMenu) => MoveOrCopyToFolder(null, false, fromContextMenu);

        public void MoveToFolder(Folder? targetFolder, bool fromContextMenu) => MoveOrCopyToFolder(targetFolder, true, fromContextMenu);

        public void CopyToFolder(Folder? targetFolder, bool fromContextMenu) => MoveOrCopyToFolder(targetFolder, false, fromContextMenu);

        /// <summary>
        /// A null target is passed on as is. The move flag chooses between moving and copying. The
        /// first callback shows the Controls_base.MailMoved popup with the undo link the helper
        /// asks for. The second copies the messages folder by folder through ForEachFolder and
        /// CopyRange, passing the cancellation token on.
        /// </summary>
        private void MoveOrCopyToFolder(Folder? targetFolder, bool move, bool fromContextMenu)
        {
            // When the current view is not a physical folder, FolderNew is the source.
            CommonOperations.MoveOrCopyToFolder(TopLevelControl, GetActionableItems(fromContextMenu).ToList(), targetFolder, move, Folder as Folder ?? FolderNew,
                showUndoLink => RunAnimation(Controls_base.MailMoved, showUndoLink),
                (messages, folder, cancellationToken) => messages.ForEachFolder((f, i) => f.MailItems.CopyRange(i, folder, cancellationToken)));
        }

        /// <summary>
        /// For example, with three mails of which one already sits in a spam folder, two go to
        /// MoveToSpam. When all three are in spam, nothing happens.
        /// </summary>
        public void MoveToJunk(bool fromContextMenu, MoveToSpamCommand.MoveToSpamType type)
        {
            // Messages already in a spam folder are skipped.
            var selectedMessages = GetActionableItems(fromContextMenu).Where(mail => !mail.Folder.IsFolderSpamFolder()).ToList();
            if (selectedMessages.Count == 0)
                return;
            CommonOperations.MoveToSpam(this, selectedMessages, type);
        }

        /// <summary>
        /// This mirrors MoveToJunk. For example, with two mails from a spam folder and one from the
        /// Inbox, only the two spam mails are passed on, and with none in spam nothing happens.
        /// </summary>
        public void MoveToInbox(bool fromContextMenu, MoveOutFromSpamCommand.MoveToInboxType type)
        {
            // Only messages now in a spam folder can be moved out.
            var selectedMessages = GetActionableItems(fromContextMenu).Where(mail => mail.Folder.IsFolderSpamFolder()).ToList();
            if (selectedMessages.Count == 0)
                return;
            CommonOperations.MoveToInbox(selectedMessages, type);
        }

        /// <summary>
        /// The archived popup runs only after at least one mail was passed on, and it always asks
        /// for its undo link.
        /// </summary>
        public void MoveToArchive(bool fromContextMenu)
        {
            var selectedMessages = GetActionableItems(fromContextMenu).ToList();
            if (selectedMessages.Count == 0)
                return;
            CommonOperations.MoveToArchive(selectedMessages);
            RunAnimation(Controls_base.MailArchived, true);
        }

        /// <summary>
        /// Returns the compose forms the helper opened. Template, signature, restore and any extra
        /// parameters go to the helper unchanged.
        /// </summary>
        public async Task<List<formSendMail>> PerformMailAction(bool context, CommonOperations.MailActionType forwardReplyType, Template? template = null,
            Snippet? signature = null, bool restore = true, params object?[] additionalParameters)
        {
            // Resend only acts on sent items.
            var mails = GetActionableItems(context);
            // For example, resending a selection of two received mails and one sent mail passes
            // only the sent one. When none carries the Sent flag, the helper gets an empty
            // sequence.
            if (forwardReplyType == CommonOperations.MailActionType.Resend)
                mails = mails.Where(m => m.Flags.HasFlag(MailFlags.Sent));
            return await CommonOperations.PerformMailActionAsync(mails, forwardReplyType, ParentForm, template, signature, restore, additionalParameters);
        }

        /// <summary>
        /// Uses ActiveItems from the context menu and SelectedItems otherwise, not
        /// GetActionableItems. It also passes the folder, the view modifiers and the current sort
        /// fields to the helper.
        /// </summary>
        public void PerformOpenAction(bool context)
        {
            CommonOperations.OpenMultiple(new List<MailItem>(context ? ActiveItems : SelectedItems), ParentForm, Folder, ViewModifiers, GetCurrentSortFields());
        }

        /// <summary>
        /// Being async void, this cannot be awaited by its caller, so the save finishes after the
        /// method has returned.
        /// </summary>
        public async void SaveAs(bool fromContextMenu)
        {
            var list = GetActionableItems(fromContextMenu).ToList();
            if (list.Count == 0)
                return;
            // A single message goes through the single-mail save path, several through the batch path.
            if (list.Count == 1)
                await CommonOperations.SaveAsAsync(FindForm(), (IMail)list[0]);
            else
                await CommonOperations.SaveAsAsync(FindForm(), list);
        }

        /// <summary>
        /// Checks the same mails an action with this flag would take.
        /// </summary>
        public bool HasAttachments(bool fromContextMenu) => BaseCommonOperations.HasAttachments<MailItem>(null, GetActionableItems(fromContextMenu));

        public async void SaveAttachments(bool fromContextMenu) => await CommonOperations.SaveAttachmentsAsync<MailItem>(FindForm(), GetActionableItems(fromContextMenu));

        /// <summary>
        /// With no mails, a message box asks the user to select a message. The last argument of
        /// each print call is true only when more than one mail is printed.
        /// </summary>
        public void PrintSelected(bool printPreview, bool fromContextMenu)
        {
            var mails = new List<IMail>(GetActionableItems(fromContextMenu).Cast<IMail>());
            if (mails.Count > 0)
            {
                // With a message preview, its focused mail and translation state are passed so the
                // print matches what is shown.
                if (messageDetail != null && messageDetail.WebBrowser != null)
                {
                    // The translation state is looked up by the focused mail's Message-ID; with no
                    // focused mail, a null id is passed.
                    IMail focusedMail = messageDetail.GetFocusedMail();
                    bool isInMemoryTranslated = Program.InMemoryTranslationCache.GetIsInMemoryTranslated(focusedMail != null ? focusedMail.Envelope.MessageId.Id : null);
                    MailPrinter.PrintMultipleWithSelected(this, mails, printPreview, focusedMail, isInMemoryTranslated, messageDetail.WebBrowser, null, mails.Count > 1);
                }
                else
                {
                    MailPrinter.PrintMultipleWithSelected(this, mails, printPreview, null, false, null, null, mails.Count > 1);
                }
            }
            else
                MessageBox.Show(ParentForm, Controls_base.PleaseSelectMessage, Controls_base.Printing, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Always takes the non-context-menu items. The mails are grouped by folder, and each
        /// folder's prefetch asks for bodies and attachments at foreground priority with the same
        /// callback. When the exception has no message, the generic unknown-error text is shown
        /// instead.
        /// </summary>
        public void DownloadSelected() => GetActionableItems(false).ForEachFolder((f, i) => f.MailItems.Prefetch(i, PrefetchType.BodyAndAttachments, SynchronizationPriority.Foreground, e =>
        {
            // Only a faulted prefetch shows a message.
            if (e.CompletionStatus != CompletionStatus.Faulted)
                return;
            MessageBox.Show(ParentForm, e.Exception?.Message ?? RenriVel.Resources.UI.Forms.UnknownError, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }));

        /// <summary>
        /// Only the first actionable mail is used. When no calendar folder is found for the
        /// account, no form opens.
        /// </summary>
        public void CreateMeetingFromCurrentMessage(bool fromContextMenu)
        {
            var mail = GetActionableItems(fromContextMenu).FirstOrDefault();
            if (mail == null)
                return;
            // Without an account for the message the default local account's calendar is used.
            var targetCalendarFolder = UIUtils.GetDefaultFolderCalendar(AccountUtils.GetMailAccount(mail) ?? Program.AccountManager.DefaultLocalAccount);
            if (targetCalendarFolder != null)
                formEvent.ShowEventForm(ParentForm, targetCalendarFolder, (IMail)mail);
        }

        /// <summary>
        /// Same flow as the meeting command, but with the account's default task folder and the
        /// task form.
        /// </summary>
        public void CreateTaskFromCurrentMessage(bool fromContextMenu)
        {
            var mail = GetActionableItems(fromContextMenu).FirstOrDefault();
            if (mail == null)
                return;
            var targetTaskFolder = UIUtils.GetDefaultFolderTask(AccountUtils.GetMailAccount(mail) ?? Program.AccountManager.DefaultLocalAccount);
            if (targetTaskFolder != null)
                formTask.ShowTaskForm(ParentForm, targetTaskFolder, (IMail)mail);
        }

        /// <summary>The mails a note goes to: each row is one mail, so the set is never mixed.</summary>
        public List<MailItem> GetMailsForNote(bool context, out bool noMixedIndividualMails)
        {
            // The out value is always true here, and the list is ActiveItems from the context menu
            // or SelectedItems otherwise.
            noMixedIndividualMails = true;
            return (context ? ActiveItems : SelectedItems).ToList();
        }

        /// <summary>
        /// With no mails, nothing happens.
        /// </summary>
        public void EditNotes(bool context)
        {
            var mailsForNote = GetMailsForNote(context, out _);
            // One mail opens the editor directly; several get one shared text.
            if (mailsForNote.Count == 1)
                FormEditNote.Show(this, mailsForNote);
            else if (mailsForNote.Count > 1)
            {
                // For example, five mails of which two already have notes bring up a prompt with
                // the count 2. Any answer other than OK leaves every note as it was.
                int notesCount = mailsForNote.Count(m => m.HasNotes);
                // Asks before overwriting, naming how many mails already hold a note.
                if (notesCount > 0 && MessageBox.Show(this, string.Format(Controls_base.EditNoteItemsContainNote, notesCount), Controls_base.EditNote) != DialogResult.OK)
                    return;
                // A null text means the editor was cancelled.
                string? text = FormEditNote.GetText(this, string.Empty, null);
                if (text == null)
                    return;
                try
                {
                    // An OperationException stops the loop. Mails before the failing one keep the
                    // new text, and the later ones are not reached.
                    foreach (MailItem mailItem in mailsForNote)
                        mailItem.Notes = text;
                }
                catch (OperationException ex)
                {
                    MessageBox.Show(this, ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// The list is built on the calling thread before the background task starts. The task
        /// returned by the long-operation service is discarded, so the call does not wait for the
        /// repair.
        /// </summary>
        public void Repair()
        {
            // In the Sent folder, repair covers only mails from the current folder.
            var selectedMessages = GetActionableItems(false, Folder is Folder { SpecialType: SpecialFolderType.Sent }).ToList();
            _ = Program.LongOperationService.AwaitTaskAsLongOperation(RenriVel.Resources.UI.Forms.RepairingMailOperationCaption,
                Task.Run(async () =>
                {
                    // Only IMAP accounts are repaired.
                    var repairTasks = new List<Task>();
                    // Mails are grouped by account id, so each IMAP account gets one RepairAsync
                    // call with its own mails; mails of other account types are dropped. Unwrap
                    // turns the nested task into one, so WhenAll waits for the repairs themselves.
                    foreach (var accountMessages in selectedMessages.GroupBy(m => m.AccountId))
                    {
                        if (Program.AccountManager.GetAccountById(accountMessages.Key) is ImapAccount a)
                            repairTasks.Add(a.RepairAsync(accountMessages).Unwrap());
                    }

                    await Task.WhenAll(repairTasks).ConfigureAwait(false);
                    return true;
                }));
        }

        public void UpdateDateSettings()
        {
            // "g" (general date, short time) when full dates are asked for, else "[smart2]"; only
            // the Received and Sent columns change.
            string format = Program.Settings.ShowCompleteDate ? "g" : "[smart2]";
            foreach (RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column in DataGrid.Columns)
            {
                // Columns that already use the format are left alone, so calling this again
                // changes nothing.
                if ((column.Name == "Received" || column.Name == "Sent") && column.DateTimeFormat != format)
                    column.DateTimeFormat = format;
            }
        }

        /// <summary>Translates the messages shown in the bound message detail.</summary>
        public void Translate() => messageDetail?.TranslateDisplayed();

        /// <summary>
        /// Tells that messages were handed over for sending: the notice lasts from the hand-over
        /// (local time) until they go out (their send-after time, UTC), and its undo link takes them
        /// back to the drafts.
        /// </summary>
        public void NotifyMessagesSent(UIUtils.MessagesSentEventArgs args)
        {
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
        /// The handlers in this region pass true, so the context menu's items are used. The
        /// exception is DownloadSelected, which takes no flag.
        /// </summary>
        private void menuOpen_Click(object sender, EventArgs e) => PerformOpenAction(true);

        private void menuPrint_Click(object sender, EventArgs e) => PrintSelected(true, true);

        private async void menuReply_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.Reply);

        private async void menuItem_Context_ReplyToAll_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ReplyAll);

        private async void menuForward_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.Forward);

        private async void menuForward_Forward_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ForwardWithCustomSetting);

        private async void menuItem_Context_ForwardAsAttachment_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ForwardAsAttachment);

        private async void menuItem_Context_ForwardAsOriginal_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.ForwardAsOriginal);

        private async void menuItem_Context_Resend_Click(object sender, EventArgs e) => await PerformMailAction(true, CommonOperations.MailActionType.Resend);

        private void menuMarkAsRead_Click(object sender, EventArgs e) => MarkAsRead(true);

        private void menuMarkAsUnread_Click(object sender, EventArgs e) => MarkAsUnread(true);

        private void menuMove_Click(object sender, EventArgs e) => MoveToFolder(true);

        private void menuCopy_Click(object sender, EventArgs e) => CopyToFolder(true);

        // The delete skips confirmation while Shift is held.
        private void menuDelete_Click(object sender, EventArgs e) => Delete(false, true, UIUtils.IsFusePressed);

        private void menuFlag_Click(object sender, EventArgs e) => FollowUp(true);

        private void menuPin_Click(object sender, EventArgs e) => PinOrUnpin(true);

        private void menuItem_Context_MoveToArchive_Click(object sender, EventArgs e) => MoveToArchive(true);

        private void menuItem_Context_MoveToJunk_Click(object sender, EventArgs e)
        {
            // GetSelectedMessagesList defaults to the context menu's items. Unlike MoveToJunk,
            // MoveMessagesToSpam gets all of them, including mails already in a spam folder.
            var messages = GetSelectedMessagesList();
            if (messages.Count == 0)
                return;

            CommonOperations.MoveMessagesToSpam(ParentForm, messages);
        }

        private void menuItem_Context_SaveAs_Click(object sender, EventArgs e) => SaveAs(true);

        private void menuItem_Context_EditNote_Click(object sender, EventArgs e) => EditNotes(true);

        private void menuItem_Context_DownloadSelected_Click(object sender, EventArgs e) => DownloadSelected();

        private void menuItem_Context_CreateMeetingFromMessage_Click(object sender, EventArgs e) => CreateMeetingFromCurrentMessage(true);

        private void menuItem_Context_CreateTaskFromMessage_Click(object sender, EventArgs e) => CreateTaskFromCurrentMessage(true);

        /// <summary>
        /// Acts on the current row, not on the selection. Nothing happens when there is no current
        /// row.
        /// </summary>
        private void menuShowHeader_Click(object sender, EventArgs e)
        {
            if (CurrentMessage is IMail mail)
                CommonOperations.ShowHeader(mail);
        }

        private void menuShowSource_Click(object sender, EventArgs e)
        {
            if (CurrentMessage is IMail mail)
                CommonOperations.ShowSource(mail);
        }

        private void menuItem_Context_Export_ExportToCSV_Click(object sender, EventArgs e) => ExportWithGUI(RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.CSV, true);

        private void menuItem_Context_Export_ExportToHTML_Click(object sender, EventArgs e) => ExportWithGUI(RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.HTML, true);

        /// <summary>
        /// The group header export items pass true as well, just like the context menu ones.
        /// </summary>
        private void toolStripGroupMenuItemExportToCSV_Click(object sender, EventArgs e) => ExportWithGUI(RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.CSV, true);

        private void toolStripGroupMenuItemExportToHTML_Click(object sender, EventArgs e) => ExportWithGUI(RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.HTML, true);

        private void toolStripGroupMenuItemCollapseAll_Click(object sender, EventArgs e)
        {
            // EnsureVisible is called on the grid after every collapse or expand.
            DataGrid.CollapseAll();
            DataGrid.EnsureVisible();
        }

        private void toolStripGroupMenuItemExpandAll_Click(object sender, EventArgs e)
        {
            DataGrid.ExpandAll();
            DataGrid.EnsureVisible();
        }

        #endregion

        #region Classification

        /// <summary>
        /// Lists the classifications a mail can be given (None left out, in their natural order);
        /// one is checked when every selected mail has it.
        /// </summary>
        private void menuItem_Context_Classification_DropDownOpening(object? sender, EventArgs e)
        {
            if (sender is not System.Windows.Forms.ToolStripMenuItem item) return;

            // The old entries are cleared and disposed on every opening, so the check marks match
            // the current mails. With no mails, the submenu stays empty.
            RenriVel.Common.UI.CommonUIUtils.ClearAndDispose(item.DropDownItems);
            var mails = GetActionableItems(true).ToList();
            if (mails.Count == 0) return;

            item.DropDown.SuspendLayout();
            // For example, when both selected mails have the same classification, that entry is
            // checked. When they differ, no entry is checked.
            foreach (var classification in Enum.GetValues<RenriVel.Mail.Classification.MailClassification>()
                .Except([RenriVel.Mail.Classification.MailClassification.None]).OrderBy(c => RenriVel.Mail.Classification.MailClassificationExtensions.GetNaturalOrder(c)))
            {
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
            // Clicks on anything other than an entry tagged with a classification are ignored.
            if (e.ClickedItem is not System.Windows.Forms.ToolStripMenuItem subItem || subItem.Tag is not RenriVel.Mail.Classification.MailClassification classification) return;

            bool markAsHam = System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift);
            bool dontRetrain = System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Alt);
            // Clicking an entry that is already checked does nothing unless Shift is held.
            if (subItem.Checked && !markAsHam) return;

            var mails = GetActionableItems(true).ToList();
            // The helper can refuse the classification before anything changes; in that case no
            // mail is reclassified.
            if (mails.Count == 0 || !RenriVel.UI.Mail.Classification.CommonOperations.CanReclassifyMessagesFromContextMenu(ParentForm, classification)) return;

            RenriVel.UI.Mail.Classification.CommonOperations.ReclassifyMessages(ParentForm!, null, mails, null, null, classification, markAsHam, dontRetrain);
        }

        #endregion
    }
}
