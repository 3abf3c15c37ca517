/*
 * Queries the "uniqueId" field using the Guid's default string form: lowercase hex digits grouped
 * with hyphens.
 */
using RenriVel.Storage.Query;
using System;

namespace RenriVel.Storage.Snippet.Query
{
    public class UniqueIdQuery : FieldQuery<string>
    {
        public UniqueIdQuery(Guid uniqueId)
            : base("uniqueId", uniqueId.ToString())
        {
        }
    }
}
