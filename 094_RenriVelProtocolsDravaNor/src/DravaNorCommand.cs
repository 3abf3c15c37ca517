/*
 * Base class for commands on a sync account. Each command gets its own Cryptography instance, the
 * account, and an operation id slot for subclasses to set. It also has helpers to reach the
 * synchronizer and to load encryption keys only when the current keys do not match the
 * credentials.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Sync.Crypto;
using System;
using System.Threading.Tasks;

namespace RenriVel.Protocols.DravaNor;

public abstract class DravaNorCommand : Command
{
	protected readonly Cryptography crypto;
	protected readonly DravaNorAccount account;
	protected Guid operationId;

	protected DravaNorCommand(DravaNorAccount account) : base()
	{
		crypto = new Cryptography();
		this.account = account;
	}

	/// <summary>
	/// Null when the binding account is not an AccountManager.
	/// </summary>
	protected IEmSyncSynchronizer? Synchronizer => (account.BindingAccount as AccountManager)?.EmSyncSynchronizer;

	protected async Task EnsureKeysAreLoaded(Guid operationId)
	{
		if (this.account.EncryptionKeysMatchCredentials())
			return;

		await this.account.LoadEncryptionKeysAsync(operationId: operationId);
		this.account.EnsureDirtyOperationsPersisted();
	}

	protected UserSymmetricKey GetUserSymmetricKey()
	{
		return account.GetUserSymmetricKey();
	}
}
