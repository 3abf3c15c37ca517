/*
 * Applies account changes pulled from the eM Sync server and lets callers list server accounts or
 * import one by hand. UpdateAccounts keeps only the newer incoming items and passes them to
 * UpdateAccountsCore. That method checks each payload and imports it as exactly one account
 * configuration whose ID must match the server item. It then sorts the changes into groups and
 * routes new, updated and deleted accounts according to the sync account's settings.
 * GetServerAccountsAsync downloads from version 0 and runs the same core with currentImportMode
 * switched to collection, so new accounts are gathered into a shared list instead of being
 * imported; accountImportsLock guards that list and the mode. Pending account decisions are
 * resolved by request ID and revision.
 */
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Protocols.AirSync;
using RenriVel.Settings;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Protocols.DravaNor;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Data;
using RenriVel.Sync.Client;
using RenriVel.Sync.Client.Generated;
using RenriVel.Sync.Client.Generated.Models;
using Microsoft.Extensions.Logging;

namespace RenriVel.Sync;
public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
    /// <summary>
    /// Each collaborator is held in a Lazy, so it is created only when its Value is first read.
    /// </summary>
    private Lazy<BaseSnippetList> snippets;
    private Lazy<TemplateList> templates;
    private Lazy<AccountManager> accountManager;
    private Lazy<Settings.Settings> settings;
    private Lazy<SettingsImporter> settingsImporter;
    private Lazy<SettingsExporter> settingsExporter;
    private Lazy<IInteractionController> interactionController;
    private ILogger<EmSyncSynchronizer> logger;
    private readonly GeneralSettingsImportService generalSettingsImportService;
    private readonly Lock lifecycleLock = new();
    private CancellationTokenSource? startupActivationCancellation;
    private Task? startupActivationTask;
    private bool isInitialized;
    private int isDisposed;
    private readonly Lock confirmationMailStateLock = new();
    private readonly Lock accountActivationNotificationLock = new();
    private readonly Lock pendingAccountDecisionLock = new();
    private readonly Lock conflictLock = new();
    private readonly Lock serverConfirmationLock = new();
    private readonly HashSet<Guid> resolvingPendingAccountDecisions = [];
    private readonly Dictionary<ConflictKey, EmSyncConflictRecord> currentConflicts = [];
    private readonly HashSet<ConflictKey> serverConfirmations = [];
    private readonly HashSet<Guid> resolvingConflicts = [];
    private bool monitoringReceivedMessages;
    private int accountActivationNotificationDeferralCount;
    private IEmSyncAccount? pendingAccountActivationNotification;

    public const string EmSyncConfirmationHeaderName = "X-eMSync-Confirmation-Code";

    /// <summary>
    /// UpdateAccountsCore reads this without taking accountImportsLock, and GetServerAccountsAsync
    /// writes it under the lock; volatile makes every read see the latest write. In Default mode,
    /// new accounts follow ImportAccountsFromServer; in CollectForSelection they are only gathered.
    /// </summary>
    private volatile IEmSyncSynchronizer.AccountImportMode currentImportMode = IEmSyncSynchronizer.AccountImportMode.Default;
    private readonly Lock accountImportsLock = new();
    /// <summary>
    /// Filled only while currentImportMode is CollectForSelection. GetServerAccountsAsync copies it
    /// and clears it, always under accountImportsLock.
    /// </summary>
    private readonly List<IEmSyncSynchronizer.CollectedAccountImport> collectedAccountImports = [];

    /// <summary>
    /// Normal pull path: allowDisabled is false, so a disabled SyncAccounts setting and locally
    /// modified accounts are both respected.
    /// </summary>
    public EmSyncIncomingChangeDisposition UpdateAccounts(List<ChangedItem> items)
    {
        LogIncomingChangesSummary(EntityType.Account, items);
        var newestItems = SelectNewerIncomingItems(EntityType.Account, items);
        return UpdateAccountsCore(newestItems, false);
    }

    /// <summary>
    /// Returns Applied unless an update collides with a local modification; that case returns
    /// AwaitingConflictResolution. Passing allowDisabled true skips the disabled-sync check, and
    /// locally modified accounts are then skipped instead of raising a conflict.
    /// </summary>
    private EmSyncIncomingChangeDisposition UpdateAccountsCore(
        List<DravaNorDecryptedChangedItem> newestItems,
        bool allowDisabled)
    {
        var syncAccount = SyncAccountConfiguration;
        // With no sync account, nothing is changed, yet the batch is still reported as Applied.
        if (syncAccount == null)
        {
            logger.LogWarning("eM Sync: Cannot update accounts because no eM Sync account is available");
            return EmSyncIncomingChangeDisposition.Applied;
        }

        var changes = new List<AccountServerChange>();
        var skippedInvalidPayloads = new List<EmSyncInvalidEntityItem>();
        var unsupportedItems = new List<EmSyncUnsupportedEntityItem>();
        foreach (var changedItem in newestItems)
        {
            if (!TryValidatePayload(
                    changedItem,
                    EntityType.Account,
                    out var payload,
                    out var invalidItem,
                    out var unsupportedItem))
            {
                // If validation reports an unsupported item, that takes precedence over an invalid
                // one. An item with neither is dropped without being recorded.
                if (unsupportedItem != null)
                    unsupportedItems.Add(unsupportedItem);
                else if (invalidItem != null)
                    skippedInvalidPayloads.Add(invalidItem);
                continue;
            }

            IAccountConfiguration? accountConfigurationForPayloadVersion = null;
            // Deleted items are not imported, so their configuration stays null. The grouping
            // below only treats a null account as invalid when the change is not a delete.
            if (changedItem.IsDeleted != true)
            {
                try
                {
                    var importData = SettingsImporter.Import(
                        payload.DocumentElement,
                        dataSource: DataSource.EmSync);
                    var importedAccounts = importData.Accounts?.ToList()
                        ?? [];
                    // For example, a payload holding zero or two accounts is quarantined, and so
                    // is a payload whose single account is itself an eM Sync account. Both cases
                    // are recorded as MalformedXml.
                    if (importedAccounts.Count != 1 ||
                        importedAccounts[0] is DravaNorAccountConfiguration)
                    {
                        logger.LogWarning(
                            "eM Sync: Quarantine. Entity=Account Id={Id} Version={Version} Scope=item Reason={Reason}",
                            changedItem.Id,
                            changedItem.Version,
                            importedAccounts.Count != 1
                                ? "payload must contain exactly one account"
                                : "payload contains an eM Sync account");
                        skippedInvalidPayloads.Add(new EmSyncInvalidEntityItem(
                            changedItem.Id,
                            changedItem.Version,
                            EmSyncInvalidEntityReason.MalformedXml));
                        continue;
                    }

                    accountConfigurationForPayloadVersion = importedAccounts[0];
                    // If ConfigurationUID is not a Guid, parsedAccountId is null and can never
                    // match. A server item without an ID also fails, and both are recorded as
                    // InvalidStructure.
                    var parsedAccountId = Guid.TryParse(
                        accountConfigurationForPayloadVersion.ConfigurationUID,
                        out var imported)
                        ? imported
                        : (Guid?)null;
                    if (!changedItem.Id.HasValue || parsedAccountId != changedItem.Id.Value)
                    {
                        logger.LogWarning(
                            "eM Sync: Quarantine. Entity=Account Id={Id} Version={Version} Scope=item Reason=payload account ID does not match server item ID",
                            changedItem.Id,
                            changedItem.Version);
                        skippedInvalidPayloads.Add(new EmSyncInvalidEntityItem(
                            changedItem.Id,
                            changedItem.Version,
                            EmSyncInvalidEntityReason.InvalidStructure));
                        continue;
                    }
                    // The format version read from the payload is stored on the configuration;
                    // CanWritePayload later checks it before a conflict update is built.
                    accountConfigurationForPayloadVersion.EmSyncPayloadFormatVersion =
                        GetPayloadFormatVersion(EntityType.Account, payload);
                }
                catch (Exception ex) when (
                    ex is InvalidOperationException or FormatException or XmlException)
                {
                    logger.LogWarning(
                        "eM Sync: Rejected invalid eM Sync Account item {EntityId} v{Version} Error={Error}",
                        changedItem.Id,
                        changedItem.Version,
                        EmSyncLog.FormatException(ex));
                    skippedInvalidPayloads.Add(new EmSyncInvalidEntityItem(
                        changedItem.Id,
                        changedItem.Version,
                        EmSyncInvalidEntityReason.MalformedXml));
                    continue;
                }
            }

            var accountId = changedItem.Id?.ToString();
            // A deleted item without an ID gets here with a null accountId, so the lookup uses an
            // empty string; such a change then lands in the MissingAccountId group.
            var existingAccount = AccountManager.GetAccountById(accountId ?? string.Empty);
            // Clears recovered state for this item, using version 0 when the server sent none.
            ClearRecoveredEntityState(
                EntityType.Account,
                changedItem.Id,
                changedItem.Version ?? 0);
            // A change counts as new when no local account has that ID. The last two flags send
            // the change to the SyncAccount group, so the eM Sync account itself is never changed
            // from here.
            changes.Add(new AccountServerChange(
                changedItem,
                accountId,
                accountConfigurationForPayloadVersion,
                changedItem.Version ?? 0,
                changedItem.IsDeleted ?? false,
                existingAccount == null,
                existingAccount,
                changedItem.DecryptedValue ?? "",
                !string.IsNullOrWhiteSpace(accountId) &&
                    IsCurrentSyncAccountId(accountId),
                accountConfigurationForPayloadVersion != null &&
                    ShouldIgnoreServerAccountImport(accountConfigurationForPayloadVersion)));
        }
        HandleUnsupportedEntityItems(unsupportedItems);
        // One invalid payload turns on allowDisabled for the rest of this call. New accounts then
        // bypass the disabled-sync check, and locally modified accounts are skipped rather than
        // put into conflict.
        if (skippedInvalidPayloads.Count > 0)
        {
            HandleInvalidEntityIncident(CreateInvalidEntityIncident(
                    EntityType.Account,
                    skippedInvalidPayloads),
                true);
            allowDisabled = true;
        }

        // The first rule that matches wins, so a change with no ID is never counted as a
        // sync-account change.
        var groupedChanges = changes
            .GroupBy(change =>
            {
                if (string.IsNullOrWhiteSpace(change.AccountId))
                    return AccountChangeGroup.MissingAccountId;
                if (change.IsCurrentSyncAccount || change.IsEmSyncPayload)
                    return AccountChangeGroup.SyncAccount;
                if (!change.IsDeleted && change.Account == null)
                    return AccountChangeGroup.InvalidPayload;
                return AccountChangeGroup.ValidChange;
            })
            .ToDictionary(group => group.Key, group => group.ToList());

        // A group that no change fell into yields an empty list.
        List<AccountServerChange> Get(AccountChangeGroup group) =>
            groupedChanges.TryGetValue(group, out var groupChanges) ? groupChanges : [];

        var missingAccountIdChanges = Get(AccountChangeGroup.MissingAccountId);
        if (missingAccountIdChanges.Count > 0)
            logger.LogWarning("eM Sync: Found {Count} server account changes with missing account id, skipping them", missingAccountIdChanges.Count);

        var syncAccountChanges = Get(AccountChangeGroup.SyncAccount);
        foreach (var change in syncAccountChanges)
            logger.LogDebug("eM Sync: Skipping server account change for eM Sync account {AccountId}", change.AccountId);

        var invalidPayloadChanges = Get(AccountChangeGroup.InvalidPayload);
        if (invalidPayloadChanges.Count > 0)
            logger.LogWarning("eM Sync: Found {Count} server account changes with invalid payload, skipping them", invalidPayloadChanges.Count);

        var validChanges = Get(AccountChangeGroup.ValidChange);
        // IDs are compared ignoring case, and only the highest version per account survives. For
        // example, a v3 delete and a v5 update for the same ID leave only the v5 update.
        var latestChangesByAccountId = validChanges
            .GroupBy(change => change.AccountId!, StringComparer.OrdinalIgnoreCase)
            .Select(group => group.OrderByDescending(change => change.Version).First())
            .ToList();
        var updatedAccountChanges = latestChangesByAccountId
            .Where(change => !change.IsDeleted && !change.IsNew)
            .ToList();
        var newAccountChanges = latestChangesByAccountId
            .Where(change => !change.IsDeleted && change.IsNew)
            .ToList();
        var deletedAccountChanges = latestChangesByAccountId
            .Where(change => change.IsDeleted)
            .ToList();

        logger.LogDebug(
            "eM Sync: Account changes from server: new={NewCount}, updated={UpdatedCount}, deleted={DeletedCount}",
            newAccountChanges.Count,
            updatedAccountChanges.Count,
            deletedAccountChanges.Count);

        var queuedDeleteCount = 0;
        var queuedImportCount = 0;
        var updatedCount = 0;
        var directImportCount = 0;
        // Starts with the three rejected groups; deletes for accounts unknown locally add to it
        // later. It is logged as skippedInvalid.
        var rejectedCount = missingAccountIdChanges.Count + syncAccountChanges.Count + invalidPayloadChanges.Count;
        var collectedCount = 0;
        var skippedCount = 0;
        var disposition = EmSyncIncomingChangeDisposition.Applied;
        // This chain decides only what happens to new accounts; deletes and updates are handled
        // afterwards whichever branch runs.
        if (!syncAccount.SyncAccounts && !allowDisabled)
        {
            skippedCount = newAccountChanges.Count;
        }
        else if (currentImportMode == IEmSyncSynchronizer.AccountImportMode.CollectForSelection)
        {
            // Locked because GetServerAccountsAsync copies and clears the same list.
            using (accountImportsLock.EnterScope())
            {
                foreach (var change in newAccountChanges)
                {
                    collectedAccountImports.Add(
                        new IEmSyncSynchronizer.CollectedAccountImport(
                            change.Account!,
                            change.Version,
                            change.PayloadXml));
                    collectedCount++;
                }
            }
        }
        else if (syncAccount.ImportAccountsFromServer == DravaNorAutomaticallyImportAccountsFromServer.Ask)
        {
            // Every change is queued, but only calls that return true are counted.
            queuedImportCount = newAccountChanges.Count(change =>
                QueueImportAccountFromServerDecision(
                    change.Account!,
                    change.Version,
                    change.PayloadXml));
        }
        else if (syncAccount.ImportAccountsFromServer == DravaNorAutomaticallyImportAccountsFromServer.Always)
        {
            foreach (var change in newAccountChanges)
            {
                // Any pending decision for the same account is superseded before the direct
                // import.
                TrySupersedeAccountDecision(change.AccountId);
                ImportAccountFromServer(change.Account!, change.Version, "server");
                directImportCount++;
            }
        }
        else
        {
            skippedCount = newAccountChanges.Count;
        }
        // A server delete never removes an account directly; it is queued as a decision. A delete
        // for an account that is not present locally only supersedes a pending decision and counts
        // as rejected.
        foreach (var change in deletedAccountChanges)
        {
            var existingAccount = change.ExistingAccount;
            if (existingAccount == null)
            {
                if (TrySupersedeAccountDecision(change.AccountId))
                    logger.LogDebug(
                        "eM Sync: Superseded stale pending account decision for deleted server account {AccountId}",
                        change.AccountId);
                rejectedCount++;
                continue;
            }

            var queued = QueueDeleteAccountFromServerDecision(
                existingAccount,
                change.Version);
            if (queued)
                queuedDeleteCount++;
        }
        // These changes are not new, so ExistingAccount is set for each one.
        foreach (var change in updatedAccountChanges)
        {
            var existingAccount = change.ExistingAccount;
            var pendingAcceptanceRecord = SyncAccount?.GetLatestAccountDecisionByAccountId(
                existingAccount.Configuration.ConfigurationUID);
            // Skipped when the user has already declined importing this account from the server
            // and it is not in AccountsToSync.
            if (pendingAcceptanceRecord?.State == EmSyncPendingAccountDecisionState.Declined &&
                pendingAcceptanceRecord.Kind == EmSyncPendingAccountDecisionKind.ImportFromServer &&
                Guid.TryParse(existingAccount.Configuration.ConfigurationUID, out var pendingAccountId) &&
                !syncAccount.AccountsToSync.Contains(pendingAccountId))
            {
                skippedCount++;
                continue;
            }

            TrySupersedeAccountDecision(change.AccountId);
            // Example: the local copy is modified at SyncServerVersion 4 and the server sends v6,
            // which gives a conflict. If the server sends v4, the next branch skips the change.
            if (!allowDisabled &&
                existingAccount.Configuration.IsModifiedOnClient &&
                change.Version > existingAccount.Configuration.SyncServerVersion)
            {
                // If the local format version cannot be written, the server payload's version is
                // adopted before the update operation is built.
                if (!CanWritePayload(
                        EntityType.Account,
                        existingAccount.Configuration.EmSyncPayloadFormatVersion))
                {
                    existingAccount.Configuration.EmSyncPayloadFormatVersion =
                        change.Account!.EmSyncPayloadFormatVersion;
                }
                var modifiedOperation = PrepareSyncOperationUpdate(
                    existingAccount.Configuration);
                // The local operation is staged, and a conflict is queued against the server item
                // as a create; the batch then reports that it is waiting for resolution.
                SyncAccount?.StageIncomingConflictOperation(modifiedOperation);
                QueueConflictDecision(
                    EntityType.Account,
                    CreateCatchUpConflict(
                        change.ServerItem,
                        Sync.Client.Generated.Models.Operation.Create),
                    modifiedOperation,
                    existingAccount.Configuration.AccountName);
                disposition = EmSyncIncomingChangeDisposition.AwaitingConflictResolution;
                continue;
            }
            else if (existingAccount.Configuration.IsModifiedOnClient)
            {
                skippedCount++;
                continue;
            }

            // This step does not persist the account.
            UpdateAccountConfiguration(
                existingAccount,
                change.Account!,
                change.Version);
            // Once updated from the server, the account is added to the sync list.
            AddAccountToSyncList(existingAccount.Configuration);

            updatedCount++;
            logger.LogDebug(
                "eM Sync: Updated account version from server: {AccountId} v{Version}",
                existingAccount.Configuration.ConfigurationUID,
                change.Version);
        }

        // rejectedCount is logged as skippedInvalid, and skippedCount as skippedValid.
        logger.LogDebug(
            "eM Sync: Account changes from server applied: queuedImports={QueuedImportCount}, queuedDeletes={QueuedDeleteCount},updated={UpdatedCount}, imported={DirectImportCount}, collected={CollectedCount}, skippedInvalid={SkippedCount}skippedValid={SkippedValidCount}",
            queuedImportCount,
            queuedDeleteCount,
            updatedCount,
            directImportCount,
            collectedCount,
            rejectedCount,
            skippedCount);
        return disposition;
    }

    /// <summary>
    /// Only decisions still in the Pending state are returned; with no sync account the list is
    /// empty.
    /// </summary>
    public IReadOnlyList<EmSyncPendingAccountDecisionInfo> GetPendingAccountDecisions() =>
        SyncAccount?.GetPendingAccountDecisions()
            .Where(decision => decision.State == EmSyncPendingAccountDecisionState.Pending)
            .Select(decision => decision.ToInfo())
            .ToList() ?? [];

    /// <summary>
    /// Fetches every account from the server for the user to choose from, through the configured
    /// sync account.
    /// </summary>
    public Task<IReadOnlyList<IEmSyncSynchronizer.CollectedAccountImport>> GetServerAccountsAsync(
        CancellationToken cancellationToken = default)
    {
        // Uses the configured sync account and throws if there is none.
        var syncAccount = SyncAccount
            ?? throw new InvalidOperationException("No eM Sync account is configured.");
        return GetServerAccountsAsync(syncAccount, cancellationToken);
    }

    public async Task<IReadOnlyList<IEmSyncSynchronizer.CollectedAccountImport>> GetServerAccountsAsync(
        IEmSyncAccount account,
        CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(account);
        // Only an account with a DravaNor configuration can be asked for its items.
        if (account.Configuration is not DravaNorAccountConfiguration)
            throw new InvalidOperationException("Account is not an eM Sync account.");
        // Version 0 asks for all account items, so the full account set is returned rather than
        // only changes since the last pull; the catch-up returns them decrypted.
        var items = await account.DownloadEntityChangesAsync(
            EntityType.Account,
            0,
            cancellationToken);
        var newestItems = SelectNewerIncomingItems(EntityType.Account, items);
        // Switches to collection mode and drops any leftovers before the core runs, so only this
        // download's new accounts are gathered.
        using (accountImportsLock.EnterScope())
        {
            currentImportMode = IEmSyncSynchronizer.AccountImportMode.CollectForSelection;
            collectedAccountImports.Clear();
        }

        try
        {
            // allowDisabled is true, so new accounts are collected even when SyncAccounts is off.
            // Updates and deletes in the download are still applied or queued, and the returned
            // disposition is ignored.
            UpdateAccountsCore(newestItems, true);
            using (accountImportsLock.EnterScope())
            {
                // The snapshot is copied before the clear, within the same lock, so the caller
                // keeps the accounts.
                IReadOnlyList<IEmSyncSynchronizer.CollectedAccountImport> collectedAccounts = [.. collectedAccountImports];
                collectedAccountImports.Clear();
                currentImportMode = IEmSyncSynchronizer.AccountImportMode.Default;
                return collectedAccounts;
            }
        }
        finally
        {
            // Runs after success as well; it also restores Default mode and empties the list if
            // the core throws.
            using (accountImportsLock.EnterScope())
            {
                currentImportMode = IEmSyncSynchronizer.AccountImportMode.Default;
                collectedAccountImports.Clear();
            }
        }
    }

    public void ImportServerAccount(IEmSyncSynchronizer.CollectedAccountImport accountImport)
    {
        // Imports the chosen account, labelled "settings"; automatic imports use "server".
        ImportAccountFromServer(accountImport.Account, accountImport.Version, "settings");
    }

    public Task ResolvePendingAccountDecisionAsync(
        Guid requestId,
        bool accepted,
        CancellationToken cancellationToken = default)
    {
        long? revision;
        // The revision is read under pendingAccountDecisionLock. An unknown request ID, or no sync
        // account, completes without doing anything.
        using (pendingAccountDecisionLock.EnterScope())
            revision = SyncAccount?.GetPendingAccountDecision(requestId)?.Revision;
        if (!revision.HasValue)
            return Task.CompletedTask;
        // Runs synchronously, and its success result is discarded; the other overload returns it.
        ResolvePendingAccountDecision(requestId, revision.Value, accepted, cancellationToken);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Expects the caller to pass the current revision and returns the bool from
    /// ResolvePendingAccountDecision, wrapped in a task that has already completed.
    /// </summary>
    public Task<bool> ResolvePendingAccountDecisionAsync(
        Guid requestId,
        long expectedRevision,
        bool accepted,
        CancellationToken cancellationToken = default) =>
        Task.FromResult(ResolvePendingAccountDecision(
            requestId,
            expectedRevision,
            accepted,
            cancellationToken));
}
