namespace RenriVel.Storage.Schedule;

/// <summary>
/// Values are bit masks; bits 0 to 2 and 10 to 15 have no named flag here, so combine with bitwise
/// OR and test with HasFlag.
/// </summary>
[Flags]
public enum ScheduleObjectFlags : int
{
    Invitation = 0x01 << 3,
    IsCompleted = 0x01 << 4,
    PreviouslyScheduled = 0x01 << 5,
    PerformInitialScheduling = 0x01 << 6,
    Declined = 0x01 << 7,
    Cancelled = 0x01 << 8,
    IsOnlineMeeting = 0x01 << 9,
    Deleted = 0x01 << 16,
    HasAttachments = 0x01 << 17,
}
