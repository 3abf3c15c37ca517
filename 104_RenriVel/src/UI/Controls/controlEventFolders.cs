/*
 * Specializes the folder tree for calendar events. Only event folders get checkboxes, and the
 * local folders root is hidden unless some account has the LocalCalendar flag. Default selection
 * tries the default local account's events folder, then the fallback mail account's, and otherwise
 * defers to the base control. An added account that is the first local calendar forces a full
 * reload with the local folders expanded. Paste shortcuts in the tree paste schedule data from the
 * clipboard into the selected physical folder.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.UI.DataObjects;
using RenriVel.Common.UI;
using RenriVel.Collections;

namespace RenriVel.UI.Controls
{
    public class controlEventFolders : controlFolders
    {
        protected override Storage.Application.ItemType SearchFolderItemType
        {
            get
            {
                return RenriVel.Storage.Application.ItemType.Appointment;
            }
        }

        public controlEventFolders()
            : base()
        {
            InitializeComponent();

            menuItem_Context_NewDistributionList.Visible = false;

            FilterFolderType = true;
            DefaultFolderType = Storage.Application.FolderType.Events;

            ShowTrashInLocalAccounts = false;

            // The handler below only reacts to the two paste shortcuts; other keys pass through
            // untouched.
            treeView.KeyDown += new KeyEventHandler(treeView_KeyDown);
        }

        public override void SelectDefaultFolder()
        {
            Folder folder = Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.Events, false);
            // A folder the tree would not display counts as missing, so the next candidate is
            // tried instead of selecting an invisible node.
            if (folder != null && !ShouldDisplayFolder(folder))
            {
                folder = null;
            }

            if (folder == null)
            {
                folder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Events, true);
                if (folder != null && !ShouldDisplayFolder(folder))
                {
                    folder = null;
                }
            }

            if (folder != null)
            {
                SelectedFolder = folder;
            }
            else
            {
                // Neither candidate exists or is displayable, so the base default selection
                // applies.
                base.SelectDefaultFolder();
            }
        }

        protected override void SpecializeFolderNode(FolderTreeNode folderNode)
        {
            // Bitwise test on the type flags: a folder whose Type includes Events gets a checkbox,
            // while one with only other flags gets none.
            folderNode.ShowCheckbox = ((folderNode.Folder.Type & Storage.Application.FolderType.Events) > 0);

            base.SpecializeFolderNode(folderNode);
        }

        protected override bool ShouldShowAsParent(Storage.Application.Folder folder)
        {
            // Both the empty root path and the local folders path stop acting as parents when no
            // account is a local calendar; every other folder uses the base rule.
            if (folder.Path == String.Empty || folder.Path == "/Local Folders")
            {
                if (!Program.AccountManager.Accounts.Any(acc => (acc.AccountType & Accounts.AccountType.LocalCalendar) > 0))
                {
                    return false;
                }
            }

            return base.ShouldShowAsParent(folder);
        }

        protected override bool ShouldDisplayFolder(Storage.Application.Folder folder)
        {
            // Only the local folders node itself is hidden here; the empty root path still goes to
            // the base check.
            if (folder.Path == "/Local Folders")
            {
                if (!Program.AccountManager.Accounts.Any(acc => (acc.AccountType & Accounts.AccountType.LocalCalendar) > 0))
                {
                    return false;
                }
            }

            return base.ShouldDisplayFolder(folder);
        }

        protected override void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<Accounts.IAccount> e)
        {
            this.SafeInvoke(new MethodInvoker(() =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    int localCalendars = Program.AccountManager.Accounts.Count(acc => (acc.AccountType & Accounts.AccountType.LocalCalendar) > 0);
                    int newLocalCalendars = e.NewItems.Count(acc => (acc.AccountType & Accounts.AccountType.LocalCalendar) > 0);
                    // Example: adding the first LocalCalendar account gives counts 1 and 1, so
                    // already loaded nodes are rebuilt with the local path expanded and the base
                    // handler is skipped. If nodes are not loaded yet, or a second local calendar
                    // brings the total to 2, the base handler runs.
                    if (localCalendars == 1 && newLocalCalendars == 1 && nodesLoaded)
                    {
                        expandPaths.Add(Program.AccountManager.LocalFolders.Path);
                        ReloadNodes();
                        return;
                    }
                }

                base.Accounts_CollectionChanged(sender, e);
            }));
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must match exactly, so Ctrl+Shift+V is not treated as paste.
            if ((e.KeyCode == Keys.V && e.Modifiers == Keys.Control)
                || (e.KeyCode == Keys.Insert && e.Modifiers == Keys.Shift))
            {
                // Paste needs a selected folder that is physical; otherwise the keystroke does
                // nothing.
                if (SelectedFolder != null && SelectedFolder.IsPhysical)
                {
                    ScheduleDataObject.PasteFromClipboard(SelectedFolder);
                }
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenriVel.UI.Controls.controlEventFolders));
            this.SuspendLayout();
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            // 
            // controlEventFolders
            // 
            this.Name = "controlEventFolders";
            this.Controls.SetChildIndex(this.treeView, 0);
            this.ResumeLayout(false);

        }
    }
}
