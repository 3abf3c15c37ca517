namespace RenriVel.Schedule
{
    /// <summary>
    /// The scope used for acquiring calendar data.
    /// </summary>
    public enum CalendarScope
    {
        /// <summary>
        /// The instance.
        /// </summary>
        Instance,
        /// <summary>
        /// The maximum.
        /// </summary> 
        Maximum
    }
}
