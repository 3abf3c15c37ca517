using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.ImageList;
using RenriVel.Resources.UI;
using RenriVel.Resources.UI.Controls;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeViewCancelEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using Forms_base = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// A composition of control of a TreeView and a ComboBox that display the indexed attachments of all accounts in a tree structure
	/// with account, folder and mail type differentiation
	/// </summary>
	public class controlIndexedAttachmentFolders : ControlFoldersBase
	{
		/// <summary>
		/// Path used for Indexed Atachment folders
		/// </summary>
		public const string VirtualPathPrefix = "IndexedAttachment";

		/// <summary>
		/// List of smart folder nodes, one for each item type
		/// </summary>
		private readonly List<IndexedAttachmentTypeTreeNode> allGlobalFolders = [];

		/// <summary>
		/// Mapping between accounts and their corresponding root nodes
		/// </summary>
		private readonly Dictionary<IAccount, FolderTreeNode> accountToNodes = [];

		/// <summary>
		/// Root node holding all smart folders
		/// </summary>
		private readonly SmartFoldersRootTreeNode smartRootNode;

		/// <summary>
		/// Node that is currently active
		/// </summary>
		private SpecialFolderTreeNode lastActivatedFolder;

		/// <summary>
		/// Indicates whether to show the smart folders in the tree view or not
		/// </summary>
		private bool showSmartFolders;

		/// <summary>
		/// Context menu node for storing the node which has been selected when the context menu is opened
		/// </summary>
		protected TreeNode contextMenuNode;

		private IContainer components;

		protected ContextMenuStripEx menuContext;
		protected ToolStripSeparator menuItem_Context_ShowInNewSeparator;
		protected ToolStripMenuItemEx menuItem_Context_CollapseAll;
		protected ToolStripSeparator menuItem_Context_ExpandSelectSeparator;
		protected ToolStripMenuItemEx menuItem_Context_SelectSubfolders;
		protected ToolStripMenuItemEx menuItem_Context_DeselectSubfolders;
		protected ToolStripSeparator menuItem_Context_SelectSeparator;
		protected ToolStripMenuItemEx menuItem_Context_SelectAll;
		protected ToolStripMenuItemEx menuItem_Context_DeselectAll;
		private ToolStripMenuItem menuItem_Context_ShowInNewWindow;
		private ToolStripSeparator menuItem_Context_ManageAccountSeparator;
		private ToolStripMenuItem menuItem_Context_ManageAccount;
		private ToolStripMenuItem menuItem_Context_ExpandAll;

		/// <summary>
		/// Gets or sets a value indicating whether to show the smart folders in the tree view or not
		/// </summary>
		[DefaultValue(false)]
		public bool ShowSmartFolders
		{
			get { return showSmartFolders; }
			set
			{
				if (showSmartFolders != value)
				{
					showSmartFolders = value;

					// When the nodes have not been loaded yet, the new value is only stored, and
					// the first load reads it. Once nodes exist, the whole tree is rebuilt so the
					// favourites root is added or dropped.
					if (nodesLoaded)
						ReloadNodes();
				}
			}
		}

		/// <summary>
		/// Gets all the folders present in the tree view.
		/// </summary>
		[Browsable(false)]
		public override IEnumerable<Folder> Folders
		{
			get
			{
				// This walks every node currently in the tree, including children of collapsed
				// nodes, through getAllNodes. It does not read only the visible rows.
				var nodes = new List<TreeNode>();

				foreach (TreeNode m in treeView.Nodes)
					getAllNodes(m, nodes);

				return nodes.Select((TreeNode n) =>
				{
					return ((FolderTreeNode)n).Folder;
				});
			}
		}

		/// <summary>
		/// Gets all the checked folders in the tree view
		/// </summary>
		public override IEnumerable<Folder> CheckedFolders
		{
			get
			{
				var nodes = new List<TreeNode>();

				foreach (TreeNode m in treeView.Nodes)
					getAllNodes(m, nodes);

				return nodes.Where((TreeNode n) => n.Checked)
							.Select((TreeNode n) =>
							{
								return ((FolderTreeNode)n).Folder;
							});
			}
			// Assigned values are ignored. The checked set comes only from the Checked state of
			// the nodes themselves.
			set
			{
				// NOP!
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public controlIndexedAttachmentFolders()
			: base()
		{
			InitializeComponent();

			// Only show indexed attachment folders
			FilterFolderType = true;
			DefaultFolderType = FolderType.IndexedAttachment;

			// The comparer is assigned before sorting is switched on, so every node added
			// afterwards is placed by TreeViewItemComparer.
			treeView.NodeSorter = new TreeViewItemComparer(this);
			treeView.Sorted = true;

			// The favourites root is created once and reused across reloads. That is why
			// LoadNodesInternalBefore resets its children, text, image and priority each time.
			smartRootNode = new SmartFoldersRootTreeNode(this, Controls_base.Favorites, "global_folders");

			// The culture handler is only attached outside the designer, and a culture change
			// rebuilds all nodes so their texts are localized again.
			if (!UIUtils.DesignMode)
				CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
		}

		/// <summary>
		/// Called when the culture changes
		/// </summary>
		private void Instance_CultureChanged(object sender, EventArgs e)
		{
			ReloadNodes();
		}

		#region Initialization

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The last activated node is deactivated after the base disposal, so it is released
			// even if it was never deselected.
			base.Dispose(disposing);

			// Deactivate the last node, since it's implementation has automatic deactivation on hovering
			lastActivatedFolder?.Deactivate();

			if (disposing)
			{
				components?.Dispose();

				CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;

				(Program.AccountManager.ArchiveAccount as BindingAccountBase).FolderCache.NewFolder -= folderCache_NewFolder;
			}
		}

		/// <summary>
		/// Loads the tree nodes before setting up the read connections for future updates
		/// </summary>
		/// <remarks>
		/// The order is important because some other read tasks will lock the account collection.
		/// This is usually done in the AccountConfigurationChanged method when an account gets disabled and then enabled again.
		/// The events which will be thrown will cause a conflict while the folders are being initially loaded.
		/// It's important to avoid that conflict by pre-loading the structure of the tree view before the events fire.
		/// </remarks>
		protected override void LoadNodesInternalBefore()
		{
			// Both lookups are emptied before any node is added. AddRootAccount uses
			// Dictionary.Add, which throws if an account key is already present.
			accountToNodes.Clear();
			allGlobalFolders.Clear();

			// Remove all the smart parent nodes from the tree view
			smartRootNode.Nodes.Clear();

			smartRootNode.NodeFont = FontAccount ?? FontCache.TryCreateSemiboldFont(treeView.Font);
			// The same object survives ReloadNodes, so its text and image must be set again rather
			// than assumed.
			smartRootNode.Text = Controls_base.Favorites; // Reset it in case of 'ReloadNodes' (it is not disposed when deleting the nodes of the tree)
			smartRootNode.ImageList = MultiResImageResources.Star; // Same as above
			// A priority of -1 makes the sorter place this root above all account roots.
			smartRootNode.Priority = -1; // Should appear at the top of the tree view

			if (showSmartFolders)
			{
				RootCollection.Add(smartRootNode);

				// The expand state is restored from the saved settings keys; a null key or a
				// missing list leaves the node collapsed.
				var key = GetNodeSettingsKey(smartRootNode);
				if (key != null && expandPaths != null && expandPaths.Contains(key))
					smartRootNode.Expand();

				// The smart nodes are added after the root is in the tree, so GetNodeSettingsKey
				// can reach the parent when building their keys.
				LoadSmartFolderNodes();
			}

			// Only get the parent/root archive account folder
			var folder = Program.AccountManager.GetArchiveFolderRoot(false);

			// Add the root folder as a root node in the tree view
			if (folder != null)
				AddRootAccount(folder.Account);

			// Listen for new folder cache notifications from the archive account
			(Program.AccountManager.ArchiveAccount as BindingAccountBase).FolderCache.NewFolder += folderCache_NewFolder;
		}

		/// <summary>
		/// This deactivates the previous special node before the new one is activated, so only the
		/// selected node stays active.
		/// </summary>
		protected override void treeView_NodeSelecting(object sender, TreeViewCancelEventArgs e)
		{
			// Deactivate the currently hovered nodes so this doesn't get triggered for non-hovered nodes
			lastActivatedFolder?.Deactivate();

			// Check if our node is of a special type
			if (e.Node is IndexedAttachmentTreeNode itn)
			{
				lastActivatedFolder = itn;

				itn.Activate();
			}

			base.treeView_NodeSelecting(sender, e);
		}

		/// <summary>
		/// Resets the cache for the folders belonging to the specified account and repopulates the nodes if they were
		/// already loaded
		/// </summary>
		protected override void LoadNodes(IAccount account, bool initialLoad)
		{
			// The base handles the account's cache first. After that this method only decides
			// whether a root node is added, replaced or just watched.
			base.LoadNodes(account, initialLoad);

			// Get the folder account
			var folderAccount = getFolderAccount(account);

			// Only create a tree node if the account should be displayed
			if (folderAccount != null && ShouldDisplay(folderAccount))
			{
				// Get the actual account because our account may be the mail account
				var rootAccount = (IAccountWithFolder)AccountUtils.GetRootAccount(folderAccount);

				// Add the node
				if (!accountToNodes.ContainsKey(rootAccount))
					AddRootAccount(rootAccount);
				else if (!initialLoad)// Replace the account node with the new one
				{
					// The node is removed before it is added again, because AddRootAccount would
					// throw on an account key that is already mapped.
					RemoveRootAccount(rootAccount);
					AddRootAccount(rootAccount);
				}
			}
			// We should still listen for new folder notifications in case the account gains folders later
			// Don't listen for mail accounts since the notification didn't change upon adding mail accounts
			else if ((account as IBindingAccount) is not MailAccount && folderAccount != null)
				folderAccount.FolderCache.NewFolder += folderCache_NewFolder;
		}

		/// <summary>
		/// Detaches the supplied accounts callbacks
		/// </summary>
		protected override void DetachAccountCallbacks<TItem>(IEnumerable<TItem> accounts)
		{
			base.DetachAccountCallbacks(accounts);

			foreach (TItem item in accounts)
			{
				// This cast assumes every item passed here is an IAccount.
				IAccount a = (IAccount)item;
				var folderAccount = getFolderAccount(a);

				// Detach the callbacks of every normal account
				if ((a as IBindingAccount) is not MailAccount && folderAccount != null)
					folderAccount.FolderCache.NewFolder -= folderCache_NewFolder;
			}
		}

		#endregion

		/// <summary>
		/// Expands the tree to the specified folder and also selects the node belonging to that folder
		/// </summary>
		public override void ExpandToFolder(Folder folder)
		{
			// Try to get the folder as a node if it exists
			var node = GetNodeFromFolder(folder);

			// Check if it exists and expand to it
			if (node != null)
				treeView.ExpandToNode(node);
		}

		protected override bool IsAccountRootNode(TreeNode node)
		{
			return node is IndexedAttachmentAccountTreeNode;
		}

		/// <summary>
		/// Called when an account's folder cache has received a new folder
		/// </summary>
		private void folderCache_NewFolder(object sender, FolderEventArgs e)
		{
			// Link folders never cause a node to be created.
			if (e.Folder != null && e.Folder.Type != FolderType.Link)
			{
				var account = getFolderAccount(e.Folder.Account);

				// Try to add a new node
				if (ShouldDisplay(account))
				{
					// No need for notifications if the account has already been added to the tree view
					account.FolderCache.NewFolder -= folderCache_NewFolder;

					// The tree is changed inside the control's invoke so the work runs on the UI
					// thread. The event may be raised from elsewhere, and the change happens
					// later, not inside this handler.
					Marshalling.SafeBeginInvoke(treeView, () =>
					{
						// Get the actual account because our account may be the mail account
						var rootAccount = (IAccountWithFolder)AccountUtils.GetRootAccount(account);

						// Add the node
						if (!accountToNodes.ContainsKey(rootAccount))
							AddRootAccount(rootAccount);
						else // Replace the account node with the new one
						{
							// When the root account is the account that raised the event, its node
							// is only removed here and not added back.
							RemoveRootAccount(rootAccount);

							if (rootAccount != account)
								AddRootAccount(rootAccount);
						}
					});
				}
			}
		}

		/// <summary>
		/// Gets the specified folder's node
		/// </summary>
		public override FolderTreeNode GetNodeFromFolder(Folder folder)
		{
			var nodes = new List<TreeNode>();

			foreach (TreeNode n in treeView.Nodes)
				getAllNodes(n, nodes);

			// Get the desired node
			return nodes.FirstOrDefault((TreeNode n) =>
			{
				var ft = n as FolderTreeNode;
				// Folders are compared with ==, so the match depends on Folder's equality operator
				// and not only on the reference.
				return ft?.Folder == folder;
			}) as FolderTreeNode;
		}

		#region Node Management

		/// <summary>
		/// Adds a new account node to the tree view and updates the account to node mappings
		/// </summary>
		private void AddRootAccount(IAccountWithFolder rootAccount)
		{
			// Skip the data file accounts
			if (rootAccount is DataFileAccount)
				return;

			// Create the node
			var node = CreateNodeForAccount(rootAccount);

			// Map the account to that node
			accountToNodes.Add(rootAccount, node);

			// Add the node to the tree view
			RootCollection.Add(node);

			// The saved expand state is applied right after the node joins the tree.
			var key = GetNodeSettingsKey(node);
			if (key != null && expandPaths != null && expandPaths.Contains(key))
				node.Expand();
		}

		/// <summary>
		/// Removes the node belonging to the specified account from the tree view and removes that account from the
		/// account to node mapping
		/// </summary>
		private void RemoveRootAccount(IAccountWithFolder rootAccount)
		{
			// Check if the account is mapped to a node
			if (accountToNodes.TryGetValue(rootAccount, out FolderTreeNode node))
			{
				// Deactivate every node if we deal with a folder account
				if (node is SpecialFolderTreeNode s)
					DeactivateNodes(s);

				// Remove it from the node map
				accountToNodes.Remove(rootAccount);

				// Remove the node from the tree view
				RootCollection.Remove(node);
			}
		}

		/// <summary>
		/// Recursively deactivates all nodes starting from the specified root node
		/// </summary>
		private void DeactivateNodes(SpecialFolderTreeNode root)
		{
			// Recurse down the tree first so we can iterate bottom-up
			foreach (var node in root.Nodes.OfType<IndexedAttachmentTreeNode>())
				DeactivateNodes(node);

			// Deactivate this node
			root.Deactivate();
		}

		/// <summary>
		/// Removes the account's root node from the tree view and the node to account mapping
		/// </summary>
		protected override bool RemoveAccountNodes(IAccountWithFolder account)
		{
			// Get the actual account because our account may be the mail account
			var rootAccount = (IAccountWithFolder)AccountUtils.GetRootAccount(account);

			// This returns true only when a node for the root account was found and removed.
			var retVal = false;

			// Remove the real account
			if (accountToNodes.ContainsKey(rootAccount))
			{
				RemoveRootAccount(rootAccount);

				// If our account was the mail account and its underlying account has been removed, add it again
				if (rootAccount != account && ShouldDisplay(rootAccount))
					AddRootAccount(rootAccount);

				retVal = true;
			}

			// No need for notifications since the account has already been removed from the tree view
			if (account != null)
				account.FolderCache.NewFolder -= folderCache_NewFolder;

			return retVal;
		}

		/// <summary>
		/// Called when a property of the account configuration changes
		/// </summary>
		protected override void AccountConfigurationChanged(object sender, PropertyChangedEventArgs e)
		{
			base.AccountConfigurationChanged(sender, e);

			// Handle the AccountName property only
			if (e.PropertyName == nameof(IAccountConfiguration.AccountName))
			{
				// The node text is taken again from DisplayName, and OriginalDisplayName is kept
				// in step with it.
				var account = Program.AccountManager.GetAccountById(((IAccountConfiguration)sender)?.ConfigurationUID) as IAccountWithFolder;

				// Check if the account is mapped to a node
				if (account != null && accountToNodes.TryGetValue(account, out var node))
				{
					// Change the text
					node.OriginalDisplayName = node.Text = node.DisplayName;

					// No sense in resorting the node here because the name changed while the account is disabled
				}
			}
		}

		protected override void OnRefreshAccountNode(IAccountWithFolder account)
		{
			if (accountToNodes.TryGetValue(account, out var node))
				node.ResetAppearance();
		}

		/// <summary>
		/// Determines whether a tree node belonging to the specified account should be created or not
		/// </summary>
		/// <remarks>
		/// In this case, folder roots are displayed only when the account has at least one home set folder with subfolders.
		/// Accounts which don't support the indexed item types or don't have any folders will not be displayed.
		/// </remarks>
		internal bool ShouldDisplay(IAccountWithFolder account)
		{
			// Always display Local Folders or Archive account since they are of a file account type
			if (account.Configuration.ConfigurationUID == "Local Folders")
				return true;

			// The "Local Folders" and "Archive" configuration IDs bypass every later check,
			// including the file-account exclusion below.
			if (account.Configuration.ConfigurationUID == "Archive")
				return true;

			// Exclude file accounts
			if (account is DataFileAccount)
				return false;

			// Don't show indexed attachments for accounts which support none of the indexed item types
			if (!AccountUtils.SupportsItemType(account, ItemType.Mail | ItemType.Contact | ItemType.Event | ItemType.Task | ItemType.Note))
				return false;

			// Loop every folder and get the folders which the account has
			foreach (var root in GetAllHomeSets(account))
			{
				// Skip the contact folders of IM accounts
				if (root.Type.HasFlag(FolderType.Contact) && root.Account is IIMAccount)
					continue;

				// If we find at least one folder with subfolders, we can display it
				if (!Equals(root, Program.AccountManager.LocalFolders) && root.Subfolders.Count() > 0)
					return true;
			}

			// Don't display if the account doesn't have any folders
			return false;
		}

		#endregion

		protected override void AddLocalFolders()
		{
			AddRootAccount(Program.AccountManager.FallbackMailAccount);
		}

		protected override void RemoveLocalFolders(bool onlyDetachCallbacks)
		{
			RemoveRootAccount(Program.AccountManager.FallbackMailAccount);
		}

		/// <summary>
		/// Gets all folders which the account has
		/// </summary>
		protected IEnumerable<Folder> GetAllHomeSets(IAccountWithFolder account)
		{
			foreach (var folder in account.GetHomeSet(FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note))
				yield return folder;
		}

		/// <summary>
		/// Creates a tree node for the account and its folders
		/// </summary>
		private FolderTreeNode CreateNodeForAccount(IAccountWithFolder account)
		{
			// Keep track of processed accounts to avoid duplicates
			var list = new List<IAccountWithFolder>();

			// This placeholder folder only satisfies the node constructor; fn.Folder is replaced
			// near the end of this method.
			var dummy = new Folder(DummyAccount.Value, FolderType.IndexedAttachment, "Dummy");

			// Create the account level folder
			var fn = new IndexedAttachmentAccountTreeNode(this, dummy, account);

			// Mail
			if (account.AccountType.HasFlag(AccountType.Mail))
			{
				var mailAccount = account.GetHomeSet(FolderType.Mail).FirstOrDefault()?.Account;

				if (mailAccount != null)
				{
					list.Add(mailAccount);

					// Add the Mail folder if the account is not a mail only account
					TreeNode node = fn;
					// For an account that is only a mail account, Incoming and Outgoing sit
					// directly under the account node with no "Mail" level. Otherwise they go
					// under a "Mail" child.
					if (account.AccountType != AccountType.Mail)
					{
						var nodeMail = new IndexedAttachmentTypeTreeNode(this, mailAccount, ItemType.Mail,
																		 Controls_base.Mail);
						fn.Nodes.Add(nodeMail);
						node = nodeMail;

						var key = GetNodeSettingsKey(nodeMail);
						if (key != null && expandPaths != null && expandPaths.Contains(key))
							nodeMail.Expand();
					}

					// Child folders
					var nodeIncoming = new IndexedAttachmentTypeTreeNode(this, mailAccount, ItemType.Mail,
																		 Controls_base.Incoming, IndexedAttachmentTypeTreeNode.Direction.Incoming);
					node.Nodes.Add(nodeIncoming);
					var nodeOutgoing = new IndexedAttachmentTypeTreeNode(this, mailAccount, ItemType.Mail,
																		 Controls_base.Outgoing, IndexedAttachmentTypeTreeNode.Direction.Outgoing);
					node.Nodes.Add(nodeOutgoing);
				}
			}

			// Calendar and tasks
			if (account.AccountType.HasFlag(AccountType.Calendar))
			{
				// Calendar
				var calendarAccount = account.GetHomeSet(FolderType.Event).FirstOrDefault()?.Account;

				if (calendarAccount != null)
				{
					list.Add(calendarAccount);

					var node = new IndexedAttachmentTypeTreeNode(this, calendarAccount, ItemType.Event, Forms_base.Calendar);
					fn.Nodes.Add(node);
				}

				// Tasks
				calendarAccount = account.GetHomeSet(FolderType.Task).FirstOrDefault()?.Account;

				if (calendarAccount != null)
				{
					list.Add(calendarAccount);

					var node = new IndexedAttachmentTypeTreeNode(this, calendarAccount, ItemType.Task, Forms_base.Tasks);
					fn.Nodes.Add(node);
				}
			}

			// Contacts
			if (account.AccountType.HasFlag(AccountType.Contact))
			{
				var contactAcccount = account.GetHomeSet(FolderType.Contact).FirstOrDefault()?.Account;

				if (contactAcccount != null)
				{
					list.Add(contactAcccount);

					var node = new IndexedAttachmentTypeTreeNode(this, contactAcccount, ItemType.Contact, Forms_base.Contacts);
					fn.Nodes.Add(node);
				}
			}

			// Notes
			if (account.AccountType.HasFlag(AccountType.Note))
			{
				var noteAccount = account.GetHomeSet(FolderType.Note).FirstOrDefault()?.Account;

				if (noteAccount != null)
				{
					list.Add(noteAccount);

					var node = new IndexedAttachmentTypeTreeNode(this, noteAccount, ItemType.Note, Forms_base.Notes);
					fn.Nodes.Add(node);
				}
			}

			// Several item types can resolve to the same account, so duplicates are removed before
			// building the aggregate folder and the child nodes.
			var list2 = list.Distinct().ToList();

			// Create child nodes for the accounts bound to the processed accounts
			foreach (var ac in list2.OfType<IBindingAccount>().SelectMany(ba => ba.Accounts).OfType<IAccountWithFolder>().Distinct())
			{
				// Create the folder
				var parent = CreateNodeForAccount(ac);
				// Nested account nodes drop the account font so that only top-level accounts use
				// FontAccount.
				parent.NodeFont = null;

				fn.Nodes.Add(parent);
			}

			// Add the right account font
			fn.NodeFont = FontAccount;

			// Attach a Folder object holding all indexed attachments of the processed accounts
			fn.Folder = Program.AccountManager.GlobalFolders.AllIndexedAttachmentsFolder(list2);

			// For example, an account whose ConfigurationUID is "Archive" gets the virtual path
			// "IndexedAttachment/Archive", which GetNodeFromVirtualPath matches exactly.
			fn.VirtualPath = VirtualPathPrefix + "/" + account.Configuration.ConfigurationUID;

			return fn;
		}

		protected override string GetNodeSettingsKey(TreeNode node)
		{
			if (node == smartRootNode)
				return "smart_folders";

			// Type node keys are built from the parent's key. For example, "/Archive" plus a Mail
			// child gives "/Archive/Mail", and a Mail node under favourites gives
			// "smart_folders/Mail".
			if (node is IndexedAttachmentTypeTreeNode moni)
			{
				var s = GetNodeSettingsKey(node.Parent);
				return s + "/" + moni.ParentItemType.ToString();
			}

			if (node is IndexedAttachmentAccountTreeNode ian)
				return "/" + ian.Account.Configuration.ConfigurationUID;

			return base.GetNodeSettingsKey(node);
		}

		public string NodeSettingsKey(IndexedAttachmentTreeNode node)
		{
			return GetNodeSettingsKey(node);
		}

		/// <summary>
		/// Loads the smart folders into a root node
		/// </summary>
		private void LoadSmartFolderNodes()
		{
			// Suspend layout until we finish adding
			treeView.BeginUpdate();

			// 'All items' node
			IndexedAttachmentTypeTreeNode n1 = new IndexedAttachmentTypeTreeNode(this, ItemType.All, Controls_base.AllItems);
			// The "All items" node must be added first, because SelectDefaultFolder selects
			// allGlobalFolders[0].
			allGlobalFolders.Add(n1);

			// Add 'Mail' item type node
			IndexedAttachmentTypeTreeNode n2 = new IndexedAttachmentTypeTreeNode(this, ItemType.Mail, Controls_base.Mail);
			allGlobalFolders.Add(n2);

			// 'Calendar' item type node
			IndexedAttachmentTypeTreeNode n4 = new IndexedAttachmentTypeTreeNode(this, ItemType.Event, Forms_base.Calendar);
			allGlobalFolders.Add(n4);

			// 'Tasks' item type node
			IndexedAttachmentTypeTreeNode n5 = new IndexedAttachmentTypeTreeNode(this, ItemType.Task, Forms_base.Tasks);
			allGlobalFolders.Add(n5);

			// 'Contacts' item type node
			IndexedAttachmentTypeTreeNode n6 = new IndexedAttachmentTypeTreeNode(this, ItemType.Contact, Forms_base.Contacts);
			allGlobalFolders.Add(n6);

			// 'Notes' item type node
			IndexedAttachmentTypeTreeNode n7 = new IndexedAttachmentTypeTreeNode(this, ItemType.Note, Forms_base.Notes);
			allGlobalFolders.Add(n7);

			// The nodes are attached to the root only after the list is complete, inside a single
			// BeginUpdate/EndUpdate pair.
			foreach (IndexedAttachmentTypeTreeNode n in allGlobalFolders)
				smartRootNode.Nodes.Add(n);

			treeView.EndUpdate();
		}

		internal override ImageList GetFolderImage(FolderTreeNode node)
		{
			// No image for account root nodes
			if (node.Parent == null)
				return null;

			return base.GetFolderImage(node);
		}

		protected override void OnAccountPriorityChanged(IAccountWithFolder account)
		{
			// Find the node and resort
			if (accountToNodes.TryGetValue(account, out FolderTreeNode node))
				ResortNode(node);
		}

		/// <summary>
		/// Selects the default folder
		/// </summary>
		public override void SelectDefaultFolder()
		{
			// Select the first smart folder if there is any
			if (allGlobalFolders.Count > 0)
				trySelectNode(allGlobalFolders[0], true);
		}

		/// <summary>
		/// Gets the node for a virtual path
		/// </summary>
		public override FolderTreeNode GetNodeFromVirtualPath(string path)
		{
			// On startup the virtual path is needed to select the right node but the nodes haven't been loaded yet
			// Force load the nodes in that case
			if (path.StartsWith(VirtualPathPrefix, StringComparison.CurrentCultureIgnoreCase) && treeView.Nodes.Count == 0)
				ForceLoadNodes();

			var nodes = new List<TreeNode>();

			foreach (TreeNode n in treeView.Nodes)
				getAllNodes(n, nodes);

			// Get the desired node
			foreach (TreeNode tn in nodes)
			{
				var ft = tn as FolderTreeNode;
				// The lookup itself is an exact, case-sensitive match, unlike the prefix test
				// above.
				if (ft?.VirtualPath == path)
					return ft;
			}

			// Default to base class
			return base.GetNodeFromVirtualPath(path);
		}

		#region Context Menus

		private void menuContext_Opening(object sender, CancelEventArgs e)
		{
			// Prevent the context menu from opening when the control is a combo box
			if (ComboBoxMode)
			{
				// In combo box mode the menu never opens.
				e.Cancel = true;
			}
			// This is the expand/collapse menu
			else if (!AllowFolderContextMenu)
			{
				// The node is captured when the menu opens, because the click handlers later read
				// contextMenuNode rather than the focus at click time.
				contextMenuNode = treeView.FocusedNode;

				// Show/hide options
				foreach (ToolStripItem item in menuContext.Items)
				{
					// Always show expand and collapse
					item.Visible = item == menuItem_Context_CollapseAll || item == menuItem_Context_ExpandAll
						// Only show subfolder check button if the root node is viewable and a folder
						|| (ShowCheckboxes && (contextMenuNode is FolderTreeNode) && (item == menuItem_Context_SelectSubfolders
							|| item == menuItem_Context_DeselectSubfolders || item == menuItem_Context_SelectSeparator))
						// Only if the checkboxes are shown show the select all button
						|| (ShowCheckboxes && (item == menuItem_Context_SelectAll || item == menuItem_Context_DeselectAll
							|| item == menuItem_Context_ExpandSelectSeparator));
				}
			}
			else
			{
				menuItem_Context_ManageAccount.Text = ControlSidebar_base.AccountSettingsMenuItem;
				contextMenuNode = treeView.FocusedNode;

				// Check boxes
				menuItem_Context_ExpandSelectSeparator.Visible = menuItem_Context_SelectSeparator.Visible = 
					menuItem_Context_SelectAll.Visible = menuItem_Context_DeselectAll.Visible = ShowCheckboxes;
				// Only show subfolder check button if the root node is viewable and a folder
				menuItem_Context_SelectSubfolders.Visible = menuItem_Context_DeselectSubfolders.Visible =
					ShowCheckboxes && contextMenuNode is FolderTreeNode;

				// Check if the account needs account management
				var manageAccount = false;

				if (contextMenuNode is IndexedAttachmentAccountTreeNode folderNode)
				{
					var a = folderNode.Account;

					// Account settings are offered only for mail accounts other than "Local
					// Folders".
					if (a is MailAccount && a.Configuration.ConfigurationUID != "Local Folders")
						manageAccount = true;
				}

				menuItem_Context_ManageAccountSeparator.Visible = menuItem_Context_ManageAccount.Visible = manageAccount;
				menuItem_Context_ShowInNewSeparator.Visible = menuItem_Context_ShowInNewWindow.Visible = contextMenuNode is FolderTreeNode;

				// Update separators because of options being hidden or shown
				UIUtils.UpdateContextMenuSeparatorVisibility(menuContext.Items);
			}
		}

		private void menuItem_Context_showInNewWindow_Click(object sender, EventArgs e)
		{
			// This item is visible only when the captured node is a FolderTreeNode, which this
			// cast relies on.
			var node = (FolderTreeNode)contextMenuNode;

			var form = formMain.CreateNew(formMain.DisplayItemType.IndexedAttachment, node.VirtualPath);
			form.LeftSidebarForceMinimized = false;
			form.Show();
		}

		private void menuItem_Context_CollapseAll_Click(object sender, EventArgs e)
		{
			treeView.CollapseAll();
		}

		private void menuItem_Context_ExpandAll_Click(object sender, EventArgs e)
		{
			treeView.ExpandAll();
		}

		private void menuItem_Context_ManageAccount_Click(object sender, EventArgs e)
		{
			var account = (contextMenuNode as IndexedAttachmentAccountTreeNode)?.Account;

			if (account == null)
				return;

			// Show the dialog
			formAccounts.ShowAccountProperties(account);
		}

		private void menuItem_Context_SelectSubfolders_Click(object sender, EventArgs e)
		{
			treeView.BeginUpdate();
			
			// The node is looked up again from its folder, so nothing is done if the captured node
			// is no longer in the tree.
			var node = GetNodeFromFolder((contextMenuNode as FolderTreeNode)?.Folder);

			// Check if the folder was found
			if (node != null)
			{
				// Set all subfolders as checked
				setSubtreeChecked(node, true);
			}

			treeView.EndUpdate();
		}

		private void menuItem_Context_DeselectSubfolders_Click(object sender, EventArgs e)
		{
			treeView.BeginUpdate();
			
			// Find the node
			var node = GetNodeFromFolder((contextMenuNode as FolderTreeNode)?.Folder);

			// Check if the folder was found
			if (node != null)
			{
				// Set all subfolders as unchecked
				setSubtreeChecked(node, false);

				// Set this node as unchecked too
				node.Checked = false;
			}

			treeView.EndUpdate();
		}

		private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
		{
			// Recursively check every node starting from the root
			void recursiveCheck(TreeNode node)
			{
				// Check the node itself
				if (node is FolderTreeNode folderNode)
				{
					// setSubtreeChecked already recurses into this node's children, so the walk
					// stops here. Only nodes that are not folder nodes, such as the favourites
					// root, are stepped through.
					setSubtreeChecked(folderNode, true);
					return;
				}
				else if (node.HasChildren)
				{
					// Don't do anything with this node but check its children
					foreach (TreeNode n in node.Nodes)
						recursiveCheck(n);
				}
			}

			treeView.BeginUpdate();

			// Check every root node
			foreach (TreeNode node in RootCollection)
			{
				// Check this node and its subnodes
				recursiveCheck(node);
			}

			treeView.EndUpdate();
		}

		private void menuItem_Context_DeselectAll_Click(object sender, EventArgs e)
		{
			treeView.BeginUpdate();

			var nodes = new List<TreeNode>();

			// Get all nodes from the collection
			foreach (TreeNode m in treeView.Nodes)
				getAllNodes(m, nodes);

			// Uncheck every node
			foreach (var node in nodes)
				node.Checked = false;

			treeView.EndUpdate();
		}

		/// <summary>
		/// Recursively sets the check state of the node and all its children
		/// </summary>
		/// <param name="node">Folder node</param>
		/// <param name="state">Check state</param>
		private void setSubtreeChecked(FolderTreeNode node, bool state)
		{
			// The node is populated before recursing, so children not yet created still get
			// checked.
			node.Checked = state;

			// Populate if this node hasn't been visited yet. We do so because we check this folder no matter the folder
			// type filter
			PopulateNode(node);

			// Recurse every children
			foreach (var n in node.Nodes.OfType<FolderTreeNode>())
				setSubtreeChecked(n, state);
		}

		#endregion

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(controlIndexedAttachmentFolders));
			this.menuContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Context_ShowInNewWindow = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ShowInNewSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_CollapseAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_ExpandAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ExpandSelectSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SelectSubfolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_DeselectSubfolders = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_SelectSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SelectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_DeselectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Context_ManageAccountSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_ManageAccount = new System.Windows.Forms.ToolStripMenuItem();
			this.menuContext.SuspendLayout();
			this.SuspendLayout();

			// treeView
			resources.ApplyResources(this.treeView, "treeView");
			this.treeView.ContextMenuStrip = this.menuContext;

			// contextMenuStrip
			this.menuContext.Items.AddRange(new ToolStripItem[] {
            this.menuItem_Context_ShowInNewWindow,
            this.menuItem_Context_ShowInNewSeparator,
            this.menuItem_Context_CollapseAll,
            this.menuItem_Context_ExpandAll,
            this.menuItem_Context_ExpandSelectSeparator,
            this.menuItem_Context_SelectAll,
            this.menuItem_Context_DeselectAll,
            this.menuItem_Context_SelectSeparator,
            this.menuItem_Context_SelectSubfolders,
            this.menuItem_Context_DeselectSubfolders,
            this.menuItem_Context_ManageAccountSeparator,
            this.menuItem_Context_ManageAccount});
			this.menuContext.Name = "contextMenuStrip";
			resources.ApplyResources(this.menuContext, "menuContext");
			this.menuContext.Opening += new CancelEventHandler(this.menuContext_Opening);

			// menuItem_Context_ShowInNewWindow
			this.menuItem_Context_ShowInNewWindow.Name = "menuItem_Context_ShowInNewWindow";
			resources.ApplyResources(this.menuItem_Context_ShowInNewWindow, "menuItem_Context_ShowInNewWindow");
			this.menuItem_Context_ShowInNewWindow.Click += new EventHandler(this.menuItem_Context_showInNewWindow_Click);

			// menuItem_Context_ShowInNewSeparator
			this.menuItem_Context_ShowInNewSeparator.Name = "menuItem_Context_ShowInNewSeparator";
			resources.ApplyResources(this.menuItem_Context_ShowInNewSeparator, "menuItem_Context_ShowInNewSeparator");

			// menuItem_Context_CollapseAll
			this.menuItem_Context_CollapseAll.Name = "menuItem_Context_CollapseAll";
			resources.ApplyResources(this.menuItem_Context_CollapseAll, "menuItem_Context_CollapseAll");
			this.menuItem_Context_CollapseAll.Click += new EventHandler(this.menuItem_Context_CollapseAll_Click);

			// menuItem_Context_ExpandAll
			this.menuItem_Context_ExpandAll.Name = "menuItem_Context_ExpandAll";
			resources.ApplyResources(this.menuItem_Context_ExpandAll, "menuItem_Context_ExpandAll");
			this.menuItem_Context_ExpandAll.Click += new EventHandler(this.menuItem_Context_ExpandAll_Click);

			// menuItem_Context_ExpandSelectSeparator
			this.menuItem_Context_ExpandSelectSeparator.Name = "menuItem_Context_ExpandSelectSeparator";
			resources.ApplyResources(this.menuItem_Context_ExpandSelectSeparator, "menuItem_Context_ExpandSelectSeparator");

			// menuItem_Context_SelectSubfolders
			this.menuItem_Context_SelectSubfolders.Name = "menuItem_Context_SelectSubfolders";
			resources.ApplyResources(this.menuItem_Context_SelectSubfolders, "menuItem_Context_SelectSubfolders");
			this.menuItem_Context_SelectSubfolders.Click += new EventHandler(this.menuItem_Context_SelectSubfolders_Click);

			// menuItem_Context_DeselectSubfolders
			this.menuItem_Context_DeselectSubfolders.Name = "menuItem_Context_DeselectSubfolders";
			resources.ApplyResources(this.menuItem_Context_DeselectSubfolders, "menuItem_Context_DeselectSubfolders");
			this.menuItem_Context_DeselectSubfolders.Click += new EventHandler(this.menuItem_Context_DeselectSubfolders_Click);

			// menuItem_Context_SelectSeparator
			this.menuItem_Context_SelectSeparator.Name = "menuItem_Context_SelectSeparator";
			resources.ApplyResources(this.menuItem_Context_SelectSeparator, "menuItem_Context_SelectSeparator");

			// menuItem_Context_SelectAll
			this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
			resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
			this.menuItem_Context_SelectAll.Click += new EventHandler(this.menuItem_Context_SelectAll_Click);

			// menuItem_Context_DeselectAll
			this.menuItem_Context_DeselectAll.Name = "menuItem_Context_DeselectAll";
			resources.ApplyResources(this.menuItem_Context_DeselectAll, "menuItem_Context_DeselectAll");
			this.menuItem_Context_DeselectAll.Click += new EventHandler(this.menuItem_Context_DeselectAll_Click);

			// menuItem_Context_ManageAccountSeparator
			this.menuItem_Context_ManageAccountSeparator.Name = "menuItem_Context_ManageAccountSeparator";
			resources.ApplyResources(this.menuItem_Context_ManageAccountSeparator, "menuItem_Context_ManageAccountSeparator");

			// menuItem_Context_ManageAccount
			this.menuItem_Context_ManageAccount.Name = "menuItem_Context_ManageAccount";
			resources.ApplyResources(this.menuItem_Context_ManageAccount, "menuItem_Context_ManageAccount");
			this.menuItem_Context_ManageAccount.Click += new EventHandler(this.menuItem_Context_ManageAccount_Click);

			// controlIndexedAttachmentFolders
			this.Name = "controlIndexedAttachmentFolders";
			this.Controls.SetChildIndex(this.treeView, 0);
			this.menuContext.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
