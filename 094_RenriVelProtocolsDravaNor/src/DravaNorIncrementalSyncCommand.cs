/*
 * Runs one incremental pull. It loads keys, posts the stored cursor to sync/pull, decrypts the
 * returned user items, applies them through DravaNorIncomingChangesProcessor, and stores the new
 * cursor only when the changes were fully applied. Items that fail to decrypt are counted and
 * raised as incidents instead of stopping the pull. Each run logs a start line and, from the
 * finally block, a finish line with an outcome string, the duration, both cursors and the item
 * counts. Cancellation and other exceptions set the outcome and are then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated.Models;
using Microsoft.Extensions.Logging;

namespace RenriVel.Protocols.DravaNor;

public class DravaNorIncrementalSyncCommand : DravaNorCommand
{
    private bool restoreSettingsDuringInitialSetup;
    /// <summary>
    /// Per-run counters for the finish log. decryptionFailureCount is overwritten by the
    /// user-folder decryption rather than added to.
    /// </summary>
    private int receivedCount;
    private int decryptionFailureCount;

    public DravaNorIncrementalSyncCommand(DravaNorAccount account, bool restoreSettingsDuringInitialSetup = false)
        : base(account)
    {
        this.restoreSettingsDuringInitialSetup = restoreSettingsDuringInitialSetup;
    }

    public override void Execute(WorkerStatus status)
    {
        // A fresh id links the log lines, key loading, the authenticated call and decryption for
        // this run.
        operationId = Guid.NewGuid();
        var started = Stopwatch.GetTimestamp();
        // Captured before the pull so the finish log can show whether the cursor moved.
        var startingCursor = account.DravaNorConfiguration.LatestVersion;
        var outcome = "failed";
        account.Logger.LogInformation(
            "dravaNor: Pull started. Account={AccountId} Operation={OperationId} Cursor={Cursor}",
            account.Configuration.ConfigurationUID, operationId, startingCursor);

        try
        {
            EnsureKeysAreLoaded(operationId).GetAwaiter().GetResult();

            status.UpdateStatus("Downloading changes from the server...", "Downloading changes from the server...");

            var request = new SyncRequest { GlobalVersion = (int?)account.DravaNorConfiguration.LatestVersion };
            var response = account.RunOperationWithAuthenticationAsync(
                    authenticatedClient => authenticatedClient.Sync.Pull.PostAsync(request, cancellationToken: CancellationToken),
                    CancellationToken, operationId, "sync/pull").GetAwaiter().GetResult();
            // Counts raw items before decryption, so items that later fail to decrypt are still
            // included in Received.
            receivedCount = response?.User?.Items?.Count ?? 0;
            outcome = "success";

            // A missing user folder or global version marks the run partial, but decryption and
            // application still go ahead.
            if (response?.User == null || response.User.GlobalVersion == null)
            {
                outcome = "partial";
                account.Logger.LogWarning(
                    "dravaNor: Pull response is missing user data or global version. Account={AccountId} Operation={OperationId}",
                    account.Configuration.ConfigurationUID, operationId);
            }

            if (response != null)
            {
                var decryptedResponse = DecryptResponse(response);
                if (decryptedResponse.User != null)
                {
                    var serverChanges = decryptedResponse.User.Items ?? new List<ChangedItem>();
                    var disposition = UpdateClientData(serverChanges);
                    // Precedence: a pending conflict wins over partial. Partial is chosen when any
                    // item failed to decrypt, or when the configuration records invalid-entity
                    // incidents or unsupported items.
                    if (disposition != EmSyncIncomingChangeDisposition.Applied)
                    {
                        outcome = "waiting for conflict resolution";
                    }
                    else if (decryptionFailureCount > 0 ||
                             account.DravaNorConfiguration.PendingInvalidEntityIncidents.Count > 0 ||
                             account.DravaNorConfiguration.UnsupportedEntityItems.Count > 0)
                    {
                        outcome = "partial";
                    }

                    // The cursor advances only on Applied, so after a conflict the next pull sends
                    // the same cursor again. GlobalVersion is always set by DecryptResponse, which
                    // uses 0 when the server sent none; such a response therefore stores 0.
                    if (disposition == EmSyncIncomingChangeDisposition.Applied)
                        account.DravaNorConfiguration.LatestVersion = decryptedResponse.User.GlobalVersion!.Value;
                }

                if (decryptedResponse.Organizations != null)
                {
                    UpdateOrganizationsData(decryptedResponse.Organizations);
                }
            }
        }
        catch (Exception ex) when (ex is OperationCanceledException or AuthenticationAbortedException)
        {
            // Cancellation and aborted authentication skip the error log and appear only in the
            // finish line.
            outcome = "cancelled";
            throw;
        }
        catch (Exception ex)
        {
            outcome = "failed";
            account.Logger.LogError(
                "dravaNor: Pull failed. Account={AccountId} Operation={OperationId} Endpoint=sync/pull Error={Error}",
                account.Configuration.ConfigurationUID, operationId, EmSyncLog.FormatException(ex));
            throw;
        }
        finally
        {
            account.Logger.LogInformation(
                "dravaNor: Pull finished. Account={AccountId} Operation={OperationId} Outcome={Outcome} DurationMs={DurationMs} StartingCursor={StartingCursor} EndingCursor={EndingCursor} Received={Received} DecryptionFailures={DecryptionFailures}",
                account.Configuration.ConfigurationUID, operationId, outcome,
                Stopwatch.GetElapsedTime(started).TotalMilliseconds, startingCursor,
                account.DravaNorConfiguration.LatestVersion, receivedCount, decryptionFailureCount);
        }
    }

    private void UpdateOrganizationsData(SyncResponse_organizations organizationsData)
    {
        foreach (var organizationData in organizationsData.AdditionalData)
        {
        }
    }

    private EmSyncIncomingChangeDisposition UpdateClientData(List<ChangedItem> serverChanges)
    {
        // Checks that the caller is on the account's queue thread before any synchronizer update
        // runs.
        EmSyncThreadOwnership.AssertQueueThread(account, nameof(UpdateClientData));
        return DravaNorIncomingChangesProcessor.UpdateClientData(Synchronizer, account.DravaNorConfiguration, serverChanges, restoreSettingsDuringInitialSetup);
    }

    private SyncResponse DecryptResponse(SyncResponse response)
    {
        var decryptedUser = DecryptResponse(response.User);
        var decryptedOrganizations = DecryptResponse(response.Organizations);

        return new SyncResponse
        {
            User = decryptedUser,
            Organizations = decryptedOrganizations,
        };
    }

    private SyncResponse_organizations DecryptResponse(SyncResponse_organizations? responseOrganizations)
    {
        var decryptedResponse = new SyncResponse_organizations();
        return decryptedResponse;
    }

    private SyncResponseFolder? DecryptResponse(SyncResponseFolder? responseUser)
    {
        // Items that fail to decrypt come back grouped into incidents rather than as an exception.
        // Each incident is forwarded to the synchronizer with notification, and the items across
        // all incidents are summed into the failure count.
        var decryptedItems = account.DecryptUserItemsRecoveringFailures(responseUser, operationId);
        decryptionFailureCount = decryptedItems.Incidents.Sum(incident => incident.Items.Count);
        foreach (var incident in decryptedItems.Incidents)
            Synchronizer?.HandleInvalidEntityIncident(incident, notify: true);

        var responseItems = decryptedItems.Items.Select(x => (ChangedItem)x).ToList();
        // GlobalVersion falls back to 0 when the response folder or its version is null.
        return new SyncResponseFolder { Items = responseItems, GlobalVersion = responseUser?.GlobalVersion ?? 0 };
    }
}
