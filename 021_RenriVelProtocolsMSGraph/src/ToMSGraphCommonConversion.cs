/*
 * Converts RenriVel attachments, recurrence rules, dates and time zones into Microsoft Graph model
 * objects. ConvertRecurrence is the entry point for recurrences. TryConvertRecurrence first
 * rejects rules that HasRulePartsUnsupportedByGraph flags, then builds the range, then picks a
 * pattern type by frequency, using ConvertMonthDay and TrySetRelativeDays for day details. Any
 * rule left unmatched yields null, which ConvertRecurrence turns into NotSupportedException.
 * DateTimeWithTimeZoneToDateTimeTimeZone pairs DateTimeToJSONString output with a Graph time zone
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Attachments;
using RenriVel.Protocols.MSGraph.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using Microsoft.Kiota.Abstractions;
using Graph = Microsoft.Graph.Models;

namespace RenriVel.Protocols.MSGraph;

internal static class ToMSGraphCommonConversion
{
    internal static Graph.FileAttachment ConvertAttachment(IAttachment attachment)
    {
        // A null ContentStream leaves the buffer empty, so ContentBytes becomes an empty array.
        // Otherwise CopyTo copies from the source stream's current position onward.
        using var contentStream = new System.IO.MemoryStream();
        attachment.ContentStream?.CopyTo(contentStream);
        contentStream.Position = 0;
        return new Graph.FileAttachment
        {
            ContentBytes = contentStream.ToArray(),
            Name = attachment.Filename,
            Size = (int)attachment.Size,
            IsInline = false
        };
    }

    /// <summary>
    /// Throws NotSupportedException with a localized message whenever TryConvertRecurrence returns
    /// null.
    /// </summary>
    internal static Graph.PatternedRecurrence ConvertRecurrence(IRecurrenceRule recurrence, TimeZoneInfo startTimeZone)
    {
        return TryConvertRecurrence(recurrence, startTimeZone)
            ?? throw new NotSupportedException(RenriVel.Protocols.Resources.Protocols.Common.UnsupportedRecurrencePattern);
    }

    /// <summary>
    /// Returns null instead of throwing, so every unmatched rule shape funnels into the one
    /// exception in ConvertRecurrence.
    /// </summary>
    private static Graph.PatternedRecurrence? TryConvertRecurrence(IRecurrenceRule recurrence, TimeZoneInfo startTimeZone)
    {
        if (recurrence.Frequency == RecurrenceFrequency.Hourly || HasRulePartsUnsupportedByGraph(recurrence))
        {
            return null;
        }

        // Until wins over Count, and DateTime.MinValue means no Until. For example, Until set
        // together with Count 5 gives EndDate, Count 5 alone gives Numbered, and neither gives
        // NoEnd.
        var rangeType = recurrence.Until != DateTime.MinValue
            ? Graph.RecurrenceRangeType.EndDate
            : recurrence.Count > 0
                ? Graph.RecurrenceRangeType.Numbered
                : Graph.RecurrenceRangeType.NoEnd;

        var range = new Graph.RecurrenceRange
        {
            Type = rangeType,
            StartDate = DateTimeToDate(recurrence.RecurrenceStart)
        };

        if (rangeType == Graph.RecurrenceRangeType.EndDate)
        {
            // The end date is the last date on which an occurrence can still start, seen in the
            // start time zone.
            range.EndDate = DateTimeToDate(GetLastOccurrenceDate(recurrence, startTimeZone));
        }
        else if (rangeType == Graph.RecurrenceRangeType.Numbered)
        {
            range.NumberOfOccurrences = recurrence.Count;
        }

        var graphRecurrence = new Graph.PatternedRecurrence
        {
            Pattern = new Graph.RecurrencePattern { Interval = recurrence.Interval },
            Range = range
        };

        // A plain daily rule maps directly, carrying its Interval.
        if (recurrence.Frequency == RecurrenceFrequency.Daily && recurrence.ByDay.Length == 0)
        {
            graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.Daily;

            return graphRecurrence;
        }

        // A daily rule with weekdays (e.g. BYDAY=MO,WE) equals a weekly pattern on those days only
        // when Interval is 1, so any other interval is refused.
        if (recurrence.Frequency == RecurrenceFrequency.Daily)
        {
            if (recurrence.Interval != 1)
            {
                return null;
            }

            graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.Weekly;
            // The cast maps WeekStart to the Graph day enum by underlying numeric value.
            graphRecurrence.Pattern.FirstDayOfWeek = (Graph.DayOfWeekObject)recurrence.WeekStart;
            graphRecurrence.Pattern.DaysOfWeek = recurrence.ByDay
                .Select(d => (Graph.DayOfWeekObject?)d.Day)
                .ToList();

            return graphRecurrence;
        }

        if (recurrence.Frequency == RecurrenceFrequency.Weekly)
        {
            graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.Weekly;
            graphRecurrence.Pattern.FirstDayOfWeek = (Graph.DayOfWeekObject)recurrence.WeekStart;
            // With no ByDay, the weekday of RecurrenceStart is used as the single day, again cast
            // by numeric value.
            graphRecurrence.Pattern.DaysOfWeek = recurrence.ByDay.Length == 0
                ? new List<Graph.DayOfWeekObject?> { (Graph.DayOfWeekObject)recurrence.RecurrenceStart.DayOfWeek }
                : recurrence.ByDay.Select(d => (Graph.DayOfWeekObject?)d.Day).ToList();

            return graphRecurrence;
        }

        if (recurrence.Frequency == RecurrenceFrequency.Monthly)
        {
            // One month day maps to AbsoluteMonthly. For example, 15 gives 15 and -1 gives 31,
            // while 30 yields null because, without a month, only 1–28 are accepted.
            if (recurrence.ByMonthDay.Length == 1)
            {
                if (ConvertMonthDay(recurrence.ByMonthDay[0]) is not { } monthDay)
                {
                    return null;
                }

                graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.AbsoluteMonthly;
                graphRecurrence.Pattern.DayOfMonth = monthDay;

                return graphRecurrence;
            }

            // This covers shapes such as BYDAY=2TU, or BYDAY=MO,TU with BYSETPOS=3.
            if (TrySetRelativeDays(graphRecurrence.Pattern, recurrence))
            {
                graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.RelativeMonthly;

                return graphRecurrence;
            }

            // This matches the "last of days 28..n" form: ascending consecutive days from 28 with
            // BYSETPOS=-1. For example, 28,29,30,31 gives DayOfMonth 31, and 28,29,30 gives 30.
            if (recurrence.ByMonthDay.Length is > 1 and <= 4
                && recurrence.BySetpos.AsSpan().SequenceEqual([-1])
                && recurrence.ByMonthDay.Min() == 28
                && recurrence.ByMonthDay.SequenceEqual(Enumerable.Range(28, recurrence.ByMonthDay.Length)))
            {
                graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.AbsoluteMonthly;
                graphRecurrence.Pattern.DayOfMonth = recurrence.ByMonthDay.Max();

                return graphRecurrence;
            }

            // A bare monthly rule repeats on the start date's day. A start on the 29th–31st
            // therefore yields null.
            if (recurrence.ByMonthDay.Length == 0
                && recurrence.ByDay.Length == 0
                && recurrence.BySetpos.Length == 0)
            {
                if (ConvertMonthDay(recurrence.RecurrenceStart.Day) is not { } monthDay)
                {
                    return null;
                }

                graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.AbsoluteMonthly;
                graphRecurrence.Pattern.DayOfMonth = monthDay;

                return graphRecurrence;
            }
        }
        else if (recurrence.Frequency == RecurrenceFrequency.Yearly)
        {
            // Here the day is checked against the given month. For example, month 2 with day 30
            // yields null, and day -1 becomes that month's last day.
            if (recurrence.ByMonth.Length == 1 && recurrence.ByMonthDay.Length == 1)
            {
                if (ConvertMonthDay(recurrence.ByMonthDay[0], recurrence.ByMonth[0]) is not { } monthDay)
                {
                    return null;
                }

                graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.AbsoluteYearly;
                graphRecurrence.Pattern.Month = recurrence.ByMonth[0];
                graphRecurrence.Pattern.DayOfMonth = monthDay;

                return graphRecurrence;
            }

            // Relative yearly needs exactly one month; TrySetRelativeDays fills Index and
            // DaysOfWeek only when it succeeds.
            if (recurrence.ByMonth.Length == 1 && TrySetRelativeDays(graphRecurrence.Pattern, recurrence))
            {
                graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.RelativeYearly;
                graphRecurrence.Pattern.Month = recurrence.ByMonth[0];

                return graphRecurrence;
            }

            // A bare yearly rule takes its month from ByMonth, or from RecurrenceStart if ByMonth
            // is empty. It takes its day from RecurrenceStart.
            if (recurrence.ByMonth.Length <= 1
                && recurrence.ByMonthDay.Length == 0
                && recurrence.ByDay.Length == 0
                && recurrence.BySetpos.Length == 0)
            {
                var month = recurrence.ByMonth.Length == 1
                    ? recurrence.ByMonth[0]
                    : recurrence.RecurrenceStart.Month;

                if (ConvertMonthDay(recurrence.RecurrenceStart.Day, month) is not { } monthDay)
                {
                    return null;
                }

                graphRecurrence.Pattern.Type = Graph.RecurrencePatternType.AbsoluteYearly;
                graphRecurrence.Pattern.Month = month;
                graphRecurrence.Pattern.DayOfMonth = monthDay;

                return graphRecurrence;
            }
        }

        // Reached by Monthly or Yearly shapes that no branch above accepts, such as several
        // unrelated month days.
        return null;
    }

    private static DateTime GetLastOccurrenceDate(IRecurrenceRule recurrence, TimeZoneInfo startTimeZone)
    {
        // Until is converted from UTC into the start time zone before its date is taken.
        var endUntilZoneTime = TimeZoneConvert.ConvertTimeFromUtc(recurrence.Until, startTimeZone);

        // If Until's local time falls before the start time of day, no occurrence starts on that
        // date. For example, a 09:00 start with Until at 08:00 local gives the previous day.
        if (endUntilZoneTime.TimeOfDay < recurrence.RecurrenceStart.TimeOfDay)
        {
            return endUntilZoneTime.Date.AddDays(-1);
        }

        return endUntilZoneTime.Date;
    }

    private static bool HasRulePartsUnsupportedByGraph(IRecurrenceRule recurrence)
    {
        // Any time-of-day, week-number or year-day part rejects the rule.
        if (recurrence.BySecond.Length > 0
            || recurrence.ByMinute.Length > 0
            || recurrence.ByHour.Length > 0
            || recurrence.ByWeekNo.Length > 0
            || recurrence.ByYearDay.Length > 0)
        {
            return true;
        }

        // Months outside 1–12 reject the rule.
        if (recurrence.ByMonth.Any(m => m is < 1 or > 12))
        {
            return true;
        }

        // Weekday and month-day filters together reject the rule.
        if (recurrence.ByDay.Length > 0 && recurrence.ByMonthDay.Length > 0)
        {
            return true;
        }

        // Ordinal weekdays such as 2MO reject Daily and Weekly rules.
        if ((recurrence.Frequency == RecurrenceFrequency.Daily
                || recurrence.Frequency == RecurrenceFrequency.Weekly)
            && recurrence.ByDay.Any(d => d.OrderWeek != 0))
        {
            return true;
        }

        // The last check runs per frequency. Daily and Weekly may not carry month, month-day or
        // set-position parts, Monthly may not carry ByMonth, and Yearly allows at most one month.
        // Every other frequency is rejected.
        return recurrence.Frequency switch
        {
            RecurrenceFrequency.Daily or RecurrenceFrequency.Weekly =>
                recurrence.ByMonth.Length > 0
                || recurrence.ByMonthDay.Length > 0
                || recurrence.BySetpos.Length > 0,
            RecurrenceFrequency.Monthly => recurrence.ByMonth.Length > 0,
            RecurrenceFrequency.Yearly => recurrence.ByMonth.Length > 1,
            _ => true
        };
    }

    /// <summary>
    /// With a month, -1 uses leap year 2000, so February gives 29, while positive days are checked
    /// against non-leap 2001, so 29 February yields null. Without a month, -1 maps to 31 and only
    /// 1–28 pass.
    /// </summary>
    private static int? ConvertMonthDay(int monthDay, int? month = null)
    {
        if (month is { } m)
        {
            if (monthDay == -1)
            {
                return DateTime.DaysInMonth(2000, m);
            }

            return monthDay is >= 1 && monthDay <= DateTime.DaysInMonth(2001, m) ? monthDay : null;
        }

        if (monthDay == -1)
        {
            return 31;
        }

        return monthDay is >= 1 and <= 28 ? monthDay : null;
    }

    private static bool TrySetRelativeDays(Graph.RecurrencePattern pattern, IRecurrenceRule recurrence)
    {
        int orderWeek;

        // Two shapes are accepted: one weekday carrying its own order with no BySetpos, or
        // unordered weekdays with one BySetpos. A lone weekday of order 0 reaches the range check
        // below as 0 and fails.
        if (recurrence.ByDay.Length == 1 && recurrence.BySetpos.Length == 0)
        {
            orderWeek = recurrence.ByDay[0].OrderWeek;
        }
        else if (recurrence.ByDay.Length >= 1
                 && recurrence.BySetpos.Length == 1
                 && recurrence.ByDay.All(d => d.OrderWeek == 0))
        {
            orderWeek = recurrence.BySetpos[0];
        }
        else
        {
            return false;
        }

        // Only 1–4 and -1 fit the Graph week index, so 0, 5 and below -1 fail.
        if (orderWeek is < -1 or > 4 or 0)
        {
            return false;
        }

        // Positions 1–4 map to index values 0–3 by numeric cast. For example, 2 gives
        // (WeekIndex)1, and -1 maps to Last.
        pattern.Index = orderWeek == -1 ? Graph.WeekIndex.Last : (Graph.WeekIndex)(orderWeek - 1);
        pattern.DaysOfWeek = recurrence.ByDay
            .Select(d => (Graph.DayOfWeekObject?)d.Day)
            .ToList();

        return true;
    }

    public static Date DateTimeToDate(DateTime date)
    {
        return new Date(date.Year, date.Month, date.Day);
    }

    public static string DateTimeToJSONString(DateTime dt)
    {
        // The F digits drop trailing zeros. K appends "Z" for Utc kind, the offset for Local, and
        // nothing for Unspecified.
        return dt.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK");
    }

    private static string GetGraphTimeZoneId(TimeZoneInfo tz)
    {
        // Floating zones and zones without an Id are reported as "UTC".
        if (tz == TimeZoneConvert.Floating || string.IsNullOrEmpty(tz.Id))
        {
            return "UTC";
        }

        // A Windows zone name is preferred whenever TryGetWindowsName finds one.
        if (TimeZoneConvert.TryGetWindowsName(tz.Id, out var windowsName))
        {
            return windowsName;
        }

        // Otherwise, a zone whose standard name is Coordinated Universal Time becomes "UTC", and
        // any other zone keeps its own Id.
        return string.Equals(tz.StandardName, "Coordinated Universal Time", StringComparison.OrdinalIgnoreCase)
            ? "UTC"
            : tz.Id;
    }

    public static Graph.DateTimeTimeZone DateTimeWithTimeZoneToDateTimeTimeZone(DateTime dt, TimeZoneInfo tz)
    {
        return new Graph.DateTimeTimeZone
        {
            DateTime = DateTimeToJSONString(dt),
            TimeZone = GetGraphTimeZoneId(tz)
        };
    }
}
