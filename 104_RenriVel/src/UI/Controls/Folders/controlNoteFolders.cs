/*
 * Specializes the folder tree for notes. It filters to Note folders and shows check boxes only on
 * note folders. It picks the default notes folder from the default local account, falling back to
 * the fallback mail account. "/Local Folders" is hidden when no account with folders carries the
 * Local flag. Category folders follow a common setting, tracked through an event between
 * AttachCallbacks and DetachCallbacks and toggled from the Display context submenu. The tree
 * reloads fully when the first mail account arrives. Item counts for plain note folders come
 * straight from the folder's note items.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Categories;
using RenriVel.UI.Folders;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;

namespace RenriVel.UI.Controls.Folders
{
    public class controlNoteFolders : controlFolders
    {
        /// <summary>
        /// When true, LoadRootCollection copies CommonSettings.ShowNotesCategoryFolders into
        /// ShowCategoryFolders. When false, the value set on the control is kept.
        /// </summary>
        [DefaultValue(true)]
        public bool UseCommonSettingsForFoldersVisibility { get; set; } = true;

        public controlNoteFolders()
        {
            InitializeComponent();

            menuItem_Context_NewDistributionList.Visible = false;
            menuItem_Context_FolderColor.ShowClearColor = true;
            FilterFolderType = true;
            DefaultFolderType = FolderType.Note;

            ShowTrashInLocalAccounts = false;
            SelectableAccountFolders = false;

            CategoryTypes = ItemType.Note;
        }

        public override ItemType SearchFolderItemType => ItemType.Note;

        protected override void LoadRootCollection()
        {
            base.LoadRootCollection();

            if (UseCommonSettingsForFoldersVisibility)
                ShowCategoryFolders = CommonSettings.ShowNotesCategoryFolders;
        }

        protected override void SpecializeFolderNode(FolderTreeNode folderNode, string changedPropertyName = null)
        {
            // Set before the base call, so the base specialization sees the check-box state.
            folderNode.ShowCheckbox = (folderNode.Folder.Type & FolderType.Note) > 0;

            base.SpecializeFolderNode(folderNode);
        }

        public override void SelectDefaultFolder()
        {
            Folder folder = Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.DefaultNotes);
            // A folder that exists but would not be displayed is discarded, so the next source or
            // the base default is tried.
            if (folder != null && !ShouldDisplayFolder(folder))
                folder = null;

            if (folder == null)
            {
                folder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultNotes, true);
                if (folder != null && !ShouldDisplayFolder(folder))
                    folder = null;
            }

            if (folder != null)
                SelectedFolder = folder;
            else
                base.SelectDefaultFolder();
        }

        protected override bool ShouldShowAsParent(Folder folder)
        {
            // Both the root and "/Local Folders" are hidden as parents when no account carries the
            // Local flag (the Local Folders account, which keeps the local notes, is among the accounts with folders).
            if (folder.Path == "")
                if (!Program.AccountManager.AccountsWithFolders.Any(acc => (acc.AccountType & AccountType.Local) > 0)) return false;

            if (folder.Path == "/Local Folders")
                if (!Program.AccountManager.AccountsWithFolders.Any(acc => (acc.AccountType & AccountType.Local) > 0)) return false;

            return base.ShouldShowAsParent(folder);
        }
        /// <summary>
        /// Unlike ShouldShowAsParent, the root path is not checked here; only "/Local Folders" is
        /// hidden.
        /// </summary>
        protected override bool ShouldDisplayFolder(Folder folder)
        {
            if (folder.Path == "/Local Folders")
                if (!Program.AccountManager.AccountsWithFolders.Any(acc => (acc.AccountType & AccountType.Local) > 0)) return false;

            return base.ShouldDisplayFolder(folder);
        }


        protected override void Accounts_CollectionChanged(object sender, Collections.NotifyCollectionChangedEventArgs<IAccount> e)
        {
            this.SafeBeginInvoke(() =>
            {
                // #129334 - Get notes folder from local account and resync it.
                if (e.Action == Collections.NotifyCollectionChangedAction.Add)
                {
                    // Counts mail accounts after the add; when this is the first one and it came
                    // in this change, the whole tree is reloaded with Local Folders expanded
                    // instead of inserting nodes one by one.
                    int noAccountCount = Program.AccountManager.Accounts.Count(acc => (acc.AccountType & AccountType.Mail) > 0);
                    int countAdd = e.NewItems?.Count(acc => (acc.AccountType & AccountType.Mail) > 0) ?? 0;
                    // Example: with no mail accounts, adding one gives 1 and 1 and the tree
                    // reloads. Adding a second mail account gives a total of 2 and goes to the
                    // base handler. Before nodes are loaded, the base handler is used.
                    if (noAccountCount == 1 && countAdd == 1 && nodesLoaded)
                    {
                        // The Local Folders path is queued in expandPaths before ReloadNodes.
                        expandPaths.Add(Program.AccountManager.LocalFolders.Path);
                        ReloadNodes();
                        return;
                    }
                }

                base.Accounts_CollectionChanged(sender, e);
            });
        }

        protected override bool FilterContextMenuItems(TreeNode node, Folder folder)
        {
            // Category nodes get the base filtering and then overrides: New Folder hidden, Manage
            // Categories shown for category folders and the category root, Display shown. True is
            // returned whatever the base returned.
            if (node is CategorySpecialFolderTreeNode || node == categoryRootNode)
            {
                base.FilterContextMenuItems(node, folder);

                menuItem_Context_NewFolder.Visible = false;

                bool isCategoryFolder = node is CategorySpecialFolderTreeNode;
                bool isCategoryRoot = node != null && node == categoryRootNode;

                menuItem_Context_ManageCategories.Enabled = true;
                menuItem_Context_ManageCategories.Visible = isCategoryFolder || isCategoryRoot;

                menuItem_Context_Display.Enabled = true;
                menuItem_Context_Display.Visible = true;

                return true;
            }

            // Other nodes keep the base result, but the Display item is always enabled and
            // visible.
            bool returnValue = base.FilterContextMenuItems(node, folder);

            menuItem_Context_Display.Enabled = true;
            menuItem_Context_Display.Visible = true;
            return returnValue;
        }

        /// <summary>
        /// The search root gets -2 and the category root -1, the two lowest values here; every
        /// other node uses the base priority.
        /// </summary>
        protected override int GetNodePriority(TreeNode node)
        {
            if (node == searchRootNode)
                return -2;

            if (node == categoryRootNode)
                return -1;

            return base.GetNodePriority(node);
        }

        protected override void AttachCallbacks()
        {
            base.AttachCallbacks();

            // Paired with the removal in DetachCallbacks, so the handler is registered only while
            // callbacks are attached.
            CommonSettings.ShowNotesCategoryFoldersChanged += CommonSettings_ShowNotesCategoryFoldersChanged;
        }

        protected override void DetachCallbacks()
        {
            base.DetachCallbacks();

            CommonSettings.ShowNotesCategoryFoldersChanged -= CommonSettings_ShowNotesCategoryFoldersChanged;
        }

        private void CommonSettings_ShowNotesCategoryFoldersChanged(object sender, EventArgs e)
        {
            // Keeps the tree in step with the setting, whether it changes from this control's menu
            // or elsewhere.
            ShowCategoryFolders = CommonSettings.ShowNotesCategoryFolders;
        }


        protected override void menuItem_Context_Display_DropDownOpening(object sender, EventArgs e)
        {
            base.menuItem_Context_Display_DropDownOpening(sender, e);

            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                // Clear drops anything the base added, leaving a single category-root toggle
                // rebuilt on each opening. A new Click handler is attached to each fresh item.
                menuItem.DropDownItems.Clear();

                ToolStripMenuItem menuItemShowRoot = new ToolStripMenuItem(CategoryRootNodeDisplayName())
                {
                    Tag = "Category",
                    Checked = ShowCategoryFolders
                };

                menuItemShowRoot.Click += menuItem_Context_RootFoldersDisplay_Click;

                menuItem.DropDownItems.Add(menuItemShowRoot);
            }
        }

        protected void menuItem_Context_RootFoldersDisplay_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            if (menuItem != null)
            {
                string tag = menuItem.Tag as string;

                // Only the "Category" item writes the setting, inverting its current Checked
                // state. ShowCategoryFolders then follows through the settings-changed handler.
                if (tag != null && tag.Equals("Category"))
                    CommonSettings.ShowNotesCategoryFolders = !menuItem.Checked;
            }
        }

        /// <summary>
        /// Label editing the base allows is kept. A category folder is editable only when it has a
        /// Category; when its Text is empty, editing starts from its DisplayName.
        /// </summary>
        protected override bool allowTreeNodeLabelEdit(TreeNode node, out string displayName)
        {
            if (base.allowTreeNodeLabelEdit(node, out displayName))
                return true;

            if (node is CategorySpecialFolderTreeNode categoryNode)
            {
                if (categoryNode.Category == null)
                    return false;

                if (string.IsNullOrEmpty(categoryNode.Text))
                    displayName = categoryNode.DisplayName;

                return true;
            }

            return false;
        }

        protected override Task<FolderCountInfo> GetFolderItemCountAsync(FolderTreeNode node)
        {
            // The fast path covers note folders that are not query folders; others, and those
            // without a folder for the node, use the base count.
            if (GetFolderForTreeNode(node) != null && (node.Folder.Type & FolderType.Note) > 0 && node.Folder.QueryTextAndFolders == null)
            {
                try
                {
                    // The count is read from the in-memory note item collection. If that
                    // collection is disposed, the exception is swallowed and the base count is
                    // used.
                    return Task.FromResult(new FolderCountInfo(FolderCount.All(node.Folder.NoteItems.Count)));
                }
                catch (ObjectDisposedException)
                {
                }
            }

            return base.GetFolderItemCountAsync(node);
        }

        protected override bool SupportsCountBalloon(FolderTreeNode node)
        {
            // Query folders never show a count balloon.
            if (node.Folder.QueryTextAndFolders != null)
                return false;

            return base.SupportsCountBalloon(node);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlNoteFolders));
            this.SuspendLayout();
            // 
            // controlNoteFolders
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "controlNoteFolders";
            this.Controls.SetChildIndex(this.treeView, 0);
            this.ResumeLayout(false);
        }
    }
}
