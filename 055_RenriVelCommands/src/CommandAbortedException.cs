namespace RenriVel.Commands;

/// <summary> Exception for signalling command aborted errors. </summary>
/// <remarks> Constructor. </remarks>
/// <param name="innerException"> The inner exception. </param>
public class CommandAbortedException(Exception innerException) : Exception(Resources.Commands.CommandWasAbortedAndExecute, innerException)
{
    /// <summary> Constructor. </summary>
    public CommandAbortedException()
        : this(null!)
    {
    }
}
