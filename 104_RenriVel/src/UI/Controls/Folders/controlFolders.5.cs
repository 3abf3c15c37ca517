/*
 * Builds and tears down the folder control's tree: account home folders, the archive, local
 * folders, search folders and account-group nodes. Each load step attaches handlers to folder
 * caches, configurations or collections, and the matching unload step detaches the same handlers.
 * LoadNodes either builds a tree of mail-account roots that recurses through binding accounts, or
 * places each home-set folder under a data-file root, a group node or the root collection.
 * AddNodeSubfolder is the central insertion routine used by every path. It skips folders already
 * in folderToNode, inserts missing logical ancestors first, parks hidden folders under a root's
 * MoreLessTreeNode, and expands nodes whose path is saved in expandPaths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Net;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.UI.Forms;
using RenriVel.Common.UI;
using RenriVel.Logging;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Attachments;
using NotifyCollectionChangedAction = System.Collections.Specialized.NotifyCollectionChangedAction;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Represents a control that is used in the main application to manage folders
	/// </summary>
	public partial class controlFolders : ControlFoldersBase
	{
        /// <summary>
        /// When the local-folders root itself has no node, its direct subfolders are looked up and
        /// removed one by one, because they may have been added without their parent.
        /// </summary>
        protected override void RemoveLocalFolders(bool onlyDetachCallbacks)
        {
            if (!onlyDetachCallbacks)
            {
                if (folderToNode.TryGetValue(Program.AccountManager.LocalFolders, out FolderTreeNode? node))
                    RemoveNode(node);
                else
                {
                    foreach (var created in Program.AccountManager.LocalFolders.Subfolders)
                    {
                        if (folderToNode.TryGetValue(created, out node))
                            RemoveNode(node);
                    }
                }
            }
            // The fallback account's handlers are detached in both modes, so a callbacks-only
            // unload still stops folder-cache and configuration events reaching this control.
            var acc = Program.AccountManager.FallbackMailAccount;
            acc.FolderCache.NewFolder -= folder_NewFolder;
            acc.FolderCache.RemoveFolder -= folder_RemoveFolder;
            acc.Configuration.PropertyChanged -= AccountConfigurationChanged;
        }

		/// <summary>
		/// The archive root is added only if it or some descendant would be displayed, so no empty
		/// root appears. The three handlers are attached even when there is no root, and
		/// RemoveArchiveFolders detaches exactly these three.
		/// </summary>
		protected virtual void AddArchiveFolders()
		{
			var archive = Program.AccountManager.GetArchiveFolderRoot(false);
			if (archive != null && hasCompatibleFolder(archive))
                AddNodeSubfolder(null, archive, false);

            var account = Program.AccountManager.ArchiveAccount;
            account.FolderCache.NewFolder += folder_NewFolder;
            account.FolderCache.RemoveFolder += folder_RemoveFolder;
			account.FolderCache.AllItemFolder.MailItems.RefreshItems += archive_RefreshItem;
		}

		/// <summary>
		/// Depth-first search that stops at the first displayable folder. Example: the root fails,
		/// its first child fails and a grandchild passes, so the result is true after checking
		/// three folders.
		/// </summary>
		protected bool hasCompatibleFolder(Folder folder)
		{
			if (ShouldDisplayFolder(folder))
				return true;

			foreach (var subfolder in folder.Subfolders)
			{
				if(hasCompatibleFolder(subfolder))
					return true;
			}
			return false;
		}

		protected virtual void RemoveArchiveFolders(bool onlyDetachCallbacks)
		{
			// Node removal happens only on a full unload. Callback detachment below always runs.
			if (!onlyDetachCallbacks)
			{
				var arvhive = Program.AccountManager.GetArchiveFolderRoot(false);
				if (arvhive is not null && folderToNode.TryGetValue(arvhive, out FolderTreeNode? foldernode) && foldernode is not null)
					RemoveNode(foldernode);
			}
			var account = Program.AccountManager.ArchiveAccount;
			account.FolderCache.NewFolder -= folder_NewFolder;
			account.FolderCache.RemoveFolder -= folder_RemoveFolder;
			account.FolderCache.AllItemFolder.MailItems.RefreshItems -= archive_RefreshItem;
		}

		/// <summary>
		/// When archived items change their "folder" property and one now sits in the archive trash
		/// folder, which has no node yet, a NewFolderEvent for that trash folder is queued on the
		/// tree view's thread so the folder shows up.
		/// </summary>
		private void archive_RefreshItem(object? sender, ItemPropertyChangedEventArgs<MailItem> e)
		{
			var account = Program.AccountManager.ArchiveAccount;
			var trashFolder = account.GetSpecialFolder(SpecialFolderType.Trash, true);
			if (e.PropertyNames.Contains("folder") && 
				trashFolder != null &&
				!folderToNode.TryGetValue(trashFolder, out _) && 
				e.Items.Any(i => i.Folder.Equals(trashFolder)))
				Marshalling.SafeBeginInvoke(treeView, () => NewFolderEvent(sender, new FolderEventArgs(trashFolder)));
		}

		/// <summary>
		/// Lazily yields the account's home set for all folder types. Null entries are passed
		/// through unchanged.
		/// </summary>
		protected IEnumerable<Folder?> GetAllHomeSets(IAccountWithFolder account)
		{
            foreach (var folder in account.GetHomeSet(FolderType.All))
                yield return folder;
        }

		/// <summary>
		/// In mail-account-tree mode, only the account's own subtree is added under its binding
		/// parent or group. The method then returns early and skips base.LoadNodes. Non-mail
		/// accounts with folders get their home folders added inside one BeginUpdate/EndUpdate
		/// pair. MailAccount instances go straight to the base implementation.
		/// </summary>
		protected override void LoadNodes(IAccount account, bool initialLoad)
        {
            if (ShowOnlyMailAccountTreeNodes)
            {
                LoadMailAccountTreeNode(account, GetMailAccountTreeParentNode(account));
                hideCheckboxIfOnlyOneNodePresent();
                return;
            }

            account.OnlineChanged += account_OnlineChanged;

            if (account is not MailAccount)
            {
                IAccountWithFolder? folderAccount = getFolderAccount(account);
                if (folderAccount is not null)
                {
                    folderAccount.SpecialFolderPathChanged += accountWithFolder_SpecialFolderPathChanged;
                    folderAccount.HomeSetChanged += AccountWithFolder_HomeSetChanged;

                    folderAccount.FolderCache.NewFolder += folder_NewFolder;
                    folderAccount.FolderCache.RemoveFolder += folder_RemoveFolder;

                    TreeView.BeginUpdate();

                    foreach (Folder? homeFolder in GetAllHomeSets(folderAccount))
                    {
                        // The local-folders root is skipped here; RemoveLocalFolders removes it
                        // through its own path.
                        if (!Equals(homeFolder, Program.AccountManager.LocalFolders))
                            LoadAccountHomeFolder(account, homeFolder);
                    }

                    TreeView.EndUpdate();
                }
            }

            base.LoadNodes(account, initialLoad);
            hideCheckboxIfOnlyOneNodePresent();
        }

        /// <summary>
        /// Recursive. The account's tree root folder is added under parentNode. Binding children
        /// are then loaded beneath that new root node if it was created, otherwise beneath the same
        /// parent. Read-only synchronizable children are skipped unless ShowReadonlyFolders is set.
        /// </summary>
        private void LoadMailAccountTreeNode(IAccount account, TreeNode? parentNode)
        {
            account.Configuration.PropertyChanged += AccountConfigurationChanged;
            account.OnlineChanged += account_OnlineChanged;
            var newParentNode = parentNode;
            var rootFolder = GetMailAccountTreeRootFolder(account);
            if (rootFolder is not null)
            {
                AddNodeSubfolder(parentNode, rootFolder, false);
                if (folderToNode.TryGetValue(rootFolder, out FolderTreeNode? parent))
                    newParentNode = parent;
            }
            if (account is not IBindingAccount bindingAccount)
                return;
            foreach (var child in bindingAccount.Accounts)
            {
                if (child is not ISynchronizableAccount sync ||
                    (sync.IsReadOnly == false || ShowReadonlyFolders))
                    LoadMailAccountTreeNode(child, newParentNode);
            }
            // Subscribed only after the existing children have been loaded, so later additions and
            // removals arrive through Accounts_CollectionChanged.
            bindingAccount.Accounts.CollectionChanged += Accounts_CollectionChanged;
        }
        /// <summary>
        /// Prefers the AccountRoot special folder, then the first Root-type folder in the mail home
        /// set. Returns null when there is no tree account, it has no folders, or accountPredicate
        /// rejects it.
        /// </summary>
        private Folder? GetMailAccountTreeRootFolder(IAccount account)
        {
            var rootAccount = GetMailAccountTreeAccount(account) as IAccountWithFolder;
            if (rootAccount == null)
                return null;
            if (accountPredicate != null && !accountPredicate(rootAccount))
                return null;
            // The false argument here and the FolderType.Mail home set mean only existing mail
            // folders are considered.
            return rootAccount.GetSpecialFolder(SpecialFolderType.AccountRoot, false) ?? rootAccount.GetHomeSet(FolderType.Mail).FirstOrDefault(folder => folder.Type == FolderType.Root);
        }
        private bool IsMailAccountTreeRootFolder(Folder folder)
        {
            return folder.Type == FolderType.Root && IsMailAccountTreeAccount(folder.Account);
        }
        private bool IsMailAccountTreeAccount(IAccount? account)
        {
            var mailAccount = GetMailAccountTreeAccount(account);
            if (mailAccount == null)
                return false;
            if (accountPredicate != null && !accountPredicate(mailAccount))
                return false;
            return true;
        }
        /// <summary>
        /// The fallback account, synchronizable mail accounts and data-file accounts are their own
        /// tree account. Every other account is mapped through GetPop3SeparateFolderTreeRoot.
        /// </summary>
        private static IAccount? GetMailAccountTreeAccount(IAccount? account)
        {
            if (account == Program.AccountManager.FallbackMailAccount)
                return account;
            if (account is ISynchronizableMailAccount || account is DataFileAccount)
                return account;
            return account.GetPop3SeparateFolderTreeRoot();
        }
        /// <summary>
        /// Walks up the binding chain, stopping at the AccountManager, and returns the nearest
        /// parent that already has a root node. Otherwise it returns the group node of the root
        /// account's group. Null means the node belongs in the root collection.
        /// </summary>
        private TreeNode? GetMailAccountTreeParentNode(IAccount account)
        {
            for (var parent = GetBindingParentAccount(account); parent != null && parent is not AccountManager; parent = GetBindingParentAccount(parent))
            {
                if (accountToRootNode.TryGetValue(parent, out RootFolderTreeNode? result))
                    return result;
            }
            var accountGroup = account.GetRootAccount().Configuration.AccountGroup;
            if (accountGroup != null && accountGroupToNode.TryGetValue(accountGroup, out AccountGroupTreeNode? groupNode))
                return groupNode;
            return null;
        }
        private static IBindingAccount? GetBindingParentAccount(IAccount account)
        {
            if (account is not IBindableAccount bindableAccount)
                return null;
            return bindableAccount.BindingAccount;
        }

        /// <summary>
        /// Chooses the parent node. Data-file accounts go under the data-file root and grouped
        /// accounts under their group node; anything else goes to the root collection (null).
        /// </summary>
        protected virtual void LoadAccountHomeFolder(IAccount account, Folder homeFolder)
        {
            TreeNode? parentNode = null;
            var rootAccount = account.GetRootAccount();
            if (account is DataFileAccount)
                parentNode = EnsureDataFileRootNode();
            else if (rootAccount.Configuration.AccountGroup != null && accountGroupToNode.TryGetValue(rootAccount.Configuration.AccountGroup, out AccountGroupTreeNode? accountGroup))
                parentNode = accountGroup;
            else if (account is ImapAccount imapAccount && imapAccount.BindingAccount is ImapAccount bindingImapAccount && bindingImapAccount.GetHomeSet(FolderType.Mail).FirstOrDefault() != null)
                expandPaths.Remove(homeFolder!.Path!);
            var nodeFolderToLoad = GetAccountFolderNodeToLoad(homeFolder);
            AddNodeSubfolder(parentNode, nodeFolderToLoad, false);
            // With showAllCompatibleAccounts, an account supporting the default item type also
            // gets its logical ancestor added as a missing-parent node when that node is not
            // already present.
            if (showAllCompatibleAccounts && account.SupportsItemType((ItemType)DefaultFolderType))
            {
				Folder? ancestor = GetLogicalAncestor(homeFolder);
				if (ancestor is not null )
				{
					if(!folderToNode.ContainsKey(ancestor))
                        AddNodeSubfolder(parentNode, ancestor, true);
                }
            }
        }

        /// <summary>
        /// In account-only mode the logical ancestor stands in for the home folder, falling back to
        /// the home folder when there is none.
        /// </summary>
        private Folder GetAccountFolderNodeToLoad(Folder homeFolder)
        {
            if (!ShowOnlyAccountNodes)
                return homeFolder;
            return GetLogicalAncestor(homeFolder) ?? homeFolder;
        }

		/// <summary>
		/// Visits every ItemType value and keeps only single-bit values included in
		/// SearchFolderItemType. For each kept type, it enables the search folders under that
		/// type's search root.
		/// </summary>
		protected void LoadSearchNodes()
		{
			// Example: 4 & 3 is 0, so 4 passes; 6 & 5 is 4, so combined flag values are skipped.
			// Zero also passes this test, which is why the loop checks mask != 0 separately.
			static bool IsPowerOfTwo(int x) => (x & (x - 1)) == 0;

			if (SearchFolderItemType != ItemType.None && ShowSearchFolders)
				{
					TreeView.BeginUpdate();
					if (!HideCustomRootIfNoSearchFolder)
						enableSearchRoot();
					foreach (var itemType in (ItemType[]) Enum.GetValues(typeof(ItemType)))
					{
						int mask = (int) itemType;
                        if (mask != 0 && IsPowerOfTwo(mask) && SearchFolderItemType.HasFlag(itemType))
						{
							var root = Program.AccountManager.GetSearchFolderRoot(itemType);
							foreach (var subfolder in root.Subfolders)
							{
								enableSearchFolder(subfolder);
							}
						}
					}

                    // The search root is expanded only if its settings key was saved in
                    // expandPaths.
                    string? localName = GetNodeSettingsKey(searchRootNode);
                    if (localName != null && expandPaths is not null && expandPaths.Contains(localName))
						searchRootNode?.Expand();
					TreeView.EndUpdate();

					var account = Program.AccountManager.SearchFolderAccount;
					account.FolderCache.NewFolder += folder_NewFolder;
					account.FolderCache.RemoveFolder += folder_RemoveFolder;
				}
		}
		/// <summary>
		/// Works through a snapshot of the search-folder keys, so the dictionary is not enumerated
		/// while folders are disabled. The search root node is removed only on a full unload. The
		/// root reference and the dictionary are reset in both modes, with the dictionary cleared
		/// under searchFoldersLock.
		/// </summary>
		protected void UnloadSearchNodes(bool onlyDetachCallbacks)
		{
			TreeView.BeginUpdate();
			if (searchRootNode != null)
			{
				foreach (var searchFolder in new List<Folder>(this.searchFolders.Keys))
					disableSearchFolder(searchFolder);

				if (!onlyDetachCallbacks)
					disableSearchRoot();
			}
			TreeView.EndUpdate();

			searchRootNode = null;
			using (searchFoldersLock.EnterScope())
			{
				this.searchFolders.Clear();
			}
			var account = Program.AccountManager.SearchFolderAccount;
			account.FolderCache.NewFolder -= folder_NewFolder;
			account.FolderCache.RemoveFolder -= folder_RemoveFolder;
		}


		/// <summary>
		/// Groups get priorities 1, 2, 3 and so on, in the order of the AccountGroups collection.
		/// </summary>
		private void LoadAccountGroupNodes()
		{
			int priority = 1;

			foreach (var groupName in Program.AccountManager.AccountGroups)
				AddAccountGroupNode(groupName, priority++);

			Program.AccountManager.AccountGroups.CollectionChanged += AccountGroups_CollectionChanged;
		}

		private void UnloadAccountGroupNodes()
		{
			foreach (var groupNode in accountGroupToNode.Values)
				groupNode.Deactivate();

			Program.AccountManager.AccountGroups.CollectionChanged -= AccountGroups_CollectionChanged;
		}

		private void AddAccountGroupNode(string groupName, int priority)
		{
			var groupNode = new AccountGroupTreeNode(this, DefaultFolderType, groupName);
			groupNode.Priority = priority;
			groupNode.Activate();

			accountGroupToNode[groupName] = groupNode;

			RootCollection.Add(groupNode);
		}

		/// <summary>
		/// Additions take their priority from the current number of group nodes. Removals
		/// deactivate the group node and take it out of the root collection. Only single-item
		/// replacements are handled as renames.
		/// </summary>
		private void AccountGroups_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
			{
				foreach (string groupName in e.NewItems)
					AddAccountGroupNode(groupName, accountGroupToNode.Count);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
			{
				foreach (string groupName in e.OldItems)
				{
					if (accountGroupToNode.TryGetValue(groupName, out AccountGroupTreeNode? groupNode))
					{
						groupNode.Deactivate();
						RootCollection.Remove(groupNode);
					}
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Replace && e.OldItems != null && e.NewItems != null && e.OldItems.Count == 1 && e.NewItems.Count == 1)
			{
				if (e.OldItems[0] is not string oldName || e.NewItems[0] is not string newName)
					return;
				if (!accountGroupToNode.TryGetValue(oldName, out AccountGroupTreeNode? groupNode))
					return;
				// The same node is re-keyed under the new name, so its children stay attached.
				groupNode.Text = newName;
				accountGroupToNode[newName] = groupNode;
				accountGroupToNode.Remove(oldName);

				// Every root folder node, whether in a group or at top level, is regrouped by its
				// account's current group. ToList takes a snapshot first because the loop removes
				// and re-adds nodes in these same collections.
				foreach (var node in accountGroupToNode.Values.SelectMany(g => g.Nodes).Concat(RootCollection).OfType<RootFolderTreeNode>().ToList())
				{
					var accountGroup = node.Account.GetRootAccount().Configuration.AccountGroup;
					node.Remove();
					if (accountGroup != null && accountGroupToNode.TryGetValue(accountGroup, out AccountGroupTreeNode? parent))
						parent.Nodes.Add(node);
					else
						RootCollection.Add(node);
				}
			}
		}
		/// <summary>
		/// Each saved path is resolved through the account manager first, then by matching Path
		/// against folders already in the tree. Paths that resolve to nothing are dropped, and the
		/// resolved folders are assigned to CheckedFolders in the same order.
		/// </summary>
		public void LoadCheckedPaths()
		{
			if (folderToNode is null)
				return;

			var folders = new List<Folder>(checkedPaths.Count);

			foreach (var path in checkedPaths)
			{
				var folder = Program.AccountManager.GetFolder(path);
				if (folder is null)
					folder = folderToNode.Keys.FirstOrDefault(x => path.Equals(x.Path));

				if (folder is not null)
					folders.Add(folder);
			}
			CheckedFolders = folders;
		}

        /// <summary>
        /// After the base unload, archive handlers are detached (callbacks only) and property
        /// handlers are removed from every folder in the tree. Progress indicators are then hidden,
        /// beforeRemove runs over the tree's nodes, and finally the root collection is unloaded.
        /// </summary>
        protected override void UnloadNodesInternal(bool onlyDetachCallbacks)
        {
            base.UnloadNodesInternal(onlyDetachCallbacks);

            if (ShowArchive && !ShowOnlyMailAccountTreeNodes)
                RemoveArchiveFolders(true);
            if (folderToNode != null)
                foreach (var folder in folderToNode.Keys)
                        folder.PropertyChanged -= folder_PropertyChanged;

            foreach (var root in accountToRootNode.Values)
                HideProgressIndicator(root);
            
            beforeRemove(treeView.Nodes);
            UnloadRootCollection(onlyDetachCallbacks);
        }

        /// <summary>
        /// Returns the last MoreLessTreeNode child of parentNode. When none exists, it returns
        /// null, or creates and appends one if create is true.
        /// </summary>
        private MoreLessTreeNode? GetMoreLessNode(TreeNode parentNode, bool create = false)
        {
            if (parentNode.Nodes.LastOrDefault(n => n is MoreLessTreeNode) is not MoreLessTreeNode result)
            {
                if (create == false)
                    return null;
                result = new(this);
                parentNode.Nodes.Add(result);
            }
            return result;
        }
        private void CommonSettings_AlwaysShowAllFoldersChanged(object? sender, EventArgs e)
        {
            // The reload is marshalled to this control's thread.
            Marshalling.SafeBeginInvoke(this, ReloadNodes);
        }
        /// <summary>
        /// The refreshingVisibility flag blocks re-entrant calls. Only folders sitting directly
        /// under a root node, or inside that root's MoreLess node, are considered. The node is
        /// moved only when its hide state disagrees with where it currently sits.
        /// </summary>
        protected void RefreshVisibility(FolderTreeNode node, bool fromNodeSelecting = false)
        {
            if (refreshingVisibility)
                return;
            refreshingVisibility = true;
            var rootFolderNode = node.Parent as RootFolderTreeNode;
            if (rootFolderNode == null && node.Parent is MoreLessTreeNode)
                rootFolderNode = node.Parent.Parent as RootFolderTreeNode;
            if (rootFolderNode is not null)
            {
                bool shouldHide = ShouldHide(node.Folder);
                bool inMoreLessNode = node.Parent is MoreLessTreeNode;
                if (shouldHide != inMoreLessNode)
                {
                    Marshalling.SafeBeginInvoke(treeView, () =>
                    {
                        treeView.BeginUpdate();
                        var lastSelectedNode = treeView.SelectedNode;
                        MoreLessTreeNode moreLessNode = GetMoreLessNode(rootFolderNode, true)!;
                        // A selected node that becomes hidden expands the MoreLess node so the
                        // selection stays visible. A node that becomes visible again is moved back
                        // to the root, and an emptied MoreLess node is removed.
                        if (shouldHide)
                        {
                            rootFolderNode.Nodes.Remove(node);
                            moreLessNode.Nodes.Add(node);
                            if (treeView.SelectedNode == node)
                                moreLessNode.Expand();
                        }
                        else
                        {
                            moreLessNode.Nodes.Remove(node);
                            rootFolderNode.Nodes.Add(node);
                            if (moreLessNode.Nodes.Count == 0)
                                rootFolderNode.Nodes.Remove(moreLessNode);
                        }
                        // The previous selection is restored after the move, except when the call
                        // came from node selection or the previous selection was the MoreLess
                        // node.
                        if (!fromNodeSelecting && treeView.SelectedNode != lastSelectedNode && lastSelectedNode != moreLessNode)
                            treeView.SelectedNode = lastSelectedNode;
                        treeView.EndUpdate();
                    });
                }
            }
            refreshingVisibility = false;
        }
        protected override void AddNodeSubfolder(TreeNode? parentNode, Folder subfolder, bool missingParentAddition)
        {
            if (subfolder is null) return;
            
            if (folderToNode.ContainsKey(subfolder))
                return;

            // The non-short-circuit | means ShouldDisplayFolder is always evaluated.
            // Missing-parent nodes are added even when they would not otherwise display.
            if (ShouldDisplayFolder(subfolder) | missingParentAddition)
            {
                var logicalAncestor = ShowOnlyMailAccountTreeNodes ? null : GetLogicalAncestor(subfolder);
                
                if (logicalAncestor is not null)
				{
                    if (parentNode is null && folderToNode.TryGetValue(logicalAncestor, out FolderTreeNode? ancestorNode))
                        parentNode = ancestorNode;
					// The logical ancestor is inserted first if there is no parent yet, the given
					// parent is a different folder, or the parent is a group node. The ancestor is
					// placed under the group, if any, and the recursive call must create its node
					// because it is then read back from folderToNode.
					if (parentNode is null || (parentNode is FolderTreeNode fnode && !fnode.Folder.Equals(logicalAncestor)) || parentNode is AccountGroupTreeNode)
					{
                        AccountGroupTreeNode? group = parentNode as AccountGroupTreeNode;
                        AddNodeSubfolder(group, logicalAncestor, true);
						parentNode = folderToNode[logicalAncestor];
					}
				}

                var node = CreateNodeForFolder(subfolder, missingParentAddition);

                // A null parent means a top-level node. A folder that should be hidden directly
                // under a root folder node goes into that root's MoreLess node instead.
                if (parentNode == null)
                    RootCollection.Add(node);
                else if (parentNode is not RootFolderTreeNode || !ShouldHide(subfolder))
                    parentNode.Nodes.Add(node);
                else
                    GetMoreLessNode(parentNode, true)!.Nodes.Add(node);

                // A saved expanded path causes the children to be loaded eagerly before expanding.
                // Missing-parent nodes and mail-account-tree mode skip the child loading.
                if (expandPaths.Contains(subfolder!.Path!))
                {
                    if (!missingParentAddition && !ShowOnlyMailAccountTreeNodes)
                    {
                        foreach (var child in subfolder.Subfolders)
                            AddNodeSubfolder(node, child, false);
                    }
                    node.Expand();
                }
            }
            else if (ShouldTraverseSubfolders(subfolder))
            {
                foreach (var child in subfolder.Subfolders)
                    AddNodeSubfolder(parentNode, child, false);
            }

            // The parent is expanded if its own path was saved, since it may have just received
            // its first child.
            if (parentNode is FolderTreeNode ftn)
            {
                if (ftn.Folder is not null && ftn.Folder.Path is not null && expandPaths.Contains(ftn.Folder.Path))
                    Marshalling.SafeInvoke(treeView, ftn.Expand);
            }
            // A selection requested before the folder existed is applied once that folder passes
            // through here, and is then cleared.
            if (subfolder == folderToSelect)
            {
                folderToSelect = null;
                SelectedFolder = subfolder;
            }
        }
    }
}
