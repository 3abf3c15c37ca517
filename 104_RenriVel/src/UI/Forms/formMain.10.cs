/*
 * Nested handlers on the main form connect folder trees and main views to the toolbar, menus and
 * settings. The folder-select handlers for notes, indexed attachments and chat react to selection,
 * reset and check events from a folder control. They pass either the selected folder or an
 * aggregated folder helper into the matching items view, and store the last selected folder path
 * in settings under a key per display type. The view event handlers receive string-keyed events
 * from the active main view and update which toolbar buttons and menu items are checked, visible
 * or enabled. Both kinds of handler act only through the formMain instance they are given.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Teams;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Mail;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogCommonButtons = RenriVel.Common.UI.TaskDialog.TaskDialogCommonButtons;

namespace RenriVel.UI.Forms
{
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
        private partial class NoteFolderSelectHandler : FolderSelectHandler
        {
            /// <summary>
            /// Handles a note folder being selected. The view's folder is cleared first, then the
            /// note helper is re-pointed at the chosen folder and its checked set. SetFolders then
            /// hands that helper, not the single folder, back to the view. The new path is stored
            /// so the same folder can be reselected later.
            /// </summary>
            protected override void FolderSelectInternal(ControlFoldersBase sender,
                FolderChangeEventArgs e)
            {
                base.FolderSelectInternal(sender, e);

                if (formMain.getMainViewControlByControlFolders(sender) is IItemsViewControl
                    itemsViewControl)
                {
                    // Passing nulls detaches the view from its current source while
                    // selectedNoteFolderHelper changes underneath it.
                    itemsViewControl.SetFolder(null, null);
                }

                selectedNoteFolderHelper.Select(e.Folder, e.Checked, sender.CheckedFolders);
                Program.Settings.SetDynamicKeyStringValue(
                    lastSelectedFolderSettingsKeys[
                        DisplayItemType.Note], e.Folder.Path);
                SetFolders(sender, selectedNoteFolderHelper, sender.SelectedFolder);
            }

            /// <summary>
            /// Runs when the folder tree is rebuilt. The helper is resynchronised with whatever
            /// folder and checked set survived. The trailing true is passed only on this path, not
            /// on a normal selection. The stored path becomes empty when nothing with a path is
            /// selected, and the view then reloads its data.
            /// </summary>
            protected override void FoldersResetInternal(ControlFoldersBase sender,
                EventArgs e)
            {
                base.FoldersResetInternal(sender, e);

                selectedNoteFolderHelper.Select(sender.SelectedFolder, false,
                    sender.CheckedFolders, true);

                // A selected folder without a Path is treated like no selection, so the setting
                // gets an empty string rather than null.
                if (sender.SelectedFolder == null
                    || sender.SelectedFolder.Path == null)
                {
                    Program.Settings.SetDynamicKeyStringValue(
                        lastSelectedFolderSettingsKeys[DisplayItemType.Note],
                        String.Empty);
                }
                else
                {
                    Program.Settings.SetDynamicKeyStringValue(
                        lastSelectedFolderSettingsKeys[
                            DisplayItemType.Note], sender.SelectedFolder.Path);
                }

                // The null-conditional skips the refresh when this folder control has no matching
                // main view.
                formMain.getMainViewControlByControlFolders(sender)?.RefreshData();
            }

            /// <summary>
            /// Handles a folder checkbox toggle. The helper's checked set is only updated for
            /// folders whose type overlaps this handler's FolderType. The view is refreshed only
            /// while notes are the active display type and the GUI is initialised.
            /// </summary>
            public override void FolderCheck(ControlFoldersBase sender,
                FolderChangeEventArgs e)
            {
                base.FolderCheck(sender, e);

                IMainViewControl mainViewControl =
                    formMain.getMainViewControlByControlFolders(sender);

                // Bitwise test: a folder counts when any of its type flags is also set in
                // FolderType. A null folder or an unrelated type skips the helper update but still
                // reaches the refresh block below.
                if (e.Folder != null && (e.Folder.Type & FolderType) != 0)
                {
                    if (mainViewControl != null)
                    {
                        // BeginUpdate and EndUpdate bracket the helper change and any filter
                        // refresh, so the view applies them together.
                        mainViewControl.BeginUpdate();
                    }

                    // The filter is re-run only when Check returns true, notes are the active type
                    // and a filter is currently applied.
                    if (selectedNoteFolderHelper.Check(e.Folder, e.Checked)
                        && formMain.activatedItemType == DisplayItemType
                        && formMain.IsFiltered)
                    {
                        formMain.RefreshFilter();
                    }

                    if (mainViewControl != null)
                    {
                        mainViewControl.EndUpdate();
                    }
                }

                // Refreshing is skipped before the GUI is initialised, so check events raised
                // while the form is still being built do not touch the view.
                if (formMain.activatedItemType == DisplayItemType && formMain.guiInitialized)
                {
                    IItemsViewControl itemsViewControl = mainViewControl as IItemsViewControl;
                    formMain.RefreshActiveViewByFolder(sender.SelectedFolder);
                    // New items get a target folder only when the selected folder reports
                    // CanCreateItems. For example, a selected folder that cannot create items, or
                    // no selection at all, passes null.
                    itemsViewControl?.SetFolderNew(sender.SelectedFolder?.CanCreateItems == true ? sender.SelectedFolder : null);
                    itemsViewControl?.SetFolderColumns(sender.SelectedFolder);
                    // The view is bound to the aggregated helper, so it shows items from every
                    // checked note folder, not just the selected one.
                    itemsViewControl?.SetFolder(selectedNoteFolderHelper);
                }
            }

            /// <summary>
            /// Synchronisation for notes covers only the folders tracked by the helper, at
            /// background priority.
            /// </summary>
            public override void Synchronize()
            {
                selectedNoteFolderHelper.Synchronize(SynchronizationPriority.Background);
            }
        }

        /// <summary>
        /// Handler for indexed attachment folders. Unlike the note and chat handlers it binds the
        /// view to the single selected folder rather than to an aggregated helper.
        /// </summary>
        private class IndexedAttachmentFolderSelectHandler : FolderSelectHandler
        {
            public IndexedAttachmentFolderSelectHandler(formMain formMain) : base(formMain,
          FolderType.IndexedAttachment, DisplayItemType.IndexedAttachment)
            {
            }

            /// <summary>
            /// Configures the view with the selected folder for new items, columns and content. The
            /// selection is saved by its virtual path, with an empty string when there is none.
            /// </summary>
            protected override void FolderSelectInternal(ControlFoldersBase sender,
              FolderChangeEventArgs e)
            {
                base.FolderSelectInternal(sender, e);

                if (formMain.getMainViewControlByControlFolders(sender) is IItemsViewControl
                  itemsViewControl)
                {
                    // The folder is offered for new items only when CanCreateItems is true. A null
                    // folder or one that cannot create items gives null.
                    itemsViewControl.SetFolderNew(e.Folder?.CanCreateItems == true ? e.Folder : null);
                    itemsViewControl.SetFolderColumns(e.Folder);
                    itemsViewControl.SetFolder(e.Folder);
                }
                Program.Settings.SetDynamicKeyStringValue(
                                    lastSelectedFolderSettingsKeys[
                                        DisplayItemType.IndexedAttachment],
                                    sender.SelectedFolderVirtualPath ?? "");
            }

            /// <summary>
            /// After a reset the view is bound to the selected folder only if it is a Folder with
            /// the IndexedAttachment flag, and that folder's path is stored. Otherwise the view is
            /// cleared, but only once the GUI is initialised. Before that nothing changes and the
            /// stored path is kept.
            /// </summary>
            protected override void FoldersResetInternal(ControlFoldersBase sender, EventArgs e)
            {
                base.FoldersResetInternal(sender, e);

                if (sender.SelectedFolder is Folder
                    folder && (folder.Type & FolderType.IndexedAttachment) > 0)
                {
                    // The same folder is passed as both the content source and the selected
                    // folder.
                    SetFolders(sender, folder, folder);
                    Program.Settings.SetDynamicKeyStringValue(
                                lastSelectedFolderSettingsKeys[
                                    DisplayItemType.IndexedAttachment],
                                folder.Path);
                }
                else if (formMain.guiInitialized)
                {
                    SetFolders(sender, null, null);
                }
            }

            /// <summary>
            /// Synchronising indexed attachments marks the user online and runs a send and receive
            /// across all accounts, rather than syncing only the selected folder.
            /// </summary>
            public override void Synchronize()
            {
                Program.AccountManager.UserOnline = true;
                Program.AccountManager.SendAndReceiveAll();
            }
        }


        /// <summary>
        /// Handler for chat folders. It binds the chat view to an aggregated helper and, based on
        /// the kind of tree node selected, tells the chat view which account or channel to show. It
        /// reports that it does not support folder selection.
        /// </summary>
        private class ChatFolderSelectHandler : FolderSelectHandler
        {
            public override bool SupportsFolderSelection => false;

            /// <summary>
            /// The helper built from the account manager belongs to this handler and is released in
            /// Dispose.
            /// </summary>
            private readonly AggregatedFolderHelper selectedNoteFolderHelper = new AggregatedFolderHelper(Program.AccountManager!);

            public ChatFolderSelectHandler(formMain formMain)
                : base(formMain, FolderType.Chat, DisplayItemType.Chat)
            {
            }

            /// <summary>
            /// The helper is disposed before the base class is torn down.
            /// </summary>
            public override void Dispose()
            {
                selectedNoteFolderHelper.Dispose();
                base.Dispose();
            }

            /// <summary>
            /// StartSelect is called on the helper before the selection change is processed;
            /// FolderSelectInternal completes it later.
            /// </summary>
            public override void FolderSelecting(ControlFoldersBase sender, FolderChangeEventArgs e)
            {
                base.FolderSelecting(sender, e);

                selectedNoteFolderHelper.StartSelect();
            }

            /// <summary>
            /// Binds the view to the helper first, then inspects the selected tree node. The first
            /// matching node kind decides which account and channel the chat view shows. The
            /// resolved account also sets which item type the search header targets.
            /// </summary>
            protected override void FolderSelectInternal(ControlFoldersBase sender,
                FolderChangeEventArgs e)
            {
                base.FolderSelectInternal(sender, e);

                IItemsViewControl itemsViewControl =
                    formMain.getMainViewControlByControlFolders(sender) as IItemsViewControl;

                // SetFolders runs before the node checks, so the view is bound even when the node
                // kind matches none of the cases below.
                SetFolders(sender, selectedNoteFolderHelper, sender.SelectedFolder);

                if (itemsViewControl is ControlMainViewChat viewChat && sender is controlChatFolders controlChatFolders)
                {

                    // Stays null when no node is selected or the node is none of the handled
                    // kinds.
                    IIMAccount? account = null;

                    // A user node selects that contact's channel. The account comes from the
                    // contact's folder, and the third argument is the inverse of FocusAfterSelect.
                    if (controlChatFolders.TreeView.SelectedNode is ChatUserTreeNode chatUserTreeNode)
                    {
                        account = chatUserTreeNode.Contact.Folder.Account as IIMAccount;
                        viewChat.SelectChannel(chatUserTreeNode.Contact, false, !e.FocusAfterSelect);
                    }
                    else if (controlChatFolders.TreeView.SelectedNode is ChatTreeNode chatTreeNode)
                    {
                        account = chatTreeNode.IMAccount;
                        viewChat.SetAccount(account);
                        viewChat.SelectSpecialChannel(account, chatTreeNode.Type);
                    }
                    else if (controlChatFolders.TreeView.SelectedNode is ChatAccountTreeNode chatAccountTreeNode)
                    {
                        account = chatAccountTreeNode.IMAccount;
                        viewChat.SetAccount(account);
                    }
                    else if (controlChatFolders.TreeView.SelectedNode?.Parent is ChatTreeNode parentChatTreeNode)
                    {
                        account = parentChatTreeNode.IMAccount;
                        viewChat.SetAccount(account);
                    }

                    // The search type falls back to Chat whenever the account is neither Slack
                    // nor Teams, including when no node matched and the account is null.
                    ItemType imType = account is SlackAccount ? ItemType.ChatSlack : account is Protocols.Teams.TeamsAccount ? ItemType.ChatTeams : ItemType.Chat;
                    // Search is narrowed to the protocol of the account in use, so searching from
                    // a Slack node targets Slack chat items.
                    formMain.controlSearchHeader.SearchedItemType = imType;
                    formMain.updateButtonsEnabledState();
                }
            }

            /// <summary>
            /// Same reset steps as the note handler but for chat. The helper is resynchronised, the
            /// selected path or an empty string is stored under the Chat key, and the view reloads.
            /// </summary>
            protected override void FoldersResetInternal(ControlFoldersBase sender,
                EventArgs e)
            {
                base.FoldersResetInternal(sender, e);

                selectedNoteFolderHelper.Select(sender.SelectedFolder, false,
                    sender.CheckedFolders, true);

                if (sender.SelectedFolder == null
                    || sender.SelectedFolder.Path == null)
                {
                    Program.Settings.SetDynamicKeyStringValue(
                        lastSelectedFolderSettingsKeys[DisplayItemType.Chat],
                        String.Empty);
                }
                else
                {
                    Program.Settings.SetDynamicKeyStringValue(
                        lastSelectedFolderSettingsKeys[
                            DisplayItemType.Chat], sender.SelectedFolder.Path);
                }

                formMain.getMainViewControlByControlFolders(sender)?.RefreshData();
            }

            /// <summary>
            /// Same checkbox handling as for notes, but on refresh the chat view gets no folder for
            /// new items, only columns and the aggregated helper.
            /// </summary>
            public override void FolderCheck(ControlFoldersBase sender,
                FolderChangeEventArgs e)
            {
                base.FolderCheck(sender, e);

                IMainViewControl mainViewControl =
                    formMain.getMainViewControlByControlFolders(sender);

                // Only folders whose type flags overlap FolderType update the helper's checked
                // set.
                if (e.Folder != null && (e.Folder.Type & FolderType) != 0)
                {
                    if (mainViewControl != null)
                    {
                        mainViewControl.BeginUpdate();
                    }

                    // The filter is re-run only when Check returns true while chat is the active
                    // and filtered view.
                    if (selectedNoteFolderHelper.Check(e.Folder, e.Checked)
                        && formMain.activatedItemType == DisplayItemType
                        && formMain.IsFiltered)
                    {
                        formMain.RefreshFilter();
                    }

                    if (mainViewControl != null)
                    {
                        mainViewControl.EndUpdate();
                    }
                }

                // The view refresh runs only when chat is the active type and the GUI is
                // initialised.
                if (formMain.activatedItemType == DisplayItemType && formMain.guiInitialized)
                {
                    IItemsViewControl itemsViewControl = mainViewControl as IItemsViewControl;
                    formMain.RefreshActiveViewByFolder(sender.SelectedFolder);
                    itemsViewControl?.SetFolderColumns(sender.SelectedFolder);
                    itemsViewControl?.SetFolder(selectedNoteFolderHelper);
                }
            }

            /// <summary>
            /// Chat synchronisation is limited to the helper's folders at background priority.
            /// </summary>
            public override void Synchronize()
            {
                selectedNoteFolderHelper.Synchronize(SynchronizationPriority.Background);
            }
        }

        /// <summary>
        /// Base for per-view event handlers. Each subclass handles a fixed set of EventType strings
        /// and ignores all others. Event values arrive untyped and are cast or compared as strings.
        /// </summary>
        private abstract class ViewEventHandler
        {
            protected formMain formMain;

            public abstract void HandleEvent(object sender,
                MainViewControlEventArgs e);

            public ViewEventHandler(formMain formMain)
            {
                this.formMain = formMain;
            }
        }

        /// <summary>
        /// Updates sidebar, junk, inbox, archive and snooze commands for the mail view from the
        /// current selection and the selected mail folder.
        /// </summary>
        private class MailViewEventHandler : ViewEventHandler
        {
            public MailViewEventHandler(formMain formMain)
                : base(formMain)
            {
            }

            public override void HandleEvent(object sender,
                MainViewControlEventArgs e)
            {
                switch (e.EventType)
                {
                    case "ContactChange":
                        // The value is cast to MailAddress directly, so any other type raised with
                        // this event would throw.
                        formMain.SetSidebarContact((MailAddress)e.Value);
                        break;
                    case "SelectedItemsChanged":
                    case "SelectedItemsRefreshed":
                    {

                        // True only when the active view is an items view with at least one
                        // selected item.
                        bool
                            anyItemsSelected = formMain.activeViewControl is IItemsViewControl
                                itemsViewControl
                                && itemsViewControl.IsAnyItemSelected();

                        Folder selectedFolder = formMain.leftSpine1.ControlMailFolders.SelectedFolder;

                        bool
                            isFolderReadOnly = selectedFolder?.IsReadOnly == true;

                        // The enabled state is set before the folder null check, so it tracks the
                        // selection even when no mail folder is selected.
                        formMain.menuItem_Mark_MoveToJunk.Enabled = formMain.menuItem_Actions_MoveToJunk.Enabled = anyItemsSelected;
                        formMain.menuItem_Mark_MoveToInbox.Enabled = formMain.menuItem_Actions_MoveToInbox.Enabled =
                            anyItemsSelected;

                        // Returning here happens before SuspendLayout, so the form is never left
                        // with layout suspended. Visibility, archive and snooze updates are
                        // skipped.
                        if (selectedFolder == null)
                        {
                            return;
                        }

                        formMain.SuspendLayout();

                        // The flag is true when the folder is not a spam folder. Move to junk is
                        // then offered, and move to inbox is offered only inside spam.
                        bool isCurrentFolderJunk = !selectedFolder.IsFolderSpamFolder();
                        formMain.menuItem_Mark_MoveToJunk.Visible = formMain.menuItem_Actions_MoveToJunk.Visible = isCurrentFolderJunk && !isFolderReadOnly;
                        formMain.menuItem_Mark_MoveToInbox.Visible = formMain.menuItem_Actions_MoveToInbox.Visible = !isCurrentFolderJunk && !isFolderReadOnly;

                        formMain.stripButton_MoveToJunk.Visibility = isCurrentFolderJunk && !isFolderReadOnly
                            ? ToolStripItemVisibility.Show
                            : ToolStripItemVisibility.Hide;
                        // The inbox strip button is shown whenever the junk strip button is
                        // hidden, including in read-only folders.
                        formMain.stripButton_MoveToInbox.Visibility = isCurrentFolderJunk && !isFolderReadOnly
                            ? ToolStripItemVisibility.Hide
                            : ToolStripItemVisibility.Show;

                        // Archive state considers the limited selected message list only when the
                        // mail view is active and has a selection; otherwise an empty sequence is
                        // used.
                        IEnumerable<MailItem> selectedItems = anyItemsSelected
                            && formMain.activeViewControl is ControlMainViewMail controlMainViewMail
                            ? controlMainViewMail.SelectedMessagesLimited
                            : Enumerable.Empty<MailItem>();

                        // The provider returns separate Visible and Enabled values. Visible drives
                        // the separator, the menu item and the strip button; Enabled drives all
                        // three archive commands.
                        ArchiveButtonState archiveButtonState =
                            ArchiveButtonStateProvider.GetArchiveButtonState(
                                Program.AccountManager!, selectedFolder, selectedItems);

                        formMain.toolStripSeparator12.Visible = archiveButtonState.Visible;
                        formMain.menuItem_Actions_MoveToArchive.Available =  archiveButtonState.Visible;
                        formMain.stripButton_Archive.Visibility = archiveButtonState.Visible
                            ? ToolStripItemVisibility.Show
                            : ToolStripItemVisibility.Hide;
                        formMain.stripButton_Archive.Enabled =
                            formMain.menuItem_Actions_MoveToArchive.Enabled =
                                formMain.menuItem_Mark_MoveToArchive.Enabled = archiveButtonState.Enabled;

                        //Snoozing is disabled in junk, trash, archive or sent folders
                        if (selectedFolder.IsSpamOrTrashFolder()
                            || selectedFolder.AssociatedCategoryName == "\\Sent"
                            || selectedFolder.SpecialType ==
                            SpecialFolderType.Archive)
                        {
                            // Snooze is hidden in both the toolbar and the Actions menu for these
                            // folder kinds.
                            formMain.stripButton_Snooze.Visibility =
                                ToolStripItemVisibility.Hide;
                            formMain.menuItem_Actions_Snooze.Visible = false;
                        }
                        else
                        {
                            formMain.stripButton_Snooze.Visibility =
                                ToolStripItemVisibility.Show;
                            formMain.menuItem_Actions_Snooze.Visible = true;
                        }

                        // The general enabled state and the mail button/menu pairs are recomputed
                        // before layout resumes, after all visibility changes above.
                        formMain.updateButtonsEnabledState();
                        formMain.updateButtonsMenuPairs(DisplayItemType.Mail);
                        formMain.ResumeLayout();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the date selector and the calendar view buttons in step with the event view.
        /// </summary>
        private class EventViewEventHandler : ViewEventHandler
        {
            public EventViewEventHandler(formMain formMain)
                : base(formMain)
            {
            }

            public override void HandleEvent(object sender,
                MainViewControlEventArgs e)
            {
                switch (e.EventType)
                {
                    case "Created":
                        // The active view is cast to the event view with no type check, so this
                        // relies on Created being raised only by that view. Its calendar then
                        // drives the left date selector.
                        formMain.leftSpine1.DateSelector.AssignCalendar(
                            ((ControlMainViewEvent)formMain.activeViewControl!)
                            .ControlCalendar);
                        break;
                    case "ViewChanged":
                    {
                        // Stays null for any unrecognised view name, which leaves every view
                        // button unchecked below.
                        ControlToolStripButton btn = null;

                        string v = e.Value as string;
                        switch (v)
                        {
                            case "Day View":
                                btn = formMain.stripButton_Day;
                                break;
                            case "Week View":
                                btn = formMain.stripButton_Week;
                                break;
                            case "Work Week View":
                                btn = formMain.stripButton_WorkWeek;
                                break;
                            case "Upcoming Days View":
                                btn = formMain.stripButton_UpcomingDays;
                                break;
                            case "Month View":
                                btn = formMain.stripButton_Month;
                                break;
                            case "Detail View":
                                btn = formMain.stripButton_Agenda;
                                break;
                        }

                        formMain.toolStrip_Center.SuspendLayout();

                        formMain.updateButtonsEnabledState();

                        // Exactly one button ends up checked, or none. For example, "Week View"
                        // checks only the Week button.
                        foreach (ControlToolStripButton tsBtn in new[]
                        {
                            formMain.stripButton_Day,
                            formMain.stripButton_Week,
                            formMain.stripButton_WorkWeek,
                            formMain.stripButton_UpcomingDays,
                            formMain.stripButton_Month,
                            formMain.stripButton_Agenda
                        })
                        {
                            tsBtn.Checked = (tsBtn == btn);
                        }

                        // The hide-past button and the Columns menu appear only in "Detail View".
                        bool showOldItemsVisibility = (e.Value as string) == "Detail View";
                        formMain.stripButton_HidePast.Visibility = showOldItemsVisibility ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
                        formMain.menuItem_View_Columns.Visible = showOldItemsVisibility;

                        formMain.toolStrip_Center.ResumeLayout();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the two task layout buttons matching the task view. Other event types are ignored.
        /// </summary>
        private class TaskViewEventHandler : ViewEventHandler
        {
            public TaskViewEventHandler(formMain formMain)
                : base(formMain)
            {
            }

            public override void HandleEvent(object sender,
                MainViewControlEventArgs e)
            {
                if (e.EventType == "ViewChanged")
                {
                    formMain.updateButtonsEnabledState();
                    string v = e.Value as string;
                    // Any other value leaves both buttons as they were.
                    switch (v)
                    {
                        case "Detail List":
                            formMain.stripButton_TaskDetail.Checked = true;
                            formMain.stripButton_TaskList.Checked = false;
                            break;
                        case "List":
                            formMain.stripButton_TaskDetail.Checked = false;
                            formMain.stripButton_TaskList.Checked = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Binds the sidebar to the chosen contact and keeps the contact layout buttons and List
        /// drop-down in step with the view.
        /// </summary>
        private class ContactViewEventHandler : ViewEventHandler
        {
            public ContactViewEventHandler(formMain formMain)
                : base(formMain)
            {
            }

            public override void HandleEvent(object sender,
                MainViewControlEventArgs e)
            {
                switch (e.EventType)
                {
                    case "ContactChange":
                        // Whatever value the event carries is bound to the sidebar without a type
                        // check.
                        formMain.SideBar.BoundObject = e.Value;
                        formMain.updateButtonsEnabledState();
                        break;
                    case "ViewChanged":
                    {
                        formMain.updateButtonsEnabledState();

                        ControlToolStripButton btn = null;
                        // Only the list-style views have a List drop-down entry. BusinessCards and
                        // People leave this null.
                        ToolStripMenuItem btnMenuItem = null;

                        string v = e.Value as string;
                        switch (v)
                        {
                            case "BusinessCards":
                                btn = formMain.stripButton_BusinessCards;
                                break;
                            case "Phone List":
                                btn = formMain.stripButton_PhoneList;
                                btnMenuItem = formMain.menuItem_List_Phone;
                                break;
                            case "By Company":
                                btn = formMain.stripButton_ByCompany;
                                btnMenuItem =
                                    formMain.menuItem_List_ByCompany;
                                break;
                            case "By Location":
                                btn = formMain.stripButton_ByLocation;
                                btnMenuItem = formMain.menuItem_List_ByLocation;
                                break;
                            case "Custom":
                                btn = formMain.stripButton_CustomView;
                                btnMenuItem = formMain.menuItem_List_Custom;
                                break;
                            case "People":
                                btn = formMain.stripButton_People;
                                break;
                        }

                        foreach (ControlToolStripButton tsBtn in new[]
                        {
                            formMain.stripButton_ByCompany,
                            formMain.stripButton_ByLocation,
                            formMain.stripButton_CustomView,
                            formMain.stripButton_PhoneList,
                            formMain.stripButton_BusinessCards,
                            formMain.stripButton_People
                        })
                        {
                            // For example, "By Company" checks only the By Company button; an
                            // unknown name unchecks all six.
                            tsBtn.Checked = (tsBtn == btn);
                        }

                        bool anyListButtonEnabled = false;
                        // When no menu item maps to the view, the drop-down entries keep their
                        // check marks and the List button is unchecked below.
                        if (btnMenuItem != null)
                        {
                            foreach (ToolStripMenuItem menuItem in formMain.stripButton_List
                                .DropDownItems)
                            {
                                menuItem.Checked = (menuItem == btnMenuItem);
                                // The List button counts as active only if the matching entry is
                                // checked and also Available.
                                if (menuItem.Checked && menuItem.Available)
                                {
                                    anyListButtonEnabled = true;
                                }
                            }
                        }

                        formMain.stripButton_List.Checked = anyListButtonEnabled;
                        // Columns can be edited in every contact view except BusinessCards.
                        formMain.menuItem_View_Columns.Visible = e.Value as string != "BusinessCards";

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Enables Save for the note view and, the first time the view is created without folders,
        /// offers to turn on local folders.
        /// </summary>
        private class NoteViewEventHandler : ViewEventHandler
        {
            public NoteViewEventHandler(formMain formMain)
                : base(formMain)
            {
            }

            public override void HandleEvent(object sender,
                MainViewControlEventArgs e)
            {
                switch (e.EventType)
                {
                    case "SelectedItemsChanged":
                        // Save is enabled only while the active items view has a selection.
                        formMain.stripButton_Save.Enabled =
                            formMain.activeViewControl is IItemsViewControl
                                itemsViewControl
                            && itemsViewControl.IsAnyItemSelected();
                        break;
                    case "Created":
                        controlFolders controlFolders =
                            formMain.activeControlFolders as controlFolders;
                        // The prompt appears only when the active folder control is a plain
                        // controlFolders with no folders, local folders are off and the ask
                        // setting is on.
                        if (controlFolders != null && !controlFolders.Folders.Any()
                            && !CommonSettings.ShowLocalFolders &&
                            Program.Settings.
                            AskEnableLocalFoldersForNotes)
                        {
                            TaskDialog tdConfirm =
                                new TaskDialog
                                {
                                    Content = UI_base.AskEnableLocalFoldersNotes,
                                    MainIcon = MessageBoxIcon.Question,
                                    WindowTitle = RenriVel.Resources.UI.Forms.Notes,
                                    CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                                    DefaultButton = (int)DialogResult.Yes,
                                    VerificationFlagChecked = false,
                                    VerificationText =
                                        RenriVel.Resources.UI.Controls_base.DontAskMeAgain
                                };

                            DialogResult result
                                = (DialogResult)tdConfirm.Show(
                                    formMain);

                            // Only Yes turns local folders on; No or closing the dialog leaves
                            // them off.
                            if (result == DialogResult.Yes)
                            {
                                CommonSettings.ShowLocalFolders = true;
                            }

                            // Written after every answer. Ticking "don't ask again" stops future
                            // prompts, even when the answer was No, which leaves local folders
                            // off.
                            Program.Settings.
                            AskEnableLocalFoldersForNotes =
                                !tdConfirm.VerificationFlagChecked;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Updates attachment commands and the cards/list buttons for the attachment view.
        /// </summary>
        private class AttachmentViewEventHandler : ViewEventHandler
        {
            public AttachmentViewEventHandler(formMain formMain)
                : base(formMain)
            {
            }

            public override void HandleEvent(object sender,
                MainViewControlEventArgs e)
            {
                switch (e.EventType)
                {
                    case "AttachmentChange":
                        // The general state is refreshed before the three selection-dependent
                        // buttons are set, so these buttons end up matching the selection.
                        formMain.updateButtonsEnabledState();

                        bool anyItemsSelected =
                            formMain.activeViewControl is IItemsViewControl
                                itemsViewControl
                            && itemsViewControl.IsAnyItemSelected();
                        formMain.stripButton_OpenParentItem.Enabled =
                            anyItemsSelected;
                        formMain.stripButton_AttachmentsForward.Enabled =
                            anyItemsSelected;
                        formMain.stripButton_SaveAs.Enabled = anyItemsSelected;
                        break;
                    case "ViewChanged":
                        formMain.updateButtonsEnabledState();

                        // Other values leave both layout buttons as they were.
                        switch (e.Value as string)
                        {
                            case "Cards":
                                formMain.stripButton_AttachmentsCards.Checked = true;
                                formMain.stripButton_AttachmentsList.Checked = false;
                                break;
                            case "List":
                                formMain.stripButton_AttachmentsCards.Checked = false;
                                formMain.stripButton_AttachmentsList.Checked = true;
                                break;
                        }
                        // Columns can be edited only in the list layout.
                        formMain.menuItem_View_Columns.Visible = e.Value as string == "List";
                        break;
                }
            }
        }
    }
}
