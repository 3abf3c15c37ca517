using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using RenriVel.Schedule.Recurrence;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using RenriVel.VObject.Values;
using TimeZoneConverter;
using TransitionTime = System.TimeZoneInfo.TransitionTime;
using AdjustmentRule = System.TimeZoneInfo.AdjustmentRule;
using DateTime = System.DateTime;
using RecurrenceFrequency = RenriVel.VObject.Values.RecurrenceFrequency;
using WeekDayNum = RenriVel.VObject.Values.WeekDayNum;

namespace RenriVel.Schedule.TimeZone;

using TimeZone = RenriVel.VObject.CalendarComponents.TimeZone;
using Standard = RenriVel.VObject.CalendarComponents.Standard;

public static class TimeZoneConvert
{
    /// <summary>
    /// True on iOS and Mac Catalyst. TryGetTimeZoneInfo then returns TZConvert's lookup right after
    /// the override step, so the Android GMT Standard Time remap further down is not reached.
    /// </summary>
    private static bool UseTZConvert = OperatingSystem.IsIOS() || OperatingSystem.IsMacCatalyst();
    /// <summary>
    /// Windows ids are matched case-insensitively to IANA ids. TryGetOlsonName checks this table
    /// before TZConvert, and on non-Windows systems TryGetTimeZoneInfo rewrites a matching Windows
    /// id to its IANA id before lookup. The reverse table maps both America/Inuvik and
    /// America/Edmonton to Alberta Standard Time, so the two tables are not exact mirrors.
    /// </summary>
    private static readonly Dictionary<string, string> windowsToIanaOverrides = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        ["Manitoba Standard Time"] = "America/Winnipeg",
        ["British Columbia Standard Time"] = "America/Vancouver",
        ["Alberta Standard Time"] = "America/Edmonton",
    };

    // We need this particularly on Windows to map IANA to Windows names
    private static readonly Dictionary<string, string> ianaToWindowsOverrides = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["America/Vancouver"] = "British Columbia Standard Time",
        ["America/Edmonton"] = "Alberta Standard Time",
        ["America/Inuvik"] = "Alberta Standard Time",
        ["America/Winnipeg"] = "Manitoba Standard Time",
    };

    /// <summary>
    /// Zero-offset marker zone for floating times. ConvertTime and ConvertTimeFromUtc compare
    /// against this exact instance by reference. When either side is Floating they keep the ticks
    /// and change only the Kind, so reassigning the field would break those checks.
    /// </summary>
    public static TimeZoneInfo Floating = TimeZoneInfo.CreateCustomTimeZone("Floating", TimeSpan.Zero, "Floating", "Floating");
    /// <summary>
    /// Placeholder for a missing daylight-start transition: a fixed January 1 rule at midnight. The
    /// end placeholder on the next line is one millisecond later, because
    /// TimeZoneInfo.AdjustmentRule rejects a rule whose start and end transitions are equal.
    /// </summary>
    public static TransitionTime UnsetTransitionTimeStart { get; } = CreateUnsetTransitionTime(0);
    public static TransitionTime UnsetTransitionTimeEnd { get; } = CreateUnsetTransitionTime(1);

    #region VObject timezone codepath
    /// <summary>
    /// Minimal IRecurringItem wrapper that lets RecurrenceRuleComposer expand a VTIMEZONE RRULE
    /// that TransitionTime cannot express. Only the Start and End getters and their UTC and local
    /// twins, the zone getters, Type and Recurrence can be read. Every setter and every other
    /// member throws NotImplementedException, so the item must not reach code that edits items or
    /// asks about parents or recurrence ids.
    /// </summary>
    private class ObservanceRecurringItem : IRecurringItem
    {
        /// <summary>
        /// Both boundaries are overwritten by recurrence_BoundariesChanged when the composer
        /// computes the rule's range; end stays DateTime.MaxValue only if that event never fires.
        /// </summary>
        private DateTime start;
        private DateTime end = DateTime.MaxValue;

        private readonly RecurrenceRuleComposer recurrence;
        /// <summary>
        /// A null Recur gives a composer without a rule. RecurrenceStart is set to start before any
        /// boundary calculation.
        /// </summary>
        public ObservanceRecurringItem(DateTime start, Recur recurrence, TimeSpan tzOffset)
        {
            this.start = start;
            this.recurrence = recurrence == null ? new RecurrenceRuleComposer(this) : new RecurrenceRuleComposer(this, recurrence);
            this.recurrence.RecurrenceStart = start;
            // The sentinels DateTime.MinValue and DateTime.MaxValue are not shifted, so adding an
            // offset cannot overflow them. Example: an UNTIL of 06:00 with tzOffset -05:00 becomes
            // 01:00.
            if (this.recurrence.Until != DateTime.MaxValue && this.recurrence.Until != DateTime.MinValue)
            {
                this.recurrence.Until = this.recurrence.Until.Add(tzOffset);
            }
            // 10,000,000 ticks is one second, so each generated occurrence is a one-second instant
            // rather than a span.
            this.recurrence.RecurrenceDuration = new TimeSpan(10000000);
            // The handler must be attached before CalculateRuleBoundaries runs; otherwise the
            // computed start and end would never reach the fields behind Start and End.
            this.recurrence.BoundariesChanged += recurrence_BoundariesChanged;
            this.recurrence.CalculateRuleBoundaries();
        }

        private void recurrence_BoundariesChanged(object sender, ItemBoundaryArgs e)
        {
            start = e.StartBoundary;
            end = e.EndBoundary;
        }

        public DateTime Start { get => start; set => throw new NotImplementedException(); }
        public DateTime StartUtc { get => start; set => throw new NotImplementedException(); }
        public DateTime StartLocal { get => start; set => throw new NotImplementedException(); }
        /// <summary>
        /// Both zone getters return Floating, the marker zone that the conversion methods in this
        /// class leave unshifted.
        /// </summary>
        public TimeZoneInfo StartTimeZone { get => Floating; set => throw new NotImplementedException(); }

        public DateTime End { get => end; set => throw new NotImplementedException(); }
        public DateTime EndUtc { get => end; set => throw new NotImplementedException(); }
        public DateTime EndLocal { get => end; set => throw new NotImplementedException(); }
        public TimeZoneInfo EndTimeZone { get => Floating; set => throw new NotImplementedException(); }

        public IRecurringItem ParentItem => throw new NotImplementedException();
        public RecurringItemType Type => RecurringItemType.Recurring;

        public IRecurrenceRule Recurrence => recurrence;

        public DateTime RecurrenceId { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public DateTime RecurrenceIdUtc { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public TimeZoneInfo RecurrenceIdTimeZone { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    }

    /// <summary>
    /// Decides whether an RRULE maps onto a single TimeZoneInfo.TransitionTime. The rule must be
    /// yearly, with exactly one BYMONTH, at most one BYHOUR and one BYMINUTE, and empty BYSECOND,
    /// BYWEEKNO, BYYEARDAY and BYSETPOS. It then needs either one BYDAY with ordinal -1 or at least
    /// 1 and no BYMONTHDAY, or one BYMONTHDAY and no BYDAY. The patterns test Length, so a null
    /// collection also fails. FREQ=YEARLY;BYMONTH=3;BYDAY=2SU passes; BYMONTH=3,4 does not and goes
    /// through RRuleToTransitionTimes instead.
    /// </summary>
    private static bool IsSupportedRRule(Recur rrule)
    {
        if (rrule.Frequency == RecurrenceFrequency.Yearly
            && rrule.ByMonth is { Length: 1 }
            && rrule.ByHour is { Length: 0 or 1 }
            && rrule.ByMinute is { Length: 0 or 1 }
            && rrule.BySecond is { Length: 0 }
            && rrule.ByWeekNo is { Length: 0 }
            && rrule.ByYearDay is { Length: 0 }
            && rrule.BySetpos is { Length: 0 })
        {
            // Format 1 "the last Wednesday of November"
            if (rrule.ByDay is { Length: 1 }
                && (rrule.ByDay[0].OrderWeek == -1 || rrule.ByDay[0].OrderWeek >= 1)
                && rrule.ByMonthDay is { Length: 0 })
            {
                return true;
            }
            // Format 2 "July 15"
            if (rrule.ByDay is { Length: 0 }
                && rrule.ByMonthDay is { Length: 1 })
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Converts a rule already accepted by IsSupportedRRule. BYDAY becomes a floating rule, with
    /// ordinal -1 mapped to week 5, which TransitionPoint resolves to the last such weekday:
    /// BYMONTH=11;BYDAY=-1WE gives month 11, week 5, Wednesday. BYMONTHDAY becomes a fixed-date
    /// rule. BYHOUR and BYMINUTE are not read; the time comes only from timeOfDay.
    /// </summary>
    private static TransitionTime RRuleToTransitionTime(Recur rrule, DateTime timeOfDay)
    {
        // Format 1 "the last Wednesday of November"
        if (rrule.ByDay is { Length: 1 }
            && rrule.ByMonthDay is { Length: 0 })
        {
            var transition = TransitionTime.CreateFloatingDateRule(timeOfDay, rrule.ByMonth[0],
                rrule.ByDay[0].OrderWeek == -1 ? 5 : rrule.ByDay[0].OrderWeek,
                rrule.ByDay[0].Day);
            return transition;
        }
        // Format 2 "July 15"
        else if (rrule.ByDay is { Length: 0 }
            && rrule.ByMonthDay is { Length: 1 })
        {
            var transition = TransitionTime.CreateFixedDateRule(timeOfDay, rrule.ByMonth[0], rrule.ByMonthDay[0]);
            return transition;
        }
        throw new FormatException("Unsupported RRULE in time zone.");
    }

    /// <summary>
    /// Fallback for rules that IsSupportedRRule rejects. It expands the yearly rule from start
    /// through December 31 of the UNTIL year, or of 2050 when there is no UNTIL, and pairs each
    /// occurrence with a fixed-date TransitionTime on that month and day at timeOfDay. It is an
    /// iterator, so the FormatException for a non-yearly rule is thrown when enumeration starts,
    /// not at the call.
    /// </summary>
    private static IEnumerable<KeyValuePair<DateTime, TransitionTime>> RRuleToTransitionTimes(
        DateTime start, Recur rrule, DateTime timeOfDay, TimeSpan tzOffset)
    {
        if (rrule.Frequency != RecurrenceFrequency.Yearly)
            throw new FormatException("Unsupported RRULE in time zone.");

        var year = rrule.Until?.Year ?? 2050;
        var item = new ObservanceRecurringItem(start, rrule, tzOffset);
        foreach (DateTime dt in item.Recurrence.GenerateOccurrences([new(start, new DateTime(year, 12, 31))], int.MaxValue))
        {
            yield return new(dt, TransitionTime.CreateFixedDateRule(timeOfDay, dt.Month, dt.Day));
        }
    }

    /// <summary>
    /// Returns the local date and time of a transition in the given year. Fixed-date rules clamp
    /// the day to the month length, so February 30 yields February 28 or 29. Week-based rules find
    /// the first matching weekday and add whole weeks; a week 5 that overruns the month steps back
    /// seven days, giving the last such weekday.
    /// </summary>
    public static DateTime TransitionPoint(TransitionTime transition, int year)
    {
        DateTime day;
        if (transition.IsFixedDateRule)
        {
            var daysInMonth = DateTime.DaysInMonth(year, transition.Month);
            day = new DateTime(year, transition.Month, transition.Day > daysInMonth ? daysInMonth : transition.Day);
        }
        else
        {
            // Week-based
            var dayOfWeekOfFirstOfMonth = new DateTime(year, transition.Month, 1).DayOfWeek;
            // Example: March 2024 starts on a Friday (5), and week 2 Sunday (0) gives 1 + 7 + (0 -
            // 5 + 7) % 7 = 10, so March 10. October 2024 starts on a Tuesday; week 5 Sunday gives
            // 1 + 28 + 5 = 34, which exceeds 31 and becomes 27.
            var day1 = 1 + ((transition.Week - 1) * 7) + ((int)transition.DayOfWeek - (int)dayOfWeekOfFirstOfMonth + 7) % 7;
            if (day1 < 1)
                day1 += 7;
            if (day1 > DateTime.DaysInMonth(year, transition.Month))
                day1 -= 7;
            day = new DateTime(year, transition.Month, day1);
        }
        // transition.TimeOfDay holds its time on 0001-01-01, so only the time part is added.
        return day + transition.TimeOfDay.TimeOfDay;
    }

    /// <summary>
    /// Finds the first occurrence on or after startDate's day by trying startDate's year and then
    /// the next. Only dates are compared, so a transition earlier on the same day as startDate
    /// still counts as this year's.
    /// </summary>
    public static DateTime TransitionPoint(
        TransitionTime transition,
        DateTime startDate)
    {
        var result = TransitionPoint(transition, startDate.Year);
        if (result.Date < startDate.Date)
        {
            result = TransitionPoint(transition, startDate.Year + 1);
        }
        return result;
    }

    /// <summary>
    /// Normalises the transitions before building a rule. With neither set, both Unset markers are
    /// used and the daylight delta is forced to zero, so the rule only shifts the base offset. With
    /// only one set, the missing side becomes a floating rule at midnight in the first week of
    /// January on startDate's weekday. When startDate is a January 1, as the widened observances
    /// from FromiCalendar are, that lands on startDate itself in its first year.
    /// </summary>
    private static AdjustmentRule CreateAdjustmentRule(
        DateTime start,
        DateTime end,
        TimeSpan daylightOffset,
        TransitionTime daylightTransitionStart,
        TransitionTime daylightTransitionEnd,
        TimeSpan baseUtcOffsetDelta)
    {
        if (!daylightTransitionStart.IsSet() && !daylightTransitionEnd.IsSet())
        {
            daylightTransitionStart = UnsetTransitionTimeStart;
            daylightTransitionEnd = UnsetTransitionTimeEnd;
            daylightOffset = TimeSpan.Zero;
        }
        else if (!daylightTransitionStart.IsSet())
        {
            daylightTransitionStart = TransitionTime.CreateFloatingDateRule(DateTime.MinValue, 1, 1, start.DayOfWeek);
        }
        else if (!daylightTransitionEnd.IsSet())
        {
            daylightTransitionEnd = TransitionTime.CreateFloatingDateRule(DateTime.MinValue, 1, 1, start.DayOfWeek);
        }
        return AdjustmentRuleExtensions.CreateAdjustmentRule(start, end, daylightOffset, daylightTransitionStart, daylightTransitionEnd, baseUtcOffsetDelta);
    }

    /// <summary>
    /// Rounds to whole minutes using Math.Round's default round-half-to-even, so +00:53:28 becomes
    /// +00:53. TimeZoneInfo rejects offsets that carry seconds.
    /// </summary>
    private static TimeSpan RoundUtcOffset(TimeSpan utcOffset)
    {
        return TimeSpan.FromMinutes(Math.Round(utcOffset.TotalMinutes));
    }

    /// <summary>
    /// One STANDARD or DAYLIGHT period as read from the calendar. FromiCalendar rewrites Start and
    /// End in place while widening records to whole years and clamping them against the next
    /// record.
    /// </summary>
    class Observance
    {
        public bool IsDaylight;
        public DateTime Start;
        public DateTime End;
        public TimeSpan OffsetFrom;
        public TimeSpan OffsetTo;
        /// <summary>
        /// The transition into this period. For a standard record it becomes the rule's daylight
        /// end; for a daylight record it becomes the daylight start.
        /// </summary>
        public TransitionTime TransitionTime;
        public string Name = string.Empty;

        public override string ToString()
        {
            return $"{Start}-{End} {(IsDaylight ? "D" : "S")}";
        }

        /// <summary>
        /// Builds an AdjustmentRule from this record alone; the optional end overrides End. The
        /// daylight delta is the jump across the transition, and the base delta is how far standard
        /// time sits from the zone's base. Example with base -05:00: daylight from -05:00 to -04:00
        /// gives delta +1h and base delta 0, with this transition as the start. Standard from
        /// -04:00 to -05:00 also gives +1h and 0, but uses the transition as the end and leaves the
        /// start for CreateAdjustmentRule to fill.
        /// </summary>
        public AdjustmentRule ToSingleAdjustmentRule(TimeSpan baseUtcOffset, DateTime? end = null)
        {
            var dstOffset = IsDaylight ? OffsetTo - OffsetFrom : OffsetFrom - OffsetTo;
            var detectedBaseUtcOffset = (IsDaylight ? OffsetFrom : OffsetTo) - baseUtcOffset;

            // Example: base -04:00 and a daylight record from -03:00 to -03:00 start as daylight
            // delta 0 and base delta +1h. Folding turns them into delta +1h and base delta 0, so
            // the shift applies only inside the daylight window.
            if (OffsetFrom == OffsetTo && IsDaylight)
            {
                // moving the base offset into the DST transition so time doesn't go backwards
                dstOffset += detectedBaseUtcOffset;
                detectedBaseUtcOffset = TimeSpan.Zero;
            }

            // If the dst offset is going to be set anyway, we probably don't want crazy DST
            if (dstOffset.TotalHours > 14 || dstOffset.TotalHours < -14)
            {
                // TimeZoneInfo.AdjustmentRule refuses daylight deltas beyond ±14 hours, so larger
                // values are zeroed here instead of failing the whole zone.
                dstOffset = TimeSpan.Zero;
            }

            return CreateAdjustmentRule(
                Start, end ?? End,
                dstOffset,
                IsDaylight ? TransitionTime : UnsetTransitionTimeStart,
                !IsDaylight ? TransitionTime : UnsetTransitionTimeEnd,
                detectedBaseUtcOffset);
        }
    }

    /// <summary>
    /// Lazily turns each observance component into one or more Observance records, rounding its
    /// offsets to whole minutes first. A rule accepted by IsSupportedRRule gives one record with a
    /// yearly transition. Any other RRULE gives one record per expanded occurrence, and a component
    /// without RRULE gives one record per RDATE. Every component whose name is not STANDARD counts
    /// as daylight.
    /// </summary>
    private static IEnumerable<Observance> ComponentsToObservances(IEnumerable<ObservanceComponent> components)
    {
        foreach (var component in components)
        {
            var start = (DateTime)component.Start;
            var offsetFrom = RoundUtcOffset((TimeSpan)component.OffsetFrom);
            var offsetTo = RoundUtcOffset((TimeSpan)component.OffsetTo);
            var rrule = component.RecurrenceRule;
            var name = component.TimezoneName is { } timezoneName ? (string)timezoneName : string.Empty;
            if (rrule != null)
            {
                if (IsSupportedRRule(rrule.Rule))
                {
                    // Open-ended by default. Only a UTC UNTIL moves the end, to its local date
                    // under offsetFrom: 20061029T060000Z with TZOFFSETFROM -0400 gives 2006-10-29
                    // 02:00, which is stored as 2006-10-29. An UNTIL of any other kind leaves
                    // DateTime.MaxValue.Date.
                    var end = DateTime.MaxValue.Date;
                    if (rrule.Rule.Until is not null)
                    {
                        var endLocal = rrule.Rule.Until.Value;
                        // We will ignore offsetFrom because iCal TZ doesn't seem providing end-time-relative TZ UNTIL.
                        if (endLocal.Kind == DateTimeKind.Utc)
                        {
                            endLocal = rrule.Rule.Until.Value;
                            end = endLocal.AddTicks(offsetFrom.Ticks);
                        }
                        end = DateTime.SpecifyKind(end.Date, DateTimeKind.Unspecified);
                    }
                    // The transition time sits on 0001-01-01 because TransitionTime requires a
                    // time-of-day value whose year, month and day are all 1. Start keeps only the
                    // date of DTSTART.
                    var observance = new Observance
                    {
                        IsDaylight = component.Name != "STANDARD",
                        Start = start.Date,
                        End = end,
                        OffsetFrom = offsetFrom,
                        OffsetTo = offsetTo,
                        TransitionTime = RRuleToTransitionTime(rrule.Rule, new DateTime(1, 1, 1) + start.TimeOfDay),
                        Name = name,
                    };
                    yield return observance;
                }
                else
                {
                    // Each occurrence becomes its own record with a fixed-date transition for that
                    // month and day. FromiCalendar later widens or clamps the End values set here.
                    foreach (var dt in RRuleToTransitionTimes(start, rrule.Rule, new DateTime(1, 1, 1) + start.TimeOfDay, offsetFrom))
                    {
                        var observance = new Observance
                        {
                            IsDaylight = component.Name != "STANDARD",
                            Start = dt.Key.Date,
                            End = component.Name != "STANDARD" ? dt.Key.Date.AddDays(1) : DateTime.MaxValue.Date, // To make any change from Daylight > Standard more exact, increment day
                            OffsetFrom = offsetFrom,
                            OffsetTo = offsetTo,
                            TransitionTime = dt.Value,
                            Name = name,
                        };
                        yield return observance;
                    }
                }
            }
            else
            {
                // Values from all RDATE properties of the component are flattened into one list.
                var dates = component.Properties.FindAll<RDate>().SelectMany(p => p.DateTimes).ToArray();
                // Insert start-only transition rule
                if (dates.Length == 0)
                    dates = [start];

                foreach (var date in dates)
                {
                    // Ensure a positive value for the time of day.
                    var timeOfDay = DateTime.MinValue + date.TimeOfDay;

                    // A daylight record at exactly January 1 00:00:00 that changes the offset is
                    // moved one second later; otherwise its fixed-date transition would be
                    // identical to UnsetTransitionTimeStart.
                    bool isDaylight = component.Name != "STANDARD";
                    if (date.Month == 1 && date.Day == 1 && date.TimeOfDay.TotalSeconds == 0 && offsetFrom != offsetTo && isDaylight)
                        timeOfDay = timeOfDay.AddSeconds(1);

                    var observance = new Observance
                    {
                        IsDaylight = isDaylight,
                        Start = date.Date,
                        End = isDaylight ? date.Date.AddDays(1) : DateTime.MaxValue.Date, // To make any change from Daylight > Standard more exact, increment day
                        OffsetFrom = offsetFrom,
                        OffsetTo = offsetTo,
                        TransitionTime = TransitionTime.CreateFixedDateRule(timeOfDay, date.Month, date.Day),
                        Name = name,
                    };
                    yield return observance;
                }
            }
        }
    }

    /// <summary>
    /// Builds a custom TimeZoneInfo from a VTIMEZONE. Records are sorted by start; OrderBy is
    /// stable, so equal starts keep component order. Each record is widened to whole years and
    /// clamped so records of the same kind do not overlap, and records left with End before Start
    /// are removed. Adjacent daylight and standard records are then merged into rules. A zone
    /// without a standard record, or one that TimeZoneInfo rejects, ends in FormatException.
    /// </summary>
    public static TimeZoneInfo FromiCalendar(TimeZone timeZone)
    {
        var observances = ComponentsToObservances(timeZone.Components.FindAll<ObservanceComponent>()).OrderBy(o => o.Start).ToList();
        // Can't use a custom TZ if we don't have a standard time because we don't know the base offset
        var standardObservance = observances.LastOrDefault(o => !o.IsDaylight);
        if (standardObservance == null)
            throw new FormatException(nameof(standardObservance));

        // In the sorted list, LastOrDefault picks the standard record with the latest start, so
        // that record's TZOFFSETTO becomes the base offset.
        var baseUtcOffset = standardObservance.OffsetTo;
        var standardName = standardObservance.Name;

        // In some cases (Iran) TZif (our client-side TZ database) is ahead of it.
        // For such cases we ignore autodetected base offset and use default. When this happens, server sends an additional
        // non-standard X property which then used to calculate base offset correctly.
        var baseUtcOffsetX = timeZone.Properties.Find<XProperty>("X-EM-BASEUTCOFFSET");
        // Only a UtcOffset value overrides the base; any other X-EM-BASEUTCOFFSET value keeps the
        // derived one.
        if (baseUtcOffsetX?.Value is UtcOffset uo)
        {
            baseUtcOffset = uo.Value;
        }

        Observance? lastStandard = null;
        Observance? lastDST = null;

        foreach (var o in observances)
        {
            // Example: a record from 2007-03-11 becomes 2007-01-01, and a bounded end of
            // 2010-11-07 becomes 2010-12-31; open ends stay at DateTime.MaxValue.Date. Whole years
            // let a daylight record and the standard record of the same years overlap, so the loop
            // below can pair them.
            o.Start = new(o.Start.Year, 1, 1);
            if (o.End != DateTime.MaxValue.Date)
                o.End = new(o.End.Year, 12, 31);
            // clamp end times to a day before the next start time
            var end = o.Start > DateTime.MinValue ? o.Start.AddDays(-1) : DateTime.MinValue;
            if (o.IsDaylight)
            {
                if (lastDST is not null)
                    lastDST.End = lastDST.End < end ? lastDST.End : end;
                // A fixed-date standard record from an earlier year, such as a single RDATE
                // change, is otherwise open-ended, so it is cut when the next daylight record
                // begins. A floating standard record keeps its end so it can still pair with this
                // daylight record.
                if (lastStandard is not null
                    && lastStandard.TransitionTime.IsFixedDateRule
                    && lastStandard.Start.Year < o.Start.Year)
                {
                    lastStandard.End = lastStandard.End < end ? lastStandard.End : end;
                }
                lastDST = o;
            }
            else
            {
                if (lastStandard is not null)
                    lastStandard.End = lastStandard.End < end ? lastStandard.End : end;
                lastStandard = o;
            }
        }

        // remove invalid observances
        observances.RemoveAll(o => o.End < o.Start);

        // Calendar XML transitions are often 1 day off from where the end of an observance
        // should be.
        // Work around this by joining the periods (fixing the dates) and handling Daylight Saving
        // Time data being Standard time data instead.
        var adjustmentRules = new List<AdjustmentRule>();
        // When the current and next records differ in kind and overlap, one rule covers their
        // shared years, with the daylight record's transition as start and the standard one's as
        // end. Years before the overlap become a single-record rule, and years after it are
        // inserted at i + 2, the next index the loop visits. Example: daylight 2007-01-01 to open
        // with second Sunday of March and standard 2007-01-01 to open with first Sunday of
        // November merge into one rule from 2007 on.
        for (var i = 0; i < observances.Count; i++)
        {
            var current = observances[i];

            if (i != observances.Count - 1)
            {
                var other = observances[i + 1];

                if (current.IsDaylight != other.IsDaylight && current.End >= other.Start)
                {
                    // Save the non-transitioning standard period
                    if (current.Start.Year < other.Start.Year)
                    {
                        // Example: current from 2000 and other from 2007 first yield a rule for
                        // current alone, from 2000-01-01 to 2006-12-31.
                        adjustmentRules.Add(current.ToSingleAdjustmentRule(baseUtcOffset, other.Start.AddDays(-1)));
                    }

                    // Determine which is daylight and which is standard
                    var outerAdjustment = CreateAdjustmentRule(other.Start,
                        current.End < other.End ? current.End : other.End,
                        other.IsDaylight ? other.OffsetTo - other.OffsetFrom : other.OffsetFrom - other.OffsetTo, // DST offet
                        current.IsDaylight ? current.TransitionTime : other.TransitionTime, // Daylight saving time start
                        current.IsDaylight ? other.TransitionTime : current.TransitionTime, // Daylight saving time end
                        (other.IsDaylight ? other.OffsetFrom : other.OffsetTo) - baseUtcOffset); // Base utc offset delta
                    adjustmentRules.Add(outerAdjustment);

                    // Add any additional time remaining to the observance list
                    if (current.End.Year > other.End.Year)
                    {
                        // The leftover record starts the day after the shorter record's December
                        // 31 end, so it begins on a January 1.
                        observances.Insert(i + 2,
                            new Observance
                            {
                                IsDaylight = current.IsDaylight,
                                Start = other.End.AddDays(1),
                                End = current.End,
                                OffsetFrom = current.OffsetFrom,
                                OffsetTo = current.OffsetTo,
                                TransitionTime = current.TransitionTime.IsFixedDateRule ? UnsetTransitionTimeStart : current.TransitionTime, // Can't use this transition as a month-begin TransitionTime
                                Name = current.Name,
                            });
                    }
                    else if (other.End.Year > current.End.Year)
                    {
                        observances.Insert(i + 2,
                            new Observance
                            {
                                IsDaylight = other.IsDaylight,
                                Start = current.End.AddDays(1),
                                End = other.End,
                                OffsetFrom = other.OffsetFrom,
                                OffsetTo = other.OffsetTo,
                                TransitionTime = other.TransitionTime.IsFixedDateRule ? UnsetTransitionTimeStart : other.TransitionTime, // Can't use this transition as a month-begin TransitionTime
                                Name = other.Name,
                            });
                    }

                    // Skips the partner record that the merge has consumed.
                    i++;
                    continue;
                }
            }

            // Unpaired records, including the last one, become single-record rules.
            adjustmentRules.Add(current.ToSingleAdjustmentRule(baseUtcOffset));
        }

        // Rules without a base offset delta or any transitions carry no information
        adjustmentRules.RemoveAll(r => r.GetBaseUtcOffsetDelta() == TimeSpan.Zero
            && !r.DaylightTransitionStart.IsSet()
            && !r.DaylightTransitionEnd.IsSet());

        // X-EM-DISPLAYNAME is written by ToiCalendar when the display name differs from the id;
        // TZID is the fallback.
        var displayName = timeZone.Properties.Find<XProperty>("X-EM-DISPLAYNAME");
        var zoneName = (string?)timeZone.Id;
        var result = displayName?.Value is Text text ? text.Value : zoneName;

        // The first daylight record left in the list names daylight time; without one, the
        // standard name is used for both.
        var lastDaylight = observances.FirstOrDefault(o => o.IsDaylight);

        try
        {
            // A missing TZID gives the id UNSPECIFIED. InvalidTimeZoneException, which
            // TimeZoneInfo throws for overlapping or inconsistent rules, becomes FormatException,
            // the same type used for a missing standard record.
            return TimeZoneInfo.CreateCustomTimeZone(zoneName ?? "UNSPECIFIED",
                baseUtcOffset,
                result,
                standardName,
                lastDaylight?.Name ?? standardName,
                adjustmentRules.ToArray());
        }
        catch (InvalidTimeZoneException e)
        {
            throw new FormatException($"InvalidTimeZoneException: {e.Message}", e);
        }
    }

    /// <summary>
    /// Writes a yearly RRULE equivalent to transition onto the component. Fixed rules become
    /// BYMONTHDAY; floating rules become BYDAY with the week ordinal, where week 5 is written as
    /// -1. With a bounded dateEnd, UNTIL is the last occurrence on or before dateEnd, moved to UTC
    /// using the component's TZOFFSETFROM. A dateEnd of DateTime.MaxValue.Date leaves the rule
    /// open.
    /// </summary>
    private static void PopulateiCalTimeZoneInfo(ObservanceComponent observance, TransitionTime transition, DateTime dateEnd)
    {
        var monthDays = Array.Empty<int>();
        var weekDays = Array.Empty<WeekDayNum>();
        if (transition.IsFixedDateRule)
        {
            monthDays = [transition.Day];
        }
        else
        {
            if (transition.Week == 5)
                // last week rule is encoded as -1
                weekDays = [new(-1, transition.DayOfWeek)];
            else
                weekDays = [new(transition.Week, transition.DayOfWeek)];
        }
        DateTime? untilDate = null;
        if (dateEnd != DateTime.MaxValue.Date)
        {
            // Example: first Sunday of November at 02:00, dateEnd 2006-12-31 and TZOFFSETFROM
            // -04:00. The 2006 point is 2006-11-05 02:00, which is not after dateEnd, and
            // subtracting -4h gives UNTIL 2006-11-05T06:00Z. A point after dateEnd falls back to
            // the previous year.
            var baseUtcOffset = observance.OffsetFrom.UtcOffset;
            var until = TransitionPoint(transition, dateEnd.Year);
            if (until.Date > dateEnd.Date)
                until = TransitionPoint(transition, dateEnd.Year - 1);
            // Hours and Minutes carry the offset's sign, so -05:30 adds 5 hours and 30 minutes.
            untilDate = until.AddHours(-baseUtcOffset.Hours).AddMinutes(-baseUtcOffset.Minutes);
            untilDate = DateTime.SpecifyKind(untilDate.Value, DateTimeKind.Utc);
        }

        var rule = new Recur(RecurrenceFrequency.Yearly, untilDate,
            byMonthDay: monthDays, byMonth: [transition.Month], byDay: weekDays,
            count: null, interval: 1, bySecond: [], byMinute: [], byHour: [], byYearDay: [], byWeekNo: [], bySetpos: [], weekStart: DayOfWeek.Monday);
        observance.RecurrenceRule = new RRule(rule);
    }

    /// <summary>
    /// Two transition moments count as the same if they are at most one second apart, if they share
    /// a time of day and are at most a day apart, or if they fall on one date with one at its very
    /// start and the other at its very end. Example: 03-10 02:00 and 03-11 02:00 match, and 03-10
    /// 00:00:00 and 03-10 23:59:59 match.
    /// </summary>
    private static bool IsEquivalentTransitionPoint(DateTime a, DateTime b)
    {
        if ((a - b).Duration() <= TimeSpan.FromSeconds(1))
            return true;
        if (a.TimeOfDay == b.TimeOfDay && (a.Date - b.Date).Duration() <= TimeSpan.FromDays(1))
            return true;
        if (a.Date == b.Date && ((IsStartOfDay(a) && IsEndOfDay(b)) || (IsEndOfDay(a) && IsStartOfDay(b))))
            return true;
        return false;
    }

    /// <summary>
    /// True within the first second of the day: 00:00:01 counts, 00:00:01.5 does not.
    /// </summary>
    private static bool IsStartOfDay(DateTime value) => value.TimeOfDay <= TimeSpan.FromSeconds(1);

    /// <summary>
    /// True within the last second of the day; 23:59:59 leaves exactly one second and counts.
    /// </summary>
    private static bool IsEndOfDay(DateTime value) => TimeSpan.FromDays(1) - value.TimeOfDay <= TimeSpan.FromSeconds(1);

    /// <summary>
    /// Matches a rule that starts on January 1 with only its end transition set: daylight already
    /// in force at the year's start and ending during it.
    /// </summary>
    private static bool IsSouthernHemisphereEndHalfRule(AdjustmentRule rule)
    {
        if (rule.DaylightTransitionStart.IsSet() == false && rule.DaylightTransitionEnd.IsSet())
        {
            return rule.DateStart.Month == 1 && rule.DateStart.Day == 1;
        }
        return false;
    }

    /// <summary>
    /// Matches a rule with both transitions set that ends on December 31, where the first end
    /// transition on or after DateStart falls on that date: daylight that starts during the year
    /// and runs to its last day.
    /// </summary>
    private static bool IsSouthernHemisphereStartHalfRule(AdjustmentRule rule)
    {
        if (rule.DaylightTransitionStart.IsSet() && rule.DaylightTransitionEnd.IsSet())
        {
            return rule.DateEnd.Month == 12 && rule.DateEnd.Day == 31
                && TransitionPoint(rule.DaylightTransitionEnd, rule.DateStart).Date == rule.DateEnd.Date;
        }
        return false;
    }

    /// <summary>
    /// Both deltas must equal the recurring rule's, and ruleToCheck must end no earlier than the
    /// year before nextRule starts. With nextRule starting in 2010, an end in 2009 or later passes,
    /// so a gap of more than a year stops the merge.
    /// </summary>
    private static bool HasCompatibleRuleOffsets(AdjustmentRule ruleToCheck, AdjustmentRule recurringRule, AdjustmentRule nextRule)
    {
        if (ruleToCheck.GetBaseUtcOffsetDelta() != recurringRule.GetBaseUtcOffsetDelta()
            || ruleToCheck.DaylightDelta != recurringRule.DaylightDelta)
        {
            return false;
        }
        // The rule must not end earlier than the year before the next rule starts.
        return ruleToCheck.DateEnd.Year >= nextRule.DateStart.Year - 1;
    }

    /// <summary>
    /// The start transition must be fixed-date and, evaluated in ruleToCheck's first year,
    /// equivalent to the recurring rule's start in that same year.
    /// </summary>
    private static bool HasCompatibleStartTransition(AdjustmentRule ruleToCheck, AdjustmentRule recurringRule)
    {
        return ruleToCheck.DaylightTransitionStart.IsFixedDateRule
            && IsEquivalentTransitionPoint(
                TransitionPoint(ruleToCheck.DaylightTransitionStart, ruleToCheck.DateStart.Year),
                TransitionPoint(recurringRule.DaylightTransitionStart, ruleToCheck.DateStart.Year));
    }

    /// <summary>
    /// The same test applied to the end transition, also evaluated in ruleToCheck's start year.
    /// </summary>
    private static bool HasCompatibleEndTransition(AdjustmentRule ruleToCheck, AdjustmentRule recurringRule)
    {
        return ruleToCheck.DaylightTransitionEnd.IsFixedDateRule
            && IsEquivalentTransitionPoint(
                TransitionPoint(ruleToCheck.DaylightTransitionEnd, ruleToCheck.DateStart.Year),
                TransitionPoint(recurringRule.DaylightTransitionEnd, ruleToCheck.DateStart.Year));
    }

    /// <summary>
    /// With both transitions set, the year ends in daylight when daylight starts in a later month
    /// than it ends, e.g. start in October and end in April. Otherwise the result is true exactly
    /// when the end transition is not set.
    /// </summary>
    private static bool RuleEndsInDaylight(AdjustmentRule rule)
    {
        var startSet = rule.DaylightTransitionStart.IsSet();
        var endSet = rule.DaylightTransitionEnd.IsSet();
        return startSet && endSet ? rule.DaylightTransitionStart.Month > rule.DaylightTransitionEnd.Month : !endSet;
    }

    /// <summary>
    /// Lazily prepares rules for iCalendar output. When the last rule is floating and the one
    /// before it is fixed-date in both transitions, it walks backwards collecting year-bound rules
    /// that reproduce the last rule's pattern. Those rules and the last rule are replaced by one
    /// rule from the earliest match to the last rule's end, using the last rule's transitions and
    /// deltas. It then yields the rules, skipping any that end before minYear and filling gaps of
    /// more than a day.
    /// </summary>
    private static IEnumerable<AdjustmentRule> GetContinuousAdjustmentRules(
        IReadOnlyList<AdjustmentRule> rules,
        int minYear)
    {
        AdjustmentRule? previousRule = null;
        if (rules is not null)
        {
            var ruleCount = rules.Count;

            if (ruleCount >= 2)
            {
                var secondLastRule = rules[ruleCount - 2];
                // Check for fixed-date rules before the last rule

                if (secondLastRule != null && secondLastRule.DaylightTransitionStart.IsFixedDateRule
                    && secondLastRule.DaylightTransitionEnd.IsFixedDateRule)
                {
                    // Check that we have a floating rule at the end
                    var lastRule = rules[ruleCount - 1];
                    if (lastRule != null && !lastRule.DaylightTransitionStart.IsFixedDateRule
                        && !lastRule.DaylightTransitionEnd.IsFixedDateRule)
                    {
                        // The rule whose recurring pattern earlier rules are compared against; it
                        // is the same rule as lastRule.
                        var rulesArray = rules;
                        var lastNondaylightRule = rulesArray[rulesArray.Count - 1];
                        // Search backwards for rules that make us continue daylight on to something recurring.
                        AdjustmentRule? startRule = null;
                        // i starts at the last index and drops by one for each accepted rule, so
                        // after the loop it is the index of startRule.
                        var i = rules.Count - 1;
                        // If daylight runs across the year end, earlier rules are matched as
                        // start-half and end-half pairs; otherwise each earlier rule on its own
                        // must show both transitions.
                        if (RuleEndsInDaylight(lastNondaylightRule))
                        {
                            for (; i > 0; i--)
                            {
                                var outer = rules[i - 1];
                                var inner = rules[i];
                                // Each step compares rules[i - 1] with rules[i], and offsets must
                                // match first. An end-half outer rule needs an inner rule that has
                                // a start transition and begins in the same year after the outer
                                // one ends, plus a matching end transition. Any other outer rule
                                // must be a start half followed by an end half in the next year,
                                // with a matching start transition.
                                if (!HasCompatibleRuleOffsets(outer, lastNondaylightRule, inner))
                                    break;
                                // Found a modern southern hemisphere rule
                                if (IsSouthernHemisphereEndHalfRule(outer))
                                {
                                    // Inner needs a day transition at the same year
                                    if (!inner.DaylightTransitionStart.IsSet())
                                        break;
                                    if (inner.DateStart.Year != outer.DateStart.Year || inner.DateStart <= outer.DateEnd)
                                        break;
                                    if (!HasCompatibleEndTransition(outer, lastNondaylightRule))
                                        break;
                                }
                                // We can find a Daylight->Standard and Standard->Daylight pair
                                else if (!IsSouthernHemisphereStartHalfRule(outer) || !IsSouthernHemisphereEndHalfRule(inner)
                                    || inner.DateStart.Year != outer.DateStart.Year + 1
                                    || !HasCompatibleStartTransition(outer, lastNondaylightRule))
                                {
                                    break;
                                }
                                startRule = outer;
                            }
                        }
                        else
                        {
                            // Search backwards for rules matching the recurring transitions
                            for (; i > 0; i--)
                            {
                                var outer = rules[i - 1];
                                var inner = rules[i];

                                // Each earlier rule in the run must have compatible offsets and
                                // fixed-date transitions equivalent to the recurring ones.
                                if (!HasCompatibleRuleOffsets(outer, lastNondaylightRule, inner)
                                    || !HasCompatibleStartTransition(outer, lastNondaylightRule)
                                    || !HasCompatibleEndTransition(outer, lastNondaylightRule))
                                {
                                    break;
                                }
                                startRule = outer;
                            }
                        }
                        if (startRule != null)
                        {
                            // Example: rules A (floating), B (2006, fixed), C (2007, fixed) and D
                            // (2008 onward, floating). If C and B both match D, i ends at B's
                            // index, A is kept, and B through D become one rule from B's start to
                            // D's end.
                            var newRules = new List<AdjustmentRule>(i + 1);
                            // i is index to startRule
                            var alteredRules = rules.Take(i);
                            newRules.AddRange(alteredRules);
                            newRules.Add(AdjustmentRuleExtensions.CreateAdjustmentRule(startRule.DateStart, lastNondaylightRule.DateEnd,
                                    lastNondaylightRule.DaylightDelta, lastNondaylightRule.DaylightTransitionStart,
                                    lastNondaylightRule.DaylightTransitionEnd, lastNondaylightRule.GetBaseUtcOffsetDelta()));
                            rules = newRules;
                        }
                    }
                }
            }

            foreach (var rule in rules)
            {
                // Rules ending before minYear are dropped and never become previousRule, so no
                // filler bridges back to them.
                if (rule.DateEnd.Year < minYear)
                {
                    continue;
                }

                // Fill gaps between rules with a rule without transitions
                if (rule.DateStart.Year > minYear && previousRule != null
                    && (rule.DateStart - previousRule.DateEnd).TotalDays > 1)
                {
                    // Example: a rule ending 2005-12-31 followed by one starting 2007-01-01 gets a
                    // filler from 2006-01-01 to 2006-12-31 with no transitions and zero deltas. No
                    // filler is added before the first kept rule or when the next rule starts in
                    // or before minYear.
                    yield return AdjustmentRuleExtensions.CreateAdjustmentRule(previousRule.DateEnd.AddDays(1), rule.DateStart.AddDays(-1),
                        TimeSpan.Zero, UnsetTransitionTimeStart, UnsetTransitionTimeEnd, TimeSpan.Zero);
                }

                yield return rule;
                previousRule = rule;
            }
        }
    }

    /// <summary>
    /// minYear 1 keeps every rule, since no rule can end before year 1.
    /// </summary>
    public static TimeZone ToiCalendar(this TimeZoneInfo timeZoneInfo) => ToiCalendar(timeZoneInfo, 1);

    /// <summary>
    /// Builds a VTIMEZONE from the zone's adjustment rules; each rule from
    /// GetContinuousAdjustmentRules yields a Standard block, a Daylight block or both.
    /// defaultUtcOffset carries the offset left by the previous rule, and addUtcIfDstNotSet decides
    /// whether a fixed base-offset Standard block is prepended. A final pass drops RRULEs that run
    /// into a later block of the same kind. An ArgumentException is rethrown with the zone's names
    /// attached.
    /// </summary>
    public static TimeZone ToiCalendar(this TimeZoneInfo timeZoneInfo, int minYear)
    {
        try
        {
            // Stays true unless some Standard block already states the base offset with no base
            // delta, or the last rule is open-ended and a Standard block exists.
            var addUtcIfDstNotSet = true;
            var rules = timeZoneInfo.GetAdjustmentRules();
            var baseUtcOffset = timeZoneInfo.BaseUtcOffset;
            // Null until the first block is written; afterwards it holds the TZOFFSETTO of the
            // later block from the previous rule, for use as the TZOFFSETFROM of transition-free
            // rules.
            TimeSpan? defaultUtcOffset = null;
            var calendarTimeZone = new TimeZone
            {
                Id = new TzId(timeZoneInfo.Id)
            };
            if (timeZoneInfo.Id != timeZoneInfo.DisplayName)
            {
                calendarTimeZone.Properties.Add(new XProperty("X-EM-DISPLAYNAME", new Text(timeZoneInfo.DisplayName)));
            }
            // When the last rule shifts the base offset, the real base is written out, because
            // FromiCalendar would otherwise take the base from the last STANDARD TZOFFSETTO, which
            // includes that shift.
            if (rules.Length > 0 && rules.Last().GetBaseUtcOffsetDelta() != TimeSpan.Zero)
            {
                calendarTimeZone.Properties.Add(new XProperty("X-EM-BASEUTCOFFSET", new UtcOffset(timeZoneInfo.BaseUtcOffset)));
            }
            foreach (var rule in GetContinuousAdjustmentRules(rules, minYear))
            {
                // No use for rules going back 1600 to 1928, especially when they begin around December 1600 to allow for UTC-12 at 1601-01-01)
                var dateStart = rule.DateStart.EnsureAboveYear(minYear);
                // At most one Standard and one Daylight block come from each rule.
                ObservanceComponent? standard = null;
                ObservanceComponent? daylight = null;
                // Multiple RRULEs can't be used, so create seperate blocks for each observance
                if (rule.DaylightTransitionStart.IsSet() == false && rule.DaylightTransitionEnd.IsSet() == false)
                {
                    // A rule without transitions is a constant offset. A zero daylight delta gives
                    // a Standard block at base plus base delta, and a non-zero delta gives a
                    // Daylight block that adds the delta. TZOFFSETFROM reuses the previous block's
                    // offset when there is one.
                    if (rule.DaylightDelta == TimeSpan.Zero)
                    {
                        standard = new Standard();

                        standard.Properties.Add(new TzName(timeZoneInfo.StandardName ?? string.Empty));
                        standard.Properties.Add(new DtStart(dateStart));
                        standard.Properties.Add(new TzOffsetFrom(defaultUtcOffset ?? baseUtcOffset + rule.GetBaseUtcOffsetDelta()));
                        standard.Properties.Add(new TzOffsetTo(baseUtcOffset + rule.GetBaseUtcOffsetDelta()));
                        // A shifted Standard block gets a yearly RRULE built from the end
                        // transition and bounded by the rule's end date. An unshifted block needs
                        // no RRULE and already covers the base offset, so the fallback is not
                        // needed.
                        if (rule.GetBaseUtcOffsetDelta() != TimeSpan.Zero)
                        {
                            PopulateiCalTimeZoneInfo(standard, rule.DaylightTransitionEnd, rule.DateEnd);
                        }
                        else
                        {
                            addUtcIfDstNotSet = false;
                        }
                    }
                    else
                    {
                        daylight = new Daylight();

                        daylight.Properties.Add(new TzName(timeZoneInfo.DaylightName ?? string.Empty));
                        daylight.Properties.Add(new DtStart(dateStart));
                        daylight.Properties.Add(new TzOffsetFrom(defaultUtcOffset ?? baseUtcOffset + rule.GetBaseUtcOffsetDelta() + rule.DaylightDelta));
                        daylight.Properties.Add(new TzOffsetTo(baseUtcOffset + rule.GetBaseUtcOffsetDelta() + rule.DaylightDelta));
                        PopulateiCalTimeZoneInfo(daylight, rule.DaylightTransitionStart, rule.DateEnd);
                    }
                }
                else if (rule.DaylightDelta == TimeSpan.Zero && !rule.DaylightTransitionStart.IsSet())
                {
                    // This branch handles a rule with only an end transition and no daylight
                    // delta, which gives a Standard block with equal from and to offsets. When the
                    // end transition's point in the end year is not on DateEnd, DTSTART moves to
                    // the first transition on or after dateStart.
                    var incompleteEnd = rule.DaylightTransitionEnd.IsSet()
                        && TransitionPoint(rule.DaylightTransitionEnd, rule.DateEnd.Year).Date != rule.DateEnd;
                    standard = new Standard();
                    standard.Properties.Add(new TzName(timeZoneInfo.StandardName ?? string.Empty));
                    standard.Properties.Add(new DtStart(incompleteEnd ? TransitionPoint(rule.DaylightTransitionEnd, dateStart) : dateStart));
                    standard.Properties.Add(new TzOffsetFrom(baseUtcOffset + rule.GetBaseUtcOffsetDelta()));
                    standard.Properties.Add(new TzOffsetTo(baseUtcOffset + rule.GetBaseUtcOffsetDelta()));
                    if (rule.GetBaseUtcOffsetDelta() == TimeSpan.Zero)
                    {
                        addUtcIfDstNotSet = false;
                    }
                }
                else
                {
                    // For a rule with a daylight window, the start transition gives a Daylight
                    // block that goes from base plus base delta to that offset plus the daylight
                    // delta. The end transition gives the reverse Standard block. Each DTSTART is
                    // the first transition on or after dateStart, and each RRULE ends with the
                    // rule.
                    if (rule.DaylightTransitionStart.IsSet())
                    {
                        daylight = new Daylight();
                        daylight.Properties.Add(new TzName(timeZoneInfo.DaylightName ?? string.Empty));
                        daylight.Properties.Add(new DtStart(TransitionPoint(rule.DaylightTransitionStart, dateStart)));
                        daylight.Properties.Add(new TzOffsetFrom(baseUtcOffset + rule.GetBaseUtcOffsetDelta()));
                        daylight.Properties.Add(new TzOffsetTo(baseUtcOffset + rule.GetBaseUtcOffsetDelta() + rule.DaylightDelta));
                        PopulateiCalTimeZoneInfo(daylight, rule.DaylightTransitionStart, rule.DateEnd);
                    }
                    if (rule.DaylightTransitionEnd.IsSet())
                    {
                        standard = new Standard();
                        standard.Properties.Add(new TzName(timeZoneInfo.StandardName ?? string.Empty));
                        standard.Properties.Add(new DtStart(TransitionPoint(rule.DaylightTransitionEnd, dateStart)));
                        standard.Properties.Add(new TzOffsetFrom(baseUtcOffset + rule.GetBaseUtcOffsetDelta() + rule.DaylightDelta));
                        standard.Properties.Add(new TzOffsetTo(baseUtcOffset + rule.GetBaseUtcOffsetDelta()));
                        PopulateiCalTimeZoneInfo(standard, rule.DaylightTransitionEnd, rule.DateEnd);

                        if (rule.GetBaseUtcOffsetDelta() == TimeSpan.Zero)
                        {
                            addUtcIfDstNotSet = false;
                        }
                    }
                }
                // The later of the two blocks supplies defaultUtcOffset for the next rule.
                if (standard is not null && daylight is not null)
                {
                    // Order by earliest transition
                    if (standard.Start!.DateTime < daylight.Start!.DateTime)
                    {
                        calendarTimeZone.Components.Add(standard);
                        calendarTimeZone.Components.Add(daylight);
                        defaultUtcOffset = (TimeSpan?)daylight.OffsetTo;
                    }
                    else
                    {
                        calendarTimeZone.Components.Add(daylight);
                        calendarTimeZone.Components.Add(standard);
                        defaultUtcOffset = (TimeSpan?)standard.OffsetTo;
                    }

                }
                else if (standard is not null)
                {
                    calendarTimeZone.Components.Add(standard);
                    defaultUtcOffset = (TimeSpan?)standard.OffsetTo;
                }
                else if (daylight is not null)
                {
                    calendarTimeZone.Components.Add(daylight);
                    defaultUtcOffset = (TimeSpan?)daylight.OffsetTo;
                }
            }
            // True when the last rule runs to DateTime.MaxValue.Date; then an existing Standard
            // block already covers the future and no fallback is added.
            var noOngoingTransitions = rules.Length > 0 && rules.Last().DateEnd >= DateTime.MaxValue.Date;
            if (noOngoingTransitions && calendarTimeZone.Components.OfType<Standard>().Any())
                addUtcIfDstNotSet = false;

            // The fallback block keeps the base offset on both sides. Its DTSTART is January 1 of
            // minYear when there are no rules, or DateTime.MinValue for a minYear of 0 or less.
            // Otherwise it is the last rule's end, or the day after it when that end is before
            // DateTime.MaxValue.Date.
            if (addUtcIfDstNotSet)
            {
                // Regions that don't switch will need this (such as America/Anguilla)
                var utc = new Standard();
                utc.Properties.Add(new TzName(timeZoneInfo.StandardName ?? string.Empty));
                var minYearDate = minYear > 0 ? new DateTime(minYear, 1, 1) : DateTime.MinValue;
                utc.Properties.Add(new DtStart(rules.Length == 0
                    ? minYearDate
                    : noOngoingTransitions ? rules.Last().DateEnd : rules.Last().DateEnd.AddDays(1)));
                utc.Properties.Add(new TzOffsetFrom(baseUtcOffset));
                utc.Properties.Add(new TzOffsetTo(baseUtcOffset));
                // Insert at the top to increase likelyhood that it'll be parsed first
                calendarTimeZone.Components.Insert(0, utc);
            }
            // Some TZs can result in equivelant STANDARD or DAYLIGHT definitions that differ in only slight ways, especially in 2013:
            // DAYLIGHT
            // DTSTART:20130310T030000
            // RRULE:FREQ=YEARLY;BYMONTH=3;BYDAY=2SU;UNTIL=20121215T000000Z
            // TZNAME:GMT+2[-1]
            // TZOFFSETFROM:+0200
            // TZOFFSETTO:+0300
            // END:DAYLIGHT
            // DAYLIGHT
            // DTSTART:20130324T010000
            // RRULE:FREQ=YEARLY;BYDAY=-1SU;BYMONTH=3;UNTIL=20121215T000000Z
            // TZNAME:GMT+2
            // TZOFFSETFROM:+0200
            // TZOFFSETTO:+0300
            // END:DAYLIGHT
            ObservanceComponent? lastStandard = null;
            // Walks the finished blocks in output order, comparing each Daylight block with the
            // previous Daylight and each Standard block with the previous Standard.
            ObservanceComponent? lastDST = null;
            foreach (var observance in calendarTimeZone.Components.OfType<ObservanceComponent>())
            {
                if (observance is Daylight daylight)
                {
                    // The older block loses its RRULE when four conditions hold. The rule is a
                    // BYMONTHDAY rule, its UNTIL falls before year 9999, it reaches to within a
                    // year of the newer block's DTSTART, and both blocks share offsets. The older
                    // block then marks only its DTSTART.
                    if (lastDST?.RecurrenceRule is { } recurrence
                        && recurrence.Rule.ByMonthDay.Length == 1
                        && recurrence.Rule.Until != null
                        && recurrence.Rule.Until.Value.Year < DateTime.MaxValue.Date.Year
                        && recurrence.Rule.Until.Value.AddYears(1) >= (DateTime)daylight.Start
                        && Equals(lastDST.OffsetFrom, daylight.OffsetFrom)
                        && Equals(lastDST.OffsetTo, daylight.OffsetTo))
                    {
                        // Formerly DST, disable old recurrance rule
                        lastDST.RecurrenceRule = null;
                    }
                    lastDST = daylight;
                }
                if (observance is Standard standard)
                {
                    if (lastStandard?.RecurrenceRule is { } standardRecurrance
                        && standardRecurrance.Rule.ByMonthDay.Length == 1
                        && standardRecurrance.Rule.Until != null
                        && standardRecurrance.Rule.Until.Value.Year < DateTime.MaxValue.Date.Year
                        && standardRecurrance.Rule.Until.Value.AddYears(1) >= (DateTime)standard.Start
                        && Equals(lastStandard.OffsetFrom, standard.OffsetFrom)
                        && Equals(lastStandard.OffsetTo, standard.OffsetTo))
                    {
                        // Disable old recurrance rule for standard time
                        lastStandard.RecurrenceRule = null;
                    }
                    lastStandard = standard;
                }

            }
            return calendarTimeZone;
        }
        catch (ArgumentException x)
        {
            // Null names are shown as the text null, and the original exception is kept as
            // InnerException.
            var args = new object?[] { timeZoneInfo.Id ?? "null", timeZoneInfo.DisplayName ?? "null", timeZoneInfo.StandardName ?? "null", timeZoneInfo.DaylightName ?? "null" };
            throw new ArgumentException(string.Format("Invalid timezone. Id: {0}, DisplayName: {1}, Standard name: {2}, Daylight name: {3}", args), (Exception?)x);
        }
    }

    /// <summary>
    /// Moves a date before minYear to January 1 of minYear, e.g. 1600-12-01 with minYear 1900
    /// becomes 1900-01-01. Later dates are returned unchanged. A minYear above 9999 makes the
    /// DateTime constructor throw ArgumentOutOfRangeException, which ToiCalendar rewraps.
    /// </summary>
    private static DateTime EnsureAboveYear(this DateTime dt, int minYear)
    {
        if (dt.Year < minYear)
        {
            dt = new DateTime(minYear, 1, 1);
        }

        return dt;
    }
    #endregion VObject timezone codepath

    #region Timezone <-> Local
    /// <summary>
    /// Converts a Windows name to Olson.
    /// </summary>
    /// <param name="windowsOrIanaTimeZoneId">Olson name, Olson link, or Windows name</param>
    /// <param name="olsonName"></param>
    /// <returns></returns>
    public static bool TryGetOlsonName(string windowsOrIanaTimeZoneId, [NotNullWhen(true)] out string? olsonName)
    {
        // The override table wins, with case-insensitive matching, so manitoba standard time also
        // resolves.
        if (windowsToIanaOverrides.TryGetValue(windowsOrIanaTimeZoneId, out olsonName))
            return true;

        if (UseTZConvert)
        {
            // TZConvert first strictly checks the list of Olson names, so there's no need
            // for another attempt to check user input matches a Windows name by accident
            if (TZConvert.TryIanaToWindows(windowsOrIanaTimeZoneId, out _))
            {
                olsonName = windowsOrIanaTimeZoneId;
                return true;
            }
            return TZConvert.TryWindowsToIana(windowsOrIanaTimeZoneId, out olsonName);
        }
        else
        {
            // An id that TZConvert can map from IANA to Windows is taken as already IANA and
            // returned unchanged; anything else is looked up as a Windows id.
            if (TZConvert.TryIanaToWindows(windowsOrIanaTimeZoneId, out _))
            {
                olsonName = windowsOrIanaTimeZoneId;
                return true;
            }
            return TZConvert.TryWindowsToIana(windowsOrIanaTimeZoneId, out olsonName);
        }
    }

    /// <summary>
    /// Converts an Olson name to Windows (best-fit).
    /// </summary>
    /// <param name="olsonName"></param>
    /// <param name="windowsName"></param>
    /// <returns></returns>
    public static bool TryGetWindowsName(string olsonName, [NotNullWhen(true)] out string? windowsName)
    {
        // Overrides are checked first, with case-sensitive keys; only then is TZConvert asked.
        if (ianaToWindowsOverrides.TryGetValue(olsonName, out windowsName))
            return true;

        if (UseTZConvert)
            return TZConvert.TryIanaToWindows(olsonName, out windowsName);
        else
            return TZConvert.TryIanaToWindows(olsonName, out windowsName);
    }

    /// <summary>
    /// Retrieves a <see cref="TimeZoneInfo"/> based on a matching Windows or Olson name.
    /// </summary>
    /// <param name="windowsOrIanaTimeZoneId"></param>
    /// <param name="timeZoneInfo"></param>
    /// <returns></returns>
    public static bool TryGetTimeZoneInfo(string windowsOrIanaTimeZoneId, [NotNullWhen(true)] out TimeZoneInfo? timeZoneInfo)
    {
        // EST is not resolved to a time zone.
        if (string.Equals(windowsOrIanaTimeZoneId, "est", StringComparison.OrdinalIgnoreCase))
        {
            // The id est is refused in any casing, with a null result.
            timeZoneInfo = null;
            return false;
        }
        // On Windows, an IANA id from the override table is first swapped for its Windows id; if
        // TZConvert cannot load that, lookup goes on with the original id. Elsewhere, a Windows id
        // found in windowsToIanaOverrides is replaced by its IANA id before any lookup.
        if (OperatingSystem.IsWindows())
        {
            if (ianaToWindowsOverrides.TryGetValue(windowsOrIanaTimeZoneId, out var windowsId) &&
                TZConvert.TryGetTimeZoneInfo(windowsId, out timeZoneInfo))
            {
                return true;
            }
        }
        else
        {
            // Convert Windows to Olson id on non-Windows systems to handle special cases
            if (windowsToIanaOverrides.TryGetValue(windowsOrIanaTimeZoneId, out var olsonId))
                windowsOrIanaTimeZoneId = olsonId;
        }

        if (UseTZConvert)
            return TZConvert.TryGetTimeZoneInfo(windowsOrIanaTimeZoneId, out timeZoneInfo);

        // Android manually bundles timezones, so it's likely a base TZ will be missing.
        if (OperatingSystem.IsAndroid() && windowsOrIanaTimeZoneId.Equals("GMT Standard Time", StringComparison.OrdinalIgnoreCase))
            windowsOrIanaTimeZoneId = "Europe/London";

        return TZConvert.TryGetTimeZoneInfo(windowsOrIanaTimeZoneId, out timeZoneInfo);
    }

    /// <summary>
    /// Converts the value of a DateTime object from the source time zone to UTC.
    /// </summary>
    /// <param name="dateTime"></param>
    /// <param name="sourceTimeZone"></param>
    /// <returns></returns>
    public static DateTime ConvertTimeToUtc(this DateTime dateTime, TimeZoneInfo sourceTimeZone)
    {
        // DateTime.MaxValue passes through unchanged. Any other time that falls in a skipped local
        // hour is first moved forward by CreateValidTime.
        dateTime = dateTime == DateTime.MaxValue ? dateTime : CreateValidTime(dateTime, sourceTimeZone);
        return ConvertTime(dateTime, sourceTimeZone, TimeZoneInfo.Utc);
    }

    /// <summary>
    /// Converts a time to the time in a particular time zone.
    /// </summary>
    /// <param name="utcDateTime">The <see cref="T:System.DateTime" /> in UTC.</param>
    /// <param name="destinationTimeZone">The destination <see cref="T:System.TimeZoneInfo" />.</param>
    /// <returns>
    /// The <see cref="T:System.DateTime" /> value between 12:00:00 midnight, January 1, 0001 (00:00:00 UTC, January
    /// 1, 0001 ADd) and 11:59:59 P.M., December 31, 9999 C.E. (23:59:59 Coordinated Universal Time (UTC), December
    /// 31, 9999 C.E.) in the <paramref name="destinationTimeZone" /> time zone.
    /// </returns>
    public static DateTime ConvertTimeFromUtc(DateTime utcDateTime, TimeZoneInfo destinationTimeZone)
    {
        // MinValue and MaxValue are returned as they are. Floating keeps the ticks with Kind
        // Unspecified, and a result outside DateTime's range returns the input unconverted with
        // Kind Unspecified.
        if (utcDateTime == DateTime.MaxValue || utcDateTime == DateTime.MinValue)
            return utcDateTime;

        // Don't actually do anything with floating timezone data.
        if (destinationTimeZone == Floating)
            return DateTime.SpecifyKind(utcDateTime, DateTimeKind.Unspecified);

        try
        {
            // TimeZoneInfo returns Kind Local when the destination is the machine's zone; FixKind
            // turns that into Unspecified.
            return FixKind(TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, destinationTimeZone));
        }
        catch (ArgumentOutOfRangeException)
        {
            return DateTime.SpecifyKind(utcDateTime, DateTimeKind.Unspecified);
        }
    }

    /// <summary>
    /// Used to convert a date/time from UTC to a destination time zone.
    /// </summary>
    /// <param name="destinationTimeZone">The time zone to convert to.</param>
    /// <param name="dateTime">The DateTime to convert from.</param>
    /// <returns>A DateTime that has been converted from UTC to the destination time zone.</returns>
    public static DateTime ConvertTimeFromUtc(this TimeZoneInfo destinationTimeZone, DateTime dateTime)
    {
        // The same conversion with the zone as the first argument, for use as an extension method.
        return FixKind(ConvertTimeFromUtc(dateTime, destinationTimeZone));
    }

    /// <summary>
    /// Converts the date/time from another time zone to the local time.
    /// </summary>
    /// <param name="dateTime">The date/time in the source time zone.</param>
    /// <param name="sourceTimeZone">The source time zone.</param>
    /// <returns>The date/time in the local time zone.</returns>
    /// <exception cref="ArgumentNullException">sourceTimeZone is null.</exception>
    public static DateTime ConvertTimeToLocalTimeZone(this TimeZoneInfo sourceTimeZone, DateTime dateTime)
    {
        // Unlike the other converters, the result is stamped Local because it is expressed in
        // TimeZoneInfo.Local.
        dateTime = dateTime == DateTime.MaxValue ? dateTime : CreateValidTime(dateTime, sourceTimeZone);
        return DateTime.SpecifyKind(ConvertTime(dateTime, sourceTimeZone, TimeZoneInfo.Local), DateTimeKind.Local);
    }

    /// <summary>
    /// Converts a <paramref name="dateTime" /> from <paramref name="sourceTimeZone" /> to
    /// <paramref name="destinationTimeZone" />.
    /// </summary>
    /// <param name="sourceTimeZone">The <see cref="TimeZoneInfo" /> for the source dateTime.</param>
    /// <param name="dateTime">The dateTime to convert.</param>
    /// <param name="destinationTimeZone">The <see cref="TimeZoneInfo" /> to convert the source dateTime to.</param>
    /// <returns>A DateTime that has been converted from sourceTimeZone to destinationTimeZone.</returns>
    /// <exception cref="ArgumentNullException">sourceTimezone or destinationTimeZone is <see langword="null" /></exception>
    public static DateTime ConvertTimeToTimeZone(this TimeZoneInfo sourceTimeZone, DateTime dateTime, TimeZoneInfo destinationTimeZone)
    {
        // An equal zone returns the input untouched, without the invalid-time adjustment or Kind
        // change that the other path applies.
        if (sourceTimeZone.Equals(destinationTimeZone))
            return dateTime;

        dateTime = dateTime == DateTime.MaxValue ? dateTime : CreateValidTime(dateTime, sourceTimeZone);
        return ConvertTime(dateTime, sourceTimeZone, destinationTimeZone);
    }

    /// <summary>
    /// Converts the value of a DateTime object from the source time zone to the destination time zone.
    /// </summary>
    /// <param name="dateTime">The DateTime object to convert.</param>
    /// <param name="sourceTimeZone">The time zone of dateTime.</param>
    /// <param name="destinationTimeZone">The time zone to convert dateTime to.</param>
    /// <returns>The DateTime value that represents the time of dateTime in the new time zone.</returns>
    public static DateTime ConvertTime(DateTime dateTime, TimeZoneInfo sourceTimeZone, TimeZoneInfo destinationTimeZone)
    {
        // MinValue and MaxValue are returned unchanged. With Floating on either side only the Kind
        // changes: Utc when the destination is UTC, otherwise Unspecified.
        if (dateTime == DateTime.MaxValue || dateTime == DateTime.MinValue)
            return dateTime;

        // Don't actually do anything with floating timezone data.
        if (sourceTimeZone == Floating || destinationTimeZone == Floating)
        {
            if (destinationTimeZone == TimeZoneInfo.Utc)
                return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            return DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
        }

        // For datetimes in-between transitions which will cause exceptions
        dateTime = CreateValidTime(dateTime, sourceTimeZone);
        // Declared outside the try so the ArgumentException handler can report which zone instance
        // was used.
        TimeZoneInfo? fixedTimeZone = null;
        try
        {
            // TimeZoneInfo.ConvertTime throws for a Local-kind value paired with a zone other than
            // the TimeZoneInfo.Local instance, or a Utc-kind value paired with one other than
            // TimeZoneInfo.Utc. FixTimeZone swaps an equal copy for that instance.
            fixedTimeZone = FixTimeZone(dateTime, sourceTimeZone);

            return FixKind(TimeZoneInfo.ConvertTime(dateTime, fixedTimeZone, destinationTimeZone));
        }
        catch (ArgumentOutOfRangeException)
        {
            // Value is outside supported ranges
            return DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
        }
        catch (ArgumentException x)
        {
            // Context is added to the original exception's Data, and the exception is rethrown
            // with its stack intact. An ArgumentException from CreateValidTime above the try
            // reaches the caller without this data.
            x.Data["sourceKind"] = dateTime.Kind;
            x.Data[nameof(sourceTimeZone)] = sourceTimeZone.DisplayName;
            x.Data[nameof(fixedTimeZone)] = fixedTimeZone?.DisplayName;
            x.Data[nameof(destinationTimeZone)] = destinationTimeZone.DisplayName;
            throw;
        }
    }

    /// <summary>
    /// Create a valid time for the given timezone that falls across a transition
    /// </summary>
    /// <param name="dateTime">The context dateTime</param>
    /// <param name="sourceTimeZone">The source TimeZone</param>
    /// <returns>An altered datetime only in the case that that probable dateTime is an invalid time</returns>
    private static DateTime CreateValidTime(DateTime dateTime, TimeZoneInfo sourceTimeZone)
    {
        // Move forward an hour at a time, for up to 15 attempts, until the time is valid.
        var isInvalid = false;
        // tryCount starts at 1 and the loop stops at 15, so at most 14 one-hour steps are tried.
        // For example, 02:30 in a zone that jumps from 02:00 to 03:00 becomes 03:30 after one
        // step. A time still invalid after the last step throws ArgumentException.
        var tryCount = 1;
        while ((isInvalid = sourceTimeZone.IsInvalidTime(dateTime)) && tryCount < 15)
        {
            dateTime = dateTime.AddHours(1);
            tryCount++;
        }
        if (isInvalid)
            throw new ArgumentException("Unable to create valid time");

        return dateTime;
    }

    /// <summary>
    /// Only Local becomes Unspecified; Utc and Unspecified are kept.
    /// </summary>
    private static DateTime FixKind(DateTime value)
    {
        if (value.Kind == DateTimeKind.Local)
            return DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
        return value;
    }

    private static TimeZoneInfo FixTimeZone(DateTime date, TimeZoneInfo zone)
    {
        // Equals compares id and rules while != compares references, so this swap happens only for
        // an equal but separate instance.
        if (date.Kind == DateTimeKind.Local && zone.Equals(TimeZoneInfo.Local) && zone != TimeZoneInfo.Local)
            return TimeZoneInfo.Local;

        if (date.Kind == DateTimeKind.Utc && zone.Equals(TimeZoneInfo.Utc) && zone != TimeZoneInfo.Utc)
            return TimeZoneInfo.Utc;

        return zone;
    }
    #endregion Timezone <-> Local

    #region TZI Conversion
    // It supplements the above code, which is for RDATE/RRULE iCal timezones.

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct TimeZoneInformation
    {
        /// <summary>
        /// Mirrors the Windows TIME_ZONE_INFORMATION layout, 172 bytes in all. It holds Bias (4
        /// bytes), a 32-character UTF-16 standard name (64 bytes), a 16-byte SYSTEMTIME,
        /// StandardBias, then the daylight name, its SYSTEMTIME and DaylightBias. Biases are
        /// minutes added to local time to reach UTC, so UTC-05:00 is 300.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int Bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x20)]
        public string? StandardName;
        public SystemTime StandardDate;
        [MarshalAs(UnmanagedType.I4)]
        public int StandardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x20)]
        public string? DaylightName;
        public SystemTime DaylightDate;
        [MarshalAs(UnmanagedType.I4)]
        public int DaylightBias;

        /// <summary>
        /// Null or any length other than 172 throws ArgumentException. The byte offsets are Bias 0,
        /// standard name 4 to 67, StandardDate 68 to 83, StandardBias 84, daylight name 88 to 151,
        /// DaylightDate 152 to 167 and DaylightBias 168. Trailing NUL characters are trimmed from
        /// both names.
        /// </summary>
        public TimeZoneInformation(byte[]? bytes)
        {
            if (bytes is null || bytes.Length != 172)
                throw new ArgumentException("Invalid TZI format", nameof(bytes));

            Bias = BitConverter.ToInt32(bytes, 0);

            // convert bytes to string

            StandardName = Encoding.Unicode.GetString(bytes, 4, 64).TrimEnd('\0');
            StandardDate.Year = BitConverter.ToInt16(bytes, 68);
            StandardDate.Month = BitConverter.ToInt16(bytes, 70);
            StandardDate.DayOfWeek = BitConverter.ToInt16(bytes, 72);
            StandardDate.Day = BitConverter.ToInt16(bytes, 74);
            StandardDate.Hour = BitConverter.ToInt16(bytes, 76);
            StandardDate.Minute = BitConverter.ToInt16(bytes, 78);
            StandardDate.Second = BitConverter.ToInt16(bytes, 80);
            StandardDate.Milliseconds = BitConverter.ToInt16(bytes, 82);

            StandardBias = BitConverter.ToInt32(bytes, 84);

            DaylightName = Encoding.Unicode.GetString(bytes, 88, 64).TrimEnd('\0');
            DaylightDate.Year = BitConverter.ToInt16(bytes, 152);
            DaylightDate.Month = BitConverter.ToInt16(bytes, 154);
            DaylightDate.DayOfWeek = BitConverter.ToInt16(bytes, 156);
            DaylightDate.Day = BitConverter.ToInt16(bytes, 158);
            DaylightDate.Hour = BitConverter.ToInt16(bytes, 160);
            DaylightDate.Minute = BitConverter.ToInt16(bytes, 162);
            DaylightDate.Second = BitConverter.ToInt16(bytes, 164);
            DaylightDate.Milliseconds = BitConverter.ToInt16(bytes, 166);

            DaylightBias = BitConverter.ToInt32(bytes, 168);
        }

        /// <summary>
        /// Writes the same 172-byte layout back. Names are padded with NULs to 32 characters or cut
        /// to their first 32. Only integers and byte arrays are written, so the writer's ASCII
        /// encoding never applies.
        /// </summary>
        public byte[] ToBytes()
        {
            using var memoryStream = new MemoryStream();
            using var writer = new BinaryWriter(memoryStream, Encoding.ASCII, true);
            writer.Write(Bias);
            writer.Write(Encoding.Unicode.GetBytes((StandardName ?? "").PadRight(32, '\0').ToCharArray(), 0, 32));
            writer.Write(StandardDate.Year);
            writer.Write(StandardDate.Month);
            writer.Write(StandardDate.DayOfWeek);
            writer.Write(StandardDate.Day);
            writer.Write(StandardDate.Hour);
            writer.Write(StandardDate.Minute);
            writer.Write(StandardDate.Second);
            writer.Write(StandardDate.Milliseconds);
            writer.Write(StandardBias);
            writer.Write(Encoding.Unicode.GetBytes((DaylightName ?? "").PadRight(32, '\0').ToCharArray(), 0, 32));
            writer.Write(DaylightDate.Year);
            writer.Write(DaylightDate.Month);
            writer.Write(DaylightDate.DayOfWeek);
            writer.Write(DaylightDate.Day);
            writer.Write(DaylightDate.Hour);
            writer.Write(DaylightDate.Minute);
            writer.Write(DaylightDate.Second);
            writer.Write(DaylightDate.Milliseconds);
            writer.Write(DaylightBias);
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// Mirrors SYSTEMTIME as eight 16-bit fields. In a transition, Year 0 marks a recurring rule
    /// whose Day holds the week of the month (5 for last), while a non-zero Year marks a fixed
    /// date.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct SystemTime
    {
        [MarshalAs(UnmanagedType.U2)]
        public short Year;
        [MarshalAs(UnmanagedType.U2)]
        public short Month;
        [MarshalAs(UnmanagedType.U2)]
        public short DayOfWeek;
        [MarshalAs(UnmanagedType.U2)]
        public short Day;
        [MarshalAs(UnmanagedType.U2)]
        public short Hour;
        [MarshalAs(UnmanagedType.U2)]
        public short Minute;
        [MarshalAs(UnmanagedType.U2)]
        public short Second;
        [MarshalAs(UnmanagedType.U2)]
        public short Milliseconds;
    }

    /// <summary>
    /// Year 0 becomes a floating rule with Day as the week; any other year becomes a fixed date on
    /// Month and Day. The time of day is built on 0001-01-01, as TransitionTime requires.
    /// </summary>
    private static TransitionTime SystemTimeToTransitionTime(SystemTime systemTime)
    {
        var timeOfDay = new DateTime(1, 1, 1, systemTime.Hour, systemTime.Minute, systemTime.Second, systemTime.Milliseconds);
        if (systemTime.Year == 0)
        {
            return TransitionTime.CreateFloatingDateRule(timeOfDay, systemTime.Month, systemTime.Day, (DayOfWeek)systemTime.DayOfWeek);
        }
        else
        {
            return TransitionTime.CreateFixedDateRule(timeOfDay, systemTime.Month, systemTime.Day);
        }
    }

    /// <summary>
    /// Inverse of SystemTimeToTransitionTime. Fixed rules store the given year and the day of
    /// month; floating rules store Year 0 and put the week number in Day.
    /// </summary>
    private static SystemTime TransitionTimeToSystemTime(TransitionTime transitionTime, int year)
    {
        if (transitionTime.IsFixedDateRule)
        {
            return new SystemTime
            {
                Year = (short)year,
                Month = (short)transitionTime.Month,
                Day = (short)transitionTime.Day,
                DayOfWeek = (short)transitionTime.DayOfWeek,
                Hour = (short)transitionTime.TimeOfDay.Hour,
                Minute = (short)transitionTime.TimeOfDay.Minute,
                Second = (short)transitionTime.TimeOfDay.Second,
                Milliseconds = (short)transitionTime.TimeOfDay.Millisecond
            };
        }
        else
        {
            return new SystemTime
            {
                Year = 0,
                Month = (short)transitionTime.Month,
                Day = (short)transitionTime.Week,
                DayOfWeek = (short)transitionTime.DayOfWeek,
                Hour = (short)transitionTime.TimeOfDay.Hour,
                Minute = (short)transitionTime.TimeOfDay.Minute,
                Second = (short)transitionTime.TimeOfDay.Second,
                Milliseconds = (short)transitionTime.TimeOfDay.Millisecond
            };
        }
    }

    /// <summary>
    /// Builds a custom zone from TZI bytes. Bias and DaylightBias are negated, so Bias 300 gives a
    /// base of UTC-05:00 and DaylightBias -60 a daylight delta of +1h; StandardBias is not read.
    /// Empty names become STD and DST, and the standard name also serves as id and display name. A
    /// single adjustment rule is created only when both transition months are non-zero.
    /// </summary>
    public static TimeZoneInfo FromTimeZoneInformation(byte[] timeZoneInformation)
    {
        // Convert the raw bytes into a TimeZoneInformation instance.
        var tzInfo = new TimeZoneInformation(timeZoneInformation);

        // Use the StandardName or DaylightName, or generate default names if empty.
        var standardName = string.IsNullOrEmpty(tzInfo.StandardName) ? "STD" : tzInfo.StandardName;
        var daylightName = string.IsNullOrEmpty(tzInfo.DaylightName) ? "DST" : tzInfo.DaylightName;

        // Check if we have valid transition rules (Month != 0 in TIME dates)
        if (tzInfo.DaylightDate.Month != 0 && tzInfo.StandardDate.Month != 0)
        {
            // Create an adjustment rule covering the transitions.
            var startDate = new DateTime(Math.Max((int)Math.Min(tzInfo.StandardDate.Year, tzInfo.DaylightDate.Year), 1), 1, 1);
            // When both years are 0, the rule runs from 0001-01-01 to DateTime.MaxValue.Date. When
            // a year is set, the start and the end are both January 1 of the smaller year, with
            // the start kept at year 1 or later.
            DateTime endDate;
            if (tzInfo.StandardDate.Year != 0 || tzInfo.DaylightDate.Year != 0)
                endDate = new DateTime(Math.Min(tzInfo.StandardDate.Year, tzInfo.DaylightDate.Year), 1, 1);
            else
                endDate = DateTime.MaxValue.Date;

            TimeSpan daylightDelta = new TimeSpan(-tzInfo.DaylightBias * TimeSpan.TicksPerMinute);

            var adjustmentRule = AdjustmentRule.CreateAdjustmentRule(startDate, endDate,
                daylightDelta,
                SystemTimeToTransitionTime(tzInfo.DaylightDate),
                SystemTimeToTransitionTime(tzInfo.StandardDate));

            // Create a custom TimeZoneInfo with both base offset and adjustment rules.
            return TimeZoneInfo.CreateCustomTimeZone(
                standardName,
                new TimeSpan(-tzInfo.Bias * TimeSpan.TicksPerMinute),
                standardName,
                standardName,
                daylightName,
                [adjustmentRule]
            );
        }
        else
        {
            // No DST transitions; create a simple custom TimeZoneInfo.
            return TimeZoneInfo.CreateCustomTimeZone(standardName,
                new TimeSpan(-tzInfo.Bias * TimeSpan.TicksPerMinute),
                standardName,
                standardName);
        }
    }

    /// <summary>
    /// Encodes only the last adjustment rule. The struct starts zeroed, so with no rule, or a last
    /// rule ending before minYear, only Bias is filled. Both transition months then stay 0, which
    /// FromTimeZoneInformation reads as no daylight time. The names STD and DST that
    /// FromTimeZoneInformation invents are written back as empty strings.
    /// </summary>
    public static byte[] ToTimeZoneInformation(this TimeZoneInfo timeZoneInfo, int minYear)
    {
        // Convert our timezone into a TZI byte array, based on the latest rule.
        TimeZoneInformation tzInfo = default;
        var rule = timeZoneInfo.GetAdjustmentRules().LastOrDefault();

        // Base offset.
        tzInfo.Bias = (short)-timeZoneInfo.BaseUtcOffset.TotalMinutes;  // positive = west of UTC


        // If we find a valid adjustment rule, we can derive DST info.
        if (rule is not null)
        {
            if (rule.DateEnd.Year >= minYear)
            {
                // Standard part
                tzInfo.StandardName = timeZoneInfo.StandardName == "STD" ? "" : timeZoneInfo.StandardName;
                tzInfo.StandardBias = 0; // typically 0, meaning Standard = base offset

                // Daylight part
                tzInfo.DaylightName = timeZoneInfo.DaylightName == "DST" ? "" : timeZoneInfo.DaylightName;
                // DaylightBias is the negated delta in minutes, so +1h gives -60. StandardBias
                // stays 0 because standard time equals the base offset.
                tzInfo.DaylightBias = (short)-rule.DaylightDelta.TotalMinutes;

                // Transition dates are written only for a non-zero daylight delta; otherwise the
                // months stay 0. StandardDate takes the rule's start year and DaylightDate its end
                // year, which matters only for fixed-date transitions since floating ones write
                // Year 0.
                if (rule.DaylightDelta != TimeSpan.Zero)
                {
                    tzInfo.StandardDate = TransitionTimeToSystemTime(rule.DaylightTransitionEnd, Math.Max(rule.DateStart.Year, 1));
                    tzInfo.DaylightDate = TransitionTimeToSystemTime(rule.DaylightTransitionStart, Math.Max(rule.DateEnd.Year, 1));
                }
            }
        }

        // Convert to final byte array.
        return tzInfo.ToBytes();
    }

    /// <summary>
    /// A fixed January 1 rule at ms milliseconds past midnight; the two Unset markers pass 0 and 1
    /// so they differ.
    /// </summary>
    private static TransitionTime CreateUnsetTransitionTime(int ms)
    {
        return TransitionTime.CreateFixedDateRule(DateTime.MinValue.AddMilliseconds(ms), 1, 1);
    }

    #endregion TZI Conversion
}
