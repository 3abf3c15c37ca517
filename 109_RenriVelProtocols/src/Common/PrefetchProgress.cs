using RenriVel.Commands;
using RenriVel.Mail;

namespace RenriVel.Protocols.Common;

/// <summary>
/// Implements the <see cref="IPrefetchProgress"/> interface.
/// </summary>
internal class PrefetchProgress : IPrefetchProgress
{
    private readonly WorkerStatus status;

    /// <overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="PrefetchProgress"/> class.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="PrefetchProgress"/> class.
    /// </summary>
    /// <param name="status">
    /// The associated <see cref="WorkerStatus"/>.
    /// </param>
    public PrefetchProgress(WorkerStatus status)
    {
        this.status = status;
    }

    /// <inheritdoc />
    public void Report()
    {
        // Each call advances by one item, stopping at the maximum.
        status.Progress = Math.Min(status.Progress + 1, status.ProgressMaximum);
    }
}
