/*
 * Calendar paint modes: on screen, or printed in grayscale or in color.
 */
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Calendar
{
    internal enum CalendarPaintType
    {
        Standard,
        PrintGrayscale,
        PrintColor
    }
}
