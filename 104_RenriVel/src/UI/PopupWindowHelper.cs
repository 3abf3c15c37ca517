/*
 * Shows a themed popup that hosts a single control inside a ToolStripDropDown. A caller creates it
 * with a container and then calls AssignControl, which wraps the control and applies the active
 * theme recursively. The popup closes on Alt+F4, and it raises LateClosed once a visibility change
 * that closed it has completed.
 */
using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.UI.Themes;
using System.Drawing.Design;
using System.ComponentModel;

namespace RenriVel.UI
{
    public class PopupWindowHelper : ToolStripDropDown
    {
        Control control;

        public PopupWindowHelper(IContainer container)
        {
            this.DropShadowEnabled = false;
            // Registering with the container ties the popup's disposal to that container's.
            container.Add(this);
        }

        public virtual void AssignControl(Control control)
        {
            this.Margin = this.Padding = Padding.Empty;
            ToolStripControlHost host = new ToolStripControlHost(control);
            host.Margin = host.Padding = Padding.Empty;
            // Each call adds another host item, and the control field keeps only the latest
            // control.
            this.Items.Add(host);
            this.control = control;
            
            setTheme();
        }

        protected virtual void setTheme()
        {
            this.BackColor = ThemeManager.Instance.ActiveTheme.FormBackground;
            this.ForeColor = ThemeManager.Instance.ActiveTheme.FormForeground;

            setThemeForControl(this);
        }

        protected virtual void setThemeForControl(Control control)
        {
            ThemeSetter.SetThemeForControl(control);

            foreach (Control c in control.Controls)
                setThemeForControl(c);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Alt+F4 closes the popup. Any other Alt combination returns false without reaching
            // the base handling.
            if ((keyData & Keys.Alt) == Keys.Alt)
            {
                Keys key = keyData & Keys.KeyCode;

                switch (key)
                {
                    case Keys.F4:
                        this.Close();
                        break;
                    default:
                        return false;
                }
            }

            return base.ProcessDialogKey(keyData);
        }

        bool closedCalled;

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            closedCalled = true;
            base.OnClosed(e);
        }

        protected override void SetVisibleCore(bool visible)
        {
            // The flag is reset before the base call, so LateClosed fires only if OnClosed ran
            // during this call. Handlers therefore run after the base visibility change has
            // finished.
            closedCalled = false;
            base.SetVisibleCore(visible);

            if (closedCalled && LateClosed != null)
                LateClosed(this, EventArgs.Empty);
        }

        public event EventHandler LateClosed;
    }
}
