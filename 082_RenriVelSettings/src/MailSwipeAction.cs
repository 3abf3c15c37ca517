/*
 * Enumerates twelve mail swipe actions numbered 0 to 11 plus Disabled at -1, so a default zero
 * value means Flag.
 */
namespace RenriVel.Settings;

public enum MailSwipeAction
{
    Disabled = -1,
    Flag = 0,
    Archive = 1,
    Delete = 2,
    MoveToJunk = 3,
    MarkAsRead = 4,
    MarkAsUnread = 5,
    Snooze = 6,
    DeletePermanently = 7,
    CopyToFolder = 8,
    MoveToFolder = 9,
    MoveToInbox = 10,
    Pin = 11
}
