// The progress of a cloud storage action (an upload), which the first commit names but does not declare:
// the providers raise PercentCompleted as they go, and whoever shows the action listens to ProgressChanged.
using System;

namespace RenriVel.Protocols.CloudStorage.Progress;

public class CloudStorageActionProgress
{
    private decimal percentCompleted;

    /// <summary>Raised whenever PercentCompleted changes.</summary>
    public event EventHandler? ProgressChanged;

    /// <summary>How much of the action is done, 0 to 100.</summary>
    public decimal PercentCompleted
    {
        get => percentCompleted;
        set
        {
            if (percentCompleted == value)
                return;
            percentCompleted = value;
            ProgressChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
