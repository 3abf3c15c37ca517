/*
 * Hosts a contact-folder tree in a left-spine sidebar box with checkboxes, a context menu and
 * read-only folders shown. Expanded and checked node paths are loaded from settings when the box
 * is built and both are saved back on dispose. Each account maps to its default contacts folder.
 */
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.LeftSpine
{
  public class ControlSidebarBoxContactsPanel : LeftSpineSidebarBox
  {
    public ControlSidebarBoxContactsPanel()
      : base(new controlContactFolders())
    {
      // Set before the design-mode return, so drag-and-drop is enabled in the designer too.
      AllowDrop = true;

      if (UIUtils.DesignMode)
        return;

      controlContactFolders cf = (controlContactFolders)ContainedControl;
      cf.Padding = new Padding(0, 6, 0, 0);
      cf.ShowCheckboxes = true;
      cf.ShowContextMenu = true;
      cf.ExpandedPathsSerialization = Program.Settings.GetLeftSpineContactFolders(cf.DefaultExpandedPathsSerialization) ?? string.Empty;
      // Checked paths are assigned as stored, without the empty-string fallback used for expanded
      // paths.
      cf.CheckedPathsSerialization = Program.Settings.LeftSpineContactFoldersChecked;
      cf.HideCheckboxIfOneNodePresent = true;
      cf.TreeView.Padding = new Padding(10, 0, 4, 0);
      cf.ShowReadonlyFolders = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && Controls != null && Program.Settings != null)
      {
        controlContactFolders folders = ContainedControl as controlContactFolders;
        // Both serializations are written here, pairing with the two reads in the constructor.
        Program.Settings.SetLeftSpineContactFolders(folders.ExpandedPathsSerialization);
        Program.Settings.LeftSpineContactFoldersChecked = folders.CheckedPathsSerialization;
      }
      base.Dispose(disposing);
    }

    public override ControlFoldersBase ControlFolders => (controlContactFolders)ContainedControl;

    public override void OpenSettings()
    {
      UISettingsManager.ShowSettings("Contacts");
    }

    protected override Folder GetAccountFolder(IAccount account)
    {
      // Accounts without folder support get null.
      if (account is IAccountWithFolder acc)
        return acc.GetSpecialFolder(SpecialFolderType.DefaultContacts, false);

      return null;
    }
  }
}
