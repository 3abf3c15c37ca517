using System;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.MonthCalendar
{
    /// <summary>
    /// Immutable pairing of a grid cell's index, its calendar date and its bounds.
    /// </summary>
    public readonly struct MonthCalendarDayCell
    {
        /// <summary>
        /// The index, date and bounds are stored as given, with no check that they agree with any
        /// grid.
        /// </summary>
        public MonthCalendarDayCell(int index, DateTime date, Rectangle bounds)
        {
            Index = index;
            Date = date;
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }
        public DateTime Date { get; }
        public int Index { get; }
    }
}
