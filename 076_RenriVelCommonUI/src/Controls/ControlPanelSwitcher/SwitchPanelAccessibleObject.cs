/*
 * Gives a SwitchPanel an accessibility object that announces it as a page tab; name, bounds and
 * other members come from the base control wrapper.
 */
using System.Windows.Forms;
namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher
{
    public class SwitchPanelAccessibleObject : Control.ControlAccessibleObject
    {
        private SwitchPanel panel;
        public SwitchPanelAccessibleObject(SwitchPanel panel)
            : base(panel)
        {
            this.panel = panel;
        }
        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.PageTab;
            }
        }
    }
}
