/*
 * Enumerates event swipe actions; Disabled is -1, so a default zero value means Flag.
 */
namespace RenriVel.Settings;

public enum EventsSwipeAction
{
    Disabled = -1,
    Flag = 0,
    Delete = 1,
}
