/*
 * Holds two mail lists, a message list and a conversation list, fills the same area with both and
 * makes exactly one visible: the conversation list when conversations are turned on and
 * ForceMailView is off. Queries, commands and context menus go to the visible list, while settings
 * such as highlight, view modifiers, column and date settings are written to both lists, so a
 * later switch keeps them. The last folder and filter passed to SetFolderAsync are remembered, and
 * SwitchList uses them to load the newly shown list and empty the hidden one. Events from both
 * lists are raised again with the container as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Controls.Mail;
using RenriVel.UI.Forms;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using ICategoryGroupEditable = RenriVel.UI.Categories.ICategoryGroupEditable;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;

namespace RenriVel.UI.Controls.MainViewControls
{
    /// <summary>
    /// The message list of the mail view: holds the message list and the conversation list and
    /// shows one of them, the conversations when conversations are used and the folder does not
    /// force the mail view. Every call goes to the list shown; the events of both lists are passed on.
    /// </summary>
    public class controlMessagesContainer : RenriVel.Common.UI.Controls.AutomationViewUserControl, ICategoryGroupEditable
    {
        /// <summary>How many selected mails <see cref="SelectedItemsLimited"/> gives at most.</summary>
        private const int SelectedItemsLimit = 1000;

        /// <summary>
        /// Always the message list, created in the constructor; it starts visible and is shown
        /// whenever ConversationsShown is false.
        /// </summary>
        private readonly controlMessages messages;
        /// <summary>
        /// Always the conversation list; it starts hidden and is shown only while
        /// ConversationsShown is true.
        /// </summary>
        private readonly controlConversations conversations;
        /// <summary>
        /// The conversations mode that was asked for; ForceMailView can still keep the message list
        /// on screen, so read ConversationsShown to know which list is visible.
        /// </summary>
        private bool useConversations;
        /// <summary>
        /// When set, it overrides useConversations and keeps the message list shown.
        /// </summary>
        private bool forceMailView;

        /// <summary>
        /// These events are raised by either list and passed on with this container as sender, so
        /// subscribers never need to know which list is active.
        /// </summary>
        public event EventHandler<EventArgs>? SelectedMessageChanged;
        public event EventHandler<EventArgs>? SelectedMessageChanging;
        public event EventHandler<EventArgs>? SelectedItemsRefreshed;
        public event EventHandler<ViewProviderEventArgs>? FolderChanged;
        public event EventHandler<RenriVel.Storage.Filter.Filter>? FilterChanged;
        public event EventHandler<EventArgs>? ClassificationTabsChanged;
        public event EventHandler<ItemsCountChangedEventArgs>? ItemsCountChanged;

        public controlMessagesContainer()
        {
            // Layout is suspended while both full-size lists are added, then resumed once, so the
            // control lays out a single time.
            this.SuspendLayout();
            this.messages = new controlMessages { Dock = DockStyle.Fill, Name = "messages" };
            this.conversations = new controlConversations { Dock = DockStyle.Fill, Name = "conversations", Visible = false };
            // Both lists use DockStyle.Fill over the same area, so their Visible flags alone
            // decide which one the user sees.
            this.Controls.Add(this.conversations);
            this.Controls.Add(this.messages);
            this.ResumeLayout(false);

            // Both lists feed the same container event, so a handler attached here keeps working
            // after SwitchList swaps the lists.
            this.messages.SelectedMessageChanged += (s, e) => this.SelectedMessageChanged?.Invoke(this, e);
            this.conversations.SelectedMessageChanged += (s, e) => this.SelectedMessageChanged?.Invoke(this, e);
            this.messages.SelectedMessageChanging += (s, e) => this.SelectedMessageChanging?.Invoke(this, e);
            this.conversations.SelectedMessageChanging += (s, e) => this.SelectedMessageChanging?.Invoke(this, e);
            this.messages.SelectedItemsRefreshed += (s, e) => this.SelectedItemsRefreshed?.Invoke(this, e);
            this.conversations.SelectedItemsRefreshed += (s, e) => this.SelectedItemsRefreshed?.Invoke(this, e);
            this.messages.FolderChanged += (s, e) => this.FolderChanged?.Invoke(this, e);
            this.conversations.FolderChanged += (s, e) => this.FolderChanged?.Invoke(this, e);
            this.messages.FilterChanged += (s, e) => this.FilterChanged?.Invoke(this, e);
            this.conversations.FilterChanged += (s, e) => this.FilterChanged?.Invoke(this, e);
            this.messages.ItemsCountChanged += (s, e) => this.ItemsCountChanged?.Invoke(this, e);
            this.conversations.ItemsCountChanged += (s, e) => this.ItemsCountChanged?.Invoke(this, e);
            // Classification tab changes are passed on from the message list only.
            this.messages.ClassificationTabsChanged += (s, e) => this.ClassificationTabsChanged?.Invoke(this, e);

            // In the designer, settings are not read and the constructed state is kept: the
            // message list is visible and the conversation list is hidden.
            if (!UIUtils.DesignMode)
            {
                // Only the Everywhere mode starts with conversations. Because provider is still
                // null at this point, SwitchList only changes visibility here.
                this.useConversations = CommonSettings.ConversationsMode == RenriVel.Settings.ConversationsModeOptions.Everywhere;
                this.SwitchList();
            }
        }

        /// <summary>True while the conversation list is the one shown.</summary>
        private bool ConversationsShown => this.useConversations && !this.forceMailView;

        /// <summary>
        /// provider and filterName hold the folder and filter from the last SetFolderAsync call, so
        /// SwitchList can load them into whichever list becomes visible.
        /// </summary>
        private IViewProvider? provider;
        private FilterName? filterName;
        /// <summary>
        /// Which list is actually visible now. It starts false, matching the constructor, where the
        /// conversation list is created hidden.
        /// </summary>
        private bool conversationsOnScreen;

        /// <summary>
        /// Shows the list the mode asks for; the folder shown moves to it and the hidden list lets
        /// its folder go.
        /// </summary>
        private void SwitchList()
        {
            // Nothing happens if the visible list already matches the mode. For example, with
            // ForceMailView on, changing UseConversations from false to true leaves
            // ConversationsShown false and returns here.
            var show = this.ConversationsShown;
            if (this.conversationsOnScreen == show)
            {
                return;
            }

            // The flag is recorded first, so a call that comes in again sees the new state and
            // returns early.
            this.conversationsOnScreen = show;
            this.SuspendLayout();
            this.conversations.Visible = show;
            this.messages.Visible = !show;
            this.ResumeLayout();
            // Before any folder has been set there is nothing to move, so only visibility changes.
            if (this.provider == null)
            {
                return;
            }

            // The hidden list is given null so it lets its folder go, and the shown list loads the
            // remembered folder and filter. Without this, the newly shown list would stay empty or
            // show an old folder.
            if (show)
            {
                this.messages.SetFolderAsync(null);
                this.conversations.SetFolderAsync(this.provider, this.filterName);
            }
            else
            {
                this.conversations.SetFolderAsync(null);
                this.messages.SetFolderAsync(this.provider, this.filterName);
            }
        }

        /// <summary>
        /// The getter returns ConversationsShown, not the stored flag, while the setter compares
        /// against the stored flag. So after UseConversations = true with ForceMailView on, reading
        /// UseConversations still gives false.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseConversations
        {
            get => this.ConversationsShown;
            set
            {
                if (this.useConversations == value)
                {
                    return;
                }

                this.useConversations = value;
                this.SwitchList();
            }
        }

        /// <summary>Shows the message list even when conversations are used (the Outbox).</summary>
        [DefaultValue(false)]
        public bool ForceMailView
        {
            get => this.forceMailView;
            set
            {
                if (this.forceMailView == value)
                {
                    return;
                }

                // Turning this on while conversations are used hides the conversation list and
                // moves the current folder to the message list; turning it off reverses that.
                this.forceMailView = value;
                this.SwitchList();
            }
        }

        /// <summary>
        /// The setter writes the value to both lists, so it survives a switch; the getter reads
        /// only the message list, which holds the same value when it is set through this property.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowFlagUndo
        {
            get => this.messages.AllowFlagUndo;
            set => this.messages.AllowFlagUndo = this.conversations.AllowFlagUndo = value;
        }

        /// <summary>
        /// The same mail detail control is bound to both lists, so whichever list is shown drives
        /// it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlMailDetail? BoundMessageDetail
        {
            get => this.messages.BoundMessageDetail;
            set => this.messages.BoundMessageDetail = this.conversations.BoundMessageDetail = value;
        }

        /// <summary>
        /// Both lists receive the value, in the same way as AllowFlagUndo.
        /// </summary>
        [DefaultValue(true)]
        public bool HandleShortcuts
        {
            get => this.messages.HandleShortcuts;
            set => this.messages.HandleShortcuts = this.conversations.HandleShortcuts = value;
        }

        /// <summary>
        /// Written to both lists. RemoveRecentFlagsAsync reads it, through the message list, as the
        /// folder whose recent flags are cleared.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Folder? FolderNew
        {
            get => this.messages.FolderNew;
            set => this.messages.FolderNew = this.conversations.FolderNew = value;
        }

        /// <summary>
        /// Written to both lists, like FolderNew.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Folder? FolderColumns
        {
            get => this.messages.FolderColumns;
            set => this.messages.FolderColumns = this.conversations.FolderColumns = value;
        }

        /// <summary>
        /// This is the folder of the visible list, which after SetFolderAsync is the provider
        /// stored there.
        /// </summary>
        public IViewProvider? Folder => this.ConversationsShown ? this.conversations.Folder : this.messages.Folder;

        public ControlDataGrid DataGrid => this.ConversationsShown ? this.conversations.DataGrid : this.messages.DataGrid;

        /// <summary>
        /// The visible list reports whether its folder count has been updated.
        /// </summary>
        public bool FolderCountUpdated => this.ConversationsShown ? this.conversations.FolderCountUpdated : this.messages.FolderCountUpdated;

        /// <summary>The conversation of the focused row; null in the message list.</summary>
        public ConversationItem? CurrentConversation => this.ConversationsShown ? this.conversations.CurrentItem.Item1 : null;

        /// <summary>The focused mail; in the conversation list the mail row of a conversation, if one is focused.</summary>
        public MailItem? CurrentMessage => this.ConversationsShown ? this.conversations.CurrentItem.Item2 : this.messages.CurrentItem;

        /// <summary>The selected mails; a selected conversation gives its mails.</summary>
        public IEnumerable<MailItem> SelectedItems => this.ConversationsShown ? this.conversations.GetActionableItems(false) : this.messages.SelectedItems;

        /// <summary>
        /// At most SelectedItemsLimit mails are returned. In the conversation list the limit is
        /// applied inside GetActionableItems; in the message list it is applied with Take, so a
        /// selection of 5000 mails yields the first 1000.
        /// </summary>
        public IEnumerable<MailItem> SelectedItemsLimited => this.ConversationsShown
            ? this.conversations.GetActionableItems(false, false, false, limit: SelectedItemsLimit)
            : this.messages.SelectedItems.Take(SelectedItemsLimit);

        /// <summary>The selected rows: a conversation, a mail, or a mail row within a conversation.</summary>
        public IEnumerable<(ConversationItem? Conversation, MailItem? Mail)> SelectedComplexItems => this.ConversationsShown
            ? this.conversations.SelectedItems.Select(i => ((ConversationItem?)i.Item1, i.Item2))
            : this.messages.SelectedItems.Select(m => ((ConversationItem?)null, (MailItem?)m));

        /// <summary>
        /// A focused row counts as a selection even when the selection is empty. In the
        /// conversation list only the conversation part of the focused row is checked.
        /// </summary>
        public bool IsAnyItemSelected => this.ConversationsShown
            ? this.conversations.SelectedItemsCount > 0 || this.conversations.CurrentItem.Item1 != null
            : this.messages.SelectedItemsCount > 0 || this.messages.CurrentItem != null;

        /// <summary>
        /// True only when the visible grid has a data source with at least one row; a null source
        /// or zero rows gives false.
        /// </summary>
        public bool CanPrintAll => this.DataGrid.DataSource != null && this.DataGrid.DataSource.Count > 0;

        /// <summary>
        /// Category names are compared case-insensitively with the invariant culture, so the tag
        /// "work" matches a category named "Work".
        /// </summary>
        public bool HasAnySelectedItemTag(string tag) =>
            this.SelectedCategoriesItems.Any(i => i.CategoryNames.Contains(tag, StringComparer.InvariantCultureIgnoreCase));

        /// <summary>
        /// The provider and filter are stored before loading, so a later SwitchList can move them
        /// to the other list. Only the visible list loads them here; the hidden list is left as it
        /// is.
        /// </summary>
        public void SetFolderAsync(IViewProvider? provider, FilterName? filterName = null)
        {
            this.provider = provider;
            this.filterName = filterName;
            if (this.ConversationsShown)
            {
                this.conversations.SetFolderAsync(provider, filterName);
            }
            else
            {
                this.messages.SetFolderAsync(provider, filterName);
            }
        }

        /// <summary>
        /// The method waits on both lists, because after a switch either one may still have a load
        /// pending.
        /// </summary>
        public void WaitForSetFolderAsync()
        {
            this.messages.WaitForSetFolderAsync();
            this.conversations.WaitForSetFolderAsync();
        }

        /// <summary>
        /// Both lists receive the query, so highlighting stays the same after a switch.
        /// </summary>
        public void SetHighlightQuery(QueryCondition? query)
        {
            this.messages.HighlightQuery = query;
            this.conversations.HighlightQuery = query;
        }

        /// <summary>
        /// Both lists receive the modifiers, in the same way as the highlight query.
        /// </summary>
        public void SetViewModifiers(ViewModifiers viewModifiers)
        {
            this.messages.ViewModifiers = viewModifiers;
            this.conversations.ViewModifiers = viewModifiers;
        }

        /// <summary>
        /// The filter and column-header menus come from the visible list, so they act on the grid
        /// that is on screen.
        /// </summary>
        public ContextMenuStrip GetFilterContextMenu() => this.ConversationsShown ? this.conversations.FilterContextMenuStrip : this.messages.FilterContextMenuStrip;

        public ContextMenuStrip GetColumnHeaderContextMenu() => this.ConversationsShown ? this.conversations.ColumnHeaderContextMenuStrip : this.messages.ColumnHeaderContextMenuStrip;

        /// <summary>
        /// The unread and total counts come from the visible list only.
        /// </summary>
        public void GetItemsCount(out int unread, out int total)
        {
            if (this.ConversationsShown)
                this.conversations.GetItemsCount(out unread, out total);
            else
                this.messages.GetItemsCount(out unread, out total);
        }

        /// <summary>
        /// Settings, column configuration and date settings are reloaded in both lists, so the
        /// hidden one is current when it is shown.
        /// </summary>
        public void ReloadSettings()
        {
            this.messages.ReloadSettings();
            this.conversations.ReloadSettings();
        }

        public void RefreshColumnConfig()
        {
            this.messages.RefreshColumnConfig();
            this.conversations.RefreshColumnConfig();
        }

        /// <summary>
        /// Grouping, the column dialog, selection and clipboard actions go only to the visible
        /// list.
        /// </summary>
        public void RefreshGroups()
        {
            if (this.ConversationsShown) this.conversations.RefreshGroups(); else this.messages.RefreshGroups();
        }

        public void UpdateDateSettings()
        {
            this.messages.UpdateDateSettings();
            this.conversations.UpdateDateSettings();
        }

        public void ShowColumnsConfigForm()
        {
            if (this.ConversationsShown) this.conversations.ShowColumnsConfigForm(); else this.messages.ShowColumnsConfigForm();
        }

        public void SelectAll()
        {
            if (this.ConversationsShown) this.conversations.SelectAll(); else this.messages.SelectAll();
        }

        public void CopyToClipboard()
        {
            if (this.ConversationsShown) this.conversations.CopyToClipboard(); else this.messages.CopyToClipboard();
        }

        public void CutToClipboard()
        {
            if (this.ConversationsShown) this.conversations.CutToClipboard(); else this.messages.CutToClipboard();
        }

        public void PasteFromClipboard()
        {
            if (this.ConversationsShown) this.conversations.PasteFromClipboard(); else this.messages.PasteFromClipboard();
        }

        /// <summary>
        /// The visible list's task is returned, and additionalParameters are passed on unchanged.
        /// </summary>
        public Task<List<formSendMail>> PerformMailAction(bool context, CommonOperations.MailActionType forwardReplyType, Template? template = null, Snippet? signature = null, bool fromAction = false, params object?[] additionalParameters) =>
            this.ConversationsShown
                ? this.conversations.PerformMailAction(context, forwardReplyType, template, signature, fromAction, additionalParameters)
                : this.messages.PerformMailAction(context, forwardReplyType, template, signature, fromAction, additionalParameters);

        /// <summary>
        /// The second argument passed to the list is always false. With permanently = true and
        /// toTrashOnly = true, the list receives permanently = false.
        /// </summary>
        public void Delete(bool permanently, bool toTrashOnly, bool fusePressed)
        {
            // To the trash only: never deleted permanently; the fuse (Shift) skips the confirmation.
            if (this.ConversationsShown)
                this.conversations.Delete(permanently && !toTrashOnly, false, fusePressed);
            else
                this.messages.Delete(permanently && !toTrashOnly, false, fusePressed);
        }

        public void MoveToFolder(Folder? targetFolder, bool fromContextMenu = false)
        {
            if (this.ConversationsShown) this.conversations.MoveToFolder(targetFolder, fromContextMenu); else this.messages.MoveToFolder(targetFolder, fromContextMenu);
        }

        public void CopyToFolder(Folder? targetFolder, bool fromContextMenu = false)
        {
            if (this.ConversationsShown) this.conversations.CopyToFolder(targetFolder, fromContextMenu); else this.messages.CopyToFolder(targetFolder, fromContextMenu);
        }

        /// <summary>
        /// The move, copy, junk, inbox and archive commands act on the visible list's selection
        /// with the caller's arguments.
        /// </summary>
        public void MoveToJunk(bool toJunkBulk, MoveToSpamCommand.MoveToSpamType type)
        {
            if (this.ConversationsShown) this.conversations.MoveToJunk(toJunkBulk, type); else this.messages.MoveToJunk(toJunkBulk, type);
        }

        public void MoveToInbox(bool fromContextMenu, MoveOutFromSpamCommand.MoveToInboxType type)
        {
            if (this.ConversationsShown) this.conversations.MoveToInbox(fromContextMenu, type); else this.messages.MoveToInbox(fromContextMenu, type);
        }

        public void MoveToArchive(bool toArchiveOnly)
        {
            if (this.ConversationsShown) this.conversations.MoveToArchive(toArchiveOnly); else this.messages.MoveToArchive(toArchiveOnly);
        }

        /// <summary>
        /// The read state, follow-up and pin commands are passed on to the visible list.
        /// </summary>
        public void MarkAsRead(bool fromContextMenu)
        {
            if (this.ConversationsShown) this.conversations.MarkAsRead(fromContextMenu); else this.messages.MarkAsRead(fromContextMenu);
        }

        public void MarkAsUnread(bool fromContextMenu)
        {
            if (this.ConversationsShown) this.conversations.MarkAsUnread(fromContextMenu); else this.messages.MarkAsUnread(fromContextMenu);
        }

        public void MarkAllAsRead()
        {
            if (this.ConversationsShown) this.conversations.MarkAllAsRead(); else this.messages.MarkAllAsRead();
        }

        public void FollowUp(bool snoozedOnly)
        {
            if (this.ConversationsShown) this.conversations.FollowUp(snoozedOnly); else this.messages.FollowUp(snoozedOnly);
        }

        public void PinOrUnpin(bool pinnedOnly)
        {
            if (this.ConversationsShown) this.conversations.PinOrUnpin(pinnedOnly); else this.messages.PinOrUnpin(pinnedOnly);
        }

        /// <summary>Flags the selected mails that are not flagged yet.</summary>
        public void Flag() => CommonOperations.Flag(this.SelectedItems.Where(m => !m.Flagged).ToList(), this.AllowFlagUndo, this.RunAnimation);

        /// <summary>Unflags the selected mails that are flagged.</summary>
        public void Unflag() => CommonOperations.Flag(this.SelectedItems.Where(m => m.Flagged).ToList(), this.AllowFlagUndo, this.RunAnimation);

        public void Pin()
        {
            if (this.ConversationsShown) this.conversations.Pin(); else this.messages.Pin();
        }

        public void Unpin()
        {
            if (this.ConversationsShown) this.conversations.Unpin(); else this.messages.Unpin();
        }

        /// <summary>
        /// The object is cast to DateTime?: null passes through as null, and any other type that is
        /// not DateTime throws InvalidCastException before the list is called.
        /// </summary>
        public void Snooze(object? snoozeUntil)
        {
            if (this.ConversationsShown) this.conversations.Snooze((DateTime?)snoozeUntil); else this.messages.Snooze((DateTime?)snoozeUntil);
        }

        /// <summary>
        /// The two lists take different arguments: the conversation list receives (false, true) and
        /// the message list receives (true).
        /// </summary>
        public void WatchForReply()
        {
            if (this.ConversationsShown) this.conversations.WatchForReply(false, true); else this.messages.WatchForReply(true);
        }

        /// <summary>
        /// Again the conversation list receives an extra leading false that the message list does
        /// not take.
        /// </summary>
        public void WatchForNotReplied(DateTime? notificationTime)
        {
            if (this.ConversationsShown) this.conversations.WatchForNotRepliedReply(false, notificationTime); else this.messages.WatchForNotRepliedReply(notificationTime);
        }

        public void StopWatchingForReply()
        {
            if (this.ConversationsShown) this.conversations.StopWatchingForReply(); else this.messages.StopWatchingForReply();
        }

        /// <summary>
        /// Both lists receive false in the task and meeting commands; EditNotes below does the
        /// same.
        /// </summary>
        public void CreateTaskFromCurrentMessage()
        {
            if (this.ConversationsShown) this.conversations.CreateTaskFromCurrentMessage(false); else this.messages.CreateTaskFromCurrentMessage(false);
        }

        public void CreateMeetingFromCurrentMessage()
        {
            if (this.ConversationsShown) this.conversations.CreateMeetingFromCurrentMessage(false); else this.messages.CreateMeetingFromCurrentMessage(false);
        }

        public void DownloadSelected()
        {
            if (this.ConversationsShown) this.conversations.DownloadSelected(); else this.messages.DownloadSelected();
        }

        public void PrintSelected(bool printPreview, bool fromContextMenu)
        {
            if (this.ConversationsShown) this.conversations.PrintSelected(printPreview, fromContextMenu); else this.messages.PrintSelected(printPreview, fromContextMenu);
        }

        public void SaveAs(bool fromContextMenu)
        {
            if (this.ConversationsShown) this.conversations.SaveAs(fromContextMenu); else this.messages.SaveAs(fromContextMenu);
        }

        public void SaveAttachments(bool fromContextMenu)
        {
            if (this.ConversationsShown) this.conversations.SaveAttachments(fromContextMenu); else this.messages.SaveAttachments(fromContextMenu);
        }

        public bool HasAttachments(bool fromContextMenu) => this.ConversationsShown ? this.conversations.HasAttachments(fromContextMenu) : this.messages.HasAttachments(fromContextMenu);

        /// <summary>
        /// Whether the returned mails mix separate mails is worked out by the visible list and
        /// returned through the out parameter.
        /// </summary>
        public List<MailItem> GetMailsForNote(bool context, out bool noMixedIndividualMails) => this.ConversationsShown
            ? this.conversations.GetMailsForNote(context, out noMixedIndividualMails)
            : this.messages.GetMailsForNote(context, out noMixedIndividualMails);

        public void EditNotes()
        {
            if (this.ConversationsShown) this.conversations.EditNotes(false); else this.messages.EditNotes(false);
        }

        public void Repair()
        {
            if (this.ConversationsShown) this.conversations.Repair(); else this.messages.Repair();
        }

        public void Translate()
        {
            if (this.ConversationsShown) this.conversations.Translate(); else this.messages.Translate();
        }

        /// <summary>
        /// Clears in the background the recent flags of the recent, not snoozed mails of the folder
        /// shown, by the folder each mail lives in.
        /// </summary>
        public void RemoveRecentFlagsAsync()
        {
            // With no folder set there is nothing to clear, and the method returns at once.
            if (this.FolderNew is not { } folder)
            {
                return;
            }

            // The mode is read on the calling thread before Task.Run. The background work then
            // uses the list that was visible at the moment of the call, even if a switch follows.
            var conversationsShown = this.ConversationsShown;
            // The task is not awaited: the method returns before any flag is cleared, and the
            // caller never sees an exception thrown inside the task.
            Task.Run(() =>
            {
                // Every later query is limited to the recent, not snoozed items of the folder.
                var f = folder.CreateFilteredFolder(RecentAndNotSnoozedQuery.Query);
                if (conversationsShown)
                {
                    // The view uses a discarding dispatcher and no server search, and it is
                    // disposed at the end of this block.
                    using var view = f.CreateConversationView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch);
                    // Conversations are grouped by the folder they live in, and each folder gets
                    // one call carrying every mail of those conversations in that folder. For
                    // example, two conversations in Inbox and one in Archive give two
                    // RemoveRecentFlag calls.
                    foreach (var group in view.GroupBy(ci => ci.Folder))
                    {
                        group.Key.MailItems.RemoveRecentFlag(group.Key.CreateFilteredFolder(new ConversationIdQuery(group.Select(ci => ci.ConversationId).ToArray())).MailItems.ToArray());
                    }
                }
                else
                {
                    using var view = f.CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch);
                    // In the message view each folder receives its own recent items in one
                    // RemoveRecentFlag call.
                    view.ForEachFolder((f, i) => f.MailItems.RemoveRecentFlag(i));
                }
            });
        }

        /// <summary>
        /// Only the visible list is told that messages were sent.
        /// </summary>
        public void NotifyMessagesSent(UIUtils.MessagesSentEventArgs args)
        {
            if (this.ConversationsShown) this.conversations.NotifyMessagesSent(args); else this.messages.NotifyMessagesSent(args);
        }

        /// <summary>Tags the selected mails with the categories named.</summary>
        public void AddTags(IEnumerable<string> categoryNames) =>
            RenriVel.UI.Categories.CommonOperations.AddCategories(this.SelectedItems.Cast<ICategorizableItem>().ToList(), this.FindCategories(categoryNames));

        /// <summary>Removes the categories named from the selected mails.</summary>
        public void RemoveTags(IEnumerable<string> categoryNames) =>
            RenriVel.UI.Categories.CommonOperations.RemoveCategories(this.SelectedItems.Cast<ICategorizableItem>().ToList(), this.FindCategories(categoryNames));

        /// <summary>The categories of the names given; a name no category has is passed over.</summary>
        private List<CategoryItem> FindCategories(IEnumerable<string> categoryNames)
        {
            // The method returns an empty list when CategoryManager is null. Unknown names are
            // skipped and a repeated name is added twice, so ["Work", "Missing"] gives just the
            // Work category.
            var categories = new List<CategoryItem>();
            foreach (var name in categoryNames)
            {
                if (Program.CategoryManager != null && Program.CategoryManager.TryGetCategory(name, out var category))
                {
                    categories.Add(category);
                }
            }

            return categories;
        }

        /// <summary>
        /// Flag and Unflag pass this method as their callback, so the animation plays on the
        /// visible list.
        /// </summary>
        private void RunAnimation(string text, bool undo)
        {
            if (this.ConversationsShown) this.conversations.RunAnimation(text, undo); else this.messages.RunAnimation(text, undo);
        }

        /// <summary>
        /// The categorizable items of the visible list are passed on to the category group editor.
        /// </summary>
        public IEnumerable<ICategorizableItem> ActiveCategoriesItems => this.ConversationsShown ? this.conversations.ActiveCategoriesItems : this.messages.ActiveCategoriesItems;

        public IEnumerable<ICategorizableItem> SelectedCategoriesItems => this.ConversationsShown ? this.conversations.SelectedCategoriesItems : this.messages.SelectedCategoriesItems;

        /// <summary>
        /// The categorize, uncategorize and toggle calls act through the visible list on the items
        /// given.
        /// </summary>
        public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            if (this.ConversationsShown) this.conversations.GroupCategorize(items, categories); else this.messages.GroupCategorize(items, categories);
        }

        public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            if (this.ConversationsShown) this.conversations.GroupUncategorize(items, categories); else this.messages.GroupUncategorize(items, categories);
        }

        public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            if (this.ConversationsShown) this.conversations.GroupToggleCategory(items, category); else this.messages.GroupToggleCategory(items, category);
        }
    }
}
