/*
 * Supplies the accessibility object for a ControlPanelTabSwitcher; it reports a fixed role, and
 * the base control wrapper handles the other members.
 */
using System.Windows.Forms;
using RenriVel.UI.Controls;
namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher
{
    public class ControlPanelTabSwitcherAccessibleObject : Control.ControlAccessibleObject
    {
        private ControlPanelTabSwitcher tabSwitcher;
        public ControlPanelTabSwitcherAccessibleObject(ControlPanelTabSwitcher tabSwitcher)
            : base(tabSwitcher)
        {
            this.tabSwitcher = tabSwitcher;
        }
        public override AccessibleRole Role
        {
            get
            {
                // The clock role is returned whatever state the switcher is in.
                return AccessibleRole.Clock;
            }
        }
    }
}
