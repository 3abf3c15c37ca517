/*
 * Mouse event data that also names the panel involved, passing the other values straight to
 * MouseEventArgs.
 */
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher;

public class PanelMouseEventArgs : MouseEventArgs
{
    public readonly SwitchPanel Panel;

    public PanelMouseEventArgs(SwitchPanel panel, MouseButtons button, int clicks, int x, int y, int delta)
        : base(button, clicks, x, y, delta)
    {
        Panel = panel;
    }
}
