/*
 * Turns the folder tree into a contact-folder picker with checkboxes, filtered to contact folders.
 * The overrides hide the root node and the local folders node unless some account has the IMAP
 * flag. When the first IMAP account is added after the nodes have loaded, the tree is rebuilt with
 * the local folders path queued for expansion. An optional all-contacts node is added when
 * ShowAllItemFolders is set. Default selection tries the local account's contacts folder, then the
 * fallback mail account's, then the base choice.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Storage.Application;
using RenriVel.Common.UI;

using RenriVel.Resources.UI;
using System.ComponentModel;

namespace RenriVel.UI.Controls
{
    public class controlContactFolders : controlFolders
    {
        /// <summary>
        /// Read only in LoadSpecialNodes, so setting the property does nothing to the tree on its
        /// own.
        /// </summary>
        protected bool showAllItemFolders;
        [CategoryAttribute("Custom")]
        public bool ShowAllItemFolders
        {
            get
            {
                return showAllItemFolders;
            }
            set
            {
                showAllItemFolders = value;
            }
        }

        public controlContactFolders() : base()
        {
            InitializeComponent();

            showAllItemFolders = false;

            FilterFolderType = true;
            DefaultFolderType = FolderType.Contact;

            ShowTrashInLocalAccounts = false;

            this.treeView.KeyDown += treeView_KeyDown;
            SelectableAccountFolders = false;
            ShowCheckboxes = true;
        }

        protected override ItemType SearchFolderItemType
        {
            get
            {
                return ItemType.Contact;
            }
        }

        protected override void SpecializeFolderNode(FolderTreeNode folderNode)
        {
            // A checkbox appears whenever the type flags include Contact, even alongside other
            // flags; a folder without that flag gets none.
            folderNode.ShowCheckbox = ((folderNode.Folder.Type & FolderType.Contact) != 0);
            base.SpecializeFolderNode(folderNode);
        }

        protected override bool ShouldShowAsParent(Folder folder)
        {
            // With no IMAP account, an empty path or "/Local Folders" is never treated as a
            // parent, whatever the base rule says.
            if ((folder.Path == "") || (folder.Path == "/Local Folders"))
            {
                if (!Program.AccountManager.Accounts.Any(acc => ((acc.AccountType & AccountType.IMAP) != 0)))
                {
                    return false;
                }
            }

            return base.ShouldShowAsParent(folder);
        }

        protected override bool ShouldDisplayFolder(Folder folder)
        {
            // Only the local folders node is hidden here; other folders, the empty-path one
            // included, fall through to the base rule.
            if (folder.Path == "/Local Folders")
            {
                if (!Program.AccountManager.Accounts.Any(acc => ((acc.AccountType & AccountType.IMAP) != 0)))
                {
                    return false;
                }
            }

            return base.ShouldDisplayFolder(folder);
        }

        protected override void Accounts_CollectionChanged(Object sender, Collections.NotifyCollectionChangedEventArgs<Accounts.IAccount> e)
        {
            Marshalling.SafeInvoke(this, new MethodInvoker(() =>
            {
                if (e.Action == Collections.NotifyCollectionChangedAction.Add)
                {
                    int imapCount = Program.AccountManager.Accounts.Count(acc => ((acc.AccountType & AccountType.IMAP) != 0));
                    int addedAccounts = e.NewItems.Count(acc => ((acc.AccountType & AccountType.IMAP) != 0));

                    // Both counts equal one when the account list holds exactly one IMAP account
                    // and the added batch holds exactly one. Only then, and only once nodes are
                    // loaded, is the tree reloaded instead of running the base handler; the return
                    // skips that handler.
                    if ((imapCount == 1) && (addedAccounts == 1) && nodesLoaded)
                    {
                        expandPaths.Add(Program.AccountManager.LocalFolders.Path);
                        ReloadNodes();
                        return;
                    }
                }

                base.Accounts_CollectionChanged(sender, e);
            }));
        }

        protected override void LoadSpecialNodes()
        {
            base.LoadSpecialNodes();

            if (showAllItemFolders)
            {
                Folder folder = Program.AccountManager.AllContactsFolder;

                // Stored in folderToNode under its folder so lookups by folder find this node,
                // with priority -1 and a localized caption.
                var folderNode = new FolderTreeNode(this, folder);
                folderNode.Priority = -1;
                folderNode.Text = Controls_base.AllContacts;
                folderToNode[folder] = folderNode;

                this.RootCollection.Add(folderNode);
            }
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Public entry point that rebuilds the whole tree.
        /// </summary>
        public void RefreshFolders()
        {
            ReloadNodes();
        }

        public override void SelectDefaultFolder()
        {
            Folder defaultFolder = null;

            /* find the default local contacts folder */
            defaultFolder = Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.Contact, false);

            // A candidate the display rules would hide is dropped, so a hidden folder is never
            // selected.
            if (defaultFolder != null)
            {
                if (!ShouldDisplayFolder(defaultFolder))
                {
                    defaultFolder = null;
                }
            }

            /* maybe there's no local email account */
            if (defaultFolder == null)
            {
                /* find the default email contacts folder */
                defaultFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Contact, true);
                if (defaultFolder != null)
                {
                    if (!ShouldDisplayFolder(defaultFolder))
                    {
                        defaultFolder = null;
                    }
                }
            }

            // When neither account yields a displayable contacts folder, the base class picks the
            // selection.
            if (defaultFolder != null)
            {
                SelectedFolder = defaultFolder;
            }
            else
            {
                base.SelectDefaultFolder();
            }
        }

        /// <summary>
        /// Applies the resource settings to the tree view and puts it at child index 0, with layout
        /// suspended during the changes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(controlContactFolders));
            this.SuspendLayout();
            resources.ApplyResources(this.treeView, "treeView");
            this.Name = "controlContactFolders";
            this.Controls.SetChildIndex(this.treeView, 0);
            this.ResumeLayout(false);
        }
    }
}
