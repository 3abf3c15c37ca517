/*
 * Names the address list DELEGATED-TO; converting a null array gives null, and an empty array
 * throws in the base constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class DelegatedTo(Uri[] addresses) : AddressListParameter("DELEGATED-TO", addresses)
{
	[return: NotNullIfNotNull(nameof(addresses))]
	public static implicit operator DelegatedTo?(Uri[]? addresses) => addresses is null ? null : new DelegatedTo(addresses);
}
