/*
 * Enumerates contact swipe actions; Disabled is -1, so a default zero value means SendMessage.
 */
namespace RenriVel.Settings;

public enum ContactsSwipeAction
{
    Disabled = -1,
    SendMessage = 0,
    SendInvitation = 1,
    SendContactTo = 2,
    Delete = 3
}
