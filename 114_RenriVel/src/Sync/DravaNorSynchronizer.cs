/*
 * Keeps a per-account quarantine of entities that came from the server in an invalid form, and
 * decides which incoming changes to apply. Incidents are stored per entity type through
 * UpdatePendingInvalidEntityIncidents. HandleInvalidEntityIncident merges new items in, and
 * ClearRecoveredEntityState drops items once a valid server state at or above their version is
 * seen. ResolveInvalidEntityIncident either disables the type or stages and processes the
 * operations from BuildInvalidEntityRepairPlan. Each repair operation re-uploads the local entity
 * at the quarantined server version, or deletes it when no eligible local copy exists.
 * SelectIncomingItems keeps the newest item per id and compares it with the known server version,
 * optionally routing equal versions to format retries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using RenriVel.Protocols.DravaNor;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Sync;

/// <summary>
/// Provides functionality for DravaNor synchronizer
/// </summary>
public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
    public void HandleInvalidEntityIncident(EmSyncInvalidEntityIncident incident, bool notify = true)
    {
        var syncAccount = SyncAccountConfiguration;
        if (syncAccount == null) return;

        // merged and changed are assigned inside the update callback and read after it, so the log
        // and the event see the merged incident rather than the raw input.
        var merged = incident;
        var changed = false;
        syncAccount.UpdatePendingInvalidEntityIncidents(current =>
        {
            var existing = current.FirstOrDefault(candidate => candidate.EntityType == incident.EntityType);
            // changed is true when no incident of this type existed yet, or when any incoming item
            // is not already among the stored ones by item equality.
            changed = existing is null || incident.Items.Any(item => !existing.Items.Contains(item));
            // Stored and incoming items are combined per EntityId, keeping the highest
            // ServerVersion, with null counted as 0: stored {A v3} plus incoming {A v5, B v2}
            // gives {A v5, B v2}.
            var items = (existing?.Items ?? Array.Empty<EmSyncInvalidEntityItem>()).Concat(incident.Items).GroupBy(item => item.EntityId).Select(group => group.OrderByDescending(item => item.ServerVersion ?? 0).First()).ToList();
            // The lower RetryVersion wins, so a stored 10 merged with an incoming 7 gives 7.
            merged = new EmSyncInvalidEntityIncident(incident.EntityType,
                Math.Min(existing?.RetryVersion ?? incident.RetryVersion, incident.RetryVersion), items);
            var updated = new List<EmSyncInvalidEntityIncident>();
            // Any earlier incident of the same type is replaced by the merged one, and incidents
            // of other types are carried over unchanged.
            updated.AddRange(current.Where(candidate => candidate.EntityType != incident.EntityType));
            updated.Add(merged);
            return updated;
        });

        if (changed)
            logger.LogWarning("dravaNor: Quarantine updated. Entity={Entity} Scope={Scope} Count={Count} RetryVersion={RetryVersion}",
                incident.EntityType, incident.EntityType == EntityType.Settings || merged.Items.Any(item => !item.EntityId.HasValue) ? "section" : "item", merged.Items.Count, merged.RetryVersion);
        
        // The event is raised even when the merge changed nothing, unless notify is false.
        if (notify)
            InvalidEntityIncidentQueued?.Invoke(this, new EmSyncInvalidEntityIncidentEventArgs(merged));
    }

    private void ClearRecoveredEntityState(EntityType entityType, Guid? entityId, long serverVersion)
    {
        var account = SyncAccountConfiguration;
        // Only a concrete entity id can clear anything, so id-less calls leave the quarantine
        // untouched.
        if (account == null || !entityId.HasValue) return;

        var hasSettingsIncident = true;
        var recoveredCount = 0;
        account.UpdatePendingInvalidEntityIncidents(current =>
        {
            // Reset inside the callback so the count comes only from the list the callback is
            // given.
            recoveredCount = 0;
            var updated = new List<EmSyncInvalidEntityIncident>();
            foreach (var incident in current)
            {
                if (incident.EntityType != entityType)
                {
                    updated.Add(incident);
                    continue;
                }

                // An item survives if its version is newer than the recovered one, or, outside
                // Settings, if it belongs to another id. Recovering X at v5 from {X v4, X v9, Y
                // v2} keeps X v9 and Y v2 and counts 1. For Settings, every item at or below the
                // version goes.
                var items = incident.Items.Where(item => (item.ServerVersion ?? 0) > serverVersion || (entityType != EntityType.Settings && item.EntityId is { } id && id != entityId)).ToList();
                recoveredCount += incident.Items.Count - items.Count;
                // An incident whose items are all recovered is dropped entirely.
                if (items.Count > 0)
                    updated.Add(incident with { Items = items });
            }
            hasSettingsIncident = updated.Any(incident => incident.EntityType == EntityType.Settings);
            return updated;
        });
        // Unsupported entries for this id are removed only below the recovered version; equal or
        // higher versions stay.
        account.UpdateUnsupportedEntityItems(current => current.Where(item => item.EntityType != entityType || item.EntityId != entityId || item.ServerVersion >= serverVersion).ToList());
        if (recoveredCount > 0)
            logger.LogInformation("dravaNor: Quarantine cleared by valid server state. Entity={Entity} Id={Id} Version={Version} Count={Count}",
                entityType, entityId, serverVersion, recoveredCount);
        // The separate Settings incident marker is cleared only when no Settings incident remains
        // in the list.
        if (entityType == EntityType.Settings && !hasSettingsIncident)
            account.PendingInvalidSettingsIncident = null;
    }

    public EmSyncInvalidEntityRepairPlan BuildInvalidEntityRepairPlan(EntityType entityType)
    {
        var incident = GetPendingInvalidEntityIncidents().FirstOrDefault(candidate => candidate.EntityType == entityType);
        // Any item without both an id and a version makes the whole type unrepairable, so
        // section-scope incidents always yield an empty plan with CanRepair false.
        if (incident == null || incident.Items.Any(item => !item.EntityId.HasValue || !item.ServerVersion.HasValue))
            return new EmSyncInvalidEntityRepairPlan(entityType, Array.Empty<SyncOperation>(), 0, false);

        var operations = new List<SyncOperation>();
        // A failure on any single item discards every operation built so far and returns an
        // unrepairable plan.
        try
        {
            foreach (var item in incident.Items)
                operations.Add(BuildRepairOperation(entityType, item.EntityId!.Value, item.ServerVersion!.Value));
        }
        catch (Exception ex) when (ex is InvalidOperationException or NotSupportedException or FormatException)
        {
            logger.LogWarning("dravaNor: Cannot build dravaNor repair operations for {EntityType} Error={Error}", entityType, EmSyncLog.FormatException(ex));
            return new EmSyncInvalidEntityRepairPlan(entityType, Array.Empty<SyncOperation>(), 0, false);
        }

        // DeleteCount is counted separately so callers can require confirmation before deletes are
        // sent.
        return new EmSyncInvalidEntityRepairPlan(entityType, operations, operations.Count(operation => operation.Operation == Client.Generated.Models.Operation.Delete), true);
    }

    private SyncOperation BuildRepairOperation(EntityType entityType, Guid id, long serverVersion)
    {
        switch (entityType)
        {
            case EntityType.Settings:
                // Settings take the quarantined item's id instead of their own, together with the
                // quarantined server version.
                return PrepareSyncOperationUpdate(Settings) with { Id = id, Version = serverVersion };
            case EntityType.Account:
                var account = AccountManager.GetAccountById(id.ToString("D"));
                // An account is re-uploaded only if it exists locally and is listed in
                // AccountsToSync; otherwise it falls through to a delete.
                if (account != null && SyncAccountConfiguration?.AccountsToSync.Contains(id) == true)
                    return PrepareSyncOperationUpdate(account.Configuration) with { Version = serverVersion };
                break;
            case EntityType.Snippet:
            case EntityType.QuickText:
            case EntityType.Signature:
                var snippet = Snippets.GetByUniqueId(id);
                // Snippet and QuickText both require a QuickText snippet, while Signature requires
                // a Signature snippet; ignored or mismatched snippets fall through to a delete.
                if (snippet != null && !IsIgnoredForEmSync(snippet) &&
                    (entityType == EntityType.Signature ? snippet.Type == SnippetType.Signature : snippet.Type == SnippetType.QuickText))
                    return PrepareSyncOperationUpdate(snippet) with { Version = serverVersion };
                break;
            case EntityType.Template:
                var template = Templates.GetByUniqueId(id);
                if (template != null && !IsIgnoredForEmSync(template))
                    return PrepareSyncOperationUpdate(template) with { Version = serverVersion };
                break;
            default:
                // This exception type is not in the plan builder's catch filter, so an unknown
                // type propagates to the caller.
                throw new ArgumentOutOfRangeException(nameof(entityType));
        }

        // With no eligible local entity, the repair is a delete with an empty payload at the
        // quarantined server version.
        return new SyncOperation(id, string.Empty, serverVersion, Client.Generated.Models.Operation.Delete, entityType);
    }

    public void ResolveInvalidEntityIncident(EntityType entityType, EmSyncInvalidEntityResolution resolution, bool confirmDeletes = false)
    {
        var syncAccount = SyncAccountConfiguration;
        if (syncAccount == null) return;
        logger.LogInformation("dravaNor: Quarantine resolution requested. Entity={Entity} Resolution={Resolution}", entityType, resolution);

        // Keeping the type disabled discards its incident without building or sending any repair.
        if (resolution == EmSyncInvalidEntityResolution.KeepDisabled)
        {
            SyncAccount?.DisableEntitySynchronization(entityType);
            syncAccount.UpdatePendingInvalidEntityIncidents(current => current.Where(incident => incident.EntityType != entityType).ToList());
            return;
        }

        var plan = BuildInvalidEntityRepairPlan(entityType);
        // && binds tighter than ||, so this returns when the plan cannot repair, or when it has
        // deletes that were not confirmed; the incident then stays pending.
        if (!plan.CanRepair || plan.DeleteCount > 0 && !confirmDeletes)
            return;

        var account = SyncAccount;
        if (account == null)
            return;
        // Operations are staged before the incident is removed and before processing starts, so
        // processing sees the repair work.
        account.StageInvalidEntityRepairOperations(plan.Operations);
        syncAccount.UpdatePendingInvalidEntityIncidents(current => current.Where(incident => incident.EntityType != entityType).ToList());
        if (entityType == EntityType.Settings)
            syncAccount.PendingInvalidSettingsIncident = null;
        account.ProcessSyncOperations();
        logger.LogInformation("dravaNor: Quarantine repair staged. Entity={Entity} Queued={Count} Deletes={Deletes}", entityType, plan.Operations.Count, plan.DeleteCount);
    }

    /// <summary>
    /// Gets latest known server version for given entity type
    /// </summary>
    /// <param name="entityType">The entity type</param>
    /// <returns>The latest known server version</returns>
    /// <exception cref="ArgumentOutOfRangeException">Unknown entity type.</exception>
    public long GetLatestKnownServerVersion(EntityType entityType)
    {
        switch (entityType)
        {
            case EntityType.Settings:
                return Settings.SyncServerVersion ?? 0;
            case EntityType.Account:
                // DravaNor account configurations are excluded, and only the remaining accounts'
                // versions count.
                return AccountManager.Accounts
                    .Where(account => account.Configuration is not DravaNorAccountConfiguration)
                    .Select(account => ((IEmSyncEntity)account.Configuration).SyncServerVersion)
                    .DefaultIfEmpty()
                    .Max();
            case EntityType.Signature:
                return Snippets
                    .Where(snippet => snippet.Type == SnippetType.Signature)
                    .Select(snippet => snippet.SyncServerVersion)
                    .DefaultIfEmpty()
                    .Max();
            // Snippet and QuickText read the same QuickText snippets, matching how
            // BuildRepairOperation treats them.
            case EntityType.Snippet:
            case EntityType.QuickText:
                return Snippets
                    .Where(snippet => snippet.Type == SnippetType.QuickText)
                    .Select(snippet => snippet.SyncServerVersion)
                    .DefaultIfEmpty()
                    .Max();
            case EntityType.Template:
                return Templates
                    .Select(template => template.SyncServerVersion)
                    .DefaultIfEmpty()
                    .Max();
            default:
                throw new ArgumentOutOfRangeException(nameof(entityType));
        }
    }

    private List<DravaNorDecryptedChangedItem> SelectNewerIncomingItems(EntityType entityType,
        IEnumerable<ChangedItem> items)
    {
        // Retries are disabled here, so only items strictly newer than the known version are
        // returned.
        return SelectIncomingItems(entityType, items, false).ItemsToApply;
    }

    private IncomingItemSelection SelectIncomingItems(EntityType entityType, IEnumerable<ChangedItem> items, bool allowRecoveryRetries)
    {
        var incomingItems = items
            .Cast<DravaNorDecryptedChangedItem>()
            .Where(item => item.Entity == entityType);
        // Settings keep only the single highest version across all items; other types keep the
        // newest item per id, with a null version counted as 0.
        var candidates = entityType == EntityType.Settings
            ? incomingItems.OrderByDescending(item => item.Version ?? 0).Take(1)
            : incomingItems
                .GroupBy(item => item.Id)
                .Select(group => group
                    .OrderByDescending(item => item.Version ?? 0)
                    .First());
        var selectedItems = new List<DravaNorDecryptedChangedItem>();
        var formatRetries = new List<SupportedFormatMetadataRetry>();
        // Candidates are visited in ascending version order, so selectedItems ends up ordered
        // oldest first.
        foreach (var incomingItem in candidates
                     .OrderBy(item => item.Version ?? 0))
        {
            var incomingVersion = incomingItem.Version ?? 0;
            var retryItem = allowRecoveryRetries ? GetSupportedFormatRetry(entityType, incomingItem) : null;
            var invalidRetry = allowRecoveryRetries ? GetInvalidEntityRetry(entityType, incomingItem) : null;
            // The retry matches are passed along so that the known-version lookup can take them
            // into account.
            var knownVersion = GetKnownServerVersion(entityType, incomingItem.Id, retryItem, invalidRetry);
            // With a known version of 5, an incoming 6 is applied, an incoming 5 becomes a format
            // retry only when a supported unsupported-entry match exists, and an incoming 4 is
            // dropped.
            if (incomingVersion > knownVersion)
            {
                selectedItems.Add(incomingItem);
            }
            else if (retryItem != null && incomingVersion == knownVersion)
            {
                formatRetries.Add(new SupportedFormatMetadataRetry(incomingItem, retryItem));
            }
        }

        return new IncomingItemSelection(selectedItems, formatRetries);
    }

    private EmSyncInvalidEntityItem GetInvalidEntityRetry(EntityType entityType, DravaNorDecryptedChangedItem item)
    {
        // Both an id and a server version are needed to match a quarantined item.
        if (item.Id is not { } entityId || item.Version is not { } serverVersion) return null;
        var accountConfiguration = SyncAccountConfiguration;
        if (accountConfiguration == null) return null;

        // A retry is found only when a quarantined item of this type has exactly the same id and
        // server version.
        return accountConfiguration.PendingInvalidEntityIncidents
            .Where(incident => incident.EntityType == entityType)
            .SelectMany(incident => incident.Items)
            .FirstOrDefault(invalid => invalid.EntityId == entityId && invalid.ServerVersion == serverVersion);
    }

    private EmSyncUnsupportedEntityItem GetSupportedFormatRetry(EntityType entityType, DravaNorDecryptedChangedItem item)
    {
        if (item.Id is not { } entityId || item.Version is not { } serverVersion) return null;
        var accountConfiguration = SyncAccountConfiguration;
        if (accountConfiguration == null) return null;

        // Only entries whose declared payload format is now accepted by EmSyncPayloadFormatPolicy
        // count as retryable.
        return accountConfiguration.UnsupportedEntityItems.FirstOrDefault(unsupported =>
            unsupported.EntityType == entityType && unsupported.EntityId == entityId &&
            unsupported.ServerVersion == serverVersion && EmSyncPayloadFormatPolicy.IsSupported(entityType, unsupported.DeclaredPayloadFormatVersion));
    }
}
