namespace RenriVel.Commands;

/// <summary> Event arguments for completion. </summary>
public class CompletionEventArgs : EventArgs
{
    /// <summary> Constructor. </summary>
    /// <param name="completionStatus"> The completion status. </param>
    public CompletionEventArgs(CompletionStatus completionStatus)
    {
        // Faulted is rejected here because a faulted result must carry its exception. Use the
        // Exception constructor for that case.
        if (completionStatus == CompletionStatus.Faulted)
        {
            throw new ArgumentOutOfRangeException("completionStatus");
        }
        CompletionStatus = completionStatus;
    }

    /// <summary> Constructor. </summary>
    /// <param name="exception"> The exception. </param>
    public CompletionEventArgs( Exception exception )
    {
        this.CompletionStatus = CompletionStatus.Faulted;
        this.Exception = exception;
    }

    /// <summary> Constructor. </summary>
    /// <param name="completionEventArgs"> The completion event arguments to copy. </param>
    public CompletionEventArgs( CompletionEventArgs completionEventArgs )
    {
        this.CompletionStatus = completionEventArgs.CompletionStatus;
        this.Exception = completionEventArgs.Exception;
    }

    /// <summary> Gets the completion status. </summary>
    /// <value> The completion status. </value>
    public CompletionStatus CompletionStatus { get; }
    /// <summary> The exception. </summary>
    /// <value> The exception. </value>
    public Exception? Exception { get; }

    /// <summary> Gets the completed. </summary>
    /// <value> The completed. </value>
    public static CompletionEventArgs Completed { get; } = new( CompletionStatus.RanToCompletion );
    /// <summary> Gets the aborted. </summary>
    /// <value> The aborted. </value>
    public static CompletionEventArgs Aborted { get; } = new( CompletionStatus.Aborted );
}
