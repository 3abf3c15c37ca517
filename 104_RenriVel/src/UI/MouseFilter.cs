/*
 * Message filter that sends mouse-wheel input to the control under the cursor when that differs
 * from the control the message was addressed to, and shows a hidden cursor on mouse move. A wheel
 * message is matched either to a WinForms control or to the active tooltip's native window. It is
 * then either handed to a scrollable CefWebBrowserEx through ScrollCefWebBrowser or reposted to
 * the hovered control. Returning true consumes the original message; false lets normal dispatch
 * continue.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WinApi;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.UI
{
    internal class MouseFilter : IMessageFilter
    {
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_MOUSEWHEEL = 0x020A;

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_MOUSEWHEEL:
                    {
                        // FromChildHandle is the fallback for native child windows, such as a
                        // browser's inner window, that no control owns directly.
                        var ctrl = Control.FromHandle(m.HWnd);
                        if (ctrl == null)
                        {
                            ctrl = Control.FromChildHandle(m.HWnd);
                        }

                        if (ctrl != null)
                        {
                            // The wheel message's LParam holds screen coordinates; reading signed
                            // words keeps positions on monitors left of or above the primary one
                            // negative rather than wrapping to large values.
                            var hovered = Control.FromChildHandle(Win32.WindowFromPoint((POINT)new Point(m.LParam.SignedLoWord(), m.LParam.SignedHiWord())));
                            // A browser that cannot scroll hands the wheel on to its parent so the
                            // enclosing container scrolls instead.
                            if (hovered is CefWebBrowserEx htmlView && !htmlView.Scrollable)
                            {
                                hovered = hovered.Parent;
                            }

                            // When the hovered control is the addressee, the message falls through
                            // unchanged, so it is never reposted to its own target.
                            if (ctrl != hovered && hovered != null)
                            {
                                if (hovered is CefWebBrowserEx htmlCtrl && htmlCtrl.Scrollable)
                                {
                                    return ScrollCefWebBrowser(htmlCtrl, m);
                                }

                                // The copy is posted asynchronously and the original is swallowed
                                // by returning true.
                                Win32.PostMessage(hovered.Handle, m.Msg, m.WParam, m.LParam);
                                return true;
                            }
                        }
                        else if (ToolTipHelper.ActiveToolTip != null && ToolTipHelper.ActiveToolTipWindow != null)
                        {
                            // Reads ToolTip's private "_window" field by reflection to tell
                            // whether the message went to the active tooltip's native window.
                            FieldInfo? fieldInfo = typeof(ToolTip).GetField("_window", BindingFlags.Instance | BindingFlags.NonPublic);
                            if (fieldInfo != null && fieldInfo.GetValue(ToolTipHelper.ActiveToolTip) is NativeWindow window && window.Handle == m.HWnd)
                            {
                                // The tooltip's content control, not the tooltip window, is the
                                // one that receives the wheel.
                                var tooltip = Control.FromHandle(ToolTipHelper.ActiveToolTipWindow.Handle);
                                if (tooltip != null)
                                {
                                    if (tooltip is CefWebBrowserEx htmlCtrl)
                                    {
                                        if (htmlCtrl.Scrollable)
                                        {
                                            return ScrollCefWebBrowser(htmlCtrl, m);
                                        }
                                        tooltip = tooltip.Parent.EnsureNotNull();
                                    }
                                    Win32.PostMessage(tooltip.Handle, m.Msg, m.WParam, m.LParam);
                                    return true;
                                }
                            }
                        }
                        break;
                    }
                case WM_MOUSEMOVE:
                    {
                        var info = new CURSORINFO();
                        // GetCursorInfo needs cbSize set to the structure size before the call.
                        info.cbSize = Marshal.SizeOf(typeof(CURSORINFO));
                        Win32.GetCursorInfo(ref info);

                        if (info.flags == 0)
                        {
                            // Mouse cursor is hidden, so it's about to be shown.
                            Cursor.Show();
                        }
                        break;
                    }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the wheel was delivered to the browser; with no browser or with
        /// Ctrl held it returns false, so the original message proceeds.
        /// </summary>
        private bool ScrollCefWebBrowser(CefWebBrowserEx control, Message m)
        {
            if (control.Browser != null && Control.ModifierKeys != Keys.Control)
            {
                // Xilium.CefGlue is not working good with different DPIs so have to do some DPI scaling fix
                if (Environment.OSVersion.Version.Major < 10)
                {
                    // Post the exact message to the handle as is
                    // This eliminates the problem with smooth scroll
                    if (control.NativeBrowserWindowHandle != IntPtr.Zero)
                    {
                        Win32.PostMessage(control.NativeBrowserWindowHandle, m.Msg, m.WParam, m.LParam);
                    }
                    // Returns true even when no native window exists, so the message is dropped.
                    return true;
                }
                // Turns screen coordinates into coordinates relative to the control's top-left
                // corner, e.g. cursor (500,300) with the control at (400,200) gives (100,100).
                Point location = control.PointToScreen(new Point(0, 0));
                int xPos = m.LParam.SignedLoWord() - location.X;
                int yPos = m.LParam.SignedHiWord() - location.Y;
                if (Environment.OSVersion.Version.Major < 10)
                {
                    xPos = (int)(xPos / ScaleUtils.OSScaleFactor.Width);
                    yPos = (int)(yPos / ScaleUtils.OSScaleFactor.Width);
                }

                using (CefBrowserHost? host = control.Browser.GetHost())
                {
                    // The wheel delta is the signed high word of WParam, sent as vertical scroll
                    // with no horizontal delta and no modifiers; the using block disposes the host
                    // afterwards.
                    host?.SendMouseWheelEvent(new CefMouseEvent(xPos, yPos, 0), 0, m.WParam.SignedHiWord());
                }
                return true;
            }
            return false;
        }
    }
}
