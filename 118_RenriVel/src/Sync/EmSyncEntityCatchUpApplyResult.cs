/*
 * Immutable result holding conflicts, a settings incident and optional entity problems.
 */
namespace RenriVel.Sync;

/// <summary>
/// Omitted trailing members stay null.
/// </summary>
public sealed record EmSyncEntityCatchUpApplyResult(
    IReadOnlyList<EmSyncConflictInfo> Conflicts,
    EmSyncInvalidSettingsIncident InvalidSettings,
    EmSyncInvalidEntityIncident? InvalidIncident = null,
    IReadOnlyList<EmSyncUnsupportedEntityItem>? UnsupportedItems = null);
