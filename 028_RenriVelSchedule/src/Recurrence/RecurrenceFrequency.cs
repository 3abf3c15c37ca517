using System;

namespace RenriVel.Schedule.Recurrence
{
    /// <summary>
    /// Recurrence frequency.
    /// </summary>
    [Serializable]
    public enum RecurrenceFrequency
    {
        /// <summary>
        /// Not recurring.
        /// </summary>
        NoRecurrence,
        /// <summary>
        /// Every seconds.
        /// </summary>
        Secondly,
        /// <summary>
        /// Every minute.
        /// </summary>
        Minutely,
        /// <summary>
        /// Every hour.
        /// </summary>
        Hourly,
        /// <summary>
        /// Every day.
        /// </summary>
        Daily,
        /// <summary>
        /// Every week.
        /// </summary>
        Weekly,
        /// <summary>
        /// Every month.
        /// </summary>
        Monthly,
        /// <summary>
        /// Every Year.
        /// </summary>
        Yearly,
    }
    }
