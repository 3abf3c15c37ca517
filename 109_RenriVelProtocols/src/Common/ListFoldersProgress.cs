using RenriVel.Commands;
using RenriVel.Mail;

namespace RenriVel.Protocols.Common;

/// <summary>
/// Implements the <see cref="IListFoldersProgress"/> interface.
/// </summary>
internal class ListFoldersProgress : IListFoldersProgress
{
    private readonly WorkerStatus status;

    /// <overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ListFoldersProgress"/> class.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ListFoldersProgress"/> class.
    /// </summary>
    /// <param name="status">
    /// The associated <see cref="WorkerStatus"/>.
    /// </param>
    public ListFoldersProgress(WorkerStatus status)
    {
        this.status = status;
    }

    /// <inheritdoc />
    public int ProgressMaximum
    {
        get => status.ProgressMaximum;
        // Setting the maximum first, then clamping, keeps progress from exceeding a lowered
        // maximum; e.g. progress 8, new maximum 5 gives 5.
        set => status.Progress = Math.Min(status.Progress, status.ProgressMaximum = value);
    }

    /// <inheritdoc />
    public int Progress
    {
        get => status.Progress;
        // Values outside zero to the current maximum are clamped, so -3 reports 0.
        set => status.Progress = Math.Clamp(value, 0, status.ProgressMaximum);
    }
}
