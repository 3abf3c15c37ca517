/*
 * Describes a ControlToolStripButton to accessibility clients, with role and state worked out from
 * the button each time they are read.
 */
using System.Windows.Forms;
namespace RenriVel.Common.UI.Controls.ControlToolStrip.Accessibility
{
    public class ControlToolStripButtonAccessibleObject : Control.ControlAccessibleObject
    {
        private ControlToolStripButton button;
        public ControlToolStripButtonAccessibleObject(ControlToolStripButton button)
            : base(button)
        {
            this.button = button;
        }
        public override AccessibleRole Role
        {
            get
            {
                // A visible drop-down arrow gives the menu-button role; otherwise the role is push
                // button.
                if (button.IsDropDownArrowVisible())
                    return AccessibleRole.ButtonMenu;
                else
                    return AccessibleRole.PushButton;
            }
        }
        public override AccessibleStates State
        {
            get
            {
                // Focusable is always set, and Focused is added only while the button has focus.
                AccessibleStates state = AccessibleStates.Focusable;
                if (button.Focused)
                    state |= AccessibleStates.Focused;
                return state;
            }
        }
    }
}
