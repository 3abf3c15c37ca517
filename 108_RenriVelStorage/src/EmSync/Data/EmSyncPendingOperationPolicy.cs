/*
 * Merges an incoming operation on an entity into the operation already pending for it. The result
 * either removes the pending entry or upserts it with a merged operation and version. Resolve is
 * the entry point, and the transition struct carries its result. An upsert always keeps the larger
 * of the two versions.
 */
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Storage.EmSync.Data;

internal static class EmSyncPendingOperationPolicy
{
    public static EmSyncPendingOperationTransition Resolve(
        Operation existingOperation,
        long existingVersion,
        Operation incomingOperation,
        long incomingVersion)
    {
        // For example, an existing version of 5 and an incoming version of 3 give 5.
        var latestKnownVersion = Math.Max(existingVersion, incomingVersion);

        if (incomingOperation is not (Operation.Create or Operation.Update or Operation.Delete or Operation.Synced))
        {
            throw new ArgumentOutOfRangeException(nameof(incomingOperation), incomingOperation, null);
        }

        if (incomingOperation == Operation.Delete)
        {
            // A delete arriving after Create or Synced drops the pending entry. After Update or
            // Delete, it becomes a pending Delete.
            return existingOperation is Operation.Create or Operation.Synced
                ? EmSyncPendingOperationTransition.Remove
                : EmSyncPendingOperationTransition.Upsert(Operation.Delete, latestKnownVersion);
        }

        // Create and Update keep their kind unless Synced arrives, and Synced stays Synced
        // whatever arrives.
        var mergedOperation = existingOperation switch
        {
            Operation.Create => incomingOperation == Operation.Synced ? Operation.Synced : Operation.Create,
            Operation.Update => incomingOperation == Operation.Synced ? Operation.Synced : Operation.Update,
            Operation.Delete => ResolveLiveIntentAfterDelete(incomingOperation, latestKnownVersion),
            Operation.Synced => Operation.Synced,
            _ => throw new ArgumentOutOfRangeException(nameof(existingOperation), existingOperation, null)
        };

        return EmSyncPendingOperationTransition.Upsert(mergedOperation, latestKnownVersion);
    }

    private static Operation ResolveLiveIntentAfterDelete(Operation incomingOperation, long version)
    {
        return incomingOperation switch
        {
            Operation.Create or Operation.Update => version > 0 ? Operation.Update : Operation.Create,
            Operation.Synced => Operation.Synced,
            _ => throw new ArgumentOutOfRangeException(nameof(incomingOperation), incomingOperation, null)
        };
    }
}

internal readonly record struct EmSyncPendingOperationTransition(bool ShouldRemove, Operation Operation, long Version)
{
    /// <summary>
    /// ShouldRemove is true, and Operation and Version hold defaults.
    /// </summary>
    public static EmSyncPendingOperationTransition Remove { get; } = new(true, default, 0);

    public static EmSyncPendingOperationTransition Upsert(Operation operation, long version)
    {
        return new EmSyncPendingOperationTransition(false, operation, version);
    }
}
