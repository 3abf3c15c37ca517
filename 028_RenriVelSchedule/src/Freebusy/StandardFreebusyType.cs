namespace RenriVel.Schedule.Freebusy
{
    /// <summary>
    /// Freebusy time types.
    /// </summary>
    public enum StandardFreebusyType
    {
        /// <summary>
        /// None / Not set.
        /// </summary>
        None,
        /// <summary>
        /// Free.
        /// </summary>
        Free,
        /// <summary>
        /// Busy.
        /// </summary>
        Busy,
        /// <summary>
        /// Busy-Unavailable.
        /// </summary>
        BusyUnavailable,
        /// <summary>
        /// Busy-Tentative.
        /// </summary>
        BusyTentative
    }

    /// <summary>
    /// Freebusy time types.
    /// </summary>
    public enum StandardType
    {
        /// <summary>
        /// None / Not set.
        /// </summary>
        None,
        /// <summary>
        /// Free.
        /// </summary>
        Free,
        /// <summary>
        /// Busy.
        /// </summary>
        Busy,
        /// <summary>
        /// Busy-Unavailable.
        /// </summary>
        BusyUnavailable,
        /// <summary>
        /// Busy-Tentative.
        /// </summary>
        BusyTentative
    }
    }
