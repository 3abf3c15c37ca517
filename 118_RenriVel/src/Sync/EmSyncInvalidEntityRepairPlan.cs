/*
 * Describes a repair for one entity type: operations, deletion count and whether it can proceed.
 */
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync;

public sealed record EmSyncInvalidEntityRepairPlan(
    EntityType EntityType,
    IReadOnlyList<SyncOperation> Operations,
    int DeleteCount,
    bool CanRepair);
