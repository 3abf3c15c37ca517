/*
 * Applies server confirmations to local snippets, templates, accounts and settings, and turns
 * local create, update and delete calls into queued sync operations. A confirmation writes the
 * server version back and, by default, clears the client-modified flag. When that flag is kept, a
 * key sits in a lock-guarded set for the length of the update, so IsServerConfirmation reports it
 * during that time. Outgoing changes pass entity-specific filters and then the per-type switches
 * of the sync account configuration before they reach the sync account's queue.
 */
namespace RenriVel.Sync;

using System.Xml;
using System.Xml.Linq;
using RenriVel.Protocols.DravaNor;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Data;
using Microsoft.Extensions.Logging;
using RenriVel.Accounts;

public partial class EmSyncSynchronizer : IEmSyncSynchronizer, IEmSyncPullChanges, IEmSyncPushChanges, IEmSyncPrepareChanges, IDisposable
{
	/// <summary>
	/// Only the five entity types in the switch change anything; for any other type the method only
	/// logs and manages the key.
	/// </summary>
	public void ConfirmUpdateOnServer(EntityChangeConfirmation entity, bool clearLocalChanges = true)
	{
		this.logger.
			LogDebug(
				"Cloud Sync: Sync confirmed: {Entity} {Operation} id={Id} v{Version}",
				entity.Entity, entity.Operation, entity.Id, entity.Version ?? default);

		// A key is built only when local changes are kept and both Id and Entity are present, so
		// confirmations that clear the flag are never registered.
		ConflictKey? confirmationKey;
		if (!clearLocalChanges && entity.Id is Guid entityId && entity.Entity is EntityType entityType)
			confirmationKey = new ConflictKey(entityType, entityId);
		else
			confirmationKey = null;

		if (confirmationKey is ConflictKey key)
		{
			using (this.serverConfirmationLock.EnterScope())
				this.serverConfirmations.Add(key);
		}

		// The finally block takes the key out again even if an update throws, so the set never
		// keeps a key after the call ends.
		try
		{
			switch (entity.Entity)
			{
				case EntityType.Signature:
				case EntityType.QuickText:
					this.UpdateVersionInDatabase(this.Snippets, entity, clearLocalChanges);
					break;

				case EntityType.Template:
					this.UpdateVersionInDatabase(this.Templates, entity, clearLocalChanges);
					break;

				case EntityType.Account:
					this.UpdateAccountVersion(entity, clearLocalChanges);
					break;

				case EntityType.Settings:
					this.UpdateSettingsVersion(entity, clearLocalChanges);
					break;
			}
		}
		finally
		{
			if (confirmationKey is ConflictKey confirmedKey)
			{
				using (this.serverConfirmationLock.EnterScope())
					this.serverConfirmations.Remove(confirmedKey);
			}
		}
	}

	/// <summary>
	/// Returns true only while a ConfirmUpdateOnServer call for the same type and id, with
	/// clearLocalChanges false, is inside its try block.
	/// </summary>
	private bool IsServerConfirmation(EntityType entityType, Guid entityId)
	{
		using (this.serverConfirmationLock.EnterScope())
			return this.serverConfirmations.Contains(new ConflictKey(entityType, entityId));
	}

	/// <summary>
	/// A missing Id is looked up as Guid.Empty, and a missing Version is written as the default
	/// value. When no item matches, the confirmation is dropped silently.
	/// </summary>
	private void UpdateVersionInDatabase<T>(Storage.IUniquelyIdentified<T> collection, EntityChangeConfirmation entity, bool clearLocalChanges)
		where T : IEmSyncEntity, Objects.IUpdatableObject
	{
		var target = collection.GetByUniqueId(entity.Id ?? Guid.Empty);

		if (target is null)
			return;

		// BeginUpdate and EndUpdate bracket both writes so they are applied as one update of the
		// object.
		target.BeginUpdate();

		target.SyncServerVersion = entity.Version ?? default;

		if (clearLocalChanges)
			target.IsModifiedOnClient = false;

		target.EndUpdate();
	}

