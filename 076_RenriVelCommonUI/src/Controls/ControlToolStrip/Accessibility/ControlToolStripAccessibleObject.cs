/*
 * Exposes a ControlToolStrip to accessibility clients as a menu bar, overriding only role and
 * state and leaving the rest to the base control wrapper.
 */
using System.Windows.Forms;
namespace RenriVel.Common.UI.Controls.ControlToolStrip.Accessibility
{
    public class ControlToolStripAccessibleObject : Control.ControlAccessibleObject
    {
        private ControlToolStrip toolStrip;
        public ControlToolStripAccessibleObject(ControlToolStrip toolStrip)
            : base(toolStrip)
        {
            this.toolStrip = toolStrip;
        }
        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.MenuBar;
            }
        }
        /// <summary>
        /// Reports no state flags, whatever the strip's focus or visibility.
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
