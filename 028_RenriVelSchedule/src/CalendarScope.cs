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
        Maximum,
        /// <summary>
        /// The item's own calendar component.
        /// </summary>
        Component,
        /// <summary>
        /// The item's component merged with those of its other occurrences (the series).
        /// </summary>
        Graph
    }
}
