/*
 * Pushes queued local changes to the sync server in batches of at most 32 and applies what the
 * server sends back. Execute loads keys, takes a batch together with a local sync-state
 * generation, and sends a request whose payloads are encrypted per entity type. It then reconciles
 * acknowledgements and conflicts against the sent batch, applies incoming items, and advances the
 * stored version cursor. The fields carry one run's batch, generation, counters and outcome label
 * from Execute into the response handlers and the final summary log. ShouldContinue reports
 * whether the batch fully settled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging;
using RenriVel.Accounts;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Sync.Crypto;

namespace RenriVel.Protocols.DravaNor;

public class DravaNorPushChangesCommand : DravaNorCommand
{
    /// <summary>
    /// Upper bound on how many queued snapshots one push takes from the account.
    /// </summary>
    private const int MaximumBatchSize = 32;
    /// <summary>
    /// Generation returned by BeginPushOperations; every later state change is checked against or
    /// passed with it, so a response is applied only to the local state it was built from.
    /// </summary>
    private long localSyncStateGeneration;
    /// <summary>
    /// Starts empty so the summary log in Execute's finally block can read Count even if no batch
    /// was taken.
    /// </summary>
    private IReadOnlyList<DravaNorQueueSnapshot> changes = [];
    private int acceptedCount;
    private int conflictCount;
    private int incomingCount;
    /// <summary>
    /// Free-text outcome label written only to the summary log; the response handlers may refine it
    /// in several steps.
    /// </summary>
    private string outcome = "failed";

    /// <summary>
    /// Initializes a new instance of the <see cref="DravaNorPushChangesCommand"/> class.
    /// </summary>
    /// <param name="account">The sync account.</param>
    public DravaNorPushChangesCommand(DravaNorAccount account)
        : base(account)
    {
    }

    /// <summary>
    /// True for an empty batch, or when every sent change settled and the incoming items were
    /// applied.
    /// </summary>
    internal bool ShouldContinue { get; private set; }

    /// <summary>
    /// Executes the command.
    /// </summary>
    /// <param name="status">The status.</param>
    public override void Execute(RenriVel.Commands.WorkerStatus status)
    {
        // A fresh id ties together all log lines and decryption calls of this run.
        this.operationId = Guid.NewGuid();
        long begin = Stopwatch.GetTimestamp();
        long startingCursor = account.DravaNorConfiguration.LatestVersion;
        outcome = "failed";
        // Counters are reset so the summary log reports only this run.
        acceptedCount = conflictCount = incomingCount = 0;
        account.Logger.LogInformation(
            "dravaNor: Push started. Account={AccountId} Operation={OperationId} Cursor={Cursor}",
            account.Configuration.ConfigurationUID,
            operationId,
            startingCursor);

        try
        {
            // Keys are loaded before a batch is taken; PrepareChanges needs the user symmetric
            // key.
            EnsureKeysAreLoaded(operationId).GetAwaiter().GetResult();
            changes = account.BeginPushOperations(MaximumBatchSize, out localSyncStateGeneration);
            // With nothing queued the run counts as a success; the finally block still logs
            // Sent=0.
            if (changes.Count == 0) { outcome = "success"; ShouldContinue = true; return; }

            status.UpdateStatus("Sending local changes to server...", "Sending local changes to server...");

            try
            {
                // The request is built inside the delegate, so encryption happens when
                // RunOperationWithAuthenticationAsync invokes it.
                var response = account
                    .RunOperationWithAuthenticationAsync(
                        authenticatedClient => authenticatedClient.Sync.Push.PostAsync(
                            CreateSyncRequest(),
                            null,
                            CancellationToken),
                        CancellationToken,
                        operationId,
                        "sync/push")
                    .GetAwaiter()
                    .GetResult();

                ProcessResponse(response);
            }
            catch (SyncChangesResponse error)
            {
                // An error response arriving as a SyncChangesResponse exception still carries
                // per-item results, so it goes through the same processing as a normal response.
                ProcessResponse(error);
            }
        }
        catch (Exception error) when (error is OperationCanceledException or AuthenticationAbortedException)
        {
            // Cancellation is labelled and rethrown without an error log entry.
            outcome = "cancelled";
            throw;
        }
        catch (Exception error)
        {
            // Any other error is logged with its formatted exception and rethrown to the caller.
            outcome = "failed";
            account.Logger.LogError(
                "dravaNor: Push failed. Account={AccountId} Operation={OperationId} Endpoint=sync/push Error={Error}",
                account.Configuration.ConfigurationUID,
                operationId,
                RenriVel.Sync.EmSyncLog.FormatException(error));
            throw;
        }
        finally
        {
            // Runs on every path, including the early return, so each run ends with one summary
            // line.
            account.Logger.LogInformation(
                "dravaNor: Push finished. Account={AccountId} Operation={OperationId} Outcome={Outcome} DurationMs={DurationMs} StartingCursor={StartingCursor} EndingCursor={EndingCursor} Sent={Sent} Accepted={Accepted} Conflicts={Conflicts} Incoming={Incoming}",
                account.Configuration.ConfigurationUID,
                operationId,
                outcome,
                Stopwatch.GetElapsedTime(begin).TotalMilliseconds,
                startingCursor,
                account.DravaNorConfiguration.LatestVersion,
                changes.Count,
                acceptedCount,
                conflictCount,
                incomingCount);
        }
    }

    private SyncChangesRequest CreateSyncRequest()
    {
        return new SyncChangesRequest
        {
            Client = DravaNorClientMetadataProvider.CreateActivityLog(account.Controller),
            User = new ScopeUpdateRequest
            {
                BaseGlobalVersion = (int?)account.DravaNorConfiguration.LatestVersion,
                Updates = PrepareChanges()
            }
        };
    }

    private void ProcessResponse(SyncChangesResponse response)
    {
        // A generation mismatch means local sync state was reset after the batch was taken; the
        // whole response is then dropped.
        if (!account.IsCurrentLocalSyncState(localSyncStateGeneration))
        {
            outcome = "ignored after state reset";
            account.Logger.LogDebug(
                "dravaNor: Late push response ignored after state reset. Account={AccountId} Operation={OperationId}",
                account.Configuration.ConfigurationUID,
                operationId);
            return;
        }

        ProcessCurrentResponse(response);
    }

    private void ProcessCurrentResponse(SyncChangesResponse response)
    {
        // A missing user section or global version only logs here; processing continues and the
        // outcome is forced to partial further down.
        if (response?.User == null || !response.User.GlobalVersion.HasValue)
        {
            account.Logger.LogWarning(
                "dravaNor: Push response is missing user data or global version. Account={AccountId} Operation={OperationId}",
                account.Configuration.ConfigurationUID,
                operationId);
        }

        // Counts come from the raw response lists, with 0 for a missing list, before conflict
        // filtering.
        acceptedCount = response?.User?.Accepted?.Count ?? 0;
        conflictCount = response?.User?.Conflicts?.Count ?? 0;
        incomingCount = response?.User?.Items?.Count ?? 0;

        var conflicts = response?.User?.Conflicts ?? [];
        var items = DecryptResponseItems(response?.User?.Items, conflicts);
        bool accepted = ProcessChangeResults(response?.User?.Accepted, conflicts);
        var disposition = DravaNorIncomingChangesProcessor.UpdateClientData(Synchronizer, account.DravaNorConfiguration, items);
        // Continuing needs both the incoming items applied and every sent change settled.
        ShouldContinue = disposition == EmSyncIncomingChangeDisposition.Applied && accepted;

        if (ShouldContinue)
        {
            outcome = "success";
        }
        else if (disposition != EmSyncIncomingChangeDisposition.Applied)
        {
            outcome = "waiting for conflict resolution";
        }
        else if (outcome != "waiting for conflict resolution")
        {
            outcome = "partial";
        }

        // A run that otherwise succeeded is reported as partial while invalid-entity incidents or
        // unsupported items remain pending.
        if (outcome == "success" && (account.DravaNorConfiguration.PendingInvalidEntityIncidents.Count > 0
                                     || account.DravaNorConfiguration.UnsupportedEntityItems.Count > 0))
        {
            outcome = "partial";
        }

        if (response?.User == null || !response.User.GlobalVersion.HasValue) { outcome = "partial"; }

        // The cursor moves only when incoming items were applied; the generation is passed along
        // with the new version.
        if (disposition == EmSyncIncomingChangeDisposition.Applied)
        {
            account.TrySetLatestVersion(localSyncStateGeneration, GetLatestVersion(response));
        }
    }

    /// <summary>
    /// Returns true only if each sent change was accepted, converged or resolved. The first two
    /// loops only log server entries matching no sent change by id and entity type.
    /// </summary>
    private bool ProcessChangeResults(List<EntityChangeConfirmation> accepted, List<ConflictRecord> conflicts)
    {
        foreach (EntityChangeConfirmation? confirmation in accepted ?? [])
        {
            if (!changes.Any(change =>
                    change.Operation.Id == confirmation.Id
                    && change.Operation.EntityType == confirmation.Entity))
            {
                account.Logger.LogWarning(
                    "dravaNor: Unmatched push acknowledgement. Operation={OperationId} Entity={Entity} Id={Id} Version={Version}",
                    operationId,
                    confirmation.Entity,
                    confirmation.Id,
                    confirmation.Version);
            }
        }

        foreach (ConflictRecord? conflict in conflicts)
        {
            // A conflict without a server item entity can never match, so it is always logged as
            // unmatched.
            if (!changes.Any(change => change.Operation.Id == conflict.Id
                                       && conflict.ServerItem?.Entity is not null
                                       && change.Operation.EntityType == conflict.ServerItem.Entity))
            {
                account.Logger.LogWarning(
                    "dravaNor: Unmatched push conflict. Operation={OperationId} Id={Id}",
                    operationId,
                    conflict.Id);
            }
        }

        bool result = true;

        foreach (DravaNorQueueSnapshot change in changes)
        {
            var operation = change.Operation;
            var confirmation = accepted?.FirstOrDefault(confirmation =>
                confirmation.Id == operation.Id && confirmation.Entity == operation.EntityType);

            if (confirmation is not null)
            {
                // Missing fields are logged, but the acknowledgement is still handed to the
                // account.
                if (!confirmation.Version.HasValue || !confirmation.Operation.HasValue)
                {
                    account.Logger.LogWarning(
                        "dravaNor: Push acknowledgement is missing version or operation. Operation={OperationId} Entity={Entity} Id={Id}",
                        operationId,
                        operation.EntityType,
                        operation.Id);
                }

                // One failure makes the batch result false, but the loop still processes the
                // remaining changes.
                result &= account.ProcessAcceptedOperation(localSyncStateGeneration, change, confirmation);
                continue;
            }

            // Conflicts are looked up only when there is no acknowledgement, so an acknowledgement
            // takes precedence.
            var conflict = conflicts.FirstOrDefault(conflict =>
                conflict.Id == operation.Id
                && conflict.ServerItem?.Entity is not null
                && conflict.ServerItem.Entity == operation.EntityType);
            if (conflict is null)
            {
                account.Logger.LogWarning(
                    "dravaNor: Push acknowledgement missing. Operation={OperationId} Entity={Entity} Id={Id} BaseVersion={BaseVersion}",
                    operationId,
                    operation.EntityType,
                    operation.Id,
                    operation.Version);
                // A change with neither an acknowledgement nor a conflict is not passed to the
                // account in this run and blocks continuation.
                result = false;
                continue;
            }

            account.Logger.LogInformation(
                "dravaNor: Push conflict. Operation={OperationId} Entity={Entity} Id={Id} Change={Change} BaseVersion={BaseVersion} ServerVersion={ServerVersion} Reason={Reason}",
                operationId,
                operation.EntityType,
                operation.Id,
                operation.Operation,
                operation.Version,
                conflict.ServerVersion ?? conflict.ServerItem?.Version,
                conflict.Reason);

            // The server item is decrypted first, so both the convergence check and the conflict
            // handler receive it in decrypted form.
            var decryptedConflict = DecryptConflict(conflict);
            // When the server state already matches the local change, a synthesized confirmation
            // lets it be settled as accepted.
            if (DravaNorConflictConvergence.TryCreateConfirmation(operation, decryptedConflict, out var convergedConfirmation))
            {
                account.Logger.LogInformation(
                    "dravaNor: Conflict resolved by converged retry. Operation={OperationId} Entity={Entity} Id={Id}",
                    operationId,
                    operation.EntityType,
                    operation.Id);
                result &= account.ProcessAcceptedOperation(localSyncStateGeneration, change, convergedConfirmation);
                continue;
            }

            // Without a synchronizer the callback yields Retain, leaving the conflict pending.
            var processed = account.ProcessConflictOperation(
                localSyncStateGeneration,
                change,
                decryptedConflict,
                () => Synchronizer?.ProcessConflict(decryptedConflict, operation)
                      ?? EmSyncConflictProcessingResult.Retain);
            account.Logger.LogInformation(
                "dravaNor: Push conflict processed. Operation={OperationId} Entity={Entity} Id={Id} Result={Result}",
                operationId,
                operation.EntityType,
                operation.Id,
                processed);
            if (processed == EmSyncConflictProcessingResult.Retain)
            {
                outcome = "waiting for conflict resolution";
            }

            // Only a conflict reported as Resolved counts as settled; any other result stops
            // continuation.
            result &= processed == EmSyncConflictProcessingResult.Resolved;
        }

        return result;
    }

    /// <summary>
    /// Drops incoming items that also appear as conflict server items, because those are handled
    /// through conflict processing. Items lacking an id or entity are kept. Example: a conflict
    /// keyed (A, Template) removes incoming (A, Template) but keeps (A, Signature).
    /// </summary>
    private List<ChangedItem> DecryptResponseItems(
        List<ChangedItem>? items,
        List<ConflictRecord> conflicts)
    {
        if (items == null || items.Count == 0) { return []; }

        var conflictKeys = GetServerItemConflictKeys(conflicts);

        var changedItems = items
            .Where(item => item.Id is null
                || item.Entity is null
                || !conflictKeys.Contains((item.Id.Value, item.Entity.Value)))
            .ToList();

        var result = account.DecryptUserItemsRecoveringFailures(
            new SyncResponseFolder { Items = changedItems },
            operationId);
        // Items that failed to decrypt come back as incidents and are reported to the
        // synchronizer.
        foreach (var incident in result.Incidents)
        {
            Synchronizer?.HandleInvalidEntityIncident(incident);
        }

        return result.Items.Select(item => (ChangedItem)item).ToList();
    }

    private ConflictRecord DecryptConflict(ConflictRecord conflict)
    {
        // Deleted items and items without payload have nothing to decrypt and are returned
        // unchanged.
        if (conflict.ServerItem?.IsDeleted == true || string.IsNullOrWhiteSpace(conflict.ServerItem?.PayloadBase64))
        {
            return conflict;
        }

        var result = account.DecryptUserItemsRecoveringFailures(new SyncResponseFolder
        {
            Items =
            [
                conflict.ServerItem
            ]
        }, operationId);
        foreach (var incident in result.Incidents)
        {
            Synchronizer?.HandleInvalidEntityIncident(incident);
        }

        var decryptedServerItem = result.Items.FirstOrDefault();
        // If decryption produced no item, the conflict keeps its encrypted server item.
        if (decryptedServerItem is null) { return conflict; }

        // The conflict object is updated in place and returned as the same instance.
        conflict.ServerItem = decryptedServerItem;

        return conflict;
    }

    /// <summary>
    /// Builds (id, entity type) keys from conflicts that have both values; the set collapses
    /// duplicates.
    /// </summary>
    private static HashSet<(Guid Id, EntityType Entity)> GetServerItemConflictKeys(List<ConflictRecord> conflicts)
    {
        return conflicts
            .Where(conflict => conflict.Id is not null && conflict.ServerItem?.Entity is not null)
            .Select(conflict => (conflict.Id!.Value, conflict.ServerItem!.Entity!.Value))
            .ToHashSet();
    }

    /// <summary>
    /// Takes the larger of the server's global version (or the current cursor when it is absent)
    /// and the highest incoming item version, counting null item versions as 0. Example: global 40
    /// with items at 38 and 42 gives 42.
    /// </summary>
    private long GetLatestVersion(SyncChangesResponse response)
    {
        long latestVersion = response?.User?.GlobalVersion ?? account.DravaNorConfiguration.LatestVersion;
        var items = response?.User?.Items ?? [];

        if (items.Count == 0) { return latestVersion; }

        return Math.Max(latestVersion, items.Max(item => item.Version ?? 0));
    }

    private List<UpdateCommand> PrepareChanges()
    {
        if (changes.Count == 0) { return []; }

        // ToList runs inside the using block so that every payload is encrypted before the key is
        // disposed; a lazily evaluated Select would use the key after disposal.
        using (var symmetricKey = GetUserSymmetricKey())
        {
            return changes.Select(change => new UpdateCommand
            {
                Id = change.Operation.Id,
                Entity = change.Operation.EntityType,
                BaseVersion = change.Operation.Version,
                Operation = change.Operation.Operation,
                PayloadBase64 = GetEncryptedPayload(change.Operation, symmetricKey),
            }).ToList();
        }
    }

    private string GetEncryptedPayload(SyncOperation entity, UserSymmetricKey symmetricKey)
    {
        // An entity type without a case throws, so no request is built for a batch containing it.
        return entity.EntityType switch
        {
            EntityType.Settings => GetEncryptedSettings(entity, symmetricKey),
            EntityType.Account => GetEncryptedAccount(entity, symmetricKey),
            EntityType.QuickText => GetEncryptedQuickText(entity, symmetricKey),
            EntityType.Signature => GetEncryptedSignature(entity, symmetricKey),
            EntityType.Template => GetEncryptedTemplate(entity, symmetricKey),
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// Each per-type wrapper passes that type's associated-data constant, binding the ciphertext to
    /// its entity type.
    /// </summary>
    private string GetEncryptedSettings(SyncOperation entity, UserSymmetricKey symmetricKey)
    {
        return GetEncryptedValue(entity, symmetricKey, EncryptionConstants.SettingsAD);
    }

    private string GetEncryptedAccount(SyncOperation entity, UserSymmetricKey symmetricKey)
    {
        return GetEncryptedValue(entity, symmetricKey, EncryptionConstants.AccountAD);
    }

    private string GetEncryptedQuickText(SyncOperation entity, UserSymmetricKey symmetricKey)
    {
        return GetEncryptedValue(entity, symmetricKey, EncryptionConstants.QuickTextAD);
    }

    private string GetEncryptedSignature(SyncOperation entity, UserSymmetricKey symmetricKey)
    {
        return GetEncryptedValue(entity, symmetricKey, EncryptionConstants.SignatureAD);
    }

    private string GetEncryptedTemplate(SyncOperation entity, UserSymmetricKey symmetricKey)
    {
        return GetEncryptedValue(entity, symmetricKey, EncryptionConstants.TemplateAD);
    }

    private string GetEncryptedValue(SyncOperation entity, UserSymmetricKey symmetricKey, byte[] associatedData)
    {
        // Starting with an empty array keeps the finally block valid if GetBytes throws.
        byte[] plaintextBytes = [];

        try
        {
            plaintextBytes = Encoding.UTF8.GetBytes(entity.Value);
            var encryptedValue = crypto.Encrypt(plaintextBytes, symmetricKey, associatedData);
            return Convert.ToBase64String(encryptedValue);
        }
        finally
        {
            // The plaintext copy is wiped whether or not encryption succeeds.
            CryptographicOperations.ZeroMemory(plaintextBytes);
        }
    }
}
