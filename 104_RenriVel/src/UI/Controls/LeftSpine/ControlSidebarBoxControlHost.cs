/*
 * Wraps an optional child control in a sidebar box and docks it to fill the box; a null child
 * leaves ContainedControl null and the box unable to expand.
 */
using System.Windows.Forms;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.LeftSpine
{
  public class ControlSidebarBoxControlHost : ControlSidebarBox
  {
    public Control ContainedControl { get; }

    public ControlSidebarBoxControlHost(Control containedControl)
    {
      if (containedControl == null)
      {
        CanBeExpanded = false;
      }
      else
      {
        ContainedControl = containedControl;
        Controls.Add(containedControl);
        containedControl.Dock = DockStyle.Fill;
      }
    }
  }
}
