/*
 * Enumerates task swipe actions; Disabled is -1, so a default zero value means MarkAsCompleted.
 */
namespace RenriVel.Settings;

public enum TasksSwipeAction
{
    Disabled = -1,
    MarkAsCompleted = 0,
    Delete = 1,
}
