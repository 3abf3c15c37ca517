/*
 * Enables the eM Sync account once its stored credentials log in successfully, either in a startup
 * check or when a mail carrying the confirmation header arrives, and applies incoming Settings
 * changes from the server. Both activation paths log in outside `lifecycleLock`, then recheck
 * disposal, account identity and the enabled flag under that lock before setting the flag, so only
 * one path shows the activation notification. Settings items are validated and parsed first, and
 * deleted items clear their recovered state. If the local Settings carry unsent edits outside
 * first-run restore, a newer server item is queued as a conflict; otherwise payloads are imported
 * and the server id and version are saved. Invalid and unsupported items are kept on the account
 * configuration and read back through the getters at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Protocols.DravaNor;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.UI.InAppNotifications;
using Microsoft.Extensions.Logging;

namespace RenriVel.Sync;

public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
	/// <summary>
	/// Every failure, including exceptions, is only logged, so startup continues with the account
	/// left disabled.
	/// </summary>
	private async Task TryEnableSyncAccountOnStartupAsync(CancellationToken cancellationToken)
	{
		try
		{
			// SyncAccount is read once so the later `ReferenceEquals` check can tell whether the
			// account was replaced during the awaited login.
			var syncAccount = SyncAccount;
			if (syncAccount is not { Configuration: DravaNorAccountConfiguration emSyncConfiguration })
			{
				return;
			}

			if (emSyncConfiguration.IsAccountEnabled)
			{
				return;
			}

			var credentialsConfiguration = emSyncConfiguration.Credentials;
			// A blank username or a cleared secret cannot log in, so no request is made.
			if (string.IsNullOrWhiteSpace(credentialsConfiguration.Username) || credentialsConfiguration.Secret.IsClear())
			{
				return;
			}

			var registrationService = new EmSyncAccountRegistrationService(
				interactionController.Value,
				emSyncConfiguration.ServerUrl,
				logger);
			// The login is awaited outside the lock; everything it relied on is checked again
			// under the lock afterwards.
			var authResult = await registrationService.LoginAsync(
				credentialsConfiguration.Username,
				credentialsConfiguration.Secret,
				cancellationToken).ConfigureAwait(false);
			if (!authResult.Succeeded)
			{
				logger.LogDebug("eM Sync: Startup activation check did not enable eM Sync account: {ResultCode}",
					authResult.Code);
				return;
			}

			using (lifecycleLock.EnterScope())
			{
				// Cancellation, disposal, a replaced account or an account already enabled by the
				// mail handler each stop here, which keeps the notification from showing twice.
				if (cancellationToken.IsCancellationRequested || Volatile.Read(ref isDisposed) != 0 ||
				    !ReferenceEquals(SyncAccount, syncAccount) || emSyncConfiguration.IsAccountEnabled)
				{
					return;
				}

				emSyncConfiguration.IsAccountEnabled = true;
			}

			// The notification, the logging and the reset of the confirmation-mail watch run after
			// the lock is released.
			ShowAccountActivatedNotification(syncAccount);
			logger.LogInformation(
				"eM Sync: Enabled eM Sync account during startup after successful authentication check");
			ResetWatchForConfirmationEmail();
		}
		catch (Exception ex)
		{
			logger.LogError(
				"eM Sync: Error while checking eM Sync account activation during startup Error={Error}",
				EmSyncLog.FormatException(ex));
		}
	}

	private void CheckOnReceivedMessage(object sender, ItemWithAccountEventArgs<MailItem> newMails)
	{
		var syncAccount = SyncAccount;
		if (syncAccount is not { Configuration: DravaNorAccountConfiguration emSyncConfiguration })
		{
			return;
		}

		// Only mails with exactly one recipient and the confirmation header count, newest first.
		var confirmationMails = newMails.Items
			.Where(m => m.Envelope.To.Count == 1)
			.Where(m => m.Headers.ContainsKey(EmSyncConfirmationHeaderName))
			.OrderByDescending(m => m.ReceivedDate)
			.ToList();

		logger.LogDebug("eM Sync: Found {CountEmails} emails with eM Sync header", confirmationMails.Count);

		// A failed login moves on to the next mail; the first successful one enables the account
		// and ends the handler.
		foreach (var mail in confirmationMails)
		{
			var encodedConfirmationCode = mail.Headers[EmSyncConfirmationHeaderName];
			var confirmationCode = MailHeaderDictionary.DecodeRfc2047Value(encodedConfirmationCode);
			// This event handler is synchronous, so the async confirmation is run on the thread
			// pool and blocked on; awaiting directly here is not possible without changing the
			// handler signature.
			// The server takes the code from the mail; the account counts as confirmed once a login
			// with its credentials succeeds, as in the startup check.
			var isValid = Task.Run(() => new EmSyncAccountRegistrationService(interactionController.Value, emSyncConfiguration.ServerUrl, logger)
				.LoginAsync(emSyncConfiguration.Credentials.Username, emSyncConfiguration.Credentials.Secret, CancellationToken.None)).ConfigureAwait(false).GetAwaiter().GetResult().Succeeded;
			if (isValid)
			{
				using (lifecycleLock.EnterScope())
				{
					// This matches the startup recheck except for cancellation, since this login
					// runs with `CancellationToken.None`.
					if (Volatile.Read(ref isDisposed) != 0 || !ReferenceEquals(SyncAccount, syncAccount) ||
					    emSyncConfiguration.IsAccountEnabled)
					{
						return;
					}

					emSyncConfiguration.IsAccountEnabled = true;
				}

				ShowAccountActivatedNotification(syncAccount);
				ResetWatchForConfirmationEmail();
				// Unlike the startup path, queued sync operations are processed immediately after
				// activation.
				syncAccount.ProcessSyncOperations();
				return;
			}
		}
	}

	private void ShowAccountActivatedNotification(IEmSyncAccount syncAccount)
	{
		// While the deferral count is above zero, only the latest account is remembered, replacing
		// any earlier pending one, and nothing is shown.
		using (accountActivationNotificationLock.EnterScope())
		{
			if (accountActivationNotificationDeferralCount > 0)
			{
				pendingAccountActivationNotification = syncAccount;
				return;
			}
		}

		// The notification is shown after the lock is released.
		interactionController.Value.ShowInAppNotification(syncAccount,
			new SimpleAccountInAppNotification(RenriVel.Protocols.Resources.Protocols.EmSync.Title, RenriVel.Protocols.Resources.Protocols.EmSync.AccountHasBeenActivated,
				syncAccount.Configuration));
	}

	public EmSyncSettingsUpdateResult UpdateSettings(List<global::RenriVel.Sync.Client.Generated.Models.ChangedItem> items, bool restoreSettingsDuringInitialSetup = false)
	{
		LogIncomingChangesSummary(EntityType.Settings, items);
		// Only items that `SelectNewerIncomingItems` keeps reach the core. A true
		// `restoreSettingsDuringInitialSetup` lets server settings replace local edits.
		return UpdateSettingsCore(SelectNewerIncomingItems(EntityType.Settings, items), restoreSettingsDuringInitialSetup);
	}

	private EmSyncSettingsUpdateResult UpdateSettingsCore(List<DravaNorDecryptedChangedItem> typedItems, bool restoreSettingsDuringInitialSetup)
	{
		var importedItems = new List<(DravaNorDecryptedChangedItem Item, Dictionary<string, object> Payload)>();
		foreach (var item in typedItems.Where(item => item.IsDeleted != true))
		{
			// An unsupported item is recorded and skipped. An invalid item records an incident and
			// ends the whole update before anything is imported. The returned id falls back to the
			// current `SyncServerId` and then `Guid.Empty`, and the version falls back to 0.
			var validationResult = TryValidatePayload(item, EntityType.Settings, out var document, out var invalidItem, out var unsupportedItem, true);
			if (!validationResult)
			{
				if (unsupportedItem is not null)
				{
					HandleUnsupportedEntityItems([unsupportedItem]);
					continue;
				}

				var invalidIncident = CreateInvalidEntityIncident(EntityType.Settings, [invalidItem]);
				HandleInvalidEntityIncident(invalidIncident, true);

				return new EmSyncSettingsUpdateResult(new EmSyncInvalidSettingsIncident(
					item.Id ?? Settings.SyncServerId ?? Guid.Empty,
					item.Version ?? 0L));
			}

			var payload = ParseGeneralSettingsPayload(document, "eM Sync settings item " + item.Id);
			ClearRecoveredEntityState(EntityType.Settings, item.Id, item.Version ?? 0L);
			importedItems.Add((item, payload));
		}

		// Deletions only clear recovered state here; their effect on Settings comes later.
		foreach (var item in typedItems.Where(item => item.IsDeleted == true))
		{
			ClearRecoveredEntityState(EntityType.Settings, item.Id, item.Version ?? 0L);
		}

		if (restoreSettingsDuringInitialSetup && importedItems.Count > 0)
		{
			logger.LogDebug("eM Sync: Applying authoritative server Settings during first-run setup");
		}

		// Local unsent edits outside first-run restore must not be overwritten, so the newer
		// server item becomes a conflict instead of being imported.
		if (Settings.IsModifiedOnClient == true && !restoreSettingsDuringInitialSetup)
		{
			var importedItemSet = importedItems.Select(imported => imported.Item).ToHashSet();
			var currentSettingsId = Settings.SyncServerId;
			var currentSettingsVersion = Settings.SyncServerVersion ?? 0L;
			// A deletion counts only for the current id with a higher version; an imported item
			// counts if its id differs or its version is higher. With current id A at v5, A v5 is
			// no conflict, while A v6 and B v1 both are; the highest version, A v6, is chosen.
			var conflictItem = typedItems
				.Where(item => item.IsDeleted == true ? item.Id == currentSettingsId : importedItemSet.Contains(item))
				.Where(item => item.IsDeleted == true
					? (item.Version ?? 0L) > currentSettingsVersion
					: item.Id != currentSettingsId || (item.Version ?? 0L) > currentSettingsVersion)
				.OrderByDescending(item => item.Version ?? 0L)
				.FirstOrDefault();
			if (conflictItem is not null)
			{
				if (conflictItem.IsDeleted == true)
				{
					logger.LogDebug("eM Sync Settings conflict comparison for incoming server deletion {SettingsId}", conflictItem.Id);
				}
				else
				{
					LogSettingsDifferences($"incoming server item {conflictItem.Id} v{conflictItem.Version}", importedItems.First(imported => ReferenceEquals(imported.Item, conflictItem)).Payload);
				}
				// A conflicting item with another id rebinds the local Settings to that id at
				// version 0 before the update is prepared.
				if (conflictItem.IsDeleted != true && conflictItem.Id is { } conflictSettingsId && conflictSettingsId != currentSettingsId)
				{
					Settings.SyncServerId = conflictSettingsId;
					Settings.SyncServerVersion = 0;
					Settings.ForceSave();
				}
				// The payload format version is set only when it is still unknown; a deletion
				// supplies a null document.
				if (Settings.EmSyncPayloadFormatVersion == null)
				{
					var conflictDocument = conflictItem.IsDeleted == true ? null : LoadXml(conflictItem.DecryptedValue ?? string.Empty);
					Settings.EmSyncPayloadFormatVersion = GetPayloadFormatVersion(EntityType.Settings, conflictDocument);
					Settings.ForceSave();
				}
				// The local Settings are staged as an update against the previous server id and
				// queued as a conflict decision, and the caller is told to wait.
				var operation = PrepareSyncOperationUpdate(Settings);
				SyncAccount?.StageIncomingConflictOperation(operation, currentSettingsId);
				QueueConflictDecision(EntityType.Settings, CreateCatchUpConflict(conflictItem, Operation.Update), operation, null, true, true);
				return new EmSyncSettingsUpdateResult(null, EmSyncIncomingChangeDisposition.AwaitingConflictResolution);
			}

			// Without a newer conflicting item, nothing is imported and the local edits are kept,
			// yet the result still reports Applied.
			return EmSyncSettingsUpdateResult.Applied;
		}

		var payloadByItem = importedItems.ToDictionary(imported => imported.Item, imported => imported.Payload);
		// Items are applied in incoming order, so a later item overwrites settings from an earlier
		// one. Deleting the current id clears the server identity.
		foreach (var item in typedItems)
		{
			if (item.IsDeleted == true)
			{
				if (item.Id == Settings.SyncServerId)
				{
					ClearSettingsServerIdentity(true);
				}

				continue;
			}

			if (!payloadByItem.TryGetValue(item, out var payload))
			{
				continue;
			}

			// Mobile-only settings are removed and master-password-owned settings are skipped; the
			// allow-edit flags are left untouched.
			generalSettingsImportService.Import(Settings, payload, null, new GeneralSettingsImportOptions
			{
				RemoveUnsupportedMobileOnlySettings = true,
				ResetAllowEditFlags = false,
				ApplyAllowEditRestrictions = false,
				SkipMasterPasswordOwnedSettings = true
			}, GeneralSettingsImportHooks.NoOp);
			Settings.SyncServerVersion = item.Version;
			Settings.EmSyncPayloadFormatVersion = GetPayloadFormatVersion(EntityType.Settings, LoadXml(item.DecryptedValue ?? string.Empty));
			// An item with a null id keeps the previous `SyncServerId`.
			if (item.Id is { } settingsId)
			{
				Settings.SyncServerId = settingsId;
			}

			// After each import, clearing the client-modified flag and saving marks the local
			// Settings as matching the server.
			Settings.IsModifiedOnClient = false;
			Settings.ForceSave();
		}

		logger.LogDebug("eM Sync: Settings update applied: {AppliedCount} of {TotalCount}", importedItems.Count, typedItems.Count);
		return EmSyncSettingsUpdateResult.Applied;
	}

	public EmSyncInvalidSettingsIncident? GetPendingInvalidSettingsIncident()
	{
		var settingsIncident = GetPendingInvalidEntityIncidents()
			.FirstOrDefault(incident => incident.EntityType == EntityType.Settings);
		// Takes the highest server version from the first Settings incident; the result is null
		// when there is no incident or that item has no entity id.
		var latestItem = settingsIncident?.Items.OrderByDescending(item => item.ServerVersion ?? 0L).FirstOrDefault();
		return latestItem?.EntityId is { } id
			? new EmSyncInvalidSettingsIncident(id, latestItem.ServerVersion ?? 0L)
			: null;
	}

	public IReadOnlyList<EmSyncInvalidEntityIncident> GetPendingInvalidEntityIncidents()
	{
		// Both getters return a copy, or an empty list when there is no configuration.
		var incidents = SyncAccountConfiguration?.PendingInvalidEntityIncidents.ToList();
		return incidents ?? [];
	}

	public IReadOnlyList<EmSyncUnsupportedEntityItem> GetUnsupportedEntityItems()
	{
		var items = SyncAccountConfiguration?.UnsupportedEntityItems.ToList();
		return items ?? [];
	}

	public void HandleInvalidSettingsIncident(EmSyncInvalidSettingsIncident incident, bool notify = true)
	{
		// The base version is one below the server version, clamped at zero (7 gives 6, 0 gives
		// 0). The reason is always decryption failure.
		var entityIncident = new EmSyncInvalidEntityIncident(EntityType.Settings,
			Math.Max(0L, incident.ServerVersion - 1), [
				new EmSyncInvalidEntityItem(incident.EntityId, incident.ServerVersion,
					EmSyncInvalidEntityReason.ItemDecryptionFailed)
			]);
		HandleInvalidEntityIncident(entityIncident, notify);
		// The event is raised only when `notify` is set, matching the notification passed to
		// `HandleInvalidEntityIncident`.
		if (notify)
		{
			InvalidSettingsIncidentQueued?.Invoke(this, new EmSyncInvalidSettingsIncidentEventArgs(incident));
		}
	}
}
