/*
 * Pairs decrypted changed items with the invalid-entity incidents collected alongside them.
 */
using RenriVel.Sync;
using System.Collections.Generic;

namespace RenriVel.Protocols.DravaNor;

internal sealed record DravaNorDecryptedItemsResult(
	IReadOnlyList<DravaNorDecryptedChangedItem> Items,
	IReadOnlyList<EmSyncInvalidEntityIncident> Incidents
);
