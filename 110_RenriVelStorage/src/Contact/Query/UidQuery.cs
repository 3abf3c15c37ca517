/*
 * List query on the "componentUid" field, built from either a single uid or a read-only collection
 * of them.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;
    using System.Collections.Generic;

    public class UidQuery : ListQuery<string>
    {
        public UidQuery(string componentUid) : base("componentUid", componentUid) { }
        public UidQuery(IReadOnlyCollection<string> componentUids) : base("componentUid", componentUids) { }
    }
}
