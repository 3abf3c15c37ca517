/*
 * Handles the main form's send/receive commands, adapts the toolbar and its menus as each item
 * type's toolbar loads, routes view events, holds the static lookup tables, and reacts to
 * folder-tree events. Send/receive menu clicks go straight to Program.AccountManager, either for
 * every account or for the account stored in the clicked item's Tag. When a toolbar loads, each
 * command's "More" menu item is shown or hidden to match its button's placement, and empty
 * drop-down separators are trimmed. Folder trees report selections to FolderSelectHandler
 * subclasses, which refresh the active view and save the last selected folder.
 * MailFolderSelectHandler also checks mail classification on a background task and posts
 * question-bar updates back to the form's thread.
 */
namespace RenriVel.UI.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text.Json;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using RenriVel.Accounts;
    using RenriVel.Attachments;
    using RenriVel.Common.UI.Automation;
    using RenriVel.Common.UI.Controls;
    using RenriVel.Mail;
    using RenriVel.Storage.Application;
    using RenriVel.UI.Categories;
    using RenriVel.UI.Controls;
    using RenriVel.UI.Controls.Folders;
    using RenriVel.UI.Controls.MainViewControls;
    using RenriVel.UI.Controls.ToolStripButtons;
    using RenriVel.UI.Mail;
    using RenriVel.Storage;
    using RenriVel.Common.UI;
    using RenriVel.UI.Note;
    using RenriVel.Indexer;
    using RenriVel.UI.Controls.IndexedAttachments;
    using RenriVel.UI.Notifications;
    using RenriVel.Import;
    using RenriVel.Resources;
    using RenriVel.Resources.UI;
    using RenriVel.ErrorReporter;
    using RenriVel.Logging;
    using RenriVel.Security;
    using Timer = System.Windows.Forms.Timer;
    using RenriVel.Utils;
    using RenriVel.Categories;
    using RenriVel.Protocols.AI;
    using RenriVel.Protocols.CloudStorage;

    using DataTable = System.Data.DataTable;
    using RenriVel.UI.Notes;
    using RenriVel.UI.Folders;
    using RenriVel.Utils.Text;
    using RenriVel.Abstractions;
    using RenriVel.Contact;
    using ControlToolStrip = RenriVel.Common.UI.Controls.ControlToolStrip;

    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
        #region Send and receive

        /// <summary>
        /// The online flag is set first so that it is already true when ReceiveAll starts; the
        /// per-account handlers below do not touch it.
        /// </summary>
        private void menuItem_ReceiveAll_Click(object sender, EventArgs e)
        {
            RenriVel.Program.AccountManager.UserOnline = true;
            RenriVel.Program.AccountManager.ReceiveAll();
        }

        private void menuItem_SendAll_Click(object sender, EventArgs e)
        {
            // Same order as ReceiveAll: the user is marked online before the send starts.
            RenriVel.Program.AccountManager.UserOnline = true;
            RenriVel.Program.AccountManager.SendAll();
        }

        private void menuItem_SendAndReceiveAll_Click(object sender, EventArgs e)
        {
            // Sending and receiving for all accounts goes through the form's sendReceiveAll helper
            // instead of calling the manager directly.
            this.sendReceiveAll();
        }

        private void accountSendAndReceive_Click(object sender, EventArgs e)
        {
            // Per-account menu items carry their IAccount in Tag; if the sender is not a
            // ToolStripMenuItem or the Tag holds no account, the click does nothing.
            if (sender is ToolStripMenuItem menuItem && menuItem.Tag is IAccount account)
            {
                RenriVel.Program.AccountManager.SendAndReceive(account);
            }
        }

        private void accountSend_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem menuItem && menuItem.Tag is IAccount account)
            {
                RenriVel.Program.AccountManager.Send(account);
            }
        }

        private void accountReceive_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem menuItem && menuItem.Tag is IAccount account)
            {
                RenriVel.Program.AccountManager.Receive(account);
            }
        }

        private void menuItem_Refresh_ShowOperations_Click(object sender, EventArgs e)
        {
            // The Refresh menu item opens the operations list of GUIStatus; the strip button below
            // opens the error list instead.
            GUIStatus.Instance.ShowOperations();
        }

        private void stripButton_Operations_Click(object sender, EventArgs e)
        {
            GUIStatus.Instance.ShowErrors();
        }

        #endregion

        #region Toolbar

        private void toolStripMenuItem_Customize_Click(object sender, EventArgs e)
        {
            EditToolbar(this);
        }

        private void contextMenu_Customize_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // No customize menu opens while no item type is active (value 0) or while the widget
            // view is shown.
            if (this.activatedItemType == 0 || this.activatedItemType == DisplayItemType.Widget)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The mail toolbar has finished loading: menu pairs are synced first, then category
        /// entries, then drop-downs, and the enabled state comes last so that it sees the final
        /// layout. Layout is suspended so all these changes are applied in one pass.
        /// </summary>
        private void toolStripItemsLoader_Mail_Loaded(object sender, EventArgs e)
        {
            this.SuspendLayout();
            this.updateButtonsMenuPairs(DisplayItemType.Mail);
            this.refreshCategoriesUnderMark();

            // Only items in the "mail" group are tidied, and only ControlToolStripButton instances
            // among them; other item kinds are skipped.
            foreach (var item in this.toolStrip_Center.Items.Where(x => x.GroupKey == "mail"))
            {
                if (item is ControlToolStrip.ControlToolStripButton button)
                {
                    this.updateDropDownForButton(button);
                }
            }

            this.updateButtonsEnabledState();
            this.ResumeLayout();
        }

        /// <summary>
        /// For notes the three forward commands are always hidden, whatever the toolbar layout,
        /// before the note menu pairs are synced.
        /// </summary>
        private void toolStripItemsLoader_Note_Loaded(object sender, EventArgs e)
        {
            this.menuItem_Forward_Forward.Available = false;
            this.menuItem_Forward_ForwardAsOriginal.Available = false;
            this.menuItem_Forward_Resend.Available = false;
            this.updateButtonsMenuPairs(DisplayItemType.Note);
        }

        /// <summary>
        /// Restores the contact list view chosen last time, using the phone list item's name as the
        /// fallback setting value.
        /// </summary>
        private void toolStripItemsLoader_Contact_Loaded(object sender, EventArgs e)
        {
            this.SuspendLayout();
            this.updateButtonsMenuPairs(DisplayItemType.Contact);

            string lastListView = RenriVel.Program.Settings.GetLastContactListView(this.menuItem_List_Phone.Name);
            bool found = false;
            // The foreach casts every drop-down entry to ToolStripMenuItemEx, so any other kind of
            // entry in this list throws InvalidCastException.
            foreach (ToolStripMenuItemEx item in this.stripButton_List.DropDownItems)
            {
                // Only an available item with the stored name is checked and applied to the
                // button; every other item is unchecked in the same pass.
                if (item.Available && item.Name == lastListView)
                {
                    item.Checked = true;
                    this.setContactListButton(item);
                    found = true;
                }
                else
                {
                    item.Checked = false;
                }
            }

            // If the stored view is not present or is unavailable, the first entry is checked even
            // if it is not available, and only its image list is copied; unlike
            // setContactListButton, the button text is left unchanged.
            if (!found)
            {
                var firstItem = this.stripButton_List.DropDownItems.Cast<ToolStripMenuItemEx>().FirstOrDefault();
                if (firstItem != null)
                {
                    firstItem.Checked = true;
                    this.stripButton_List.ImageList = firstItem.ImageList;
                }
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// For chat every list entry is made visible and enabled, and the button's image list is
        /// overwritten on each pass, so it ends up with the last entry's list; an empty drop-down
        /// leaves it unchanged.
        /// </summary>
        private void toolStripItemsLoader_Chat_Loaded(object sender, EventArgs e)
        {
            this.SuspendLayout();
            foreach (ToolStripMenuItemEx item in this.stripButton_List.DropDownItems)
            {
                item.Visible = true;
                item.Enabled = true;
                this.stripButton_List.ImageList = item.ImageList;
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// The button's image and caption ("ContactListView" formatted with the item text) are
        /// changed only when its current image list reports no available sizes or the item is
        /// visible.
        /// </summary>
        private void setContactListButton(ToolStripMenuItemEx item)
        {
            if (this.stripButton_List.ImageList.GetAvailableSizes(false).Count == 0 || item.Visible)
            {
                this.stripButton_List.ImageList = item.ImageList;
                this.stripButton_List.Text = string.Format(RenriVel.Resources.UI.Forms.ContactListView, item.Text);
            }
        }

        /// <summary>
        /// Picks the button/menu pair list for the item type; Event, Task, Chat and the other types
        /// have none and return without changing anything.
        /// </summary>
        private void updateButtonsMenuPairs(DisplayItemType type)
        {
            List<ToolStripPair> pairs;
            switch (type)
            {
                case DisplayItemType.Contact:
                    pairs = this.contactToolStripPairs;
                    break;
                case DisplayItemType.Note:
                    pairs = this.noteToolStripPairs;
                    break;
                case DisplayItemType.Mail:
                    pairs = this.mailToolStripPairs;
                    break;
                default:
                    return;
            }

            // A menu item is available only when its button is shown but placed under More.
            // Example: Position ShowUnderMore with Visibility Show makes the menu item available;
            // the same position with Visibility Hide, or the button on the bar itself, hides it.
            foreach (var pair in pairs)
            {
                pair.MenuItem.Available = pair.Button.Position == ControlToolStrip.ToolStripItemPosition.ShowUnderMore &&
                    pair.Button.Visibility == ControlToolStrip.ToolStripItemVisibility.Show;
            }
        }

        /// <summary>
        /// Shows the drop-down arrow only when at least one non-separator entry is available, and
        /// trims separators so that none are leading, trailing or doubled.
        /// </summary>
        private void updateDropDownForButton(ControlToolStrip.ControlToolStripButton button)
        {
            bool noItemAvailable = true;

            if (button.HasDropDownItems)
            {
                ToolStripSeparator pendingSeparator = null;
                // pendingSeparator holds the last separator seen; a later separator hides it, an
                // available item shows it, and unavailable items leave it pending.
                foreach (ToolStripItem item in button.DropDownItems)
                {
                    if (item is ToolStripSeparator separator)
                    {
                        if (pendingSeparator != null)
                        {
                            pendingSeparator.Available = false;
                        }
                        pendingSeparator = separator;
                    }
                    else if (item.Available)
                    {
                        noItemAvailable = false;
                        if (pendingSeparator != null)
                        {
                            pendingSeparator.Available = true;
                            pendingSeparator = null;
                        }
                    }
                }

                // Trace for [A sep, Item1, B sep, C sep, Item2 unavailable, D sep]: A is shown by
                // Item1, C hides B, D hides C, D is hidden here as trailing, and the leading check
                // below then hides A, so only Item1 remains.
                if (pendingSeparator != null)
                {
                    pendingSeparator.Available = false;
                }

                // A separator made available in the loop can still be the first visible entry; it
                // is hidden here.
                var firstAvailable = button.DropDownItems.Cast<ToolStripItem>().FirstOrDefault(x => x.Available);
                if (firstAvailable is ToolStripSeparator)
                {
                    firstAvailable.Available = false;
                }
            }

            bool arrowVisible = !noItemAvailable;
            // The arrow is changed and the button repainted only on an actual change; a button
            // without drop-down entries always ends up with the arrow hidden.
            if (button.DropDownArrowVisible != arrowVisible)
            {
                button.DropDownArrowVisible = arrowVisible;
                button.Invalidate();
            }
        }

        /// <summary>
        /// True when the tag button is hidden or moved under More; only then are category entries
        /// built into categoriesMenuPart.
        /// </summary>
        private bool IsCategoriesMenuUnderMarkButton
        {
            get
            {
                return this.stripButton_Tag.Visibility == ControlToolStrip.ToolStripItemVisibility.Hide ||
                    this.stripButton_Tag.Position == ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
            }
        }

        private void refreshCategoriesUnderMark()
        {
            // Old category entries are always removed first, so the menu ends up empty when the
            // condition fails or no categorizable control is found.
            this.categoriesMenuPart.RemoveCategories();

            ICategoryGroupEditable categorizable = this.getCategorizableControl();
            if (this.IsCategoriesMenuUnderMarkButton && categorizable != null)
            {
                // Mail is passed as the item type whatever view is active; the account is null
                // when no folder is selected or its account is not an ICategoryAccount.
                this.categoriesMenuPart.RefreshMenu(ItemType.Mail, categorizable.SelectedCategoriesItems, this.currentlySelectedFolder?.Account as ICategoryAccount);
            }
        }

        /// <summary>
        /// Converts a bool to the two-state toolbar visibility: false gives Hide, true gives Show.
        /// </summary>
        internal static ControlToolStrip.ToolStripItemVisibility ToVisibility(bool visible)
        {
            if (!visible)
            {
                return ControlToolStrip.ToolStripItemVisibility.Hide;
            }
            return ControlToolStrip.ToolStripItemVisibility.Show;
        }

        #endregion

        #region View events

        /// <summary>
        /// Forwards a view event to the handler of the active item type; Initial, Widget, Chat and
        /// any other type leave the handler null, so the event is dropped.
        /// </summary>
        private void ActiveViewControl_EventOccurred(object sender, MainViewControlEventArgs e)
        {
            ViewEventHandler handler = null;
            switch (this.activatedItemType)
            {
                case DisplayItemType.Mail:
                    handler = this.mailViewEventHandler;
                    break;
                case DisplayItemType.Event:
                    handler = this.eventViewEventHandler;
                    break;
                case DisplayItemType.Task:
                    handler = this.taskViewEventHandler;
                    break;
                case DisplayItemType.Contact:
                    handler = this.contactViewEventHandler;
                    break;
                case DisplayItemType.Note:
                    handler = this.noteViewEventHandler;
                    break;
                case DisplayItemType.IndexedAttachment:
                    handler = this.attachmentViewEventHandler;
                    break;
            }

            handler?.HandleEvent(sender, e);
        }

        #endregion

        #region Static data

        /// <summary>
        /// Settings keys under which the last selected folder of each item type is saved; Mail is
        /// written in MailFolderSelectHandler.FolderSelectInternal.
        /// </summary>
        private static readonly Dictionary<DisplayItemType, string> lastSelectedFolderSettingsKeys = new Dictionary<DisplayItemType, string>
        {
            { DisplayItemType.Mail, "LastSelectedMailFolder" },
            { DisplayItemType.Event, "LastSelectedEventFolder" },
            { DisplayItemType.Task, "LastSelectedTaskFolder" },
            { DisplayItemType.Contact, "LastSelectedContactFolder" },
            { DisplayItemType.Note, NoteConstants.LastSelectedNoteFolder },
            { DisplayItemType.IndexedAttachment, IndexedAttachmentConstants.LastSelectedFolder },
            { DisplayItemType.Chat, "LastSelectedChatFolder" },
        };

        /// <summary>
        /// NoItems has no entry here, so a lookup with the indexer throws KeyNotFoundException and
        /// TryGetValue is needed for it.
        /// </summary>
        private static readonly Dictionary<DisplayItemView, DisplayItemType> displayItemViewToDisplayItemType = new Dictionary<DisplayItemView, DisplayItemType>
        {
            { DisplayItemView.Initial, DisplayItemType.Initial },
            { DisplayItemView.Widget, DisplayItemType.Widget },
            { DisplayItemView.Mail, DisplayItemType.Mail },
            { DisplayItemView.Event, DisplayItemType.Event },
            { DisplayItemView.Task, DisplayItemType.Task },
            { DisplayItemView.Contact, DisplayItemType.Contact },
            { DisplayItemView.Note, DisplayItemType.Note },
            { DisplayItemView.IndexedAttachment, DisplayItemType.IndexedAttachment },
            { DisplayItemView.Chat, DisplayItemType.Chat },
        };

        /// <summary>
        /// Initial and Widget map to ItemType.None because they show no items.
        /// </summary>
        private static readonly Dictionary<DisplayItemType, ItemType> displayItemTypeToItemType = new Dictionary<DisplayItemType, ItemType>
        {
            { DisplayItemType.Mail, ItemType.Mail },
            { DisplayItemType.Event, ItemType.Event },
            { DisplayItemType.Task, ItemType.Task },
            { DisplayItemType.Contact, ItemType.Contact },
            { DisplayItemType.Note, ItemType.Note },
            { DisplayItemType.Initial, ItemType.None },
            { DisplayItemType.Widget, ItemType.None },
            { DisplayItemType.IndexedAttachment, ItemType.IndexedAttachment },
            { DisplayItemType.Chat, ItemType.Chat },
        };

        /// <summary>
        /// Configuration name for each view; unlike the view-to-type table, this one includes
        /// NoItems.
        /// </summary>
        private static readonly Dictionary<DisplayItemView, string> displayItemViewToConfiguration = new Dictionary<DisplayItemView, string>
        {
            { DisplayItemView.NoItems, "noItems" },
            { DisplayItemView.Initial, "" },
            { DisplayItemView.Widget, "welcome" },
            { DisplayItemView.Mail, "mail" },
            { DisplayItemView.Event, "event" },
            { DisplayItemView.Task, "task" },
            { DisplayItemView.Contact, "contact" },
            { DisplayItemView.Note, NoteConstants.NoteConfiguration },
            { DisplayItemView.IndexedAttachment, IndexedAttachmentConstants.Configuration },
            { DisplayItemView.Chat, "chat" },
        };

        /// <summary>
        /// ItemType.None has no entry, so Initial and Widget have no folder type.
        /// </summary>
        private static readonly Dictionary<ItemType, FolderType> itemTypeToFolderType = new Dictionary<ItemType, FolderType>
        {
            { ItemType.Mail, FolderType.Mail },
            { ItemType.Event, FolderType.Event },
            { ItemType.Task, FolderType.Task },
            { ItemType.Contact, FolderType.Contact },
            { ItemType.Note, FolderType.Note },
            { ItemType.IndexedAttachment, FolderType.IndexedAttachment },
            { ItemType.Chat, FolderType.Chat },
        };

        /// <summary>
        /// Worked out once when the type is initialized, by comparing the running OS version
        /// against 10.0.20000.
        /// </summary>
        private static readonly bool IsWin11 = OperatingSystem.IsWindowsVersionAtLeast(10, 0, 20000);

        private static readonly Color InAppNotificationIconColor = Color.FromArgb(64, 139, 255);

        /// <summary>
        /// Public static and mutable, so it is shared by every form instance; it starts empty and
        /// is filled per display type by callers.
        /// </summary>
        public static Dictionary<DisplayItemType, Folder> LastQuickMoveCopyFolder = new Dictionary<DisplayItemType, Folder>();

        #endregion

        #region Active folders

        /// <summary>
        /// Returns the activeControlFolders field as it is; GetActiveFolderTree and
        /// GetActiveFolders return the same field.
        /// </summary>
        internal ControlFoldersBase GetActiveControlFolders()
        {
            return this.activeControlFolders;
        }

        /// <summary>
        /// The folder tree of the left sidebar box of the item type, or null when it has none.
        /// </summary>
        internal ControlFoldersBase GetActiveControlFolders(DisplayItemType itemType)
        {
            // TryGetValue makes item types without a sidebar entry return null instead of
            // throwing.
            return displayTypeToSidebarInfo.TryGetValue(itemType, out var sidebarBoxInfo) ? leftSpine1.GetFoldersByBoxInfo(sidebarBoxInfo) : null;
        }

        /// <summary>
        /// Shows and expands the category folders in the active folder tree.
        /// </summary>
        public void ShowCategoryFolders()
        {
            (this.activeControlFolders as RenriVel.UI.Controls.Folders.controlFolders)?.ShowAndExpandCategoryFolders();
        }

        private ControlFoldersBase GetActiveFolderTree()
        {
            return this.activeControlFolders;
        }

        private ControlFoldersBase GetActiveFolders()
        {
            return this.activeControlFolders;
        }

        #endregion

        #region Common

        /// <summary>
        /// Accessibility object whose Help text is the form's caption, read again each time Help is
        /// queried.
        /// </summary>
        internal class MainFormAccessibleObject : CommonControlAccessibleObject
        {
            private readonly formMain owner;

            public MainFormAccessibleObject(formMain owner)
                : base(owner)
            {
                this.owner = owner;
            }

            public override string Help
            {
                get
                {
                    return this.owner.GetCaptionText();
                }
            }
        }

        /// <summary>
        ///  Utility class used for storing a toolbar button and its corresponding menu item as a pair.
        /// </summary>
        private class ToolStripPair
        {
            /// <summary>
            /// Both properties are set only in the constructor.
            /// </summary>
            public ControlToolStrip.ControlToolStripButton Button { get; private set; }
            public ToolStripMenuItem MenuItem { get; private set; }

            public ToolStripPair(ControlToolStrip.ControlToolStripButton button, ToolStripMenuItem menuItem)
            {
                Button = button;
                MenuItem = menuItem;
            }
        }

        #endregion

        #region Constants and fields

        /// <summary>
        /// Cancelable closing arguments; the reason is fixed at construction.
        /// </summary>
        public class MainFormClosingEventArgs : System.ComponentModel.CancelEventArgs
        {
            public MainFormClosingEventArgs(MainCloseReason reason)
            {
                this.CloseReason = reason;
            }

            public MainCloseReason CloseReason { get; private set; }
        }

        /// <summary>
        /// Base class for the per-item-type handlers of folder-tree events; subclasses change
        /// behavior through OverrideFolder, SupportsFolderSelection and the protected Internal
        /// hooks.
        /// </summary>
        internal abstract class FolderSelectHandler : IDisposable
        {
            protected readonly formMain formMain;

            public FolderType FolderType { get; private set; }
            public DisplayItemType DisplayItemType { get; private set; }

            public virtual void SelectedFolderClicked(ControlFoldersBase sender, Folder folder)
            {
                // OverrideFolder can return null to ignore the click; otherwise the click is
                // passed to the view control tied to the sending tree, if that control is an
                // IItemsViewControl. SelectedFolderClickedInternal is not called here.
                var overriden = this.OverrideFolder(folder);
                if (overriden == null) return;

                (this.formMain.getMainViewControlByControlFolders(sender) as RenriVel.UI.Controls.MainViewControls.IItemsViewControl)?.SelectedFolderClicked(overriden);
            }

            public virtual void FolderSelect(ControlFoldersBase sender, FolderChangeEventArgs e)
            {
                // The folder used from here on is the overridden one, not e.Folder.
                var folder = this.OverrideFolder(e.Folder);

                // Deferred refresh that does something only while this handler's item type is
                // active; the view is reloaded only once the GUI is initialized, the handler
                // supports selection, and the form is not setting the selected folder itself.
                System.Windows.Forms.MethodInvoker refreshFolderInfo = () =>
                {
                    if (this.formMain.activatedItemType == this.DisplayItemType)
                    {
                        if (this.formMain.guiInitialized && this.SupportsFolderSelection && !this.formMain.settingSelectedFolder)
                        {
                            this.formMain.RefreshActiveViewByFolder(folder);
                        }

                        var folderTree = sender as controlMailUserFolders;
                        // Mail user-folder trees that keep their search filter across resets only
                        // store the folder and update the folder info; every other tree goes
                        // through AfterFoldersSelected.
                        if (folderTree != null && folderTree.PreserveSearchFilterOnFoldersReset)
                        {
                            this.formMain.StoreActiveFolder(sender);
                            this.formMain.updateCurrentFolderInfo();
                        }
                        else
                        {
                            this.formMain.AfterFoldersSelected(sender);
                        }
                    }
                };

                // Folder types are bit flags, so a folder is accepted when its Type shares a bit
                // with the handler's FolderType; a handler that does not support selection accepts
                // any folder, null included. Example: a Mail handler given a null folder falls to
                // the else branch.
                if ((folder != null && ((folder.Type & this.FolderType) != 0)) || !this.SupportsFolderSelection)
                {
                    // selected folder is supported for filter,
                    // now switch to new domain
                    if (e.SelectByMouse)
                    {
                        // A mouse click in the tree of an inactive item type switches to that type
                        // first and gives the tree focus back; FocusAfterSelect is cleared so that
                        // later steps leave the focus where it is.
                        if (this.formMain.activatedItemType != this.DisplayItemType)
                        {
                            this.formMain.ActivateFolders(this.DisplayItemType, true);

                            sender.Focus();
                        }
                        this.formMain.SetFocusedControl();
                        e.FocusAfterSelect = false;
                    }

                    // New arguments carry the overridden folder and the updated focus flag; the
                    // refresh runs and the question bar is cleared before FolderSelectInternal, so
                    // the mail handler can show the bar again.
                    var args = new FolderChangeEventArgs(folder, e.Checked, e.SelectByMouse, e.FocusAfterSelect);
                    refreshFolderInfo();

                    this.formMain.controlInformationBar3.SetQuestionBar(null);

                    this.FolderSelectInternal(sender, args);
                }
                else
                {
                    // folder is a different domain, current domain must be disabled ...
                    if (this.formMain.guiInitialized)
                    {
                        // A folder from another item type clears this view by passing null
                        // provider and folder, but only after the GUI is initialized.
                        refreshFolderInfo();
                        this.SetFolders(sender, null, null);
                    }
                }
            }

            public virtual void FoldersReset(ControlFoldersBase sender, EventArgs e)
            {
                (this.formMain.getMainViewControlByControlFolders(sender) as RenriVel.UI.Controls.MainViewControls.IItemsViewControl)?.WaitForSetFolderAsync();

                this.FoldersResetInternal(sender, e);

                if (this.formMain.activatedItemType == this.DisplayItemType)
                {
                    // After a reset the folder is taken from the expanded left box's selected
                    // folder, which may be null at any step of the chain before OverrideFolder
                    // sees it.
                    var folder = this.OverrideFolder(this.formMain.expandedLeftBox?.ControlFolders?.SelectedFolder);

                    if (this.formMain.guiInitialized)
                    {
                        // Unlike FolderSelect, this refresh does not check SupportsFolderSelection
                        // or settingSelectedFolder.
                        this.formMain.RefreshActiveViewByFolder(folder);
                    }
                    var folderTree = sender as controlMailUserFolders;
                    if (folderTree != null && folderTree.PreserveSearchFilterOnFoldersReset)
                    {
                        this.formMain.StoreActiveFolder(sender);
                        this.formMain.updateCurrentFolderInfo();
                    }
                    else
                    {
                        this.formMain.AfterFoldersSelected(sender);
                    }
                }
            }

            /// <summary>
            /// Empty hook called before a selection; subclasses may override it.
            /// </summary>
            public virtual void FolderSelecting(ControlFoldersBase sender, FolderChangeEventArgs e) { }

            public virtual void FolderCheck(ControlFoldersBase sender, FolderChangeEventArgs e)
            {
                // Checkbox changes reach the form only once the GUI is initialized and while this
                // handler's item type is active.
                if (this.formMain.guiInitialized)
                {
                    if (this.formMain.activatedItemType == this.DisplayItemType)
                    {
                        this.formMain.FolderChecked(sender);
                    }
                }
            }

            /// <summary>
            /// Defaults to true; a subclass returning false accepts any folder in FolderSelect.
            /// </summary>
            public virtual bool SupportsFolderSelection { get; } = true;

            public FolderSelectHandler(formMain formMain, FolderType folderType, DisplayItemType displayItemType)
            {
                this.formMain = formMain;
                this.FolderType = folderType;
                this.DisplayItemType = displayItemType;
            }

            /// <summary>
            /// Override this function when applying special rules on selected folder
            /// </summary>
            /// <param name="folder">Folder to look onto</param>
            /// <returns>Folder the UI control will be synchronized onto</returns>
            public virtual Folder OverrideFolder(Folder folder)
            {
                return folder;
            }

            /// <summary>
            /// Empty hooks for subclasses; the base class never calls Synchronize,
            /// SelectedFolderClickedInternal or AfterPanelActivated itself.
            /// </summary>
            public virtual void Synchronize() { }

            protected virtual void SelectedFolderClickedInternal(ControlFoldersBase sender, FolderChangeEventArgs e) { }

            protected virtual void FolderSelectInternal(ControlFoldersBase sender, FolderChangeEventArgs e) { }

            protected virtual void FoldersResetInternal(ControlFoldersBase sender, EventArgs e) { }

            public virtual void AfterPanelActivated(DisplayItemView type) { }

            protected virtual void SetFolders(ControlFoldersBase sender, IViewProvider provider, Folder folder)
            {
                // The new-item target is the folder only when items can be created in it; passing
                // a null provider and folder clears the view.
                var mainViewControl = this.formMain.getMainViewControlByControlFolders(sender) as RenriVel.UI.Controls.MainViewControls.IItemsViewControl;

                mainViewControl?.SetFolderNew(folder != null && folder.CanCreateItems ? folder : null);
                mainViewControl?.SetFolderColumns(folder);

                mainViewControl?.SetFolder(provider);
            }

            #region IDisposable Members

            /// <summary>
            /// The base handler holds no resources; MailFolderSelectHandler overrides this to
            /// unhook its folder.
            /// </summary>
            public virtual void Dispose() { }

            #endregion
        }

        private partial class MailFolderSelectHandler : FolderSelectHandler
        {
            /// <summary>
            /// The folder whose PropertyChanged this handler is subscribed to; it is replaced on
            /// selection and unhooked in Dispose.
            /// </summary>
            private Folder currentFolder;
            /// <summary>
            /// Last known classification state of the current folder, so that property changes act
            /// only on a switch between on and off.
            /// </summary>
            private bool mailClassificationEnabled;
            /// <summary>
            /// Folders hooked to MailClassificationChanged; the background check adds to it, so
            /// every access takes a lock on the set.
            /// </summary>
            private readonly HashSet<Folder> mailClassificationChangedSubscribedFolders = new HashSet<Folder>();
            /// <summary>
            /// UTC time when the classification question bar was shown; used to log how long it
            /// stayed before it was removed.
            /// </summary>
            private DateTime? controlInformationBar3DisplayedAt;

            public MailFolderSelectHandler(formMain formMain)
                : base(formMain, FolderType.Mail, DisplayItemType.Mail) { }

            public override void Dispose()
            {
                base.Dispose();

                // Removes the property-change subscription so the folder no longer calls into this
                // handler.
                if (this.currentFolder != null)
                {
                    this.currentFolder.PropertyChanged -= this.CurrentFolder_PropertyChanged;
                }
            }

            protected override void FolderSelectInternal(ControlFoldersBase sender, FolderChangeEventArgs e)
            {
                base.FolderSelectInternal(sender, e);

                // The subscription moves only when a different folder instance is selected;
                // reselecting the same folder keeps the existing hook and flag.
                if (!ReferenceEquals(this.currentFolder, e.Folder))
                {
                    if (this.currentFolder != null)
                    {
                        this.mailClassificationEnabled = false;
                        this.currentFolder.PropertyChanged -= this.CurrentFolder_PropertyChanged;
                    }
                    this.currentFolder = e.Folder;
                    this.currentFolder.PropertyChanged += this.CurrentFolder_PropertyChanged;
                }

                // The folder is synchronized on every selection, even when the same folder is
                // selected again.
                e.Folder.Synchronize(false, true);

                var splittedMailsControl = this.formMain.getMainViewControlByControlFolders(sender) as RenriVel.UI.Controls.MainViewControls.IItemsViewControl;
                splittedMailsControl?.SetFolderNew(e.Folder != null && e.Folder.CanCreateItems ? e.Folder : null);
                splittedMailsControl?.SetFolderColumns(e.Folder);
                splittedMailsControl?.SetFolder(e.Folder);

                // The mail folder's path is saved under the mail key of
                // lastSelectedFolderSettingsKeys.
                RenriVel.Program.Settings.SetDynamicKeyStringValue(lastSelectedFolderSettingsKeys[DisplayItemType.Mail], e.Folder.Path);

                // Earlier subscriptions and the display time are reset first; the check then runs
                // only when classification is enabled for the folder and no filter folder is
                // active.
                this.ClearMailClassificationChangedSubscribedFolders();
                this.controlInformationBar3DisplayedAt = null;
                if (RenriVel.UI.Mail.Classification.CommonOperations.AreMailClassificationsEnabled(e.Folder) &&
                    this.formMain.activeFilterFolder == null)
                {
                    this.mailClassificationEnabled = true;
                    this.CheckMissingMailClassifications();
                }
            }

            /// <summary>
            /// Reacts only to "properties" changes, and only when classification switches on or
            /// off; the flag is updated at once, so repeated notifications do not queue the same UI
            /// work twice.
            /// </summary>
            private void CurrentFolder_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                if (this.currentFolder == null)
                {
                    return;
                }

                if (e.PropertyName == "properties")
                {
                    if (RenriVel.UI.Mail.Classification.CommonOperations.AreMailClassificationsEnabled(this.currentFolder))
                    {
                        if (!this.mailClassificationEnabled)
                        {
                            this.mailClassificationEnabled = true;
                            this.ClearMailClassificationChangedSubscribedFolders();
                            // UI work is posted to the form's thread and checks again that no
                            // filter folder is active and the mail view is still shown before it
                            // resynchronizes and runs the check again.
                            Marshalling.SafeBeginInvoke(this.formMain, delegate
                            {
                                if (this.formMain.activeFilterFolder == null)
                                {
                                    if (this.formMain.activatedItemView == DisplayItemView.Mail)
                                    {
                                        this.currentFolder?.Synchronize(true, true);
                                        this.formMain.controlInformationBar3.SetQuestionBar(null);
                                        this.CheckMissingMailClassifications();
                                    }
                                }
                            });
                        }
                    }
                    else if (this.mailClassificationEnabled)
                    {
                        this.mailClassificationEnabled = false;
                        this.ClearMailClassificationChangedSubscribedFolders();
                        Marshalling.SafeBeginInvoke(this.formMain, delegate
                        {
                            this.formMain.controlInformationBar3.SetQuestionBar(null);
                        });
                    }
                }
            }

            private void ClearMailClassificationChangedSubscribedFolders()
            {
                // Unhooks every subscribed folder and empties the set under the lock that the
                // background task also takes.
                lock (this.mailClassificationChangedSubscribedFolders)
                {
                    if (this.mailClassificationChangedSubscribedFolders.Count > 0)
                    {
                        foreach (var folder in this.mailClassificationChangedSubscribedFolders)
                        {
                            folder.MailClassificationChanged -= this.Folder_MailClassificationChanged;
                        }
                    }
                    this.mailClassificationChangedSubscribedFolders.Clear();
                }
            }

            /// <summary>
            /// Runs on a background task; fromFolder, when given, is the folder examined for
            /// pending work, while subscription and the processing request always use the current
            /// folder.
            /// </summary>
            private void CheckMissingMailClassifications(Folder fromFolder = null)
            {
                // Current folder, filter folder and display time are captured on the calling
                // thread, so the task can tell if either folder changed by reference in the
                // meantime and drop its result.
                var currentFolder = this.currentFolder;
                if (currentFolder == null)
                {
                    return;
                }
                var activeFilterFolder = this.formMain.activeFilterFolder;
                var controlInformationBar3DisplayedAt = this.controlInformationBar3DisplayedAt;

                Task.Run(delegate
                {
                    if (!ReferenceEquals(currentFolder, this.currentFolder) || !ReferenceEquals(activeFilterFolder, this.formMain.activeFilterFolder))
                    {
                        // current folder changed, ignore this event
                        return;
                    }

                    if (!RenriVel.UI.Mail.Classification.CommonOperations.AreMailClassificationsEnabled(currentFolder))
                    {
                        // Classification was switched off after the check was queued, so the
                        // question bar is just cleared.
                        Marshalling.SafeBeginInvoke(this.formMain, delegate
                        {
                            this.formMain.controlInformationBar3.SetQuestionBar(null);
                        });
                    }
                    else
                    {
                        var checkedFolder = fromFolder ?? currentFolder;
                        if (!checkedFolder.ExistMailClassificationsForProcessing())
                        {
                            // remove question bar if there are no missing mail classification
                            Marshalling.SafeBeginInvoke(this.formMain, delegate
                            {
                                // The bar is removed only if the filter folder is still the one
                                // captured; the log reports how long it was shown, for example 45
                                // when it appeared 45 seconds earlier.
                                if (ReferenceEquals(activeFilterFolder, this.formMain.activeFilterFolder))
                                {
                                    this.formMain.controlInformationBar3.SetQuestionBar(null);
                                    if (controlInformationBar3DisplayedAt.HasValue)
                                    {
                                        Program.Logger.ForMailClassification(p =>
                                        {
                                            var secondsFrom = (DateTime.UtcNow - controlInformationBar3DisplayedAt.Value).TotalSeconds;

                                            p.LogInformation("Classification request remove question bar.");
                                            p.Log("Folder", checkedFolder.Name, Microsoft.Extensions.Logging.LogLevel.Information, false);
                                            p.Log("FolderId", checkedFolder.Oid, Microsoft.Extensions.Logging.LogLevel.Information, false);
                                            p.Log("TotalSeconds", secondsFrom, Microsoft.Extensions.Logging.LogLevel.Information, false);
                                        });
                                    }
                                }
                            });
                            return;
                        }

                        // add event to update question bar
                        lock (this.mailClassificationChangedSubscribedFolders)
                        {
                            // Each folder is hooked and the question bar shown only once until the
                            // set is cleared; further checks skip this block.
                            var mailClassificationChangedSubscribedFolders = this.mailClassificationChangedSubscribedFolders;
                            if (!mailClassificationChangedSubscribedFolders.Contains(currentFolder))
                            {
                                mailClassificationChangedSubscribedFolders.Add(currentFolder);
                                currentFolder.MailClassificationChanged += this.Folder_MailClassificationChanged;

                                var key = RenriVel.Resources.Classification.SomeMessagesNotClassified;

                                Marshalling.SafeBeginInvoke(this.formMain, delegate
                                {
                                    // Clicking the bar's question runs the form's
                                    // unclassified-mail handler.
                                    this.formMain.controlInformationBar3.SetQuestionBar(key, delegate
                                    {
                                        this.formMain.UnClassifiedMail_Click(null, null);
                                    });

                                    // Stores the display time in the field and, if the bar's
                                    // current state is a message-question state, stamps that state
                                    // with the same time.
                                    var time = this.controlInformationBar3DisplayedAt = DateTime.UtcNow;

                                    var messageState = this.formMain.controlInformationBar3.CurrentState as RenriVel.UI.Controls.ControlInformationBar.ControlInformationBarMessageQuestionState;
                                    if (messageState != null)
                                    {
                                        messageState.DisplayedAt = time;
                                    }
                                });
                            }
                        }

                        // and display classification in message queue
                        this.formMain.addMailMessageClassificationProcessingRequestAsync(currentFolder);
                    }
                });
            }
        }

        #endregion
    }
}
