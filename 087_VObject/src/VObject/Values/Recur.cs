/*
 * Immutable recurrence rule. It holds a frequency, an optional end given as an until time or a
 * count, an interval, the BY lists that narrow the occurrences, and the week start day. The
 * constructor rejects null lists but accepts empty ones, so every list getter returns a non-null
 * array. Equality compares each scalar field and each list element by element, and all instances
 * share one hash code.
 */
using System;
using System.Linq;

namespace VObject.Values
{
    public class Recur : Value
    {
        private readonly RecurrenceFrequency frequency;
        private readonly System.DateTime? until;
        private readonly int? count;
        /// <summary>
        /// No range check is made, so any int is stored, including zero or a negative number.
        /// </summary>
        private readonly int interval;
        private readonly int[] bySecond;
        private readonly int[] byMinute;
        private readonly int[] byHour;
        /// <summary>
        /// Each entry pairs a weekday with an order number; see WeekDayNum.
        /// </summary>
        private readonly WeekDayNum[] byDay;
        private readonly int[] byMonthDay;
        private readonly int[] byYearDay;
        private readonly int[] byWeekNo;
        private readonly int[] byMonth;
        private readonly int[] bySetpos;
        private readonly DayOfWeek weekStart;

        /// <summary>
        /// Both until and count are nullable and stored as given; nothing here checks how the two
        /// combine.
        /// </summary>
        public Recur(RecurrenceFrequency frequency, System.DateTime? until, int? count, int interval, int[] bySecond, int[] byMinute, int[] byHour, WeekDayNum[] byDay, int[] byMonthDay, int[] byYearDay, int[] byWeekNo, int[] byMonth, int[] bySetpos, DayOfWeek weekStart)
        {
            // Lists may be empty but not null, so Equals can call SequenceEqual on every pair
            // without a null check.
            if (bySecond == null)
            {
                throw new ArgumentNullException("bySecond");
            }
            if (byMinute == null)
            {
                throw new ArgumentNullException("byMinute");
            }
            if (byHour == null)
            {
                throw new ArgumentNullException("byHour");
            }
            if (byDay == null)
            {
                throw new ArgumentNullException("byDay");
            }
            if (byMonthDay == null)
            {
                throw new ArgumentNullException("byMonthDay");
            }
            if (byYearDay == null)
            {
                throw new ArgumentNullException("byYearDay");
            }
            if (byWeekNo == null)
            {
                throw new ArgumentNullException("byWeekNo");
            }
            if (byMonth == null)
            {
                throw new ArgumentNullException("byMonth");
            }
            if (bySetpos == null)
            {
                throw new ArgumentNullException("bySetpos");
            }
            this.frequency = frequency;
            this.until = until;
            this.count = count;
            this.interval = interval;
            // Arrays are stored as passed, not copied. The getters return these same arrays, so
            // later changes to their elements show here and in Equals.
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

        public WeekDayNum[] ByDay
        {
            get
            {
                return byDay;
            }
        }

        public int[] ByHour
        {
            get
            {
                return byHour;
            }
        }

        public int[] ByMinute
        {
            get
            {
                return byMinute;
            }
        }

        public int[] ByMonth
        {
            get
            {
                return byMonth;
            }
        }

        public int[] ByMonthDay
        {
            get
            {
                return byMonthDay;
            }
        }

        public int[] BySecond
        {
            get
            {
                return bySecond;
            }
        }

        public int[] BySetpos
        {
            get
            {
                return bySetpos;
            }
        }

        public int[] ByWeekNo
        {
            get
            {
                return byWeekNo;
            }
        }

        public int[] ByYearDay
        {
            get
            {
                return byYearDay;
            }
        }

        public int? Count
        {
            get
            {
                return count;
            }
        }

        public RecurrenceFrequency Frequency
        {
            get
            {
                return frequency;
            }
        }

        public int Interval
        {
            get
            {
                return interval;
            }
        }

        public System.DateTime? Until
        {
            get
            {
                return until;
            }
        }

        public DayOfWeek WeekStart
        {
            get
            {
                return weekStart;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var recur = obj as Recur;
            // SequenceEqual is order-sensitive, so ByMonth lists {1, 6} and {6, 1} compare
            // unequal. WeekDayNum has no Equals override, so byDay entries are compared field by
            // field through the struct's default equality.
            return recur != null && recur.frequency == frequency && recur.until == until && recur.count == count && recur.interval == interval && recur.bySecond.SequenceEqual(bySecond) && recur.byMinute.SequenceEqual(byMinute) && recur.byHour.SequenceEqual(byHour) && recur.byDay.SequenceEqual(byDay) && recur.byMonthDay.SequenceEqual(byMonthDay) && recur.byYearDay.SequenceEqual(byYearDay) && recur.byWeekNo.SequenceEqual(byWeekNo) && recur.byMonth.SequenceEqual(byMonth) && recur.bySetpos.SequenceEqual(bySetpos) && recur.weekStart == weekStart;
        }

        public override int GetHashCode()
        {
            // A constant hash agrees with every Equals result, because equal instances always
            // share it.
            return 0;
        }

        #endregion
    }
}
