/*
 * Maintains the folder tree's dummy roots (search, data-file and category) and the special folder
 * nodes placed under them, plus node priorities, label-edit throttling, recursive checking and
 * regrouping of account roots. A search folder passes through enableSearchFolder, which creates
 * the search root on demand, activates the node through enableSpecialFolder, assigns it a
 * priority, records it in searchFolders under searchFoldersLock and only then adds it to the tree.
 * disableSearchFolder undoes those steps and can remove the root once it is empty.
 * enableSpecialFolder and disableSpecialFolder keep folderToNode and the PropertyChanged
 * subscription on the physical folder paired. Account group changes are posted to the UI thread,
 * where account roots are moved between group nodes and the top level.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.UI.Schedule;

namespace RenriVel.UI.Controls.Folders
{
    public partial class controlFolders
    {
        /// <summary>
        /// Gets all active special tree nodes.
        /// </summary>
        protected virtual SpecialFolderTreeNode[] allActiveSpecialTreeNodes
        {
            get
            {
                List<SpecialFolderTreeNode> active = new List<SpecialFolderTreeNode>();
                // The search root counts as active only while it sits in RootCollection; if it has
                // been detached, an empty array is returned even when searchFolders still holds
                // entries.
                if (searchRootNode != null && RootCollection.Contains(searchRootNode))
                {
                    foreach (SpecialFolderTreeNode node in searchFolders.Values)
                    {
                        active.Add(node);
                    }
                }
                return active.ToArray();
            }
        }

        /// <summary>
        /// Gets the name of the search root node display.
        /// </summary>
        /// <returns></returns>
        protected string getSearchRootNodeDisplayName()
        {
            return RenriVel.Resources.UI.Controls_base.CustomRootNode;
        }

        /// <summary>
        /// Gets the node priority.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected virtual int GetNodePriority(Common.UI.Controls.ControlTreeView.TreeNode node)
        {
            // Fixed priorities: the search root gets -1, the data-file root 1, and every other
            // node, such as the category root at creation, 0.
            if (node == searchRootNode)
                return -1;

            if (node == dataFileRootNode)
                return 1;

            return 0;
        }

        /// <summary>
        /// Gets the node from virtual path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public override FolderTreeNode? GetNodeFromVirtualPath(string path)
        {
            // categoryRootNode stays null when LoadCategoryNodes has not created it, so only the
            // base lookup runs then.
            if (categoryRootNode != null)
            {
                foreach (Common.UI.Controls.ControlTreeView.TreeNode node in categoryRootNode.Nodes)
                {
                    // Category nodes are checked first, then account groups
                    // (GetGroupNodeFromVirtualPath, for the selection), and the base lookup
                    // runs last. The first match wins.
                    if (node is FolderTreeNode f && f.VirtualPath == path)
                        return (FolderTreeNode)node;
                }
            }

            return base.GetNodeFromVirtualPath(path);
        }

        /// <summary>
        /// Account group nodes are no folder nodes; a selected group is found again by its settings key.
        /// </summary>
        protected override Common.UI.Controls.ControlTreeView.TreeNode? GetGroupNodeFromVirtualPath(string path)
        {
            // Returns the first group node whose SettingsKey equals the path, in dictionary
            // enumeration order, and falls back to the base lookup when none matches.
            foreach (AccountGroupTreeNode node in accountGroupToNode.Values)
            {
                if (node.SettingsKey == path)
                    return node;
            }

            return base.GetGroupNodeFromVirtualPath(path);
        }

        /// <summary>
        /// Enables the search folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        private void enableSearchFolder(Folder folder)
        {
            // Checking before construction means a repeated call for an already listed folder
            // creates no node at all.
            if (searchFolders.ContainsKey(folder))
                return;

            SearchSpecialFolderTreeNode node = new SearchSpecialFolderTreeNode(this, folder);
            enableSearchFolder(node);
        }

        /// <summary>
        /// Enables the search folder.
        /// </summary>
        /// <param name="node">The node.</param>
        private void enableSearchFolder(SearchSpecialFolderTreeNode node)
        {
            // Repeated here because this overload can be reached directly with a node built
            // elsewhere.
            if (searchFolders.ContainsKey(node.SourceFolder))
                return;

            // The root must exist before the node is added to searchRootNode.Nodes below;
            // enableSearchRoot does nothing if it is already present.
            enableSearchRoot();
            enableSpecialFolder(node);

            // Runs before the node joins the root, so the Count fallback gives the next free slot:
            // with three search folders already listed, a new one without a stored priority gets
            // 3.
            loadSearchFolderPriority(node);

            // Only the dictionary write is under the lock; the tree insertion that follows stays
            // outside it.
            using (searchFoldersLock.EnterScope())
            {
                searchFolders.Add(node.SourceFolder, node);
            }
            searchRootNode.Nodes.Add(node);
        }

        private void disableSearchFolder(Folder folder)
        {
            // A folder that was never enabled is ignored.
            if (searchFolders.TryGetValue(folder, out SearchSpecialFolderTreeNode? node))
            {
                disableSearchFolder(node);
            }
        }

        private void disableSearchFolder(SearchSpecialFolderTreeNode node)
        {
            if (!searchFolders.ContainsKey(node.SourceFolder))
                return;

            // The node is deactivated, unregistered and unsubscribed before beforeRemove runs and
            // the node leaves the tree.
            disableSpecialFolder(node);

            using (searchFoldersLock.EnterScope())
            {
                searchFolders.Remove(node.SourceFolder);
            }

            beforeRemove(node);
            searchRootNode!.Nodes.Remove(node);

            // The root is dropped only when this option is set and no children remain; otherwise
            // an empty search root stays visible.
            if (HideCustomRootIfNoSearchFolder && searchRootNode!.Nodes.Count == 0)
            {
                disableSearchRoot();
            }
        }

        private void enableSearchRoot()
        {
            if (searchRootNode != null)
                return;

            // Built as a drop-capable dummy node with a fixed display name; its priority comes
            // from GetNodePriority, which returns -1 for the search root.
            searchRootNode = new DummyDropFolderTreeNode(this, getSearchRootNodeDisplayName(), "custom");
            searchRootNode.Priority = GetNodePriority(searchRootNode);
            searchRootNode.Tag = "Custom";
            searchRootNode.ShowCheckbox = false;
            searchRootNode.ImageList = RenriVel.Common.UI.ImageResources.SearchSmall;

            // allDummyRootNodes is re-sorted with TreeViewItemComparer after each insertion, so
            // the list keeps the comparer's order.
            allDummyRootNodes.Add(searchRootNode);
            allDummyRootNodes.Sort(new TreeViewItemComparer(this).Compare);
            RootCollection.Add(searchRootNode);

            searchRootNode.ShowCheckbox = false;
        }

        private void disableSearchRoot()
        {
            if (searchRootNode == null)
                return;

            // Clearing the field lets a later enableSearchRoot build a fresh root instead of
            // reusing this one.
            allDummyRootNodes.Remove(searchRootNode);
            RootCollection.Remove(searchRootNode);
            searchRootNode = null;
        }

        /// <summary>
        /// Created lazily, so repeated calls return the same node; a new one gets priority 1 and is
        /// expanded only if its settings key is among the saved expanded paths.
        /// </summary>
        private Common.UI.Controls.ControlTreeView.TreeNode EnsureDataFileRootNode()
        {
            if (dataFileRootNode != null)
                return dataFileRootNode;

            dataFileRootNode = new DataFileFolderTreeNode(this);
            dataFileRootNode.Priority = GetNodePriority(dataFileRootNode);
            allDummyRootNodes.Add(dataFileRootNode);
            allDummyRootNodes.Sort(new TreeViewItemComparer(this).Compare);
            RootCollection.Add(dataFileRootNode);

            dataFileRootNode.ShowCheckbox = false;

            string? settingsKey = GetNodeSettingsKey(dataFileRootNode);
            if (settingsKey != null && expandPaths != null && expandPaths.Contains(settingsKey))
                dataFileRootNode.Expand();

            return dataFileRootNode;
        }

        private void DisableDataFileRoot()
        {
            if (dataFileRootNode == null)
                return;

            // Mirrors EnsureDataFileRootNode; after the field is cleared, the next call creates a
            // new root.
            allDummyRootNodes.Remove(dataFileRootNode);
            RootCollection.Remove(dataFileRootNode);
            dataFileRootNode = null;
        }

        /// <summary>
        /// Enables the special folder.
        /// </summary>
        /// <param name="node">The node.</param>
        protected void enableSpecialFolder(SpecialFolderTreeNode node)
        {
            //enable tree node
            node.Tag = null;
            // The node is specialized and activated before its expand state is applied and it is
            // registered.
            SpecializeFolderNode(node);
            node.Activate();

            //expand state
            string? settingsKey = GetNodeSettingsKey(node);
            // Nodes without a settings key keep whatever expand state they already had; otherwise
            // they are expanded or fully collapsed to match the saved paths.
            if (settingsKey != null)
            {
                if (expandPaths.Contains(settingsKey))
                {
                    node.Expand();
                }
                else
                {
                    node.CollapseAll();
                }
            }

            //references
            folderToNode[node.Folder] = node;

            //property changed event
            Folder? physicalFolder = GetPhysicalFolder(node.Folder);
            // GetPhysicalFolder follows FilterParent upward to the first folder without one and
            // returns null for a null folder or an Oid of 0, in which case no handler is attached.
            if (physicalFolder != null)
            {
                physicalFolder.PropertyChanged += folder_PropertyChanged;
            }

            //Refresh appearance
            node.ResetAppearance();
        }

        /// <summary>
        /// Disables the special folder.
        /// </summary>
        /// <param name="node">The node.</param>
        protected void disableSpecialFolder(SpecialFolderTreeNode node)
        {
            // The same GetPhysicalFolder lookup as in enableSpecialFolder is used so the handler
            // is removed from the folder it was added to.
            node.Deactivate();
            folderToNode.Remove(node.Folder);

            Folder? physicalFolder = GetPhysicalFolder(node.Folder);
            if (physicalFolder != null)
            {
                physicalFolder.PropertyChanged -= folder_PropertyChanged;
            }
        }

        /// <summary>
        /// Loads the search folder priority.
        /// </summary>
        /// <param name="node">The node.</param>
        private void loadSearchFolderPriority(FolderTreeNode node)
        {
            string? settingsKey = GetNodeSettingsKey(node);
            // -1 marks a missing stored priority; any other value, including 0, is taken as is.
            int priority = RenriVel.Program.Settings.GetPrioritySearchFolder(settingsKey, -1);
            if (priority != -1)
            {
                node.Priority = priority;
            }
            else
            {
                // Fallback position at the end of the current list; this needs searchRootNode to
                // be set, which enableSearchFolder ensures.
                node.Priority = searchRootNode!.Nodes.Count;
            }
        }

        /// <summary>
        /// Saves the search folder priority.
        /// </summary>
        /// <param name="node">The node.</param>
        private void saveSearchFolderPriority(FolderTreeNode node)
        {
            string? settingsKey = GetNodeSettingsKey(node);
            RenriVel.Program.Settings.SetPrioritySearchFolder(settingsKey, node.Priority);
        }

        /// <summary>
        /// Updates the search folders priority.
        /// </summary>
        private void updateSearchFoldersPriority()
        {
            // Renumbers by current position and saves each value: children at indices 0, 1 and 2
            // get priorities 0, 1 and 2, while a non-folder child is skipped but still uses up its
            // index.
            for (int i = 0; i < searchRootNode!.Nodes.Count; i++)
            {
                if (searchRootNode.Nodes[i] is FolderTreeNode)
                {
                    (searchRootNode.Nodes[i] as FolderTreeNode)!.Priority = i;
                    saveSearchFolderPriority((searchRootNode.Nodes[i] as FolderTreeNode)!);
                }
            }
        }

        /// <summary>
        /// Updates the account groups names and priority.
        /// </summary>
        protected virtual void UpdateAccountGroupsNamesAndPriority()
        {
            // Group order is read from the group nodes' order in RootCollection; priorities are
            // then handed out from 1 in AccountGroups order, and a group without a node uses no
            // number.
            RenriVel.Program.AccountManager.UpdateAccountGroups(RootCollection.OfType<AccountGroupTreeNode>().Select(n => n.Text).ToList());
            int priority = 1;
            foreach (string group in RenriVel.Program.AccountManager.AccountGroups)
            {
                if (accountGroupToNode.TryGetValue(group, out AccountGroupTreeNode? node))
                {
                    node.Priority = priority++;
                }
            }
        }

        /// <summary>
        /// Handles the Enter event of the treeView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void treeView_Enter(object sender, EventArgs e)
        {
            // Focusing the tree keeps label editing off for one double-click interval.
            suspendLabelEdit();
        }

        /// <summary>
        /// Suspends the label edit.
        /// </summary>
        private void suspendLabelEdit()
        {
            // Acts only if editing was enabled or the timer is already running; restarting the
            // timer pushes re-enabling back by a full double-click time each time.
            if (treeView.LabelEdit || timerLabelEdit.Enabled)
            {
                treeView.LabelEdit = false;
                timerLabelEdit.Enabled = false;
                timerLabelEdit.Interval = SystemInformation.DoubleClickTime;
                timerLabelEdit.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the Tick event of the timerLabelEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void timerLabelEdit_Tick(object sender, EventArgs e)
        {
            // Label editing comes back once the interval elapses and the timer stops, so it does
            // not fire again.
            treeView.LabelEdit = true;
            timerLabelEdit.Enabled = false;
        }

        /// <summary>
        /// Sets the subtree checked.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="state">if set to <c>true</c> [state].</param>
        private void setSubtreeChecked(FolderTreeNode node, bool state)
        {
            // When the tree is filtered, checking only touches displayed nodes, while unchecking
            // always applies; hidden descendants are still visited below.
            if (treeView.IsFiltered & state)
            {
                if (treeView.ShouldDisplayNode(node))
                {
                    node.Checked = state;
                }
            }
            else
            {
                node.Checked = state;
            }
            // Populating first ensures the child collection is filled before the recursion walks
            // it; non-folder children and everything beneath them are skipped.
            PopulateNode(node);

            foreach (Common.UI.Controls.ControlTreeView.TreeNode childNode in node.Nodes)
            {
                if (childNode is FolderTreeNode childFolderNode)
                {
                    setSubtreeChecked(childFolderNode, state);
                }
            }
        }

        protected override void AccountConfigurationChanged(object sender, PropertyChangedEventArgs e)
        {
            base.AccountConfigurationChanged(sender, e);

            // Only the AccountGroup property is handled here, and the move is posted to the UI
            // thread through SafeBeginInvoke.
            if (e.PropertyName == "AccountGroup")
            {
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    if (!(sender is IAccountConfiguration conf))
                        return;

                    List<IAccount> accounts = new List<IAccount>();
                    IAccount? account = RenriVel.Program.AccountManager.GetAccountById(conf.ConfigurationUID);
                    // A MailAccount with sub-accounts contributes each sub-account; any other
                    // account contributes itself; an unknown id leaves the list empty so nothing
                    // moves.
                    if (account is MailAccount twinAccount && twinAccount.Accounts.Any())
                    {
                        accounts.AddRange(twinAccount.Accounts);
                    }
                    else if (account != null)
                    {
                        accounts.Add(account);
                    }

                    treeView.BeginUpdate();
                    foreach (IAccount origAccount in accounts)
                    {
                        IAccount? targetAccount = origAccount;
                        // A POP3 sub-account of the twin MailAccount is looked up under the twin's
                        // own root node.
                        if (targetAccount is RenriVel.Protocols.Pop3.Pop3Account && account is MailAccount twin)
                        {
                            targetAccount = twin;
                        }
                        if (accountToRootNode.TryGetValue(targetAccount, out RootFolderTreeNode? rootNode))
                        {
                            // The root is detached first, then placed under the group node when
                            // the group name has one, otherwise at the top level; a group name
                            // without a node also lands at the top level.
                            rootNode.Remove();
                            if (conf.AccountGroup != null && accountGroupToNode.TryGetValue(conf.AccountGroup, out AccountGroupTreeNode? groupNode))
                            {
                                groupNode.Nodes.Add(rootNode);
                            }
                            else
                            {
                                RootCollection.Add(rootNode);
                            }
                            // Expands ancestors so the moved root stays visible in its new place.
                            treeView.ExpandToNode(rootNode);
                        }
                    }
                    treeView.EndUpdate();

                });                
            }
        }

        protected string CategoryRootNodeDisplayName()
        {
            return RenriVel.Resources.UI.Controls_base.CategoryRootNode;
        }

        protected void LoadCategoryNodes()
        {
            // With ShowCategoryFolders off nothing is created and categoryRootNode keeps its
            // previous value.
            if (ShowCategoryFolders)
            {
                categoryRootNode = new DummyFolderTreeNode(this, CategoryRootNodeDisplayName(), "category");
                categoryRootNode.Priority = GetNodePriority(categoryRootNode);
                categoryRootNode.Tag = "Category";
                categoryRootNode.ImageList = RenriVel.MultiResImageResources.TagOutline;
                categoryRootNode.ShowCheckbox = false;

                allDummyRootNodes.Add(categoryRootNode);
                allDummyRootNodes.Sort(new TreeViewItemComparer(this).Compare);
                RootCollection.Add(categoryRootNode);
                // Categories come from CategoryManager indexed by CategoryTypes, and each is
                // enabled after the root is already in RootCollection.
                foreach (var category in Program.CategoryManager[CategoryTypes])
                {
                    enableCategoryFolder(category);
                }

                string? settingsKey = GetNodeSettingsKey(categoryRootNode);
                if (settingsKey != null && expandPaths != null && expandPaths.Contains(settingsKey))
                    categoryRootNode.Expand();
            }
        }

        private void enableCategoryFolder(RenriVel.Categories.CategoryItem category)
        {
            if (categoryFolders.ContainsKey(category))
                return;

            CategorySpecialFolderTreeNode node = new CategorySpecialFolderTreeNode(this, category, CategoryTypes);
            enableCategoryFolder(node);
        }

        private void enableCategoryFolder(CategorySpecialFolderTreeNode node)
        {
            // A node without a category or one already registered is ignored, so each category
            // appears at most once.
            if (node.Category == null || categoryFolders.ContainsKey(node.Category))
                return;

            // Activation and registration in categoryFolders happen before the node is added under
            // categoryRootNode.
            enableSpecialFolder(node);            
            categoryFolders.Add(node.Category, node);
            categoryRootNode!.Nodes.Add(node);
        }
    }
}
