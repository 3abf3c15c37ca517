using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
    // Measuring text outside painting: the data grid lays out its multi-line cells with it.
    public static partial class CommonPaintUtils
    {
        /// <summary>
        /// A Graphics of <paramref name="control"/> to measure text with; the caller disposes it.
        /// </summary>
        public static Graphics CreateGraphicsForMeasurement(Control control)
        {
            return control.CreateGraphics();
        }
    }
}
