/*
 * A sidebar box with no contained control: it passes null to the base and returns null from
 * ControlFolders, so it has no folder tree.
 */
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.LeftSpine
{
  public class ControlSidebarBoxFileSync : LeftSpineSidebarBox
  {
    public ControlSidebarBoxFileSync()
      : base(null)
    {
    }

    public override ControlFoldersBase ControlFolders => null;
  }
}
