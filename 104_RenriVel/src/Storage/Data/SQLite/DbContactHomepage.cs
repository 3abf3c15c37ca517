using System;
using RenriVel.Contact;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data.SQLite
{
	/// <summary>
	/// Class for Homepage
	/// </summary>
	internal class DbContactHomepage : ContactHomepage
	{
		internal DbContactRepositoryItem parentItem;

		/// <summary>
		/// Constructs a new instance of <see cref="DbContactHomepage"/>.
		/// </summary>
		/// <param name="oid">Object ID</param>
		/// <param name="parentItem">Parent item</param>
		/// <param name="item">Source item</param>
		public DbContactHomepage(ulong oid, DbContactRepositoryItem parentItem, ContactHomepage item)
			: base(oid, item)
		{
			this.parentItem = parentItem;
		}

		/// <summary>
		/// Constructs a new instance of <see cref="DbContactHomepage"/>.
		/// </summary>
		/// <param name="oid">Object ID</param>
		/// <param name="parentItem">Parent item</param>
		/// <param name="url">URL of the homepage</param>
		/// <param name="purpose">Purpose</param>
		/// <param name="description">Description</param>
		public DbContactHomepage(ulong oid, DbContactRepositoryItem parentItem,
						string url, string purpose, string description)
			: base(oid, url, purpose, description)
		{
			this.parentItem = parentItem;
		}
	}
}
