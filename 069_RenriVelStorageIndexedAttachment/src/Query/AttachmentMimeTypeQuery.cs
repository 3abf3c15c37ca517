/*
 * Builds a list query on the contentType field from the caller's read-only collection of string
 * values.
 */
using System.Collections.Generic;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.IndexedAttachment.Query
{
    public class AttachmentMimeTypeQuery : ListQuery<string>
    {
        public AttachmentMimeTypeQuery(IReadOnlyCollection<string> values) : base("contentType", values)
        {
        }
    }
}
