/*
 * Hosts a calendar composite panel in a left-spine sidebar box and sets up the folder tree inside
 * it with checkboxes, a context menu and stored expanded and checked paths. Both sets of paths are
 * saved back on dispose. The panel's ControlFolders is exposed as this box's folder control, and
 * it is cast to controlFolders wherever the serialization properties are needed. Each account maps
 * to its default calendar folder.
 */
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.LeftSpine
{
  public class ControlSidebarBoxEventFolders : LeftSpineSidebarBox
  {
    public ControlSidebarBoxEventFolders()
      : base(new CalendarCompositePanel())
    {
      // Set before the design-mode return, so it also applies in the designer.
      AllowDrop = true;

      if (UIUtils.DesignMode)
        return;

      CalendarCompositePanel panel = (CalendarCompositePanel)ContainedControl;
      panel.Padding = new Padding(0, 6, 0, 0);
      // The settings go to the tree inside the panel, not to the panel itself, and this cast
      // requires that tree to be a controlFolders.
      controlFolders folders = (controlFolders)panel.ControlFolders;

      folders.ShowCheckboxes = true;
      folders.ShowContextMenu = true;
      folders.ExpandedPathsSerialization = Program.Settings.GetLeftSpineEventFolders(folders.DefaultExpandedPathsSerialization) ?? string.Empty;
      folders.CheckedPathsSerialization = Program.Settings.LeftSpineEventFoldersChecked;
      folders.TreeView.Padding = new Padding(10, 0, 4, 0);

      panel.ShowInAutomationControlView = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && Controls != null && Program.Settings != null)
      {
        CalendarCompositePanel panel = (CalendarCompositePanel)ContainedControl;
        // The paths are saved to the same settings entries the constructor read them from.
        Program.Settings.SetLeftSpineEventFolders(((controlFolders)panel.ControlFolders).ExpandedPathsSerialization);
        Program.Settings.LeftSpineEventFoldersChecked = ((controlFolders)panel.ControlFolders).CheckedPathsSerialization;
      }
      base.Dispose(disposing);
    }

    public override ControlFoldersBase ControlFolders => ((CalendarCompositePanel)ContainedControl).ControlFolders;

    public override void OpenSettings()
    {
      UISettingsManager.ShowSettings("Calendar");
    }

    protected override Folder GetAccountFolder(IAccount account)
    {
      if (account is IAccountWithFolder acc)
        return acc.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);

      return null;
    }
  }
}
