using System;
using System.Windows.Forms;

namespace RenriVel.UI.Themes.ThemeControlPicker;

/// <summary>
/// Message filter of one control pick for the theme editor: a left click picks the control under
/// the mouse (mapped to the control that has a colour group) and is not passed on; Escape or a right
/// click ends the pick.
/// </summary>
public class ThemePickerMessageFilter : IMessageFilter
{
    private const int WM_KEYDOWN = 0x0100;
    private const int WM_LBUTTONDOWN = 0x0201;
    private const int WM_LBUTTONUP = 0x0202;
    private const int WM_LBUTTONDBLCLK = 0x0203;
    private const int WM_RBUTTONDOWN = 0x0204;

    public event EventHandler ExitNeeded;

    public event EventHandler<ThemePickerEventArgs> Pick;

    public bool PreFilterMessage(ref Message m)
    {
        switch (m.Msg)
        {
            case WM_KEYDOWN when (Keys)(int)m.WParam == Keys.Escape:
            case WM_RBUTTONDOWN:
                ExitNeeded?.Invoke(this, EventArgs.Empty);
                return true;
            case WM_LBUTTONDOWN:
                Control control = Control.FromChildHandle(m.HWnd);
                Pick?.Invoke(this, new ThemePickerEventArgs(ControlToColorGroupMapping.MapControl(control)));
                return true;
            case WM_LBUTTONUP:
            case WM_LBUTTONDBLCLK:
                return true;
        }

        return false;
    }
}

/// <summary>
/// The picked control; null when the click was on no mapped control.
/// </summary>
public class ThemePickerEventArgs : EventArgs
{
    public ThemePickerEventArgs(Control control)
    {
        Control = control;
    }

    public Control Control { get; }
}
