/*
 * Looks up per-machine MSI product registrations that share an upgrade code.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Updates;

internal interface IMsiProductInventory
{
	IReadOnlyList<MsiProductRegistration> GetPerMachineRelatedProducts(Guid upgradeCode);
}
