namespace RenriVel.Commands;

/// <summary> Event arguments for an exception thrown while processing a command. </summary>
/// <param name="e"> The exception. </param>
/// <param name="retryAttempt"> The retry attempt. </param>
public class CommandExceptionEventArgs(Exception e, int retryAttempt) : EventArgs
{
    /// <summary> Gets the retry attempt. </summary>
    /// <value> The retry attempt. </value>
    public int RetryAttempt { get; private set; } = retryAttempt;

    /// <summary> The exception. </summary>
    /// <value> The exception. </value>
    public Exception Exception { get; private set; } = e;

    /// <summary> Gets or sets the action. </summary>
    /// <value> The action. </value>
    public CommandExceptionAction Action { get; set; } = CommandExceptionAction.Abort;
}
