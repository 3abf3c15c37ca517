/*
 * Matches a ulong on the field named by nameof(outgoing), so renaming the parameter renames the
 * field.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class OutgoingQuery : FieldQuery<ulong>
    {
        public OutgoingQuery(ulong outgoing) : base(nameof(outgoing), outgoing)
        {
        }
    }
}