	private void UpdateAccountVersion(EntityChangeConfirmation entity, bool clearLocalChanges)
	{
		// Accounts are matched by string equality between ConfigurationUID and the Guid's ToString
		// text, so a UID stored in another text form will not match.
		var account = this.AccountManager.Accounts.
			FirstOrDefault(x => x.Configuration.ConfigurationUID == entity.Id.ToString());

		// Covers both a missing account and an account without configuration.
		if (account?.Configuration is null)
			return;

		account.Configuration.SyncServerVersion = entity.Version ?? default;

		if (clearLocalChanges)
			account.Configuration.IsModifiedOnClient = false;

		// Only create and update confirmations put the account back on the sync list and supersede
		// a pending decision; a delete confirmation changes just the version and the flag.
		if (entity.Operation is Operation.Create or Operation.Update)
		{
			this.AddAccountToSyncList(account.Configuration);
			this.TrySupersedeAccountDecision(account.Configuration.ConfigurationUID);
		}
	}

	/// <summary>
	/// Resolves a pending decision by keeping the account on this client: it stores the decision's
	/// version, clears the modified flag, takes the account off the sync list and discards its
	/// queued operation. Nothing happens if the account is not found or its id does not parse as a
	/// Guid.
	/// </summary>
	private void KeepAccountLocalOnly(IEmSyncAccount syncAccount, EmSyncPendingAccountDecisionRecord decision)
	{
		var account = this.AccountManager.GetAccountById(decision.AccountId);

		if (account is null || !Guid.TryParse(decision.AccountId, out var accountId))
			return;

		account.Configuration.SyncServerVersion = decision.Version;
		account.Configuration.IsModifiedOnClient = false;
		this.RemoveAccountFromSyncList(account.Configuration);
		syncAccount.DiscardSyncOperation(EntityType.Account, accountId);
	}

	private void UpdateSettingsVersion(EntityChangeConfirmation entity, bool clearLocalChanges)
	{
		// A delete confirmation resets the server id and version instead of storing the confirmed
		// version.
		if (entity.Operation is Operation.Delete)
		{
			this.ClearSettingsServerIdentity(clearLocalChanges);
			return;
		}

		this.Settings.SyncServerVersion = entity.Version ?? default;

		// A confirmation without an id keeps the SyncServerId that is already stored.
		if (entity.Id is Guid id)
			this.Settings.SyncServerId = id;

		if (clearLocalChanges)
			this.Settings.IsModifiedOnClient = false;

		this.Settings.ForceSave();
	}

	private void ClearSettingsServerIdentity(bool clearLocalChanges = true)
	{
		this.Settings.SyncServerId = default;
		this.Settings.SyncServerVersion = default;

		if (clearLocalChanges)
			this.Settings.IsModifiedOnClient = false;

		this.Settings.ForceSave();
	}

	private void QueueSyncOperation(SyncOperation operation)
	{
		// Every outgoing operation passes through here; one whose type is switched off in the
		// configuration is dropped before logging.
		if (!this.IsAllowedOperation(operation))
			return;

		this.logger.LogDebug(
			"Cloud Sync: Queue sync operation: {Entity} {Operation} id={Id} v{Version}",
			operation.EntityType,
			operation.Operation,
			operation.Id,
			operation.Version);

		// With no sync account the operation is logged but not queued.
		this.AccountManager.SyncAccount?.AddToSyncQueue(operation);
	}

	private bool IsAllowedOperation(SyncOperation operation)
	{
		// With no configuration, or for any entity type not listed, the result is false.
		return operation.EntityType switch
		{
			EntityType.Settings => this.SyncAccountConfiguration?.SyncSettings ?? false,
			EntityType.Signature => this.SyncAccountConfiguration?.SyncSignatures ?? false,
			EntityType.Account => this.SyncAccountConfiguration?.SyncAccounts ?? false,
			EntityType.QuickText => this.SyncAccountConfiguration?.SyncQuickTexts ?? false,
			EntityType.Template => this.SyncAccountConfiguration?.SyncTemplates ?? false,
			_ => false,
		};
	}

	/// <summary>
	/// Uploads items whose server version is 0, meaning they have never been confirmed by the
	/// server. Accounts and settings are not covered. Each item still goes through CreateOnServer
	/// and its filters.
	/// </summary>
	public void QueueExistingLocalContentForUpload()
	{
		var configuration = this.SyncAccountConfiguration;
		if (configuration is null)
			return;

		if (configuration.SyncQuickTexts)
		{
			foreach (var snippet in Snippets.Where(snippet =>
				snippet.SyncServerVersion == 0 &&
				snippet.Type == Storage.Snippet.Data.SnippetType.QuickText))
			{
				this.CreateOnServer(snippet);
			}
		}

		if (configuration.SyncSignatures)
		{
			foreach (var snippet in Snippets.Where(snippet =>
				snippet.SyncServerVersion == 0 &&
				snippet.Type == Storage.Snippet.Data.SnippetType.Signature))
			{
				this.CreateOnServer(snippet);
			}
		}

		if (configuration.SyncTemplates)
		{
			foreach (var template in Templates.Where(template => template.SyncServerVersion == 0))
				this.CreateOnServer(template);
		}
	}

