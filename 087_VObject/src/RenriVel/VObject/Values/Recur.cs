/*
 * Immutable value that holds the parts of a recurrence rule: frequency, an optional end date or
 * count, an interval, the by-lists and the week start. The constructor only checks that each
 * by-array is non-null and stores everything as given, and the getters hand the same arrays back.
 * Equals compares every field, and it compares the arrays element by element.
 */
using System;
using System.Security.Permissions;

namespace RenriVel.VObject.Values
{
    public class Recur
        : Value
    {

        readonly RecurrenceFrequency frequency;
        readonly System.DateTime? until;
        readonly int? count;
        readonly int interval;
        readonly int[] bySecond;
        readonly int[] byMinute;
        readonly int[] byHour;
        readonly WeekDayNum[] byDay;
        readonly int[] byMonthDay;
        readonly int[] byYearDay;
        readonly int[] byWeekNo;
        readonly int[] byMonth;
        readonly int[] bySetpos;        
        readonly DayOfWeek weekStart;

        /// <summary>
        /// until and count may be null, and interval is not range-checked; only the nine by-arrays
        /// are required, and empty arrays are accepted.
        /// </summary>
        public Recur(
            RecurrenceFrequency frequency,
            System.DateTime? until,
            int? count,
            int interval,
            int[] bySecond,
            int[] byMinute,
            int[] byHour,
            WeekDayNum[] byDay,
            int[] byMonthDay,
            int[] byYearDay,
            int[] byWeekNo,
            int[] byMonth,
            int[] bySetpos,
            DayOfWeek weekStart)
        {
            if (bySecond == null) { throw new ArgumentNullException(nameof(bySecond)); }
            if (byMinute == null) { throw new ArgumentNullException(nameof(byMinute)); }
            if (byHour == null) { throw new ArgumentNullException(nameof(byHour)); }
            if (byDay == null) { throw new ArgumentNullException(nameof(byDay)); }
            if (byMonthDay == null) { throw new ArgumentNullException(nameof(byMonthDay)); }
            if (byYearDay == null) { throw new ArgumentNullException(nameof(byYearDay)); }
            if (byWeekNo == null) { throw new ArgumentNullException(nameof(byWeekNo)); }
            if (byMonth == null) { throw new ArgumentNullException(nameof(byMonth)); }
            if (bySetpos == null) { throw new ArgumentNullException(nameof(bySetpos)); }

            this.frequency = frequency;
            this.until = until;
            this.count = count;
            this.interval = interval;
            // The arrays are stored by reference, not copied, so later changes a caller makes to
            // them show up through the getters and in Equals.
            this.bySecond = bySecond;
            this.byMinute = byMinute;
            this.byHour = byHour;
            this.byDay = byDay;
            this.byMonthDay = byMonthDay;
            this.byYearDay = byYearDay;
            this.byWeekNo = byWeekNo;
            this.byMonth = byMonth;
            this.bySetpos = bySetpos;
            this.weekStart = weekStart;
        }
        
        /// <summary>
        /// Each By getter returns the stored array itself, never null, since the constructor
        /// rejected null.
        /// </summary>
        public WeekDayNum[] ByDay { get { return byDay; } }

        public int[] ByHour { get { return byHour; } }

        public int[] ByMinute { get { return byMinute; } }

        public int[] ByMonth { get { return byMonth; } }

        public int[] ByMonthDay { get { return byMonthDay; } }

        public int[] BySecond { get { return bySecond; } }

        public int[] BySetpos { get { return bySetpos; } }

        public int[] ByWeekNo { get { return byWeekNo; } }

        public int[] ByYearDay { get { return byYearDay; } }

        public int? Count { get { return count; } }

        public RecurrenceFrequency Frequency { get { return frequency; } }

        public int Interval { get { return interval; } }

        public System.DateTime? Until { get { return until; } }
        
        public DayOfWeek WeekStart { get { return weekStart; } }

        #region Overrides

        /// <summary>
        /// Returns the same number for every instance, so any two Recur values that are equal also
        /// share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            // The as-cast lets subclasses of Recur match, and null or any other type falls through
            // to false.
            Recur rhs = obj as Recur;
            if (rhs != null)
            {
                // Nullable fields compare as equal when both are null. Arrays must match in
                // length, order and content, so {1, 2} and {2, 1} differ. WeekDayNum elements
                // compare by their two fields through default struct equality.
                return  rhs.frequency == frequency &&
                        rhs.until == until &&
                        rhs.count == count &&
                        rhs.interval == interval &&
                        rhs.bySecond.SequenceEqual(bySecond) &&
                        rhs.byMinute.SequenceEqual(byMinute) &&
                        rhs.byHour.SequenceEqual(byHour) &&
                        rhs.byDay.SequenceEqual(byDay) &&
                        rhs.byMonthDay.SequenceEqual(byMonthDay) &&
                        rhs.byYearDay.SequenceEqual(byYearDay) &&
                        rhs.byWeekNo.SequenceEqual(byWeekNo) &&
                        rhs.byMonth.SequenceEqual(byMonth) &&
                        rhs.bySetpos.SequenceEqual(bySetpos) &&
                        rhs.weekStart == weekStart;
            }

            return false;
        }
        #endregion
    }
}
