/*
 * Pulls one entity type's changes from the server starting at a given version, decrypts them,
 * passes decryption incidents for that type to the synchronizer, and exposes the matching items as
 * Changes. The account-wide LatestVersion is only read here, for logging, and is never written.
 * One log line records the start, and a finally block always logs the outcome, duration and
 * counts.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Sync.Crypto;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RenriVel.Protocols.DravaNor;

internal sealed class DravaNorEntityCatchUpCommand : DravaNorCommand
{
	private readonly EntityType entityType;
	private readonly long version;

	public DravaNorEntityCatchUpCommand(DravaNorAccount account, EntityType entityType, long version)
		: base(account)
	{
		this.entityType = entityType;
		this.version = version;
		// Changes starts empty so that the final log can read its count even when the pull fails
		// first.
		this.Changes = Array.Empty<ChangedItem>();
	}

	public IReadOnlyList<ChangedItem> Changes { get; private set; }

	public override void Execute(WorkerStatus status)
	{
		operationId = Guid.NewGuid();

		var stopwatch = Stopwatch.GetTimestamp();
		var startingCursor = account.DravaNorConfiguration.LatestVersion;
		var outcome = "failed";
		var receivedCount = 0;
		var invalidCount = 0;

		account.Logger.LogInformation(
			"dravaNor: Catch-up started. Account={AccountId} Operation={OperationId} Cursor={Cursor} Entity={Entity} FromVersion={FromVersion}",
			account.Configuration.ConfigurationUID,
			operationId,
			startingCursor,
			entityType,
			version);

		try
		{
			// Blocks until the keys are ready, because decryption later in this method depends on
			// them.
			EnsureKeysAreLoaded(operationId).GetAwaiter().GetResult();

			status.UpdateStatus("Downloading changes from the server...", "Downloading changes from the server...");

			var syncRequest = new SyncRequest
			{
				GlobalVersion = checked((int)version),
				EntityFilter = entityType
			};

			var syncResponse = account.RunOperationWithAuthenticationAsync(authenticatedClient =>
			{
				return authenticatedClient.Sync.Pull.PostAsync(syncRequest, null, CancellationToken);
			}, CancellationToken, operationId, "sync/pull").GetAwaiter().GetResult();

			receivedCount = syncResponse?.User?.Items?.Count ?? 0;
			outcome = "success";
			// A missing global version marks the run as partial but does not stop it; the items
			// are still decrypted and used.
			if (syncResponse?.User?.GlobalVersion == null)
			{
				outcome = "partial";
				account.Logger.LogWarning(
					"dravaNor: Catch-up response is missing user data or global version. Account={AccountId} Operation={OperationId} Entity={Entity}",
					account.Configuration.ConfigurationUID,
					operationId,
					entityType);
			}
			var decryptionResult = account.DecryptUserItemsRecoveringFailures(syncResponse?.User, operationId);
			// Counts failed items only for the requested entity type. For example, two incidents
			// with 3 and 1 items give 4, which turns the outcome into partial.
			invalidCount = decryptionResult.Incidents
				.Where(incident => incident.EntityType == entityType)
				.Sum(incident => incident.Items.Count);
			if (invalidCount > 0)
			{
				outcome = "partial";
			}

			foreach (var incident in decryptionResult.Incidents.Where(incident => incident.EntityType == entityType))
			{
				// Each incident is reported with the flag set to true; nothing is reported when no
				// synchronizer is available.
				Synchronizer?.HandleInvalidEntityIncident(incident, true);
			}

			// Keeps only the requested type's items and upcasts them to ChangedItem.
			this.Changes = decryptionResult.Items
				.Where(item => item.Entity == entityType)
				.Cast<ChangedItem>()
				.ToList();
		}
		catch (Exception ex) when (ex is OperationCanceledException or AuthenticationAbortedException)
		{
			// Cancellation and aborted authentication are rethrown without an error log; only the
			// final log records them as cancelled.
			outcome = "cancelled";
			throw;
		}
		catch (Exception ex)
		{
			outcome = "failed";
			account.Logger.LogError(
				"dravaNor: Catch-up failed. Account={AccountId} Operation={OperationId} Endpoint=sync/pull Error={Error}",
				account.Configuration.ConfigurationUID,
				operationId,
				EmSyncLog.FormatException(ex));
			throw;
		}
		finally
		{
			// Runs on every path. EndingCursor is read again, so it shows any change another
			// caller made to LatestVersion during the pull.
			account.Logger.LogInformation(
				"dravaNor: Catch-up finished. Account={AccountId} Operation={OperationId} Outcome={Outcome} DurationMs={DurationMs} StartingCursor={StartingCursor} EndingCursor={EndingCursor} Entity={Entity} FromVersion={FromVersion} Received={Received} Selected={Selected} DecryptionFailures={DecryptionFailures} GlobalCursorUnchanged=true",
				account.Configuration.ConfigurationUID,
				operationId,
				outcome,
				Stopwatch.GetElapsedTime(stopwatch).TotalMilliseconds,
				startingCursor,
				account.DravaNorConfiguration.LatestVersion,
				entityType,
				version,
				receivedCount,
				Changes.Count,
				invalidCount);
		}
	}
}
