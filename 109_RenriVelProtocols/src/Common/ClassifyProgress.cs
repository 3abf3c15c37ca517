using RenriVel.Commands;
using RenriVel.Mail;

namespace RenriVel.Protocols.Common;

/// <summary>
/// Implements the <see cref="IProgress{Int32}"/> interface.
/// </summary>
internal class ClassifyProgress : IProgress<int>
{
    private readonly WorkerStatus status;

    /// <overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ClassifyProgress"/> class.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ClassifyProgress"/> class.
    /// </summary>
    /// <param name="status">
    /// The associated <see cref="WorkerStatus"/>.
    /// </param>
    public ClassifyProgress(WorkerStatus status)
    {
        this.status = status;
    }

    /// <inheritdoc />
    public void Report(int processedCount)
    {
        // Adds the processed count but never moves progress past the maximum; a negative count is
        // not guarded.
        status.Progress = Math.Min(status.Progress + processedCount, status.ProgressMaximum);
    }
}
