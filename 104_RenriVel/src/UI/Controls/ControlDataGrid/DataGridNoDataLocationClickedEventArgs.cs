/*
 * Reports a click at a point of the grid where no data is shown. It carries that point and the
 * mouse buttons pressed, and both are read-only once constructed.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridNoDataLocationClickedEventArgs : EventArgs
    {
        private System.Drawing.Point location;
        public System.Drawing.Point Location { get { return location; } }

        private MouseButtons mouseButtons;
        public MouseButtons MouseButtons { get { return mouseButtons; } }

        public DataGridNoDataLocationClickedEventArgs(System.Drawing.Point location, MouseButtons buttons)
        {
            this.location = location;
            this.mouseButtons = buttons;
        }
    }
}
