/*
 * Handles three jobs for the eM Sync synchronizer: keeping the sync account's list of account
 * GUIDs up to date, logging settings differences between local and server values, and managing
 * conflicts. ProcessConflict takes a conflict record, first diverts server payloads that fail
 * validation, then sends it to a handler by entity type. Settings and account conflicts are queued
 * in currentConflicts, keyed by entity type and id, and announced through EmSyncConflictQueued.
 * ResolveConflict later finds a queued record by its request id and applies the server or local
 * choice through the sync account. It then removes the record and either resumes or continues
 * synchronization. currentConflicts and resolvingConflicts are read and changed only inside
 * conflictLock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Protocols.DravaNor;
using RenriVel.Settings.Schema;
using RenriVel.Sync.Client.Generated.Models;
using Microsoft.Extensions.Logging;

namespace RenriVel.Sync
{
    /// <summary>
    /// Performs eM Sync delta synchronization.
    /// </summary>
    public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
    {
        /// <summary>
        /// Add account to synchronisation list.
        /// </summary>
        /// <param name="newAcc">The new account.</param>
        private bool AddAccountToSyncList(IAccountConfiguration newAcc)
        {
            // Without a DravaNor sync account there is no list to update, and the method still
            // returns true. Only an unparsable UID makes it return false.
            if (AccountManager.SyncAccount?.Configuration is not DravaNorAccountConfiguration config)
            {
                return true;
            }

            // The list holds GUIDs, so a configuration UID that does not parse as one cannot be
            // added.
            if (!Guid.TryParse(newAcc.ConfigurationUID, out var accountGuid))
            {
                logger.LogWarning("eM Sync: Skipped adding account to eM Sync account list because its configuration UID is not a GUID");
                return false;
            }

            // The updater returns null rather than a new list when the GUID is already present, so
            // this method never adds a duplicate entry.
            config.UpdateAccountsToSync(current =>
            {
                if (current.Contains(accountGuid))
                {
                    return null;
                }

                // Builds a new list instead of changing the current one. For example, current [A,
                // B] gives [A, B, N].
                var syncAccounts = new List<Guid>(current.Count + 1);
                syncAccounts.AddRange(current);
                syncAccounts.Add(accountGuid);

                return syncAccounts;
            });

            return true;
        }

        /// <summary>
        /// Remove account from synchronisation list.
        /// </summary>
        /// <param name="acc">The account.</param>
        private void RemoveAccountFromSyncList(IAccountConfiguration acc)
        {
            // Like adding, removal is skipped silently when no DravaNor sync account is
            // configured.
            if (AccountManager.SyncAccount?.Configuration is not DravaNorAccountConfiguration config)
            {
                return;
            }

            if (!Guid.TryParse(acc.ConfigurationUID, out var accountGuid))
            {
                logger.LogWarning("eM Sync: Skipped removing account from eM Sync account list because its configuration UID is not a GUID");
                return;
            }

            // Drops every occurrence of the GUID and always returns a new list, even when the GUID
            // was absent. For example, [A, B, A] with A removed gives [B].
            config.UpdateAccountsToSync(current =>
                current.Where(id => id != accountGuid).ToList());
        }

        /// <summary>
        /// The DravaNor sync account configuration itself is never offered for server deletion. An
        /// existing pending decision also suppresses a second prompt, so only other accounts
        /// without one reach the Yes/No question.
        /// </summary>
        public bool ShouldDeleteAccountFromServer(IAccountConfiguration configuration)
        {
            if (configuration is DravaNorAccountConfiguration)
                return false;

            if (HasPendingDeleteFromServerDecision(configuration))
            {
                logger.LogDebug("eM Sync: Skipping server delete prompt for account {AccountId} because a pending server delete decision already exists", configuration.ConfigurationUID);
                return false;
            }

            return ShouldConfirmAccountAction(
                configuration,
                Protocols.Resources.Protocols.EmSync.Title,
                Protocols.Resources.Protocols.EmSync.SyncAccountDescription,
                Protocols.Resources.Protocols.EmSync.DeleteAccountFromServerPrompt);
        }

        /// <summary>
        /// Only an explicit Yes returns true. A null configuration, a null prompt result or a
        /// NotImplementedException from the interaction controller all give false. The detail text
        /// is a format string that receives the account name.
        /// </summary>
        private bool ShouldConfirmAccountAction(IAccountConfiguration? configuration, string title, string description, string detail)
        {
            if (configuration == null)
                return false;

            try
            {
                var yesChoice = new PromptChoice<bool>(Protocols.Resources.Protocols.Common.Yes, new PromptResult<bool>(true));
                var noChoice = new PromptChoice<bool>(Protocols.Resources.Protocols.Common.No, new PromptResult<bool>(false));
                var body = string.Format(detail, configuration.AccountName);
                // noChoice is passed as the default choice, so a prompt that is dismissed falls
                // back to No.
                var result = interactionController.Value.Prompt<bool>(
                    title,
                    description,
                    body,
                    [yesChoice, noChoice],
                    noChoice,
                    CancellationToken.None);

                return result?.Value ?? false;
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares only eM Sync setting keys present on both sides, so a key that exists only
        /// locally or only on the server is never reported. Values are normalized to strings,
        /// sorted by key, equal pairs dropped and redacted keys masked on both sides. For example,
        /// a boolean-typed local "1" against server true normalizes to "true" on both sides and is
        /// not listed.
        /// </summary>
        private IReadOnlyList<SettingsDifference> GetSettingsDifferences(IReadOnlyDictionary<string, object> serverSettings)
        {
            // Local null values become an empty string here, while server null values stay null
            // and are later shown as <missing>.
            var localSettings = Settings.GetAllValues(false)
                .Where(setting => GeneralSettings.IsEmSyncSettingKey(setting.Key))
                .ToDictionary(setting => setting.Key, setting => setting.Value ?? string.Empty, StringComparer.Ordinal);
            var relevantServerSettings = serverSettings
                .Where(setting => GeneralSettings.IsEmSyncSettingKey(setting.Key))
                .ToDictionary(setting => setting.Key, setting => setting.Value, StringComparer.Ordinal);

            return localSettings.Keys
                .Intersect(relevantServerSettings.Keys, StringComparer.Ordinal)
                .OrderBy(key => key, StringComparer.Ordinal)
                .Select(key => new SettingsDifference(
                    key,
                    NormalizeSettingValue(key, localSettings[key]),
                    NormalizeSettingValue(key, relevantServerSettings[key])))
                .Where(difference => !StringComparer.Ordinal.Equals(difference.LocalValue, difference.ServerValue))
                .Select(difference => RedactedSettingKeys.Contains(difference.Key)
                    ? difference with { LocalValue = "**REDACTED**", ServerValue = "**REDACTED**" }
                    : difference)
                .ToList();
        }

        private void LogSettingsDifferences(string context, IReadOnlyDictionary<string, object> serverSettings)
        {
            // Checked first because building the difference list enumerates every setting, which
            // is wasted work when debug output is off.
            if (!logger.IsEnabled(LogLevel.Debug))
                return;

            var differences = GetSettingsDifferences(serverSettings);

            logger.LogDebug(
                "eM Sync Settings conflict comparison for {Context}: {DifferenceCount} differing keys: {Differences}",
                context,
                differences.Count,
                string.Join(", ", differences.Select(difference => $"{difference.Key} (local={FormatSettingValue(difference.LocalValue)}, server={FormatSettingValue(difference.ServerValue)})")));
        }

        /// <summary>
        /// Uses the invariant culture so comparisons do not depend on the machine's locale. For
        /// example, the double 1.5 becomes "1.5" and never "1,5". Booleans always become lowercase
        /// "true" or "false".
        /// </summary>
        private static string? NormalizeSettingValue(string key, object value)
        {
            var normalized = value switch
            {
                null => null,
                bool boolValue => boolValue ? "true" : "false",
                IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString()
            };

            // For keys typed core:boolType, "1" and "0" are mapped to words and other text is
            // lowercased, so "True" and true compare equal.
            if (normalized != null && GeneralSettings.GetSettingValueType(key) == "core:boolType")
            {
                normalized = normalized switch
                {
                    "1" => "true",
                    "0" => "false",
                    _ => normalized.ToLowerInvariant()
                };
            }

            return normalized;
        }

        private static string FormatSettingValue(string? value)
        {
            // An empty string is shown as '' and a null as <missing>, which keeps the two cases
            // apart in the log.
            return value == null ? "<missing>" : $"'{value}'";
        }

        public IReadOnlyList<EmSyncConflictInfo> GetCurrentConflicts()
        {
            // Returns a copied list built under the lock, so callers can enumerate it while
            // conflicts are added or removed.
            using (conflictLock.EnterScope())
            {
                return currentConflicts.Values.Select(conflict => conflict.Info).ToList();
            }
        }

        public Task ResolveConflictAsync(Guid requestId, EmSyncConflictResolution resolution, CancellationToken cancellationToken = default)
        {
            // Runs synchronously on the caller's thread, so any exception is thrown from this call
            // itself and not stored in the returned task.
            ResolveConflict(requestId, resolution, cancellationToken);

            return Task.CompletedTask;
        }
        public EmSyncConflictProcessingResult ProcessConflict(ConflictRecord conflict)
        {
            return ProcessConflict(conflict, null);
        }

        public EmSyncConflictProcessingResult ProcessConflict(ConflictRecord conflict, SyncOperation? localOperation)
        {
            // The entity type comes from the server item first and from the local operation
            // second. When both are absent, the switch below falls through to Retain.
            var entityType = conflict.ServerItem?.Entity ?? localOperation?.EntityType;

            logger.LogInformation(
                "eM Sync: Processing conflict. Entity={Entity} Id={Id} Change={Change} Reason={Reason} BaseVersion={BaseVersion} ServerVersion={ServerVersion}",
                entityType,
                conflict.Id,
                localOperation?.Operation ?? conflict.Operation,
                conflict.Reason,
                localOperation?.Version,
                conflict.ServerVersion ?? conflict.ServerItem?.Version);

            // Invalid conflicts are handled before dispatching by entity type. An unknown or
            // missing entity type returns Retain.
            if (entityType.HasValue && TryHandleInvalidConflict(entityType.Value, conflict))
            {
                return EmSyncConflictProcessingResult.Resolved;
            }

            // Snippet, Signature and QuickText conflicts share one handler and the Snippets store.
            return entityType switch
            {
                EntityType.Snippet or EntityType.Signature or EntityType.QuickText => ProcessSnippetConflict(Snippets, conflict, localOperation),
                EntityType.Template => ProcessTemplateConflict(Templates, conflict, localOperation),
                EntityType.Account => ProcessAccountConflict(conflict, localOperation),
                EntityType.Settings => ProcessSettingsConflict(conflict, localOperation),
                _ => EmSyncConflictProcessingResult.Retain
            };
        }

        /// <summary>
        /// A conflict whose server item carries a payload that fails validation is not shown to
        /// the user: an invalid payload is quarantined and an unsupported one recorded, and true
        /// is returned. Settings check their own payload in ProcessSettingsConflict.
        /// </summary>
        private bool TryHandleInvalidConflict(EntityType entityType, ConflictRecord conflict)
        {
            // Returns false for settings, for server items that are not decrypted DravaNor items,
            // for deletions and for payloads that validate. Only a payload that fails validation
            // gets past this check.
            if (entityType == EntityType.Settings
                || conflict.ServerItem is not DravaNorDecryptedChangedItem serverItem
                || serverItem.IsDeleted == true
                || conflict.Reason is ConflictReason.ServerDeleted or ConflictReason.NotFound
                || TryValidatePayload(serverItem, entityType, out _, out var invalidItem, out var unsupportedItem, false))
            {
                return false;
            }

            // An unsupported item takes precedence. Otherwise the code relies on
            // TryValidatePayload having set invalidItem, as the null-forgiving operator shows.
            if (unsupportedItem != null)
                HandleUnsupportedEntityItems([unsupportedItem]);
            else
                HandleInvalidEntityIncident(CreateInvalidEntityIncident(entityType, [invalidItem!]), true);
            return true;
        }

        private EmSyncConflictProcessingResult ProcessSettingsConflict(ConflictRecord conflict, SyncOperation? localOperation)
        {
            // A server payload is parsed only when the server still holds the item. A settings
            // payload that fails to parse is handled as an invalid incident and never queued for
            // the user. A valid or deleted one is queued, and Retain is returned.
            var hasServerPayload = conflict.ServerItem is { IsDeleted: not true } &&
                conflict.Reason is not (ConflictReason.ServerDeleted or ConflictReason.NotFound);

            if (hasServerPayload)
            {
                try
                {
                    // The parsed settings are used only for the debug difference log. Parsing here
                    // mainly rejects malformed payloads before the user is ever asked.
                    var serverSettings = ParseGeneralSettingsPayload(GetServerPayloadXml(conflict.ServerItem),
                        $"eM Sync settings conflict {conflict.Id}");
                    LogSettingsDifferences($"server conflict {conflict.Id}", serverSettings);
                }
                catch (InvalidOperationException ex)
                {
                    // The incident id falls back to the configured sync server id and then to
                    // Guid.Empty, and the version falls back to the server item's version and then
                    // to 0.
                    var incident = new EmSyncInvalidSettingsIncident(
                        conflict.Id ?? Settings.SyncServerId ?? Guid.Empty,
                        conflict.ServerVersion ?? conflict.ServerItem?.Version ?? 0);
                    logger.LogWarning(
                        "eM Sync: Rejected malformed eM Sync settings conflict {SettingsId} v{Version} Error={Error}",
                        incident.EntityId,
                        incident.ServerVersion,
                        EmSyncLog.FormatException(ex));
                    HandleInvalidSettingsIncident(incident, true);
                    // Resolved tells the caller the conflict needs no further handling, because
                    // the invalid incident now covers it.
                    return EmSyncConflictProcessingResult.Resolved;
                }
            }

            // Server-deleted conflicts reach this point without any parsing and are queued in the
            // same way.
            QueueConflictDecision(EntityType.Settings, conflict, localOperation, null, raiseEvent: true);
            return EmSyncConflictProcessingResult.Retain;
        }

        private EmSyncConflictProcessingResult ProcessAccountConflict(ConflictRecord conflict, SyncOperation? localOperation)
        {
            // Account conflicts are always queued for the user and retained, never resolved
            // automatically.
            var displayName = GetAccountConflictDisplayName(conflict);
            QueueConflictDecision(EntityType.Account, conflict, localOperation, displayName, raiseEvent: true);
            return EmSyncConflictProcessingResult.Retain;
        }

        private void QueueConflictDecision(EntityType entityType, ConflictRecord conflict, SyncOperation? localOperation, string? displayName, bool raiseEvent = true, bool blocksGlobalCursor = false)
        {
            // The conflict key needs an entity id, so a conflict without one is logged and
            // dropped.
            if (conflict.Id is not Guid entityId)
            {
                logger.LogWarning("eM Sync: Cannot queue eM Sync conflict without entity id for {EntityType}", entityType);
                return;
            }

            var key = new ConflictKey(entityType, entityId);
            var serverItem = conflict.ServerItem;
            var serverPayload = GetServerPayloadXml(serverItem);
            var operation = GetConflictOperation(conflict);
            var reason = GetConflictReason(conflict);
            // Treats the item as deleted on the server when it is flagged as deleted or when the
            // reason says ServerDeleted or NotFound.
            var isServerDeleted = serverItem?.IsDeleted == true || reason is ConflictReason.ServerDeleted or ConflictReason.NotFound;

            EmSyncConflictInfo? info = null;
            using (conflictLock.EnterScope())
            {
                // The version falls back from the conflict to the server item and then to 0,
                // matching the invalid-settings incident.
                var serverVersion = conflict.ServerVersion ?? serverItem?.Version ?? 0;
                // A later conflict for the same entity refreshes the existing record and keeps its
                // RequestId, so a prompt already shown still resolves. The local operation and
                // display name are kept when the new values are null, and BlocksGlobalCursor stays
                // set once any call has set it.
                if (currentConflicts.TryGetValue(key, out var existing))
                {
                    var updatedInfo = existing.Info with
                    {
                        Operation = operation,
                        Reason = reason,
                        ServerVersion = serverVersion,
                        ServerModifiedAtUtc = serverItem?.ModifiedAt?.UtcDateTime,
                        DisplayName = displayName ?? existing.Info.DisplayName
                    };

                    currentConflicts[key] = existing with
                    {
                        Info = updatedInfo,
                        ServerPayloadXml = serverPayload,
                        IsServerDeleted = isServerDeleted,
                        LocalOperation = localOperation ?? existing.LocalOperation,
                        Conflict = conflict,
                        BlocksGlobalCursor = existing.BlocksGlobalCursor || blocksGlobalCursor
                    };

                    logger.LogInformation(
                        "eM Sync: Conflict decision refreshed. Request={RequestId} Entity={Entity} Id={Id} Reason={Reason} ServerVersion={ServerVersion}",
                        updatedInfo.RequestId,
                        entityType,
                        entityId,
                        reason,
                        serverVersion);

                    // A refresh returns while holding the lock, which the using scope releases,
                    // and raises no event, so listeners see each entity only once while it is
                    // pending.
                    return;
                }

                info = new EmSyncConflictInfo
                {
                    RequestId = Guid.CreateVersion7(),
                    EntityType = entityType,
                    EntityId = entityId,
                    Operation = operation,
                    Reason = reason,
                    ServerVersion = serverVersion,
                    ServerModifiedAtUtc = serverItem?.ModifiedAt?.UtcDateTime,
                    DisplayName = displayName,
                    ModifiedBy = serverItem?.ModifiedBy
                };

                currentConflicts[key] = new EmSyncConflictRecord(
                    info,
                    serverPayload,
                    isServerDeleted,
                    localOperation,
                    conflict,
                    blocksGlobalCursor);
            }

            logger.LogInformation(
                "eM Sync: Conflict awaiting user choice. Request={RequestId} Entity={Entity} Id={Id} Reason={Reason} BaseVersion={BaseVersion} ServerVersion={ServerVersion} BlocksGlobalCursor={BlocksGlobalCursor}",
                info?.RequestId,
                entityType,
                entityId,
                reason,
                localOperation?.Version,
                info?.ServerVersion,
                blocksGlobalCursor);

            // The event is raised after the lock is released, and only for newly queued conflicts.
            if (info != null && raiseEvent)
            {
                EmSyncConflictQueued?.Invoke(this, new EmSyncConflictInfoEventArgs(info));
            }
        }

        private void ResolveConflict(Guid requestId, EmSyncConflictResolution resolution, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            EmSyncConflictRecord? conflict;
            ConflictKey conflictKey;
            using (conflictLock.EnterScope())
            {
                // When no record matches, FirstOrDefault on the dictionary yields a default pair
                // whose Value is null, which the next check catches.
                var entry = currentConflicts.FirstOrDefault(item => item.Value.Info.RequestId == requestId);
                conflict = entry.Value;
                conflictKey = entry.Key;

                if (conflict == null)
                {
                    logger.LogDebug("eM Sync: eM Sync conflict {RequestId} is no longer available", requestId);
                    return;
                }

                // resolvingConflicts stops two callers from resolving the same request at once.
                // The second caller returns quietly, and the finally block clears the flag.
                if (!resolvingConflicts.Add(requestId))
                {
                    logger.LogDebug("eM Sync: eM Sync conflict {RequestId} is already being resolved", requestId);
                    return;
                }
            }

            try
            {
                // Accepting the local side can be refused. The record then stays in
                // currentConflicts for another choice.
                if (resolution == EmSyncConflictResolution.AcceptLocal && !CanApplyLocalConflictResolution(conflict))
                {
                    logger.LogWarning(
                        "eM Sync: Cannot accept local eM Sync {EntityType} conflict {RequestId} because no supported payload format is available; keeping the conflict pending",
                        conflict.Info.EntityType,
                        conflict.Info.RequestId);
                    return;
                }

                logger.LogInformation(
                    "eM Sync: Applying conflict choice. Request={RequestId} Entity={Entity} Id={Id} Resolution={Resolution} ServerVersion={ServerVersion}",
                    requestId,
                    conflict.Info.EntityType,
                    conflict.Info.EntityId,
                    resolution,
                    conflict.Info.ServerVersion);

                var applied = true;
                // An unknown resolution throws here. The catch block logs it and rethrows it, and
                // the record stays pending.
                Action applyResolution = resolution switch
                {
                    EmSyncConflictResolution.AcceptServer => () => ApplyServerConflictResolution(conflict),
                    EmSyncConflictResolution.AcceptLocal => () => ApplyLocalConflictResolution(conflict),
                    _ => throw new ArgumentOutOfRangeException(nameof(resolution), resolution, null)
                };

                // A blocking incoming conflict that has a local operation goes through the
                // incoming-conflict path, which also receives a separate delegate for applying the
                // local side.
                if (conflict != null &&
                    conflict.BlocksGlobalCursor &&
                    conflict.LocalOperation != null &&
                    SyncAccount is { } incomingConflictAccount)
                {
                    applied = incomingConflictAccount.TryApplyIncomingConflictResolution(
                        conflict.LocalOperation,
                        conflict.Conflict,
                        applyResolution,
                        () => ApplyLocalConflictResolution(conflict));
                }
                else if (conflict.LocalOperation != null && SyncAccount is { } conflictAccount)
                {
                    applied = conflictAccount.TryApplyConflictResolution(
                        conflict.Info.EntityType,
                        conflict.Info.EntityId,
                        conflict.Conflict,
                        applyResolution);
                }
                else
                {
                    // Without a local operation or a sync account, the chosen side is applied
                    // directly and applied stays true.
                    applyResolution();
                }

                logger.LogInformation(
                    "eM Sync: Conflict choice processed. Request={RequestId} Resolution={Resolution} Applied={Applied}",
                    requestId,
                    resolution,
                    applied);

                // The record is removed whatever applied says. applied is only written to the log.
                var completedBlockingConflicts = false;
                using (conflictLock.EnterScope())
                {
                    currentConflicts.Remove(conflictKey);
                    // True only when this record blocked the cursor and no other blocking record
                    // remains. For example, with two blocking conflicts, resolving the first
                    // leaves this false.
                    completedBlockingConflicts = conflict.BlocksGlobalCursor &&
                        currentConflicts.Values.All(current => !current.BlocksGlobalCursor);
                }

                if (completedBlockingConflicts)
                {
                    SyncAccount?.ResumeSynchronizationAfterIncomingConflicts();
                }
                else if (!conflict.BlocksGlobalCursor)
                {
                    SyncAccount?.ProcessSyncOperations();
                }
            }
            catch (Exception ex)
            {
                // A cancellation is logged at Information and any other failure at Error. Both are
                // rethrown, and the record stays pending for a retry.
                logger.Log(
                    ex is OperationCanceledException ? LogLevel.Information : LogLevel.Error,
                    "eM Sync: Conflict resolution failed or cancelled. Request={RequestId} Resolution={Resolution} Error={Error}",
                    requestId,
                    resolution,
                    EmSyncLog.FormatException(ex));

                throw;
            }
            finally
            {
                // Runs on every exit after the request was marked, including the refused-local
                // return, so the request can be resolved again later.
                using (conflictLock.EnterScope())
                {
                    resolvingConflicts.Remove(requestId);
                }
            }
        }

        private bool CanApplyLocalConflictResolution(EmSyncConflictRecord conflict)
        {
            // A format check is needed only when the local side would win over a server deletion
            // or when the local operation is itself a delete. Every other conflict can accept the
            // local side.
            if (conflict.Info.Reason is not ConflictReason.ServerDeleted
                && conflict.LocalOperation?.Operation is not Operation.Delete)
            {
                return true;
            }

            // Settings are checked against the current payload format version. An account must
            // still exist locally and pass its own format check, so a ServerDeleted account
            // conflict whose account is gone cannot accept the local side. All other types pass.
            return conflict.Info.EntityType switch
            {
                EntityType.Settings => CanUseConflictPayloadFormat(EntityType.Settings, Settings.EmSyncPayloadFormatVersion, conflict),
                EntityType.Account => AccountManager.GetAccountById(conflict.Info.EntityId.ToString("D")) is { } account &&
                    CanUseAccountConflictPayloadFormat(account.Configuration, conflict),
                _ => true
            };
        }
    }
}
