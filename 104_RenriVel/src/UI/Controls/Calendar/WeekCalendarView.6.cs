using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils;
using System;
using System.Drawing;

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

        #region Scrolling, time zones

        /// <summary>
        /// The first shown time of day for a scrollbar position; the inverse of setting
        /// <see cref="WeekStartHour"/>: the position is the fraction of the day times the virtual
        /// height.
        /// </summary>
        private TimeSpan TransformScrollbarValueToStartHour(int value)
        {
            return virtualHeight > 0 ? TimeSpan.FromDays(value / (double)virtualHeight) : TimeSpan.Zero;
        }

        /// <summary>
        /// Each time zone column gets a header only when more than one time zone is shown.
        /// </summary>
        private bool ShouldDrawTimeZoneHeaders()
        {
            return displayTimeZones.Count > 1;
        }

        #endregion

        #region Event geometry

        public RectangleF GetEventRectangle(IEvent ev, bool ignoreCurrentEventsLocations)
        {
            return GetEventRectangle(ev, ignoreCurrentEventsLocations, false);
        }

        public RectangleF GetEventRectangle(IEvent ev, bool ignoreCurrentEventsLocations, bool secondPart)
        {
            return GetEventRectangle(ev, ignoreCurrentEventsLocations, secondPart, out _, out _, out _, out _, out RectangleF bounds);
        }

        /// <summary>
        /// The box of an event shorter than a day in the hour grid. An event that spans midnight is
        /// drawn in two parts: the first up to the end of its start day, the second (secondPart)
        /// from midnight to its end. boundOuter is the whole width of the day column at the event's
        /// height; bounds is the event's sub-column within it, from the layout of
        /// <see cref="SetEventRelativePositions"/> unless ignoreCurrentEventsLocations is set. An
        /// event outside the shown days gives empty rectangles and column -1.
        /// </summary>
        public RectangleF GetEventRectangle(IEvent ev, bool ignoreCurrentEventsLocations, bool secondPart, out DateTime displayStart, out DateTime displayEnd, out RectangleF boundOuter, out int column, out RectangleF bounds)
        {
            ParentControl.GetStartAndEndDateInPrimaryTimeZone(ev, out DateTime start, out DateTime end);

            bool spansMidnight = CalendarUtils.SpansMidnight(start, end);
            displayStart = spansMidnight && secondPart ? end.Date : start;
            displayEnd = spansMidnight && !secondPart ? new DateTime(start.Year, start.Month, start.Day, 23, 59, 59) : end;

            column = GetColumn(displayStart);
            if (column == -1)
            {
                boundOuter = RectangleF.Empty;
                bounds = RectangleF.Empty;
                return bounds;
            }

            int top = GetHourY(displayStart, false, SnapToGridMode.Minute);
            int height = Math.Max(GetHourY(displayEnd, false, SnapToGridMode.Minute) - top, minEventHeight);
            boundOuter = new RectangleF(GetColumnX(column), top, WeekColumnWidth, height);

            float relativePosition = 0f;
            float relativeWidth = 1f;
            if (!ignoreCurrentEventsLocations && eventsSizesAndLocations.TryGetValue(ev, out var sizeAndLocation))
            {
                relativePosition = secondPart ? sizeAndLocation.RelativePosition2 : sizeAndLocation.RelativePosition;
                relativeWidth = secondPart ? sizeAndLocation.RelativeWidth2 : sizeAndLocation.RelativeWidth;
            }

            // The free space on the right of each column stays clickable for new events.
            float usableWidth = WeekColumnWidth - freeRightEventSpaceScaled;
            bounds = new RectangleF(boundOuter.X + relativePosition * usableWidth, top, relativeWidth * usableWidth, height);
            return bounds;
        }

        /// <summary>
        /// The bar of an event of a day or longer in the all-day area, clipped to the shown week
        /// (and to dayToDraw when given); row is its line in the all-day area.
        /// </summary>
        public void GetMultiDayEventRectangle(IEvent ev, out DateTime displayStart, out DateTime displayEnd, out bool continuesBefore, out bool continuesAfter, out int row, out Rectangle bounds, DateTime? dayToDraw = null)
        {
            ParentControl.GetStartAndEndDateInPrimaryTimeZone(ev, out DateTime start, out DateTime end);

            DateTime clipStart = dayToDraw?.Date ?? WeekStartDate;
            DateTime clipEnd = dayToDraw?.Date.AddDays(1) ?? WeekEndDate;

            continuesBefore = start < clipStart;
            continuesAfter = end > clipEnd;
            displayStart = continuesBefore ? clipStart : start;
            displayEnd = continuesAfter ? clipEnd : end;

            // An event wholly outside the range would give a negative width; the ends are swapped
            // as for the in-place text box.
            if (displayStart > displayEnd)
            {
                (displayStart, displayEnd) = (displayEnd, displayStart);
            }

            multidayEventOrders.TryGetValue(ev, out row);

            int x = GetXByDateTime(displayStart);
            bounds = new Rectangle(x, weekHeaderHeight + (row * (multidayEventHeight + 1)) + 1, GetXByDateTime(displayEnd) - x - freeRightEventSpaceScaled, multidayEventHeight);
        }

        /// <summary>
        /// The shown event under a point: events of a day or longer in the all-day area, shorter
        /// ones (both parts of one that spans midnight) in the hour grid; null when none.
        /// </summary>
        public EventItem GetEventAtLocation(Point location)
        {
            if (ParentControl.EventsToShow == null)
            {
                return null;
            }

            foreach (IEvent ev in ParentControl.EventsToShow)
            {
                if (ev is not EventItem item)
                {
                    continue;
                }

                ParentControl.GetStartAndEndDateInPrimaryTimeZone(ev, out DateTime start, out DateTime end);

                if (CalendarUtils.IsMultiday(start, end))
                {
                    if (location.Y < WeekMainVerticalPosition)
                    {
                        GetMultiDayEventRectangle(ev, out _, out _, out _, out _, out _, out Rectangle bar);
                        if (bar.Contains(location))
                        {
                            return item;
                        }
                    }
                }
                else if (location.Y >= WeekMainVerticalPosition)
                {
                    if (GetEventRectangle(ev, false, false).Contains(location)
                        || (CalendarUtils.SpansMidnight(start, end) && GetEventRectangle(ev, false, true).Contains(location)))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
