namespace RenriVel.Schedule.Recurrence
{
    using iCalendar;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines property for generating all occurrences of scheduled object.
    /// </summary>
    public interface IRecurrenceRule
    {
        /// <summary>
        /// Gets or sets the date time of the first occurrence of the recurrence
        /// rule. The date time is always in GlobalTimeZone; it is up to the client
        /// to represent the date time as local.
        /// </summary>
        /// <remarks>
        /// In the ICalendar, this value corresponds to the "DTSTART" property
        /// of the calendar component.
        /// </remarks>
        DateTime RecurrenceStart { get; set; }
        /// <summary>
        /// Gets or sets the duration for each occurrence. If the value is zero, a point in time
        /// occurrence (the occurrence occurs at one moment, hence it has no duration) is indicated.
        /// </summary>
        /// <remarks>
        /// In the ICalendar, this value corresponds to the difference between the
        /// "DTEND" and "DTSTART" properties of the calendar component.
        /// </remarks>
        TimeSpan RecurrenceDuration { get; set; }
		/// <summary>
		/// Gets or sets the array of occurrence days specifier of the recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYDAY" parameter of the "RRULE"
		/// recurrence property of the calendar component.
		/// </remarks>
		WeekDayNum[] ByDay { get; set; }
		/// <summary>
		/// Gets or sets the array of occurrence hours of the recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYHOUR" parameter
		/// of the "RRULE" recurrence property of the calendar component.
		/// </remarks>
		int[] ByHour { get; set; }
		/// <summary>
		/// Gets or sets array of occurrence minutes of the recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYMINUTE" parameter
		/// of the "RRULE" property of the calendar component.
		/// </remarks>
		int[] ByMinute { get; set; }
		/// <summary>
		/// Gets or sets array of occurrence months of the
		/// recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYMONTH"
		/// parameter of the "RRULE" property of the calendar
		/// component.
		/// </remarks>
		int[] ByMonth { get; set; }
		/// <summary>
		/// Gets or sets array of occurrence month days of the recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYMONTHDAY" parameter of the "RRULE"
		/// property of the calendar component.
		/// </remarks>
		int[] ByMonthDay { get; set; }
		/// <summary>
		/// Gets or sets array of occurrence seconds of the recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYSECOND" parameter of the "RRULE"
		/// property of the calendar component.
		/// </remarks>
		int[] BySecond { get; set; }
		/// <summary>
		/// Gets or sets array of occurrence positions of the recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYSETPOS" parameter of the "RRULE"
		/// property of the calendar component.
		/// </remarks>
		int[] BySetpos { get; set; }
		/// <summary>
		/// Gets or sets array of occurrence week numbers of the recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYWEEKNO" parameter of the "RRULE"
		/// property of the calendar component.
		/// </remarks>
		int[] ByWeekNo { get; set; }
		/// <summary>
		/// Gets or sets array of occurrence days of the year of the recurrence rule.
		/// </summary>
		/// <remarks>
		/// In the ICalendar, this value corresponds to the "BYYEARDAY" parameter of the "RRULE"
		/// property of the calendar component.
		/// </remarks>
		int[] ByYearDay { get; set; }
        /// <summary>
        /// Gets or sets the date times of the exceptions of the recurrence rule.
        /// The date times are always in GlobalTimeZone; it is up to the client to represent
        /// the date times as local.
        /// </summary>
        DateTime[] ExceptionRecurrenceIds { get; set; }
        /// <summary>
        /// Gets or sets the date times of the overridden occurrences of the recurrence rule.
        /// The date times are always in GlobalTimeZone; it is up to the client to represent
        /// the date times as local.
        /// </summary>
        DateTime[] OverriddenRecurrenceIds { get; set; }
        /// <summary>
        /// Gets or sets the number of occurrences of the recurrence rule. If the value is negative,
        /// an endless recurrence pattern is implied.
        /// </summary>
        /// <remarks>
        /// In the ICalendar, this value corresponds to the "COUNT" parameter of the "RRULE"
        /// recurrence property of the calendar component.
        /// </remarks>
        int Count { get; set; }
        /// <summary>
        /// Gets or sets the recurrence frequency of the recurrence rule.
        /// </summary>
        /// <remarks>
        /// In the ICalendar, this value corresponds to the "FREQ" parameter of the "RRULE"
        /// recurrence property of the calendar component.
        /// </remarks>
        RecurrenceFrequency Frequency { get; set; }
        /// <summary>
        /// Gets or sets the recurrence interval of the recurrence rule. Must be positive.
        /// </summary>
        /// <remarks>
        /// In the ICalendar, this value corresponds to the "INTERVAL" parameter of the "RRULE"
        /// recurrence property of the calendar component.
        /// </remarks>
        int Interval { get; set; }
        /// <summary>
        /// Gets or sets the UTC end date time of the recurrence rule. If the Count property is not zero,
        /// both values may be used to determine the end date time of the recurrence rule.
        /// </summary>
        /// <remarks>
        /// In the ICalendar, this value corresponds to the "UNTIL" parameter of the "RRULE"
        /// recurrence property of the calendar component.
        /// </remarks>
        DateTime Until { get; set; }
		/// <summary>
		/// Gets or sets custom week start.
		/// </summary>
		DayOfWeek WeekStart { get; set; }

		/// <summary>
		/// After all recurrence settings are made, this method must be called to enumerate all
		/// occurrences without actually retrieving them. 
		/// </summary>
        void CalculateRuleBoundaries();
		/// <summary>
		/// Retrieves all occurrences of item.
		/// </summary>
		/// <param name="boundariesLocal"></param>
		/// <param name="maxElements"></param>
		/// <returns></returns>
		List<DateTime> GenerateOccurrences(TimeInterval[] boundariesLocal, int maxElements);
		/// <summary>
		/// Retrieves all occurrences of item.
		/// </summary>
		/// <param name="boundariesLocal"></param>
		/// <param name="exceptions"></param>
		/// <param name="maxElements"></param>
		/// <param name="includeStartOverlapping"></param>
		/// <returns></returns>
		List<DateTime> GenerateOccurrences(TimeInterval[] boundariesLocal, DateTime[] exceptions, int maxElements,
			bool includeStartOverlapping);

		/// <summary>
		/// Occurs when calculation of all item recurrences finished.
		/// </summary>
		event EventHandler<ItemBoundaryArgs> BoundariesChanged;
    }

	/// <summary>
	/// Serializable so the frequency can be stored; members are in ascending period order and must
	/// not be reordered.
	/// </summary>
	[Serializable]
	public enum RecurrenceFrequency
	{
		NoRecurrence,
		Secondly,
		Minutely,
		Hourly,
		Daily,
		Weekly,
		Monthly,
		Yearly
	}
}
