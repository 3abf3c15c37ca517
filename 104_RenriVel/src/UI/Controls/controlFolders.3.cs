/*
 * Builds and maintains a tree of folder nodes for every account, plus local, archive and search
 * folders, and keeps it in step with account, setting and folder-cache events. LoadNodes clears
 * the tree and recreates the folder-to-node, account-to-root-node and category-name maps. It
 * subscribes to the events, adds the nodes, and restores the selected and checked folders. Event
 * handlers run their work on the UI thread through SafeInvoke or SafeBeginInvoke, then re-sort,
 * re-icon, add or remove nodes found through those maps. UnloadNodes removes the same
 * subscriptions and raises uncheck and deselect notifications before clearing, so ReloadNodes runs
 * it before LoadNodes to avoid subscribing twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.UI;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;

using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeNodeCollection = RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeCollection;

namespace RenriVel.UI.Controls
{
    public partial class controlFolders : AutomationViewUserControl
    {
        /// <summary>
        /// Copies the nodes into a list first, so the loop does not walk the live collection while
        /// the per-node overload raises check and select events.
        /// </summary>
        protected void beforeRemove(IEnumerable nodes)
        {
            List<TreeNode> nodesList = new List<TreeNode>();

            foreach (TreeNode node in nodes)
            {
                nodesList.Add(node);
            }

            foreach (TreeNode node in nodesList)
            {
                this.beforeRemove(node);
            }
        }

        /// <summary>
        /// Works depth-first, so descendants are reported before their parent. Nothing is reported
        /// while suppressFolderCheckSelect is nonzero, which lets bulk removals skip the
        /// notifications. A checked node raises an uncheck event, and the selected node raises a
        /// select event with a null folder.
        /// </summary>
        protected void beforeRemove(TreeNode node)
        {
            if (this.suppressFolderCheckSelect == 0)
            {
                beforeRemove(node.Nodes);

                if (node.Checked)
                {
                    FolderTreeNode folderNode = node as FolderTreeNode;

                    // Nodes that are not FolderTreeNode report a null folder in the uncheck event.
                    this.OnFolderCheck(new FolderChangeEventArgs((folderNode != null) ? folderNode.Folder : null, false));
                }
                if (this.treeView.SelectedNode == node)
                {
                    this.OnFolderSelect(new FolderChangeEventArgs(null, false));
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The account and no-select fonts are cached before LoadNodes so node setup can
            // compare and assign them.
            this.fontAccount = FontCache.TryCreateSemiboldFont(this.treeView.Font);
            this.fontNoSelect = FontCache.CreateFont(this.treeView.Font, FontStyle.Italic);

            // The nodesLoaded flag stops a second build when ForceLoadNodes or an earlier load
            // already filled the tree. Designer mode never loads.
            if (!UIUtils.DesignMode && !this.nodesLoaded)
            {
                this.LoadNodes();
            }

            base.OnLoad(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // The new fonts are built first, and the fields are assigned only after the walk,
            // because UpdateNodeFonts finds nodes by comparing against the old field values.
            Font fontAccount = FontCache.TryCreateSemiboldFont(this.treeView.Font);
            Font fontNoSelect = FontCache.CreateFont(this.treeView.Font, FontStyle.Italic);

            this.UpdateNodeFonts(this.treeView.Nodes, fontAccount, fontNoSelect);

            this.fontAccount = fontAccount;
            this.fontNoSelect = fontNoSelect;
        }

        /// <summary>
        /// Walks the whole subtree and swaps only nodes whose font is the old cached account or
        /// no-select font. Nodes with any other font, or none, keep it.
        /// </summary>
        private void UpdateNodeFonts(TreeNodeCollection nodes, Font fontAccount, Font fontNoSelect)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.NodeFont == this.fontAccount)
                {
                    node.NodeFont = fontAccount;
                }
                else if (node.NodeFont == this.fontNoSelect)
                {
                    node.NodeFont = fontNoSelect;
                }
                if (node.HasChildren)
                {
                    this.UpdateNodeFonts(node.Nodes, fontAccount, fontNoSelect);
                }
            }
        }

        /// <summary>
        /// Everything runs inside one BeginUpdate/EndUpdate pair, so the tree redraws once even
        /// though LoadNodes nests its own pair.
        /// </summary>
        public void ForceLoadNodes()
        {
            this.treeView.BeginUpdate();

            this.LoadNodes();

            foreach (TreeNode node in this.treeView.Nodes)
            {
                if (node is FolderTreeNode)
                {
                    this.PopulateNodes((FolderTreeNode)node);
                }
            }

            this.treeView.EndUpdate();
        }

        /// <summary>
        /// Populates the node and then each direct FolderTreeNode child, but goes no deeper.
        /// ForceLoadNodes therefore fills exactly two levels below the top.
        /// </summary>
        private void PopulateNodes(FolderTreeNode node)
        {
            this.PopulateNode(node);

            foreach (TreeNode childNode in node.Nodes)
            {
                if (childNode is FolderTreeNode)
                {
                    this.PopulateNode((FolderTreeNode)childNode);
                }
            }
        }

        protected void LoadNodes()
        {
            // Set first, so a later OnLoad does not rebuild. UnloadNodes clears it again.
            this.nodesLoaded = true;

            // Keeps the checkbox-hiding rule from running while nodes are added one by one. It is
            // evaluated once by hideCheckboxIfOnlyOneNodePresent at the end.
            this.suppressHidingCheckbox = true;

            AccountManager am = Program.AccountManager;

            this.treeView.BeginUpdate();

            treeView.Nodes.Clear();

            loadRootCollection();

            // Fresh maps on every load. Nodes from a previous load are not looked up through them
            // any more.
            this.folderToNode = new Dictionary<Folder, FolderTreeNode>();
            this.accountToRootNode = new Dictionary<IAccount, RootFolderTreeNode>();
            this.categoryNameToNode = new Dictionary<string, List<CategorySpecialFolderTreeNode>>();

            // Each of these subscriptions has a matching removal in UnloadNodes.
            am.Accounts.CollectionChanged += this.Accounts_CollectionChanged;
            CommonSettings.ShowLocalFoldersChanged += this.CommonSettings_ShowLocalFoldersChanged;

            this.AttachCallbacks();
            // Special (search) nodes are added before the account folders, then local folders,
            // then archive folders.
            this.LoadSpecialNodes();

            foreach (IAccount account in am.Accounts)
            {
                this.LoadNodes(account, true);
            }

            if (CommonSettings.ShowLocalFolders)
            {
                this.AddLocalFolders();
            }

            if (this.showArchive)
            {
                this.AddArchiveFolders();
            }

            // The selection is restored only after all nodes exist, because the SelectedFolder
            // setter must find the folder's node.
            if (this.folderToSelect != null)
            {
                this.SelectedFolder = this.folderToSelect;
            }

            // An explicit folder list takes precedence. Saved path strings are resolved only when
            // no list was given.
            if (this.foldersToCheck != null)
            {
                this.CheckedFolders = this.foldersToCheck;
            }
            else if (this.checkedPaths.Count > 0)
            {
                this.LoadCheckedPaths();
            }

            this.suppressHidingCheckbox = false;

            hideCheckboxIfOnlyOneNodePresent();
            this.treeView.EndUpdate();
        }

        /// <summary>
        /// Hook for subclasses, called right after the tree is cleared and before the maps are
        /// recreated. The base does nothing.
        /// </summary>
        protected virtual void loadRootCollection()
        {
        }

        /// <summary>
        /// Counterpart hook, called last in UnloadNodes. The base does nothing.
        /// </summary>
        protected virtual void UnloadRootCollection()
        {
        }

        private void CommonSettings_ShowLocalFoldersChanged(object sender, EventArgs e)
        {
            if (CommonSettings.ShowLocalFolders)
            {
                this.AddLocalFolders();
            }
            else
            {
                // Passing false removes the nodes as well as the folder-cache subscriptions.
                this.RemoveLocalFolders(false);
            }
        }

        protected virtual void AddLocalFolders()
        {
            // Subscribes to the fallback mail account's folder cache so later local folder changes
            // reach the tree, then adds LocalFolders as a top-level node.
            MailAccount ma = Program.AccountManager.FallbackMailAccount;

            ma.FolderCache.NewFolder += this.folder_NewFolder;
            ma.FolderCache.RemoveFolder += this.folder_RemoveFolder;

            this.AddNodeSubfolder(null, Program.AccountManager.LocalFolders, false);
        }

        /// <summary>
        /// With onlyDetachCallbacks true, only the subscriptions are removed. UnloadNodes uses this
        /// because it clears every node itself.
        /// </summary>
        protected virtual void RemoveLocalFolders(bool onlyDetachCallbacks)
        {
            if (!onlyDetachCallbacks)
            {
                FolderTreeNode node;

                // If LocalFolders has its own node, removing it takes the whole subtree. Otherwise
                // its subfolders may sit in the tree as separate nodes, so each one found in
                // folderToNode is removed.
                if (this.folderToNode.TryGetValue(Program.AccountManager.LocalFolders, out node))
                {
                    this.RemoveNode(node);
                }
                else
                {
                    foreach (Folder localFolder in Program.AccountManager.LocalFolders.Subfolders)
                    {
                        if (this.folderToNode.TryGetValue(localFolder, out node))
                        {
                            this.RemoveNode(node);
                        }
                    }
                }
            }

            MailAccount ma = Program.AccountManager.FallbackMailAccount;

            ma.FolderCache.NewFolder -= this.folder_NewFolder;
            ma.FolderCache.RemoveFolder -= this.folder_RemoveFolder;
        }

        protected virtual void AddArchiveFolders()
        {
            Folder archiveFolders = Program.AccountManager.GetArchiveFolderRoot(false);

            // The archive root is added only if it or some descendant passes ShouldDisplayFolder.
            // Otherwise it would be an empty branch.
            if (archiveFolders != null && hasCompatibleFolder(archiveFolders))
            {
                this.AddNodeSubfolder(null, archiveFolders, false);
            }

            // Subscribed even when no node was added, so archive folders created later can still
            // appear.
            MailAccount archiveAccount = Program.AccountManager.ArchiveAccount;

            archiveAccount.FolderCache.NewFolder += this.folder_NewFolder;
            archiveAccount.FolderCache.RemoveFolder += this.folder_RemoveFolder;
        }

        /// <summary>
        /// Depth-first search that stops at the first displayable folder. For example, a root that
        /// is not displayable with a displayable grandchild returns true after descending two
        /// levels.
        /// </summary>
        protected bool hasCompatibleFolder(Folder folder)
        {
            if (ShouldDisplayFolder(folder))
            {
                return true;
            }

            foreach (Folder subfolder in folder.Subfolders)
            {
                if (hasCompatibleFolder(subfolder))
                {
                    return true;
                }
            }

            return false;
        }

        protected virtual void RemoveArchiveFolders(bool onlyDetachCallbacks)
        {
            if (!onlyDetachCallbacks)
            {
                Folder archiveFolders = Program.AccountManager.GetArchiveFolderRoot(false);

                FolderTreeNode node;

                // Only the archive root's node is removed, which takes its subtree with it.
                if (archiveFolders != null && this.folderToNode.TryGetValue(archiveFolders, out node))
                {
                    this.RemoveNode(node);
                }
            }

            MailAccount archiveAccount = Program.AccountManager.ArchiveAccount;

            archiveAccount.FolderCache.NewFolder -= this.folder_NewFolder;
            archiveAccount.FolderCache.RemoveFolder -= this.folder_RemoveFolder;
        }

        /// <summary>
        /// Adds one account's home-set folders and recurses into bound sub-accounts.
        /// registerCallbacks is true for a first load, and the same value is passed down the
        /// recursion.
        /// </summary>
        protected virtual void LoadNodes(IAccount account, bool registerCallbacks)
        {
            if (registerCallbacks)
            {
                account.Configuration.PropertyChanged += this.Configuration_PropertyChanged;
                account.OnlineChanged += this.account_OnlineChanged;
            }

            IBindingAccount binding = account as IBindingAccount;

            // Accounts whose binding form is a MailAccount add no folders here. Their folders come
            // through a sub-account, because getFolderAccount maps a POP3 sub-account to its
            // MailAccount when that uses a separate folder tree.
            if (!(binding is MailAccount))
            {
                IAccountWithFolder folderAccount = getFolderAccount(account);

                if (folderAccount != null)
                {
                    if (registerCallbacks)
                    {
                        folderAccount.SpecialFolderPathChanged += this.accountWithFolder_SpecialFolderPathChanged;
                        folderAccount.FolderCache.NewFolder += this.folder_NewFolder;
                        folderAccount.FolderCache.RemoveFolder += this.folder_RemoveFolder;
                    }

                    this.treeView.BeginUpdate();

                    foreach (Folder folder in GetAllHomeSets(folderAccount))
                    {
                        // Skips system folders of IIMAccount accounts and skips LocalFolders,
                        // which AddLocalFolders adds under its own setting.
                        if (((folder.Type & FolderType.System) == FolderType.None || !(folder.Account is IIMAccount)) && !object.Equals(folder, Program.AccountManager.LocalFolders))
                        {
                            AddNodeSubfolder(null, folder, false);
                        }
                    }

                    this.treeView.EndUpdate();
                }
            }

            if (binding != null)
            {
                foreach (IAccount subAccount in binding.Accounts)
                {
                    LoadNodes(subAccount, registerCallbacks);
                }

                // Subscribed even when registerCallbacks is false, so account additions and
                // removals inside the binding reach Accounts_CollectionChanged.
                binding.Accounts.CollectionChanged += this.Accounts_CollectionChanged;
            }
        }
        
        /// <summary>
        /// A POP3 account whose binding MailAccount uses a separate folder tree is represented by
        /// that MailAccount. Any other account is used as is, or gives null if it has no folders.
        /// </summary>
        private static IAccountWithFolder getFolderAccount(IAccount account)
        {
            if (account is RenriVel.Protocols.Pop3.Pop3Account)
            {
                MailAccount ma = (MailAccount)((IBindableAccount)account).BindingAccount;

                if (ma != null && ma.MailConfiguration.UseSeparateFolderTree)
                {
                    return ma;
                }
            }

            return account as IAccountWithFolder;
        }

        /// <summary>
        /// For a MailAccount with a separate folder tree, the three built-in configurations give
        /// null. Otherwise the first POP3 sub-account is returned, and the account itself if there
        /// is none. All other accounts return themselves.
        /// </summary>
        private static IAccount getNodeOnlineAccount(IAccount account)
        {
            MailAccount ma = account as MailAccount;

            if (ma != null && ma.MailConfiguration.UseSeparateFolderTree)
            {
                if (ma.Configuration.ConfigurationUID == "Local Folders" || ma.Configuration.ConfigurationUID == "Search Folders" || ma.Configuration.ConfigurationUID == "Archive")
                {
                    return null;
                }

                foreach (IAccount subAccount in ma.Accounts)
                {
                    if (subAccount is RenriVel.Protocols.Pop3.Pop3Account)
                    {
                        return subAccount;
                    }
                }
            }

            return account;
        }

        protected virtual void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only priority changes matter here, since they change sort order. The work is posted
            // to the UI thread because the event may come from another thread.
            if (e.PropertyName == "Priority")
            {
                this.SafeBeginInvoke(
                    (MethodInvoker)delegate
                        {
                            IAccountWithFolder account = Program.AccountManager.GetAccountById(((IAccountConfiguration) sender).ConfigurationUID) as IAccountWithFolder;

                            if (account != null)
                            {
                                account = getFolderAccount(account);

                                if (account != null)
                                {
                                    // Each home set's node is re-sorted. A sync-enabled folder
                                    // with no node of its own re-sorts the node of its nearest
                                    // displayed ancestor instead.
                                    foreach (Folder folder in GetAllHomeSets(account))
                                    {
                                        FolderTreeNode node = null;

                                        if (folderToNode.TryGetValue(folder, out node))
                                        {
                                            this.ResortNode(node);
                                        }
                                        else if ((folder.Flags & FolderFlags.SyncEnabled) != FolderFlags.None)
                                        {
                                            Folder ancestor = this.GetLogicalAncestor(folder);

                                            if (ancestor != null && folderToNode.TryGetValue(ancestor, out node))
                                            {
                                                this.ResortNode(node);
                                            }
                                        }
                                    }
                                }
                            }
                        });
            }
        }

        /// <summary>
        /// Only accounts whose root folder created a RootFolderTreeNode appear in
        /// accountToRootNode. Other accounts leave the tree unchanged.
        /// </summary>
        protected virtual void removeAccountNodes(IAccountWithFolder account)
        {
            RootFolderTreeNode rootFolderNode;

            if (this.accountToRootNode.TryGetValue(account, out rootFolderNode))
            {
                this.UnloadFolderNodes(new RootFolderTreeNode[] { rootFolderNode });
            }
        }

        protected virtual void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            this.SafeInvoke(
                (MethodInvoker)delegate
                    {
                        if (e.NewItems != null)
                        {
                            foreach (IAccount account in e.NewItems)
                            {
                                IAccountWithFolder folderAccount = getFolderAccount(account);

                                if (folderAccount != null)
                                {
                                    // Adding a displayable home set's path to expandPaths makes
                                    // CreateNodeForFolder skip the dummy placeholder for it, so
                                    // the new account's top nodes are built open.
                                    foreach (Folder folder in GetAllHomeSets(folderAccount))
                                    {
                                        if (this.ShouldDisplayFolder(folder) && !this.expandPaths.Contains(folder.Path))
                                        {
                                            this.expandPaths.Add(folder.Path);
                                        }
                                    }

                                    // The folder account from getFolderAccount is loaded, not the
                                    // raw added account, so a POP3 addition loads its
                                    // separate-tree MailAccount.
                                    this.LoadNodes(folderAccount, true);
                                }
                            }
                        }

                        if (e.OldItems != null)
                        {
                            // Notifications are suppressed while removed accounts' nodes go away,
                            // so no check or select events fire per node. OnFoldersReset is raised
                            // once afterwards.
                            this.BeginSupressFolderCheckSelect();
                            this.DetachAccountCallbacks(e.OldItems);

                            foreach (IAccount account in e.OldItems)
                            {
                                IAccountWithFolder folderAccount = getFolderAccount(account);

                                if (folderAccount != null)
                                {
                                    this.removeAccountNodes(folderAccount);
                                }
                            }

                            // If the selected folder belonged to a removed account, the selection
                            // falls back to the default folder.
                            if (this.SelectedFolder == null)
                            {
                                SelectDefaultFolder();
                            }

                            this.OnFoldersReset();
                            this.EndSupressFolderCheckSelect();
                        }
                    });
        }

        /// <summary>
        /// Removing and re-adding the node in its parent collection places it again after a change
        /// that affects its order. Scroll position, checked state and selection are captured first
        /// and restored, because the removal can change them. Suppression keeps these steps from
        /// raising folder check or select events.
        /// </summary>
        protected void ResortNode(FolderTreeNode node)
        {
            TreeNodeCollection parentNodes = (node.Parent == null ? this.treeView.Nodes : node.Parent.Nodes);
            TreeNode selectedNode = this.treeView.SelectedNode;

            this.BeginSupressFolderCheckSelect();
            this.treeView.BeginUpdate();

            Point pos = treeView.GetScrollPosition();

            bool check = node.Checked;

            parentNodes.Remove(node);
            parentNodes.Add(node);

            this.treeView.SetScrollPosition(pos);
            this.treeView.EndUpdate();

            // Checked state is written back only if it differs, to avoid a needless change on the
            // node.
            if (node.Checked != check)
            {
                node.Checked = check;
            }

            if (this.treeView.SelectedNode != selectedNode)
            {
                this.treeView.SelectedNode = selectedNode;
            }

            this.EndSupressFolderCheckSelect();
        }

        private void account_OnlineChanged(object sender, OnlineStatusEventArgs e)
        {
            this.SafeBeginInvoke(
                (MethodInvoker)delegate
                    {
                        // For each home set, the walk climbs from the folder itself to the first
                        // folder shown as a parent, and updates that folder's node.
                        IAccountWithFolder account = getFolderAccount((IAccount)sender);

                        if (account != null)
                        {
                            FolderTreeNode folderNode;

                            foreach (Folder folder in GetAllHomeSets(account))
                            {
                                folderNode = null;
                                Folder parent = folder;

                                while (parent != null && !this.ShouldShowAsParent(parent))
                                {
                                    parent = parent.ParentFolder;
                                }

                                if (parent != null && folderToNode.TryGetValue(parent, out folderNode))
                                {
                                    OfflineReason reason;
                                    bool online = ((IAccount)sender).GetOnlineState(out reason);

                                    // A warning shows only when offline while waiting for an auth
                                    // cookie or because of an unsupported version. Other offline
                                    // reasons and the online state clear it.
                                    folderNode.ShowWarning = (!online && (reason == OfflineReason.WaitingForAuthCookie || reason == OfflineReason.UnsupportedVersion));
                                    folderNode.ResetIcon(this);

                                    // When offline for any reason except waiting for an auth
                                    // cookie, a root node's stored connection exception is
                                    // cleared. For example, UnsupportedVersion shows the warning
                                    // and clears the exception, WaitingForAuthCookie shows the
                                    // warning but keeps it, and going online touches neither.
                                    if (reason != OfflineReason.WaitingForAuthCookie && !online)
                                    {
                                        if (folderNode is RootFolderTreeNode)
                                        {
                                            ((RootFolderTreeNode)folderNode).LastConnectionException = null;
                                        }
                                    }
                                }
                            }
                        }
                    });
        }

        protected virtual void accountWithFolder_SpecialFolderPathChanged(IAccount account, SpecialFolderType type, string oldPath, string newPath)
        {
            this.SafeBeginInvoke(
                (MethodInvoker)delegate
                    {
                        Folder folder;
                        FolderTreeNode folderNode;

                        // The folders at both the old and new paths are refreshed: icon, text
                        // reset to the display name, specialization reapplied, then a re-sort,
                        // since any of these may depend on the special-folder role.
                        if (oldPath != null)
                        {
                            folder = Program.AccountManager.GetFolder(oldPath);

                            if (folder != null && folderToNode.TryGetValue(folder, out folderNode))
                            {
                                folderNode.ResetIcon(this);
                                folderNode.Text = folderNode.OriginalDisplayName = folderNode.Folder.DisplayName;
                                this.SpecializeFolderNode(folderNode);
                                ResortNode(folderNode);
                            }
                        }

                        if (newPath != null)
                        {
                            folder = Program.AccountManager.GetFolder(newPath);

                            if (folder != null && folderToNode.TryGetValue(folder, out folderNode))
                            {
                                folderNode.ResetIcon(this);
                                folderNode.Text = folderNode.OriginalDisplayName = folderNode.Folder.DisplayName;
                                this.SpecializeFolderNode(folderNode);
                                ResortNode(folderNode);
                            }
                        }

                        // When a junk folder is first assigned (no old path), every category node
                        // has its Tag cleared and is specialized again.
                        if (type == SpecialFolderType.Junk && oldPath == null)
                        {
                            foreach (CategorySpecialFolderTreeNode node in this.categoryNameToNode.Values.SelectMany(l => l))
                            {
                                node.Tag = null;
                                this.SpecializeFolderNode(node);
                            }
                        }
                    });
        }

        /// <summary>
        /// By default the special nodes are just the search folder nodes. Subclasses may add more.
        /// </summary>
        protected virtual void LoadSpecialNodes()
        {
            LoadSearchNodes(false);
        }

        protected virtual void UnloadSpecialNodes()
        {
            UnloadSearchNodes(false);
        }

        protected void LoadSearchNodes(bool force)
        {
            // Search nodes appear only when an item type is set and search folders are enabled.
            // With force, the custom root is enabled first.
            if (this.SearchFolderItemType != ItemType.None && this.ShowSearchFolders)
            {
                this.TreeView.BeginUpdate();

                if (force)
                {
                    this.enableCustomRoot();
                }

                foreach (Folder folder in Program.AccountManager.GetSearchFolderRoot(this.SearchFolderItemType).Subfolders)
                {
                    enableCustomFolder(folder);
                }

                // The custom root is expanded only if its settings key was saved in expandPaths.
                string key = this.GetNodeSettingsKey(this.customRootNode);

                if (key != null && this.expandPaths != null)
                {
                    if (this.expandPaths.Contains(key))
                    {
                        this.customRootNode.Expand();
                    }
                }

                this.TreeView.EndUpdate();

                // Subscribed after the nodes exist, so search folders created later are also
                // shown.
                MailAccount ma = Program.AccountManager.SearchFolderAccount;

                ma.FolderCache.NewFolder += this.folder_NewFolder;
                ma.FolderCache.RemoveFolder += this.folder_RemoveFolder;
            }
        }

        /// <summary>
        /// With cleanUnload, nodes are removed one at a time. Otherwise only the references are
        /// dropped, which UnloadNodes relies on since it has already cleared the tree.
        /// </summary>
        protected void UnloadSearchNodes(bool cleanUnload)
        {
            if (cleanUnload)
            {
                this.TreeView.BeginUpdate();

                if (this.customRootNode != null)
                {
                    // A copy of the keys is iterated, so the loop is unaffected if
                    // disableCustomFolder changes customFolders.
                    foreach (Folder folder in new List<Folder>(this.customFolders.Keys))
                    {
                        disableCustomFolder(folder);
                    }

                    this.disableCustomRoot();
                }

                this.TreeView.EndUpdate();
            }

            this.customRootNode = null;
            this.customFolders.Clear();

            MailAccount ma = Program.AccountManager.SearchFolderAccount;

            ma.FolderCache.NewFolder -= this.folder_NewFolder;
            ma.FolderCache.RemoveFolder -= this.folder_RemoveFolder;
        }

        public void LoadCheckedPaths()
        {
            // Does nothing before the first LoadNodes, since folderToNode is still null.
            if (this.folderToNode == null)
            {
                return;
            }

            List<Folder> folders = new List<Folder>(this.checkedPaths.Count);

            foreach (string path in this.checkedPaths)
            {
                Folder folder = Program.AccountManager.GetFolder(path);

                if (folder == null)
                {
                    // A path the account manager cannot resolve is matched against the paths of
                    // folders already in the tree. Paths matched by neither are dropped.
                    folder = this.folderToNode.Keys.FirstOrDefault(x => path.Equals(x.Path));
                }

                if (folder != null)
                {
                    folders.Add(folder);
                }
            }

            this.CheckedFolders = folders;
        }

        /// <summary>
        /// Mirrors the subscriptions made in LoadNodes for an account and recurses into bound
        /// sub-accounts. Removing a handler that was never added has no effect.
        /// </summary>
        protected void DetachAccountCallbacks<TItem>(IEnumerable<TItem> accounts) where TItem: IAccount
        {
            foreach (TItem a in accounts)
            {
                IAccount account = a;

                account.Configuration.PropertyChanged -= this.Configuration_PropertyChanged;
                account.OnlineChanged -= this.account_OnlineChanged;

                IBindingAccount binding = account as IBindingAccount;

                if (binding != null)
                {
                    binding.Accounts.CollectionChanged -= this.Accounts_CollectionChanged;
                    this.DetachAccountCallbacks(binding.Accounts);
                }

                IAccountWithFolder folderAccount = getFolderAccount(account);

                if (folderAccount != null)
                {
                    folderAccount.SpecialFolderPathChanged -= this.accountWithFolder_SpecialFolderPathChanged;
                    folderAccount.FolderCache.NewFolder -= this.folder_NewFolder;
                    folderAccount.FolderCache.RemoveFolder -= this.folder_RemoveFolder;
                }
            }
        }

        protected virtual void UnloadNodes()
        {
            // Returns at once unless a load has run, so repeated calls are harmless.
            if (!this.nodesLoaded)
            {
                return;
            }

            this.nodesLoaded = false;

            AccountManager am = Program.AccountManager;

            am.Accounts.CollectionChanged -= this.Accounts_CollectionChanged;
            CommonSettings.ShowLocalFoldersChanged -= this.CommonSettings_ShowLocalFoldersChanged;

            // Only the subscriptions are removed here (true), because the nodes go away with the
            // Clear below.
            if (this.ShowArchive)
            {
                this.RemoveArchiveFolders(true);
            }

            if (CommonSettings.ShowLocalFolders)
            {
                this.RemoveLocalFolders(true);
            }

            this.DetachAccountCallbacks(am.Accounts);
            this.DetachCallbacks();

            if (this.folderToNode != null)
            {
                // Every folder in the map got a PropertyChanged handler in CreateNodeForFolder, so
                // each is removed here.
                foreach (Folder folder in this.folderToNode.Keys)
                {
                    folder.PropertyChanged -= this.folder_PropertyChanged;
                }
            }

            // Uncheck and deselect notifications are raised before the nodes are cleared, so
            // listeners see the folders leave.
            this.beforeRemove(this.treeView.Nodes);
            this.treeView.Nodes.Clear();
            this.UnloadSpecialNodes();
            this.UnloadRootCollection();
        }

        protected virtual void ReloadNodes()
        {
            // Skipped while disposing, since a reload would subscribe to events again on a control
            // that is going away.
            if (!this.Disposing && !this.IsDisposed)
            {
                this.UnloadNodes();
                this.LoadNodes();
            }
        }

        /// <summary>
        /// Chooses the node kind in order: a folder with a category name becomes a category node, a
        /// root-type folder becomes a root node with one extra priority, and the archive root gets
        /// one extra priority. The node is registered in folderToNode and specialized.
        /// </summary>
        private FolderTreeNode CreateNodeForFolder(Folder folder, bool missingParentAddition)
        {
            FolderTreeNode node;

            string categoryName;

            if ((categoryName = folder.AssociatedCategoryName) != null)
            {
                node = new CategorySpecialFolderTreeNode(this, folder);

                this.AddCategoryNameToNode(categoryName, (CategorySpecialFolderTreeNode)node);
            }
            else if ((folder.Type & FolderType.Root) != FolderType.None)
            {
                node = new RootFolderTreeNode(this, folder);
                node.Priority++;

                if (folder.Account != null)
                {
                    // Dictionary Add throws if this account already has a root node in the current
                    // load.
                    this.accountToRootNode.Add(folder.Account, (RootFolderTreeNode)node);
                }
            }
            else if (folder == Program.AccountManager.GetArchiveFolderRoot(false))
            {
                node = new FolderTreeNode(this, folder);
                node.Priority++;
            }
            else
            {
                node = new FolderTreeNode(this, folder);
            }

            this.folderToNode[folder] = node;
            this.SpecializeFolderNode(node);

            // A placeholder child marked "dummy" makes the node expandable without loading its
            // subfolders. It is skipped for paths saved as expanded, for missing-parent additions,
            // and for folders without subfolders.
            if (!this.expandPaths.Contains(folder.Path) && !missingParentAddition && folder.HasSubfolders)
            {
                TreeNode dummyNode = new TreeNode();

                dummyNode.Tag = "dummy";

                node.hasDummyChildren = true;
                node.Nodes.Add(dummyNode);
            }

            // This handler is removed for every mapped folder in UnloadNodes.
            folder.PropertyChanged += this.folder_PropertyChanged;

            return node;
        }

        /// <summary>
        /// For a non-root folder, returns the nearest ancestor shown as a parent, or null if there
        /// is none. For a root folder bound to a non-MailAccount binding account with folders,
        /// returns that binding's first root home set. Otherwise returns null.
        /// </summary>
        protected Folder GetLogicalAncestor(Folder folder)
        {
            if ((folder.Type & FolderType.Root) == FolderType.None)
            {
                Folder parent = folder.ParentFolder;

                while (parent != null && !ShouldShowAsParent(parent))
                {
                    parent = parent.ParentFolder;
                }

                return parent;
            }
            else
            {
                IBindableAccount binding = folder.Account as IBindableAccount;

                if (binding != null && !(binding.BindingAccount is MailAccount))
                {
                    IAccountWithFolder accountWithFolder = binding.BindingAccount as IAccountWithFolder;

                    if (accountWithFolder != null)
                    {
                        return accountWithFolder.GetHomeSet(FolderType.Root).First();
                    }
                }
            }

            return null;
        }

        protected void RefreshVisibility(FolderTreeNode node)
        {
            // The flag guards against re-entry while the node is checked. The moves are posted
            // through SafeBeginInvoke, so they run after the flag is reset.
            if (this.refreshingVisibility)
                return;

            this.refreshingVisibility = true;
            RootFolderTreeNode rootFolderNode;
            bool shouldHide;
            MoreLessTreeNode moreLessNode;
            rootFolderNode = node.Parent as RootFolderTreeNode;

            // A hidden node's parent is the MoreLess node, so the root is one level further up.
            if (rootFolderNode == null && node.Parent is MoreLessTreeNode)
            {
                rootFolderNode = node.Parent.Parent as RootFolderTreeNode;
            }

            if (rootFolderNode != null)
            {
                shouldHide = this.ShouldHide(node.Folder);
                moreLessNode = rootFolderNode.LastNode as MoreLessTreeNode;

                // A node counts as hidden when it sits inside the root's last-child MoreLess node.
                bool hidden = (moreLessNode != null && moreLessNode.Nodes.Contains(node));

                if (shouldHide != hidden)
                {
                    this.treeView.SafeBeginInvoke(
                        (MethodInvoker)delegate
                            {
                                if (shouldHide)
                                {
                                    // The MoreLess node is created on demand as the root's last
                                    // child and holds every hidden folder.
                                    if (moreLessNode == null)
                                    {
                                        moreLessNode = new MoreLessTreeNode();
                                        moreLessNode.LessText = CommonStrings.GetString("hide");
                                        moreLessNode.MoreText = CommonStrings.GetString("display_all");

                                        rootFolderNode.Nodes.Add(moreLessNode);
                                    }

                                    moreLessNode.Nodes.Add(node);
                                }
                                else
                                {
                                    // Showing one node moves all hidden nodes back under the root
                                    // through a temporary collection. The loops rely on Add taking
                                    // each node out of its previous collection.
                                    TreeNodeCollection clonedNodes = new TreeNodeCollection(rootFolderNode);

                                    while (moreLessNode.Nodes.Count > 0)
                                    {
                                        clonedNodes.Add(moreLessNode.Nodes[0]);
                                    }

                                    while (clonedNodes.Count > 0)
                                    {
                                        rootFolderNode.Nodes.Add(clonedNodes[0]);
                                    }

                                    // The emptied MoreLess node is removed so no empty toggle
                                    // stays under the root.
                                    if (moreLessNode.Nodes.Count == 0)
                                    {
                                        rootFolderNode.Nodes.Remove(moreLessNode);
                                    }
                                }
                            });
                }
            }

            this.refreshingVisibility = false;
        }
    }
}
