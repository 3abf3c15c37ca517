using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.MSGraph;

/// <summary>
/// Synchronization context that treats all the event items contained in a client folder
/// as a unified list which must only contain related data.
/// </summary>
internal sealed class UploadedSeriesRefreshContext
    : ScheduleItemSynchronizeContext<EventItem>
{
    /// <summary>
    /// Initializes a new instance of the RenriVel.Protocols.MSGraph.UploadedSeriesRefreshContext
    /// class using the specified client folder and worker status object.
    /// </summary>
    /// <param name="folder">
    /// The client folder containing series data to synchronize.
    /// </param>
    /// <param name="workerStatus">
    /// The current status of the associated worker.
    /// </param>
    public UploadedSeriesRefreshContext(Folder folder, WorkerStatus workerStatus)
        : base(workerStatus, folder)
    {
    }

    /// <summary>
    /// Performs synchronization on event items in the RenriVel.Protocols.MSGraph.UploadedSeriesRefreshContext.ClientFolder.
    /// </summary>
    /// <param name="items">
    /// The synchronizable items containing updated data, but no item metadata.
    /// </param>
    public void Refresh(IEnumerable<EventItem> items)
    {
        // The reset treats every given item as current: the always-true comparer and always-false
        // filter mean no item is skipped and nothing is excluded, and items pass through without
        // conversion.
        Synchronize(
            SynchronizationType.Partial,
            items: items,
            (item) =>
            {
                // Items without a unique id all share the empty key, so they cannot be told apart
                // from one another during matching.
                return item.DataObject.UniqueId is { } key
                    ? key.ToString()
                    : string.Empty;
            },
            (item) =>
            {
                // A missing version id yields null rather than an empty string, so such items
                // carry no version to compare.
                return item.DataObject.VersionId is { } version
                    ? version.ToString()
                    : default;
            },
            (_, _) => true,
            (_) => false,
            (convertedItems) => convertedItems);
    }
}
