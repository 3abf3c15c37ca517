using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.Folders
{
    public partial class controlFolders : ControlFoldersBase
    {
        /// <summary>
        /// Handles the Click event of the menuItem_Context_MoveFolder control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_MoveFolder_Click(object sender, EventArgs e)
        {
            // The chosen target stays null unless the dialog closes with OK, so cancelling or
            // closing the picker moves nothing.
            Folder? selectedFolder = null;
            formSelectFolder.FormSelectFolderOptions opts = new formSelectFolder.FormSelectFolderOptions();
            opts.Folder = contextMenuFolder;
            // The picker is limited to folders of the same type as the one being moved, and the
            // archive is offered as a target as well.
            opts.FolderType = contextMenuFolder!.Type;
            opts.ShowArchive = true;

            using (formSelectFolder form = new formSelectFolder(opts))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    selectedFolder = form.SelectedFolder;
            }

            if (selectedFolder != null)
            {
                try
                {
                    // The context folder is copied into a local so the work running under the
                    // long-operation dialog keeps the folder that was right-clicked, even if the
                    // field changes later.
                    Folder? sourceFolder = contextMenuFolder;
                    if (sourceFolder != null)
                    {
                        // The move runs through the long-operation dialog with a cancellation
                        // token. Failures come back wrapped in TargetInvocationException, so the
                        // handler below unwraps them.
                        FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.MovingItems, (cancellationToken) =>
                        {
                            sourceFolder.Move(selectedFolder, cancellationToken);
                        });
                    }
                }
                catch (TargetInvocationException ex)
                {
                    // Only an OperationException from storage is shown to the user as a warning.
                    // Any other inner exception is rethrown with its original stack.
                    if (ex.InnerException is Storage.Application.OperationException operationException)
                    {
                        RenriVel.Common.UI.MessageBox.Show(ParentForm, operationException.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_SelectSubfolders control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_SelectSubfolders_Click(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate wrap the recursive check so the tree repaints once instead
            // of once per node. No finally block guards EndUpdate, so an exception here leaves the
            // tree suspended.
            treeView.BeginUpdate();

            //select subfolders of 'contextMenu' folder in the tree
            FolderTreeNode? treeNode = FindFolderNode(contextMenuFolder);
            if (treeNode != null)
            {
                // Checking a subtree also populates each node as it goes (see setSubtreeChecked),
                // so children that were not loaded yet get checked too.
                setSubtreeChecked(treeNode, true);
            }

            treeView.EndUpdate();
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_DeselectSubfolders control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_DeselectSubfolders_Click(object sender, EventArgs e)
        {
            treeView.BeginUpdate();

            //deselect subfolders of 'contextMenu' folder in the tree
            FolderTreeNode? node = FindFolderNode(contextMenuFolder);
            if (node != null)
            {
                // When the tree is not filtered, setSubtreeChecked already clears this node. The
                // explicit assignment still clears it regardless of the filter state.
                setSubtreeChecked(node, false);
                node.Checked = false;
            }
            
            treeView.EndUpdate();
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_SelectAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
        {
            treeView.BeginUpdate();

            //select all
            foreach (Common.UI.Controls.ControlTreeView.TreeNode node in RootCollection)
            {
                recursiveCheck(node);
            }

            treeView.EndUpdate();

            // Folder nodes hand their whole subtree to setSubtreeChecked. Grouping or dummy nodes
            // are not checked themselves; only their descendants are searched for folder nodes.
            void recursiveCheck(Common.UI.Controls.ControlTreeView.TreeNode node)
            {
                if (node is FolderTreeNode folderTreeNode) //node is folder
                {
                    setSubtreeChecked(folderTreeNode, true);
                }
                else //node is folder tree node or smart folder tree node
                {
                    if (node.HasChildren)
                    {
                        foreach (Common.UI.Controls.ControlTreeView.TreeNode subNode in node.Nodes)
                        {
                            recursiveCheck(subNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_DeselectAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_DeselectAll_Click(object sender, EventArgs e)
        {
            treeView.BeginUpdate();
            // All nodes are gathered first and unchecked in a second pass, so nothing changes
            // while the tree is being walked.
            List<Common.UI.Controls.ControlTreeView.TreeNode> allNodes = new List<Common.UI.Controls.ControlTreeView.TreeNode>();

            //perform recursive deselect
            foreach (Common.UI.Controls.ControlTreeView.TreeNode node in treeView.Nodes)
            {
                getAllNodes(node, allNodes);
            }

            foreach (Common.UI.Controls.ControlTreeView.TreeNode node in allNodes)
            {
                node.Checked = false;
            }

            treeView.EndUpdate();
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_Hide control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void menuItem_Context_Hide_Click(object sender, EventArgs e)
        {
        
        }

        /// <summary>
        /// Handles the DropDownOpening event of the menuItem_Context_Display control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void menuItem_Context_Display_DropDownOpening(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_ManageCategories control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_ManageCategories_Click(object sender, EventArgs e)
        {
            using (FormCategories form = new FormCategories())
                form.ShowDialog(this);
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_CollapseAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void menuItem_Context_CollapseAll_Click(object sender, EventArgs e)
        {
            treeView.CollapseAll();
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_ExpandAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_ExpandAll_Click(object sender, EventArgs e)
        {
            treeView.ExpandAll();
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_ExpandSubtree control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_ExpandSubtree_Click(object sender, EventArgs e)
        {
            if (contextMenuNode != null)
            {
                ExpandSubtree(contextMenuNode);
            }
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_importHolidays control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_importHolidays_Click(object sender, EventArgs e)
        {
            // Subscribing to holiday calendars needs the network, so offline users get an error
            // and no dialog opens.
            if (!RenriVel.Program.AccountManager.IsOnline)
            {
                Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Notifications.HolidaysUserOffline, RenriVel.Resources.UI.Notifications.HolidaysUserOfflineTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (FormSelectHolidayEvent form = new FormSelectHolidayEvent())
            {
                form.ShowDialog(this);
                if (form.DialogResult == DialogResult.OK && form.SelectedHolidays != null)
                {
                    foreach (Remote.HolidayData holiday in form.SelectedHolidays)
                    {
                        // Each selected holiday becomes its own subscription with a fresh GUID as
                        // its id. Choosing the same holiday again adds another subscription rather
                        // than reusing the old one.
                        InternetCalendars.Subscribe((AccountManager)RenriVel.Program.AccountManager, Guid.NewGuid().ToString(), "Holidays", holiday.EnglishName, holiday.LocalizedName, holiday.Url);
                    }
                }
            }
        }

        /// <summary>
        /// Create New Datafile
        /// </summary>
        protected virtual void menuItem_Context_CreateNewDataFile_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog openFileDialog = new SaveFileDialog())
            {
                // Specify file filter
                openFileDialog.DefaultExt = "emdf";
                // The filter label comes from the branding name, while the extension stays fixed
                // as emdf.
                openFileDialog.Filter = $"{string.Format(RenriVel.Resources.DataFile.BrandDataFile, BrandingUtils.BrandName)} (*.emdf)|*.emdf";

                openFileDialog.RestoreDirectory = true;

                // Get user input
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The second argument is true for a new file from the save dialog and false
                    // for an existing file picked in MountDataFile.
                    UIUtils.MountDataFile(openFileDialog.FileName, true);
                }
            }
        }

        /// <summary>
        /// Mount the datafile
        /// </summary>
        protected virtual void menuItem_Context_MountDataFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog
            {
                // Specify file filter
                Filter = $"{string.Format(RenriVel.Resources.DataFile.BrandDataFile, BrandingUtils.BrandName)} (*.emdf)|*.emdf;",
                CheckFileExists = true
            })
            {
                // Get user input
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    UIUtils.MountDataFile(openFileDialog.FileName, false);
                }
            }
        }

        /// <summary>
        /// Unmount the datafile
        /// </summary>
        protected virtual void menuItem_Context_UnmountDataFile_Click(object sender, EventArgs e)
        {
            if (contextMenuFolder == null)
                return;

            // Unmounting applies only when the folder's account is backed by a data file. For any
            // other account this does nothing.
            if (contextMenuFolder.Account.Configuration is DataFileAccountConfiguration dataFileAccountConfiguration)
            {
                UIUtils.UnmountDataFile(dataFileAccountConfiguration);
            }
        }

        /// <summary>
        /// Attaches account group to account
        /// </summary>
        protected virtual void menuItem_Context_AddAccountGroup_Click(object sender, EventArgs e)
        {
            using (FormInputBox form = new FormInputBox(Resources.UI.Controls_base.AddAccountGroupTitle, Resources.UI.Controls_base.AddAccountGroupDescription, null, false))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // Duplicate group names are rejected before adding, so AccountGroups keeps
                    // each name only once.
                    if (RenriVel.Program.AccountManager.AccountGroups.Contains(form.Result))
                    {
                        Common.UI.MessageBox.Show(ParentForm, RenriVel.Resources.UI_base.AccountGroupAlreadyExists, System.Windows.Forms.Application.ProductName.EnsureNotNull(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        RenriVel.Program.AccountManager.AccountGroups.Add(form.Result);
                    }
                }
            }
        }

        protected virtual void menuItem_Context_RemoveAccountGroup_Click(object sender, EventArgs e)
        {
            if (contextMenuNode is AccountGroupTreeNode node)
            {
                // The group is removed by the node's displayed text, so the node text must match
                // the stored group name exactly.
                RenriVel.Program.AccountManager.AccountGroups.Remove(node.Text);
            }
        }

        protected virtual void menuItem_Context_RemoveFromAccountGroup_Click(object sender, EventArgs e)
        {
            if (contextMenuNode is RootFolderTreeNode node)
            {
                // The group is cleared on the root account, so a child account's root node
                // ungroups the whole root account. AccountConfigurationChanged then moves the tree
                // nodes.
                AccountUtils.GetRootAccount(node.Account).Configuration.AccountGroup = null;
            }
        }

        /// <summary>
        /// This expands recursively, depth-first. Leaf nodes are not expanded, and layout is
        /// suspended and resumed at every level of the recursion.
        /// </summary>
        private void ExpandSubtree(Common.UI.Controls.ControlTreeView.TreeNode node)
        {
            treeView.SuspendLayout();
            if (node.Nodes.Count > 0)
            {
                node.Expand();
                foreach (Common.UI.Controls.ControlTreeView.TreeNode child in node.Nodes)
                {
                    ExpandSubtree(child);
                }
            }
            treeView.ResumeLayout();
        }

        /// <summary>
        /// Handles the menuItem_Context_Visibility_Click event of the controlFolders control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_Visibility_Click(object sender, EventArgs e)
        {
            if (contextMenuFolder == null)
                return;

            FolderVisibility visibility;
            // The menu items share this handler, and the sender decides the value. Any sender that
            // is neither Show item falls through to NoShow.
            if (sender == menuItem_Context_VisibilityShow)
            {
                visibility = FolderVisibility.Show;
            }
            else if (sender == menuItem_Context_VisibilityShowIfUnread)
            {
                visibility = FolderVisibility.ShowIfUnread;
            }
            else
            {
                visibility = FolderVisibility.Hide;
            }
            contextMenuFolder.Visibility = visibility;
        }

        /// <summary>
        /// Handles the menuItem_Context_VisibilityShowHide_Click event of the controlFolders control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_VisibilityShowHide_Click(object sender, EventArgs e)
        {
            if (contextMenuNode != null)
            {
                Common.UI.Controls.ControlTreeView.TreeNode toListNode = contextMenuNode;

                // For a More/Less node directly under an account root, the dialog lists the
                // account root's children instead.
                if (toListNode is MoreLessTreeNode && toListNode.Parent is RootFolderTreeNode)
                {
                    toListNode = toListNode.Parent;
                }

                // The list holds the direct folder children plus the folders nested one level
                // inside More/Less nodes. Union drops any folder that appears in both.
                using (FormFolderVisibility form = new FormFolderVisibility(toListNode.Nodes.OfType<FolderTreeNode>().Select(n => n.Folder).Union(toListNode.Nodes.OfType<MoreLessTreeNode>().SelectMany(n => n.Nodes.OfType<FolderTreeNode>().Select(sn => sn.Folder))), ShouldHideNonSpecialFoldersByDefault))
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_EnableMoreFeature control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_EnableMoreFeature_Click(object sender, EventArgs e)
        {
            // Each click flips the global setting, so the menu item acts as a toggle.
            CommonSettings.AlwaysShowAllFolders = !CommonSettings.AlwaysShowAllFolders;
        }

        /// <summary>
        /// Handles the ColorChanged event of the menuItem_Context_FolderColor control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void menuItem_Context_FolderColor_ColorChanged(object sender, EventArgs e)
        {
            if (contextMenuFolder != null)
            {
                int? origFolderColor = contextMenuFolder.Color;
                // The colour is compared as an ARGB int, and a folder with no colour (null) always
                // counts as changed.
                int newFolderColor = menuItem_Context_FolderColor.Color.ToArgb();
                if (origFolderColor != newFolderColor)
                {
                    Schedule.CommonOperations.SetFolderColorWithWarning(contextMenuFolder, menuItem_Context_FolderColor.Color);
                    // The folder is checked for null again after the warning call. The prompt
                    // appears only for event folders while folder colouring is switched off.
                    // Answering Yes turns on colouring for events and notes and updates the tree
                    // tint to match.
                    if (contextMenuFolder != null && contextMenuFolder.Type.HasFlag(FolderType.Event) && RenriVel.Program.Settings.UseFolderColorForSelectedOption == Settings.UseFolderColorFor.None && Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Controls_base.FolderColorDisabledDialogText, Resources.UI.Controls_base.FolderColorDisabledDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        RenriVel.Program.Settings.UseFolderColorForSelectedOption = Settings.UseFolderColorFor.IconAndText;
                        treeView.UseTintedColorFor = Common.UI.Controls.ControlTreeView.TreeViewUseTintedColorFor.IconAndText;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the menuItem_Context_Share_Click event of the controlFolders control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_Share_Click(object sender, EventArgs e)
        {
            if (contextMenuFolder == null)
                return;

            // CalDAV accounts share through the Sharing tab of the folder properties. Every other
            // account uses the generic share dialog.
            if (contextMenuFolder.Account is Protocols.CalDav.CalDavAccount)
            {
                FormFolderProperties.ShowDialog(ParentForm, contextMenuFolder, DefaultFolderType, "tabSharing");
            }
            else
            {
                using (FormShareFolder ssf = new FormShareFolder(contextMenuFolder))
                {
                    ssf.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Handles the menuItem_Context_PublicFolders_Click event of the controlFolders control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_PublicFolders_Click(object sender, EventArgs e)
        {
            if (contextMenuFolder?.Account is IPublicFolderAccount publicFolderolder)
            {
                using (Protocols.Exchange.FormPublicFolders ssf = new Protocols.Exchange.FormPublicFolders(publicFolderolder))
                {
                    ssf.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Handles the menuItem_Context_ShowInNewWindow_Click event of the controlFolders control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItem_Context_ShowInNewWindow_Click(object sender, EventArgs e)
        {
            formMain newWindow;
            if (contextMenuFolder == null)
            {
                // With no context folder, the new window opens without a folder.
                newWindow = formMain.CreateNew(SearchFolderItemType, (Folder)null);
            }
            else
            {
                string? virtualPath = (contextMenuNode as FolderTreeNode)?.VirtualPath;
                // A physical folder, or a node without a virtual path, opens by folder. A virtual
                // node opens by its path so the window shows the same virtual view.
                if (contextMenuFolder.IsPhysical || string.IsNullOrEmpty(virtualPath))
                {
                    Folder newWindowFolder = contextMenuFolder;
                    newWindow = formMain.CreateNew(SearchFolderItemType, newWindowFolder);
                }
                else
                {
                    newWindow = formMain.CreateNew(SearchFolderItemType, virtualPath!);
                }
            }
            // The sidebar is forced open in the new window, whatever minimized state it would
            // otherwise take.
            newWindow.LeftSidebarForceMinimized = false;
            newWindow.Show();
        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_AddToFavorites control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void menuItem_Context_AddToFavorites_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles the Click event of the menuItem_Context_RemoveFromFavorites control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void menuItem_Context_RemoveFromFavorites_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gets the physical folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns></returns>
        protected virtual Folder? GetPhysicalFolder(Folder? folder)
        {
            // A null folder or one with Oid 0 yields null. Filter folders are followed up the
            // FilterParent chain to the first folder that has none.
            if (folder != null && folder.Oid != 0)
            {
                if (folder.FilterParent != null)
                    return GetPhysicalFolder(folder.FilterParent);

                return folder;
            }
            return null;
        }
    }
}
