/*
 * Adapts the folder tree to contact folders. The constructor limits the tree to contact-type
 * folders, and the overrides decide which nodes get checkboxes, whether the root and "/Local
 * Folders" appear, and how item counts are worked out. Showing the root and local folders depends
 * on whether any account has the Contact account-type flag. ShouldShowAsParent and
 * ShouldDisplayFolder apply that same test, and SelectDefaultFolder uses ShouldDisplayFolder to
 * reject hidden candidates. Account additions are handled on the UI thread, where adding the first
 * contact account reloads the tree with local folders expanded, and LoadRootCollection can append
 * an all-contacts node to the root.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Accounts;
using RenriVel.UI.Folders;
using RenriVel.Common.UI;
using RenriVel.Collections;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Объект, отображающий список папок Контакты
	/// </summary>
	public class controlContactFolders : controlFolders
	{
        #region Properties
        /// <summary>
        /// Gets or sets whether to show global all items folder at the root
        /// </summary>
        [Category("Custom")]
        [DefaultValue(false)]
        public bool ShowAllItemFolders
        {
            get { return showAllItemFolders; }
            set { showAllItemFolders = value; }
        }
        /// <summary>
        /// Backing field for ShowAllItemFolders. It is read only in LoadRootCollection, so a change
        /// takes effect at the next node reload.
        /// </summary>
        protected bool showAllItemFolders;
        #endregion

        public controlContactFolders()
        {
            this.InitializeComponent();
            this.showAllItemFolders = false;
            
            //Setting properties
            this.FilterFolderType = true;
            this.DefaultFolderType = FolderType.Contact;
            ShowTrashInLocalAccounts = false;

            this.treeView.KeyDown += new KeyEventHandler(this.treeView_KeyDown);

            SelectableAccountFolders = false;

            //Setting up menu style
            ShowCheckboxes = true;

            menuItem_Context_FolderColor.ShowClearColor = true;
        }
        public override ItemType SearchFolderItemType => ItemType.Contact;

        protected override void SpecializeFolderNode(FolderTreeNode folderNode, string changedPropertyName = null)
        {
            // Only folders whose Type includes the Contact flag get a checkbox, so a folder that
            // also carries other type flags still gets one.
            folderNode.ShowCheckbox = (folderNode.Folder.Type & FolderType.Contact) != 0;
            base.SpecializeFolderNode(folderNode);
        }

        protected override bool ShouldShowAsParent(Folder folder)
        {
            // The empty path (the tree root) and "/Local Folders" are hidden as parents when no
            // account has the Contact flag; every other path goes straight to the base rule.
            if (folder.Path == "" || folder.Path == "/Local Folders")
            {
                if (!RenriVel.Program.AccountManager.Accounts.Any(acc => (acc.AccountType & AccountType.Contact) != 0))
                {
                    return false;
                }
            }
            return base.ShouldShowAsParent(folder);
        }

        protected override bool ShouldDisplayFolder(Folder folder)
        {
            // Unlike ShouldShowAsParent, this does not filter the root path; only "/Local Folders"
            // is hidden when there is no contact-capable account.
            if (folder.Path == "/Local Folders")
            {
                if (!RenriVel.Program.AccountManager.Accounts.Any(acc => (acc.AccountType & AccountType.Contact) != 0))
                {
                    return false;
                }
            }
            return base.ShouldDisplayFolder(folder);
        }
        protected override void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            // The work is queued through SafeBeginInvoke because it touches expandPaths and
            // reloads tree nodes.
            this.SafeBeginInvoke((Action)delegate ()
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    int oldCount = RenriVel.Program.AccountManager.Accounts
                        .Count(acc => (acc.AccountType & AccountType.Contact) != 0);
                    int newCount = e.NewItems?.Count(acc => (acc.AccountType & AccountType.Contact) != 0)
                        ?? 0;
                    // For example, if the manager lists one contact account, NewItems holds one,
                    // and the nodes are already loaded, the local folders path is queued for
                    // expansion, the tree reloads and the base handler is skipped. Any other case,
                    // such as two contact accounts, falls through to the base handler.
                    if (oldCount == 1 && newCount == 1 && this.nodesLoaded)
                    {
                        //Forcing the local folders to show up by expanding the newly created
                        //local system container
                        string localFoldersPath = RenriVel.Program.AccountManager.LocalFolders?.Path;
                        this.expandPaths.Add(localFoldersPath);
                        this.ReloadNodes();
                        return;
                    }
                }
                base.Accounts_CollectionChanged(sender, e);
            });
        }

        protected override void LoadRootCollection()
        {
            base.LoadRootCollection();
            if (showAllItemFolders)
            {
                var folder = RenriVel.Program.AccountManager.AllContactsFolder;
                var standardNode = new FolderTreeNode(this, folder);
                standardNode.Priority = -1;
                standardNode.Text = RenriVel.Resources.UI.Controls_base.AllContacts;
                // Registering the node in folderToNode lets folder-to-node lookups find this extra
                // root node. Its text comes from the resource string, not from the folder.
                this.folderToNode[folder] = standardNode;
                this.RootCollection.Add(standardNode);
            }
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
        }

        public void RefreshFolders()
		{
			this.ReloadNodes();
		}

		/// <summary>
		/// Selects default folder
		/// </summary>
		public override void SelectDefaultFolder()
		{
			// The default contacts folder of the local account is tried first, then that of the
			// fallback mail account. A candidate that ShouldDisplayFolder rejects counts as not
			// found, and if neither is usable the base selection runs.
			Folder folder = RenriVel.Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.DefaultContacts, false);
			if (folder != null)
			{
				if (!ShouldDisplayFolder(folder))
				{
					folder = null;
				}
			}
			if (folder == null)
			{
				folder = RenriVel.Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultContacts, true);
				if (folder != null)
				{
					if (!ShouldDisplayFolder(folder))
					{
						folder = null;
					}
				}
			}
			if (folder != null)
			{
				this.SelectedFolder = folder;
			}
			else
			{
				base.SelectDefaultFolder();
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlContactFolders));
			this.SuspendLayout();
			// 
			// treeView
			// 
			resources.ApplyResources(this.treeView, "treeView");
			resources.ApplyResources(this, "$this");
			this.Name = "controlContactFolders";
			this.Controls.SetChildIndex(this.treeView, 0);
			this.ResumeLayout(false);

		}


        protected override Task<FolderCountInfo> GetFolderItemCountAsync(FolderTreeNode node)
        {
            // Only contact folders without QueryTextAndFolders get their count synchronously from
            // ContactItems.Count; all other nodes use the base asynchronous count.
            if (GetFolderForTreeNode(node) != null &&
                    (node.Folder.Type & FolderType.Contact) != 0 &&
                    node.Folder.QueryTextAndFolders == null)
			{
                try
                {
                    return Task.FromResult(new FolderCountInfo(FolderCount.All(node.Folder.ContactItems.Count)));
                }
                catch(ObjectDisposedException) { }
			}
            return base.GetFolderItemCountAsync(node);
        }

        protected override bool SupportsCountBalloon(FolderTreeNode node)
        {
            // Folders with QueryTextAndFolders set never show a count balloon, which matches the
            // rule in GetFolderItemCountAsync that keeps them off the direct item count.
            if (node.Folder.QueryTextAndFolders != null)
                return false;
            return base.SupportsCountBalloon(node);
        }
    }
}
