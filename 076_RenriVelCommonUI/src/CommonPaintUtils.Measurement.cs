using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
    // Measuring text outside painting: the data grid lays out its multi-line cells with it.
    public static partial class CommonPaintUtils
    {
        /// <summary>
        /// The width in pixels of the border a control draws for <paramref name="borderStyle"/>.
        /// </summary>
        public static int GetBorderWidth(System.Windows.Forms.BorderStyle borderStyle)
        {
            return borderStyle switch
            {
                System.Windows.Forms.BorderStyle.FixedSingle => 1,
                System.Windows.Forms.BorderStyle.Fixed3D => 2,
                _ => 0
            };
        }

        /// <summary>
        /// A Graphics of <paramref name="control"/> to measure text with; the caller disposes it.
        /// </summary>
        public static Graphics CreateGraphicsForMeasurement(Control control)
        {
            return control.CreateGraphics();
        }

        /// <summary>
        /// Selects <paramref name="font"/> into the device context <paramref name="hdc"/>, so GDI
        /// measures text in it; returns the object it replaced.
        /// </summary>
        public static System.IntPtr SelectFontWinAPI(System.IntPtr hdc, Font font)
        {
            return WinApi.Win32.SelectObject(hdc, font.ToHfont());
        }
    }
}
