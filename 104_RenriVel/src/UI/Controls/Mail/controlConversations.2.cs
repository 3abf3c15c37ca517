/*
 * Runs the mail actions of the conversation list: it works out which messages an action targets,
 * hands them to CommonOperations, command factories, printers or forms, and then often plays a
 * feedback animation through RunAnimation. Each action picks its targets through the
 * GetActionableItems family, or by reading ActiveItems when invoked from the context menu and
 * SelectedItems otherwise. Grid rows come as (conversation, mail) pairs, where a set mail means an
 * individual message row and a null mail means a whole conversation row.
 * TryGetConversationActionScope decides whether a conversation-wide archive or delete covers all
 * of a conversation's messages or only those in the current folder, either from a stored setting
 * or by asking the user.
 */
#region Using

using RenriVel.Resources.UI;
using RenriVel.UI.Categories;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;
using RenriVel.Utils;
using RenriVel.Widget;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Filters;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using ConversationSort = RenriVel.Storage.Mail.Query.ConversationSort;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Utils.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Application = RenriVel.Storage.Application;
using Timer = System.Threading.Timer;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;
using RenriVel.Storage.Mail.Data;
using Microsoft.Extensions.Primitives;
using RenriVel.Utils.Text;
using RenriVel.Common.UI.Forms;

#endregion

