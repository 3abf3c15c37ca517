/*
 * SQLite privacy entry that adds a back-reference to its owning list; both constructors hand the
 * entry data to the base class and store the given parent as-is, without checking it.
 */
namespace RenriVel.Storage.Data.SQLite
{
    class DbPrivacyItemRepositoryItem : PrivacyItemRepositoryItem
    {
        internal DbPrivacyListRepositoryItem parentItem;

        public DbPrivacyItemRepositoryItem(ulong oid, DbPrivacyListRepositoryItem parentItem, IM.IPrivacyItem item)
            : base(oid, item)
        {
            this.parentItem = parentItem;
        }

        public DbPrivacyItemRepositoryItem(ulong oid, DbPrivacyListRepositoryItem parentItem, IM.PrivacyItemType type, string resourceIdentifier, IM.PrivacyItemFlags flags)
            : base(oid, type, resourceIdentifier, flags)
        {
            this.parentItem = parentItem;
        }
    }
}