	public void CreateOnServer(Snippet snippet)
	{
		if (this.IsIgnoredForEmSync(snippet))
			return;

		var operation = this.PrepareSyncOperationCreate(snippet);

		this.QueueSyncOperation(operation);
	}

	public void UpdateOnServer(Snippet snippet)
	{
		if (this.IsIgnoredForEmSync(snippet))
			return;

		// Every snippet type other than QuickText is sent as a signature.
		var entityType = snippet.Type == Storage.Snippet.Data.SnippetType.QuickText ? EntityType.QuickText : EntityType.Signature;
		// Updates with a payload format that cannot be written are logged and not queued; create
		// and delete do not make this check.
		if (!CanWritePayload(entityType, snippet.EmSyncPayloadFormatVersion))
		{
			this.logger.LogDebug(
				"Cloud Sync: Deferred Cloud Sync update for {EntityType} {EntityId} until its payload format is known",
				snippet.Type,
				snippet.UniqueId);
			return;
		}

		var operation = this.PrepareSyncOperationUpdate(snippet);

		this.QueueSyncOperation(operation);
	}

	public void DeleteOnServer(Snippet snippet)
	{
		if (this.IsIgnoredForEmSync(snippet))
			return;

		var operation = this.PrepareSyncOperationDelete(snippet);

		this.QueueSyncOperation(operation);
	}

	private bool IsIgnoredForEmSync(Snippet snippet)
	{
		// The pattern reads as (DataSource is Plugin or AccountImport) || Account != null, so a
		// local snippet that is bound to an account is ignored as well.
		return snippet.DataSource is Storage.Data.DataSource.Plugin
			or Storage.Data.DataSource.AccountImport
			|| snippet.Account != null;
	}

	private bool IsIgnoredForEmSync(Template template)
		=> template.DataSource is Storage.Data.DataSource.Plugin or Storage.Data.DataSource.AccountImport;

	public void CreateOnServer(Accounts.IAccountConfiguration account)
	{
		// The configuration of the sync service's own account is never sent as a synced account.
		if (account is DravaNorAccountConfiguration)
		{
			this.logger.LogWarning("Cloud Sync: Tried to create Cloud Sync Account on server");
			return;
		}

		if (account.CanBeExported() is false)
		{
			this.logger.LogWarning("Cloud Sync: Tried to create managed Account {EntityId} on Cloud Sync server", account.ConfigurationUID);
			return;
		}

		// A false result from AddAccountToSyncList ends the call before any operation is prepared.
		if (this.AddAccountToSyncList(account) is false)
			return;

		var operation = this.PrepareSyncOperationCreate(account);

		this.QueueSyncOperation(operation);
	}

	public void UpdateOnServer(Accounts.IAccountConfiguration account)
	{
		if (account is DravaNorAccountConfiguration)
		{
			this.logger.LogWarning("Cloud Sync: Tried to update Cloud Sync Account on server");
			return;
		}

		if (account.CanBeExported() is false)
		{
			this.logger.LogWarning("Cloud Sync: Tried to update managed Account {EntityId} on Cloud Sync server", account.ConfigurationUID);
			return;
		}

		if (!CanWriteAccountPayload(account))
		{
			// A null format version is taken to mean the account has not reached the server yet,
			// so it is only logged at debug level.
			if (account.EmSyncPayloadFormatVersion is null)
			{
				this.logger.LogDebug(
					"Cloud Sync: Deferred Cloud Sync Account update {EntityId} because the account is not on the server yet",
					account.ConfigurationUID);
			}
			else
			{
				this.logger.LogWarning(
					"Cloud Sync: Deferred Cloud Sync Account update {EntityId} because its payload format {FormatVersion} cannot be written by this client",
					account.ConfigurationUID,
					account.EmSyncPayloadFormatVersion);
			}

			return;
		}

		var operation = this.PrepareSyncOperationUpdate(account);

		this.QueueSyncOperation(operation);
	}

