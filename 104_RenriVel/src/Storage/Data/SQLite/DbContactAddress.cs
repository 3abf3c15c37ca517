using System;
using RenriVel.Contact;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data.SQLite
{
	/// <summary>
	/// Class for contact address.
	/// </summary>
	internal class DbContactAddress : ContactAddress
	{
		internal DbContactRepositoryItem parentItem;

		/// <summary>
		/// Constructs a new instance of <see cref="DbContactAddress"/>.
		/// </summary>
		/// <param name="oid">Object ID</param>
		/// <param name="parentItem">Parent item</param>
		/// <param name="item">Source item</param>
		public DbContactAddress(ulong oid, DbContactRepositoryItem parentItem, ContactAddress item)
			: base(oid, item)
		{
			this.parentItem = parentItem;
		}

		/// <summary>
		/// Constructs a new instance of <see cref="DbContactAddress"/>.
		/// </summary>
		/// <param name="oid">Object ID</param>
		/// <param name="parentItem">Parent item</param>
		/// <param name="mailingName">Mailing name</param>
		/// <param name="street">Street</param>
		/// <param name="city">City</param>
		/// <param name="county">County</param>
		/// <param name="country">Country</param>
		/// <param name="zip">ZIP</param>
		/// <param name="purpose">Purpose</param>
		/// <param name="description">Description</param>
		/// <param name="geo">Geographical location</param>
		/// <param name="isPrimary">Whether address is primary address</param>
		public DbContactAddress(ulong oid, DbContactRepositoryItem parentItem,
						string mailingName, string street, string city, string county, string country, string zip,
						string purpose, string description, string geo, bool isPrimary)
			: base(oid, mailingName, street, city, county, country, zip, purpose, description, geo, isPrimary)
		{
			this.parentItem = parentItem;
		}
	}
}
