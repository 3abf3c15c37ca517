/*
 * Keeps small bookkeeping rows for the Spotlight indexer in a SpotlightIndexerRepository: a
 * highest-seen oid per account and item type, the set of known accounts, domains queued for
 * deletion, and items whose indexing or deletion has been deferred. Each kind of row is told apart
 * by its ScratchType and reuses the same columns (AccountId, ItemType, SubType, UlongValue,
 * StringValue). Writers fetch the matching rows, then add one if none exist or trim duplicates
 * down to the first, all while holding the repository's reserved lock so the check and the write
 * are not split. The repository is built on the program-wide store, a caller's store, or a store
 * this object opens itself and later disposes.
 */
namespace RenriVel.Mac.Spotlight {
    // Imports
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Collections.Generic;
    using RenriVel;
    using RenriVel.Storage.Data;
    
    
    public class ScratchPad : IScratchPad, System.IDisposable {
        
        /// <summary>
        /// Set by the first Dispose call so later calls return before disposing the repository and
        /// store a second time.
        /// </summary>
        bool disposed = false;

        public SpotlightIndexerRepository Repository { get; private set; }
        /// <summary>
        /// Only the location constructor sets this, so it is non-null only when this object opened
        /// the store itself; Dispose relies on that to close just the store it owns.
        /// </summary>
        protected DataStore DataStore { get; private set; }
        
        /// <summary>
        /// Uses the shared Program.DataStore, which is not kept in DataStore and so is left open by
        /// Dispose.
        /// </summary>
        public ScratchPad() 
        {
            Repository = new SpotlightIndexerRepository(Program.DataStore, String.Empty);
        }
        
        /// <summary>
        /// Opens a store at the given location; this instance owns it and closes it in Dispose.
        /// </summary>
        public ScratchPad(string location) 
        {
            DataStore = new DataStore(location, (DataStoreOptions)15);
            Repository = new SpotlightIndexerRepository(DataStore, String.Empty);
        }
        
        /// <summary>
        /// The caller's store is handed straight to the repository and not kept, so Dispose leaves
        /// it open for the caller to close.
        /// </summary>
        public ScratchPad(DataStore dataStore) 
        {
            Repository = new SpotlightIndexerRepository(dataStore, String.Empty);
        }
        
        public void Dispose() 
        {
            if(disposed)
            {
                return;
            }
            disposed = true;
            // The repository is disposed before the store it was built on.
            Repository.Dispose();
            // Null unless the location constructor ran, in which case the owned store is closed
            // here.
            DataStore?.Dispose();
        }

        public void Clear()
        {
            ((SpotlightIndexerRepository)Repository).Clear();
        }

        /// <summary>
        /// Passes the optional filters through as given; with all three left null it is the
        /// broadest MaxId check this class makes.
        /// </summary>
        public bool AnyMaxOidExists(string accountId = null, 
                                     ItemType? itemType = null, 
                                     SubType? subType = null) {
            return ((SpotlightIndexerRepository)Repository).Exists(ScratchType.MaxId, accountId, itemType, subType);
        }
        
        /// <summary>
        /// Returns false with oid 0 when no MaxId row matches; when duplicates exist, the first row
        /// the repository returns wins, which is the same row WriteMaxOid keeps.
        /// </summary>
        public bool ReadMaxOid(string accountId, 
                                ItemType itemType, 
                                out ulong oid)
        {
            List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.MaxId, accountId, itemType, null, null, 
                                                      0, null, null);
            if(list.Count == 0)
            {
                oid = 0;
                return false;
            }

            oid = list[0].UlongValue;
            
            return true;
        }
        
        /// <summary>
        /// Upserts the MaxId row for an account and item type, leaving one row holding the new
        /// value.
        /// </summary>
        public void WriteMaxOid(string accountId, 
                                 ItemType itemType,
                                 ulong oid)
        {
            // Holding the reserved lock across the lookup and the write keeps two writers that
            // both take this lock from each seeing no row and each adding one.
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.MaxId, accountId, itemType, null, null, 0, null, null);
                if(list.Count == 0)
                {
                    // New rows are created with oid 0 and SubType.Undefined; the max oid itself
                    // lives in UlongValue.
                    ScratchPadItem sp = 
                        new ScratchPadItem(0) {
                                ScratchType = ScratchType.MaxId, 
                                AccountId = accountId, 
                                ItemType = itemType, 
                                SubType = SubType.Undefined,
                                UlongValue = oid
                            };
                    ((SpotlightIndexerRepository)Repository).Add(this, System.Linq.Enumerable.Repeat(sp, 1));
                    return;
                }
                
