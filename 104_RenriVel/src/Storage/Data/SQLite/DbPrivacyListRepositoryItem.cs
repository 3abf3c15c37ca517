/*
 * Privacy list held in the SQLite repository, whose entries are read lazily from the store that
 * created it and then cached in the inherited items field.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Data.SQLite
{
    class DbPrivacyListRepositoryItem : PrivacyListRepositoryItem
    {
        internal DbPrivacyListRepository store;

        public DbPrivacyListRepositoryItem(ulong oid, DbPrivacyListRepository store, string accountId, string name, IM.PrivacyListFlags flags)
            : base(oid, accountId, name, flags)
        {
            this.store = store;
        }

        public DbPrivacyListRepositoryItem(ulong oid, DbPrivacyListRepository store, IPrivacyListRepositoryItem privacyList)
            : base(oid, privacyList.AccountId, privacyList.Name, privacyList.Flags)
        {
            this.store = store;
        }

        public override ICollection<PrivacyItemRepositoryItem> Items
        {
            get
            {
                // With no store, Items returns an empty read-only list and skips loading entirely,
                // so such an item never queries the database.
                if (store == null)
                {
                    //this item may be a copy or this item is deleted while still in use
                    return new List<PrivacyItemRepositoryItem>().AsReadOnly();
                }
                //load privacy items if they aren't loaded yet
                if (items == null)
                    items = store.LoadPrivacyItems(this);
                // Callers get a read-only snapshot of the cached list, so they cannot modify the
                // cache through it.
                return new List<PrivacyItemRepositoryItem>(items).AsReadOnly();
            }
        }

        public override IEnumerable<PrivacyItemRepositoryItem> AddPrivacyItem(IPrivacyListRepositoryItem parentItem, IEnumerable<IM.IPrivacyItem> newItems)
        {
            // The call goes through the factory's repository, not this item's store, and passes
            // the cached items field unchanged; that field stays null until Items has been read
            // once.
            return RepositoryFactory.PrivacyListRepository.AddPrivacyItem(parentItem, newItems, items);
        }
    }
}
