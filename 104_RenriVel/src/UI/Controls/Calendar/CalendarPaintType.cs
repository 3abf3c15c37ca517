using RenriVel.Common.UI.Controls.ControlSparkle;
using RenriVel.Common.UI.Popups;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Calendar
{
    /// <summary>
    /// The print types render the calendar for printing in grayscale or colour.
    /// </summary>
    internal enum CalendarPaintType
    {
        Standard,
        PrintGrayscale,
        PrintColor
    }
}
