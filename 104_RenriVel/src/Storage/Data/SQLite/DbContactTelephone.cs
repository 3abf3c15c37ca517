/*
 * Telephone entry linked to a parent DbContactRepositoryItem. Both constructors only add that
 * parent link to the data taken by the base ContactTelephone.
 */
namespace RenriVel.Storage.Data.SQLite
{
	internal class DbContactTelephone : ContactTelephone
	{
		internal DbContactRepositoryItem parentItem;

		public DbContactTelephone(ulong oid, DbContactRepositoryItem parentItem, ContactTelephone item)
			: base(oid, item)
		{
			// The copy constructor also copies the telephone values through the base constructor.
			this.parentItem = parentItem;
		}

		public DbContactTelephone(ulong oid, DbContactRepositoryItem parentItem, string prefix, string telephone, string suffix, string purpose, string description, bool isPrimary)
			: base(oid, prefix, telephone, suffix, purpose, description, isPrimary)
		{
			this.parentItem = parentItem;
		}
	}
}
