using System;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Thin class representing item containing timeZone information
	/// </summary>
	public class TimeZoneRepositoryItem : RepositoryItem, ITimeZoneRepositoryItem
	{
		private byte[] timeZoneHash;
		private byte[] timeZone;

		/// <summary>
		/// Constructs empty class <see cref="TimeZoneRepositoryItem"/>
		/// </summary>
		/// <param name="timeZoneHash">Binary hash of time zone</param>
		/// <param name="timeZone">Binary value containing time zone info</param>
		public TimeZoneRepositoryItem(byte[] timeZoneHash, byte[] timeZone)
			: this(0, timeZoneHash, timeZone)
		{ }

		/// <summary>
		/// Constructs a new instance of <see cref="TimeZoneRepositoryItem"/>
		/// </summary>
		public TimeZoneRepositoryItem(UInt64 oid, byte[] timeZoneHash, byte[] timeZone)
			: base(oid)
		{
			this.timeZoneHash = timeZoneHash;
			this.timeZone = timeZone;
		}

		/// <summary>
		/// Hash of timezone containing all the rules.
		/// </summary>
		public byte[] TimeZoneHash {
			get { return timeZoneHash; }
		}

		/// <summary>
		/// Binary timezone containing all the time zone rules.
		/// </summary>
		public byte[] TimeZone {
			get { return timeZone; }
		}

		/// <summary>
		/// Copies the item. Oid set to 0.
		/// </summary>
		/// <returns>Copy of an item.</returns>
		public override IRepositoryItem Copy()
		{
			// The byte arrays are shared with the copy, not duplicated.
			return new TimeZoneRepositoryItem(0, timeZoneHash, timeZone);
		}
	}
}
