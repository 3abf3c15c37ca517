/*
 * Stands in for a repository of T that holds nothing: queries return empty collections, zero
 * counts or default values, modifications and removals are ignored, and event subscriptions are
 * dropped. Adding, reverting and most backup members throw NotSupportedException, so those calls
 * fail instead of returning an empty result. A shared instance is exposed through a static field,
 * and the protected constructor lets subclasses derive from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data
{
    public class DummyRepository<T> : IRepository<T>, IBackupCapableRepository
    {
        /// <summary>
        /// Static fields of a generic class are separate for each type argument, so there is one
        /// shared instance per closed type T.
        /// </summary>
        public static IRepository<T> Value = new DummyRepository<T>();

        /// <summary>
        /// Protected, so outside code reaches an instance only through Value or a subclass.
        /// </summary>
        protected DummyRepository()
        {
        }

        /// <summary>
        /// The add and remove accessors ignore the handler, so no subscriber is stored or ever
        /// raised; the same holds for the four events below.
        /// </summary>
        event EventHandler<ItemEventArgs<T>> IRepository<T>.AddedItems { add { } remove { } }

        event EventHandler<ItemPropertyChangedEventArgs<T>> IRepository<T>.ModifiedItems { add { } remove { } }

        event EventHandler<ItemPropertyChangedEventArgs<T>> IRepository<T>.ModifyingItems { add { } remove { } }

        event EventHandler<ItemEventArgs<T>> IRepository<T>.RemovedItems { add { } remove { } }

        event EventHandler<ItemEventArgs<T>> IRepository<T>.RemovingItems { add { } remove { } }

        /// <summary>
        /// Reports zero items repaired whatever mode is given.
        /// </summary>
        long IRepositoryBase.Repair(RepairMode mode, CancellationToken token)
        {
            return 0;
        }

        /// <summary>
        /// Throws rather than echoing the items back, so a caller can never take an add as having
        /// stored anything.
        /// </summary>
        IEnumerable<T> IRepository<T>.Add<ST>(object? senderContext, IEnumerable<ST> items)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Keeps whatever slot a compactor assigns, while Compact and GetFreePageCount always
        /// report zero pages.
        /// </summary>
        int ICompactable.CompactorSlot { get; set; }
        long ICompactable.Compact(long pages) => 0;
        void IDisposable.Dispose() { }

        public IEnumerable<T> Find(QueryCondition? condition = null, OrderModifier? order = null, int? limit = null)
        {
            return [];
        }

        public T FindByOid(ulong oid)
        {
            return default!;
        }

        public T[] FindByOids(IList<ulong> oids)
        {
            // One default entry per requested oid keeps the result length equal to the input:
            // three oids give an array of three defaults, null for reference types.
            return oids.Select(_ => default(T)!).ToArray();
        }

        public void FindByOids(IList<ulong> oids, T[] items)
        {
            // Clears the whole items array, not just the first oids.Count slots, so entries past
            // the requested count are reset as well.
            Array.Clear(items, 0, items.Length);
        }

        /// <summary>
        /// Each call builds a new empty list, so a caller may add to it without affecting later
        /// calls.
        /// </summary>
        public List<SortKey> FindOids(QueryCondition? condition, CancellationToken cancellationToken, params SortField[] sortKeys)
            => new();

        public List<SortKey> FindOids(QueryCondition? condition, OrderModifier? order, int? limit, CancellationToken cancellationToken, params SortField[] sortKeys)
            => new();

        /// <summary>
        /// The callbacks are never invoked.
        /// </summary>
        public void IterateOids(Action<SortKey> callback, QueryCondition? condition, params SortField[] sortKeys) { }
        public void IterateRecordIds(Action<RecordIds> callback, QueryCondition? condition) { }

        /// <summary>
        /// Zero for any condition, including null.
        /// </summary>
        public ulong GetCount(QueryCondition? query)
        {
            return 0;
        }

        long ICompactable.GetFreePageCount() => 0;

        /// <summary>
        /// Zero for any property name, whether or not such a property exists.
        /// </summary>
        ulong IRepository<T>.GetMax(string propertyName, QueryCondition? query)
        {
            return 0;
        }

        ulong IRepository<T>.GetMin(string propertyName, QueryCondition? query)
        {
            return 0;
        }

        void IRepository<T>.Modify<ST>(object? senderContext, IEnumerable<ST> items, IReadOnlyList<string> propertyNames)
        {
        }

        void IRepository<T>.Remove<ST>(object? senderContext, IEnumerable<ST> items)
        {
        }

        /// <summary>
        /// Throws like Add, since there is no stored item to revert to.
        /// </summary>
        T IRepository<T>.Revert(ulong oid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Backup, AcquireReservedLock, StartImmediateReadTransaction, TotalSize and
        /// CreateBackupConnection all throw NotSupportedException.
        /// </summary>
        public void Backup(string dataStoreLocation, IDbConnection sourceConnection, IDbConnection destinationConnection, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            throw new NotSupportedException();
        }

        public IDisposable AcquireReservedLock()
        {
            throw new NotSupportedException();
        }

        public IDbTransaction StartImmediateReadTransaction(IDbConnection backupSourceConnection)
        {
            throw new NotSupportedException();
        }

        public long TotalSize
        {
            get { throw new NotSupportedException(); }
        }

        public IDbConnection CreateBackupConnection()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other backup members, the two checkpoint methods return quietly instead of
        /// throwing.
        /// </summary>
        public void CheckpointDatabase()
        {
        }

        public void ForceCheckpointAndCleanup()
        {
        }

        /// <summary>
        /// Virtual so a subclass can report statistics; this one returns a new empty dictionary on
        /// each call.
        /// </summary>
        public virtual IDictionary<string, string> GetStatistics(CancellationToken cancellationToken)
            => new Dictionary<string, string>();
    }
}
