/*
 * Enumerates note swipe actions; Disabled is -1, so a default zero value means Share.
 */
namespace RenriVel.Settings;

public enum NotesSwipeAction
{
    Disabled = -1,
    Share = 0,
    Delete = 1,
    Forward = 2,
}
