/*
 * Lists the sort fields for indexed attachments. Each field is built from a single name alone,
 * with no SQL expression or display converter, so sorting and display both use that raw value.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.IndexedAttachment
{
    public static class IndexedAttachmentSort
    {
        public static readonly SortField FileName = new SortField("FileName");
        public static readonly SortField Size = new SortField("Size");
        public static readonly SortField ItemType = new SortField("ItemType");
        public static readonly SortField SenderReceiverDisplayName = new SortField("SenderReceiverDisplayName");
        public static readonly SortField SenderReceiverEmailAddress = new SortField("SenderReceiverEmailAddress");
        public static readonly SortField Subject = new SortField("Subject");
        public static readonly SortField Date = new SortField("Date");
        public static readonly SortField Account = new SortField("Account");
    }
}
