/*
 * Private nested records used by the synchronizer, as value-equality keys for conflicts and
 * debounced updates and as carriers for conflict details and incoming items.
 */
using System;
using System.Collections.Generic;
using RenriVel.Protocols.DravaNor;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync;

/// <summary>
/// Orchestrates bi-directional sync via DravaNor.
/// </summary>
public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
    /// <summary>
    /// As a record struct it compares by value, so equal entity type and id pairs match as one key.
    /// </summary>
    private readonly record struct ConflictKey(EntityType EntityType, Guid EntityId);

    private readonly record struct UpdateDebounceKey(UpdateDebounceTarget Target, Guid Id);

    private sealed record EmSyncConflictRecord(
        EmSyncConflictInfo? Info,
        string ServerPayloadXml,
        bool IsServerDeleted,
        SyncOperation LocalOperation,
        ConflictRecord Conflict,
        bool BlocksGlobalCursor);

    /// <summary>
    /// Holds incoming decrypted items split into two lists: items to apply, and items to retry for
    /// metadata only.
    /// </summary>
    private sealed record IncomingItemSelection(
        List<DravaNorDecryptedChangedItem> ItemsToApply,
        List<SupportedFormatMetadataRetry> MetadataOnlyRetries);

    /// <summary>
    /// Pairs a decrypted item with its unsupported-entity record.
    /// </summary>
    private sealed record SupportedFormatMetadataRetry(
        DravaNorDecryptedChangedItem Item,
        EmSyncUnsupportedEntityItem UnsupportedItem);

    private sealed partial record AccountServerChange
    {
    }
}
