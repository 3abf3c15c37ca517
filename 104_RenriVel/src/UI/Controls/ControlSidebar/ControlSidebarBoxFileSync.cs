/*
 * A left-spine sidebar box built with no contained control.
 */
namespace RenriVel.UI.Controls.ControlSidebar
{
    using System.Windows.Forms;

    using Mail;

    public class ControlSidebarBoxFileSync : LeftSpineSidebarBox
    {
        public ControlSidebarBoxFileSync() : base(null)
        {
        }
    }
}
