/*
 * A ChangedItem that also carries its value as decrypted text.
 */
using RenriVel.Sync.Client.Generated.Models;

namespace RenriVel.Protocols.DravaNor;

public class DravaNorDecryptedChangedItem : ChangedItem
{
	public string? DecryptedValue { get; set; }
}
