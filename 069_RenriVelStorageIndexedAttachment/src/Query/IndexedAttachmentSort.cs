/*
 * Sort keys for indexed attachments, each a shared SortField named after its own field through
 * nameof, so renaming a field changes its key string.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public static class IndexedAttachmentSort
    {
        public static readonly SortField FileName = new(nameof(FileName));
        public static readonly SortField Size = new(nameof(Size));
        public static readonly SortField ItemType = new(nameof(ItemType));
        public static readonly SortField SenderReceiverDisplayName = new(nameof(SenderReceiverDisplayName));
        public static readonly SortField SenderReceiverEmailAddress = new(nameof(SenderReceiverEmailAddress));
        public static readonly SortField Subject = new(nameof(Subject));
        /// <summary>
        /// Only Date passes extra arguments: a default second argument and ItemSort.FixupDate as a
        /// third.
        /// </summary>
        public static readonly SortField Date = new(nameof(Date), default, ItemSort.FixupDate);
        public static readonly SortField Account = new(nameof(Account));
    }
}
