/*
 * Exposes a read-only integer progress value for callers to poll.
 */
namespace RenriVel.Scheduler
{
    public interface IProgressTracker
    {
        int Progress { get; }
    }
}
