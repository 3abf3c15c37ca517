using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.Calendar
{
    /// <summary>
    /// The month view of <see cref="controlCalendar"/>: a grid of whole weeks (seven columns, one row
    /// per week) covering the month of the selected date. Each day cell has a day-number line at its
    /// top and one line per event below it.
    /// </summary>
    public class MonthCalendarView
    {
        private const int DAYS_PER_WEEK = 7;
        private const int DEFAULT_WEEKS = 5;

        private int weeks = DEFAULT_WEEKS;

        public MonthCalendarView(controlCalendar controlcalendar)
        {
            ParentControl = controlcalendar;
        }

        public controlCalendar ParentControl { get; }

        /// <summary>
        /// The first shown day (the start of the first week row), or MinValue before any layout.
        /// </summary>
        public DateTime MonthStartDate { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// The last millisecond of the last shown day, inclusive like WeekCalendarView.WeekEndDate.
        /// </summary>
        public DateTime MonthEndDate => MonthStartDate == DateTime.MinValue
            ? DateTime.MinValue
            : MonthStartDate.AddDays(weeks * DAYS_PER_WEEK) - new TimeSpan(0, 0, 0, 0, 1);

        private int LineHeight => ParentControl.Font.Height + 2;

        private float ColumnWidth => ParentControl.ClientSize.Width / (float)DAYS_PER_WEEK;

        private float RowHeight => ParentControl.ClientSize.Height / (float)weeks;

        /// <summary>
        /// The time zone cache of the month view is its layout: it is laid out again for the
        /// (possibly changed) primary time zone on the next paint.
        /// </summary>
        public void RefreshTimeZonesFromSettings()
        {
            ParentControl.Invalidate();
        }

        public DateTime getStartOfTheWeek(DateTime date)
        {
            return CalendarUtils.GetWeekStart(date.Date, ParentControl.WeekFirstDayOfWeek);
        }

        /// <summary>
        /// Aligns the grid so that it starts with the week of the 1st of the selected date's month.
        /// With <paramref name="selectSingleMonth"/> the grid has just the rows the month needs and
        /// the whole month is selected; otherwise it keeps the configured number of weeks. When
        /// <paramref name="isForward"/> is false and the month does not fill the rows, the grid ends
        /// with the month's last week instead of starting with its first.
        /// </summary>
        public void UpdateMonthStartDateAsFullMonth(bool selectSingleMonth, bool isForward)
        {
            DateTime selected = ParentControl.SelectedDateStart;
            DateTime firstDay = new DateTime(selected.Year, selected.Month, 1);
            DateTime lastDay = firstDay.AddDays(DateTime.DaysInMonth(firstDay.Year, firstDay.Month) - 1);
            DateTime gridStart = getStartOfTheWeek(firstDay);
            int monthWeeks = ((lastDay - gridStart).Days / DAYS_PER_WEEK) + 1;

            if (selectSingleMonth)
            {
                weeks = monthWeeks;
            }
            else
            {
                weeks = ParentControl.MonthViewWeeks > 0 ? ParentControl.MonthViewWeeks : DEFAULT_WEEKS;
                if (!isForward && weeks > monthWeeks)
                {
                    gridStart = gridStart.AddDays(-(weeks - monthWeeks) * DAYS_PER_WEEK);
                }
            }

            MonthStartDate = gridStart;
            ParentControl.SetVisibleDays(Enumerable.Range(0, weeks * DAYS_PER_WEEK).Select(d => gridStart.AddDays(d)).ToArray());
            if (selectSingleMonth)
            {
                ParentControl.SetSelectedDateInternal(firstDay, lastDay.AddDays(1));
            }
        }

        /// <summary>
        /// The day under <paramref name="point"/>; default when the point is on no day. The month
        /// view has no time grid, so the result is always a date only.
        /// </summary>
        public DateTime GetDateTimeAt(Point point, out bool dateOnly)
        {
            dateOnly = true;
            if (MonthStartDate == DateTime.MinValue || point.X < 0 || point.Y < 0)
            {
                return default;
            }

            int column = (int)(point.X / ColumnWidth);
            int row = (int)(point.Y / RowHeight);
            if (column >= DAYS_PER_WEEK || row >= weeks)
            {
                return default;
            }

            return MonthStartDate.AddDays(row * DAYS_PER_WEEK + column);
        }

        public Rectangle GetDayRectangle(DateTime dateTime)
        {
            int day = (dateTime.Date - MonthStartDate).Days;
            int row = day / DAYS_PER_WEEK;
            int column = day % DAYS_PER_WEEK;
            return Rectangle.Round(new RectangleF(column * ColumnWidth, row * RowHeight, ColumnWidth, RowHeight));
        }

        /// <summary>
        /// The line of <paramref name="eventItem"/> in the cell of <paramref name="dayToDraw"/>, in the
        /// week row starting at <paramref name="weekStart"/>; empty when the event is not in that
        /// day or its line does not fit in the cell.
        /// </summary>
        public Rectangle GetEventItemRectangle(EventItem eventItem, DateTime weekStart, DateTime dayToDraw, bool paintToPrinter)
        {
            DateTime day = dayToDraw.Date;
            int index = GetEventsInDay(day).IndexOf(eventItem);
            if (index < 0)
            {
                return Rectangle.Empty;
            }

            Rectangle cell = GetDayRectangle(day);
            int top = cell.Top + LineHeight * (index + 1);
            if (top + LineHeight > cell.Bottom)
            {
                return Rectangle.Empty;
            }

            return new Rectangle(cell.Left + 1, top, cell.Width - 2, LineHeight);
        }

        public EventItem GetEventAtLocation(Point point)
        {
            DateTime day = GetDateTimeAt(point, out _);
            if (day == default)
            {
                return null;
            }

            DateTime weekStart = getStartOfTheWeek(day);
            return GetEventsInDay(day).FirstOrDefault(ev => GetEventItemRectangle(ev, weekStart, day, false).Contains(point));
        }

        public void ScrollToEventItem(EventItem eventItem)
        {
            ParentControl.GetStartAndEndDateInPrimaryTimeZone(eventItem, out DateTime start, out _);
            if (start < MonthStartDate || start > MonthEndDate)
            {
                ParentControl.SelectedDate = start;
                UpdateMonthStartDateAsFullMonth(true, true);
            }
            ParentControl.Refresh();
        }

        /// <summary>
        /// The events shown in a day cell, by start and the longer first among equal starts.
        /// </summary>
        private List<EventItem> GetEventsInDay(DateTime day)
        {
            var result = new List<EventItem>();
            if (ParentControl.EventsToShow == null)
            {
                return result;
            }

            foreach (EventItem ev in ParentControl.EventsToShow)
            {
                ParentControl.GetStartAndEndDateInPrimaryTimeZone(ev, out DateTime start, out DateTime end);
                if (start < day.AddDays(1) && (end > day || start >= day))
                {
                    result.Add(ev);
                }
            }

            return result.OrderBy(ev => ev.Start).ThenByDescending(ev => ev.Duration).ToList();
        }
    }
}
