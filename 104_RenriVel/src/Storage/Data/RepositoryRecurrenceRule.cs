/*
 * Holds a recurrence rule's start, duration, frequency, limits, BY-part arrays, week start,
 * exception and overridden recurrence ids, and next reminded occurrence as mutable data. Three
 * copy constructors read every value from an IRecurrenceRule, another IRepositoryRecurrenceRule or
 * a RecurrenceRuleComposer. They clone every array and pass the values to the full constructor,
 * which checks the interval and stores each argument as given. The properties are plain get/set
 * pairs with no validation.
 */
using System;
using RenriVel.Schedule.Recurrence;

namespace RenriVel.Storage.Data
{
    public class RepositoryRecurrenceRule : IRepositoryRecurrenceRule
    {
        private DateTime recurrenceStart;
        private TimeSpan recurrenceDuration;
        private RecurrenceFrequency frequency;
        private DateTime until;
        /// <summary>
        /// The interval of at least 1 is enforced only by the full constructor; count and until are
        /// stored without any check.
        /// </summary>
        private int count, interval = 1;
        private int[] bySecond;
        private int[] byMinute;
        private int[] byHour;
        private WeekDayNum[] byDay;
        private int[] byMonthDay;
        private int[] byYearDay;
        private int[] byWeekNo;
        private int[] byMonth;
        private int[] bySetpos;
        /// <summary>
        /// Like the BY-part arrays, these are cloned by the copy constructors so that the new rule
        /// owns its own arrays.
        /// </summary>
        private DateTime[] exceptionRecurrenceIds;
        private DateTime[] overriddenRecurrenceIds;
        /// <summary>
        /// Set to DateTime.Now when the rule is built from an IRecurrenceRule, and copied from the
        /// source by the other two copy constructors.
        /// </summary>
        private DateTime nextRemindedOccurrence;
        /// <summary>
        /// Every constructor chains to the full constructor, which assigns this field and interval,
        /// so these initializers are always replaced.
        /// </summary>
        private DayOfWeek weekStart = DayOfWeek.Monday;

        /// <summary>
        /// Every array is cloned, so later changes to the source's arrays do not reach this rule. A
        /// null array on the source throws NullReferenceException at Clone. NextRemindedOccurrence
        /// is not read from the source and starts at the current local time.
        /// </summary>
        public RepositoryRecurrenceRule(IRecurrenceRule rule)
            : this(rule.RecurrenceStart, rule.RecurrenceDuration, rule.Frequency, rule.Until, rule.Count,
            rule.Interval, (int[])rule.BySecond.Clone(), (int[])rule.ByMinute.Clone(), (int[])rule.ByHour.Clone(), (WeekDayNum[])rule.ByDay.Clone(), (int[])rule.ByMonthDay.Clone(),
            (int[])rule.ByYearDay.Clone(), (int[])rule.ByWeekNo.Clone(), (int[])rule.ByMonth.Clone(), (int[])rule.BySetpos.Clone(), rule.WeekStart, (DateTime[])rule.ExceptionRecurrenceIds.Clone(),
            (DateTime[])rule.OverriddenRecurrenceIds.Clone(), DateTime.Now)
        {
        }

        /// <summary>
        /// Same copy as above, except that NextRemindedOccurrence is carried over from the source
        /// rule.
        /// </summary>
        public RepositoryRecurrenceRule(IRepositoryRecurrenceRule rule)
            : this(rule.RecurrenceStart, rule.RecurrenceDuration, rule.Frequency, rule.Until, rule.Count,
            rule.Interval, (int[])rule.BySecond.Clone(), (int[])rule.ByMinute.Clone(), (int[])rule.ByHour.Clone(), (WeekDayNum[])rule.ByDay.Clone(), (int[])rule.ByMonthDay.Clone(),
            (int[])rule.ByYearDay.Clone(), (int[])rule.ByWeekNo.Clone(), (int[])rule.ByMonth.Clone(), (int[])rule.BySetpos.Clone(), rule.WeekStart, (DateTime[])rule.ExceptionRecurrenceIds.Clone(),
            (DateTime[])rule.OverriddenRecurrenceIds.Clone(), rule.NextRemindedOccurrence)
        {
        }

