using System;
using System.Windows.Forms;

namespace RenriVel.UI.Themes.ThemeControlPicker;

/// <summary>
/// Lets the user click a control of the program and reports the theme editor's colour group of it
/// (null when the pick is ended or the control has no group).
/// </summary>
public static class ThemeControlPicker
{
    public static void StartPick(Action<string> picked)
    {
        var filter = new ThemePickerMessageFilter();
        Application.AddMessageFilter(filter);
        filter.ExitNeeded += (s, e) =>
        {
            Application.RemoveMessageFilter(filter);
            picked(null);
        };
        filter.Pick += (s, e) =>
        {
            Application.RemoveMessageFilter(filter);
            picked(e.Control is null ? null : ControlToColorGroupMapping.FindGroupByControl(e.Control));
        };
    }
}
