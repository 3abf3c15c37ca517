/*
 * Task statuses numbered from 1, so the default value 0 matches none of them.
 */
namespace RenriVel.Schedule.Task
{
    public enum TaskStatus
    {
        NoStatus = 1,
        NeedsAction = 2,
        Completed = 3,
        InProcess = 4,
        Cancelled = 5
    }
}
