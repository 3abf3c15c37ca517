using System;
using System.Collections.Generic;


namespace RenriVel.Schedule.Recurrence
{
    /// <summary>
    /// Recurrence rule.
    /// </summary>
    public interface IRecurrenceRule
    {
        /// <summary>
        /// Gets the recurrence start date/time of the recurring item.
        /// Update this time when changing the recurring item non-recurrence start date/time.
        /// </summary>
        /// <remarks>this is the normalized <see cref="RecurringItem"/> start date/time.</remarks>
        DateTime RecurrenceStart { get; set; }

        /// <summary>
        /// Gets the duration of the recurring item.
        /// Update this time when changing the duration of the recurring item.
        /// </summary>
        /// <remarks>this is the normalized <see cref="RecurringItem"/> end date/time.</remarks>
        TimeSpan RecurrenceDuration { get; set; }

        /// <summary>
        /// Weekday rule parts, given as WeekDayNum values.
        /// </summary>
        WeekDayNum[] ByDay { get; set; }

        /// <summary>
        /// Each By* array holds a filter or expansion for the rule, one per rule part.
        /// </summary>
        int[] ByHour { get; set; }

        int[] ByMinute { get; set; }

        int[] ByMonth { get; set; }

        int[] ByMonthDay { get; set; }

        int[] BySecond { get; set; }

        int[] BySetpos { get; set; }

        int[] ByWeekNo { get; set; }

        int[] ByYearDay { get; set; }

        /// <summary>
        /// Recurrence ids listed here are held apart from the generated occurrences.
        /// GenerateOccurrences with respectExceptionDates set to false ignores them.
        /// </summary>
        DateTime[] ExceptionRecurrenceIds { get; set; }

        /// <summary>
        /// Recurrence ids of occurrences that have their own overriding item.
        /// </summary>
        DateTime[] OverriddenRecurrenceIds { get; set; }

        /// <summary>
        /// Count and Until are separate limits for the series; both are plain values on the rule.
        /// </summary>
        int Count { get; set; }

        /// <summary>
        /// NoRecurrence is zero, so a default rule does not repeat.
        /// </summary>
        RecurrenceFrequency Frequency { get; set; }

        /// <summary>
        /// The step between periods of the chosen frequency. For example, Weekly with an interval
        /// of 2 repeats every second week.
        /// </summary>
        int Interval { get; set; }

        DateTime Until { get; set; }

        /// <summary>
        /// The day a week begins on, which affects weekly and week-number rules.
        /// </summary>
        DayOfWeek WeekStart { get; set; }

        /// <summary>
        /// Calculate the rule boundaries.
        /// </summary>
        void CalculateRuleBoundaries();

        /// <summary>
        /// Generates a list of occurrence dates based on the specified limits.
        /// </summary>
        /// <param name="boundariesLocal">An array of <see cref="TimeInterval"/> representing the local limits for generating occurrences. Each interval defines a start and end date for clipping occurrence
        /// dates.</param>
        /// <param name="maxElements">The maximum number of occurrence dates to generate. Must be greater than or equal to the count of the current
        /// collection.</param>
        /// <returns>A list of <see langword="DateTime"/> values representing the generated occurrences, limited to the
        /// specified maximum.</returns>
        /// <exception cref="ArgumentException">Thrown if <paramref name="boundariesLocal"/> defines local clipping times that has no
        /// overlap with this instance.</exception>
        List<DateTime> GenerateOccurrences(TimeInterval[] boundariesLocal, int maxElements);

        /// <summary>
        /// Generates a list of occurrence dates based on the specified limits.
        /// </summary>
        /// <param name="boundariesLocal">An array of <see cref="TimeInterval"/> representing the local limits for generating occurrences. Each interval defines a start and end date/time for
        /// clipping occurrence dates.</param>
        /// <param name="overriddenRecurrenceIds">An array of <see langword="DateTime"/> values representing recurrence IDs that are overridden by exceptions.</param>
        /// <param name="maxElements">The maximum number of occurrence dates to generate. Must be greater than or equal to the count of the current
        /// collection.</param>
        /// <param name="includeStartOverlapping">If <see langword="true"/>, also return occurrences that start before the lower boundary, but overlapping the boundary.</param>
        /// <returns>A list of <see langword="DateTime"/> values representing the generated occurrences, limited to the specified
        /// maximum.</returns>
        /// <exception cref="ArgumentException">Thrown if <paramref name="boundariesLocal"/> defines local clipping times that has no
        /// overlap with this instance.</exception>
        List<DateTime> GenerateOccurrences(TimeInterval[] boundariesLocal, DateTime[] overriddenRecurrenceIds,
            int maxElements, bool includeStartOverlapping, bool respectExceptionDates = true);

        /// <summary>
        /// Rules that has boundaries changed.
        /// </summary>
        event EventHandler<ItemBoundaryArgs> BoundariesChanged;
    }
}
