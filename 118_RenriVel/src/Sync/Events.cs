using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Utils;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync
{
    public enum EmSyncPendingAccountDecisionKind
    {
        ImportFromServer,
        DeleteFromServer
    }

    /// <summary>
    /// A decision starts as Pending, and Superseded marks one replaced by a newer decision for the
    /// same account.
    /// </summary>
    public enum EmSyncPendingAccountDecisionState
    {
        Pending,
        Accepted,
        Declined,
        Superseded
    }

    /// <summary>
    /// Retain keeps the conflict record for later processing instead of marking it resolved;
    /// Cancelled means the sync state changed meanwhile, so the conflict was not processed.
    /// </summary>
    public enum EmSyncConflictProcessingResult
    {
        Resolved,
        Retain,
        Cancelled
    }

    public enum EmSyncConflictResolution
    {
        AcceptServer,
        AcceptLocal
    }

    public enum EmSyncIncomingChangeDisposition
    {
        Applied,
        AwaitingConflictResolution
    }

    /// <summary>
    /// Each reason names why a downloaded entity could not be used.
    /// </summary>
    public enum EmSyncInvalidEntityReason
    {
        MalformedXml,
        InvalidStructure,
        PayloadIdMismatch,
        ItemDecryptionFailed
    }

    /// <summary>
    /// The choice is between overwriting the server copy with local data and leaving
    /// synchronization of that entity type off.
    /// </summary>
    public enum EmSyncInvalidEntityResolution
    {
        RepairServerFromLocal,
        KeepDisabled
    }
}
