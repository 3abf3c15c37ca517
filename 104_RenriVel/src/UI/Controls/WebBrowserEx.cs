/*
 * Defines event-argument types for a web browser control, and a message filter that turns Ctrl
 * plus the mouse wheel over that browser into a zoom event. The filter checks each wheel message
 * before it is dispatched. When the message matches, it raises MouseWheelZoom and consumes the
 * message, so the browser does not scroll.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Every property has a setter, so a handler can change Cancel or the other values on the
    /// instance it receives.
    /// </summary>
    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        private string urlValue;
        private string frameValue;
        private int statusCodeValue;
        private bool cancelValue;

        public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel)
        {
            this.urlValue = url;
            this.frameValue = frame;
            this.statusCodeValue = statusCode;
            this.cancelValue = cancel;
        }

        public string Url
        {
            get
            {
                return urlValue;
            }
            set
            {
                urlValue = value;
            }
        }

        public string Frame
        {
            get
            {
                return frameValue;
            }
            set
            {
                frameValue = value;
            }
        }

        public int StatusCode
        {
            get
            {
                return statusCodeValue;
            }
            set
            {
                statusCodeValue = value;
            }
        }

        public bool Cancel
        {
            get
            {
                return cancelValue;
            }
            set
            {
                cancelValue = value;
            }
        }

    }


    public class PageCompletedEventArgs : EventArgs
    {
        public readonly bool Success;

        public PageCompletedEventArgs(bool success)
        {
            Success = success;
        }
    }

    class ZoomMouseWheelFilter : IMessageFilter
    {
        private WebBrowserEx webBrowser;

        public ZoomMouseWheelFilter(WebBrowserEx webBrowser)
        {
            this.webBrowser = webBrowser;
        }

        /// <summary>
        /// Returning true swallows the wheel message. In every other case the method returns false
        /// and the message is dispatched normally.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WebBrowserEx.WM_MOUSEWHEEL && MouseWheelZoom != null)
            {
                System.Drawing.Point p = Control.MousePosition;
                // Equality means Ctrl alone, so Ctrl+Shift or Ctrl+Alt with the wheel passes
                // through unchanged.
                if (Control.ModifierKeys == Keys.Control)
                {
                    if (webBrowser.ClientRectangle.Contains(webBrowser.PointToClient(p)))
                    {
                        // The point test also passes when another window overlaps the browser, so
                        // the window actually under the cursor is looked up. FromChildHandle maps
                        // the browser's inner child windows back to the owning control.
                        IntPtr hwnd = WindowFromPoint(p);
                        Control ctrl = Control.FromChildHandle(hwnd);
                        if (ctrl == webBrowser)
                        {
                            // The wheel delta is the signed high word of WParam, and the
                            // arithmetic shift keeps its sign. For example, one notch up gives 120
                            // and one notch down gives -120.
                            int zoomValue = (int)m.WParam >> 16;
                            MouseWheelZoom(webBrowser, new MouseEventArgs(Control.MouseButtons, 0, p.X, p.Y, zoomValue));
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public event MouseEventHandler MouseWheelZoom;

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(POINT Point);



        // Struct representing a point.  
        public struct POINT
        {
            /// <summary>
            /// X then Y matches the native point passed by value to WindowFromPoint. The implicit
            /// conversions let Control.MousePosition be passed directly.
            /// </summary>
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x; Y = y;
            }

            public static implicit operator Point(POINT p)
            {
                return new Point(p.X, p.Y);
            }

            public static implicit operator POINT(Point p)
            {
                return new POINT(p.X, p.Y);
            }
        }

    }
}
