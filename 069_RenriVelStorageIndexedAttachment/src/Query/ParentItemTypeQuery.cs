/*
 * Matches a single ulong value on the parentItemType field through the FieldQuery base.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class ParentItemTypeQuery : FieldQuery<ulong>
    {
        public ParentItemTypeQuery(ulong value) : base("parentItemType", value)
        {
        }
    }
}
