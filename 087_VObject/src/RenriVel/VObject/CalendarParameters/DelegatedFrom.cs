/*
 * Names the address list DELEGATED-FROM; converting a null array gives null, and an empty array
 * throws in the base constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class DelegatedFrom(Uri[] addresses) : AddressListParameter("DELEGATED-FROM", addresses)
{
	[return: NotNullIfNotNull(nameof(addresses))]
	public static implicit operator DelegatedFrom?(Uri[]? addresses) => addresses is null ? null : new DelegatedFrom(addresses);
}
