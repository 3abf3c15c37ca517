/*
 * Wraps IndexedAttachmentFlags as a FlagsQuery by casting the enum value to ulong.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class IndexedAttachmentFlagsQuery : FlagsQuery
    {
        public IndexedAttachmentFlagsQuery(IndexedAttachmentFlags flags) : base((ulong)flags)
        {
        }
    }
}
