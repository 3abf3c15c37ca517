/*
 * List query on the "uniqueId" field, built from either a single id or a read-only collection.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;
    using System.Collections.Generic;

    public class UniqueIdQuery : ListQuery<string>
    {
        public UniqueIdQuery(string uniqueId) : base("uniqueId", uniqueId) { }
        public UniqueIdQuery(IReadOnlyCollection<string> uniqueIds) : base("uniqueId", uniqueIds) { }
    }
}
