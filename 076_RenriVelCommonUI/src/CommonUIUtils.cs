using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.Renderer;
using CheckBoxRenderer = RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer;
using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// Small helpers shared by the forms and controls: geometry, window messages, zoom keys,
    /// dialogs, the clipboard and control-tree walks.
    /// </summary>
    public static class CommonUIUtils
    {
        /// <summary>
        /// The area of a drop-down menu where its items' texts stand: the display area without the
        /// check and image margins on the left.
        /// </summary>
        public static Rectangle GetTextRectangle(this ToolStripDropDownMenu menu)
        {
            int margin = 0;
            if (menu.ShowCheckMargin)
                margin += menu.ImageScalingSize.Width + 8;
            if (menu.ShowImageMargin)
                margin += menu.ImageScalingSize.Width + 8;
            Rectangle rect = menu.DisplayRectangle;
            return new Rectangle(rect.Left + margin, rect.Top, Math.Max(0, rect.Width - margin), rect.Height);
        }

        /// <summary>
        /// Reads a ControlStyles flag of <paramref name="control"/> (GetStyle is protected).
        /// </summary>
        public static bool GetStyleUsingReflection(this Control control, ControlStyles flag)
        {
            var getStyle = typeof(Control).GetMethod("GetStyle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return (bool)getStyle.Invoke(control, new object[] { flag });
        }

        /// <summary>
        /// Gives <paramref name="control"/> the DPI of the monitor it is about to be shown on (for
        /// a popup opened on another monitor): WinForms keeps the DPI in a private field that only a
        /// DPI change message updates, and the control rescales its constants for the new DPI.
        /// </summary>
        public static void ChangeDeviceDpi(Control control, int dpi)
        {
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            var field = typeof(Control).GetField("deviceDpi", flags);
            if (field == null)
                return;

            int oldDpi = (int)field.GetValue(control);
            field.SetValue(control, dpi);
            typeof(Control).GetMethod("RescaleConstantsForDpi", flags)?.Invoke(control, new object[] { oldDpi, dpi });
        }

        /// <summary>
        /// Gives <paramref name="control"/> the DPI its parent shows at (for a control added in code).
        /// </summary>
        public static void SetDpiByParent(Control control)
        {
            if (control.Parent != null)
                ChangeDeviceDpi(control, control.Parent.GetDeviceDpi());
        }

        /// <summary>
        /// Gives the control <paramref name="font"/> when it has another one. The fonts come from
        /// FontCache and are shared, so the former one is not disposed.
        /// </summary>
        public static void AssignFont(this Control control, Font font)
        {
            if (!Equals(control.Font, font))
                control.Font = font;
        }

        /// <summary>
        /// Gives <paramref name="child"/> the font of <paramref name="parent"/>, its size multiplied
        /// by <paramref name="sizeFactor"/> and in <paramref name="style"/> (Semibold takes the
        /// family's Semibold face where one is installed, else bold; Black is drawn bold).
        /// </summary>
        public static void AssignFontForChildControl(Control parent, Control child, float sizeFactor, FontStyleEx style)
        {
            Font parentFont = parent.Font;
            float size = FontCache.RoundSize(parentFont.SizeInPoints * sizeFactor);
            var fontStyle = (FontStyle)((int)style & 0x0F);
            if ((style & FontStyleEx.Black) != 0)
                fontStyle |= FontStyle.Bold;

            child.Font = (style & FontStyleEx.Semibold) != 0
                ? FontCache.TryCreateSemiboldFont(parentFont.FontFamily.Name, size, fontStyle)
                : FontCache.CreateFont(parentFont.FontFamily, size, fontStyle);
        }

        /// <summary>
        /// The point with its coordinates cut to whole pixels.
        /// </summary>
        public static Point ToPoint(this PointF point)
        {
            return Point.Truncate(point);
        }

        /// <summary>
        /// The text shown as it is in a menu or label: each '&amp;' is doubled so that none becomes a mnemonic mark.
        /// </summary>
        public static string EscapeAmpersand(this string text) => text.Replace("&", "&&");

        /// <summary>
        /// The text without its mnemonic marks: a single '&amp;' is dropped, "&amp;&amp;" becomes
        /// one '&amp;'.
        /// </summary>
        public static string RemoveMnemonic(this string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('&') < 0)
                return text;

            var sb = new System.Text.StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '&')
                {
                    if (i + 1 < text.Length && text[i + 1] == '&')
                    {
                        sb.Append('&');
                        i++;
                    }
                    continue;
                }

                sb.Append(text[i]);
            }

            return sb.ToString();
        }

        public static Keys ZoomInKeys => Keys.Control | Keys.Oemplus;

        public static Keys ZoomOutKeys => Keys.Control | Keys.OemMinus;

        public static Keys ZoomResetKeys => Keys.Control | Keys.D0;

        public static Cursor HandCursor => Cursors.Hand;

        /// <summary>
        /// True while the forms are loaded by a designer.
        /// </summary>
        public static bool DesignMode => LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        /// <summary>
        /// The unit the UI fonts are given in.
        /// </summary>
        public static RenriVel.HtmlOperations.GraphicsUnit UIFontUnit => RenriVel.HtmlOperations.GraphicsUnit.Point;

        public static Size Mul(Size size, int factor)
        {
            return new Size(size.Width * factor, size.Height * factor);
        }

        public static Rectangle Inset(this Rectangle rect, int dx, int dy)
        {
            return new Rectangle(rect.X + dx, rect.Y + dy, rect.Width - 2 * dx, rect.Height - 2 * dy);
        }

        public static Rectangle Inset(Rectangle rect, int left, int top, int right, int bottom)
        {
            return new Rectangle(rect.X + left, rect.Y + top, rect.Width - left - right, rect.Height - top - bottom);
        }

        /// <summary>
        /// The rectangle made smaller on each side by <paramref name="padding"/>.
        /// </summary>
        public static Rectangle Inset(this Rectangle rect, Padding padding)
        {
            return Inset(rect, padding.Left, padding.Top, padding.Right, padding.Bottom);
        }

        /// <summary>
        /// The centre point of the rectangle.
        /// </summary>
        public static Point Mid(this Rectangle rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        public static Rectangle Move(Rectangle rect, int dx, int dy)
        {
            rect.Offset(dx, dy);
            return rect;
        }

        public static RectangleF ToRectangleF(Rectangle rect)
        {
            return new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static Rectangle ToRectangle(this RectangleF rect)
        {
            return Rectangle.Round(rect);
        }

        /// <summary>
        /// <paramref name="rect"/> scaled, keeping its aspect ratio, to the largest size that fits
        /// in <paramref name="bounds"/>.
        /// </summary>
        public static RectangleF ResizeToFit(RectangleF rect, RectangleF bounds)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return new RectangleF(rect.Location, SizeF.Empty);
            }

            float scale = Math.Min(bounds.Width / rect.Width, bounds.Height / rect.Height);
            return new RectangleF(rect.X, rect.Y, rect.Width * scale, rect.Height * scale);
        }

        public static Rectangle ResizeToFit(Rectangle rect, Rectangle bounds)
        {
            return Rectangle.Round(ResizeToFit(ToRectangleF(rect), ToRectangleF(bounds)));
        }

        /// <summary>
        /// <paramref name="rect"/> moved so that its centre is the centre of <paramref name="bounds"/>.
        /// </summary>
        public static RectangleF Center(RectangleF rect, RectangleF bounds)
        {
            return new RectangleF(bounds.X + (bounds.Width - rect.Width) / 2, bounds.Y + (bounds.Height - rect.Height) / 2, rect.Width, rect.Height);
        }

        public static Rectangle Center(Rectangle rect, Rectangle bounds)
        {
            return new Rectangle(bounds.X + (bounds.Width - rect.Width) / 2, bounds.Y + (bounds.Height - rect.Height) / 2, rect.Width, rect.Height);
        }

        /// <summary>
        /// The size an icon of <paramref name="size"/> (at 96 DPI) takes on the device of
        /// <paramref name="graphics"/>.
        /// </summary>
        public static Size GetSuitableImageSize(Graphics graphics, Size size)
        {
            float factor = graphics != null ? graphics.DpiX / 96f : ScaleUtils.OSScaleFactor.Width;
            return new Size((int)Math.Round(size.Width * factor), (int)Math.Round(size.Height * factor));
        }

        public static int GetDeviceDpi(this Control control)
        {
            return (int)Math.Round(96 * ScaleUtils.GetScaleFactor(control).Width);
        }

        /// <summary>
        /// Whether the screen point lies over an open context menu or another tool strip drop-down.
        /// </summary>
        public static bool IsInContextMenu(Point screenPoint)
        {
            return Control.FromChildHandle(WinApi.Win32.WindowFromPoint((WinApi.POINT)screenPoint)) is ToolStripDropDown;
        }

        /// <summary>
        /// Scales a control made in code at 96 DPI to the DPI its parent shows at.
        /// </summary>
        public static void ScaleNewlyCreatedControl(this Control control)
        {
            SizeF factor = ScaleUtils.GetScaleFactor(control);

            if (factor.Width != 1f || factor.Height != 1f)
            {
                control.Scale(factor);
            }
        }

        public static int SignedHiWord(this IntPtr value)
        {
            return (short)(((long)value >> 16) & 0xFFFF);
        }

        public static int SignedLoWord(this IntPtr value)
        {
            return (short)((long)value & 0xFFFF);
        }

        /// <summary>
        /// The screen point packed in a mouse message's LParam.
        /// </summary>
        public static Point GetPointFromLParam(IntPtr lParam)
        {
            return new Point(SignedLoWord(lParam), SignedHiWord(lParam));
        }

        public static Point GetLocation(Message m)
        {
            return GetPointFromLParam(m.LParam);
        }

        public static void SetLocation(ref Message m, Point location)
        {
            m.LParam = (IntPtr)(((location.Y & 0xFFFF) << 16) | (location.X & 0xFFFF));
        }

        public static bool IsZoomIn(Keys keyData)
        {
            return keyData == ZoomInKeys || keyData == (Keys.Control | Keys.Add);
        }

        public static bool IsZoomOut(Keys keyData)
        {
            return keyData == ZoomOutKeys || keyData == (Keys.Control | Keys.Subtract);
        }

        public static bool IsZoomReset(Keys keyData)
        {
            return keyData == ZoomResetKeys || keyData == (Keys.Control | Keys.NumPad0);
        }

        /// <summary>
        /// True when no modifier key is part of <paramref name="keyData"/>.
        /// </summary>
        public static bool IsPlain(Keys keyData)
        {
            return (keyData & Keys.Modifiers) == Keys.None;
        }

        /// <summary>
        /// The language identifier (LANGID) of the current keyboard layout.
        /// </summary>
        public static short GetCurrentInputLanguage(int threadId)
        {
            return (short)(InputLanguage.CurrentInputLanguage.Culture.LCID & 0xFFFF);
        }

        public static void Restore(this Form form)
        {
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }

            form.Show();
            form.Activate();
        }

        public static void ClearAndDispose(this ToolStripItemCollection items)
        {
            ToolStripItem[] copy = items.Cast<ToolStripItem>().ToArray();
            items.Clear();

            foreach (ToolStripItem item in copy)
            {
                item.Dispose();
            }
        }

        public static void ClearAndDispose(this Control.ControlCollection controls)
        {
            Control[] copy = controls.Cast<Control>().ToArray();
            controls.Clear();

            foreach (Control control in copy)
            {
                control.Dispose();
            }
        }

        public static void RemoveAndDisposeWhere(this Control.ControlCollection controls, Func<Control, bool> predicate)
        {
            foreach (Control control in controls.Cast<Control>().Where(predicate).ToList())
            {
                controls.Remove(control);
                control.Dispose();
            }
        }

        /// <summary>
        /// Removes from the menu items the ones <paramref name="predicate"/> picks, and disposes them.
        /// </summary>
        public static void RemoveAndDisposeWhere(this ToolStripItemCollection items, Func<ToolStripItem, bool> predicate)
        {
            foreach (ToolStripItem item in items.Cast<ToolStripItem>().Where(predicate).ToList())
            {
                items.Remove(item);
                item.Dispose();
            }
        }

        public static void SetTextToClipboard(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                Clipboard.Clear();
                return;
            }

            Clipboard.SetText(text);
        }

        public static DialogResult ShowColorDialog(IWin32Window owner, ref Color color)
        {
            using ColorDialog dialog = new() { Color = color, FullOpen = true };
            DialogResult result = dialog.ShowDialog(owner);

            if (result == DialogResult.OK)
            {
                color = dialog.Color;
            }

            return result;
        }

        /// <summary>
        /// Shows the dialog once the current message has been handled, so that the caller's
        /// event handler returns first; the task ends with the dialog's result.
        /// </summary>
        public static Task<DialogResult> ShowDialogAsync(CommonDialog dialog, IWin32Window owner)
        {
            if (owner is Control control && control.IsHandleCreated && !control.IsDisposed)
            {
                TaskCompletionSource<DialogResult> completion = new();
                control.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        completion.SetResult(dialog.ShowDialog(owner));
                    }
                    catch (Exception ex)
                    {
                        completion.SetException(ex);
                    }
                }));
                return completion.Task;
            }

            return Task.FromResult(dialog.ShowDialog(owner));
        }

        /// <summary>
        /// Shows a modal form brought to the front, even when the application is not active.
        /// </summary>
        public static DialogResult ShowDialogInForeground(this Form dialog, IWin32Window owner)
        {
            dialog.TopMost = true;
            dialog.Shown += (s, e) =>
            {
                dialog.Activate();
                dialog.TopMost = false;
            };

            return dialog.ShowDialog(owner);
        }

        public static void BeginInvalidateSafe(Control control)
        {
            if (control != null && control.IsHandleCreated && !control.IsDisposed)
            {
                control.BeginInvoke(new Action(() =>
                {
                    if (!control.IsDisposed)
                    {
                        control.Invalidate();
                    }
                }));
            }
        }

        /// <summary>
        /// The focused control inside <paramref name="control"/>, following the active controls
        /// of nested containers; null when none is focused.
        /// </summary>
        public static Control FindFocusedControl(Control control)
        {
            while (control != null)
            {
                if (control.Focused)
                {
                    return control;
                }

                if (control is ContainerControl container && container.ActiveControl != null)
                {
                    control = container.ActiveControl;
                }
                else
                {
                    return control.Controls.Cast<Control>().Select(FindFocusedControl).FirstOrDefault(c => c != null);
                }
            }

            return null;
        }

        public static Control GetMostDeeplyNestedActiveControl(ContainerControl container)
        {
            Control control = container.ActiveControl;

            while (control is ContainerControl inner && inner.ActiveControl != null)
            {
                control = inner.ActiveControl;
            }

            return control;
        }

        /// <summary>
        /// True when <paramref name="control"/> (or, with <paramref name="recursive"/>, any
        /// control inside it) takes text input.
        /// </summary>
        /// <summary>
        /// Has the window manager round the corners of <paramref name="control"/>'s window (given
        /// corners, radius and border); true when it did. Stand-in: that is the Windows desktop
        /// window manager's work, which this host lacks, so it never does and the caller falls back
        /// to its own window region.
        /// </summary>
        public static bool SetRoundedCorners(Control control, int radius, int borderWidth, Color borderColor, Controls.RoundedCornerSides sides)
        {
            return false;
        }

        /// <summary>
        /// Has the window manager round the corners of <paramref name="control"/>'s window in
        /// <paramref name="cornerStyle"/>; true when it did. Stand-in, see the overload above.
        /// </summary>
        public static bool SetRoundedCorners(Control control, Controls.RoundedCorners cornerStyle, IColorTheme theme)
        {
            return false;
        }

        public static bool ContainsEditableControl(Control control, bool recursive)
        {
            if (control is TextBoxBase { ReadOnly: false } or ComboBox { DropDownStyle: not ComboBoxStyle.DropDownList } or Controls.IInputControl)
            {
                return true;
            }

            return recursive && control.Controls.Cast<Control>().Any(c => ContainsEditableControl(c, true));
        }

        public static bool IsThisFormUnderMousePointer(Form form)
        {
            return form.Visible && form.Bounds.Contains(Control.MousePosition);
        }

        /// <summary>
        /// The location that centres <paramref name="form"/> on its owner's window, kept on
        /// the owner's screen.
        /// </summary>
        public static Point DialogPosition(Form form, IWin32Window owner)
        {
            Control ownerControl = owner as Control ?? (owner != null ? Control.FromHandle(owner.Handle) : null);

            if (ownerControl == null)
            {
                return DialogPositionOnScreen(form);
            }

            Rectangle ownerBounds = ownerControl.RectangleToScreen(ownerControl.ClientRectangle);
            Rectangle area = Screen.FromControl(ownerControl).WorkingArea;
            Point location = new(ownerBounds.X + (ownerBounds.Width - form.Width) / 2, ownerBounds.Y + (ownerBounds.Height - form.Height) / 2);

            return KeepInside(location, form.Size, area);
        }

        public static Point DialogPositionOnScreen(Form form)
        {
            Rectangle area = Screen.FromPoint(Control.MousePosition).WorkingArea;
            Point location = new(area.X + (area.Width - form.Width) / 2, area.Y + (area.Height - form.Height) / 2);

            return KeepInside(location, form.Size, area);
        }

        /// <summary>
        /// A check box glyph of <paramref name="size"/> in <paramref name="color"/>, as an image
        /// for menus and lists.
        /// </summary>
        public static Image GetCheckBoxImage(Color color, Size size, CheckState checkState, bool withBackground)
        {
            Bitmap bitmap = new(size.Width, size.Height);

            using Graphics g = Graphics.FromImage(bitmap);
            System.Windows.Forms.VisualStyles.CheckBoxState state = checkState switch
            {
                CheckState.Checked => System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal,
                CheckState.Indeterminate => System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal,
                _ => System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal,
            };
            Color background = withBackground ? color : Color.Transparent;
            Color tick = withBackground ? (color.GetBrightness() > 0.6f ? Color.Black : Color.White) : color;

            CheckBoxRenderer.DrawCheckBox(g, new Rectangle(Point.Empty, size), state, background, tick, color);

            return bitmap;
        }

        private static Point KeepInside(Point location, Size size, Rectangle area)
        {
            int x = Math.Max(area.Left, Math.Min(location.X, area.Right - size.Width));
            int y = Math.Max(area.Top, Math.Min(location.Y, area.Bottom - size.Height));

            return new Point(x, y);
        }
    }
}