        /// <summary>
        /// Also carries over NextRemindedOccurrence; the cloned arrays keep later edits on the
        /// composer out of this rule.
        /// </summary>
        public RepositoryRecurrenceRule(RecurrenceRuleComposer rule)
            : this(rule.RecurrenceStart, rule.RecurrenceDuration, rule.Frequency, rule.Until, rule.Count,
            rule.Interval, (int[])rule.BySecond.Clone(), (int[])rule.ByMinute.Clone(), (int[])rule.ByHour.Clone(), (WeekDayNum[])rule.ByDay.Clone(), (int[])rule.ByMonthDay.Clone(),
            (int[])rule.ByYearDay.Clone(), (int[])rule.ByWeekNo.Clone(), (int[])rule.ByMonth.Clone(), (int[])rule.BySetpos.Clone(), rule.WeekStart, (DateTime[])rule.ExceptionRecurrenceIds.Clone(),
            (DateTime[])rule.OverriddenRecurrenceIds.Clone(), rule.NextRemindedOccurrence)
        {
        }

        /// <summary>
        /// Each array reference is stored as passed, without copying, so a direct caller shares its
        /// arrays with the new rule. Only the copy constructors above give the rule private copies.
        /// </summary>
        public RepositoryRecurrenceRule(DateTime recurrenceStart, TimeSpan recurrenceDuration, RecurrenceFrequency freq,
            DateTime until, int count, int interval,
            int[] bySecond, int[] byMinute, int[] byHour, WeekDayNum[] byDay, int[] byMonthDay,
            int[] byYearDay, int[] byWeekNo, int[] byMonth, int[] bySetpos,
            DayOfWeek weekStart, DateTime[] exceptionRecurrenceIds,
            DateTime[] overriddenRecurrenceIds, DateTime nextRemindedOccurrence)
        {
            // Throws before any field is set: an interval of 0 or -1 is rejected, and 1 is the
            // smallest value accepted.
            if (interval < 1)
                throw new ArgumentOutOfRangeException("interval");

            this.recurrenceStart = recurrenceStart;
            this.recurrenceDuration = recurrenceDuration;
            this.frequency = freq;
            this.until = until;
            this.count = count;
            this.interval = interval;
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
            this.exceptionRecurrenceIds = exceptionRecurrenceIds;
            this.overriddenRecurrenceIds = overriddenRecurrenceIds;
            this.nextRemindedOccurrence = nextRemindedOccurrence;
        }

        #region IRepositoryRecurrenceRule Members

        public DateTime RecurrenceStart
        {
            get { return recurrenceStart; }
            set { recurrenceStart = value; }
        }

        public TimeSpan RecurrenceDuration
        {
            get { return recurrenceDuration; }
            set { recurrenceDuration = value; }
        }

        public RecurrenceFrequency Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        public DateTime Until
        {
            get { return until; }
            set { until = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// No range check here, so the interval of at least 1 holds only for values that came
        /// through the constructor.
        /// </summary>
        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        /// <summary>
        /// The array getters return the stored array itself, not a copy, so writing to an element
        /// of the result edits this rule.
        /// </summary>
        public int[] BySecond
        {
            get { return bySecond; }
            set { bySecond = value; }
        }

        public int[] ByMinute
        {
            get { return byMinute; }
            set { byMinute = value; }
        }

        public int[] ByHour
        {
            get { return byHour; }
            set { byHour = value; }
        }

        public WeekDayNum[] ByDay
        {
            get { return byDay; }
            set { byDay = value; }
        }

        public int[] ByMonthDay
        {
            get { return byMonthDay; }
            set { byMonthDay = value; }
        }

        public int[] ByYearDay
        {
            get { return byYearDay; }
            set { byYearDay = value; }
        }

        public int[] ByWeekNo
        {
            get { return byWeekNo; }
            set { byWeekNo = value; }
        }

        public int[] ByMonth
        {
            get { return byMonth; }
            set { byMonth = value; }
        }

        public int[] BySetpos
        {
            get { return bySetpos; }
            set { bySetpos = value; }
        }

        public DateTime[] ExceptionRecurrenceIds
        {
            get { return exceptionRecurrenceIds; }
            set { exceptionRecurrenceIds = value; }
        }

        public DateTime[] OverriddenRecurrenceIds
        {
            get { return overriddenRecurrenceIds; }
            set { overriddenRecurrenceIds = value; }
        }

        public DateTime NextRemindedOccurrence
        {
            get { return nextRemindedOccurrence; }
            set { nextRemindedOccurrence = value; }
        }

        public DayOfWeek WeekStart
        {
            get { return weekStart; }
            set { weekStart = value; }
        }

        #endregion
    }
}
