/*
 * Manages per-account decisions that the server proposes: importing an account from the server, or
 * deleting a local account because the server deleted it. The records are stored on the current
 * sync account, and every read, claim and change of them happens under pendingAccountDecisionLock.
 * The queue methods create a record at revision 1, or raise the revision of an existing one, and
 * raise PendingAccountDecisionQueued only for new records. ResolvePendingAccountDecision validates
 * and claims a record against the caller's revision inside the lock, then applies the import or
 * delete outside it. A failed apply puts the record back to Pending with the error message. The
 * import path parses the account XML, rejects DravaNorAccountConfiguration payloads, renews
 * subaccount UIDs on collision, and then adds or updates the account through AccountManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Protocols.DravaNor;
using RenriVel.Storage.Data;
using RenriVel.Sync.Client.Generated.Models;
using Microsoft.Extensions.Logging;

namespace RenriVel.Sync;

public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
    /// <summary>
    /// Returns an empty result for any entity type and item list: no conflicts and null for the
    /// other three members.
    /// </summary>
    EmSyncEntityCatchUpApplyResult global::RenriVel.Sync.IEmSyncSynchronizer.ApplyEntityCatchUp(
        EntityType entityType,
        IReadOnlyList<ChangedItem> items) =>
        new(Array.Empty<EmSyncConflictInfo>(), null, null, null);
    /// <summary>
    /// Returns a plan for the given entity type that has no operations, a count of 0 and a false
    /// flag.
    /// </summary>
    EmSyncInvalidEntityRepairPlan global::RenriVel.Sync.IEmSyncSynchronizer.BuildInvalidEntityRepairPlan(EntityType entityType) =>
        new(entityType, Array.Empty<SyncOperation>(), 0, false);
    /// <summary>
    /// Reports 0 as the latest server version for every entity type.
    /// </summary>
    long global::RenriVel.Sync.IEmSyncSynchronizer.GetLatestKnownServerVersion(EntityType entityType) => 0;
    /// <summary>
    /// Returns without acting on the entity type, the resolution or the confirmDeletes flag.
    /// </summary>
    void global::RenriVel.Sync.IEmSyncSynchronizer.ResolveInvalidEntityIncident(
        EntityType entityType,
        EmSyncInvalidEntityResolution resolution,
        bool confirmDeletes)
    {
    }

    /// <summary>
    /// Resolves one decision in two phases. It validates and claims the record inside the lock,
    /// then finishes the decline or applies the accepted change outside it. expectedRevision works
    /// as an optimistic token: the caller must pass the revision it showed to the user, or the call
    /// returns false. The method returns true for a completed decline, or for an accept whose
    /// record was then removed. An exception while applying an accept is rethrown.
    /// </summary>
    private bool ResolvePendingAccountDecision(Guid requestId, long expectedRevision, bool accepted, CancellationToken cancellationToken)
    {
        // Checked before the lock is taken, so a call that is already cancelled claims nothing.
        cancellationToken.ThrowIfCancellationRequested();

        // Both records are captured inside the lock so the slow work after it can run without
        // holding the lock.
        EmSyncPendingAccountDecisionRecord? resolvedDecision = null;
        EmSyncPendingAccountDecisionRecord? deferredDecisionDeleteDecision = null;
        IEmSyncAccount syncAccount;

        using (pendingAccountDecisionLock.EnterScope())
        {
            // SyncAccount is read once, so every later step, including the catch block, uses this
            // same account even if the property changes.
            var currentSyncAccount = SyncAccount;
            if (currentSyncAccount == null)
            {
                logger.LogWarning("eM Sync: Cannot resolve pending account decision {RequestId} because no eM Sync account is available", requestId);
                return false;
            }
            syncAccount = currentSyncAccount;

            var pendingDecision = currentSyncAccount.GetPendingAccountDecision(requestId);
            if (pendingDecision == null)
            {
                logger.LogDebug("eM Sync: Pending account decision {RequestId} is no longer available", requestId);
                return false;
            }

            // Only Pending records can be resolved. A Declined record, or one in any other state,
            // makes the call return false.
            if (pendingDecision.State != EmSyncPendingAccountDecisionState.Pending)
            {
                logger.LogDebug("eM Sync: Pending account decision {RequestId} is already in state {State}", requestId, pendingDecision.State);
                return false;
            }

            // The revision comparison short-circuits, so the claim is tried only when the
            // revisions match. For example, a record at revision 3 with expectedRevision 2 returns
            // false without touching the store.
            if (pendingDecision.Revision != expectedRevision || !currentSyncAccount.TryClaimPendingAccountDecision(requestId, expectedRevision))
            {
                logger.LogDebug("eM Sync: Pending account decision {RequestId} revision {ExpectedRevision} is stale", requestId, expectedRevision);
                return false;
            }

            if (!accepted)
            {
                // The decline keeps request id, kind, account id, version and revision, but drops
                // the payload and names. The update succeeds only if the stored record still has
                // expectedRevision and the Pending state.
                var sanitizedDecision = CreateSanitizedAccountDecision(pendingDecision, EmSyncPendingAccountDecisionState.Declined, DateTime.UtcNow);
                if (!currentSyncAccount.TryUpdatePendingAccountDecision(sanitizedDecision, expectedRevision, EmSyncPendingAccountDecisionState.Pending))
                    return false;

                // Only a declined delete needs follow-up work. It is remembered here so that
                // KeepAccountLocalOnly runs after the lock is released.
                deferredDecisionDeleteDecision = pendingDecision.Kind == EmSyncPendingAccountDecisionKind.DeleteFromServer ? pendingDecision : null;
            }
            else
            {
                // This in-memory set stops two concurrent accepts of the same request. The finally
                // block below removes the id again on every outcome.
                if (!resolvingPendingAccountDecisions.Add(requestId))
                {
                    logger.LogDebug("eM Sync: Pending account decision {RequestId} is already being resolved", requestId);
                    return false;
                }

                // This copy is applied later and also restores the record on failure. It clears
                // any FailureDetail left by an earlier failed attempt.
                resolvedDecision = pendingDecision with
                {
                    UpdatedUtc = DateTime.UtcNow,
                    FailureDetail = null
                };
            }
        }

        if (!accepted)
        {
            // Runs outside the lock. For a declined import nothing else has to change locally.
            if (deferredDecisionDeleteDecision != null)
                KeepAccountLocalOnly(syncAccount, deferredDecisionDeleteDecision);
            logger.LogInformation("eM Sync: Account decision declined. Request={RequestId} Revision={Revision}", requestId, expectedRevision);
            return true;
        }

        try
        {
            // The lock was released after the first claim, so the state and revision are checked
            // and claimed again right before applying.
            if (!TryClaimAcceptedAccountDecision(syncAccount, requestId, expectedRevision))
                return false;

            logger.LogInformation("eM Sync: Account decision accepted. Request={RequestId} Revision={Revision}", requestId, expectedRevision);
            // May throw, for example on an invalid payload or an unknown kind. The catch block
            // below then returns the record to Pending.
            ApplyAcceptedPendingAccountDecision(resolvedDecision!, cancellationToken);
            // Counts as resolved if the record is deleted at expectedRevision in the Pending
            // state, or if no record for the request remains. It returns false when the record
            // still exists but has changed.
            var decisionUpdated = syncAccount.TryDeletePendingAccountDecision(
                resolvedDecision!.RequestId,
                expectedRevision,
                EmSyncPendingAccountDecisionState.Pending) ||
                syncAccount.GetPendingAccountDecision(requestId) == null;

            logger.LogInformation("eM Sync: Account decision resolution completed. Request={RequestId} Revision={Revision} Resolved={Resolved}", requestId, expectedRevision, decisionUpdated);
            return decisionUpdated;
        }
        catch (Exception ex)
        {
            // A cancellation is logged at Information level and any other error at Error level.
            // Both are rethrown.
            var level = ex is OperationCanceledException ? LogLevel.Information : LogLevel.Error;
            logger.Log(level, "eM Sync: Account decision resolution failed or cancelled. Request={RequestId} Revision={Revision} Error={Error}", requestId, expectedRevision, EmSyncLog.FormatException(ex));

            using (pendingAccountDecisionLock.EnterScope())
            {
                // Returns the record to Pending with the error message so it can be tried again.
                // The update only succeeds if the revision and Pending state still match, and its
                // result is ignored.
                var failedDecision = resolvedDecision! with
                {
                    State = EmSyncPendingAccountDecisionState.Pending,
                    UpdatedUtc = DateTime.UtcNow,
                    FailureDetail = ex.Message
                };
                syncAccount.TryUpdatePendingAccountDecision(failedDecision, expectedRevision, EmSyncPendingAccountDecisionState.Pending);
            }

            throw;
        }
        finally
        {
            // This is reached only on the accept path, after the id was added to the set, so the
            // removal balances that add whether the apply succeeded, failed or was cancelled.
            using (pendingAccountDecisionLock.EnterScope())
                resolvingPendingAccountDecisions.Remove(requestId);
        }
    }

    /// <summary>
    /// Under the lock, returns true only if the record still exists, is Pending, has
    /// expectedRevision, and TryClaimPendingAccountDecision succeeds.
    /// </summary>
    private bool TryClaimAcceptedAccountDecision(IEmSyncAccount syncAccount, Guid requestId, long expectedRevision)
    {
        using (pendingAccountDecisionLock.EnterScope())
        {
            var pendingDecision = syncAccount.GetPendingAccountDecision(requestId);
            return pendingDecision?.State == EmSyncPendingAccountDecisionState.Pending &&
                   pendingDecision.Revision == expectedRevision &&
                   syncAccount.TryClaimPendingAccountDecision(requestId, expectedRevision);
        }
    }

    /// <summary>
    /// Sends the decision to the import or delete handler by its kind. Any other kind throws
    /// ArgumentOutOfRangeException, which the resolver's catch turns back into a Pending record.
    /// </summary>
    private void ApplyAcceptedPendingAccountDecision(EmSyncPendingAccountDecisionRecord decision, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        switch (decision.Kind)
        {
            case EmSyncPendingAccountDecisionKind.ImportFromServer:
                ApplyAcceptedImportFromServer(decision);
                break;
            case EmSyncPendingAccountDecisionKind.DeleteFromServer:
                ApplyAcceptedDeleteFromServer(decision);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Checks the payload in order: not blank, parses to an account, and is not a
    /// DravaNorAccountConfiguration. Each failure throws InvalidOperationException, so the decision
    /// stays Pending with that message.
    /// </summary>
    private void ApplyAcceptedImportFromServer(EmSyncPendingAccountDecisionRecord decision)
    {
        if (string.IsNullOrWhiteSpace(decision.PayloadXml))
            throw new InvalidOperationException($"Pending import decision {decision.RequestId} does not contain an account payload.");

        var importedAccount = LoadAccountConfiguration(decision.PayloadXml);
        if (importedAccount == null)
            throw new InvalidOperationException($"Pending import decision {decision.RequestId} contains an invalid account payload.");

        if (importedAccount is DravaNorAccountConfiguration)
            throw new InvalidOperationException($"Pending import decision {decision.RequestId} tries to import an eM Sync account.");

        // The decision's Version becomes the account's SyncServerVersion.
        ImportAccountFromServer(importedAccount, decision.Version, "pending decision");
    }

    /// <summary>
    /// Finds the account by AccountId, falling back to ExistingConfigurationUid when that lookup
    /// returns null. A missing account makes the delete a no-op that still counts as success.
    /// </summary>
    private void ApplyAcceptedDeleteFromServer(EmSyncPendingAccountDecisionRecord decision)
    {
        var account = AccountManager.GetAccountById(decision.AccountId) ??
            (!string.IsNullOrWhiteSpace(decision.ExistingConfigurationUid) ? AccountManager.GetAccountById(decision.ExistingConfigurationUid!) : null);

        if (account == null)
        {
            logger.LogDebug("eM Sync: Pending account delete became a no-op because account {AccountId} is already missing", decision.AccountId);
            return;
        }

        // Removes the account together with its stored data, then drops it from the sync list.
        AccountManager.Remove(account.Configuration, removeStoredData: true);
        RemoveAccountFromSyncList(account.Configuration);
        logger.LogDebug("eM Sync: Deleted account from pending decision: {AccountId} v{Version}", account.Configuration.ConfigurationUID, decision.Version);
    }

    /// <summary>
    /// Returns true only when a new Pending import record is stored. A newer version for an
    /// existing import record updates that record and returns false without raising the event. For
    /// example, with a record at version 5 and revision 2, version 7 moves it to version 7 and
    /// revision 3, while version 5 or lower is ignored.
    /// </summary>
    private bool QueueImportAccountFromServerDecision(IAccountConfiguration configuration, long version, string payloadXml)
    {
        // A DravaNorAccountConfiguration is never queued for import.
        if (configuration is DravaNorAccountConfiguration)
        {
            logger.LogWarning("eM Sync: Tried to import eM Sync account from server");
            return false;
        }

        EmSyncPendingAccountDecisionInfo? queuedInfo = null;

        using (pendingAccountDecisionLock.EnterScope())
        {
            var syncAccount = SyncAccount;
            if (syncAccount == null)
            {
                logger.LogWarning("eM Sync: Cannot queue pending import for account {AccountId} because no eM Sync account is available", configuration.ConfigurationUID);
                return false;
            }

            // Takes the latest decision for this account id in any state, so declined records are
            // found too.
            var existingDecision = syncAccount.GetLatestAccountDecisionByAccountId(configuration.ConfigurationUID);
            if (existingDecision != null)
            {
                if (existingDecision.Kind == EmSyncPendingAccountDecisionKind.ImportFromServer)
                {
                    if (version <= existingDecision.Version)
                        return false;

                    // A declined decision stays declined and keeps no account data; any other
                    // decision takes over the newer server version and payload.
                    var updatedDecision = existingDecision.State == EmSyncPendingAccountDecisionState.Declined
                        ? CreateSanitizedAccountDecision(existingDecision with { Version = version, Revision = existingDecision.Revision + 1 }, EmSyncPendingAccountDecisionState.Declined, DateTime.UtcNow)
                        : existingDecision with
                        {
                            AccountName = configuration.AccountName,
                            ProtocolName = configuration.ProtocolName ?? string.Empty,
                            Version = version,
                            Revision = existingDecision.Revision + 1,
                            PayloadXml = payloadXml,
                            UpdatedUtc = DateTime.UtcNow,
                            FailureDetail = null
                        };

                    // A conditional update against the old revision and state. Its result is
                    // ignored, and the method returns false either way.
                    syncAccount.TryUpdatePendingAccountDecision(updatedDecision, existingDecision.Revision, existingDecision.State);
                    return false;
                }

                // A decision of the other kind is replaced by the new one.
                if (!syncAccount.TryDeletePendingAccountDecision(existingDecision.RequestId, existingDecision.Revision, existingDecision.State))
                    return false;
            }

            // A new record starts at revision 1 with a fresh version-7 GUID, which is
            // time-ordered, as its request id.
            var now = DateTime.UtcNow;
            var importDecision = new EmSyncPendingAccountDecisionRecord
            {
                RequestId = Guid.CreateVersion7(),
                Kind = EmSyncPendingAccountDecisionKind.ImportFromServer,
                State = EmSyncPendingAccountDecisionState.Pending,
                AccountId = configuration.ConfigurationUID,
                AccountName = configuration.AccountName,
                ProtocolName = configuration.ProtocolName ?? string.Empty,
                Version = version,
                Revision = 1,
                PayloadXml = payloadXml,
                CreatedUtc = now,
                UpdatedUtc = now
            };
            syncAccount.StorePendingAccountDecision(importDecision);

            // The info is taken inside the lock, but logging and the event happen after it, so
            // event handlers run without the lock held.
            queuedInfo = importDecision.ToInfo();
        }

        if (queuedInfo != null)
        {
            logger.LogInformation(
                "eM Sync: Account decision queued. Account={AccountId} Request={RequestId} Revision={Revision} Kind={Kind} Version={Version}",
                queuedInfo.AccountId, queuedInfo.RequestId, queuedInfo.Revision, queuedInfo.Kind, queuedInfo.Version);
            PendingAccountDecisionQueued?.Invoke(this, new EmSyncPendingAccountDecisionInfoEventArgs(queuedInfo));
        }

        return queuedInfo != null;
    }

    /// <summary>
    /// Works like the import queue, but for a local account the server deleted.
    /// ExistingConfigurationUid is stored so ApplyAcceptedDeleteFromServer can fall back to it when
    /// looking up the account.
    /// </summary>
    private bool QueueDeleteAccountFromServerDecision(IAccount existingAccount, long version)
    {
        if (existingAccount.Configuration is DravaNorAccountConfiguration)
        {
            logger.LogWarning("eM Sync: Tried to delete eM Sync account from server");
            return false;
        }

        EmSyncPendingAccountDecisionInfo? queuedInfo = null;

        using (pendingAccountDecisionLock.EnterScope())
        {
            var syncAccount = SyncAccount;
            if (syncAccount == null)
            {
                logger.LogWarning("eM Sync: Cannot queue pending delete for account {AccountId} because no eM Sync account is available", existingAccount.Configuration.ConfigurationUID);
                return false;
            }

            var existingDecision = syncAccount.GetLatestAccountDecisionByAccountId(existingAccount.Configuration.ConfigurationUID);
            if (existingDecision != null)
            {
                if (existingDecision.Kind == EmSyncPendingAccountDecisionKind.DeleteFromServer)
                {
                    // Only a strictly newer server version changes an existing delete record. An
                    // equal or older one is ignored.
                    if (version <= existingDecision.Version)
                        return false;

                    // A declined decision stays declined and keeps no account data; any other
                    // decision takes over the newer server version.
                    var updatedDecision = existingDecision.State == EmSyncPendingAccountDecisionState.Declined
                        ? CreateSanitizedAccountDecision(existingDecision with { Version = version, Revision = existingDecision.Revision + 1 }, EmSyncPendingAccountDecisionState.Declined, DateTime.UtcNow)
                        : existingDecision with
                        {
                            AccountName = existingAccount.Configuration.AccountName,
                            ProtocolName = existingAccount.Configuration.ProtocolName ?? string.Empty,
                            Version = version,
                            Revision = existingDecision.Revision + 1,
                            ExistingConfigurationUid = existingAccount.Configuration.ConfigurationUID,
                            UpdatedUtc = DateTime.UtcNow,
                            FailureDetail = null
                        };

                    syncAccount.TryUpdatePendingAccountDecision(updatedDecision, existingDecision.Revision, existingDecision.State);
                    return false;
                }

                // A decision of the other kind is replaced by the new one.
                if (!syncAccount.TryDeletePendingAccountDecision(existingDecision.RequestId, existingDecision.Revision, existingDecision.State))
                    return false;
            }

            // This record carries no payload. The local account is still present and is deleted
            // only if the user accepts.
            var now = DateTime.UtcNow;
            var deleteDecision = new EmSyncPendingAccountDecisionRecord
            {
                RequestId = Guid.CreateVersion7(),
                Kind = EmSyncPendingAccountDecisionKind.DeleteFromServer,
                State = EmSyncPendingAccountDecisionState.Pending,
                AccountId = existingAccount.Configuration.ConfigurationUID,
                AccountName = existingAccount.Configuration.AccountName,
                ProtocolName = existingAccount.Configuration.ProtocolName ?? string.Empty,
                Version = version,
                Revision = 1,
                CreatedUtc = now,
                UpdatedUtc = now,
                ExistingConfigurationUid = existingAccount.Configuration.ConfigurationUID
            };
            syncAccount.StorePendingAccountDecision(deleteDecision);

            queuedInfo = deleteDecision.ToInfo();
        }

        if (queuedInfo != null)
        {
            logger.LogInformation(
                "eM Sync: Account decision queued. Account={AccountId} Request={RequestId} Revision={Revision} Kind={Kind} Version={Version}",
                queuedInfo.AccountId, queuedInfo.RequestId, queuedInfo.Revision, queuedInfo.Kind, queuedInfo.Version);
            PendingAccountDecisionQueued?.Invoke(this, new EmSyncPendingAccountDecisionInfoEventArgs(queuedInfo));
        }

        return queuedInfo != null;
    }

    /// <summary>
    /// Removes the latest decision for the account, whatever its kind or state. It returns false
    /// when there is no sync account, no decision, or the conditional delete fails against the
    /// revision and state just read.
    /// </summary>
    private bool TrySupersedeAccountDecision(string accountId)
    {
        using (pendingAccountDecisionLock.EnterScope())
        {
            var syncAccount = SyncAccount;
            var existingDecision = syncAccount?.GetLatestAccountDecisionByAccountId(accountId);
            if (existingDecision == null)
                return false;

            var removed = syncAccount!.TryDeletePendingAccountDecision(
                existingDecision.RequestId,
                existingDecision.Revision,
                existingDecision.State);
            logger.LogDebug(
                "eM Sync: Account decision supersession. Account={AccountId} Request={RequestId} Revision={Revision} Superseded={Superseded}",
                accountId, existingDecision.RequestId, existingDecision.Revision, removed);
            return removed;
        }
    }

    /// <summary>
    /// True only when a sync account exists and holds a Pending delete-from-server record for this
    /// configuration's UID.
    /// </summary>
    public bool HasPendingDeleteFromServerDecision(IAccountConfiguration configuration)
    {
        using (pendingAccountDecisionLock.EnterScope())
        {
            var syncAccount = SyncAccount;
            return syncAccount != null && GetPendingDeleteFromServerDecision(syncAccount, configuration) != null;
        }
    }

    /// <summary>
    /// Deletes a Pending delete-from-server record without running the delete, and returns true
    /// only when that record was removed.
    /// </summary>
    private bool TryAcceptPendingDeleteFromServerDecision(IAccountConfiguration configuration)
    {
        using (pendingAccountDecisionLock.EnterScope())
        {
            var syncAccount = SyncAccount;
            if (syncAccount == null)
                return false;

            var pendingDelete = GetPendingDeleteFromServerDecision(syncAccount, configuration);
            if (pendingDelete == null)
                return false;

            if (!syncAccount.TryDeletePendingAccountDecision(
                    pendingDelete.RequestId,
                    pendingDelete.Revision,
                    EmSyncPendingAccountDecisionState.Pending))
            {
                return false;
            }

            logger.LogDebug("eM Sync: Accepted pending server delete decision for locally removed account {AccountId}", configuration.ConfigurationUID);
            return true;
        }
    }

    /// <summary>
    /// Uses GetPendingAccountDecisionByAccountId, then returns null unless the record is both the
    /// delete kind and Pending.
    /// </summary>
    private static EmSyncPendingAccountDecisionRecord? GetPendingDeleteFromServerDecision(IEmSyncAccount syncAccount, IAccountConfiguration configuration)
    {
        var decision = syncAccount.GetPendingAccountDecisionByAccountId(configuration.ConfigurationUID);
        if (decision == null || decision.Kind != EmSyncPendingAccountDecisionKind.DeleteFromServer || decision.State != EmSyncPendingAccountDecisionState.Pending)
            return null;

        return decision;
    }

    /// <summary>
    /// Returns a copy of the decision with the given state and without the account name,
    /// protocol, payload, existing configuration UID and failure detail.
    /// </summary>
    private static EmSyncPendingAccountDecisionRecord CreateSanitizedAccountDecision(
        EmSyncPendingAccountDecisionRecord decision,
        EmSyncPendingAccountDecisionState state,
        DateTime updatedUtc)
    {
        // The with expression keeps every member not listed here, so RequestId, Kind, AccountId,
        // Version, Revision and CreatedUtc carry over.
        return decision with
        {
            State = state,
            AccountName = string.Empty,
            ProtocolName = string.Empty,
            PayloadXml = null,
            UpdatedUtc = updatedUtc,
            ExistingConfigurationUid = null,
            FailureDetail = null
        };
    }

    /// <summary>
    /// Takes the two locks one after the other, never nested, to clear the in-flight accept ids and
    /// the conflict collections.
    /// </summary>
    private void ResetPendingAccountDecisionStateOnLogout()
    {
        using (pendingAccountDecisionLock.EnterScope())
            resolvingPendingAccountDecisions.Clear();

        using (conflictLock.EnterScope())
        {
            resolvingConflicts.Clear();
            currentConflicts.Clear();
        }

        // The persisted pending decisions are kept; only the in-memory state is cleared.

        logger.LogDebug("eM Sync: Cleared in-memory eM Sync decision state during logout");
    }

    /// <summary>
    /// Compares case-insensitively. It is false when there is no sync account or its UID is blank.
    /// </summary>
    private bool IsCurrentSyncAccountId(string accountId)
    {
        var syncAccountId = SyncAccount?.Configuration.ConfigurationUID;
        return !string.IsNullOrWhiteSpace(syncAccountId)
            && string.Equals(syncAccountId, accountId, StringComparison.OrdinalIgnoreCase);
    }

    private bool ShouldIgnoreServerAccountImport(IAccountConfiguration importedAccount)
    {
        // If the server sends an eM Sync account or the current eM Sync account's UID, the import is ignored.
        return importedAccount is DravaNorAccountConfiguration || IsCurrentSyncAccountId(importedAccount.ConfigurationUID);
    }

    /// <summary>
    /// Returns null when the XML does not load or has no root element. Otherwise it takes only the
    /// first account from the importer's result.
    /// </summary>
    private IAccountConfiguration? LoadAccountConfiguration(string xml)
    {
        var xmlDoc = LoadXml(xml);
        if (xmlDoc?.DocumentElement is null)
            return null;

        var preparedXmlDoc = PrepareAccountImportXml(xmlDoc);
        var importResult = SettingsImporter.Import(preparedXmlDoc.DocumentElement!, null, DataSource.EmSync);
        var importedAccount = importResult.Accounts?.FirstOrDefault();
        if (importedAccount is not null)
            importedAccount.EmSyncPayloadFormatVersion = TryGetPayloadFormatVersion(EntityType.Account, preparedXmlDoc);

        return importedAccount;
    }

    /// <summary>
    /// An InvalidOperationException from GetPayloadFormatVersion becomes null. Any other exception
    /// propagates.
    /// </summary>
    private static int? TryGetPayloadFormatVersion(EntityType entityType, XmlDocument document)
    {
        try
        {
            return GetPayloadFormatVersion(entityType, document);
        }
        catch (InvalidOperationException)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the same document it receives, without changes.
    /// </summary>
    private XmlDocument PrepareAccountImportXml(XmlDocument xmlDoc)
    {
        return xmlDoc;
    }

    /// <summary>
    /// Imports the first account from an already parsed document, without setting the payload
    /// format version.
    /// </summary>
    private IAccountConfiguration? ImportAccountConfiguration(XmlDocument xmlDoc)
    {
        var importResult = SettingsImporter.Import(xmlDoc.DocumentElement!, null, DataSource.EmSync);
        return importResult.Accounts?.FirstOrDefault();
    }

    /// <summary>
    /// Reports a collision only when the root UID is new locally but a nested subaccount UID
    /// already exists. For example, a new root R with subaccount S collides if S already belongs to
    /// some local account.
    /// </summary>
    private bool HasAccountUidCollision(IAccountConfiguration importedAccount)
    {
        var existingAccountUids = AccountManager.AllAccounts
            .Select(account => account.Configuration.ConfigurationUID)
            .ToHashSet(StringComparer.OrdinalIgnoreCase);

        // An existing account with the same root UID is the same account, not a collision.
        if (existingAccountUids.Contains(importedAccount.ConfigurationUID))
            return false;

        // The enumeration includes the root, but the root was just found to be absent, so only
        // subaccounts can match. Blank UIDs are skipped.
        return GetAllNestedAccountConfigurations(importedAccount)
            .Any(account =>
                !string.IsNullOrWhiteSpace(account.ConfigurationUID) &&
                existingAccountUids.Contains(account.ConfigurationUID));
    }

    /// <summary>
    /// Walks the tree depth-first, returning each parent before its children.
    /// </summary>
    private static IEnumerable<IAccountConfiguration> GetAllNestedAccountConfigurations(IAccountConfiguration accountConfiguration)
    {
        yield return accountConfiguration;

        if (accountConfiguration is not IBindingAccountConfiguration bindingConfiguration)
            yield break;

        foreach (var subaccountConfiguration in bindingConfiguration.AccountConfigurations)
        {
            foreach (var nestedAccountConfiguration in GetAllNestedAccountConfigurations(subaccountConfiguration))
                yield return nestedAccountConfiguration;
        }
    }

    /// <summary>
    /// Renews UIDs only on a collision, and only below the root. The root UID stays the same, so
    /// ImportAccountFromServer still finds an existing account by it.
    /// </summary>
    private void PrepareAccountConfigurationForImport(IAccountConfiguration importedAccount)
    {
        if (!HasAccountUidCollision(importedAccount))
            return;

        RegenerateSubaccountConfigurationUids(importedAccount);
    }

    /// <summary>
    /// Gives every subaccount at every depth a new version-7 GUID and relinks each bindable
    /// subaccount to its parent's UID.
    /// </summary>
    private static void RegenerateSubaccountConfigurationUids(IAccountConfiguration parentConfiguration)
    {
        if (parentConfiguration is not IBindingAccountConfiguration bindingConfiguration)
            return;

        foreach (var subaccountConfiguration in bindingConfiguration.AccountConfigurations)
        {
            // Set before the recursion below, so deeper subaccounts bind to this subaccount's new
            // UID.
            subaccountConfiguration.ConfigurationUID = Guid.CreateVersion7().ToString();

            if (subaccountConfiguration is IBindableAccountConfiguration bindableConfiguration)
                bindableConfiguration.BindingConfigurationUID = parentConfiguration.ConfigurationUID;

            RegenerateSubaccountConfigurationUids(subaccountConfiguration);
        }
    }

    /// <summary>
    /// Returns null for a blank value, a payload that does not parse, a
    /// DravaNorAccountConfiguration, or the current sync account's own UID. A missing item version
    /// becomes 0.
    /// </summary>
    private IEmSyncSynchronizer.CollectedAccountImport? CreateServerAccountImport(DravaNorDecryptedChangedItem item)
    {
        if (string.IsNullOrWhiteSpace(item.DecryptedValue))
            return null;

        var importedAccount = LoadAccountConfiguration(item.DecryptedValue);
        if (importedAccount == null || ShouldIgnoreServerAccountImport(importedAccount))
            return null;

        importedAccount.SyncServerVersion = item.Version.GetValueOrDefault();
        importedAccount.IsModifiedOnClient = false;
        return new IEmSyncSynchronizer.CollectedAccountImport(importedAccount, item.Version.GetValueOrDefault(), item.DecryptedValue);
    }

    /// <summary>
    /// Falls back to ToString, then to an empty string, when the account name is blank.
    /// </summary>
    private static string GetAccountSortName(IAccountConfiguration account)
    {
        if (!string.IsNullOrWhiteSpace(account.AccountName))
            return account.AccountName;
        return account.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Prepares UIDs and marks the configuration as matching the server version. It then adds a new
    /// account, or updates the existing account with the same root UID.
    /// </summary>
    private void ImportAccountFromServer(IAccountConfiguration importedAccount, long version, string source)
    {
        if (importedAccount is DravaNorAccountConfiguration)
            throw new InvalidOperationException($"Cannot import an eM Sync account from {source}.");

        PrepareAccountConfigurationForImport(importedAccount);
        importedAccount.SyncServerVersion = version;
        importedAccount.IsModifiedOnClient = false;

        var existingAccount = AccountManager.GetAccountById(importedAccount.ConfigurationUID);
        if (existingAccount == null)
        {
            // A null result means AccountManager rejected the account. In that case it is not
            // added to the sync list.
            var account = AccountManager.Add(importedAccount, "eM Sync");
            if (account == null)
            {
                logger.LogWarning("eM Sync: Account manager rejected account import from {Source}: {AccountId}", source, importedAccount.ConfigurationUID);
                return;
            }
            AddAccountToSyncList(account.Configuration);
            logger.LogDebug("eM Sync: Imported account from {Source}: {AccountId} v{Version}", source, importedAccount.ConfigurationUID, version);
            return;
        }

        // The update may be skipped when the account has local edits, but the account is still
        // added to the sync list.
        UpdateAccountConfiguration(existingAccount, importedAccount, version);
        AddAccountToSyncList(existingAccount.Configuration);
        logger.LogDebug("eM Sync: Applied account import from {Source} to existing account: {AccountId} v{Version}", source, existingAccount.Configuration.ConfigurationUID, version);
    }

    /// <summary>
    /// Returns without changes when the account has local edits, unless overwriteLocalChanges is
    /// true. Otherwise it copies credentials when they differ, the email address for two
    /// BindingAccountConfiguration instances, the name, the version and the format version, then
    /// clears IsModifiedOnClient.
    /// </summary>
    private void UpdateAccountConfiguration(IAccount existingAccount, IAccountConfiguration newConfig, long newVersion, bool overwriteLocalChanges = false)
    {
        var existingConfig = existingAccount.Configuration;
        if (existingConfig.IsModifiedOnClient && !overwriteLocalChanges)
            return;

        if (HasAnyCredentialsModifications(existingAccount.Configuration, newConfig))
            existingAccount.UpdateCredentialsAndRestoreOnlineState(newConfig);

        // This checks the concrete BindingAccountConfiguration type, not the binding interface
        // used elsewhere in this class.
        if (existingConfig is BindingAccountConfiguration bindingConfig
            && newConfig is BindingAccountConfiguration newBindingConfig)
        {
            bindingConfig.EmailAddress = newBindingConfig.EmailAddress;
        }

        existingAccount.Configuration.AccountName = newConfig.AccountName;
        existingAccount.Configuration.SyncServerVersion = newVersion;
        existingAccount.Configuration.EmSyncPayloadFormatVersion = newConfig.EmSyncPayloadFormatVersion;
        existingAccount.Configuration.IsModifiedOnClient = false;
    }

    /// <summary>
    /// Compares the root credentials with !=, using whatever equality the credentials type defines.
    /// For binding configurations it then compares subaccounts matched by exact UID. A new
    /// subaccount with no match is not counted. For example, old {A:c1} against new {A:c2, B:c3} is
    /// true because of A, while new {B:c3} alone is false.
    /// </summary>
    private bool HasAnyCredentialsModifications(IAccountConfiguration existingAccountConfiguration, IAccountConfiguration newConfig)
    {
        if (existingAccountConfiguration.Credentials != newConfig.Credentials)
            return true;

        if (existingAccountConfiguration is IBindingAccountConfiguration existingBindingConfiguration &&
            newConfig is IBindingAccountConfiguration newBindingConfiguration)
        {
            return newBindingConfiguration.AccountConfigurations.Any(newSubaccountConfiguration =>
            {
               var existingSubAccountConfiguration = existingBindingConfiguration.AccountConfigurations.FirstOrDefault(existingConfiguration => existingConfiguration.ConfigurationUID == newSubaccountConfiguration.ConfigurationUID);

               return existingSubAccountConfiguration is not null && existingSubAccountConfiguration.Credentials != newSubaccountConfiguration.Credentials;
            });
        }

        return false;
    }
}
