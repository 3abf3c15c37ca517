namespace VObject.Values
{
    /// <summary>
    /// Defines how frequent a recurrence appears in a calendar.
    /// </summary>
    public enum RecurrenceFrequency
    {
        /// <summary>
        /// Second-by-second.
        /// </summary>
        Secondly,
        /// <summary>
        /// Minute-by-minute.
        /// </summary>
        Minutely,
        /// <summary>
        /// Hour-by-hour.
        /// </summary>
        Hourly,
        /// <summary>
        /// Day-by-day.
        /// </summary>
        Daily,
        /// <summary>
        /// Week-by-week.
        /// </summary>
        Weekly,
        /// <summary>
        /// Month-by-month.
        /// </summary>
        Monthly,
        /// <summary>
        /// Year-by-year.
        /// </summary>
        Yearly
    }
}
