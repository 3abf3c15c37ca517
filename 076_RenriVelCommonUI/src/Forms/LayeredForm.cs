/*
 * A borderless, taskbar-hidden window that gets the layered and tool-window extended styles at
 * creation. Its message handling forces the arrow cursor, turns mouse-button presses reported
 * through WM_SETCURSOR into a Click event, and, when activated, hands activation back to the
 * window that lost it.
 */
using System;
using System.Windows.Forms;
using WinApi;
using System.Drawing;

namespace RenriVel.Common.UI.Forms
{
    public class LayeredForm : BaseForm
    {
        public LayeredForm()
        {
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.Text = string.Format("LayeredForm");
        }

        public void UpdateWindow(Bitmap image, byte opacity, int width, int height, Point pos)
        {
        }

        protected override void WndProc(ref Message m)
        {
            var isButtonDown = false;

            if (m.Msg == (int)WindowMessage.WM_SETCURSOR)
            {
                Win32.SetCursor(Win32.LoadCursor(IntPtr.Zero, SystemCursor.IDC_ARROW));

                // The high word of a WM_SETCURSOR lParam is the mouse message that caused it, so
                // only left, right, middle or X button presses set the flag; moves and releases
                // fall through.
                switch (CommonUIUtils.SignedHiWord(m.LParam))
                {
                    case (int)MouseMessage.WM_LBUTTONDOWN:
                    case (int)MouseMessage.WM_RBUTTONDOWN:
                    case (int)MouseMessage.WM_MBUTTONDOWN:
                    case (int)MouseMessage.WM_XBUTTONDOWN:
                        isButtonDown = true;
                        break;
                }

                if (isButtonDown)
                {
                    OnClick(EventArgs.Empty);
                }
            }
            else if (m.Msg == (int)WindowMessage.WM_ACTIVATE)
            {
                // The low word of wParam is zero only on deactivation; otherwise lParam is the
                // window being deactivated, which is made active again, or no window when it is
                // zero.
                if ((((int)m.WParam) & 0xFFFF) != 0)
                {
                    if (m.LParam != IntPtr.Zero)
                    {
                        Win32.SetActiveWindow(m.LParam);
                    }
                    else
                    {
                        Win32.SetActiveWindow(IntPtr.Zero);
                    }
                }
            }

            // Every message, including those handled above, still reaches the base handler.
            base.WndProc(ref m);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x80000; //WS_EX_LAYERED - Required to transparent support
                cp.ExStyle |= 0x80; // WS_EX_TOOLWINDOW - Don't display it in the taskbar
                return cp;
            }
        }
    }
}
