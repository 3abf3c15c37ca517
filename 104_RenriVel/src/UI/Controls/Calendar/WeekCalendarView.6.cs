using System;

namespace RenriVel.UI.Controls.Calendar
{
    public partial class WeekCalendarView
    {
        #region Hit testing

        /// <summary>
        /// The time under a point whose Y is measured from the top of the full 24-hour canvas,
        /// snapped to the nearest grid line.
        /// </summary>
        private bool GetDateTime(int x, int y, out DateTime dateTime)
        {
            return GetDateTime(x, y, false, SnapToGridMode.Line, true, out dateTime);
        }

        /// <summary>
        /// The time under a point of the view, snapped to the nearest grid line. With
        /// includeMultiDayArea set, a point above the hour grid gives the day of its column.
        /// </summary>
        private bool GetDateTime(int x, int y, bool includeMultiDayArea, out DateTime dateTime)
        {
            return GetDateTime(x, y, includeMultiDayArea, SnapToGridMode.Line, false, out dateTime);
        }

        private bool GetDateTime(int x, int y, bool includeMultiDayArea, SnapToGridMode mode, out DateTime dateTime)
        {
            return GetDateTime(x, y, includeMultiDayArea, mode, false, out dateTime);
        }

        /// <summary>
        /// The inverse of <see cref="GetHourY"/> on screen: the day comes from the column under X,
        /// the time of day from Y (from the top of the 24-hour canvas when absolute is set, else
        /// from the view's scroll position). Returns false outside the day columns, and above the
        /// hour grid unless includeMultiDayArea is set.
        /// </summary>
        private bool GetDateTime(int x, int y, bool includeMultiDayArea, SnapToGridMode mode, bool absolute, out DateTime dateTime)
        {
            dateTime = default;

            int column = GetColumn(x, y);
            if (column == -1)
            {
                return false;
            }

            DateTime day = VisibleDays[column].Date;

            if (!absolute && y < WeekMainVerticalPosition)
            {
                if (!includeMultiDayArea)
                {
                    return false;
                }

                dateTime = day;
                return true;
            }

            int availableHeight = absolute ? 0 : ScrollBar.Value - WeekMainVerticalPosition;
            double minutes = (y + availableHeight) * (double)MINUTES_PER_DAY / virtualHeight;
            minutes = Math.Max(0, Math.Min(MINUTES_PER_DAY, minutes));

            int step = ParentControl.GridHeight;
            switch (mode)
            {
                // Line takes the nearest grid line, Rectangle the start of the grid cell holding
                // the point, Minute whole minutes and Exact the fractional time.
                case SnapToGridMode.Line:
                    minutes = Math.Round(minutes / step) * step;
                    break;
                case SnapToGridMode.Rectangle:
                    minutes = Math.Min(Math.Floor(minutes / step) * step, MINUTES_PER_DAY - step);
                    break;
                case SnapToGridMode.Minute:
                    minutes = Math.Floor(minutes);
                    break;
            }

            dateTime = day.AddMinutes(minutes);
            return true;
        }

        /// <summary>
        /// The X of a date and time in the day columns: the column's left edge plus the part of
        /// the day that has passed. Times in a gap between visible days give the next column's
        /// edge, times before or after the shown days the outer edges.
        /// </summary>
        private int GetXByDateTime(DateTime dateTime)
        {
            int column = GetColumn(dateTime, out bool exactColumn);

            if (column == -1)
            {
                return dateTime < internalVisibleDays[0] ? GetColumnX(0) : GetColumnX(internalVisibleDays.Count);
            }

            if (!exactColumn)
            {
                return GetColumnX(column);
            }

            return GetColumnX(column) + (int)Math.Round((dateTime - internalVisibleDays[column]).TotalDays * WeekColumnWidth);
        }

        #endregion
    }
}
