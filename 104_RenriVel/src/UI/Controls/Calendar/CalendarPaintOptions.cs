/*
 * Holds the settings that decide how a calendar is painted, chiefly for printing: separate
 * day-view and week-view values for time range, granularity and use of the calendar range, plus
 * month and output flags. Granularity, PaintFrom, PaintTo and UseCalendarRange store nothing; on
 * each read they pick the day or week value according to IsDayView, so that flag must be set
 * before they are read. CreatePaintOptions fills every print value from Program.Settings.
 */
using System;
using System.Drawing;

namespace RenriVel.UI.Controls.Calendar;

public class CalendarPaintOptions
{
    /// <summary>
    /// Backing field for ClipRectangle; it stays Rectangle.Empty until assigned.
    /// </summary>
    private Rectangle clipRectangle;

    public Rectangle ClipRectangle
    {
        get { return this.clipRectangle; }
        set { this.clipRectangle = value; }
    }

    public bool IsDayView { get; set; }

    public bool PaintToPrinter { get; set; }
    
    /// <summary>
    /// A read-only switch: with IsDayView false it returns WeekGranularity, with true
    /// DayGranularity.
    /// </summary>
    public int Granularity => this.IsDayView ? this.DayGranularity : this.WeekGranularity;
    
    public int DayGranularity { get; set; }
    
    public int WeekGranularity { get; set; }
    
    public DateTime PaintFrom => this.IsDayView ? this.DayPaintFrom : this.WeekPaintFrom;
    
    public DateTime PaintTo => this.IsDayView ? this.DayPaintTo : this.WeekPaintTo;

    public DateTime WeekPaintFrom { get; set; }
    
    public DateTime WeekPaintTo { get; set; }
    
    public DateTime DayPaintFrom { get; set; }
    
    public DateTime DayPaintTo { get; set; }

    public bool UseCalendarRange => this.IsDayView ? this.DayUseCalendarRange : this.WeekUseCalendarRange;
    
    public bool WeekUseCalendarRange { get; set; }
    
    public bool DayUseCalendarRange { get; set; }

    public bool WeekOnlyWorkdays { get; set; }
    
    public bool MonthOnlyWorkdays { get; set; }
    
    public bool MonthPrintLandscape { get; set; }
    
    public bool OneMonthPerPage { get; set; }
    
    public bool PrintInGrayscale { get; set; }

    /// <summary>
    /// Builds printer options from Program.Settings. IsDayView is not set, so it starts false and
    /// the combined properties report week values until a caller changes it.
    /// </summary>
    public static CalendarPaintOptions CreatePaintOptions()
    {
        // The general calendar granularity is passed to the day and week print getters, just as
        // work day start and end are passed to the time getters below.
        int gran = Program.Settings.CalendarGranularity;
        int weekGran = Program.Settings.GetPrintWeekCalendarGranularity(gran);
        int dayGran = Program.Settings.GetPrintDayCalendarGranularity(gran);
        // Times are parsed exactly as "H:mm" with the invariant culture: "7:30" succeeds, while
        // "7.30" fails and falls back to 8:00. The fallback values carry the date of
        // DateTime.MinValue.
        if (!DateTime.TryParseExact(Program.Settings.GetPrintWeekPrintFrom(Program.Settings.WorkDayStart), "H:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out DateTime weekFrom))
        {
            weekFrom = DateTime.MinValue.AddHours(8);
        }
        if (!DateTime.TryParseExact(Program.Settings.GetPrintWeekPrintTo(Program.Settings.WorkDayEnd), "H:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out DateTime weekTo))
        {
            // The end fallback is 16:30, both here and for the day view.
            weekTo = DateTime.MinValue.AddHours(16).AddMinutes(30);
        }
        if (!DateTime.TryParseExact(Program.Settings.GetPrintDayPrintFrom(Program.Settings.WorkDayStart), "H:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out DateTime dayFrom))
        {
            dayFrom = DateTime.MinValue.AddHours(8);
        }
        if (!DateTime.TryParseExact(Program.Settings.GetPrintDayPrintTo(Program.Settings.WorkDayEnd), "H:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out DateTime dayTo))
        {
            dayTo = DateTime.MinValue.AddHours(16).AddMinutes(30);
        }
        return new CalendarPaintOptions
        {
            PaintToPrinter = true,
            WeekGranularity = weekGran,
            DayGranularity = dayGran,
            WeekPaintFrom = weekFrom,
            WeekPaintTo = weekTo,
            DayPaintFrom = dayFrom,
            DayPaintTo = dayTo,
            DayUseCalendarRange = Program.Settings.PrintDayUseCalendarRange,
            WeekUseCalendarRange = Program.Settings.PrintWeekUseCalendarRange,
            WeekOnlyWorkdays = Program.Settings.PrintWeekPrintOnlyWorkdays,
            MonthOnlyWorkdays = Program.Settings.PrintMonthPrintOnlyWorkdays,
            MonthPrintLandscape = Program.Settings.PrintMonthLandscape,
            OneMonthPerPage = Program.Settings.PrintExactlyOneMonthPerPage,
            PrintInGrayscale = Program.Settings.PrintInGrayscale
        };
    }
}
