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
        Any
    }
}
