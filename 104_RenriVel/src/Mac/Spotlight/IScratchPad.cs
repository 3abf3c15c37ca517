using LiteDB;
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;

namespace RenriVel.Mac.Spotlight
{
    /// <summary>
    /// Persistent queue of pending index work per account, kept so work can resume later.
    /// </summary>
    public interface IScratchPad : IDisposable
    {
        /// <summary>
        /// Clears the repository of any data.
        /// </summary>
        void Clear();
        SpotlightIndexerRepository Repository { get; }

        // MaxOid handling

        bool AnyMaxOidExists(string accountId = null, ItemType? itemType = null, SubType? subType = null);
        /// <summary>
        /// Returns false when no max oid is stored for the account and item type.
        /// </summary>
        bool ReadMaxOid(string accountId, ItemType itemType, out ulong oid);
        /// <summary>
        /// Records the highest oid processed so far for the account and item type.
        /// </summary>
        void WriteMaxOid(string accountId, ItemType itemType, ulong oid);

        // Account handling

        /// <summary>
        /// Adds an account.
        /// </summary>
        void AddAccount(string accountId);
        
        /// <summary>
        /// Removes an account.
        /// </summary>
        void RemoveAccount(string accountId);
        
        /// <summary>
        /// Returns all accounts.
        /// </summary>
        List<string> GetAllAccountIDs();

        // Domain deletion handling

        /// <summary>
        /// Adds a DomainID for delayed deletion of index data that belongs to it
        /// </summary>
        void AddDomainDeletion(string domainId);
        
        /// <summary>
        /// Removes DomainID from the delayed deletion queue
        /// </summary>
        void RemoveDomainDeletion(string domainId);
        
        /// <summary>
        /// Returns all delayed domain deletions.
        /// </summary>
        List<string> GetAllDomainDeletions();

        // Deferred index handling

        /// <summary>
        /// Adds an item for delayed inclusion into the Spotlight index
        /// </summary>
        void AddDeferredIndexItem(string accountId, ItemType itemType, ulong oid);
        
        /// <summary>
        /// Removes an item from the delayed inclusion queue.
        /// </summary>
        void RemoveDeferredIndexItem(string accountId, ItemType itemType, ulong oid);
        
        /// <summary>
        /// Returns a list of up to maxCount entries from the ScratchPad. If maxCount
        /// is 0 or negative, the entire list is returned.
        /// </summary>
        List<IScratchPadItem> GetDeferredIndexItems(int maxCount = 0);

        // Deferred delete handling

        /// <summary>
        /// Adds an item for delayed removal from the Spotlight index
        /// </summary>
        void AddDeferredDeleteItem(string accountId, ItemType itemType, ulong oid);
        
        /// <summary>
        /// Removes an item from the delayed deletion queue.
        /// </summary>
        void RemoveDeferredDeleteItem(string accountId, ItemType itemType, ulong oid);
        
        /// <summary>
        /// Returns a list of up to maxCount entries from the ScratchPad deletion queue. If 
        /// maxCount is 0 or negative, the entire list is returned.
        /// </summary>
        List<IScratchPadItem> GetDeferredDeleteItems(int maxCount = 0);

        /// <summary>
        /// Removes all items that belong to a specific account.
        /// </summary>
        void RemoveAccountItems(string accountId);
    }
}
