/*
 * A folder tree control for task folders that hides the new-distribution-list menu item and shows
 * checkboxes only on nodes whose folder type includes Task. While no account carries the Local
 * flag, it hides the "/Local Folders" node and stops it and the empty-path node from showing as
 * parents. The default selection tries the default local account's task folder, then the fallback
 * mail account's, and only then the base choice.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
  public class controlTaskFolders : controlFolders
  {
    protected override ItemType SearchFolderItemType => ItemType.Task;

    public controlTaskFolders()
    {
      this.InitializeComponent();
      ((ToolStripItem) this.menuItem_Context_NewDistributionList).Visible = false;
      this.FilterFolderType = true;
      this.DefaultFolderType = FolderType.Task;
      this.ShowTrashInLocalAccounts = false;
      this.SelectableAccountFolders = false;
      this.ShowCheckboxes = true;
    }

    public override void SelectDefaultFolder()
    {
      Folder specialFolder = Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.Task, false);
      // A folder that the tree would hide is dropped, so the next candidate is tried instead.
      if (specialFolder != null && !this.ShouldDisplayFolder(specialFolder))
        specialFolder = (Folder) null;
      if (specialFolder == null)
      {
        specialFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Task, true);
        if (specialFolder != null && !this.ShouldDisplayFolder(specialFolder))
          specialFolder = (Folder) null;
      }
      if (specialFolder != null)
        this.SelectedFolder = specialFolder;
      else
        base.SelectDefaultFolder();
    }

    protected override bool ShouldShowAsParent(Folder folder)
    {
      if ((folder.Path == "" || folder.Path == "/Local Folders") && !Program.AccountManager.Accounts.Any<IAccount>((Func<IAccount, bool>) (acc => acc.AccountType.HasFlag((Enum) AccountType.Local))))
        return false;
      return base.ShouldShowAsParent(folder);
    }

    protected override bool ShouldDisplayFolder(Folder folder)
    {
      if (folder.Path == "/Local Folders" && !Program.AccountManager.Accounts.Any<IAccount>((Func<IAccount, bool>) (acc => acc.AccountType.HasFlag((Enum) AccountType.Local))))
        return false;
      return base.ShouldDisplayFolder(folder);
    }

    protected override void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
    {
      // The whole handler, including the fall-through to the base handler, runs inside the
      // Marshalling.SafeInvoke call on this control.
      Marshalling.SafeInvoke((Control) this, (Delegate) new MethodInvoker(() =>
      {
        if (e.Action == NotifyCollectionChangedAction.Add)
        {
          int localAccountCount = Program.AccountManager.Accounts.Count<IAccount>((Func<IAccount, bool>) (acc => acc.AccountType.HasFlag((Enum) AccountType.Local)));
          int addedLocalAccountCount = e.NewItems.Count<IAccount>((Func<IAccount, bool>) (acc => acc.AccountType.HasFlag((Enum) AccountType.Local)));
          // Example: the account list now holds one local account, and this event added exactly
          // that one. "/Local Folders" has just become displayable, so the tree is rebuilt with it
          // expanded. If the nodes are not loaded yet, the base handler runs instead.
          if (localAccountCount == 1 && addedLocalAccountCount == 1 && this.nodesLoaded)
          {
            this.expandPaths.Add(Program.AccountManager.LocalFolders.Path);
            this.ReloadNodes();
            // Returning here skips the base handler, because the reload already covers this event.
            return;
          }
        }
        base.Accounts_CollectionChanged(sender, e);
      }), new object[0]);
    }

    protected override void SpecializeFolderNode(controlFolders.FolderTreeNode folderNode)
    {
      // A node gets a checkbox only if its folder type has the Task flag.
      folderNode.ShowCheckbox = folderNode.Folder.Type.HasFlag((Enum) FolderType.Task);
      base.SpecializeFolderNode(folderNode);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof (controlTaskFolders));
      this.SuspendLayout();
      resources.ApplyResources((object) this.treeView, "treeView");
      this.Name = "controlTaskFolders";
      this.Controls.SetChildIndex((Control) this.treeView, 0);
      this.ResumeLayout(false);
    }
  }
}