	public void DeleteOnServer(Accounts.IAccountConfiguration account)
	{
		if (account is DravaNorAccountConfiguration)
		{
			this.logger.LogWarning("Cloud Sync: Tried to delete Cloud Sync Account on server");
			return;
		}

		// The account leaves the sync list before the pending-decision check, so it is removed
		// even when no delete gets queued. Delete has no CanBeExported check.
		this.RemoveAccountFromSyncList(account);

		if (this.HasPendingDeleteFromServerDecision(account))
		{
			this.logger.LogDebug(
				"Cloud Sync: Skipped queuing server delete for account {AccountId} because a pending server delete decision already exists",
				account.ConfigurationUID);
			return;
		}

		var operation = this.PrepareSyncOperationDelete(account);

		this.QueueSyncOperation(operation);
	}

	public void CreateOnServer(Settings settings)
	{
		var operation = this.PrepareSyncOperationCreate(settings);

		this.QueueSyncOperation(operation);
	}

	public void UpdateOnServer(Settings settings)
	{
		// Settings without a server id get a new version-7 Guid and version 0, which are saved
		// before the settings are sent as a create rather than an update.
		if (settings.SyncServerId is null)
		{
			settings.SyncServerId = Guid.CreateVersion7();
			settings.SyncServerVersion = 0;
			settings.ForceSave();
			this.CreateOnServer(settings);
			return;
		}

		// A null IsModifiedOnClient counts as unmodified, so only an explicit true leads to an
		// update.
		if (settings.IsModifiedOnClient != true)
			return;

		if (!CanWritePayload(EntityType.Settings, settings.EmSyncPayloadFormatVersion))
		{
			this.logger.LogDebug("Cloud Sync: Deferred Cloud Sync Settings update until its payload format is known");
			return;
		}

		var operation = this.PrepareSyncOperationUpdate(settings);

		this.QueueSyncOperation(operation);
	}

	public void DeleteOnServer(Settings settings)
	{
		var operation = this.PrepareSyncOperationDelete(settings);

		this.QueueSyncOperation(operation);
	}

	public void CreateOnServer(Template template)
	{
		if (this.IsIgnoredForEmSync(template))
			return;

		var operation = this.PrepareSyncOperationCreate(template);

		this.QueueSyncOperation(operation);
	}

	public void UpdateOnServer(Template template)
	{
		if (this.IsIgnoredForEmSync(template))
			return;

		if (!CanWritePayload(EntityType.Template, template.EmSyncPayloadFormatVersion))
		{
			this.logger.LogDebug(
				"Cloud Sync: Deferred Cloud Sync Template update {EntityId} until its payload format is known",
				template.UniqueId);
			return;
		}

		var operation = this.PrepareSyncOperationUpdate(template);

		this.QueueSyncOperation(operation);
	}

	public void DeleteOnServer(Template template)
	{
		if (this.IsIgnoredForEmSync(template))
			return;

		var operation = this.PrepareSyncOperationDelete(template);

		this.QueueSyncOperation(operation);
	}

	/// <summary>
	/// Four setting property names, compared case-sensitively; nameof keeps them in step with
	/// renamed properties.
	/// </summary>
	private static readonly ISet<string> RedactedSettingKeys = new HashSet<string>(StringComparer.Ordinal)
	{
		nameof(Settings.StartupPasswordHash),
		nameof(Settings.StartupPinHash),
		nameof(Settings.NetworkProxyUsername),
		nameof(Settings.NetworkProxyPassword),
	};

	/// <summary>
	/// Imports one server document as a local quick text. It returns null when the document has no
	/// root element and assumes the importer always returns a result.
	/// </summary>
	internal static Snippet? ImportSingleQuickTextServerDocumentForTest(XmlDocument xml, VersionId version)
	{
		if (xml.DocumentElement is not { } node)
			return null;

		return SettingsImporter.ImportSingleQuickText(node, version, DataSource.Local)!.Snippet;
	}

	internal static Snippet? ImportSingleSignatureServerDocumentForTest(XmlDocument xml, VersionId version)
	{
		if (xml.DocumentElement is not { } node)
			return null;

		return SettingsImporter.ImportSingleSignature(node, version, DataSource.Local)!.Snippet;
	}

	private sealed record SettingsDifference(string Key, string LocalValue, string ServerValue);

	private sealed partial record AccountServerChange(
		DravaNorDecryptedChangedItem ServerItem,
		string AccountId,
		Accounts.IAccountConfiguration Account,
		long Version,
		bool IsDeleted,
		bool IsNew,
		Accounts.IAccount? ExistingAccount,
		string PayloadXml,
		bool IsCurrentSyncAccount,
		bool IsEmSyncPayload);
}
