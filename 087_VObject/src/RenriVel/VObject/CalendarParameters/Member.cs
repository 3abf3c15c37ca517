/*
 * Names the address list MEMBER; a null array converts to null, and the base constructor rejects
 * an empty one.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class Member(Uri[] addresses) : AddressListParameter("MEMBER", addresses)
{
	[return: NotNullIfNotNull(nameof(addresses))]
	public static implicit operator Member?(Uri[]? addresses) => addresses is null ? null : new Member(addresses);
}
