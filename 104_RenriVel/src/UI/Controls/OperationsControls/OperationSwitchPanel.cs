/*
 * Stacks visible, undocked child controls from top to bottom. Each is stretched to the inner width
 * and keeps its own height, and the base layout runs afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using ControlPanelSwitcher = RenriVel.Common.UI.Controls.ControlPanelSwitcher;

namespace RenriVel.UI.Controls.OperationsControls;

public class OperationSwitchPanel : ControlPanelSwitcher.SwitchPanel
{
  protected override void OnLayout(LayoutEventArgs e)
  {
    int y = this.Padding.Top;
    foreach (Control? control in Controls)
    {
      // Hidden and docked children are skipped, so they take no vertical space here.
      if (control.Visible && control.Dock == DockStyle.None)
      {
        control.Bounds = new Rectangle(this.Padding.Left, y,
          this.Width - this.Padding.Horizontal,
          control.Height);
        y += control.Height;
      }
    }
    base.OnLayout(e);
  }
}
