/*
 * Presents a ControlToolStripLabel to accessibility clients as static text with a fixed role and
 * state; other members come from the base control wrapper.
 */
using System.Windows.Forms;
namespace RenriVel.Common.UI.Controls.ControlToolStrip.Accessibility
{
    public class ControlToolStripLabelAccessibleObject : Control.ControlAccessibleObject
    {
        private ControlToolStripLabel label;
        public ControlToolStripLabelAccessibleObject(ControlToolStripLabel label)
            : base(label)
        {
            this.label = label;
        }
        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.StaticText;
            }
        }
        /// <summary>
        /// No flags are reported, not even the Focusable flag that the button and up-down objects
        /// set.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                return AccessibleStates.None;
            }
        }
    }
}
