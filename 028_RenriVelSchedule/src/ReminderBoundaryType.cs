namespace RenriVel.Schedule
{
    /// <summary>
    /// The reminder boundary type.
    /// </summary>
    public enum ReminderBoundaryType
    {
        /// <summary>
        /// The reminder.
        /// </summary>
        Reminder,
        /// <summary>
        /// The start.
        /// </summary>
        Start,
        /// <summary>
        /// The any.
        /// </summary> 
        Any,
        /// <summary>
        /// The next occurrence of a series after the one reminded: matched by start, like Start.
        /// </summary>
        RecurringUpdate
    }
}
