using System;


namespace RenriVel.Schedule.Recurrence
{
    /// <summary>
    /// Recurring item.
    /// </summary>
    public interface IRecurringItem
    {
        /// <summary>
        /// Gets or sets the start date and time defined for this <see cref="ScheduleComponent"/>.
        /// </summary>
        DateTime Start { get; set; }

        /// <summary>
        /// Gets or sets the start date and time for this <see cref="ScheduleComponent"/> in Utc.
        /// </summary>
        DateTime StartUtc { get; set; }

        /// <summary>
        /// Gets or sets the start date and time for this <see cref="ScheduleComponent"/> in Local.
        /// </summary>
        DateTime StartLocal { get; set; }


        /// <summary>
        /// Gets or sets the start time zone.
        /// </summary>
        TimeZoneInfo StartTimeZone { get; set; }


        /// <summary>
        /// Gets or sets the end date and time defined for this <see cref="ScheduleComponent"/>.
        /// </summary>
        DateTime End { get; set; }

        /// <summary>
        /// Gets or sets the end date and time for this <see cref="ScheduleComponent"/> in Utc.
        /// </summary>
        DateTime EndUtc { get; set; }

        /// <summary>
        /// Gets or sets the end date and time for this <see cref="ScheduleComponent"/> in Local.
        /// </summary>
        DateTime EndLocal { get; set; }

        /// <summary>
        /// Gets or sets the end time zone.
        /// </summary>
        TimeZoneInfo EndTimeZone { get; set; }


        /// <summary>
        /// Gets the parent <see cref="IRecurringItem"/> object.
        /// </summary>
        IRecurringItem ParentItem { get; }

        /// <summary>
        /// Gets the <see cref="RecurringItemType"/>.
        /// </summary>
        RecurringItemType Type { get; }

        /// <summary>
        /// Gets the recurrence rule representing the recurring occurrences.
        /// </summary>
        IRecurrenceRule Recurrence { get; }

        /// <summary>
        /// Gets or sets the recurrence identifier.
        /// </summary>
        DateTime RecurrenceId { get; set; }

        /// <summary>
        /// Gets or sets the recurrence identifier in Utc.
        /// </summary>
        DateTime RecurrenceIdUtc { get; set; }

        /// <summary>
        /// Gets or sets the recurrence time zone.
        /// </summary>
        TimeZoneInfo RecurrenceIdTimeZone { get; set; }
    }
}
