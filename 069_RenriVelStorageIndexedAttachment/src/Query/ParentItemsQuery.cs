/*
 * Builds a list query on the parentItemId field from the caller's read-only collection of ulong
 * identifiers.
 */
using System.Collections.Generic;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class ParentItemsQuery : ListQuery<ulong>
    {
        public ParentItemsQuery(IReadOnlyCollection<ulong> values) : base("parentItemId", values)
        {
        }
    }
}
