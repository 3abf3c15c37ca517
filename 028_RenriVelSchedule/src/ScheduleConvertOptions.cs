/*
 * Bit flags that choose conversion behaviours. Each member is its own power of two from 1 to
 * 131072, so any set combines with bitwise OR; for example, AllDayAsDate | TrimTimeZone is 8208.
 */
using System;


namespace RenriVel.Schedule {
    [Flags]
    public enum ScheduleConvertOptions {
        None = 0,
        UpdateRecurrenceId = 1,
        LastAckInMainComponent = 2,
        AvoidAbsoluteAlarms = 4,
        XOutlookBusyStatus = 8,
        AllDayAsDate = 16,
        AvoidAcknowledgedFutureValue = 32,
        RenameTimezonesToOlson = 64,
        AvoidRelativeTaskAlarms = 128,
        MinTimeZoneYear = 256,
        TaskDueAsDtstartForRecurrence = 512,
        TaskDtendAsDue = 1024,
        DoNotRemoveReminders = 2048,
        IceWarpInvitationForward = 4096,
        TrimTimeZone = 8192,
        TaskDueWithTime = 16384,
        MissingTaskStatusAsWaiting = 32768,
        TaskStartFromDueIfMissing = 65536,
        TaskDueCompatDtEnd = 131072,
    }
}
