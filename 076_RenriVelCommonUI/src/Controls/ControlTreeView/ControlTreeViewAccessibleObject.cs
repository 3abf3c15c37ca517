/*
 * Reports a ControlTreeView to accessibility clients as an outline whose state is always
 * focusable, and also focused while the control holds focus.
 */
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
    public class ControlTreeViewAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
    {
        private ControlTreeView treeView;

        public ControlTreeViewAccessibleObject(ControlTreeView treeView)
            : base(treeView)
        {
            this.treeView = treeView;
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Outline;
            }
        }


        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.Focusable;

                // State is rebuilt on every read, so the focused flag follows the control's
                // current focus without needing an event.
                if (treeView.Focused)
                {
                    state |= AccessibleStates.Focused;
                }

                return state;
            }
        }
    }
}
