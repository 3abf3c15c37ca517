/*
 * Declares the stored, settable form of a repeating schedule rule: start and duration, frequency
 * with interval, count or end bound, week start, and filter arrays over days, hours, months and
 * set positions.
 */
using RenriVel.Schedule.Recurrence;

namespace RenriVel.Storage.Schedule.Data;

public interface IRepositoryRecurrenceRule
{
    DateTime RecurrenceStart { get; set; }

    TimeSpan RecurrenceDuration { get; set; }

    WeekDayNum[] ByDay { get; set; }

    int[] ByHour { get; set; }

    int[] ByMinute { get; set; }

    int[] ByMonth { get; set; }

    int[] ByMonthDay { get; set; }

    int[] BySecond { get; set; }

    int[] BySetpos { get; set; }

    int[] ByWeekNo { get; set; }

    int[] ByYearDay { get; set; }

    /// <summary>
    /// Occurrences removed from the series, each identified by its date/time; overridden ones are
    /// kept separately below.
    /// </summary>
    DateTime[] ExceptionRecurrenceIds { get; set; }

    DateTime[] OverriddenRecurrenceIds { get; set; }

    DateTime NextRemindedOccurrence { get; set; }

    int Count { get; set; }

    RecurrenceFrequency Frequency { get; set; }

    int Interval { get; set; }

    DateTime Until { get; set; }

    DayOfWeek WeekStart { get; set; }
}
