/*
 * Provides a splitter only one pixel thick whose grab area is widened by an application-wide
 * message filter that watches mouse movement with no button pressed. When the cursor comes within
 * about half of SplitterSize of the line, inside the splitter's own form and not near another
 * form, the filter shows a resize cursor, captures the mouse for the splitter and swallows the
 * move message. Pressing a button switches the filter off so the drag itself goes through the base
 * splitter, and releasing it switches the filter back on. The constructor registers the filter and
 * Dispose removes it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WinApi;

namespace RenriVel.Common.UI.Controls.SplitterEx
{
    public class SlimSplitter : TransparentSplitter
    {
        #region MouseFilter

        /// <summary>
        /// Tracks whether the cursor is inside the widened band, so the cursor and capture change
        /// only when it enters or leaves the band.
        /// </summary>
        private class MouseFilter : IMessageFilter
        {
            private const int WM_MOUSEMOVE = 0x200;

            private readonly SlimSplitter splitter;

            private bool active = true;
            private bool over;

            public bool Active
            {
                get { return active; }
                // Any change clears the hover state, so after a drag the next move into the band
                // sets the cursor and capture again.
                set
                {
                    if (active != value)
                    {
                        active = value;
                        over = false;
                    }
                }
            }

            public MouseFilter(SlimSplitter splitter)
            {
                this.splitter = splitter;
                splitter.VisibleChanged += splitter_VisibleChanged;
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (Active)
                {
                    // Only button-free moves are examined, so a drag started elsewhere is never
                    // taken over.
                    if ((m.Msg == WM_MOUSEMOVE) && (Control.MouseButtons == MouseButtons.None))
                    {
                        // A hidden splitter switches the filter off until VisibleChanged switches
                        // it back on.
                        if (!splitter.Visible)
                        {
                            active = false;
                            return false;
                        }

                        var p = splitter.PointToScreen(Point.Empty);
                        // The band starts as the splitter's screen bounds and is widened across
                        // the split axis. With SplitterSize 5 and a vertical line at screen x 100,
                        // X becomes 98 and Width 6, so x 98 to 103 counts as over it.
                        var r = new Rectangle(p, splitter.Size);
                        if (splitter.IsVertical)
                        {
                            r.Width = splitter.SplitterSize + 1;
                            r.X -= splitter.SplitterSize / 2;
                            if (r.Contains(Control.MousePosition) && mouseOverParentForm(m))
                            {
                                if (!over)
                                {
                                    over = true;
                                    Cursor.Current = Cursors.SizeWE;
                                    splitter.Capture = true;
                                }
                                // Returning true consumes the move message, so the control under
                                // the cursor does not see it while the band owns the cursor.
                                return true;
                            }
                            if (over)
                            {
                                Cursor.Current = Cursors.Default;
                                over = false;
                                splitter.CaptureInternal = false;
                            }
                        }
                        else
                        {
                            r.Height = splitter.SplitterSize + 1;
                            r.Y -= splitter.SplitterSize / 2;
                            if (r.Contains(Control.MousePosition) && mouseOverParentForm(m))
                            {
                                if (!over)
                                {
                                    over = true;
                                    Cursor.Current = Cursors.SizeNS;
                                    splitter.Capture = true;
                                }
                                return true;
                            }
                            if (over)
                            {
                                Cursor.Current = Cursors.Default;
                                over = false;
                                splitter.CaptureInternal = false;
                            }
                        }
                    }
                }
                return false;
            }

            private void splitter_VisibleChanged(object sender, System.EventArgs e)
            {
                active = this.splitter.Visible;
            }

            private bool mouseOverParentForm(Message m)
            {
                var from = FromChildHandle(m.HWnd);
                // The message's window must resolve to a control on the splitter's own form that
                // is not a dropdown, which keeps menus and other forms from triggering the resize
                // cursor.
                return from != null && !(from is ToolStripDropDown) && from.FindForm() == splitter.FindForm() && !IsTooCloseToAnotherForm();
            }

            /// <summary>
            /// Probes MinGap pixels on both sides of the cursor across the split axis. With MinGap
            /// 15 and a vertical splitter at mouse x 200, it checks x 185 and 215, and if either
            /// point is not on this form the hover is refused.
            /// </summary>
            private bool IsTooCloseToAnotherForm()
            {
                int num = this.splitter.MinGap;
                Point mousePosition = Control.MousePosition;
                Form form = this.splitter.FindForm();
                if (this.splitter.IsVertical)
                {
                    return form != this.FormAtPoint(mousePosition.X - num, mousePosition.Y) || (form != this.FormAtPoint(mousePosition.X + num, mousePosition.Y));
                }
                return form != this.FormAtPoint(mousePosition.X, mousePosition.Y - num) || (form != this.FormAtPoint(mousePosition.X, mousePosition.Y + num));
            }

            private Form FormAtPoint(int x, int y)
            {
                nint hwnd = Win32.WindowFromPoint(new Point(x, y));
                // A zero handle or a window with no matching control gives null, which never
                // equals the splitter's form and so counts as too close.
                return hwnd == 0 ? null : FromChildHandle(hwnd)?.FindForm();
            }
        }

        #endregion MouseFilter

        private int splitterSize = 5;

        private readonly MouseFilter filter;

        [DefaultValue(5)]
        public int SplitterSize
        {
            get { return this.splitterSize; }
            set { this.splitterSize = value; }
        }

        [DefaultValue(15)]
        public int MinGap
        {
            get; set;
        } = 15;

        public SlimSplitter()
        {
            this.filter = new MouseFilter(this);
            Application.AddMessageFilter(this.filter);
        }

        /// <summary>
        /// Removing the filter stops it from handling messages for a disposed splitter and drops
        /// the application's reference to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Application.RemoveMessageFilter(this.filter);
            base.Dispose(disposing);
        }

        public bool IsVertical
        {
            get
            {
                // Top, Bottom, Fill and None docking all count as horizontal.
                return (Dock == DockStyle.Left) || (Dock == DockStyle.Right);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.filter.Active = false;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.filter.Active = true;
            base.OnMouseUp(e);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Forces the thickness across the split axis to one pixel whatever size is requested,
            // so the visible line stays slim.
            if (IsVertical) width = 1; else height = 1;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override Rectangle CalcSplitLineForPaint(int splitSize, int minWeight)
        {
            // The painted split line is moved by half of SplitterSize. Left and Top move it back
            // and Right and Bottom move it forward, so with SplitterSize 5 it shifts by 2. Other
            // Dock values leave it unchanged.
            Rectangle result = base.CalcSplitLineForPaint(splitSize, splitterSize);

            switch (Dock)
            {
                case DockStyle.Bottom:
                    result.Y += splitterSize / 2;
                    break;

                case DockStyle.Top:
                    result.Y -= splitterSize / 2;
                    break;

                case DockStyle.Left:
                    result.X -= splitterSize / 2;
                    break;

                case DockStyle.Right:
                    result.X += splitterSize / 2;
                    break;
            }
            return result;
        }
    }
}
