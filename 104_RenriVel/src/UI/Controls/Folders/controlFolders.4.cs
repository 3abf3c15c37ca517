/*
 * Drives the folder tree's drag-and-drop, its context menu and its node reloads. During a drag,
 * DragOver tracks the node under the cursor and restarts timerDragDrop whenever that node changes.
 * The timer tick expands the hovered node and records it, and DragLeave collapses the recorded
 * nodes again. When the menu opens, menuContext_Opening either shows a reduced set of expand and
 * select items or calls FilterContextMenuItems, which derives flags from the focused node and
 * folder and sets each item's text, visibility and enabled state. The load overrides clear the
 * lookup maps, rebuild the nodes and restore expanded account groups, the selection and the
 * checked folders, while beforeRemove raises uncheck and deselect events for nodes that are about
 * to go.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common;
using RenriVel.Common.UI.Controls;
using RenriVel.Interop;
using RenriVel.Protocols.MSGraph;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.Utils;
using ToolStripColorMenuItem = RenriVel.UI.Controls.ToolStripMenuItems.ToolStripColor;

namespace RenriVel.UI.Controls.Folders
{
    public partial class controlFolders : ControlFoldersBase
    {
        /// <summary>
        /// The dropNode field keeps its value between drag-over events, so the timer is restarted
        /// only when the hovered node changes. A node is therefore auto-expanded only after the
        /// cursor has rested on it for one full timer interval.
        /// </summary>
        protected virtual void treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (treeView.ReorderingNodes) return; // Do not drag-and-drop-expand when reordering nodes

            // e.X and e.Y are screen coordinates, so they are converted to client coordinates
            // before the hit test.
            Point point = new Point(e.X, e.Y);
            // Empty space and nodes that are not IDropTreeNode both give null here, which sends
            // the event to the file-import branch below.
            var newDropNode = (treeView.GetNodeAtPoint(treeView.PointToClient(point)) as IDropTreeNode);
            if (newDropNode != dropNode)
            {
                // Stop followed by Start resets the countdown. Moving from node A to node B
                // therefore never expands A on a late tick, and moving onto empty space leaves a
                // tick that returns early because dropNode is null.
                timerDragDrop.Stop();
                timerDragDrop.Start();
            }

            dropNode = newDropNode;

            if (dropNode != null)
            {
                // Handle known drop targets
                dropNode.DragOver(e);
            }
            else
            {
                // Handle unknown drop targets (folders can not be dropped here, but e.g. Outlook data files can)
                var itemsToImport = SupportedImportFileDrop(e.Data);
                // Copy is offered only when at least one dropped file qualifies, so dragging a
                // folder or an unsupported file over empty space shows the no-drop cursor.
                if (itemsToImport.Count > 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Collects the paths of dropped files that UIUtils classifies as Pst or Emdf, but only
        /// when the DataAccounts feature flag is set. Null data, a drop without files or a build
        /// without that feature gives an empty list, never null.
        /// </summary>
        private static List<string> SupportedImportFileDrop(IDataObject data)
        {
            var supportedItems = new List<string>();

            if (data != null && data.GetDataPresent(DataFormats.FileDrop))
            {
                // The pattern match skips a FileDrop payload that is not a string array, which
                // leaves the list empty.
                if (data.GetData(DataFormats.FileDrop) is string[] files)
                {
                    foreach (string path in files)
                    {
                        var itemType = UIUtils.GetItemType(path);

                        // The feature test runs for each file, so when the flag is off, no path is
                        // added whatever its type.
                        if (((BrandingUtils.Features & ApplicationFeatures.DataAccounts) == ApplicationFeatures.DataAccounts)
                            && (itemType == UIUtils.FileItemType.Pst || itemType == UIUtils.FileItemType.Emdf))
                        {
                            supportedItems.Add(path);
                        }
                    }
                }
            }

            return supportedItems;
        }

        /// <summary>
        /// Leaving the tree cancels any pending auto-expand and returns the nodes opened during
        /// this drag to their collapsed state.
        /// </summary>
        protected virtual void treeView_DragLeave(object sender, System.EventArgs e)
        {
            timerDragDrop.Stop();

            CollapseNodesExpandedByDragOver();
        }

        /// <summary>
        /// Runs after the cursor has rested on dropNode for one interval. Stopping the timer first
        /// makes it fire once until DragOver restarts it.
        /// </summary>
        private void timerDragDrop_Tick(object sender, System.EventArgs e)
        {
            timerDragDrop.Stop();

            if (dropNode == null || treeView.ReorderingNodes)
            {
                // Do not drag-and-drop-expand when reordering nodes
                return;
            }

            // The direct cast requires the drop node to also be a ControlTreeView.TreeNode.
            var node = (RenriVel.Common.UI.Controls.ControlTreeView.TreeNode)dropNode;
            // Only nodes this drag actually expanded are recorded, so nodes that were already open
            // stay open after the drop. The list is created on first use.
            if (!node.IsExpanded)
            {
                node.Expand();
                (nodesToCollapseAfterDrop ?? (nodesToCollapseAfterDrop = new List<IDropTreeNode>())).Add(dropNode);
            }
        }

        private void CollapseNodesExpandedByDragOver()
        {
            // After the user is done dragging over the nodes, the ones who were expanded while dragging
            // get collapsed to their original state. However, they are collapsed in reversed order to
            // prevent an extra expand animation when the parent node would get collapsed first.
            var nodes = nodesToCollapseAfterDrop;
            // Nodes are recorded in expansion order, usually parent before child, so reversing
            // collapses the deepest first. For example, if Inbox was expanded and then Inbox/Sub,
            // Sub collapses before Inbox.
            if (nodes != null && nodes.Count > 0)
            {
                // Reverse changes the field's list in place, which is harmless because the field
                // is reset to null below.
                nodesToCollapseAfterDrop.Reverse();
                // OfType skips any entry that is not a tree node instead of throwing.
                foreach (var node in nodesToCollapseAfterDrop.OfType<RenriVel.Common.UI.Controls.ControlTreeView.TreeNode>())
                {
                    node.Collapse();
                }
            }

            // Resetting to null lets the next drag start a fresh list through the lazy creation in
            // the timer tick.
            nodesToCollapseAfterDrop = null;
        }

        /// <summary>
        /// Sets each context-menu item's text, Visible and Enabled for the given node and folder,
        /// either of which may be null, for example on an account group or a More/Less node. It
        /// returns false only when the tree has no nodes, which makes the caller cancel the menu.
        /// </summary>
        protected virtual bool FilterContextMenuItems(RenriVel.Common.UI.Controls.ControlTreeView.TreeNode node, RenriVel.Storage.Application.Folder folder)
        {
            if (TreeView.Nodes.Count == 0)
            {
                return false;
            }

            bool hasFolder = folder != null;
            // Most folder actions below need a folder backed by a physical data object; isPhysical
            // is false for a null folder.
            bool isPhysical = folder != null && folder.HasPhysicalDataObject;
            bool isSearchFolder = node is SearchSpecialFolderTreeNode;
            bool isSearchRoot = node != null && node == searchRootNode;
            bool isCategoryWithoutName = node is CategorySpecialFolderTreeNode categoryNode && categoryNode.Folder?.AssociatedCategoryName == null;
            bool canManageMail = folder != null && ((folder.Type & FolderType.Mail) != 0);
            bool canManageCalendars = folder != null && ((folder.Type & FolderType.Event) != 0);
            bool canManageTasks = folder != null && ((folder.Type & FolderType.Task) != 0);
            bool canManageContacts = folder != null && ((folder.Type & FolderType.Contact) != 0);
            bool canManageNotes = folder != null && ((folder.Type & FolderType.Note) != 0);
            // The Root bit marks an account root node. It gates account-level items such as Manage
            // account, Delegation, Import holidays and the account-group entries.
            bool hasUnknownType = folder != null && ((folder.Type & FolderType.Root) != 0);
            bool isUndefinedSpecialType = folder != null && folder.SpecialType == SpecialFolderType.Undefined;
            bool isDeletedItems = folder != null && folder.SpecialType == SpecialFolderType.Trash;
            bool isJunk = folder != null && folder.SpecialType == SpecialFolderType.Spam;
            // A null folder makes the null-conditional chain yield null, so isDataFile is false.
            bool isDataFile = folder?.Account is DataFileAccount;
            bool isGroup = node is AccountGroupTreeNode;
            bool isReadOnly = folder != null && folder.IsReadOnly;

            // Check if any account is physcial
            bool anyAccountPhysical = false;
            // One physical entry among the mapped folders is enough to offer New folder on a node
            // that has no folder.
            foreach (var item in folderToNode.Keys)
            {
                if (item.IsPhysical)
                {
                    anyAccountPhysical = true;
                    break;
                }
            }

            // Get the current default type associated with the selected folder or item
            var defaultFolderType = FolderType.Event | FolderType.Contact | FolderType.Mail | FolderType.Note | FolderType.Task;
            // Starts with all five content bits and narrows them. For example, a control whose
            // DefaultFolderType is Event|Root is masked to Event, which is nonzero, so the result
            // becomes Event; a control default of only Root or none leaves all five bits.
            if ((DefaultFolderType & ~FolderType.Root) > 0)
            {
                defaultFolderType &= DefaultFolderType;
            }
            // The Root bit is masked off before testing, so a folder whose type is only
            // Root, such as an account root, does not narrow the result.
            if (folder != null && (folder.Type & ~FolderType.Root) > 0)
            {
                // A folder of type Mail|Root narrows the result to Mail. If more than one bit
                // survives, for example with a control default of Event|Task and a Root-only
                // folder, the switch falls to its default case.
                defaultFolderType &= folder.Type;
            }
            // Set item menu items depending on the default type
            switch (defaultFolderType)
            {
                case FolderType.Event:
                    menuItem_Context_NewItem.Text = Controls_base.NewEvent;
                    menuItem_Context_NewFolder.Text = Controls_base.NewCalendar;
                    break;

                case FolderType.Contact:
                    menuItem_Context_NewItem.Text = Controls_base.NewContact;
                    menuItem_Context_NewFolder.Text = Controls_base.NewContactFolder;
                    break;

                case FolderType.Mail:
                    menuItem_Context_NewItem.Text = Controls_base.NewMail;
                    menuItem_Context_NewFolder.Text = Controls_base.NewFolder;
                    break;

                case FolderType.Task:
                    menuItem_Context_NewItem.Text = Controls_base.NewTask;
                    menuItem_Context_NewFolder.Text = Controls_base.NewFolder;
                    break;

                case FolderType.Note:
                    menuItem_Context_NewItem.Text = Controls_base.NewNote;
                    menuItem_Context_NewFolder.Text = Controls_base.NewFolder;
                    break;

                default:
                    menuItem_Context_NewItem.Text = Controls_base.NewItem;
                    menuItem_Context_NewFolder.Text = Controls_base.NewFolder;
                    break;
            }

            // Search nodes override the folder text from the switch, whatever type was derived.
            if (isSearchRoot || isSearchFolder)
            {
                menuItem_Context_NewFolder.Text = Controls_base.NewSearchFolder;
            }

            // Item actions
            menuItem_Context_NewItem.Enabled = !isReadOnly;
            // Visible only for physical calendar, task or contact folders that are not also mail
            // and not search folders. Enabled depends only on read-only, so a read-only folder
            // shows the item greyed out.
            menuItem_Context_NewItem.Visible = AllowNewItemContextMenu && isPhysical && (canManageCalendars || canManageTasks || canManageContacts) && !canManageMail && !isSearchFolder;

            menuItem_Context_NewDistributionList.Enabled = true;
            menuItem_Context_NewDistributionList.Visible = AllowNewItemContextMenu && isPhysical && canManageContacts && !isSearchFolder && !canManageMail;

            // Folder actions
            menuItem_Context_NewFolder.Enabled = menuItem_Context_NewFolder.Visible =
                isPhysical || isSearchRoot || (!(node is MoreLessTreeNode) && !hasFolder) && anyAccountPhysical;

            menuItem_Context_SendToAll.Visible = canManageContacts;
            // Rename is available for search folders, ordinary physical folders with no special
            // type, category nodes with no associated name, data-file folders and account groups.
            menuItem_Context_Rename.Enabled = menuItem_Context_Rename.Visible = (isSearchFolder || (isPhysical && isUndefinedSpecialType)) || isCategoryWithoutName || isDataFile || isGroup;
            menuItem_Context_CopyFolder.Enabled = isPhysical && !hasUnknownType && !isSearchFolder;
            menuItem_Context_CopyFolder.Visible = isPhysical;
            // The default of true skips the recursive walk for special folders, whose Move and
            // Delete items are already disabled by isUndefinedSpecialType.
            bool allSubfoldersHaveUndefinedSpecialType = true;
            if (isUndefinedSpecialType && folder != null)
            {
                allSubfoldersHaveUndefinedSpecialType = AllSubfoldersHaveUndefinedSpecialType(folder);
            }
            // Move is enabled only when the folder and every descendant are ordinary folders, so a
            // subtree that contains, say, a Trash or Spam folder keeps Move greyed out. The item
            // is still visible for any physical folder.
            menuItem_Context_MoveFolder.Enabled = (isPhysical && !hasUnknownType && !isSearchFolder) && isUndefinedSpecialType && allSubfoldersHaveUndefinedSpecialType;
            menuItem_Context_MoveFolder.Visible = isPhysical;
            // Delete uses the same subtree rule as Move but also covers search folders; account
            // roots neither show nor enable it.
            menuItem_Context_Delete.Enabled = (isPhysical || isSearchFolder) && isUndefinedSpecialType && allSubfoldersHaveUndefinedSpecialType && !hasUnknownType;
            menuItem_Context_Delete.Visible = (isPhysical || isSearchFolder) && !hasUnknownType;
            menuItem_Context_Delete.Text = Controls_base.Delete;
            menuItem_Context_Properties.Enabled = true;
            menuItem_Context_Properties.Visible = isPhysical || isSearchFolder;
            menuItem_Context_ManageAccount.Enabled = true;
            // Shown on account roots with a set account, except configurations whose UID is "Local
            // Folders" or "Archive" and WebCal accounts.
            menuItem_Context_ManageAccount.Visible = hasUnknownType && folder != null && folder.Account.IsSet() && folder.Account.Configuration.ConfigurationUID != "Local Folders" && folder.Account.Configuration.ConfigurationUID != "Archive" && !(folder.Account is RenriVel.Protocols.WebCal.WebCalAccount);

            menuItem_Context_Mail_EmptyDeleted.Enabled = true;
            menuItem_Context_Mail_EmptyDeleted.Visible = isDeletedItems;

            menuItem_Context_Mail_DeleteJunkMessages.Enabled = true;
            menuItem_Context_Mail_DeleteJunkMessages.Visible = isJunk;

            menuItem_Context_Mail_MarkAllMessagesAsRead.Enabled = true;
            menuItem_Context_Mail_MarkAllMessagesAsRead.Visible = canManageMail;

            menuItem_Context_Mail_ApplyRule.Enabled = true;
            menuItem_Context_Mail_ApplyRule.Visible = canManageMail && isPhysical && !isSearchFolder && !isCategoryWithoutName;

            menuItem_Context_SelectSubfolders.Enabled = true;
            menuItem_Context_SelectSubfolders.Visible = (canManageCalendars || canManageTasks || canManageContacts) && !isSearchFolder && !canManageMail;
            menuItem_Context_DeselectSubfolders.Enabled = true;
            menuItem_Context_DeselectSubfolders.Visible = (canManageCalendars || canManageTasks || canManageContacts) && !isSearchFolder && !canManageMail;
            menuItem_Context_CollapseAll.Enabled = true;
            menuItem_Context_CollapseAll.Visible = true;
            menuItem_Context_ExpandAll.Enabled = true;
            menuItem_Context_ExpandAll.Visible = true;
            menuItem_Context_ExpandSubtree.Enabled = false;
            menuItem_Context_ExpandSubtree.Visible = false;
            menuItem_Context_GlobalFoldersHide.Enabled = false;
            menuItem_Context_GlobalFoldersHide.Visible = false;
            menuItem_Context_Display.Enabled = false;
            menuItem_Context_Display.Visible = false;
            menuItem_Context_GlobalFoldersDummyItem.Enabled = true;
            menuItem_Context_GlobalFoldersDummyItem.Visible = true;
            menuItem_Context_ManageCategories.Enabled = true;
            menuItem_Context_ManageCategories.Visible = false;

            var hasFeatureEmDownloadHolidays = BrandingUtils.Features.HasFlag(ApplicationFeatures.EmDownloadHolidays);
            // Import holidays also requires the control's own DefaultFolderType to be exactly
            // Event, not merely an event folder.
            menuItem_Context_ImportHolidays.Enabled = menuItem_Context_ImportHolidays.Visible = hasFeatureEmDownloadHolidays && (canManageCalendars || hasUnknownType) && !isSearchFolder && DefaultFolderType == FolderType.Event;

            if (folder != null)
            {
                // With the FolderColors feature, the color item extends to mail, contact, task and
                // note folders, with some node kinds excluded; without the feature, it is limited
                // to calendars.
                if (BrandingUtils.Features.HasFlag(ApplicationFeatures.FolderColors))
                {
                    if (node is AccountGroupTreeNode)
                    {
                        menuItem_Context_FolderColor.Visible = false;
                    }
                    else
                    {
                        menuItem_Context_FolderColor.Visible = (canManageCalendars && (isUndefinedSpecialType || folder.SpecialType == SpecialFolderType.DefaultContacts)) || (canManageMail && !(node is CategorySpecialFolderTreeNode) &&
                                                                                    !(node is InboxesRootTreeNode) && !(node is InboxesFolderTreeNode)) || canManageContacts || canManageTasks || (canManageNotes && !(node is CategorySpecialFolderTreeNode));
                    }

                    // Calendar folders take their color from UIUtils.GetFolderColor, while the
                    // other types reuse the node's CheckColor.
                    if (canManageCalendars)
                    {
                        menuItem_Context_FolderColor.SetSelectedColor(UIUtils.GetFolderColor(folder, !canManageCalendars));
                    }
                    else if (node != null && (canManageMail || canManageContacts || canManageTasks || canManageNotes))
                    {
                        menuItem_Context_FolderColor.SetSelectedColor(node.CheckColor);
                    }
                }
                else
                {
                    menuItem_Context_FolderColor.Visible = canManageCalendars && (isUndefinedSpecialType || folder.SpecialType == SpecialFolderType.DefaultContacts);

                    if (canManageCalendars)
                    {
                        menuItem_Context_FolderColor.SetSelectedColor(UIUtils.GetFolderColor(folder, !canManageCalendars));
                    }
                }

                // Shown only on account roots whose account is an IBindableAccount bound to a
                // MailAccount. In that case it requires a CalDav account that supports delegation,
                // an Exchange account or a non-personal MSGraph account; in every other case the
                // ternary yields false.
                menuItem_Context_Delegation.Visible = hasUnknownType && folder.Account is RenriVel.Accounts.IBindableAccount bindable && bindable.BindingAccount is RenriVel.Accounts.Mail.MailAccount ? (folder.Account is RenriVel.Protocols.CalDav.CalDavAccount caldav && caldav.SupportsDelegation) || folder.Account is RenriVel.Protocols.Exchange.ExchangeAccount || (folder.Account is MSGraphAccount ea && !ea.MSGraphConfiguration.IsPersonalAccount) : false;
                menuItem_Context_PublicFolders.Visible = hasFolder && folder.Account is RenriVel.Accounts.IPublicFolderAccount pfa && pfa.SupportsPublicFolders;
                menuItem_Context_Share.Visible = hasFolder && folder.CanShare == true;
                // Visibility options apply only to physical folders whose parent node is a
                // More/Less node or a root folder node.
                bool allowVisibilityChange = hasFolder && isPhysical && (node.Parent is MoreLessTreeNode || node.Parent is RootFolderTreeNode);

                // When a change is not allowed, the value is forced to Hide; the Show and Hide
                // items are hidden in that case anyway.
                FolderVisibility visibility = allowVisibilityChange ? folder.Visibility : FolderVisibility.Hide;
                if (visibility == FolderVisibility.Unknown)
                {
                    // Unknown (never set) is turned into an explicit state so that exactly one of Show or Hide
                    // is checked, based on ShouldHide.
                    visibility = ShouldHide(folder) ? FolderVisibility.Hide : FolderVisibility.Show;
                }

                menuItem_Context_VisibilitySeparator.Visible = allowVisibilityChange || node is RootFolderTreeNode;
                // With AlwaysShowAllFolders set, the per-folder Show and Hide items disappear and
                // EnableMoreFeature appears instead. Because it is visible only while that setting
                // is true, its Checked value is always false whenever it is shown.
                menuItem_Context_VisibilityShow.Visible = allowVisibilityChange && !CommonSettings.AlwaysShowAllFolders;
                menuItem_Context_VisibilityShow.Checked = visibility == FolderVisibility.Show;
                // Show-if-unread is limited to mail folders, since unread state applies to
                // messages.
                menuItem_Context_VisibilityShowIfUnread.Visible = allowVisibilityChange && canManageMail && !CommonSettings.AlwaysShowAllFolders;
                menuItem_Context_VisibilityShowIfUnread.Checked = visibility == FolderVisibility.ShowIfUnread;
                menuItem_Context_VisibilityHide.Visible = allowVisibilityChange && !CommonSettings.AlwaysShowAllFolders;
                menuItem_Context_VisibilityHide.Checked = visibility == FolderVisibility.Hide;
                menuItem_Context_VisibilityShowHide.Visible = node is RootFolderTreeNode && !CommonSettings.AlwaysShowAllFolders;
                menuItem_Context_EnableMoreFeature.Visible = (allowVisibilityChange || node is RootFolderTreeNode) && CommonSettings.AlwaysShowAllFolders;
                menuItem_Context_EnableMoreFeature.Checked = !CommonSettings.AlwaysShowAllFolders;
            }
            else
            {
                // Without a folder, every folder-specific item is hidden, while More/Less nodes
                // still get the show/hide and more-feature entries.
                menuItem_Context_VisibilitySeparator.Visible =
                    menuItem_Context_VisibilityShow.Visible =
                    menuItem_Context_VisibilityShowIfUnread.Visible =
                    menuItem_Context_VisibilityHide.Visible =
                    menuItem_Context_FolderColor.Visible =
                    menuItem_Context_Delegation.Visible =
                    menuItem_Context_PublicFolders.Visible =
                    menuItem_Context_Share.Visible = false;

                menuItem_Context_VisibilityShowHide.Visible =
                    menuItem_Context_EnableMoreFeature.Visible = node is MoreLessTreeNode;
                menuItem_Context_EnableMoreFeature.Checked = !CommonSettings.AlwaysShowAllFolders;
            }

            menuItem_Context_ShowInNewWindow.Visible = DisplayShowInNewWindowInContextMenu;
            // Favorites entries are always hidden by this control.
            menuItem_Context_AddToFavorites.Visible =
                menuItem_Context_FavoritesSeparator.Visible = false;
            menuItem_Context_RemoveFromFavorites.Visible = false;
            // Creating and mounting data files is offered only on the data-file root node;
            // unmounting is offered on folders that belong to a DataFileAccount.
            menuItem_Context_CreateNewDataFile.Visible =
                menuItem_Context_MountDataFile.Visible = node is DataFileFolderTreeNode;
            menuItem_Context_UnmountDataFile.Visible = isDataFile;

            // Account-group items appear on account roots and groups, and "remove from group"
            // appears only for an account root whose parent node is a group.
            menuItem_Context_AddAccountGroup.Visible = hasUnknownType || isGroup;
            menuItem_Context_RemoveAccountGroup.Visible = isGroup;
            menuItem_Context_RemoveFromAccountGroup.Visible = hasUnknownType && node?.Parent is AccountGroupTreeNode;

            return true;
        }

        /// <summary>
        /// ComboBoxMode suppresses the menu entirely. The focused node and folder are stored so
        /// that menu handlers act on the node that was focused when the menu opened.
        /// </summary>
        private void menuContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ComboBoxMode)
            {
                e.Cancel = true;
                return;
            }

            FolderTreeNode treeNode = treeView.FocusedNode as FolderTreeNode;
            RenriVel.Storage.Application.Folder newFolder = treeNode?.Folder;
            contextMenuNode = treeView.FocusedNode;
            contextMenuFolder = newFolder;
            // Restricted mode shows only Collapse all and Expand all. With checkboxes it also
            // shows Select all and Deselect all, plus subfolder selection and its separator when a
            // folder node is focused.
            if (!AllowFolderContextMenu)
            {
                foreach (ToolStripItem item in menuContext.Items)
                {
                    item.Visible = (item == menuItem_Context_CollapseAll || item == menuItem_Context_ExpandAll ||
                                    (ShowCheckboxes && newFolder != null && (item == menuItem_Context_SelectSubfolders || item == menuItem_Context_DeselectSubfolders || item == menuItem_Context_SelectSeparator)) ||
                                    (ShowCheckboxes && (item == menuItem_Context_SelectAll || item == menuItem_Context_DeselectAll)) ||
                                    (ShowCheckboxes && item == menuItem_Context_ExpandSelectSeparator));
                }
            }
            else
            {
                // In full mode these items are always hidden, and FilterContextMenuItems does not
                // touch them.
                menuItem_Context_SelectAll.Visible = menuItem_Context_DeselectAll.Visible = menuItem_Context_SelectSeparator.Visible = menuItem_Context_ExpandSelectSeparator.Visible = false;
                // A null folder makes the chain yield null, which ?? turns into false, so Public
                // folders is disabled.
                menuItem_Context_PublicFolders.Enabled = contextMenuFolder?.Account.IsOnline ?? false;

                if (!FilterContextMenuItems(contextMenuNode, contextMenuFolder))
                {
                    e.Cancel = true;
                }

                menuItem_Context_ManageAccount.Text = Resources.UI.Controls.ControlSidebar_base.AccountSettingsMenuItem;

                // Runs last, after every visibility is settled, so the separators match the final
                // set of visible items.
                UIUtils.UpdateContextMenuSeparatorVisibility(menuContext.Items);
            }
        }

        /// <summary>
        /// Recursively checks all subfolders to see if all of them have an undefined special type.
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <returns><c>true</c>When all of the subfolders starting from the given folder <paramref name="folder"/> have an undefined folder special type, otherwise <c>false</c>.</returns>
        bool AllSubfoldersHaveUndefinedSpecialType(RenriVel.Storage.Application.Folder folder)
        {
            // The folder itself is checked first, so a Trash folder returns false at once. The
            // walk is depth-first and stops at the first special folder it finds.
            if (folder.SpecialType != SpecialFolderType.Undefined)
            {
                return false;
            }
            foreach (RenriVel.Storage.Application.Folder subfolder in folder.Subfolders)
            {
                if (!AllSubfoldersHaveUndefinedSpecialType(subfolder))
                {
                    return false;
                }
            }
            return true;
        }

        protected void beforeRemove(IEnumerable nodes)
        {
            // The nodes are copied to a list first, so the per-node pass, which raises check and
            // select events, does not enumerate the original collection directly.
            List<RenriVel.Common.UI.Controls.ControlTreeView.TreeNode> list = new List<RenriVel.Common.UI.Controls.ControlTreeView.TreeNode>();

            foreach (RenriVel.Common.UI.Controls.ControlTreeView.TreeNode node in nodes)
            {
                list.Add(node);
            }

            foreach (var node in list)
            {
                beforeRemove(node);
            }
        }

        /// <summary>
        /// Recurses into the children before handling the node itself, so a whole subtree reports
        /// its unchecks bottom-up. A nonzero suppressFolderCheckSelect skips the entire subtree.
        /// </summary>
        protected void beforeRemove(RenriVel.Common.UI.Controls.ControlTreeView.TreeNode node)
        {
            if (suppressFolderCheckSelect != 0)
                return;

            beforeRemove(node.Nodes);

            if (node.Checked)
            {
                FolderTreeNode ftn = node as FolderTreeNode;
                // A node that is not a FolderTreeNode still raises the uncheck event, with a null
                // folder.
                OnFolderCheck(new FolderChangeEventArgs(ftn?.Folder, false));
            }

            if (treeView.SelectedNode == node)
            {
                // Reporting a null folder clears the selection, so listeners stop pointing at the
                // folder being removed.
                OnFolderSelect(new FolderChangeEventArgs(null, false));
            }
        }

        /// <summary>
        /// Skipped while disposing. Expanded groups are saved by name because the base reload
        /// creates new group nodes; names that no longer exist after the reload are simply ignored
        /// by TryGetValue.
        /// </summary>
        public override void ReloadNodes()
        {
            if (Disposing || IsDisposed) return;

            // Preserve expanded traits across updates
            string[] expandedAccountNames = accountGroupToNode
                .Where(group => group.Value.IsExpanded)
                .Select(group => group.Key)
                .ToArray();

            // EndUpdate sits in finally, so painting resumes even if the base reload throws.
            treeView.BeginUpdate();
            try
            {
                base.ReloadNodes();

                foreach (var accountGroup in expandedAccountNames)
                {
                    if (accountGroupToNode.TryGetValue(accountGroup, out AccountGroupTreeNode groupNode))
                    {
                        groupNode.Expand();
                    }
                }
            }
            finally
            {
                treeView.EndUpdate();
            }
        }

        protected override void LoadNodesInternalBefore()
        {
            // All four maps are cleared before the base load, so lookups such as the ContainsKey
            // check in AddLocalFolders do not find nodes from the previous load.
            folderToNode.Clear();
            accountToRootNode.Clear();
            categoryNameToNode.Clear();
            accountGroupToNode.Clear();

            // Account groups load first, and only when groups are enabled and the control is
            // either not in mail-only mode or is showing account nodes only.
            if (showAccountGroups && (!ShowOnlyMailAccountTreeNodes || ShowOnlyAccountNodes))
            {
                LoadAccountGroupNodes();
            }
        }

        /// <summary>
        /// Runs after the base nodes exist: the search and category roots, then the archive, and
        /// only then the selection and the checks, so the target nodes are already present.
        /// </summary>
        protected override void LoadNodesInternalAfter()
        {
            if (!ShowOnlyMailAccountTreeNodes)
            {
                LoadRootCollection();
            }

            if (showArchive && !ShowOnlyMailAccountTreeNodes)
            {
                AddArchiveFolders();
            }

            if (folderToSelect != null)
            {
                SelectedFolder = folderToSelect;
            }

            // A pending foldersToCheck list takes precedence, and the stored checkedPaths are used
            // only when it is null.
            if (foldersToCheck != null)
            {
                CheckedFolders = foldersToCheck;
            }
            else if (checkedPaths.Count > 0)
            {
                LoadCheckedPaths();
            }
        }

        protected virtual void LoadRootCollection()
        {
            LoadSearchNodes();
            LoadCategoryNodes();
        }

        /// <summary>
        /// With onlyDetachCallbacks true, the data-file root node is kept. Otherwise it is removed
        /// from both collections and the field is cleared. Account groups are unloaded whatever the
        /// flag.
        /// </summary>
        protected virtual void UnloadRootCollection(bool onlyDetachCallbacks)
        {
            UnloadSearchNodes(onlyDetachCallbacks);

            UnloadCategoryNodes(onlyDetachCallbacks);

            UnloadAccountGroupNodes();

            if (dataFileRootNode != null && !onlyDetachCallbacks)
            {
                allDummyRootNodes.Remove(dataFileRootNode);
                RootCollection.Remove(dataFileRootNode);
                dataFileRootNode = null;
            }
        }

        /// <summary>
        /// Adds the Local Folders tree only once per load: it returns if LocalFolders is null or
        /// already mapped. The handlers are attached to the fallback mail account's folder cache
        /// and configuration so that new or removed folders update the tree.
        /// </summary>
        protected override void AddLocalFolders()
        {
            var localAccount = RenriVel.Program.AccountManager.FallbackMailAccount;
            var localFolders = RenriVel.Program.AccountManager.LocalFolders;

            if (localFolders == null || folderToNode.ContainsKey(localFolders))
                return;

            localAccount.FolderCache.NewFolder += folder_NewFolder;
            localAccount.FolderCache.RemoveFolder += folder_RemoveFolder;
            localAccount.Configuration.PropertyChanged += AccountConfigurationChanged;
            AddNodeSubfolder(null, localFolders, false);
        }
    }
}
