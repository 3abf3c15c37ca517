/*
 * Adapts the folder tree to calendar folders, using the Event folder type and the Calendar account
 * flag where the contact tree uses Contact. The constructor hides the inherited
 * new-distribution-list menu item and hooks paste handling on the tree. The overrides choose which
 * nodes get checkboxes, hide the root and "/Local Folders" when no account has the Calendar flag,
 * pick the default calendar folder and compute event counts. Account additions are queued to the
 * UI thread, where adding the first calendar account reloads the tree with local folders expanded.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Accounts;
using RenriVel.Logging;
using RenriVel.UI.Folders;
using RenriVel.Common.UI;
using RenriVel.Collections;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Объект, отображающий список папок Календаря
	/// </summary>
	public class controlEventFolders : controlFolders
	{
		public controlEventFolders()
		{
			this.InitializeComponent();
            this.menuItem_Context_NewDistributionList.Visible = false;
			//Setting filter folder type
			this.FilterFolderType = true;
			this.DefaultFolderType = FolderType.Event;
			ShowTrashInLocalAccounts = false;

            this.treeView.KeyDown += new KeyEventHandler(this.treeView_KeyDown);
		}

		public override ItemType SearchFolderItemType => ItemType.Event;

		public override void SelectDefaultFolder()
		{
            //Default event folder
            Folder folder = RenriVel.Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
			// A local default calendar that ShouldDisplayFolder rejects is treated as missing, so
			// the fallback mail account's calendar gets a chance before the base selection.
			if(folder != null)
			{
				if (!ShouldDisplayFolder(folder))
				{
					folder = null;
				}
			}
			if (folder == null)
			{
				folder = RenriVel.Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar, true);
				if (folder != null)
				{
					if (!ShouldDisplayFolder(folder))
					{
						folder = null;
					}
				}
			}
			if(folder != null)
			{
				this.SelectedFolder = folder;
			}
			else
			{
				base.SelectDefaultFolder();
			}
		}

		protected override void SpecializeFolderNode(FolderTreeNode folderNode, string changedPropertyName = null)
		{
            // Only folders whose Type includes the Event flag get a checkbox.
            folderNode.ShowCheckbox = (folderNode.Folder.Type & FolderType.Event) != 0;
            base.SpecializeFolderNode(folderNode);
		}

		protected override bool ShouldShowAsParent(Folder folder)
		{
			// The root and "/Local Folders" are hidden as parents only when no account carries the
			// Calendar flag.
			if (folder.Path == "" || folder.Path == "/Local Folders")
			{
				if (!RenriVel.Program.AccountManager.Accounts.Any(acc => (acc.AccountType & AccountType.Calendar) != 0))
				{
					return false;
				}
			}
			return base.ShouldShowAsParent(folder);
		}

		protected override bool ShouldDisplayFolder(Folder folder)
		{
			// Only "/Local Folders" is filtered here; the root path goes straight to the base
			// check.
			if (folder.Path == "/Local Folders")
			{
				if (!RenriVel.Program.AccountManager.Accounts.Any(acc => (acc.AccountType & AccountType.Calendar) != 0))
				{
					return false;
				}
			}
			return base.ShouldDisplayFolder(folder);
		}

		protected override void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			// The check and any reload run on the UI thread, because they change expandPaths and
			// rebuild nodes.
			this.SafeBeginInvoke((Action)delegate ()
			{
				if (e.Action == NotifyCollectionChangedAction.Add)
				{
					int oldCount = RenriVel.Program.AccountManager.Accounts
						.Count(acc => (acc.AccountType & AccountType.Calendar) != 0);
					int newCount = e.NewItems?.Count(acc => (acc.AccountType & AccountType.Calendar) != 0)
						?? 0;
					// For example, if the manager lists one calendar account, NewItems holds one,
					// and the nodes are loaded, the local folders path is added for expansion and
					// the nodes reload.
					if (oldCount == 1 && newCount == 1 && this.nodesLoaded)
					{
						//Forcing the local folders to show up by expanding the newly created
						//local system container
						this.expandPaths.Add(RenriVel.Program.AccountManager.LocalFolders.Path);
						this.ReloadNodes();
						return;
					}
				}
				return;
			});
			base.Accounts_CollectionChanged(sender, e);
		}

		private void treeView_KeyDown(object sender, KeyEventArgs e)
		{
            // A paste key press copies clipboard content into the selected folder through
            // ScheduleDataObject, but only when that folder is physical.
            if(e.KeyData.IsPaste() && this.SelectedFolder != null &&
                this.SelectedFolder.IsPhysical)
            {
                RenriVel.UI.DataObjects.ScheduleDataObject
                    .PasteFromClipboard(this.ParentForm, this.SelectedFolder);
            }
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlEventFolders));
			this.SuspendLayout();
			// 
			// treeView
			// 
			resources.ApplyResources(this.treeView, "treeView");
			resources.ApplyResources(this, "$this");
			this.Name = "controlEventFolders";
			this.Controls.SetChildIndex(this.treeView, 0);
			this.ResumeLayout(false);

		}


        protected override Task<FolderCountInfo> GetFolderItemCountAsync(FolderTreeNode node)
        {
            // Event folders without QueryTextAndFolders take their count directly from
            // EventItems.Count; other nodes defer to the base count.
            if (GetFolderForTreeNode(node) != null &&
                    (node.Folder.Type & FolderType.Event) != 0 &&
                    node.Folder.QueryTextAndFolders == null)
			{
                try
                {
                    return Task.FromResult(new FolderCountInfo(FolderCount.All(node.Folder.EventItems.Count)));
                }
                catch (ObjectDisposedException) { }
			}
            return base.GetFolderItemCountAsync(node);
        }

        protected override bool SupportsCountBalloon(FolderTreeNode node)
        {
            // Folders defined by QueryTextAndFolders never get a count balloon.
            if (node.Folder.QueryTextAndFolders != null)
                return false;
            return base.SupportsCountBalloon(node);
        }
    }
}
