namespace RenriVel.UI
{
    /// <summary>
    /// Action to be taken when the row is swiped.
    /// </summary>
    public enum RowSwipeAction
    {
        /// <summary>
        /// Disabled means a swipe performs no action.
        /// </summary>
        Disabled,
        Flag,
        Delete,
        Forward,
        Archive,
        MoveToJunk,
        MarkAsRead,
        MarkAsUnread,
        Snooze,
        SendContact,
        SetReminder,
        MarkAsCompleted
    }
}
