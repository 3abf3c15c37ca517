using RenriVel.Storage.Application;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel;

/// <summary>
/// A LimitedSyncWindow of TimeSpan.Zero means limited sync is off; LimitedTimeSyncEnabled reports
/// this too. The Gmail end check returns a nullable bool, so null is a third outcome besides false
/// (in range) and true. In the range check, MinReceived and MaxReceived are nullable.
/// </summary>
public interface ILimitedSyncAccount
{
    /// <summary>
    /// Invoked when LimitedSync setting is changed.
    /// Triggers limited re-sync of specified folder.
    /// </summary>
    Task LimitedSyncChangedReSynchronizeAsync(Folder folder);

    /// <summary>
    /// Checks message count in the folder since the start of limited sync window.
    /// </summary>
    /// <returns>Count of messages in the folder since the start of limited sync window.</returns>
    Task<(int ItemCount, DateTime? MinReceived, DateTime? MaxReceived)> LimitedSyncEndRangeCheckAsync(Folder folder, CancellationToken cancellationToken);

    /// <summary>
    /// Checks Gmail folder for messages before the start of limited sync window.
    /// </summary>
    /// <returns>If messages are in range it returns false otherwise true.</returns>
    Task<bool?> LimitedSyncGmailFolderEndCheckAsync(Folder folder, CancellationToken cancellationToken);

    /// <summary>
    /// Downloads all messages to local storage in the Gmail folder.
    /// </summary>
    /// <returns>All messages downloaded successfully if true otherwise false.</returns>
    Task<bool> LimitedSyncGmailFolderLoadAllAsync(Folder folder, CancellationToken cancellationToken);

    /// <summary>
    /// Provides information whether limited time sync has been enabled for this account.
    /// </summary>
    bool LimitedTimeSyncEnabled { get; }

    /// <summary>
    /// Time window in witch messages are synchronized.
    /// </summary>
    /// <remarks>Zero - synchronization in limited time window is disabled.</remarks>
    TimeSpan LimitedSyncWindow { get; }
}
