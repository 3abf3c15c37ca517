/*
 * Specializes the folder tree for tasks. It filters to Task folders and shows check boxes only on
 * task folders. It picks the default tasks folder from the default local account, falling back to
 * the fallback mail account. The root and "/Local Folders" are hidden while no mail account
 * exists. The whole tree reloads when the first mail account arrives. Plain task folders are
 * counted straight from their task items.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Folders;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace RenriVel.UI.Controls.Folders
{
    public class controlTaskFolders : controlFolders
    {

        public controlTaskFolders()
        {
            InitializeComponent();

            menuItem_Context_NewDistributionList.Visible = false;
            menuItem_Context_FolderColor.ShowClearColor = true;
            FilterFolderType = true;
            DefaultFolderType = FolderType.Task;

            ShowTrashInLocalAccounts = false;
            SelectableAccountFolders = false;
            // Check boxes are enabled for the control, and SpecializeFolderNode narrows them to
            // task folders node by node.
            ShowCheckboxes = true;
        }

        public override ItemType SearchFolderItemType => ItemType.Task;

        public override void SelectDefaultFolder()
        {
            Folder folder = Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.DefaultTasks);
            // A folder that exists but would not be displayed is discarded, so the next source or
            // the base default is tried.
            if (folder != null && !ShouldDisplayFolder(folder))
                folder = null;

            if (folder == null)
            {
                folder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultTasks, true);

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
            // This control checks for a Mail account in Accounts, whereas the notes control checks
            // for the Local flag in AccountsWithFolders.
            if (folder.Path == "")
                if (!Program.AccountManager.Accounts.Any(acc => (acc.AccountType & AccountType.Mail) > 0)) return false;

            if (folder.Path == "/Local Folders")
                if (!Program.AccountManager.Accounts.Any(acc => (acc.AccountType & AccountType.Mail) > 0)) return false;

            return base.ShouldShowAsParent(folder);
        }

        protected override bool ShouldDisplayFolder(Folder folder)
        {
            if (folder.Path == "/Local Folders")
                if (!Program.AccountManager.Accounts.Any(acc => (acc.AccountType & AccountType.Mail) > 0)) return false;

            return base.ShouldDisplayFolder(folder);
        }

        protected override void Accounts_CollectionChanged(object sender, Collections.NotifyCollectionChangedEventArgs<IAccount> e)
        {
            this.SafeBeginInvoke(() =>
            {
                if (e.Action == Collections.NotifyCollectionChangedAction.Add)
                {
                    int noAccountCount = Program.AccountManager.Accounts.Count(acc => (acc.AccountType & AccountType.Mail) > 0);
                    int countAdd = e.NewItems.Count(acc => (acc.AccountType & AccountType.Mail) > 0);
                    // Example: adding the only mail account makes both counts 1 and reloads the
                    // tree; any later mail account goes to the base handler, as does any add
                    // before nodes are loaded.
                    if (noAccountCount == 1 && countAdd == 1 && nodesLoaded)
                    {
                        // When Local Folders or its path is missing or empty, nothing is queued
                        // for expansion, but the reload still happens.
                        if (!string.IsNullOrEmpty(Program.AccountManager.LocalFolders?.Path))
                        {
                            expandPaths.Add(Program.AccountManager.LocalFolders.Path);
                        }
                        ReloadNodes();
                        return;
                    }
                }

                base.Accounts_CollectionChanged(sender, e);
            });
        }

        protected override void SpecializeFolderNode(FolderTreeNode folderNode, string changedPropertyName = null)
        {
            // Set before the base call, so the base specialization sees which task folders take a
            // check box.
            folderNode.ShowCheckbox = (folderNode.Folder.Type & FolderType.Task) > 0;

            base.SpecializeFolderNode(folderNode);
        }

        protected override Task<FolderCountInfo> GetFolderItemCountAsync(FolderTreeNode node)
        {
            // The fast path covers task folders that are not query folders; a disposed item
            // collection falls back to the base count.
            if (GetFolderForTreeNode(node) != null && (node.Folder.Type & FolderType.Task) > 0 && node.Folder.QueryTextAndFolders == null)
            {
                try
                {
                    return Task.FromResult(new FolderCountInfo(FolderCount.All(node.Folder.TaskItems.Count)));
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlTaskFolders));
            this.SuspendLayout();
            // 
            // controlTaskFolders
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "controlTaskFolders";
            this.Controls.SetChildIndex(this.treeView, 0);
            this.ResumeLayout(false);
        }
    }
}
