/*
 * Reports a ControlToolStripSeparator to accessibility clients with a fixed separator role; the
 * rest comes from the base control wrapper.
 */
using System.Windows.Forms;
namespace RenriVel.Common.UI.Controls.ControlToolStrip.Accessibility
{
    public class ControlToolStripSeparatorAccessibleObject : Control.ControlAccessibleObject
    {
        private ControlToolStripSeparator separator;
        public ControlToolStripSeparatorAccessibleObject(ControlToolStripSeparator separator)
            : base(separator)
        {
            this.separator = separator;
        }
        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Separator;
            }
        }
        /// <summary>
        /// Returns None whatever the control's focus, visibility or enabled state.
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
