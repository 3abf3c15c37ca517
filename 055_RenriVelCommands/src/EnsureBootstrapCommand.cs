namespace RenriVel.Commands;

/// <summary> An ensure bootstrap command. </summary>
public abstract class EnsureBootstrapCommand : Command
{
    /// <summary> Executes the given status. </summary>
    /// <param name="status"> The status. </param>
    public abstract void EnsureBootstrap(WorkerStatus status);
    /// <summary> Executes the after bootstrap operation. </summary>
    /// <param name="status"> The status. </param>
    public abstract void ExecuteAfterBootstrap(WorkerStatus status);

    /// <summary> Default constructor. </summary>
    public EnsureBootstrapCommand() : base()
    {
    }

    /// <summary> Constructor. </summary>
    /// <param name="cancellationToken"> The cancellation token. </param>
    public EnsureBootstrapCommand(CancellationToken cancellationToken) : base(cancellationToken)
    {
    }

    /// <summary> Query if 'this object' can interrupt. </summary>
    /// <returns> True if interrupt, false if not. </returns>
    protected override bool CanInterrupt()
    {
        // Interruptible: an interrupt cancels the token, and the command runs again later from
        // EnsureBootstrap.
        return true;
    }


    /// <summary> Executes the given status. </summary>
    /// <param name="status"> The status. </param>
    public sealed override void Execute(WorkerStatus status)
    {
        EnsureBootstrap(status);
        // ExecuteAfterBootstrap is skipped after an abort or interrupt. Because only a full
        // Execute marks success, the next pass repeats EnsureBootstrap.
        if (!CancellationToken.IsCancellationRequested)
        {
            ExecuteAfterBootstrap(status);
        }
    }
}
