/*
 * Adds a Cancel flag to the panel event data; it stays false until a handler sets it.
 */
namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher;

public class PanelActivatingEventArgs : PanelEventArgs
{
    private bool cancel;

    public bool Cancel
    {
        get { return cancel; }
        set { cancel = value; }
    }

    public PanelActivatingEventArgs(SwitchPanel panel)
        : base(panel)
    {
    }
}
