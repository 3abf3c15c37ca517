/*
 * Event data naming one panel, held in a read-only public field.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher;

public class PanelEventArgs : EventArgs
{
    public readonly SwitchPanel Panel;

    public PanelEventArgs(SwitchPanel panel)
    {
        Panel = panel;
    }
}
