/*
 * Mouse event data copied from an existing MouseEventArgs, with an added Cancel flag that handlers
 * can set.
 */
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class SidebarBoxMouseEventArgs : MouseEventArgs
    {
        bool cancel;

        public bool Cancel
        {
            get => this.cancel;
            set => this.cancel = value;
        }
        public SidebarBoxMouseEventArgs(MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
        }
    }
}
