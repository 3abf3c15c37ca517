/*
 * Describes a tool strip button to accessibility clients: its role is drop-down button or push
 * button depending on whether a drop-down arrow is visible, and its state follows the owner's
 * focus.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
    public class ControlToolStripButtonAccessibleObject : Control.ControlAccessibleObject
    {
        private ControlToolStripButton button;

        public ControlToolStripButtonAccessibleObject(
			ControlToolStripButton button)
            : base(button)
        {
            this.button = button;
        }

        public override AccessibleRole Role
        {
            get
            {
                // The role is checked on every read, so it tracks the arrow's current visibility
                // rather than a value fixed at construction.
                if (this.button.IsDropDownArrowVisible())
                {
                    return AccessibleRole.ButtonDropDown;
                }
                else
                {
                    return AccessibleRole.PushButton;
                }
            }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates returnState = AccessibleStates.Focusable;

				if (base.Owner.Focused)
				{
					returnState |= AccessibleStates.Focused;
				}

                return returnState;
            }
        }
    }
}
