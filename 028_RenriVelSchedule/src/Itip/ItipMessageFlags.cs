using System;
namespace RenriVel.Schedule.Itip
{
    /// <summary>
    /// ITIP message flags.
    /// </summary>
    [Flags]
    public enum ItipMessageFlags
    {
        /// <summary>
        /// The counter update applies to dtstart/dtend only.
        /// </summary>
        None = 0,
        CounterUpdateStartEndOnly = 1,
        OutlookScheduling = 2
    }
    }
