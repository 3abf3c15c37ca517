/*
 * Describes a ControlToolStripUpDown to accessibility clients as a spin button, working out state
 * and value from the control each time they are read.
 */
using System.Windows.Forms;
namespace RenriVel.Common.UI.Controls.ControlToolStrip.Accessibility
{
    public class ControlToolStripUpDownAccessibleObject : Control.ControlAccessibleObject
    {
        private ControlToolStripUpDown stripUpDown;
        public ControlToolStripUpDownAccessibleObject(ControlToolStripUpDown stripUpDown)
            : base(stripUpDown)
        {
            this.stripUpDown = stripUpDown;
        }
        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.SpinButton;
            }
        }
        public override AccessibleStates State
        {
            get
            {
                // Focusable is always set, and Focused is added only while the control has focus,
                // as in the toolstrip button object.
                AccessibleStates state = AccessibleStates.Focusable;
                if (stripUpDown.Focused)
                    state |= AccessibleStates.Focused;
                return state;
            }
        }
        public override string Value
        {
            get
            {
                // Clients get the control's current Value converted with ToString, so the text
                // follows the value on each read.
                return stripUpDown.Value.ToString();
            }
            set
            {
            }
        }
    }
}
