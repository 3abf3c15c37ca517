/*
 * Holds the settings and sync state of one sync account: the server address, the credential model,
 * the protected encryption keys, the version cursors, a switch for each content category, the
 * policy for adding and importing accounts, and lists of pending incidents and of unsupported or
 * backfilled items. Every setter returns early when the new value equals the old one, and
 * otherwise raises a change notification through the base class. The list-valued state can also
 * change through Update methods, which use a compare-and-swap loop so that concurrent writers
 * replace the whole list. CreateAccount turns the configuration into a live DravaNorAccount.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.Resources;
using RenriVel.Storage.Data;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Sync.Crypto;
using ProtectedSymmetricKeyWithHashDto = RenriVel.Sync.Crypto.ProtectedSymmetricKeyWithHashDto;
using ProtectedAsymmetricKeyDto = RenriVel.Sync.Crypto.ProtectedAsymmetricKeyDto;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.Protocols.DravaNor;

public class DravaNorAccountConfiguration : AccountConfiguration
{
	public string ServerUrl { get; }

	public override AccountType AccountType => AccountType.Sync;

	public override string ProtocolName => "dravaNor";

	public CredentialsModelTypes AccountCredentialsModel { get; }

	private ProtectedSymmetricKeyWithHashDto protectedSymmetricKey;
	private ProtectedAsymmetricKeyDto protectedAsymmetricKey;
	/// <summary>
	/// The lists here are treated as snapshots. Readers get the current reference through
	/// Volatile.Read, and a change goes in by swapping in a new list. Editing a list taken from a
	/// getter skips both the swap and the change notification.
	/// </summary>
	private List<Guid> accountsToSync = new List<Guid>();
	private Dictionary<Guid, long> organizationVersions = new Dictionary<Guid, long>();
	private long latestVersion;
	private bool isAccountEnabled;
	/// <summary>
	/// A new configuration starts with all five content categories switched on.
	/// </summary>
	private bool syncSettings = true;
	private bool syncAccounts = true;
	private bool syncQuickTexts = true;
	private bool syncTemplates = true;
	private bool syncSignatures = true;
	/// <summary>
	/// By default accounts are always added to the server, and the user is asked before accounts
	/// are imported from it.
	/// </summary>
	private DravaNorAutomaticallyAddAccountsToServer addAccountsToServer = DravaNorAutomaticallyAddAccountsToServer.Always;
	private DravaNorAutomaticallyImportAccountsFromServer importAccountsFromServer = DravaNorAutomaticallyImportAccountsFromServer.Ask;
	/// <summary>
	/// Null means no invalid-settings incident is pending.
	/// </summary>
	private EmSyncInvalidSettingsIncident? pendingInvalidSettingsIncident;
	private List<EmSyncInvalidEntityIncident> pendingInvalidEntityIncidents = new List<EmSyncInvalidEntityIncident>();
	private List<EmSyncUnsupportedEntityItem> unsupportedEntityItems = new List<EmSyncUnsupportedEntityItem>();
	private List<EntityType> payloadFormatBackfilledEntityTypes = new List<EntityType>();

	public DravaNorAccountConfiguration(
		string accountName,
		string serverUrl,
		CredentialsConfiguration credentials,
		CredentialsModelTypes accountCredentialsModel,
		bool enabled,
		int priority
	) : base(accountName, credentials, enabled, priority)
	{
		AccountCredentialsModel = accountCredentialsModel;
		ServerUrl = serverUrl;
	}

	/// <summary>
	/// Builds a live account around this configuration, handing it the interaction controller, the
	/// binding account and the local data store.
	/// </summary>
	public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
	{
		return new DravaNorAccount(this, interactionController, bindingAccount, localDataStore);
	}

	public ProtectedSymmetricKeyWithHashDto ProtectedSymmetricKey
	{
		get => this.protectedSymmetricKey;
		set
		{
			// Assigning the instance already held is a no-op and raises no notification.
			if (this.protectedSymmetricKey == value) 
				return; 
			this.protectedSymmetricKey = value; 
			OnPropertyChanged(nameof(ProtectedSymmetricKey));
		}
	}

	public ProtectedAsymmetricKeyDto ProtectedAsymmetricKey
	{
		get => this.protectedAsymmetricKey;
		set
		{
			if (this.protectedAsymmetricKey == value) 
				return; 
			this.protectedAsymmetricKey = value; 
			OnPropertyChanged(nameof(ProtectedAsymmetricKey));
		}
	}

	public List<Guid> AccountsToSync
	{
		get => Volatile.Read(ref this.accountsToSync);
		set
		{
			// Lists compare by reference here, so reassigning the same list after changing it in
			// place raises no notification.
			if (this.accountsToSync == value) 
				return; 
			this.accountsToSync = value; 
			OnPropertyChanged(nameof(AccountsToSync));
		}
	}

	/// <summary>
	/// Use this for read-modify-write changes instead of the setter; UpdateCollection describes the
	/// retry behaviour and what the bool result means.
	/// </summary>
	public bool UpdateAccountsToSync(Func<IReadOnlyList<Guid>, List<Guid>> update)
	{
		return UpdateCollection(ref this.accountsToSync, update, nameof(AccountsToSync));
	}

	public long LatestVersion
	{
		get => latestVersion;
		set
		{
			if (latestVersion == value)
			{
				return;
			}

			latestVersion = value;

			OnPropertyChanged(nameof(LatestVersion));
		}
	}

	public Dictionary<Guid, long> OrganizationVersions
	{
		get => this.organizationVersions;
		set
		{
			if (this.organizationVersions == value) 
				return; 
			this.organizationVersions = value; 
			OnPropertyChanged(nameof(OrganizationVersions));
		}
	}

	public bool IsAccountEnabled
	{
		get => this.isAccountEnabled;
		set
		{
			if (this.isAccountEnabled == value) 
				return; 
			this.isAccountEnabled = value; 
			OnPropertyChanged(nameof(IsAccountEnabled));
		}
	}

	public bool SyncSettings
	{
		get => this.syncSettings;
		set
		{
			if (this.syncSettings == value) 
				return; 
			this.syncSettings = value; 
			OnPropertyChanged(nameof(SyncSettings));
		}
	}

	public bool SyncAccounts
	{
		get => this.syncAccounts;
		set
		{
			if (this.syncAccounts == value) 
				return; 
			this.syncAccounts = value; 
			OnPropertyChanged(nameof(SyncAccounts));
		}
	}

	public bool SyncQuickTexts
	{
		get => this.syncQuickTexts;
		set
		{
			if (this.syncQuickTexts == value) 
				return; 
			this.syncQuickTexts = value; 
			OnPropertyChanged(nameof(SyncQuickTexts));
		}
	}

	public bool SyncTemplates
	{
		get => this.syncTemplates;
		set
		{
			if (this.syncTemplates == value) 
				return; 
			this.syncTemplates = value; 
			OnPropertyChanged(nameof(SyncTemplates));
		}
	}

	public bool SyncSignatures
	{
		get => this.syncSignatures;
		set
		{
			if (this.syncSignatures == value) 
				return; 
			this.syncSignatures = value; 
			OnPropertyChanged(nameof(SyncSignatures));
		}
	}

	public DravaNorAutomaticallyAddAccountsToServer AddAccountsToServer
	{
		get => this.addAccountsToServer;
		set
		{
			if (this.addAccountsToServer == value) 
				return; 
			this.addAccountsToServer = value; 
			OnPropertyChanged(nameof(AddAccountsToServer));
		}
	}

	public DravaNorAutomaticallyImportAccountsFromServer ImportAccountsFromServer
	{
		get => this.importAccountsFromServer;
		set
		{
			if (this.importAccountsFromServer == value) 
				return; 
			this.importAccountsFromServer = value; 
			OnPropertyChanged(nameof(ImportAccountsFromServer));
		}
	}

	public void UpdateCredentials(Secret<char> newPassword, ProtectedSymmetricKeyWithHashDto newProtectedSymmetricKey, ProtectedAsymmetricKeyDto newProtectedAsymmetricKey)
	{
		// The result of SetPassword replaces the credentials, then both keys are set. Each key
		// setter notifies on its own, and a key equal to the current one raises nothing.
		this.Credentials = this.Credentials.SetPassword(newPassword);
		this.ProtectedSymmetricKey = newProtectedSymmetricKey;
		this.ProtectedAsymmetricKey = newProtectedAsymmetricKey;
	}

	public EmSyncInvalidSettingsIncident? PendingInvalidSettingsIncident
	{
		get => this.pendingInvalidSettingsIncident;
		set
		{
			if (this.pendingInvalidSettingsIncident == value)
				return;
			this.pendingInvalidSettingsIncident = value;
			this.OnPropertyChanged(nameof(this.PendingInvalidSettingsIncident));
		}
	}

	public List<EmSyncInvalidEntityIncident> PendingInvalidEntityIncidents
	{
		get => Volatile.Read(ref this.pendingInvalidEntityIncidents);
		set
		{
			if (this.pendingInvalidEntityIncidents == value)
				return;
			// A null assignment stores an empty list, so the getter does not return null after it.
			this.pendingInvalidEntityIncidents = value ?? new List<EmSyncInvalidEntityIncident>();
			this.OnPropertyChanged(nameof(this.PendingInvalidEntityIncidents));
		}
	}

	/// <summary>
	/// The delegate gets the current incident list and returns a replacement, or null to leave the
	/// list as it is.
	/// </summary>
	public bool UpdatePendingInvalidEntityIncidents(Func<IReadOnlyList<EmSyncInvalidEntityIncident>, List<EmSyncInvalidEntityIncident>> update)
	{
		return this.UpdateCollection(ref this.pendingInvalidEntityIncidents, update, nameof(this.PendingInvalidEntityIncidents));
	}

	public List<EmSyncUnsupportedEntityItem> UnsupportedEntityItems
	{
		get => Volatile.Read(ref this.unsupportedEntityItems);
		set
		{
			if (this.unsupportedEntityItems == value)
				return;
			this.unsupportedEntityItems = value ?? new List<EmSyncUnsupportedEntityItem>();
			this.OnPropertyChanged(nameof(this.UnsupportedEntityItems));
		}
	}

	public bool UpdateUnsupportedEntityItems(Func<IReadOnlyList<EmSyncUnsupportedEntityItem>, List<EmSyncUnsupportedEntityItem>> update)
	{
		return this.UpdateCollection(ref this.unsupportedEntityItems, update, nameof(this.UnsupportedEntityItems));
	}

	public List<EntityType> PayloadFormatBackfilledEntityTypes
	{
		get => Volatile.Read(ref this.payloadFormatBackfilledEntityTypes);
		set
		{
			if (this.payloadFormatBackfilledEntityTypes == value)
				return;
			this.payloadFormatBackfilledEntityTypes = value ?? new List<EntityType>();
			this.OnPropertyChanged(nameof(this.PayloadFormatBackfilledEntityTypes));
		}
	}

	public bool UpdatePayloadFormatBackfilledEntityTypes(Func<IReadOnlyList<EntityType>, List<EntityType>> update)
	{
		return this.UpdateCollection(ref this.payloadFormatBackfilledEntityTypes, update, nameof(this.PayloadFormatBackfilledEntityTypes));
	}

	/// <summary>
	/// Lock-free read-modify-write for the list fields. It reads the current list, lets update
	/// build a replacement, and publishes it only if no other writer swapped the field in the
	/// meantime. On success it raises the change notification once.
	/// </summary>
	private bool UpdateCollection<T>(ref List<T> field, Func<IReadOnlyList<T>, List<T>> update, string propertyName)
	{
		while (true)
		{
			var current = Volatile.Read(ref field);
			// When writers race, update can run more than once for a single call, so it must build
			// a fresh list from its argument and have no side effects that cannot safely repeat.
			var updated = update(current);
			// A null result means no change is wanted, so the method returns false without
			// notifying.
			if (updated == null)
				return false;

			// For example, two threads both read list A. The first swaps in A+x. The second
			// thread's exchange then finds A+x instead of A, so it fails, and the loop reruns that
			// thread's update on A+x.
			var original = Interlocked.CompareExchange(ref field, updated, current);
			if (ReferenceEquals(original, current))
			{
				OnPropertyChanged(propertyName);
				return true;
			}
		}
	}
}
