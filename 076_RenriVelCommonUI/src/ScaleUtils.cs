using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// DPI scaling of sizes laid out for 96 DPI. The factor of a control is its monitor's DPI over
    /// 96; here every control shows on the system DPI (<see cref="OSScaleFactor"/>), so a null
    /// control or one without a handle gets that factor as well.
    /// </summary>
    public static class ScaleUtils
    {
        private static SizeF? osScaleFactor;

        /// <summary>
        /// The system DPI over 96 (1.5 x 1.5 at 144 DPI).
        /// </summary>
        public static SizeF OSScaleFactor
        {
            get
            {
                if (osScaleFactor == null)
                {
                    try
                    {
                        using Graphics g = Graphics.FromHwnd(IntPtr.Zero);
                        osScaleFactor = new SizeF(g.DpiX / 96f, g.DpiY / 96f);
                    }
                    catch (Exception)
                    {
                        // No display (a service or a headless run): no scaling.
                        osScaleFactor = new SizeF(1f, 1f);
                    }
                }

                return osScaleFactor.Value;
            }
        }

        public static SizeF GetScaleFactor(this Control control)
        {
            return OSScaleFactor;
        }

        /// <summary>
        /// The control's factor relative to the system one, i.e. how much more than the system
        /// DPI (which fonts in points already follow) the control's monitor needs.
        /// </summary>
        public static SizeF GetScaleFactorRelative(Control control)
        {
            SizeF factor = GetScaleFactor(control);
            SizeF os = OSScaleFactor;
            return new SizeF(factor.Width / os.Width, factor.Height / os.Height);
        }

        public static int Scale(Control control, int value) => Scale(GetScaleFactor(control), value);

        /// <summary>The value, in pixels at 96 DPI, scaled for <paramref name="control"/>.</summary>
        public static int ScaleToSystemDefault(this int value, Control control) => Scale(control, value);

        public static int Scale(this int value, Control control) => Scale(control, value);

        public static Size Scale(this Size size, Control control) => Scale(control, size);

        public static float Scale(Control control, float value) => Scale(GetScaleFactor(control), value);

        public static Size Scale(Control control, Size size) => Scale(GetScaleFactor(control), size);

        public static SizeF Scale(Control control, SizeF size) => Scale(GetScaleFactor(control), size);

        public static Point Scale(Control control, Point point) => Scale(GetScaleFactor(control), point);

        public static Rectangle Scale(Control control, Rectangle rect) => Scale(GetScaleFactor(control), rect);

        public static Padding Scale(Control control, Padding padding) => Scale(GetScaleFactor(control), padding);

        public static int Scale(this SizeF factor, int value)
        {
            return (int)Math.Round(value * factor.Width);
        }

        public static float Scale(this SizeF factor, float value)
        {
            return value * factor.Width;
        }

        public static Size Scale(this SizeF factor, Size size)
        {
            return new Size((int)Math.Round(size.Width * factor.Width), (int)Math.Round(size.Height * factor.Height));
        }

        public static SizeF Scale(this SizeF factor, SizeF size)
        {
            return new SizeF(size.Width * factor.Width, size.Height * factor.Height);
        }

        public static Point Scale(this SizeF factor, Point point)
        {
            return new Point((int)Math.Round(point.X * factor.Width), (int)Math.Round(point.Y * factor.Height));
        }

        public static Rectangle Scale(this SizeF factor, Rectangle rect)
        {
            return new Rectangle(Scale(factor, rect.Location), Scale(factor, rect.Size));
        }

        public static Padding Scale(this SizeF factor, Padding padding)
        {
            return new Padding(
                (int)Math.Round(padding.Left * factor.Width),
                (int)Math.Round(padding.Top * factor.Height),
                (int)Math.Round(padding.Right * factor.Width),
                (int)Math.Round(padding.Bottom * factor.Height));
        }

        /// <summary>
        /// A font made for the system DPI, resized for the control's monitor.
        /// </summary>
        public static Font ScaleFont(this Control control, Font font)
        {
            SizeF relative = GetScaleFactorRelative(control);
            return ScaleFont(relative, font);
        }

        public static Font ScaleFont(SizeF factor, Font font)
        {
            if (font == null || factor.Height == 1f)
            {
                return font;
            }

            return new Font(font.FontFamily, font.Size * factor.Height, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }
    }
}
