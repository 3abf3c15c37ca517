/*
 * Handles user input on the folder tree: clicks, collapsing, keyboard shortcuts, renaming, colour
 * changes, reordering and drag and drop. Clicks can retry a warned account root, toggle or
 * range-select checkboxes, or report a click on the already selected folder. Renaming goes through
 * allowTreeNodeLabelEdit, which decides whether a node may be edited and what text to start with,
 * and then treeView_LabelEdited, which applies the new name. Dragging starts in StartDrag.
 * DragEnter picks the drop effect, and DragDrop either shows or hides top-level folders by moving
 * them into or out of the More/Less node, or passes the drop to the target node. The handlers
 * share the node maps folderToNode and accountGroupToNode, the category and search root nodes, and
 * the checkingInternal flag.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.ErrorReporter;
using RenriVel.IM;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using RenriVel.UI;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Categories;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WinApi;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeViewCancelEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs;

namespace RenriVel.UI.Controls.Folders
{
    public partial class controlFolders : ControlFoldersBase
    {
        #region Event Handlers

        /// <summary>
        /// A click can run up to three independent blocks, and each can set e.Cancel: retrying an
        /// account that shows a warning, checkbox handling, and raising the selected-folder-clicked
        /// notification.
        /// </summary>
        private void treeView_NodeClicked(object sender, TreeViewCancelEventArgs e)
        {

            if (e.Node is FolderTreeNode folderNode)
            {
                // The first argument tells IsWarningClick whether the click came from the mouse.
                if (IsWarningClick(e.Action.Method == TreeViewActionMethod.ByMouse, e))
                {
                    // Only account root nodes react to a warning click; the click is cancelled so
                    // the node is not selected.
                    if (folderNode is RootFolderTreeNode rn)
                    {
                        // Two status updates are sent for the node's process token: one at 0 of
                        // 100 and one at 100 of 100. Each is followed by resetting a fade counter,
                        // which restarts the node's progress display before the retry.
                        var p1 = new StatusUpdate(StatusUpdateType.StatusUpdate, DateTime.UtcNow, rn.ProcessToken, rn.Folder.Account, "", "", 0, 100);
                        Instance_StatusUpdated(null, p1);
                        rn.AnimationFadeIn = 0;

                        var p2 = new StatusUpdate(StatusUpdateType.StatusUpdate, DateTime.UtcNow, rn.ProcessToken, rn.Folder.Account, "", "", 100, 100);
                        Instance_StatusUpdated(null, p2);
                        rn.AnimationFadeOut = 10;

                        // The clicked node's account may be bound to a mail account. The
                        // OAuth-notified state is cleared for both accounts, so a later failure
                        // can be reported again.
                        var processAccount = rn.Folder.Account;
                        var mailAccount = processAccount.GetBindingAccount<MailAccount>();
                        Program.AccountManager.SetOAuthNotified(processAccount.Configuration, null);
                        if (mailAccount != null)
                        {
                            Program.AccountManager.SetOAuthNotified(mailAccount.Configuration, null);
                        }

                        // For a mail account, both the mail account and the process account are
                        // set online first, and then a forced receive is started. Accounts without
                        // a mail binding are synchronized in the foreground if they support it.
                        if (mailAccount != null)
                        {
                            Program.AccountManager.SetAccountOnline(mailAccount);
                            if (!processAccount.IsOnline)
                            {
                                Program.AccountManager.SetAccountOnline(processAccount);
                            }
                            mailAccount.Receive(true);
                        }
                        else if (rn.Folder.Account is ISynchronizableAccount calendarAccount)
                        {
                            calendarAccount.Synchronize(SynchronizationPriority.Foreground);
                        }
                        e.Cancel = true;
                    }
                }
            }
            // Checkbox handling applies only to folder nodes and only while the tree shows
            // checkboxes.
            if (e.Node is FolderTreeNode && treeView.ShowCheckboxes)
            {
                if (Control.ModifierKeys.IsDisjointModifier())
                {
                    // With the IsDisjointModifier keys held, the clicked checkbox is toggled in
                    // place and the selection does not change. Every checked node in the whole
                    // tree is collected first, so the last remaining checked node cannot be
                    // unchecked. In that case the method returns without cancelling the click.
                    if (e.Node?.ShowCheckbox ?? false)
                    {
                        var list = new List<TreeNode>();
                        foreach (TreeNode item in treeView.Nodes)
                        {
                            getCheckedNodes(item, list);
                        }
                        if (list.Count == 1 && e.Node.Checked)
                        {
                            return;
                        }
                        e.Cancel = true;
                        e.Node.Checked = !e.Node.Checked;
                    }
                }
                else if ((Control.ModifierKeys == Keys.Shift) && ((e.Node != null) && (e.Node != treeView.SelectedNode) && (treeView.SelectedNode != null)))
                {
                    // checkedNodes starts as all currently checked nodes. Nodes inside the range
                    // are removed from it below, so whatever is left is what must be unchecked.
                    var checkedNodes = new List<TreeNode>();
                    foreach (TreeNode item in treeView.Nodes)
                    {
                        getCheckedNodes(item, checkedNodes);
                    }
                    var bound = treeView.SelectedNode.Bounds;
                    var next = e.Node.Bounds;
                    var newNodes = new List<TreeNode>
                    {
                        treeView.SelectedNode,
                    };
                    // The vertical positions of the two nodes decide the direction of the walk. If
                    // both have the same Top, the range is only the selected node. The walk stops
                    // at the clicked node or when the walk runs out of nodes.
                    if (bound.Top < next.Top)
                    {
                        TreeNode current = treeView.SelectedNode;
                        while ((current = treeView.FindNextNodeFrom(current)) != null)
                        {
                            newNodes.Add(current);
                            if (current == e.Node) { break; }
                        }
                    }
                    else if (bound.Top > next.Top)
                    {
                        TreeNode current = treeView.SelectedNode;
                        while ((current = treeView.FindPreviousNodeFrom(current)) != null)
                        {
                            newNodes.Add(current);
                            if (current == e.Node) break;
                        }
                    }
                    // checkingInternal is set only while the range is applied and cleared right
                    // after.
                    checkingInternal = true;
                    foreach (var item in newNodes)
                    {
                        // Nodes without a visible checkbox are skipped in both loops, so their
                        // Checked state is never changed.
                        if (item.ShowCheckbox)
                        {
                            item.Checked = true;
                            checkedNodes.Remove(item);
                        }
                    }
                    foreach (var item in checkedNodes)
                    {
                        if (item.ShowCheckbox)
                        {
                            item.Checked = false;
                        }
                    }
                    checkingInternal = false;
                    e.Cancel = true;
                }
            }
            // In single-select mode, a click on the folder that is already selected raises the
            // selected-folder-clicked notification, but not for account roots.
            if (!treeView.MultiSelect &&
                e.Node is FolderTreeNode tn &&
                treeView.SelectedNode == tn &&
                !(tn is RootFolderTreeNode)
                )
            {
                InvokeSelectedFolderClicked(tn.Folder);
            }
        }

        /// <summary>
        /// An account root node can own a control, cw, that is not part of the node drawing.
        /// Collapsing any ancestor hides these controls for every root node in the collapsed
        /// subtree, at any depth, so they do not stay on screen over hidden rows.
        /// </summary>
        private void treeView_NodeCollapsed(object sender, TreeNodeEventArgs e)
        {
            void HideRecursive(TreeNode node)
            {
                foreach (TreeNode n in node.Nodes)
                {
                    if (n is RootFolderTreeNode rn && rn.cw != null)
                    {
                        rn.cw.Visible = false;
                    }

                    HideRecursive(n);
                }
            }

            HideRecursive(e.Node);
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Whenever a key handler marks the key as handled, its character is suppressed as
            // well.
            e.SuppressKeyPress = e.Handled;
        }

        /// <summary>
        /// Keyboard shortcuts for the selected folder are ignored in ComboBoxMode and when no
        /// folder is selected. A key that is not handled, including a paste whose source folder
        /// cannot be found, falls through to the base implementation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var keyInfo = new KeyEventArgs(keyData);

            if (!ComboBoxMode && SelectedFolder != null)
            {
                if (keyInfo.KeyCode.Compat() == Keys.Delete)
                {
                    // Delete is allowed for folders backed by a physical data object and for
                    // search folder nodes, but never for SMS folders.
                    bool isPhysicalFolder = SelectedFolder.HasPhysicalDataObject;
                    bool isSearchFolder = GetNodeFromFolder(SelectedFolder) is SearchSpecialFolderTreeNode;
                    bool isSMS = SelectedFolder.Type.HasFlag(FolderType.SMS);
                    if ((isPhysicalFolder || isSearchFolder) && !isSMS)
                    {
                        DeleteFolder(SelectedFolder);
                        return true;
                    }
                }
                else if (keyInfo.KeyData.IsCopy())
                {
                    // Copy puts two formats on the clipboard: the display path as Unicode text for
                    // other applications, and the internal path under the custom folder format,
                    // which paste reads back.
                    var data = new DataObject();
                    data.SetData(DataFormats.UnicodeText, true, SelectedFolder.DisplayPath);
                    data.SetData("zaltaVik/Folder", false, SelectedFolder.Path);
                    try
                    {
                        Clipboard.SetDataObject(data);
                    }
                    catch (ExternalException) { }
                    return true;
                }
                else if (keyInfo.KeyData.IsPaste())
                {
                    try
                    {
                        // Paste works only if the clipboard holds the custom folder format and its
                        // path resolves to an existing folder. The source folder is then copied
                        // into the selected folder inside a cancellable long operation.
                        var dataObject = System.Windows.Forms.Clipboard.GetDataObject();
                        if (dataObject != null && dataObject.GetDataPresent("zaltaVik/Folder"))
                        {
                            string sourceFolderPath = (string)dataObject.GetData("zaltaVik/Folder");
                            if (sourceFolderPath != null)
                            {
                                var sourceFolder = Program.AccountManager.GetFolder(sourceFolderPath);
                                if (sourceFolder != null)
                                {
                                    try
                                    {
                                        // The destination is captured before the operation starts,
                                        // so the copy keeps its target even if the selection
                                        // changes while it runs.
                                        var destinationFolder = SelectedFolder;
                                        FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, cancellationToken =>
                                        {
                                            sourceFolder.Copy(destinationFolder, cancellationToken);
                                        });
                                    }
                                    catch (System.Reflection.TargetInvocationException ex)
                                    {
                                        if (ex.InnerException is OperationException oe)
                                        {
                                            MessageBox.Show(ParentForm, oe.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        else
                                        {
                                            throw;
                                        }
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                    catch (ExternalException)
                    {
                        MessageBox.Show(ParentForm, Resources.UI.Forms.PasteOperationFailed, Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Returns whether the node may be renamed. displayName is set when the edit box should
        /// start with text different from the node's current label, and stays null to keep the
        /// label.
        /// </summary>
        protected override bool allowTreeNodeLabelEdit(TreeNode node, out String displayName)
        {
            displayName = null;

            // A search folder node is edited with the display name of its physical folder.
            // Example: a node labelled "Search (3)" for a folder named "Search" starts the edit
            // with "Search".
            if (node is SearchSpecialFolderTreeNode ssftn)
            {
                var folder = GetPhysicalFolder(ssftn.Folder);
                if (ssftn.Text != folder.DisplayName)
                {
                    displayName = folder.DisplayName;
                }
                return true;
            }
            else if (node is FolderTreeNode ftn)
            {
                var folder = ftn.Folder;
                // Among plain folder nodes, only SMS special folders that have a physical data
                // object can be renamed. Any other folder node falls through to the checks below.
                switch (folder)
                {
                    case var x when x.SpecialType == SpecialFolderType.SMS && x.HasPhysicalDataObject:
                        if (ftn.Text != folder.DisplayName)
                        {
                            displayName = folder.DisplayName;
                        }
                        return true;
                }
            }
            // Data file account roots are renamed by their configured account name. Account group
            // nodes are renamed by their current label.
            if (node is RootFolderTreeNode rootFolderTreeNode
                && rootFolderTreeNode.Account is DataFileAccount dataFileAccount)
            {
                displayName = dataFileAccount.Configuration.AccountName;
                return true;
            }
            if (node is AccountGroupTreeNode agtn)
            {
                displayName = agtn.Text;
                return true;
            }
            return false;
        }

        protected virtual void treeView_LabelEdited(object sender, TreeViewLabelEditEventArgs e)
        {
            // A blank or whitespace-only name is rejected for every node kind, and the edit is
            // cancelled.
            if (String.IsNullOrWhiteSpace(e.Text))
            {
                MessageBox.Show(ParentForm, Resources.UI.Forms.NameCannotBeEmpty, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }

            /// Handling Category TreeNode
            if (e.Node is CategorySpecialFolderTreeNode categoryNode && categoryNode.Category != null)
            {
                // Category names are validated separately; the message shown refers to commas and
                // semicolons. The category keeps its colour, shortcut, priority and parent types;
                // only the name changes.
                if (!BaseCommonOperations.IsValidCategoryName(e.Text))
                {
                    MessageBox.Show(this, Resources.Categories.Categories_UI.CategoryBoxCommaOrSemicolonInName, Resources.Categories.Categories_UI.CategoryBoxEmptyCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                    return;
                }

                try
                {
                    Program.LongOperationService.InitOperation(Resources.UI.Forms.RenamingTag, () =>
                    {
                        var item = categoryNode.Category;
                        categoryNode.Category.Account.ModifyCategory(item.Name, e.Text, item.Color, item.Shortcut, item.Priority, item.ParentTypes);
                    });
                }
                catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is CategoryNameException ce)
                {
                    MessageBox.Show(ParentForm, ce.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                }
            }
            /// Handling AccountGroup TreeNode
            else if (e.Node is AccountGroupTreeNode agtn)
            {
                try
                {
                    // Renaming a group to its current name is cancelled as a no-op. A name already
                    // used by another group raises an OperationException, which is shown to the
                    // user and cancels the edit.
                    if (e.Node.Text == e.Text)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (Program.AccountManager.AccountGroups.Contains(e.Text))
                    {
                        throw new OperationException(Resources.UI_base.AccountGroupAlreadyExists);
                    }
                    treeView.BeginUpdate();
                    // The map is keyed by group name, so the old key is removed before the node is
                    // relabelled and the node is stored again under the new name.
                    // UpdateAccountGroupsNamesAndPriority runs in between, after the label has
                    // changed.
                    accountGroupToNode.Remove(agtn.Text);
                    agtn.Text = e.Text;
                    UpdateAccountGroupsNamesAndPriority();
                    accountGroupToNode[e.Text] = agtn;
                    // Every account root under the group has its root account's configuration
                    // moved to the new group name. The ToList copy is taken before the loop
                    // begins.
                    foreach (var account in agtn.Nodes.OfType<RootFolderTreeNode>().ToList())
                    {
                        account.Account.GetRootAccount().Configuration.AccountGroup = e.Text;
                    }
                }
                catch (OperationException ex)
                {
                    MessageBox.Show(ParentForm, ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                }
                finally
                {
                    treeView.EndUpdate();
                }
            }
            /// Handling Other Folders
            else
            {
                try
                {
                    var folderNode = (FolderTreeNode)e.Node;

                    // Surrounding spaces are removed only where the current folder name does not
                    // have them. Example: name "Inbox", typed " Inbox2 " gives "Inbox2"; name "
                    // Old", typed " New " gives " New".
                    var textTrimmed = e.Text;
                    var nameTrimmed = folderNode.Folder.Name;
                    if (textTrimmed.StartsWith(" ") && !nameTrimmed.StartsWith(" ")) { textTrimmed = textTrimmed.TrimStart(' '); }
                    if (textTrimmed.EndsWith(" ") && !nameTrimmed.EndsWith(" ")) { textTrimmed = textTrimmed.TrimEnd(' '); }

                    if (textTrimmed != nameTrimmed)
                    {
                        // A change that only alters letter case skips name validation and the
                        // sibling clash lookup, and goes straight to the rename.
                        if (!textTrimmed.Equals(nameTrimmed, StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (folderNode is RootFolderTreeNode rootNode)
                            {
                                // For data file account roots, the new text is stored as the
                                // account name and the folder is not renamed.
                                if (rootNode.Account is DataFileAccount dataFile)
                                {
                                    dataFile.Configuration.AccountName = textTrimmed;
                                    return;
                                }
                            }

                            var delimiter = folderNode.Folder.Delimiter;
                            Folder.ValidateName(textTrimmed, delimiter);
                            // The sibling path is built from the parent path, the folder's
                            // delimiter and the new name. For a folder without a parent, the path
                            // is the delimiter followed by the name.
                            string path = $"{folderNode.Folder.ParentFolder?.Path}{delimiter}{textTrimmed}";
                            var folder = Program.AccountManager.GetFolder(path);
                            if (folder != null)
                            {
                                // An existing folder at that path blocks the rename. The message
                                // says whether that folder shares any type flag with the renamed
                                // folder.
                                if ((folder.Type & folderNode.Folder.Type) != FolderType.None)
                                {
                                    throw new OperationException(Resources.UI.Forms.SubfolderOfTheSameNameAlreadyExists);
                                }
                                throw new OperationException(Resources.UI.Forms.SubfolderOfTheSameNameAndDifferentTypeAlreadyExists);
                            }
                        }
                        // The old path and display name are read before Name is assigned, because
                        // the mail filter rules are updated from the old values to the renamed
                        // folder. The rules are not updated when the old path is null.
                        string oldPath = folderNode.Folder.Path;
                        string oldDisplayName = folderNode.Folder.DisplayName;
                        folderNode.Folder.Name = textTrimmed;
                        if (oldPath != null)
                        {
                            Program.LongOperationService.InitOperation(Resources.UI.Forms.UpdatingRules, () =>
                            {
                                Program.MailFilterManager.UserRules.FolderRenamed(folderNode.Folder, oldPath, oldDisplayName);
                            });
                        }
                    }
                }
                catch (OperationException ex)
                {
                    MessageBox.Show(ParentForm, ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    e.Cancel = true;
                }
            }
        }

        protected virtual void treeView_ColorChanged(object sender, TreeViewColorChangedEventArgs e)
        {
            // Only a change of the first-level node foreground colour matters here. Second-level
            // special folders and SMS folders reset their appearance to pick it up.
            if (e.ColorName == "FirstLevelNodeForeColor")
            {
                if (folderToNode != null)
                {
                    foreach (var item in folderToNode)
                    {
                        if (item.Key.SpecialType == SpecialFolderType.SecondLevel || (item.Key.Type & FolderType.SMS) != FolderType.None)
                        {
                            item.Value?.ResetAppearance();
                            if (item.Value is RootFolderTreeNode r)
                            {
                                // A root node's cw control is given the node's new foreground
                                // colour, so it matches the label.
                                r.cw?.ForeColor = r.ForeColor;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After a drag reorder, the priorities are saved for whichever list the node was dropped
        /// into: categories, search folders or account groups. Any other reorder goes to the base
        /// class.
        /// </summary>
        protected override void treeView_ChildNodesReordered(object sender, TreeNodesReorderedEventArgs e)
        {
            if (e.NewParent == categoryRootNode && categoryRootNode != null)
            {
                updateCategoriesPriority(e.Node);
            }
            else if (e.NewParent == searchRootNode && searchRootNode != null)
            {
                updateSearchFoldersPriority();
            }
            else if (e.Node is AccountGroupTreeNode)
            {
                UpdateAccountGroupsNamesAndPriority();
            }
            else
            {
                base.treeView_ChildNodesReordered(sender, e);
            }
        }

        protected override bool IsAccountRootNode(TreeNode node) => node is RootFolderTreeNode;

        /// <summary>
        /// Decides whether node may be dropped next to targetNode as a reorder rather than a move.
        /// The rules are checked in order, and the base class decides when none of them applies.
        /// </summary>
        protected override bool AllowNodeReorder(TreeNode node, TreeNode targetNode)
        {
            if (targetNode.Parent == node.Parent)
            {
                // Categories and search folders can be freely reordered among their siblings.
                if (node.Parent == categoryRootNode ||
                    node.Parent == searchRootNode)
                {
                    return true;
                }
            }

            if (targetNode.Parent == node.Parent)
            {
                if (node is IAccountTreeNode nodeAccount)
                {
                    if (targetNode is IAccountTreeNode targetNodeAccount)
                    {
                        // Two sibling account roots can be swapped only when neither is the
                        // fallback mail account and no account group contains any node.
                        if (IsAccountRootNode(node) && nodeAccount.Account != Program.AccountManager.FallbackMailAccount &&
                            IsAccountRootNode(targetNode) && targetNodeAccount.Account != Program.AccountManager.FallbackMailAccount
                            )
                        {
                            if (accountGroupToNode.Values.All(gn => gn.Nodes.Count == 0))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            // An account root that sits inside a group may be reordered next to any account root;
            // the parent of the target is not checked.
            if (IsAccountRootNode(node) && node.Parent is AccountGroupTreeNode && IsAccountRootNode(targetNode))
            {
                return true;
            }
            if (node is AccountGroupTreeNode && targetNode is AccountGroupTreeNode)
            {
                return true;
            }

            return base.AllowNodeReorder(node, targetNode);
        }

        protected override void StartDrag(TreeNodeDragEventArgs e)
        {
            // Only folder nodes can be dragged. The balloon is hidden first so it does not stay
            // over the tree during the drag.
            if (e.Node is FolderTreeNode folderNode)
            {
                balloonManager.HideBalloon();
                treeView.DoDragDrop(new TreeNodeDataObject(folderNode), DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link);
            }
        }
        /// <summary>
        /// Lets subclasses claim a tree-node drop before the More/Less handling. The default
        /// returning false keeps that handling.
        /// </summary>
        protected virtual bool BeforeNodeDrop(DragEventArgs e) => false;

        protected virtual void treeView_DragDrop(object sender, DragEventArgs e)
        {
            // Stops the timer used while hovering during a drag, so no hover action fires during
            // or after the drop.
            timerDragDrop.Stop();
            try
            {
                var point = treeView.PointToClient(new Point(e.X, e.Y));

                var targetNode = treeView.GetNodeAtPoint(point) as IDropTreeNode;

                // Dropped PST files are imported and data files are mounted no matter where they
                // land, even outside any node. Only after that does a missing drop target end the
                // method.
                var importSupported = SupportedImportFileDrop(e.Data);
                foreach (var item in importSupported)
                {
                    var type = UIUtils.GetItemType(item);
                    if (type == UIUtils.FileItemType.Pst)
                    {
                        UIUtils.ImportPst(this, item);
                    }
                    else if (type == UIUtils.FileItemType.Emdf)
                    {
                        UIUtils.MountDataFile(item, false);
                    }
                }
                if (targetNode == null)
                {
                    return;
                }
                if (e.Data.GetDataPresent(typeof(TreeNodeDataObject)) && !BeforeNodeDrop(e))
                {
                    var ftn = ((TreeNodeDataObject)e.Data.GetData(typeof(TreeNodeDataObject))).Node as FolderTreeNode;
                    // Reaching the More/Less handling requires the same account for source and
                    // target, or a target that is not a folder node.
                    if (ftn == null || !(targetNode is FolderTreeNode targetFolderNode) || ftn.Account == targetFolderNode.Account)
                    {
                        // Dragging a folder from under the More node to somewhere outside it
                        // climbs to its top-level ancestor, whose parent is an account root or the
                        // More node, and sets it to Show. For example, dragging Archive/2020 out
                        // of More shows Archive. The drop stops there and is not passed to the
                        // target.
                        if (isUnderMore(ftn))
                        {
                            if (!(targetNode is FolderTreeNode targetNode_) || !isUnderMore(targetNode_))
                            {
                                var folder = ftn.Folder;

                                while (folder != null && folder.ParentFolder != null && !parentIsTopLevel(folder))
                                {
                                    folder = folder.ParentFolder;
                                }

                                if (folder != null && parentIsTopLevel(folder))
                                {
                                    folder.Visibility = FolderVisibility.Show;
                                }

                                return;
                            }
                        }
                        // The reverse case: dragging a folder that is not under More onto a node
                        // under More hides its top-level ancestor instead of moving it.
                        if (!isUnderMore(ftn) && targetNode is FolderTreeNode targetNode2 && isUnderMore(targetNode2))
                        {
                            var folder = ftn.Folder;

                            while (folder != null && folder.ParentFolder != null && !parentIsTopLevel(folder))
                            {
                                folder = folder.ParentFolder;
                            }

                            if (folder != null && parentIsTopLevel(folder))
                            {
                                folder.Visibility = FolderVisibility.Hide;
                            }

                            return;
                        }
                    }
                }

                // Any other drop is handed to the target node, which gets the effect chosen by the
                // user. Base data objects also receive that effect as their preferred drop effect.
                if (e.Data is BaseDataObject baseDataObject)
                {
                    baseDataObject.PreferredDropEffect = e.Effect;
                }

                targetNode.DragDrop(e);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                if (ex.InnerException is OperationException oe)
                {
                    MessageBox.Show(ParentForm, oe.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    throw;
                }
                return;
            }
            catch (OperationException ex)
            {
                MessageBox.Show(ParentForm, ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            finally
            {
                CollapseNodesExpandedByDragOver();
            }
        }

        /// <summary>
        /// True when the folder has a tree node whose parent is an account root or the More/Less
        /// node, which marks it as a top-level folder. A folder without a node in folderToNode is
        /// never top-level.
        /// </summary>
        private bool parentIsTopLevel(Folder folder)
        {
            return folderToNode.TryGetValue(folder, out FolderTreeNode ftn) && (ftn.Parent is RootFolderTreeNode || ftn.Parent is MoreLessTreeNode);
        }

        /// <summary>
        /// Walks up the ancestors of the node, not the node itself, and returns true as soon as one
        /// of them is the More/Less node.
        /// </summary>
        private bool isUnderMore(FolderTreeNode dragNode)
        {
            TreeNode folder = dragNode.Parent;

            while (folder != null && !(folder is MoreLessTreeNode))
            {
                folder = folder.Parent;
            }
            return folder is MoreLessTreeNode;
        }

        protected virtual void treeView_DragEnter(object sender, DragEventArgs e)
        {
            switch (e)
            {
                // Files and mail attachments can only be copied into the tree.
                case var x when x.Data.GetDataPresent(DataFormats.FileDrop) || MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data):
                    e.Effect = DragDropEffects.Copy;
                    return;
                case var x when MailDataObject.IsMailDataObject(x.Data):
                case var x2 when ScheduleDataObject.IsScheduleDataObject(x2.Data):
                case var x3 when ContactDataObject.IsContactDataObject(x3.Data):
                case var x4 when NoteDataObject.IsNoteDataObject(x4.Data, true):
                    // Items and tree nodes are moved by default. Bit 8 of KeyState is the Ctrl key
                    // in WinForms drag events, and holding it switches the effect to copy.
                    e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
                    return;
                case var x when x.Data.GetDataPresent(typeof(TreeNodeDataObject)):
                    e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
                    return;
                default:
                    // Any other data is refused, so the cursor shows that no drop is possible.
                    e.Effect = DragDropEffects.None;
                    return;
            }
        }
        #endregion
    }
}
