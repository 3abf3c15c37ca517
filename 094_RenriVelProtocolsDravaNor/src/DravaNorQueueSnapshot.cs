using RenriVel.Sync;
namespace RenriVel.Protocols.DravaNor;

/// <summary>
/// Represents one Oid-keyed snapshot from the persisted local queue.
/// </summary>
/// <param name="Oid">The monotonic local change-order Oid.</param>
/// <param name="Operation">The queued local operation.</param>
internal sealed record DravaNorQueueSnapshot(ulong Oid, SyncOperation Operation);
