using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Application;
using ControlTreeView = RenriVel.Common.UI.Controls.ControlTreeView;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeNodeCollection = RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeCollection;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Common part of the folder trees of the left side (mail, calendar, contacts, tasks, notes,
	/// chat, indexed attachments). It owns the tree view, loads the nodes account by account,
	/// keeps the expanded and checked paths, the selection and the folder events. The older
	/// RenriVel.UI.Controls.controlFolders holds this logic in one class; here the kinds of tree
	/// fill in the per-account parts.
	/// </summary>
	public abstract class ControlFoldersBase : AutomationViewUserControl
	{
		protected ControlTreeView.ControlTreeView treeView;

		protected FolderType defaultFolderType;
		protected bool filterFolderType;

		protected List<string> expandPaths = new List<string>();
		protected List<string> checkedPaths = new List<string>();

		protected Font fontAccount;
		protected Font fontNoSelect;

		protected bool checkSubfolders;
		protected bool checkingInternal;
		protected Folder folderToSelect;
		protected int suppressFolderCheckSelect;
		protected bool nodesLoaded;
		protected bool removingNode;

		private bool comboBoxMode;
		private bool selectableAccountFolders = true;
		private bool selectedFolderAlwaysChecked = true;
		private bool hideCheckboxIfOneNodePresent;
		private bool smartNodesUnchecking = true;
		private int accountNodesTopMargin;
		private bool ignoreCheckboxColor;

		protected ControlFoldersBase()
		{
			this.treeView = new ControlTreeView.ControlTreeView();
			this.treeView.Dock = DockStyle.Fill;
			this.treeView.Name = "treeView";
			this.Controls.Add(this.treeView);

			this.fontAccount = FontCache.TryCreateSemiboldFont(this.treeView.Font);
			this.fontNoSelect = FontCache.CreateFont(this.treeView.Font, FontStyle.Italic);

			this.treeView.NodeSelecting += (sender, e) => this.treeView_NodeSelecting(sender, e);
			this.treeView.NodeSelected += this.treeView_NodeSelected;
			this.treeView.NodeCheckedChanged += this.treeView_NodeCheckedChanged;
			this.treeView.NodeExpanding += this.treeView_NodeExpanding;
			this.treeView.NodeCollapsing += this.treeView_NodeCollapsing;
			this.treeView.ItemDrag += (sender, e) => this.StartDrag(new TreeNodeDragEventArgs(e.Node));
		}

		#region Properties

		/// <summary>
		/// The bold font of account and group nodes.
		/// </summary>
		[Browsable(false)]
		public Font FontAccount => this.fontAccount;

		/// <summary>
		/// The italic font of folders that cannot be selected.
		/// </summary>
		[Browsable(false)]
		public Font FontNoSelect => this.fontNoSelect;

		/// <summary>
		/// Space above each account root and group node.
		/// </summary>
		[DefaultValue(0)]
		public int AccountNodesTopMargin
		{
			get { return this.accountNodesTopMargin; }
			set { this.accountNodesTopMargin = value; }
		}

		/// <summary>
		/// When set, category and inbox nodes keep the default checkbox colour.
		/// </summary>
		[DefaultValue(false)]
		public bool IgnoreCheckboxColor
		{
			get { return this.ignoreCheckboxColor; }
			set { this.ignoreCheckboxColor = value; }
		}

		[Category("Custom")]
		public bool ShowCheckboxes
		{
			get { return this.treeView.ShowCheckboxes; }
			set { this.treeView.ShowCheckboxes = value; }
		}

		[Category("Custom")]
		public bool CheckSubfolders
		{
			get { return this.checkSubfolders; }
			set { this.checkSubfolders = value; }
		}

		[DefaultValue(true)]
		[Category("Custom")]
		public bool SelectedFolderAlwaysChecked
		{
			get { return this.selectedFolderAlwaysChecked; }
			set { this.selectedFolderAlwaysChecked = value; }
		}

		[Category("Custom")]
		public bool AllowDragDrop
		{
			get { return this.treeView.AllowDrop; }
			set { this.treeView.AllowDrop = value; }
		}

		/// <summary>
		/// The expanded paths, one a line. They can only be assigned before the nodes are built.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ExpandedPathsSerialization
		{
			get { return serializeFolderList(this.expandPaths); }
			set
			{
				if (this.nodesLoaded)
					throw new InvalidOperationException();
				this.expandPaths = deserializePathList(value);
			}
		}

		/// <summary>
		/// What ExpandedPathsSerialization is when nothing was saved yet.
		/// </summary>
		[Browsable(false)]
		public virtual string DefaultExpandedPathsSerialization => string.Empty;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CheckedPathsSerialization
		{
			get { return serializeFolderList(this.checkedPaths); }
			set
			{
				if (this.nodesLoaded)
					throw new InvalidOperationException();
				this.checkedPaths = deserializePathList(value);
			}
		}

		[Category("Custom")]
		public bool HideSelection
		{
			get { return this.treeView.HideSelection; }
			set { this.treeView.HideSelection = value; }
		}

		[Category("Custom")]
		public virtual FolderType DefaultFolderType
		{
			get { return this.defaultFolderType; }
			set
			{
				if (this.defaultFolderType != value)
				{
					this.defaultFolderType = value;
					// The selection is kept across the reload when the folder is still shown.
					Folder sel = this.SelectedFolder ?? this.folderToSelect;
					if (this.nodesLoaded)
						this.ReloadNodes();
					this.SelectedFolder = sel;
				}
			}
		}

		[Category("Custom")]
		public virtual bool FilterFolderType
		{
			get { return this.filterFolderType; }
			set
			{
				if (this.filterFolderType != value)
				{
					this.filterFolderType = value;
					Folder sel = this.SelectedFolder ?? this.folderToSelect;
					if (this.nodesLoaded)
						this.ReloadNodes();
					this.SelectedFolder = sel;
				}
			}
		}

		/// <summary>
		/// In combo-box mode the tree is shown in a drop-down: a click selects and closes it.
		/// </summary>
		[Category("Custom")]
		[DefaultValue(false)]
		public bool ComboBoxMode
		{
			get { return this.comboBoxMode; }
			set { this.comboBoxMode = value; }
		}

		[DefaultValue(true)]
		public bool SelectableAccountFolders
		{
			get { return this.selectableAccountFolders; }
			set { this.selectableAccountFolders = value; }
		}

		[DefaultValue(false)]
		public bool HideCheckboxIfOneNodePresent
		{
			get { return this.hideCheckboxIfOneNodePresent; }
			set { this.hideCheckboxIfOneNodePresent = value; }
		}

		[DefaultValue(true)]
		public bool SmartNodesUnchecking
		{
			get { return smartNodesUnchecking; }
			set { smartNodesUnchecking = value; }
		}

		public ControlTreeView.ControlTreeView TreeView
		{
			get { return this.treeView; }
		}

		private bool showReadonlyFolders;
		private bool showOnlyMailAccountTreeNodes;
		private bool showOnlyAccountNodes;
		private bool physicalFoldersOnly;
		protected Func<IAccount, bool> accountPredicate;

		/// <summary>
		/// Whether folders the user can only read are listed.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowReadonlyFolders
		{
			get { return this.showReadonlyFolders; }
			set { this.SetAndReload(ref this.showReadonlyFolders, value); }
		}

		/// <summary>
		/// Whether only the mail account roots are listed, without their folders.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowOnlyMailAccountTreeNodes
		{
			get { return this.showOnlyMailAccountTreeNodes; }
			set { this.SetAndReload(ref this.showOnlyMailAccountTreeNodes, value); }
		}

		/// <summary>
		/// Whether only account nodes are listed.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowOnlyAccountNodes
		{
			get { return this.showOnlyAccountNodes; }
			set { this.SetAndReload(ref this.showOnlyAccountNodes, value); }
		}

		/// <summary>
		/// Whether account nodes can be chosen as well as folders.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowAccountNodes
		{
			get { return this.SelectableAccountFolders; }
			set { this.SelectableAccountFolders = value; }
		}

		/// <summary>
		/// Whether only folders with a store of their own are listed (no search or global folders).
		/// </summary>
		[DefaultValue(false)]
		public bool PhysicalFoldersOnly
		{
			get { return this.physicalFoldersOnly; }
			set { this.SetAndReload(ref this.physicalFoldersOnly, value); }
		}

		/// <summary>
		/// When set, only the accounts it accepts get nodes.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Func<IAccount, bool> AccountPredicate
		{
			get { return this.accountPredicate; }
			set
			{
				this.accountPredicate = value;
				if (this.nodesLoaded)
					this.ReloadNodes();
			}
		}

		/// <summary>
		/// Whether the folder context menu is offered.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowFolderContextMenu { get; set; } = true;

		/// <summary>
		/// Whether the default folder is selected after loading when nothing else was asked for.
		/// </summary>
		[DefaultValue(true)]
		public bool ShouldSelectDefaultFolder { get; set; } = true;

		/// <summary>
		/// The virtual path (settings key) of the selected node; setting it selects that node.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedFolderVirtualPath
		{
			get { return this.treeView.SelectedNode != null ? this.GetNodeSettingsKey(this.treeView.SelectedNode) : null; }
			set
			{
				var node = value != null ? this.GetGroupNodeFromVirtualPath(value) ?? this.GetNodeFromVirtualPath(value) : null;
				if (node != null)
				{
					this.ExpandToNode(node);
					this.treeView.SelectedNode = node;
				}
			}
		}

		/// <summary>
		/// The folder of the node stored under the virtual path, if it is loaded.
		/// </summary>
		public Folder GetFolderFromVirtualPath(string path)
		{
			return this.GetNodeFromVirtualPath(path)?.Folder;
		}

		private void SetAndReload(ref bool field, bool value)
		{
			if (field != value)
			{
				field = value;
				if (this.nodesLoaded)
					this.ReloadNodes();
			}
		}

		public bool NodesLoaded => this.nodesLoaded;

		/// <summary>
		/// The collection that holds the account roots.
		/// </summary>
		[Browsable(false)]
		public virtual TreeNodeCollection RootCollection => this.treeView.Nodes;

		[Browsable(false)]
		public virtual IEnumerable<Folder> Folders
		{
			get
			{
				var nodes = new List<TreeNode>();
				foreach (TreeNode node in this.treeView.Nodes)
					getAllNodes(node, nodes);
				return nodes.OfType<FolderTreeNode>().Select(n => n.Folder).Where(f => f != null).ToList();
			}
		}

		[Browsable(false)]
		public virtual Folder SelectedFolder
		{
			get { return (this.treeView.SelectedNode as FolderTreeNode)?.Folder; }
			set
			{
				if (!this.nodesLoaded)
				{
					this.folderToSelect = value;
					return;
				}
				if (value == null)
				{
					this.treeView.SelectedNode = null;
					return;
				}
				FolderTreeNode node = this.GetNodeFromFolder(value);
				if (node == null)
				{
					this.folderToSelect = value;
					this.ExpandToFolder(value);
					node = this.GetNodeFromFolder(value);
				}
				if (node != null)
				{
					this.folderToSelect = null;
					this.treeView.SelectedNode = node;
					node.EnsureVisible();
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IEnumerable<Folder> CheckedFolders
		{
			get
			{
				var nodes = new List<TreeNode>();
				foreach (TreeNode node in this.treeView.Nodes)
					getCheckedNodes(node, nodes);
				return nodes.OfType<FolderTreeNode>().Select(n => n.Folder).Where(f => f != null).ToList();
			}
			set
			{
				var toCheck = new HashSet<Folder>(value ?? Enumerable.Empty<Folder>());
				this.checkingInternal = true;
				try
				{
					var nodes = new List<TreeNode>();
					foreach (TreeNode node in this.treeView.Nodes)
						getAllNodes(node, nodes);
					foreach (var node in nodes.OfType<FolderTreeNode>())
						node.Checked = node.Folder != null && toCheck.Contains(node.Folder);
				}
				finally
				{
					this.checkingInternal = false;
				}
			}
		}

		[DefaultValue(true)]
		public override bool ShowInAutomationControlView
		{
			get { return false; }
			set { }
		}

		#endregion

		#region Events

		[Category("Custom")]
		public event EventHandler<RenriVel.UI.FolderChangeEventArgs> FolderSelecting;

		[Category("Custom")]
		public event EventHandler<RenriVel.UI.FolderChangeEventArgs> FolderSelect;

		[Category("Custom")]
		public event EventHandler<RenriVel.UI.FolderChangeEventArgs> FolderCheck;

		[Category("Custom")]
		public event EventHandler<EventArgs> FoldersReset;

		/// <summary>
		/// Raised when the folder that is already selected is clicked again.
		/// </summary>
		[Category("Custom")]
		public event EventHandler<RenriVel.UI.FolderChangeEventArgs> SelectedFolderClicked;

		public void InvokeSelectedFolderClicked(Folder folder)
		{
			this.SelectedFolderClicked?.Invoke(this, new RenriVel.UI.FolderChangeEventArgs(folder, this.GetNodeFromFolder(folder)?.Checked ?? false, true));
		}

		protected virtual void OnFolderSelecting(RenriVel.UI.FolderChangeEventArgs e)
		{
			this.FolderSelecting?.Invoke(this, e);
		}

		protected virtual void OnFolderSelect(RenriVel.UI.FolderChangeEventArgs e)
		{
			this.FolderSelect?.Invoke(this, e);
		}

		protected virtual void OnFolderCheck(RenriVel.UI.FolderChangeEventArgs e)
		{
			if (this.suppressFolderCheckSelect == 0)
				this.FolderCheck?.Invoke(this, e);
		}

		protected virtual void OnFoldersReset()
		{
			this.FoldersReset?.Invoke(this, EventArgs.Empty);
		}

		protected void BeginSupressFolderCheckSelect()
		{
			this.suppressFolderCheckSelect++;
		}

		protected void EndSupressFolderCheckSelect()
		{
			this.suppressFolderCheckSelect--;
		}

		#endregion

		#region Loading

		/// <summary>
		/// Builds the tree: the kind's own nodes first, then every account's nodes, then the rest.
		/// </summary>
		protected void LoadNodes()
		{
			this.nodesLoaded = true;
			this.treeView.BeginUpdate();
			try
			{
				this.LoadNodesInternalBefore();
				Program.AccountManager.Accounts.CollectionChanged += this.Accounts_CollectionChanged;
				this.AttachCallbacks();
				foreach (IAccount account in Program.AccountManager.Accounts)
				{
					account.Configuration.PropertyChanged += this.AccountConfigurationChanged;
					if (this.accountPredicate == null || this.accountPredicate(account))
						this.LoadNodes(account, true);
				}
				if (Program.Settings.ShowLocalFolders)
					this.AddLocalFolders();
				this.LoadNodesInternalAfter();
			}
			finally
			{
				this.treeView.EndUpdate();
			}
		}

		/// <summary>
		/// Loads the nodes once; later calls do nothing until the nodes are unloaded.
		/// </summary>
		public void ForceLoadNodes()
		{
			if (!this.nodesLoaded)
				this.LoadNodes();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!UIUtils.DesignMode && !this.nodesLoaded)
				this.LoadNodes();
		}

		protected virtual void LoadNodesInternalBefore()
		{
		}

		protected virtual void LoadNodesInternalAfter()
		{
			if (this.folderToSelect != null)
				this.SelectedFolder = this.folderToSelect;
			else if (this.treeView.SelectedNode == null && this.ShouldSelectDefaultFolder)
				this.SelectDefaultFolder();
		}

		/// <summary>
		/// Loads the nodes of one account; the kinds of tree add their own nodes. The accounts a
		/// binding account holds (IMAP, POP3, CalDAV ...) bring their own folders.
		/// </summary>
		protected virtual void LoadNodes(IAccount account, bool initialLoad)
		{
			if (account is IBindingAccount binding)
			{
				foreach (IAccount subAccount in binding.Accounts)
					this.LoadNodes(subAccount, initialLoad);
				binding.Accounts.CollectionChanged += this.Accounts_CollectionChanged;
			}
		}

		/// <summary>
		/// The account whose folders stand for <paramref name="account"/> in the tree: the account
		/// itself or the first account with folders it is bound to; null when there is none.
		/// </summary>
		protected static IAccountWithFolder? getFolderAccount(IAccount account)
		{
			return AccountUtils.GetBindingAccount<IAccountWithFolder>(account);
		}

		/// <summary>
		/// Removes the nodes of one account; false when the account had none here.
		/// </summary>
		protected abstract bool RemoveAccountNodes(IAccountWithFolder account);

		protected virtual void AddLocalFolders()
		{
		}

		protected virtual void RemoveLocalFolders(bool onlyDetachCallbacks)
		{
		}

		protected virtual void AttachCallbacks()
		{
		}

		protected virtual void DetachCallbacks()
		{
		}

		protected virtual void DetachAccountCallbacks<TItem>(IEnumerable<TItem> accounts) where TItem : IAccount
		{
			foreach (TItem account in accounts)
				account.Configuration.PropertyChanged -= this.AccountConfigurationChanged;
		}

		/// <summary>
		/// Releases what LoadNodes subscribed; with onlyDetachCallbacks the nodes stay.
		/// </summary>
		protected virtual void UnloadNodesInternal(bool onlyDetachCallbacks)
		{
			Program.AccountManager.Accounts.CollectionChanged -= this.Accounts_CollectionChanged;
			if (Program.Settings.ShowLocalFolders)
				this.RemoveLocalFolders(onlyDetachCallbacks);
			this.DetachAccountCallbacks(Program.AccountManager.Accounts);
			this.DetachCallbacks();
		}

		protected void UnloadNodes()
		{
			if (!this.nodesLoaded)
				return;
			this.nodesLoaded = false;
			this.UnloadNodesInternal(false);
			this.treeView.Nodes.Clear();
		}

		public virtual void ReloadNodes()
		{
			if (!this.Disposing && !this.IsDisposed)
			{
				this.treeView.BeginUpdate();
				try
				{
					this.UnloadNodes();
					this.LoadNodes();
				}
				finally
				{
					this.treeView.EndUpdate();
				}
			}
		}

		/// <summary>
		/// New accounts are loaded, removed ones lose their nodes; runs on the UI thread.
		/// </summary>
		protected virtual void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			this.SafeInvoke(() =>
			{
				if (e.NewItems != null)
				{
					foreach (IAccount account in e.NewItems)
					{
						account.Configuration.PropertyChanged += this.AccountConfigurationChanged;
						if (this.accountPredicate != null && !this.accountPredicate(account))
							continue;
						this.OnNewAccountAdded(account);
						this.LoadNodes(account, false);
					}
				}
				if (e.OldItems != null)
				{
					this.BeginSupressFolderCheckSelect();
					try
					{
						this.DetachAccountCallbacks(e.OldItems);
						foreach (IAccount account in e.OldItems)
						{
							if (account is IAccountWithFolder folderAccount)
								this.RemoveAccountNodes(folderAccount);
						}
						if (this.SelectedFolder == null)
							this.SelectDefaultFolder();
						this.OnFoldersReset();
					}
					finally
					{
						this.EndSupressFolderCheckSelect();
					}
				}
			});
		}

		protected virtual void OnNewAccountAdded(IAccount account)
		{
		}

		/// <summary>
		/// A priority change resorts the account's nodes; other changes refresh its node.
		/// </summary>
		protected virtual void AccountConfigurationChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is not IAccountConfiguration configuration)
				return;
			this.SafeBeginInvoke(() =>
			{
				if (Program.AccountManager.GetAccountById(configuration.ConfigurationUID) is IAccountWithFolder account)
				{
					if (e.PropertyName == "Priority")
						this.OnAccountPriorityChanged(account);
					else
						this.OnRefreshAccountNode(account);
				}
			});
		}

		protected virtual void OnAccountPriorityChanged(IAccountWithFolder account)
		{
		}

		protected virtual void OnRefreshAccountNode(IAccountWithFolder account)
		{
		}

		/// <summary>
		/// Removing the node and adding it back lets the sorted collection place it again after a
		/// priority or name change; check, selection and scroll position are kept.
		/// </summary>
		protected void ResortNode(TreeNode node)
		{
			var parent = node.Parent != null ? node.Parent.Nodes : this.treeView.Nodes;
			bool wasSelected = this.treeView.SelectedNode == node;
			bool wasChecked = node.Checked;
			bool wasExpanded = node.IsExpanded;
			this.BeginSupressFolderCheckSelect();
			this.removingNode = true;
			try
			{
				parent.Remove(node);
				parent.Add(node);
				node.Checked = wasChecked;
				if (wasExpanded)
					node.Expand();
				if (wasSelected)
					this.treeView.SelectedNode = node;
			}
			finally
			{
				this.removingNode = false;
				this.EndSupressFolderCheckSelect();
			}
		}

		#endregion

		#region Nodes and folders

		/// <summary>
		/// The node that shows the folder, if it is loaded.
		/// </summary>
		public virtual FolderTreeNode GetNodeFromFolder(Folder folder)
		{
			if (folder == null)
				return null;
			var nodes = new List<TreeNode>();
			foreach (TreeNode node in this.treeView.Nodes)
				getAllNodes(node, nodes);
			return nodes.OfType<FolderTreeNode>().FirstOrDefault(n => folder.Equals(n.Folder));
		}

		/// <summary>
		/// Adds a node for the subfolder under the parent node, or among the roots without one.
		/// </summary>
		protected virtual void AddNodeSubfolder(TreeNode parentNode, Folder subfolder, bool missingParentAddition)
		{
			if (subfolder == null || this.GetNodeFromFolder(subfolder) != null)
				return;
			var node = new FolderTreeNode(this, subfolder);
			(parentNode?.Nodes ?? this.RootCollection).Add(node);
			if (subfolder.Path != null && this.expandPaths.Contains(subfolder.Path))
				node.Expand();
		}

		/// <summary>
		/// Only custom folders that have a physical store may be renamed. displayName comes back
		/// non-null when the node shows text other than the folder's own name, so the editor
		/// starts from the real name.
		/// </summary>
		protected virtual bool allowTreeNodeLabelEdit(TreeNode node, out string displayName)
		{
			displayName = null;
			if (node is FolderTreeNode folderNode && folderNode.Folder is { } folder)
			{
				if (folder.SpecialType == SpecialFolderType.Undefined && folder.HasPhysicalDataObject)
				{
					if (node.Text != folder.DisplayName)
						displayName = folder.DisplayName;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A group node (no folder node) whose settings key is the virtual path; the base tree has none.
		/// </summary>
		protected virtual TreeNode GetGroupNodeFromVirtualPath(string path) => null;

		/// <summary>
		/// The node whose settings key is the given virtual path, if it is loaded.
		/// </summary>
		public virtual FolderTreeNode GetNodeFromVirtualPath(string path)
		{
			var nodes = new List<TreeNode>();
			foreach (TreeNode node in this.treeView.Nodes)
				getAllNodes(node, nodes);
			return nodes.OfType<FolderTreeNode>().FirstOrDefault(n => this.GetNodeSettingsKey(n) == path);
		}

		/// <summary>
		/// The key the expand state of a node is saved under: the folder path, or the settings key
		/// of a group node.
		/// </summary>
		protected virtual string GetNodeSettingsKey(TreeNode node)
		{
			if (node is FolderTreeNode folderNode)
				return folderNode.Folder?.Path;
			if (node is DummyFolderTreeNode dummy)
				return dummy.SettingsKey;
			return null;
		}

		/// <summary>
		/// Whether the node stored under this key is saved as expanded.
		/// </summary>
		public bool IsPathExpanded(string key)
		{
			return key != null && this.expandPaths.Contains(key);
		}

		protected virtual bool IsAccountRootNode(TreeNode node) => false;

		protected virtual bool AllowNodeReorder(TreeNode node, TreeNode targetNode) => false;

		/// <summary>
		/// The image of a folder node by its kind of folder.
		/// </summary>
		internal virtual RenriVel.Common.UI.ImageList.ImageList GetFolderImage(FolderTreeNode node)
		{
			return MultiResImageResources.Folder;
		}

		/// <summary>
		/// Opens every ancestor of the node so that it can be seen.
		/// </summary>
		public void ExpandToNode(TreeNode node)
		{
			for (TreeNode parent = node?.Parent; parent != null; parent = parent.Parent)
				if (!parent.IsExpanded)
					parent.Expand();
		}

		/// <summary>
		/// Opens the ancestors of the folder's node; ancestors not loaded yet are expanded as they
		/// load, through the expanded paths.
		/// </summary>
		public virtual void ExpandToFolder(Folder folder)
		{
			var ancestors = new List<Folder>();
			for (Folder f = folder?.ParentFolder; f != null; f = f.ParentFolder)
				ancestors.Insert(0, f);
			foreach (var ancestor in ancestors)
			{
				var node = this.GetNodeFromFolder(ancestor);
				if (node != null)
					node.Expand();
				else if (ancestor.Path != null && !this.expandPaths.Contains(ancestor.Path))
					this.expandPaths.Add(ancestor.Path);
			}
			var own = this.GetNodeFromFolder(folder);
			if (own != null)
				this.ExpandToNode(own);
		}

		public void EnsureVisible()
		{
			this.treeView.SelectedNode?.EnsureVisible();
		}

		/// <summary>
		/// Selects the first node that can be selected.
		/// </summary>
		public virtual void SelectDefaultFolder()
		{
			foreach (TreeNode node in this.treeView.Nodes)
				if (this.trySelectNode(node, true))
					return;
		}

		/// <summary>
		/// Selects the folder when it is shown, otherwise the default folder.
		/// </summary>
		public virtual void SelectFolderOrDefault(Folder folder)
		{
			if (folder != null)
			{
				this.SelectedFolder = folder;
				if (this.SelectedFolder != null)
					return;
			}
			this.SelectDefaultFolder();
		}

		/// <summary>
		/// Selects the node, or the first selectable node below it; with folderOnly only folder
		/// nodes count.
		/// </summary>
		protected virtual bool trySelectNode(TreeNode node, bool folderOnly)
		{
			if (node is FolderTreeNode folderNode && (this.SelectableAccountFolders || !this.IsAccountRootNode(node)))
			{
				this.treeView.SelectedNode = folderNode;
				return true;
			}
			if (!folderOnly && !(node is FolderTreeNode))
			{
				this.treeView.SelectedNode = node;
				return true;
			}
			foreach (TreeNode child in node.Nodes)
				if (this.trySelectNode(child, folderOnly))
					return true;
			return false;
		}

		protected static void getAllNodes(TreeNode node, List<TreeNode> nodes)
		{
			nodes.Add(node);
			foreach (TreeNode child in node.Nodes)
				getAllNodes(child, nodes);
		}

		protected static void getCheckedNodes(TreeNode node, List<TreeNode> nodes)
		{
			if (node.Checked)
				nodes.Add(node);
			foreach (TreeNode child in node.Nodes)
				getCheckedNodes(child, nodes);
		}

		/// <summary>
		/// Gives the node a single placeholder child, so it shows as expandable before its
		/// subfolders are loaded.
		/// </summary>
		protected void AddDummyChildNode(FolderTreeNode node)
		{
			node.hasDummyChildren = true;
			node.Nodes.Add(new TreeNode() { Tag = "dummy" });
		}

		/// <summary>
		/// Replaces the placeholder child with the real subfolder nodes, once.
		/// </summary>
		protected void PopulateNode(FolderTreeNode node)
		{
			if (node.hasDummyChildren)
			{
				node.hasDummyChildren = false;
				node.Nodes.Clear();

				foreach (var childFolder in node.Folder.Subfolders)
					AddNodeSubfolder(node, childFolder, false);

				hideCheckboxIfOnlyOneNodePresent();
			}
		}

		/// <summary>
		/// Hides the only checkbox when one folder node is in the tree and the option is on.
		/// </summary>
		protected void hideCheckboxIfOnlyOneNodePresent()
		{
			if (!this.hideCheckboxIfOneNodePresent)
				return;
			var nodes = new List<TreeNode>();
			foreach (TreeNode node in this.treeView.Nodes)
				getAllNodes(node, nodes);
			var folderNodes = nodes.OfType<FolderTreeNode>().ToList();
			foreach (var node in folderNodes)
				node.ShowCheckbox = folderNodes.Count != 1;
		}

		#endregion

		#region Tree view events

		protected virtual void treeView_NodeSelecting(object sender, ControlTreeView.TreeViewCancelEventArgs e)
		{
			if (e.Node is FolderTreeNode node && this.suppressFolderCheckSelect == 0)
				this.OnFolderSelecting(new RenriVel.UI.FolderChangeEventArgs(node.Folder, node.Checked, e.Action.Method == ControlTreeView.TreeViewActionMethod.ByMouse));
		}

		private ControlTreeView.TreeNode oldSelectedNode;

		private void treeView_NodeSelected(object sender, ControlTreeView.TreeViewNodeSelectedEventArgs e)
		{
			// A mouse selection or one made from code counts as a user action; keyboard selections
			// do not.
			bool isUserAction = e.Action.Method == ControlTreeView.TreeViewActionMethod.ByMouse || e.Action.Method == ControlTreeView.TreeViewActionMethod.Unknown;
			// Check-follows-selection applies only when no node was selected before, nothing
			// suppresses it and the newly selected node is still unchecked.
			if (this.oldSelectedNode == null && this.suppressFolderCheckSelect == 0 && this.treeView.SelectedNode != null && !this.treeView.SelectedNode.Checked && this.selectedFolderAlwaysChecked)
			{
				this.OnFolderSelectingChanged(isUserAction);
				if (this.treeView.SelectedNode != null && this.treeView.ShowCheckboxes && e.Node is FolderTreeNode selectedNode && selectedNode.ShowCheckbox)
				{
					this.checkingInternal = true;
					try
					{
						// Holding Ctrl during a mouse selection keeps the existing checks and adds
						// the new one; any other selection clears all checks first.
						if (e.Action.Method != ControlTreeView.TreeViewActionMethod.ByMouse || (Control.ModifierKeys & Keys.Control) != Keys.Control)
						{
							var nodes = new List<TreeNode>();
							foreach (TreeNode node in this.treeView.Nodes)
								getCheckedNodes(node, nodes);
							foreach (var node in nodes)
								node.Checked = false;
						}
						this.treeView.SelectedNode.Checked = true;
					}
					finally
					{
						this.checkingInternal = false;
					}
				}
			}
			this.oldSelectedNode = this.treeView.SelectedNode;
			bool setFocusAfterSelect = e.SetFocusAfterSelect;
			this.OnFolderSelectChanged(isUserAction, ref setFocusAfterSelect);
			e.SetFocusAfterSelect = setFocusAfterSelect;
		}

		protected virtual void OnFolderSelectingChanged(bool selectedByMouse)
		{
			if (!this.Disposing && !this.IsDisposed && this.suppressFolderCheckSelect == 0)
			{
				if (this.treeView.SelectedNode is FolderTreeNode node)
					this.OnFolderSelecting(new RenriVel.UI.FolderChangeEventArgs(node.Folder, node.Checked, selectedByMouse));
				else
					this.OnFolderSelecting(new RenriVel.UI.FolderChangeEventArgs(null, false, selectedByMouse));
			}
		}

		protected virtual void OnFolderSelectChanged(bool selectedByMouse, ref bool focusAfterSelect)
		{
			if (!this.Disposing && !this.IsDisposed && this.suppressFolderCheckSelect == 0 && !this.removingNode)
			{
				if (this.treeView.SelectedNode == null || this.treeView.SelectedNode is DummyFolderTreeNode || this.treeView.SelectedNode is MoreLessTreeNode)
				{
					this.OnFolderSelect(new RenriVel.UI.FolderChangeEventArgs(null, false, selectedByMouse));
				}
				else if (this.treeView.SelectedNode is FolderTreeNode node && !node.Folder.IsGhost)
				{
					var args = new RenriVel.UI.FolderChangeEventArgs(node.Folder, node.Checked, selectedByMouse, focusAfterSelect);
					this.OnFolderSelect(args);
					focusAfterSelect = args.FocusAfterSelect;
				}
			}
		}

		private void treeView_NodeCheckedChanged(object sender, ControlTreeView.TreeNodeEventArgs e)
		{
			if (this.checkingInternal || !(e.Node is FolderTreeNode node))
				return;
			if (this.checkSubfolders)
			{
				this.checkingInternal = true;
				try
				{
					var nodes = new List<TreeNode>();
					foreach (TreeNode child in node.Nodes)
						getAllNodes(child, nodes);
					foreach (var child in nodes)
						child.Checked = node.Checked;
				}
				finally
				{
					this.checkingInternal = false;
				}
			}
			if (node.Folder?.Path != null)
			{
				if (node.Checked && !this.checkedPaths.Contains(node.Folder.Path))
					this.checkedPaths.Add(node.Folder.Path);
				else if (!node.Checked)
					this.checkedPaths.Remove(node.Folder.Path);
			}
			this.OnFolderCheck(new RenriVel.UI.FolderChangeEventArgs(node.Folder, node.Checked, false));
		}

		private void treeView_NodeExpanding(object sender, ControlTreeView.TreeViewCancelEventArgs e)
		{
			string key = this.GetNodeSettingsKey(e.Node);
			if (key != null && !this.expandPaths.Contains(key))
				this.expandPaths.Add(key);
			if (e.Node is FolderTreeNode folderNode)
				PopulateNode(folderNode);
		}

		private void treeView_NodeCollapsing(object sender, ControlTreeView.TreeViewCancelEventArgs e)
		{
			string key = this.GetNodeSettingsKey(e.Node);
			if (key != null)
				this.expandPaths.Remove(key);
		}

		protected virtual void treeView_ChildNodesReordered(object sender, TreeNodesReorderedEventArgs e)
		{
		}

		/// <summary>
		/// Starts dragging a node; the kinds of tree that allow it put the node on the clipboard.
		/// </summary>
		protected virtual void StartDrag(TreeNodeDragEventArgs e)
		{
		}

		#endregion

		private static string serializeFolderList(List<string> list)
		{
			return string.Join("\n", list.ToArray()) + "\n";
		}

		private static List<string> deserializePathList(string data)
		{
			return new List<string>((data ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Distinct());
		}
	}

	/// <summary>
	/// A node the user moved among its siblings or to another parent.
	/// </summary>
	public class TreeNodesReorderedEventArgs : EventArgs
	{
		public TreeNodesReorderedEventArgs(TreeNode node, TreeNode parent, TreeNode newParent, TreeNode originalNode = null)
		{
			Node = node;
			Parent = parent;
			NewParent = newParent;
			OriginalNode = originalNode ?? node;
		}

		public TreeNode Node { get; }

		/// <summary>
		/// The node the user dragged: the moved node itself, or for a node dragged in from another
		/// place of the tree, the node there (which stays where it was).
		/// </summary>
		public TreeNode OriginalNode { get; }

		public TreeNode Parent { get; }

		public TreeNode NewParent { get; }
	}

	/// <summary>
	/// The node a drag starts from.
	/// </summary>
	public class TreeNodeDragEventArgs : EventArgs
	{
		public TreeNodeDragEventArgs(TreeNode node)
		{
			Node = node;
		}

		public TreeNode Node { get; }
	}
}
