/*
 * Base for parameters whose content is a nonempty list of URIs; the array is stored as given and
 * compared element by element.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace RenriVel.VObject.CalendarParameters;

public class AddressListParameter : Parameter
{
	#region Fields
	private Uri[] addresses;
	#endregion

	#region Constructors
	public AddressListParameter(string name, Uri[] addresses)
		: base(name)
	{
		// An empty array is rejected here; a null array fails on the Length read instead.
		if (addresses.Length == 0) throw new ArgumentOutOfRangeException(nameof(addresses));
		this.addresses = addresses;
	}
	#endregion

	[return: NotNullIfNotNull(nameof(addressList))]
	public static implicit operator Uri[]?(AddressListParameter? addressList) => addressList?.Addresses;

	#region Properties
	public override string Value { get; } = "";

	public Uri[] Addresses => addresses!;
	#endregion

	#region Methods

	#region Object Overrides
	public override int GetHashCode() => base.GetHashCode();

	/// <summary>
	/// Lists are equal when the names match and the URIs are equal in the same order, so [a,b]
	/// differs from [b,a].
	/// </summary>
	public override bool Equals(object? obj) =>
		obj is not AddressListParameter c ? base.Equals(obj) : string.Equals(Name, c.Name) && Addresses.SequenceEqual(c.Addresses);
	#endregion

	#endregion
}
