/*
 * Defines an entry in the indexing queue: which item, of which numeric type, is to be added to or
 * removed from the index, and when the request was made, along with the field keys used to store
 * it.
 */
using RenriVel.Storage.Data;
using System;

namespace RenriVel.Storage.IndexedAttachment
{
    public enum QueueAction
    {
        Add,
        Remove
    }
}

namespace RenriVel.Storage.IndexedAttachment.Data
{
    public interface IIndexingQueueRepositoryItem : IRepositoryItem
    {
        int ItemType { get; set; }

        ulong ItemOid { get; set; }

        QueueAction Action { get; set; }

        DateTime Timestamp { get; set; }
    }

    public class IndexingQueueRepositoryItem : IIndexingQueueRepositoryItem
    {
        public static class FieldNames
        {
            public const string ItemType = "itemType";

            /// <summary>
            /// The stored key is itemId even though the property is ItemOid; lookups must use this
            /// constant rather than the property name.
            /// </summary>
            public const string ItemOid = "itemId";

            public const string Action = "action";

            public const string Timestamp = "timestamp";
        }

        /// <summary>
        /// Sets all four queued values at once; each stays settable afterward.
        /// </summary>
        public IndexingQueueRepositoryItem(ulong itemOid, int itemType, QueueAction action, DateTime timestamp)
        {
            ItemOid = itemOid;
            ItemType = itemType;
            Action = action;
            Timestamp = timestamp;
        }

        public int ItemType { get; set; }

        public ulong ItemOid { get; set; }

        public QueueAction Action { get; set; }

        public DateTime Timestamp { get; set; }

        public ulong Oid
        {
            get { throw new NotImplementedException(); }
        }

        public IRepositoryItem Copy()
        {
            throw new NotImplementedException();
        }
    }
}
