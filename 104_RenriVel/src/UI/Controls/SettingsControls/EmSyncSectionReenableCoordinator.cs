/*
 * Re-enables sync for one entity type by chaining injected callbacks. It catches up from a retry
 * version, hands off to invalid-entity resolution if catch-up reports invalid data, asks for a
 * resolution to each conflict, and then collects and completes the re-enable operations. It
 * returns null when catch-up yields no result and false when a conflict choice is withheld.
 * Otherwise it returns true, or whatever the invalid-entity resolver returns.
 */
namespace RenriVel.UI.Controls.SettingsControls;

#region Imports
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Sync;
#endregion

#region EmSyncSectionReenableCoordinator
internal static class EmSyncSectionReenableCoordinator
{
    public static bool? Execute(
        EntityType entityType,
        Func<EntityType, EmSyncInvalidEntityIncident?> getPendingIncident,
        Func<EntityType, long> getLatestKnownVersion,
        Func<EntityType, long, EmSyncEntityCatchUpApplyResult?> catchUp,
        Func<EntityType, bool?> resolveInvalidEntity,
        Func<EmSyncConflictInfo, EmSyncConflictResolution?> selectConflictResolution,
        Action<Guid, EmSyncConflictResolution> resolveConflict,
        Func<EntityType, IReadOnlyList<SyncOperation>> collectReenableOperations,
        Action<EntityType, IReadOnlyList<SyncOperation>> completeReenable)
    {
        // A pending incident's RetryVersion takes priority; otherwise the latest known version is
        // used.
        long retryVersion = getPendingIncident(entityType)?.RetryVersion ?? getLatestKnownVersion(entityType);
        EmSyncEntityCatchUpApplyResult? result = catchUp(entityType, retryVersion);
        if (result is null)
            return null;

        if (result.InvalidIncident is not null || result.InvalidSettings is not null)
            return resolveInvalidEntity(entityType);

        // Conflicts are resolved in order. A null choice returns false at once, leaving earlier
        // conflicts already resolved and completeReenable uncalled.
        foreach (EmSyncConflictInfo conflict in result.Conflicts)
        {
            EmSyncConflictResolution? resolution = selectConflictResolution(conflict);
            if (resolution is null)
                return false;

            resolveConflict(conflict.RequestId, resolution.Value);
        }

        IReadOnlyList<SyncOperation> operations = collectReenableOperations(entityType);
        completeReenable(entityType, operations);
        return true;
    }

    /// <summary>
    /// Keeps only changes whose Entity matches, in their original order, in a new list.
    /// </summary>
    public static IReadOnlyList<ChangedItem> FilterChanges(EntityType entityType, IReadOnlyList<ChangedItem> changes)
        => changes.Where(change => change.Entity == entityType).ToList();
}
#endregion