                // Duplicates beyond the first are deleted: with three matches, GetRange(1, 2)
                // removes the second and third, and the first is updated below.
                if(list.Count > 1)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list.GetRange(1, list.Count - 1));
                }
                
                // The value is set on the fetched object, then only the ulongValue column is
                // written back through Modify.
                list[0].UlongValue = oid;
                
                ((SpotlightIndexerRepository)Repository).Modify(this, 
                                    System.Linq.Enumerable.Repeat(list[0], 1),
                                    new string[] {
                                            ScratchPadItem.FieldNames.UlongValue
                                        });
            }
        }
        
        /// <summary>
        /// Records that an account is known, leaving at most one Account row for it; the row's
        /// ItemType and UlongValue are fixed values and play no part in the lookup.
        /// </summary>
        public void AddAccount(string accountId)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.Account, accountId, null, null, null, 0, null, null);
                if(list.Count == 0)
                {
                    ScratchPadItem sp = 
                        new ScratchPadItem(0) {
                                ScratchType = ScratchType.Account, 
                                AccountId = accountId, 
                                ItemType = ItemType.Mail, 
                                SubType = SubType.Undefined,
                                UlongValue = 0
                            };
                    ((SpotlightIndexerRepository)Repository).Add(this, System.Linq.Enumerable.Repeat(sp, 1));
                    return;
                }
                
                // For an account already present nothing is updated; only extra rows are trimmed.
                if(list.Count > 1)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list.GetRange(1, list.Count - 1));
                }
            }
        }
        
        /// <summary>
        /// Drops only the Account rows for this id; MaxId and deferred rows are left for
        /// RemoveAccountItems.
        /// </summary>
        public void RemoveAccount(string accountId)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.Account, accountId, null, null, null, 0, null, null);
                if(list.Count > 0)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list);
                }
            }
        }
        
        /// <summary>
        /// Lists each distinct non-empty account id found on Account rows; the HashSet removes
        /// duplicates, and its enumeration order, not storage order, decides the list order.
        /// </summary>
        public List<string> GetAllAccountIDs()
        {
            HashSet<string> accIdsHash = new HashSet<string>();
            
            foreach(IScratchPadItem item in ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.Account, null, null, null, 
                                                        null, 0, null, null)) 
            {
                if(!String.IsNullOrEmpty(item.AccountId))
                {
                    accIdsHash.Add(item.AccountId);
                }
            }
            
            return new List<string>(accIdsHash);
        }
        
        /// <summary>
        /// Queues a domain for deletion; the id is stored in StringValue and AccountId stays null
        /// on the new row.
        /// </summary>
        public void AddDomainDeletion(string domainId)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                // The domain id is not one of the GetItems filters, so every DeleteDomain row is
                // fetched and matched here with ordinal string equality.
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.DeleteDomain, null, null, null, 
                                                          null, 0, null, null).Where((IScratchPadItem x) => x.StringValue == domainId).ToList();
                if(list.Count == 0)
                {
                    ScratchPadItem sp = 
                        new ScratchPadItem(0) {
                                ScratchType = ScratchType.DeleteDomain, 
                                StringValue = domainId,
                                ItemType = ItemType.Mail, 
                                SubType = SubType.Undefined,
                                UlongValue = 0
                            };
                    ((SpotlightIndexerRepository)Repository).Add(this, System.Linq.Enumerable.Repeat(sp, 1));
                    return;
                }
                
                // Same trimming as the other Add methods, keeping the first match.
                if(list.Count > 1)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list.GetRange(1, list.Count - 1));
                }
            }
        }
        
        /// <summary>
        /// Removes every DeleteDomain row whose StringValue equals domainId, duplicates included.
        /// </summary>
        public void RemoveDomainDeletion(string domainId)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.DeleteDomain, null, null, null, 
                                                          null, 0, null, null).Where((IScratchPadItem x) => x.StringValue == domainId).ToList();
                if(list.Count > 0)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list);
                }
            }
        }
        
        /// <summary>
        /// Unlike GetAllAccountIDs, only null is skipped, so an empty domain id would be returned.
        /// </summary>
        public List<string> GetAllDomainDeletions()
        {
            HashSet<string> domIdsHash = new HashSet<string>();
            
            foreach(IScratchPadItem item in ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.DeleteDomain, null, null, null, 
                                                       null, 0, null, null)) 
            {
                string stringValue = item.StringValue;
                if(stringValue != null)
                {
                    domIdsHash.Add(stringValue);
                }
            }
            
            return new List<string>(domIdsHash);
        }
        
        /// <summary>
        /// A deferred index entry is keyed by account, item type and oid; the oid is passed as the
        /// fifth GetItems argument and stored in UlongValue.
        /// </summary>
        public void AddDeferredIndexItem(string accountId, ItemType itemType, ulong oid)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.IndexItem, accountId, itemType, null, 
                                                          oid, 0, null, null);
                if(list.Count == 0)
                {
                    ScratchPadItem sp = 
                        new ScratchPadItem(0) {
                                ScratchType = ScratchType.IndexItem,
                                AccountId = accountId, 
                                ItemType = itemType, 
                                SubType = SubType.Undefined,
                                UlongValue = oid
                            };
                    ((SpotlightIndexerRepository)Repository).Add(this, System.Linq.Enumerable.Repeat(sp, 1));
                    return;
                }
                
                if(list.Count > 1)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list.GetRange(1, list.Count - 1));
                }
            }
        }
        
        /// <summary>
        /// Removes every deferred index row matching that account, item type and oid, duplicates
        /// included.
        /// </summary>
        public void RemoveDeferredIndexItem(string accountId, ItemType itemType, ulong oid)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.IndexItem, accountId, itemType, null, 
                                                          oid, 0, null, null);
                if(list.Count > 0)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list);
                }
            }
        }
        
        /// <summary>
        /// Rows come back ordered by ulongValue descending, so the highest oid is first: stored
        /// oids 5, 12 and 9 return as 12, 9, 5. maxCount is passed through; its default 0 is the
        /// same value the other lookups here pass when they want every match.
        /// </summary>
        public List<IScratchPadItem> GetDeferredIndexItems(int maxCount = 0)
        {
            return ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.IndexItem, null, null, null, null, 
                                    maxCount, 
                                    ScratchPadItem.FieldNames.UlongValue, 
                                    "DESC");
        }

        /// <summary>
        /// Mirrors AddDeferredIndexItem for the DeleteItem queue; the two queues are separate, so
        /// one oid can sit in both.
        /// </summary>
        public void AddDeferredDeleteItem(string accountId, ItemType itemType, ulong oid)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.DeleteItem, accountId, itemType, null, 
                                                          oid, 0, null, null);
                if(list.Count == 0)
                {
                    ScratchPadItem sp = 
                        new ScratchPadItem(0) {
                                ScratchType = ScratchType.DeleteItem,
                                AccountId = accountId, 
                                ItemType = itemType, 
                                SubType = SubType.Undefined,
                                UlongValue = oid
                            };
                    ((SpotlightIndexerRepository)Repository).Add(this, System.Linq.Enumerable.Repeat(sp, 1));
                    return;
                }
                
                if(list.Count > 1)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list.GetRange(1, list.Count - 1));
                }
            }
        }
        
        /// <summary>
        /// Removes every deferred delete row matching that account, item type and oid.
        /// </summary>
        public void RemoveDeferredDeleteItem(string accountId, ItemType itemType, ulong oid)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.DeleteItem, accountId, itemType, null, 
                                                          oid, 0, null, null);
                if(list.Count > 0)
                {
                    ((SpotlightIndexerRepository)Repository).Remove(this, list);
                }
            }
        }
        
        /// <summary>
        /// Same ordering and maxCount handling as GetDeferredIndexItems, applied to DeleteItem
        /// rows.
        /// </summary>
        public List<IScratchPadItem> GetDeferredDeleteItems(int maxCount = 0)
        {
            return ((SpotlightIndexerRepository)Repository).GetItems(ScratchType.DeleteItem, null, null, null, null, 
                                    maxCount, 
                                    ScratchPadItem.FieldNames.UlongValue, 
                                    "DESC");
        }

        /// <summary>
        /// Removes an account's MaxId, deferred index and deferred delete rows for every item type
        /// under one hold of the lock; the Account row and DeleteDomain rows stay, so RemoveAccount
        /// is still needed to drop the account itself.
        /// </summary>
        public void RemoveAccountItems(string accountId)
        {
            using(((SpotlightIndexerRepository)Repository).ReservedLock())
            {
                foreach(ScratchType stype in new ScratchType[] { ScratchType.MaxId, 
                                                                  ScratchType.IndexItem, 
                                                                  ScratchType.DeleteItem })
                {
                    List<IScratchPadItem> list = ((SpotlightIndexerRepository)Repository).GetItems(stype, accountId, null, null,
                                                              null, 0, null, null);
                    if(list.Count > 0)
                    {
                        ((SpotlightIndexerRepository)Repository).Remove(this, list);
                    }
                }
            }
        }
    }
}
