/*
 * Reports the start of a left-button drag on one control. A single left-click press arms the
 * recognizer. The first move that goes past SystemInformation.DragSize with the left button still
 * down calls the callback once, passing the original mouse-down arguments. A release, a move with
 * another button, or a double-click disarms it. Mouse handlers are attached while the control has
 * a handle and removed when the handle is destroyed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
    public class DragRecognizer
    {
        Control control;
        MouseEventHandler callback;
        private MouseEventArgs mouseDownEvent = new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0);
        private bool charged;

        public Point Location
        {
            // The point of the last mouse-down, which is (0,0) before any press.
            get { return mouseDownEvent.Location; }
        }

        public DragRecognizer(Control control, MouseEventHandler callback)
        {
            this.control = control;
            this.callback = callback;
            control.HandleCreated += Control_HandleCreated;
            control.HandleDestroyed += Control_HandleDestroyed;
            // The handle already exists, so HandleCreated will not fire for it; the handlers are
            // attached now instead.
            if (control.IsHandleCreated)
            {
                Control_HandleCreated(control, System.EventArgs.Empty);
            }
        }

        void Control_HandleCreated(object sender, System.EventArgs e)
        {
            control.MouseDown += Control_MouseDown;
            control.MouseUp += Control_MouseUp;
            control.MouseMove += Control_MouseMove;
        }

        void Control_HandleDestroyed(object sender, System.EventArgs e)
        {
            control.MouseDown -= Control_MouseDown;
            control.MouseUp -= Control_MouseUp;
            control.MouseMove -= Control_MouseMove;
        }

        void Control_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDownEvent = e;
            charged = e.Button == MouseButtons.Left && e.Clicks == 1;
        }

        void Control_MouseUp(object sender, MouseEventArgs e)
        {
            charged = false;
        }

        void Control_MouseMove(object sender, MouseEventArgs e)
        {
            Size dragSize = SystemInformation.DragSize;
            // The comparison is strictly greater: with a 4x4 drag size, a 5-pixel move starts the
            // drag and a 4-pixel move does not.
            bool delta = (System.Math.Abs(e.Location.X - mouseDownEvent.X) > dragSize.Width
                || System.Math.Abs(e.Location.Y - mouseDownEvent.Y) > dragSize.Height);
            if (e.Button == MouseButtons.Left)
            {
                if (charged && delta)
                {
                    // Disarms before calling back, so the callback fires only once per press.
                    charged = false;
                    callback(this, mouseDownEvent);
                }
            }
            else
            {
                charged = false;
            }
        }
    }
}
