/*
 * Week view layout: hours panel width and its change event, inner width, visible days, time zone
 * count and column X positions.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.UI.Controls.Calendar
{
    public interface IWeekCalendarView
    {
        event EventHandler HoursPanelWidthChanged;
        int HoursPanelWidth { get; }
        int InnerWidth { get; }
        List<DateTime> VisibleDays { get; }
        int TimeZonesCount { get; }
        int GetColumnX(int column);
    }

}
