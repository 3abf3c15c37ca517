namespace RenriVel.Storage.Schedule;

/// <summary>
/// Values are bit masks; bits 0 to 2 and 15 have no named flag here, so combine with bitwise
/// OR and test with HasFlag.
/// </summary>
[Flags]
public enum ScheduleObjectFlags : int
{
    None = 0,
    Invitation = 0x01 << 3,
    IsCompleted = 0x01 << 4,
    PreviouslyScheduled = 0x01 << 5,
    PerformInitialScheduling = 0x01 << 6,
    Declined = 0x01 << 7,
    Cancelled = 0x01 << 8,
    IsOnlineMeeting = 0x01 << 9,
    /// <summary>
    /// The item is to be added without scheduling updates; the collection clears it after the
    /// initial scheduling.
    /// </summary>
    IgnoreUpdatesOnAdd = 0x01 << 10,
    /// <summary>
    /// The user's reply to the invitation is tentative.
    /// </summary>
    ItemTentative = 0x01 << 11,
    /// <summary>
    /// Marks an item related to the one being processed; never stored.
    /// </summary>
    Related = 0x01 << 12,
    OriginalIsDeleted = 0x01 << 13,
    DragAndDropPasted = 0x01 << 14,
    // An item that only stands in locally and is never sent to the service.
    Fake = 0x01 << 15,
    Deleted = 0x01 << 16,
    HasAttachments = 0x01 << 17,
    /// <summary>
    /// The item was created in its own event or task window (the user's own request, a draft); a
    /// later save on CalDAV rebuilds its attendee list in full.
    /// </summary>
    DraftMessage = 0x01 << 18,
}
