/*
 * Enumerates seven clear-delay choices as sequential codes 0 to 6, so In1Week is 3, not a day
 * count.
 */
namespace RenriVel.Settings;

public enum MailNotificationNotifyWhenRepliedClearFolderOptions : int
{
    WhenReceived = 0,
    In1Day = 1,
    In3Days = 2,
    In1Week = 3,
    In2Weeks = 4,
    In1Month = 5,
    Never = 6
}
