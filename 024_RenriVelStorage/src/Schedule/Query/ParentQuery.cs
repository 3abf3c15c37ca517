/*
 * Matches items whose "parent" field holds one of the given oids by passing the field name and the
 * oids to ListQuery.
 */
using System.Collections.Generic;

using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query for recurring items by their parent oid
    /// </summary>
    public class ParentQuery : ListQuery<ulong>
    {
        public ParentQuery(IReadOnlyCollection<ulong> parentOids) :
            base(
                "parent",
                parentOids)
        {
        }

        /// <summary>
        /// Single-oid form of the same list match on "parent".
        /// </summary>
        public ParentQuery(ulong parentOid) :
            base(
                "parent",
                parentOid)
        {
        }
    }
}
