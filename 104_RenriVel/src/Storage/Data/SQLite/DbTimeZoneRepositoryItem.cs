using System;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data.SQLite
{
	/// <summary>
	/// Internal class that represents timeZone object in DB.
	/// </summary>
	internal class DbTimeZoneRepositoryItem : TimeZoneRepositoryItem
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="oid">Object id</param>
		/// <param name="timeZoneHash">Hash of timezone</param>
		/// <param name="timeZone">Binary timezone Data object</param>
		public DbTimeZoneRepositoryItem(UInt64 oid, byte[] timeZoneHash, byte[] timeZone)
			: base(oid, timeZoneHash, timeZone)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="oid">Object id</param>
		/// <param name="timeZone">TimeZone (from view)</param>
		public DbTimeZoneRepositoryItem(UInt64 oid, ITimeZoneRepositoryItem timeZone)
			: base(oid, timeZone.TimeZoneHash, timeZone.TimeZone)
		{ }

		/// <summary>
		/// Copies the item. Oid set to 0.
		/// </summary>
		/// <returns>Copy of an item.</returns>
		public override IRepositoryItem Copy()
		{
			// The copy is a plain TimeZoneRepositoryItem, not a DbTimeZoneRepositoryItem.
			return new TimeZoneRepositoryItem(0, TimeZoneHash, TimeZone);
		}
	}
}
