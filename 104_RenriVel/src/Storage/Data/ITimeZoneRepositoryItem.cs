using System;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represent an time-zone stored in the repository.
	/// </summary>
	public interface ITimeZoneRepositoryItem  : IRepositoryItem
	{
		/// <summary>
		/// Hash of the serialized zone, used as the lookup key; TimeZone holds the serialized zone.
		/// </summary>
		byte[] TimeZoneHash { get;}
		byte[] TimeZone { get;}
	}
}
