/*
 * Decides whether a conflict reported for a sent operation shows that the server already holds
 * that change. If so, it builds a confirmation carrying the server's version.
 */
using RenriVel.Sync;
using RenriVel.Sync.Client.Generated.Models;
using System;

namespace RenriVel.Protocols.DravaNor;

internal static class DravaNorConflictConvergence
{
	public static bool TryCreateConfirmation(
		SyncOperation sentOperation,
		ConflictRecord conflict,
		out EntityChangeConfirmation? confirmation)
	{
		confirmation = null;

		if (conflict.Id != sentOperation.Id)
		{
			return false;
		}

		var serverItem = conflict.ServerItem;
		// The conflict's own version is used first, then the server item's version, then 0.
		var serverVersion = conflict.ServerVersion ?? serverItem?.Version ?? 0L;

		if (sentOperation.Operation == Operation.Delete)
		{
			// A delete counts as accepted if the server item is deleted or the conflict reason is
			// a version mismatch or exhausted retries.
			var deleteAlreadyAcceptedByServer = serverItem?.IsDeleted == true
				|| conflict.Reason is ConflictReason.VersionMismatch or ConflictReason.RetryExhausted;
			if (!deleteAlreadyAcceptedByServer)
			{
				return false;
			}

			confirmation = CreateConfirmation(sentOperation, serverVersion);
			return true;
		}

		// A non-delete operation converges only when the server item is decrypted, not deleted, of
		// the same entity type, newer than the sent version, and holds exactly the same value. For
		// example, sent version 4 against server version 5 with identical text gives a
		// confirmation with version 5.
		if (serverItem is not DravaNorDecryptedChangedItem serverDecryptedItem ||
			serverItem.IsDeleted == true ||
			serverItem.Entity != sentOperation.EntityType ||
			serverVersion <= sentOperation.Version ||
			!string.Equals(serverDecryptedItem.DecryptedValue, sentOperation.Value, StringComparison.Ordinal))
		{
			return false;
		}

		confirmation = CreateConfirmation(sentOperation, serverVersion);
		return true;
	}

	private static EntityChangeConfirmation CreateConfirmation(SyncOperation sentOperation, long serverVersion)
	{
		return new EntityChangeConfirmation
		{
			Id = sentOperation.Id,
			Entity = sentOperation.EntityType,
			Operation = sentOperation.Operation,
			Version = checked((int)serverVersion)
		};
	}
}
