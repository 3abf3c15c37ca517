/*
 * Works out the highest server version the client knows for a synced entity, picks which local
 * settings, accounts, snippets and templates to upload, and records the payload format version of
 * each one. GetKnownServerVersion takes the maximum over the local record, pending queue
 * operations, recorded invalid and unsupported items, open conflicts and, for accounts, account
 * decisions and collected imports. EnsurePayloadFormatBackfillAsync first retries held-back items
 * whose format is now supported. It then downloads every change of each enabled type not yet
 * backfilled, stores the declared format on local items and queues dirty operations. Those
 * operations pass CollectOperations' format checks only after their format versions are set.
 */
using Microsoft.Extensions.Logging;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Filters;
using RenriVel.Import;
using RenriVel.Storage;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.VObject;
using RenriVel.Protocols.DravaNor;

namespace RenriVel.Sync;

public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
    /// <summary>
    /// Returns the largest of all version sources, so a value used as a base never falls below any
    /// version already seen; for example backend 5, pending 7, unsupported 9 and conflict 8 give 9.
    /// The ignored items let a caller leave out one exact incident entry (same id and server
    /// version) when computing a version for that entry.
    /// </summary>
    private long GetKnownServerVersion(
        EntityType entityType,
        Guid? entityId,
        EmSyncUnsupportedEntityItem? ignoredUnsupportedItem = null,
        EmSyncInvalidEntityItem? ignoredInvalidItem = null)
    {
        // A missing sync account or configuration adds 0 to the maximum, so only the local record
        // and the conflicts count.
        long backendVersion = GetDomainServerVersion(entityType, entityId);
        long pendingVersion = SyncAccount?.GetPendingOperationServerVersion(entityType, entityId) ?? 0;
        // Invalid items with no EntityId, and every item for application settings, count toward
        // any entity of the type; an item with a null ServerVersion counts as 0.
        long unsupportedVersion = SyncAccountConfiguration?
                .PendingInvalidEntityIncidents
                .Where(incident => incident.EntityType == entityType)
                .SelectMany(incident => incident.Items)
                .Where(item => entityType == EntityType.ApplicationSettings || !item.EntityId.HasValue || item.EntityId == entityId)
                .Where(item => ignoredInvalidItem == null
                    || item.EntityId != ignoredInvalidItem.EntityId
                    || item.ServerVersion != ignoredInvalidItem.ServerVersion)
                .Select(item => item.ServerVersion ?? 0)
                .DefaultIfEmpty()
                .Max() ?? 0;
        
        // Unsupported items must match by id, except for application settings, where every item of
        // the type counts.
        unsupportedVersion = Math.Max(unsupportedVersion,
            SyncAccountConfiguration?.UnsupportedEntityItems
                .Where(item => item.EntityType == entityType
                    && (entityType == EntityType.ApplicationSettings || item.EntityId == entityId)
                    && (ignoredUnsupportedItem == null || item.EntityType != ignoredUnsupportedItem.EntityType
                    || item.EntityId != ignoredUnsupportedItem.EntityId
                    || item.ServerVersion != ignoredUnsupportedItem.ServerVersion))
                .Select(item => item.ServerVersion)
                .DefaultIfEmpty()
                .Max() ?? 0);
        
        backendVersion = Math.Max(Math.Max(backendVersion, pendingVersion), unsupportedVersion);
        
        // Conflicts and account sources are read only when an id is given, so a settings call with
        // a null id skips the settings conflicts.
        if (entityId != null)
        {
            Guid id = entityId.Value;
            // The conflict map is shared, so it is read under conflictLock; for settings, the
            // highest version over all settings conflicts is taken, as no per-id key is used.
            using (conflictLock.EnterScope())
            {
                if (entityType == EntityType.ApplicationSettings)
                    backendVersion = Math.Max(backendVersion, currentConflicts.Values
                        .Where(conflict => conflict.Info.EntityType == EntityType.ApplicationSettings)
                        .Select(conflict => conflict.Info.ServerVersion)
                        .DefaultIfEmpty()
                        .Max());
                else if (currentConflicts.TryGetValue(new ConflictKey(entityType, id), out EmSyncConflictRecord? conflict))
                    backendVersion = Math.Max(backendVersion, conflict.Info.ServerVersion);
            }
            
            if (entityType == EntityType.EmailAccount)
            {
                // Account ids are compared as hyphenated "D" strings; import UIDs match without
                // regard to case.
                string accountId = id.ToString("D");
                long accountVersion = Math.Max(backendVersion, SyncAccount?.GetLatestAccountDecisionByAccountId(accountId)?.Version ?? 0);

                // Collected imports are read under their own lock; with none, DefaultIfEmpty
                // yields 0, so the maximum stays unchanged.
                using (accountImportsLock.EnterScope())
                    accountVersion = Math.Max(accountVersion, collectedAccountImports
                        .Where(import => string.Equals(import.Account.ConfigurationUID, accountId, StringComparison.OrdinalIgnoreCase))
                        .Select(import => import.Version)
                        .DefaultIfEmpty()
                        .Max());

                backendVersion = accountVersion;
            }
        }
        
        return backendVersion;
    }
    
    /// <summary>
    /// Reads the version stored on the local item. A missing item, a snippet of the other snippet
    /// type or a null id gives 0, and an unhandled entity type throws.
    /// </summary>
    private long GetDomainServerVersion(EntityType entityType, Guid? entityId)
    {
        if (entityType == EntityType.ApplicationSettings)
            return Settings.SyncServerVersion ?? 0;
        if (entityId is not Guid id)
            return 0;

        return entityType switch
        {
            EntityType.EmailAccount => AccountManager.GetAccountById(id.ToString("D"))?.Configuration.SyncServerVersion ?? 0,
            EntityType.Signature => Snippets.GetByUniqueId(id) is { Type: SnippetType.Signature } signature
                ? signature.SyncServerVersion
                : 0,
            EntityType.QuickText => Snippets.GetByUniqueId(id) is { Type: SnippetType.QuickText } quickText
                ? quickText.SyncServerVersion
                : 0,
            EntityType.Template => Templates.GetByUniqueId(id)?.SyncServerVersion ?? 0,
            _ => throw new ArgumentOutOfRangeException(nameof(entityType))
        };
    }

    /// <summary>
    /// Collects only items changed on the client, with create or update chosen per item.
    /// </summary>
    public IReadOnlyList<SyncOperation> CollectDirtyOperations(EntityType entityType)
        => CollectOperations(entityType, false);

    /// <summary>
    /// Builds one operation per selected item: an update when the item already has a server
    /// version, else a create. Settings yield at most one operation, and only when never synced or
    /// when their recorded format can be written.
    /// </summary>
    private IReadOnlyList<SyncOperation> CollectOperations(EntityType entityType, bool includeUnsynchronizedItems)
    {
        return entityType switch
        {
            EntityType.ApplicationSettings => Settings is { IsModifiedOnClient: true } && (!Settings.SyncServerVersion.HasValue || Settings.SyncServerVersion == 0 || CanWritePayload(EntityType.ApplicationSettings, Settings.EmSyncPayloadFormatVersion))
                ? [Settings.SyncServerVersion is not (null or 0) ? PrepareSyncOperationUpdate(Settings) : PrepareSyncOperationCreate(Settings)]
                : [],
            EntityType.EmailAccount => AccountManager.Accounts
                .Where(x => (includeUnsynchronizedItems || x.Configuration.IsModifiedOnClient) && IsEligibleAccountForUpload(x.Configuration))
                .Select(x => x.Configuration.SyncServerVersion != 0 ? PrepareSyncOperationUpdate(x.Configuration) : PrepareSyncOperationCreate(x.Configuration))
                .ToList(),
            EntityType.QuickText or EntityType.Signature => Snippets
                .Where(x => ((includeUnsynchronizedItems || x.IsModifiedOnClient) && IsSnippetOfEntityType(x, entityType)))
                .Select(x => x.SyncServerVersion != 0 ? PrepareSyncOperationUpdate(x) : PrepareSyncOperationCreate(x))
                .ToList(),
            EntityType.Template => Templates
                .Where(x => (includeUnsynchronizedItems || x.IsModifiedOnClient))
                .Select(x => x.SyncServerVersion != 0 ? PrepareSyncOperationUpdate(x) : PrepareSyncOperationCreate(x))
                .ToList(),
            _ => throw new ArgumentOutOfRangeException(nameof(entityType))
        };
    }

    /// <summary>
    /// Accepts an account only if it is exportable, changed on the client and listed in
    /// AccountsToSync by a UID that parses as a Guid. An account that was already synced also needs
    /// a writable format, and a missing sync configuration rejects every account.
    /// </summary>
    private bool IsEligibleAccountForUpload(IAccountConfiguration configuration)
    {
        // The sync coordinator store is not a user mailbox. Never serialize or certify it as one.
        if (configuration is DravaNorAccountConfiguration)
            return false;
        if (!configuration.CanBeExported() || !configuration.IsModifiedOnClient)
            return false;
        if (configuration.SyncServerVersion != 0 && !CanWriteAccountPayload(configuration))
            return false;
        return Guid.TryParse(configuration.ConfigurationUID, out Guid uid)
            && (SyncAccountConfiguration?.AccountsToSync.Contains(uid) ?? false);
    }

    /// <summary>
    /// Any type other than Signature or QuickText matches no snippet.
    /// </summary>
    private static bool IsSnippetOfEntityType(Snippet snippet, EntityType entityType) => entityType switch
    {
        EntityType.Signature => snippet.Type == SnippetType.Signature,
        EntityType.QuickText => snippet.Type == SnippetType.QuickText,
        _ => false
    };

    /// <summary>
    /// A null format version is treated as not writable.
    /// </summary>
    private static bool CanWritePayload(EntityType entityType, int? version) =>
        version is { } value && EmSyncPayloadFormatPolicy.IsSupported(entityType, value);

    /// <summary>
    /// With no recorded format, a synced account counts as writable when its server version is
    /// positive; a recorded version must be supported by the policy.
    /// </summary>
    private static bool CanWriteAccountPayload(IAccountConfiguration account) =>
        account.EmSyncPayloadFormatVersion is not null
            ? CanWritePayload(EntityType.EmailAccount, account.EmSyncPayloadFormatVersion)
            : account.SyncServerVersion > 0;

    /// <summary>
    /// Both values are read once into locals and the method returns at once when either is missing.
    /// </summary>
    public async Task EnsurePayloadFormatBackfillAsync(CancellationToken cancellationToken = default)
    {
        DravaNorAccountConfiguration? configuration = SyncAccountConfiguration;
        IEmSyncAccount? account = SyncAccount;
        if (configuration == null || account == null)
            return;

        // Only held-back items whose declared format the policy now supports are retried, grouped
        // by type and read into a list first, so the loop works on a fixed snapshot.
        var supportedRetries = configuration.UnsupportedEntityItems
            .Where(item => EmSyncPayloadFormatPolicy.IsSupported(item.EntityType, item.DeclaredPayloadFormatVersion))
            .GroupBy(item => item.EntityType)
            .ToList();
        foreach (var group in supportedRetries)
        {
            // Each group downloads from its lowest RetryVersion, so one request covers every
            // retried item of that type; for example retry versions 4 and 9 download from 4.
            IReadOnlyList<ChangedItem> items = await account
                .DownloadEntityChangesAsync(group.Key, group.Min(item => item.RetryVersion), cancellationToken)
                .ConfigureAwait(false);
            ApplyEntityCatchUp(group.Key, items);
        }

        // A type is marked backfilled only after its metadata is stored; if cancellation stops the
        // loop, the types still unmarked are downloaded again on the next call.
        foreach (EntityType entityType in Enum.GetValues<EntityType>().Where(IsKnownEntityType))
        {
            if (!IsEntityTypeEnabled(configuration, entityType)
                || configuration.PayloadFormatBackfilledEntityTypes.Contains(entityType))
            {
                continue;
            }

            IReadOnlyList<ChangedItem> items = await account
                .DownloadEntityChangesAsync(entityType, 0, cancellationToken)
                .ConfigureAwait(false);
            BackfillPayloadFormatMetadata(entityType, items);
            configuration.UpdatePayloadFormatBackfilledEntityTypes(current => [.. current, entityType]);
            // Dirty operations are queued after the backfill, so the format versions set just
            // before decide which items pass the writability checks.
            foreach (SyncOperation operation in CollectDirtyOperations(entityType))
                account.AddToSyncQueue(operation);
        }
    }

    /// <summary>
    /// Applies the items of one entity type downloaded again by a catch-up, as a pull would, with
    /// held-back retries let through; local edits the server would overwrite become conflicts.
    /// </summary>
    private void ApplyEntityCatchUp(EntityType entityType, IReadOnlyList<ChangedItem> items)
    {
        // Only the items chosen for applying are used; the rest of the selection result is
        // dropped. Entity types without a case below are left unapplied.
        var selectedItems = SelectIncomingItems(entityType, items, true).ItemsToApply;
        switch (entityType)
        {
            case EntityType.Settings:
                var settingsResult = ApplySettingsCatchUp(selectedItems);
                if (settingsResult.InvalidSettings != null)
                    HandleInvalidSettingsIncident(settingsResult.InvalidSettings, true);
                break;
            case EntityType.Account:
                ApplyAccountCatchUp(selectedItems);
                break;
            case EntityType.Template:
                ApplyContentCatchUp(selectedItems, id => Templates.GetByUniqueId(id), UpdateTemplatesCore);
                break;
            case EntityType.QuickText:
                ApplyContentCatchUp(selectedItems, id => Snippets.GetByUniqueId(id), UpdateQuickTextsCore);
                break;
            case EntityType.Signature:
                ApplyContentCatchUp(selectedItems, id => Snippets.GetByUniqueId(id), UpdateSignaturesCore);
                break;
        }
    }

    /// <summary>
    /// Every item is cast to the decrypted DravaNor type, so an item of another type throws;
    /// deleted items are skipped and a null IsDeleted counts as not deleted.
    /// </summary>
    private void BackfillPayloadFormatMetadata(EntityType entityType, IReadOnlyList<ChangedItem> items)
    {
        foreach (DravaNorDecryptedChangedItem item in items.Cast<DravaNorDecryptedChangedItem>()
            .Where(item => item.IsDeleted != true))
        {
            // A null payload is parsed as an empty string, which ends up as a malformed-XML
            // incident once LoadXml returns null.
            XmlDocument? document = LoadXml(item.DecryptedValue ?? string.Empty);
            if (document == null)
            {
                HandleInvalidEntityIncident(CreateInvalidEntityIncident(entityType,
                [
                    new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.MalformedXml)
                ]), true);
                continue;
            }

            int formatVersion;
            bool formatVersionExists;
            try
            {
                // A declaration that the policy cannot read throws InvalidOperationException and
                // is recorded as an invalid structure instead of stopping the backfill.
                formatVersion = EmSyncPayloadFormatPolicy.ReadDeclaredVersion(entityType, document, out formatVersionExists);
            }
            catch (InvalidOperationException)
            {
                HandleInvalidEntityIncident(CreateInvalidEntityIncident(entityType,
                [
                    new EmSyncInvalidEntityItem(item.Id, item.Version, EmSyncInvalidEntityReason.InvalidStructure)
                ]), true);
                continue;
            }
            // An unsupported declared format is held back with a retry version one below the item
            // version, clamped at 0, so a later catch-up downloads it again; for example version
            // 12 gives retry 11 and a null version gives 0.
            if (formatVersionExists && !EmSyncPayloadFormatPolicy.IsSupported(entityType, formatVersion)
                && item.Id is Guid itemId)
            {
                HandleUnsupportedEntityItems([new EmSyncUnsupportedEntityItem(
                    entityType,
                    itemId,
                    item.Version ?? 0,
                    formatVersion,
                    Math.Max(0, (item.Version ?? 0) - 1))]);
                continue;
            }

            // Reached also when no version is declared, in which case the version
            // ReadDeclaredVersion returned is stored.
            SetLocalPayloadFormatVersion(entityType, item.Id, formatVersion);
        }

        // Runs after the downloaded items, so local items never synced also get the current
        // format.
        AssignCurrentFormatToLocalCreates(entityType);
    }

    /// <summary>
    /// A null id stores nothing, even for settings; only settings are saved here with ForceSave,
    /// and an entity missing locally is ignored.
    /// </summary>
    private void SetLocalPayloadFormatVersion(EntityType entityType, Guid? id, int formatVersion)
    {
        if (id is null)
            return;

        switch (entityType)
        {
            case EntityType.ApplicationSettings:
                Settings.EmSyncPayloadFormatVersion = formatVersion;
                Settings.ForceSave();
                break;
            case EntityType.EmailAccount:
                if (AccountManager.GetAccountById(id.Value.ToString("D")) is { } account)
                    account.Configuration.EmSyncPayloadFormatVersion = formatVersion;
                break;
            // The snippet type is not checked, so an id is applied to whichever snippet owns it.
            case EntityType.QuickText or EntityType.Signature:
                if (Snippets.GetByUniqueId(id.Value) is { } snippet)
                    snippet.EmSyncPayloadFormatVersion = formatVersion;
                break;
            case EntityType.Template:
                if (Templates.GetByUniqueId(id.Value) is { } template)
                    template.EmSyncPayloadFormatVersion = formatVersion;
                break;
        }
    }

    /// <summary>
    /// Only items never synced are touched, and ??= keeps any format already recorded.
    /// </summary>
    private void AssignCurrentFormatToLocalCreates(EntityType entityType)
    {
        int version = EmSyncPayloadFormatPolicy.GetCurrentVersion(entityType);
        switch (entityType)
        {
            // Settings already synced fall through the guarded case and are left alone.
            case EntityType.ApplicationSettings when Settings.SyncServerVersion is null or 0:
                Settings.EmSyncPayloadFormatVersion ??= version;
                Settings.ForceSave();
                break;
            case EntityType.EmailAccount:
                foreach (IAccount account in AccountManager.Accounts.Where(account => account.Configuration.SyncServerVersion == 0))
                    account.Configuration.EmSyncPayloadFormatVersion ??= version;
                break;
            case EntityType.QuickText or EntityType.Signature:
                foreach (Snippet snippet in Snippets.Where(snippet => snippet.SyncServerVersion == 0
                    && (entityType == EntityType.QuickText ? snippet.Type == SnippetType.QuickText : snippet.Type == SnippetType.Signature)))
                {
                    snippet.EmSyncPayloadFormatVersion ??= version;
                }
                break;
            case EntityType.Template:
                foreach (Template template in Templates.Where(template => template.SyncServerVersion == 0))
                    template.EmSyncPayloadFormatVersion ??= version;
                break;
        }
    }

    /// <summary>
    /// Limits the backfill loop to the five types handled above, whatever else the enum declares.
    /// </summary>
    private static bool IsKnownEntityType(EntityType entityType) => entityType is
        EntityType.ApplicationSettings
        or EntityType.EmailAccount
        or EntityType.Signature
        or EntityType.QuickText
        or EntityType.Template;

    private static bool IsEntityTypeEnabled(DravaNorAccountConfiguration configuration, EntityType entityType) => entityType switch
    {
        EntityType.ApplicationSettings => configuration.SyncSettings,
        EntityType.EmailAccount => configuration.SyncAccounts,
        EntityType.QuickText => configuration.SyncQuickTexts,
        EntityType.Signature => configuration.SyncSignatures,
        EntityType.Template => configuration.SyncTemplates,
        _ => false
    };

    /// <summary>
    /// Validates each retried payload again; on success the format read from the document is stored
    /// and the held-back record is removed, so later version lookups no longer count it.
    /// </summary>
    private void ApplySupportedFormatMetadataRetries(
        EntityType entityType,
        IEnumerable<SupportedFormatMetadataRetry> retries)
    {
        foreach (SupportedFormatMetadataRetry retry in retries)
        {
            if (!TryValidatePayload(retry.Item, entityType, out XmlDocument? document, out EmSyncInvalidEntityItem? invalidItem, out EmSyncUnsupportedEntityItem? unsupported, false))
            {
                // An unsupported result takes precedence over an invalid one; if validation fails
                // with neither, the retry is simply skipped and its record stays.
                if (unsupported != null)
                    HandleUnsupportedEntityItems([unsupported]);
                else if (invalidItem != null)
                    HandleInvalidEntityIncident(CreateInvalidEntityIncident(entityType, [invalidItem]), true);
                continue;
            }

            // The document is not null here because validation succeeded.
            SetLocalPayloadFormatVersion(entityType, retry.Item.Id, GetPayloadFormatVersion(entityType, document!));
            RemoveUnsupportedEntityItem(entityType, retry.UnsupportedItem.EntityId);
        }
    }
}
