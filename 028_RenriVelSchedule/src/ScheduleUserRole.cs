namespace RenriVel.Schedule
{
    /// <summary>
    /// The schedule user role.
    /// </summary>
    public enum ScheduleUserRole
    {
        /// <summary>
        /// No information (just this object).
        /// </summary>
        Independent,
        /// <summary>
        /// The user is an attendee.
        /// </summary>
        Attendee,
        /// <summary>
        /// The user is an organizer (or delegate).
        /// </summary>
        Organizer
    }
}
