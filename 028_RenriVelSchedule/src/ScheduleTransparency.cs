namespace RenriVel.Schedule
{
    /// <summary>
    /// The schedule transparency.
    /// </summary>
    public enum ScheduleTransparency
    {
        /// <summary>
        /// None.
        /// </summary>
        None,
        /// <summary>
        /// Blocking.
        /// </summary>
        Opaque,
        /// <summary>
        /// Not-Blocking.
        /// </summary>
        Transparent,
        /// <summary>
        /// A tentative appointment.
        /// </summary>
        Tentative,
        /// <summary>
        /// A holiday.
        /// </summary>
        OutOfOffice,
        /// <summary>
        /// Working at another place.
        /// </summary>
        WorkingElsewhere
    }
}
