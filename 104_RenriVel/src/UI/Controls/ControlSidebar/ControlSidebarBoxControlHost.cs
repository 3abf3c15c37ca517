/*
 * Wraps any control in a sidebar box by adding it as a child docked to fill the box.
 */
namespace RenriVel.UI.Controls.ControlSidebar
{
    using System.Windows.Forms;

    using Mail;

    public class ControlSidebarBoxControlHost : ControlSidebarBox
    {

        private Control containedControl;

        public Control ContainedControl
        {
            get
            {
                return this.containedControl;
            }
        }

        public ControlSidebarBoxControlHost(Control containedControl)
        {
            // A null control gives an empty box that cannot be expanded, and ContainedControl then
            // returns null.
            if (containedControl == null) {
                this.CanBeExpanded = false;
                return;
            }
            this.containedControl = containedControl;
                
            this.Controls.Add(containedControl);

            containedControl.Dock = DockStyle.Fill;
        }
    }
}