namespace RenriVel.UI.Controls.Mail
{
  /// <summary>
  /// Class Conversations control
  /// </summary>
  public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable,
    IControlWithPopup
  {

    /// <summary>
    /// Returns false only when the user dismisses the dialog without choosing; otherwise returns
    /// true with currentFolderOnly set. When the stored default is All or CurrentFolder, it returns
    /// at once and no dialog is shown.
    /// </summary>
    private bool TryGetConversationActionScope(
      List<MailItem> conversationMessages,
      ConversationAction action,
      out bool currentFolderOnly)
    {
      ConversationActionDefault conversationActionDefaultActionOptions = Program.Settings.ConversationActionDefaultActionOptions;
      // The out value is assigned before the early return so it is always set; on the dialog path
      // the setting is neither All nor CurrentFolder, so it starts as false.
      currentFolderOnly = conversationActionDefaultActionOptions == ConversationActionDefault.CurrentFolder;
      bool hasDefaultAction;
      switch (conversationActionDefaultActionOptions)
      {
        case ConversationActionDefault.All:
        case ConversationActionDefault.CurrentFolder:
          hasDefaultAction = true;
          break;
        default:
          hasDefaultAction = false;
          break;
      }
      if (hasDefaultAction)
        return true;
      // Counts distinct (AccountId, ConversationId) pairs, and Skip(1).Any() is true once a second
      // pair exists. For example, two messages of the same conversation in one account give one
      // pair, so the singular subtitle is used. The same ConversationId in two accounts counts as
      // two conversations.
      bool multipleConversations = conversationMessages.Select(m => new
      {
        m.AccountId,
        m.DataObject.ConversationId
      }).Distinct().Skip(1).Any();
      string subtitle = action == ConversationAction.Archive
        ? (multipleConversations ? Controls_base.ArchiveConversationsSubtitle : Controls_base.ArchiveConversationSubtitle)
        : (multipleConversations ? Controls_base.DeleteConversationsSubtitle : Controls_base.DeleteConversationSubtitle);
      // The folder name shown in the dialog falls back to the localized Inbox name when the
      // control's folder is not a storage Folder or is neither physical nor a category.
      RenriVel.Storage.Application.Folder currentFolder = this.Folder as RenriVel.Storage.Application.Folder;
      string folderName = currentFolder != null && currentFolder.IsPhysicalOrCategory
        ? currentFolder.DisplayName
        : RenriVel.Storage.Application.LocalizedNames.Inbox;
      // The "don't ask me again" text is only set when the server allows editing this setting, and
      // the stored choice is only written under the same condition.
      bool canEditDefaultAction = ServerSettings.Instance.IsSettingAllowedToEdit("ConversationActionDefaultAction");
      TaskDialog taskDialog = new TaskDialog()
      {
        WindowTitle = action == ConversationAction.Archive ? Controls_base.ArchiveConversationTitle : Controls_base.DeleteConversationTitle,
        Content = string.Format(subtitle, (object) folderName),
        Buttons = new TaskDialogButton[3]
        {
          new TaskDialogButton((int) DialogResult.Yes, Controls_base.DeleteConversationAllMessages),
          new TaskDialogButton((int) DialogResult.No, Controls_base.DeleteConversationOnlyFromCurrentFolder),
          new TaskDialogButton((int) DialogResult.Cancel, Controls_base.Cancel)
        },
        MainIcon = MessageBoxIcon.Question,
        DefaultButton = (int) DialogResult.Yes,
        VerificationText = canEditDefaultAction ? Controls_base.DontAskMeAgain : (string) null
      };
      // Yes means all messages and No means the current folder only. Any other result, such as
      // Cancel, returns false and leaves currentFolderOnly false.
      DialogResult result = (DialogResult) taskDialog.Show((IWin32Window) this.ParentForm);
      if (result != DialogResult.Yes && result != DialogResult.No)
        return false;
      currentFolderOnly = result == DialogResult.No;
      // Storing the choice makes hasDefaultAction true on later calls, so the dialog is skipped
      // from then on.
      if (canEditDefaultAction && taskDialog.VerificationFlagChecked)
        Program.Settings.ConversationActionDefaultActionOptions = currentFolderOnly ? ConversationActionDefault.CurrentFolder : ConversationActionDefault.All;
      return true;
    }

    /// <summary>
    /// Does nothing for a null or empty selection, or when confirmation is required and the user
    /// declines it. noConfirmation skips the UIUtils.AllowDeleteMails prompt entirely.
    /// </summary>
    public void Delete(
      IEnumerable<MailItem> selectedMessages,
      bool permanently,
      bool noConfirmation)
    {
      try
      {
        if (selectedMessages == null || !selectedMessages.Any())
          return;
        // The wait cursor is reset to Arrow in the finally block, so the early return after a
        // declined confirmation also restores it.
        Cursor.Current = Cursors.WaitCursor;
        if (!noConfirmation && !UIUtils.AllowDeleteMails(selectedMessages, permanently))
          return;
        var command = RenriVel.UI.Commands.MoveToTrashCommandFactory.Create(selectedMessages, !permanently, permanently, true);
        // CanUndo is read before SetUndoIfPossibleAndExecute runs, and the animation uses it to
        // decide whether to offer undo.
        bool gotUndo = command.CanUndo;
        command.SetUndoIfPossibleAndExecute();
        this.RunAnimation(Controls_base.MailDeleted, gotUndo);
      }
      catch (Exception ex) when (((ex as System.Reflection.TargetInvocationException)?.InnerException ?? ex) is OperationException operationException)
      {
        // The filter unwraps a TargetInvocationException, so an OperationException thrown inside a
        // reflected call is also shown as a warning. Any other exception type propagates after the
        // cursor is reset.
        MessageBox.Show(operationException.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      finally
      {
        Cursor.Current = Cursors.Arrow;
      }
    }

    /// <summary>
    /// Passes a null target folder along to CommonOperations.MoveOrCopyToFolder; the overloads at
    /// the end take an explicit target.
    /// </summary>
    public void MoveToFolder(bool fromContextMenu) => this.MoveOrCopyToFolder((RenriVel.Storage.Application.Folder) null, true, fromContextMenu);

    public void CopyToFolder(bool fromContextMenu) => this.MoveOrCopyToFolder((RenriVel.Storage.Application.Folder) null, false, fromContextMenu);

    /// <summary>
    /// Items are gathered as last-only main items plus sub-items, concatenated in that order and
    /// passed to CommonOperations.PerformMailActionAsync.
    /// </summary>
    public async Task<List<formSendMail>> PerformMailAction(
      bool context,
      CommonOperations.MailActionType forwardReplyType,
      Template template = null,
      Snippet signature = null,
      bool restore = true,
      params object[] additionalParameters)
    {
      IEnumerable<MailItem> mainItems;
      List<MailItem> subItems;
      // For Resend, both sources are limited to sent messages: the main items through an
      // ItemFlagsQuery on Sent, and the sub-items by checking MailFlags.Sent in memory.
      if (forwardReplyType == CommonOperations.MailActionType.Resend)
      {
        mainItems = this.GetActionableItemsLastOnly(context, true, (QueryCondition) new ItemFlagsQuery(ItemFlags.Sent));
        subItems = this.GetActionableSubItems(context).Where<MailItem>((Func<MailItem, bool>) (m => m.Flags.HasFlag(MailFlags.Sent))).ToList<MailItem>();
      }
      else
      {
        mainItems = this.GetActionableItemsLastOnly(context, true);
        subItems = this.GetActionableSubItems(context).ToList<MailItem>();
      }
      return await CommonOperations.PerformMailActionAsync(mainItems.Concat<MailItem>((IEnumerable<MailItem>) subItems), forwardReplyType, (IWin32Window) this.ParentForm, template, signature, restore, additionalParameters);
    }

    /// <summary>
    /// Splits the targeted rows into individual mails and whole conversations. A row with a mail
    /// counts as a mail even if its conversation is also set.
    /// </summary>
    public void PerformOpenAction(bool context)
    {
      List<RenriVel.Storage.Application.Conversation.ConversationItem> conversationItems = new List<RenriVel.Storage.Application.Conversation.ConversationItem>();
      List<MailItem> mailItems = new List<MailItem>();
      foreach ((RenriVel.Storage.Application.Conversation.ConversationItem conversationItem, MailItem mailItem) in context ? this.ActiveItems : this.SelectedItems)
      {
        if (mailItem != null)
          mailItems.Add(mailItem);
        else if (conversationItem != null)
          conversationItems.Add(conversationItem);
      }
      // Conversations are opened first and get the current sort fields; individual mails are
      // opened afterwards without them.
      CommonOperations.OpenMultiple((IList<RenriVel.Storage.Application.Conversation.ConversationItem>) conversationItems, (IWin32Window) this.ParentForm, this.Folder, this.ViewModifiers, this.GetCurrentSortFields());
      CommonOperations.OpenMultiple((IList<MailItem>) mailItems, (IWin32Window) this.ParentForm, this.Folder, this.ViewModifiers);
    }

    /// <summary>
    /// This is an async void wrapper, so callers cannot await it, and an exception from SaveAsAsync
    /// is not returned to the caller.
    /// </summary>
    public async void SaveAs(bool fromContextMenu) => await this.SaveAsAsync(fromContextMenu);

    public async Task SaveAsAsync(bool fromContextMenu)
    {
      // Returns without prompting when nothing is actionable.
      List<MailItem> list = this.GetActionableItems(fromContextMenu, false, true).ToList<MailItem>();
      if (list.Count == 0)
        return;
      // A single message uses the single-mail overload; two or more use the collection overload.
      if (list.Count<MailItem>() == 1)
        await CommonOperations.SaveAsAsync(this.FindForm(), (IMail) list.First<MailItem>());
      else
        await CommonOperations.SaveAsAsync(this.FindForm(), (IEnumerable<MailItem>) list);
    }

    /// <summary>
    /// Passes null for the single-mail argument and the actionable items as the collection.
    /// </summary>
    public bool HasAttachments(bool fromContextMenu) => global::RenriVel.UI.Mail.BaseCommonOperations.HasAttachments<MailItem>((IMail) null, (IEnumerable<MailItem>) this.GetActionableItems(fromContextMenu));

    public async void SaveAttachments(bool fromContextMenu) => await this.SaveAttachmentsAsync(fromContextMenu);

    public async Task SaveAttachmentsAsync(bool fromContextMenu) => await CommonOperations.SaveAttachmentsAsync<MailItem>(this.FindForm(), this.GetActionableItems(fromContextMenu, false, true));

    public void MoveToFolder(RenriVel.Storage.Application.Folder targetFolder, bool fromContextMenu) => this.MoveOrCopyToFolder(targetFolder, true, fromContextMenu);

    public void CopyToFolder(RenriVel.Storage.Application.Folder targetFolder, bool fromContextMenu) => this.MoveOrCopyToFolder(targetFolder, false, fromContextMenu);

    /// <summary>
    /// Mails already in a spam folder are dropped, so nothing happens when every targeted mail is
    /// already spam.
    /// </summary>
    public void MoveToJunk(bool fromContextMenu, MoveToSpamCommand.MoveToSpamType type)
    {
      List<MailItem> selectedMessages = this.GetActionableItems(fromContextMenu).Where<MailItem>((Func<MailItem, bool>) (mail => !mail.Folder.IsFolderSpamFolder())).ToList<MailItem>();
      if (selectedMessages.Count == 0)
        return;
      CommonOperations.MoveToSpam(this, selectedMessages, type);
    }

    public void MoveToInbox(bool fromContextMenu, MoveOutFromSpamCommand.MoveToInboxType type)
    {
      // This is the inverse of MoveToJunk: only mails currently in a spam folder are moved, and
      // nothing happens if there are none.
      List<MailItem> mailItemList = this.GetActionableItems(fromContextMenu).Where<MailItem>((Func<MailItem, bool>) (mail => mail.Folder.IsFolderSpamFolder())).ToList<MailItem>();
      if (mailItemList.Count == 0)
        return;
      CommonOperations.MoveToInbox(mailItemList, type);
    }

    public void MoveToArchive(bool fromContextMenu)
    {
      // A null or empty result stops the method before both the archive and the "archived"
      // animation.
      List<MailItem> contextMessages = this.GetActionableConversationMessages(fromContextMenu, false, ConversationAction.Archive);
      if (contextMessages == null || contextMessages.Count == 0)
        return;
      CommonOperations.MoveToArchive(contextMessages);
      this.RunAnimation(Controls_base.MailArchived, true);
    }

    /// <summary>
    /// Replaces the grid's selection with the given conversations and then archives through the
    /// selection path (fromContextMenu false). The new selection remains afterwards.
    /// </summary>
    public void MoveToArchive(IEnumerable<RenriVel.Storage.Application.Conversation.ConversationItem> conversations)
    {
      this.DataGrid.SelectedItems = (IEnumerable<object>) conversations.ToList<RenriVel.Storage.Application.Conversation.ConversationItem>();
      this.MoveToArchive(false);
    }

    private void MoveOrCopyToFolder(
      RenriVel.Storage.Application.Folder targetFolder,
      bool move,
      bool fromContextMenu)
    {
      List<MailItem> list = this.GetActionableItems(fromContextMenu, true, true, false, (QueryCondition) null, -1, false).ToList<MailItem>();
      if (list.Count == 0)
        return;
      // The source folder falls back to FolderNew when Folder is not a storage Folder.
      RenriVel.Storage.Application.Folder sourceFolder = this.Folder as RenriVel.Storage.Application.Folder ?? this.FolderNew;
      // Hands CommonOperations two callbacks: one plays the "moved" animation with its undo-link
      // flag, and the other performs copies through CopySelectedMessages.
      CommonOperations.MoveOrCopyToFolder((IWin32Window) this.TopLevelControl, (IList<MailItem>) list, targetFolder, move, sourceFolder, (Action<bool>) (showUndoLink => this.RunAnimation(Controls_base.MailMoved, showUndoLink)), (Action<IReadOnlyList<MailItem>, RenriVel.Storage.Application.Folder, CancellationToken>) ((messages, folder, cancellationToken) => CopySelectedMessages(messages, folder, cancellationToken)));
    }

    /// <summary>
    /// Groups the messages by their own folder and copies each group with that folder's
    /// MailItems.CopyRange into the target. The is-Folder test drops the group whose key is null,
    /// and the same cancellation token is passed to every group.
    /// </summary>
    private static void CopySelectedMessages(
      IReadOnlyList<MailItem> selectedMessages,
      RenriVel.Storage.Application.Folder targetFolder,
      CancellationToken cancellationToken)
    {
      selectedMessages.GroupBy<MailItem, RenriVel.Storage.Application.Folder>((Func<MailItem, RenriVel.Storage.Application.Folder>) (c => c.Folder)).Where<IGrouping<RenriVel.Storage.Application.Folder, MailItem>>((Func<IGrouping<RenriVel.Storage.Application.Folder, MailItem>, bool>) (g => g.Key is RenriVel.Storage.Application.Folder)).ToList<IGrouping<RenriVel.Storage.Application.Folder, MailItem>>().ForEach((Action<IGrouping<RenriVel.Storage.Application.Folder, MailItem>>) (g => g.Key.MailItems.CopyRange(g.ToList(), targetFolder, cancellationToken)));
    }

    public void UpdateDateSettings()
    {
      // "g" is the .NET general short date and time pattern and is used when complete dates are
      // enabled; otherwise "[smart2]" is used. Only the Received and Sent columns are touched, and
      // a column is only assigned when its format differs.
      string str = !Program.Settings.ShowCompleteDate ? "[smart2]" : "g";
      foreach (DataGridColumn column in this.DataGrid.Columns)
      {
        if ((column.Name == "Received" || column.Name == "Sent") && column.DateTimeFormat != str)
          column.DateTimeFormat = str;
      }
    }

    /// <summary>
    /// True only when the grid has a data source holding at least one row.
    /// </summary>
    public bool CanPrint => this.DataGrid.DataSource != null && this.DataGrid.DataSource.Count > 0;

    public void PrintSelected(bool printPreview, bool fromContextMenu)
    {
      List<IMail> mails = new List<IMail>(this.GetActionableItems(fromContextMenu, false, false, false, (QueryCondition) null, -1, true).Cast<IMail>());
      if (mails.Count > 0)
      {
        // When a message detail with a web browser exists, the focused mail, its in-memory
        // translation flag and the browser are passed to the printer; otherwise nulls and false
        // are passed. The last argument is true when more than one mail is printed.
        if (this.messageDetail != null && this.messageDetail.WebBrowser != null)
        {
          IMail focusedMail = this.messageDetail.GetFocusedMail();
          // With no focused mail, a null message id is passed to the translation cache lookup.
          bool isInMemoryTranslated = Program.InMemoryTranslationCache.GetIsInMemoryTranslated(focusedMail != null ? focusedMail.Envelope.MessageId.Id : null);
          MailPrinter.PrintMultipleWithSelected(this, mails, printPreview, focusedMail, isInMemoryTranslated, this.messageDetail.WebBrowser, (string) null, mails.Count > 1);
        }
        else
        {
          MailPrinter.PrintMultipleWithSelected(this, mails, printPreview, null, false, null, (string) null, mails.Count > 1);
        }
      }
      else
        MessageBox.Show((IWin32Window) this.ParentForm, Controls_base.PleaseSelectMessage, Controls_base.Printing, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Prefetches message bodies at foreground priority, one Prefetch call per folder for that
    /// folder's items. The completion callback only reacts to a Faulted status, and the error text
    /// falls back to UnknownError when the exception or its message is missing.
    /// </summary>
    public void DownloadSelected() => this.GetActionableItems(false).ForEachFolder<MailItem>((Action<RenriVel.Storage.Application.Folder, IReadOnlyList<MailItem>>) ((f, i) => f.MailItems.Prefetch(i, PrefetchType.Body, SynchronizationPriority.Foreground, e =>
    {
      if (e.CompletionStatus != CompletionStatus.Faulted)
        return;
      MessageBox.Show((IWin32Window) this.ParentForm, e.Exception?.Message ?? RenriVel.Resources.UI.Forms.UnknownError, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
    })));

    public void CreateMeetingFromCurrentMessage(bool fromContextMenu)
    {
      // Uses the first of the last-only actionable items. The calendar is looked up for that
      // mail's account, or for the default local account when none is found, and the method stops
      // if there is no calendar folder.
      MailItem mailItem = this.GetActionableItemsLastOnly(fromContextMenu).FirstOrDefault<MailItem>();
      if (mailItem == null)
        return;
      RenriVel.Storage.Application.Folder defaultFolderCalendar = UIUtils.GetDefaultFolderCalendar(AccountUtils.GetMailAccount(mailItem) ?? Program.AccountManager.DefaultLocalAccount);
      if (defaultFolderCalendar == null)
        return;
      formEvent.ShowEventForm((IWin32Window) this.ParentForm, defaultFolderCalendar, (IMail) mailItem);
    }

    public void CreateTaskFromCurrentMessage(bool fromContextMenu)
    {
      // Follows the same steps as CreateMeetingFromCurrentMessage but looks up the default task
      // folder and opens the task form.
      MailItem mailItem = this.GetActionableItemsLastOnly(fromContextMenu).FirstOrDefault<MailItem>();
      if (mailItem == null)
        return;
      RenriVel.Storage.Application.Folder defaultFolderTask = UIUtils.GetDefaultFolderTask(AccountUtils.GetMailAccount(mailItem) ?? Program.AccountManager.DefaultLocalAccount);
      if (defaultFolderTask == null)
        return;
      formTask.ShowTaskForm((IWin32Window) this.ParentForm, defaultFolderTask, (IMail) mailItem);
    }

    public void Snooze(DateTime? snoozeUntil)
    {
      // This overload always uses the context-menu items (first argument true) and excludes sent
      // messages through a NotQuery on the Sent flag.
      List<MailItem> selectedMails = this.GetActionableItems(true, false, false, false, (QueryCondition) new NotQuery((QueryCondition) new ItemFlagsQuery(ItemFlags.Sent))).ToList<MailItem>();
      this.Snooze((IEnumerable<MailItem>) selectedMails, snoozeUntil);
    }

    public void Snooze(IEnumerable<MailItem> selectedMessages, DateTime? snoozeUntil)
    {
      IEnumerable<MailItem> source = selectedMessages;
      // With a snooze time, the items collapse to the last item in each ConversationId group. For
      // example, three messages of conversation A and one of B give two items. The grouping uses
      // ConversationId only, not the account, and without a value all non-null items are kept.
      if (snoozeUntil.HasValue)
        source = source.Where<MailItem>((Func<MailItem, bool>) (i => i != null)).Cast<MailItem>().GroupBy<MailItem, ConversationId>((Func<MailItem, ConversationId>) (g => g.DataObject.ConversationId)).Select<IGrouping<ConversationId, MailItem>, MailItem>((Func<IGrouping<ConversationId, MailItem>, MailItem>) (g => g.LastOrDefault<MailItem>()));
      CommonOperations.Snooze(source.OfType<MailItem>().ToList<MailItem>(), snoozeUntil, (Control) this, new Action<string, bool>(this.RunAnimation));
    }

    /// <summary>
    /// Individual mail rows are added as they are. A conversation row expands to its messages that
    /// have notes, in received-date order, or failing that to its last message in that order.
    /// noMixedIndividualMails is true when nothing came from individual or noted mails, or when the
    /// result count equals the row count.
    /// </summary>
    public List<MailItem> GetMailsForNote(bool context, out bool noMixedIndividualMails)
    {
      List<(RenriVel.Storage.Application.Conversation.ConversationItem conversation, MailItem mail)> list = (context ? this.ActiveItems : this.SelectedItems).ToList<(RenriVel.Storage.Application.Conversation.ConversationItem, MailItem)>();
      List<MailItem> mailsForNote = new List<MailItem>();
      bool hasIndividualMails = false;
      foreach ((RenriVel.Storage.Application.Conversation.ConversationItem conversation, MailItem mail) in list)
      {
        if (mail != null)
        {
          mailsForNote.Add(mail);
          hasIndividualMails = true;
        }
        else if (conversation != null)
        {
          IEnumerable<MailItem> orderedMails = conversation.Folder.CreateFilteredFolder((QueryCondition) new ConversationIdQuery(conversation.ConversationId)).MailItems.OrderBy(new OrderModifier(ConversationSort.ReceivedDate));
          IEnumerable<MailItem> source = orderedMails.Where<MailItem>((Func<MailItem, bool>) (i => i.HasNotes));
          if (source.Any<MailItem>())
          {
            mailsForNote.AddRange(source);
            hasIndividualMails = true;
          }
          else
          {
            MailItem mailItem = orderedMails.LastOrDefault<MailItem>();
            if (mailItem != null)
              mailsForNote.Add(mailItem);
          }
        }
      }
      // For example, one conversation row without notes plus one mail row gives 2 mails for 2
      // rows, so the value is true. A conversation holding two noted mails plus one mail row gives
      // 3 mails for 2 rows, so the value is false.
      noMixedIndividualMails = !hasIndividualMails || mailsForNote.Count == list.Count;
      return mailsForNote;
    }

    public void EditNotes(bool context)
    {
      bool noMixedIndividualMails;
      List<MailItem> mailsForNote = this.GetMailsForNote(context, out noMixedIndividualMails);
      // A single mail, or a mixed set (the else branch), opens the note editor on the mails. A
      // uniform set of several mails gets one note text written to all of them.
      if (mailsForNote.Count == 1)
        FormEditNote.Show((IWin32Window) this, (IEnumerable<MailItem>) mailsForNote);
      else if (noMixedIndividualMails)
      {
        int notesCount = mailsForNote.Count<MailItem>((Func<MailItem, bool>) (m => m.HasNotes));
        // When any target already has a note, the user must confirm with OK before every note is
        // overwritten; the count of noted mails is shown in the prompt.
        if (notesCount > 0 && MessageBox.Show((IWin32Window) this, string.Format(Controls_base.EditNoteItemsContainNote, (object) notesCount), Controls_base.EditNote) != DialogResult.OK)
          return;
        // The editor starts empty, and a null result means it was cancelled, so no mail is
        // changed.
        string text = FormEditNote.GetText(this, string.Empty, null);
        if (text == null)
          return;
        try
        {
          // An OperationException stops the loop partway, so mails earlier in the list keep the
          // new text and the rest keep their old notes.
          foreach (MailItem mailItem in mailsForNote)
            mailItem.Notes = text;
        }
        catch (OperationException ex)
        {
          MessageBox.Show((IWin32Window) this, ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
      }
      else
      {
        // Reached for mixed sets, where an empty list opens nothing.
        if (mailsForNote.Count <= 0)
          return;
        FormEditNote.Show((IWin32Window) this, (IEnumerable<MailItem>) mailsForNote);
      }
    }

    [DebuggerStepThrough]
    private void menuOpen_Click(object sender, EventArgs e) => this.PerformOpenAction(true);

    [DebuggerStepThrough]
    private void menuPrint_Click(object sender, EventArgs e) => this.PrintSelected(true, true);

    [DebuggerStepThrough]
    private void menuApplyRule_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Replies to the context-menu items, using the default template, signature and restore values.
    /// </summary>
    [DebuggerStepThrough]
    private async void menuReply_Click(object sender, EventArgs e) => await this.PerformMailAction(true, CommonOperations.MailActionType.Reply);
  }
}
