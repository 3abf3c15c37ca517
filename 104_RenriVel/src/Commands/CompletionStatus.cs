/*
 * The final outcome of a command: finished, aborted or faulted.
 */
namespace RenriVel.Commands
{
    public enum CompletionStatus
    {
        RanToCompletion,
        Aborted,
        Faulted,
    }
}
