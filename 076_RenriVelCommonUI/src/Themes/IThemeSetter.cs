/*
 * Applies a theme to a WinForms Control, optionally with an explicit IColorTheme.
 */
using System.Windows.Forms;

namespace RenriVel.Common.UI.Themes
{
    public interface IThemeSetter
    {
        void SetThemeForControl(Control control);

        void SetThemeForControl(Control control, IColorTheme theme);
    }
}
