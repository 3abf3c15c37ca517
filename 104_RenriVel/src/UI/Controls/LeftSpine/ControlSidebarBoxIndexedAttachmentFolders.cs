/*
 * Hosts an indexed-attachment folder tree, with smart folders shown, in a left-spine sidebar box.
 * Expanded paths are restored from settings when the box is built and saved on dispose. Accounts
 * and folders are resolved through the tree's IndexedAttachmentAccountTreeNode entries. Such a
 * node yields its account, and an account's folder is found by searching the top-level nodes for
 * the one holding that account.
 */
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;
using RenriVel.Accounts;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.LeftSpine
{
  public class ControlSidebarBoxIndexedAttachmentFolders : LeftSpineSidebarBox
  {
    public ControlSidebarBoxIndexedAttachmentFolders()
      : base(new controlIndexedAttachmentFolders())
    {
      if (UIUtils.DesignMode)
        return;

      controlIndexedAttachmentFolders folders = (controlIndexedAttachmentFolders)ContainedControl;
      folders.Padding = new Padding(0, 6, 0, 0);
      folders.TreeView.Padding = new Padding(10, 0, 4, 0);
      folders.ShowSmartFolders = true;
      // The stored value is assigned as is, with no default or null fallback on read; the null
      // guard is applied when saving instead.
      folders.ExpandedPathsSerialization = Program.Settings.LeftSpineIndexedAttachmentFolders;
    }

    public override ControlFoldersBase ControlFolders => ContainedControl as controlIndexedAttachmentFolders;

    protected override void Dispose(bool disposing)
    {
      if (disposing && Controls != null && Program.Settings != null)
      {
        controlIndexedAttachmentFolders folders = ContainedControl as controlIndexedAttachmentFolders;
        // With `?.` and `??`, an empty string is stored if the control is missing or of another
        // type.
        Program.Settings.LeftSpineIndexedAttachmentFolders = folders?.ExpandedPathsSerialization ?? string.Empty;
      }
      base.Dispose(disposing);
    }

    public override void OpenSettings()
    {
      // The settings page name passed here is an empty string.
      UISettingsManager.ShowSettings("");
    }

    protected override IEnumerable<IAccount> GetAccountFromTreeNode(TreeNode node)
    {
      // This always yields exactly one item, and that item is null when the node is not an account
      // node, so callers can receive a null account.
      yield return (node as IndexedAttachmentAccountTreeNode)?.Account;
    }

    protected override Folder GetAccountFolder(IAccount account)
    {
      // Only top-level nodes are searched, comparing accounts by reference; null is returned when
      // no node holds the account.
      return (ContainedControl as controlIndexedAttachmentFolders).TreeView.Nodes.FirstOrDefault(n => (n as IndexedAttachmentAccountTreeNode)?.Account == account) is IndexedAttachmentAccountTreeNode node ? node.Folder : null;
    }
  }
}
