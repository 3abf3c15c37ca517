/*
 * Extends the popup helper so that each assigned control takes the active theme. The helper's own
 * colors come from the theme's form background and foreground, and the control and all its
 * descendants are themed depth-first.
 */
using System.Windows.Forms;
using System.ComponentModel;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.UI.Themes;

namespace RenriVel.UI
{
    public class PopupWindowHelperEx : RenriVel.Common.UI.PopupWindowHelper
    {
        public PopupWindowHelperEx(IContainer container)
            : base(container)
        {

        }

        public override void AssignControl(Control control)
        {
            base.AssignControl(control);

            // Theming happens once, at assignment; controls added to the tree afterwards are not
            // visited by this code.
            setTheme(control);
        }

        protected virtual void setTheme(Control control)
        {
            base.BackColor = ThemeManager.Instance.ActiveTheme.FormBackground;
            base.ForeColor = ThemeManager.Instance.ActiveTheme.FormForeground;

            setThemeForControl(control);
        }

        protected virtual void setThemeForControl(Control control)
        {
            ThemeSetter.SetThemeForControl(control);

            foreach (Control childControl in control.Controls)
            {
                setThemeForControl(childControl);
            }
        }
    }
}
