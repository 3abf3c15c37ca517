/*
 * Bit flags for reminder calculation; both options together give 3.
 */
using System;

namespace RenriVel.Schedule
{
    [Flags]
    public enum ScheduleReminderCalculationOptions
    {
        None = 0,
        SuppressWhenCompleted = 1,
        RewindSnoozedOccurrence = 2
    }
}
