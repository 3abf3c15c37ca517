namespace RenriVel.Commands
{
    /// <summary>
    /// How a command ended.
    /// </summary>
    public enum CompletionStatus
    {
        RanToCompletion,
        Aborted,
        Faulted,
        // The names the account and synchronizer code uses for the same outcomes.
        Success = RanToCompletion,
        Successful = RanToCompletion,
        Canceled = Aborted
    }
}
