/*
 * Holds a recurrence rule as plain fields and exposes them through IRecurrenceRule properties, so
 * that a rule can be stored or passed on as a serializable snapshot. An instance is filled either
 * by copying another IRecurrenceRule or by passing each part to the long constructor. The array
 * getters swap a null field for a fresh empty array, so readers never receive null. The object
 * only carries data: it computes no occurrences or boundaries, and it ignores subscribers to the
 * boundary event.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Schedule.Recurrence
{
    /// <summary>
    /// Serialization writes the fields as they are stored, so a null array stays null in the
    /// serialized form even though its property never returns null.
    /// </summary>
    [Serializable]
    public class RecurrenceRuleComposerSerializable : IRecurrenceRule
    {
        #region Fields

        protected DateTime recurrenceStart;
        protected TimeSpan recurrenceDuration;
        protected RecurrenceFrequency frequency;
        protected DateTime until;
        protected int count;

        protected int[] bySecond;
        protected int[] byMinute;
        protected int[] byHour;
        protected WeekDayNum[] byDay;
        protected int[] byMonthDay;
        protected int[] byYearDay;
        protected int[] byWeekNo;
        protected int[] byMonth;
        protected int[] bySetpos;

        protected DateTime[] exceptionRecurrenceIds;
        protected DateTime[] overriddenRecurrenceIds;

        #endregion

        #region Members

        #region IRecurrenceRule Members

        /// <summary>
        /// The accessors are empty, so subscribing through an IRecurrenceRule reference does
        /// nothing and no handler is ever raised.
        /// </summary>
        event EventHandler<ItemBoundaryArgs> IRecurrenceRule.BoundariesChanged
        {
            add { }
            remove { }
        }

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
        /// Both constructors overwrite this initializer, so the value 1 never reaches a built
        /// instance.
        /// </summary>
        protected int interval = 1;

        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        public int[] BySecond
        {
            // When the field is null, each read returns a new zero-length array. Changing that
            // array does not change the rule, and two reads give two distinct instances.
            get { return bySecond ?? new int[0]; }
            set { bySecond = value; }
        }

        public int[] ByMinute
        {
            get { return byMinute ?? new int[0]; }
            set { byMinute = value; }
        }

        public int[] ByHour
        {
            get { return byHour ?? new int[0]; }
            set { byHour = value; }
        }

        public WeekDayNum[] ByDay
        {
            get { return byDay ?? new WeekDayNum[0]; }
            set { byDay = value; }
        }

        public int[] ByMonthDay
        {
            get { return byMonthDay ?? new int[0]; }
            set { byMonthDay = value; }
        }

        public int[] ByYearDay
        {
            get { return byYearDay ?? new int[0]; }
            set { byYearDay = value; }
        }

        public int[] ByWeekNo
        {
            get { return byWeekNo ?? new int[0]; }
            set { byWeekNo = value; }
        }

        public int[] ByMonth
        {
            get { return byMonth ?? new int[0]; }
            set { byMonth = value; }
        }

        public int[] BySetpos
        {
            get { return bySetpos ?? new int[0]; }
            set { bySetpos = value; }
        }

        public DateTime[] ExceptionRecurrenceIds
        {
            get { return exceptionRecurrenceIds ?? new DateTime[0]; }
            set { exceptionRecurrenceIds = value; }
        }

        public DateTime[] OverriddenRecurrenceIds
        {
            get { return overriddenRecurrenceIds ?? new DateTime[0]; }
            set { overriddenRecurrenceIds = value; }
        }

        /// <summary>
        /// Both constructors assign weekStart, so the Monday default is always replaced by the
        /// caller's or the source rule's value.
        /// </summary>
        protected System.DayOfWeek weekStart = DayOfWeek.Monday;

        public System.DayOfWeek WeekStart
        {
            get { return weekStart; }
            set { weekStart = value; }
        }

        #endregion

        #region Constructors


        /// <summary>
        /// The fields are copied one by one from the source rule, and a null rule throws on the
        /// first property read. Override ids are not taken from the source but reset to an empty
        /// array. A copy therefore keeps the source's exceptions but loses its overridden
        /// occurrences.
        /// </summary>
        public RecurrenceRuleComposerSerializable(IRecurrenceRule rule)
        {
            recurrenceStart = rule.RecurrenceStart;
            recurrenceDuration = rule.RecurrenceDuration;
            frequency = rule.Frequency;
            until = rule.Until;
            count = rule.Count;
            interval = rule.Interval;
            bySecond = rule.BySecond;
            byMinute = rule.ByMinute;
            byHour = rule.ByHour;
            byDay = rule.ByDay;
            byMonthDay = rule.ByMonthDay;
            byYearDay = rule.ByYearDay;
            byWeekNo = rule.ByWeekNo;
            byMonth = rule.ByMonth;
            bySetpos = rule.BySetpos;
            weekStart = rule.WeekStart;
            exceptionRecurrenceIds = rule.ExceptionRecurrenceIds;
            overriddenRecurrenceIds = new DateTime[] { };
        }

        /// <summary>
        /// Start and duration are not parameters. They stay at default(DateTime) and TimeSpan.Zero
        /// until the properties are set. Null arrays are accepted, because the getters substitute
        /// empty ones.
        /// </summary>
        public RecurrenceRuleComposerSerializable(RecurrenceFrequency freq,
            DateTime until,
            int count,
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
            DateTime[] exceptionRecurrenceIds,
            DateTime[] overriddenRecurrenceIds,
            System.DayOfWeek weekStart)
        {
            frequency = freq;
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
        }
        #endregion

        #region Methods
        /// <summary>
        /// Occurrence generation is not done here: every overload returns null, not an empty
        /// list, so callers must check for null before use.
        /// </summary>
        public List<DateTime> GenerateOccurrencesInternal(int maxElements)
        {
            return null;
        }

        public List<DateTime> GenerateOccurrences(TimeInterval[] boundaries,
            int maxElements)
        {
            return null;
        }

        public List<DateTime> GenerateOccurrences(TimeInterval[] boundaries,
            DateTime[] exceptions, int maxElements,
            bool includeStartOverlapping)
        {
            return null;
        }

        public List<DateTime> GenerateOccurrences(TimeInterval[] boundaries,
            DateTime[] exceptions, int maxElements,
            bool includeStartOverlapping, bool respectExceptionDates)
        {
            // The respectExceptionDates flag is dropped and the call goes to the four-argument
            // overload, so this overload also returns null.
            return GenerateOccurrences(boundaries, exceptions, maxElements, includeStartOverlapping);
        }
        /// <summary>
        /// The body is empty. Calling it changes no state and raises no event.
        /// </summary>
        public void CalculateRuleBoundaries()
        {
        }
        #endregion
        #endregion
    }
}
