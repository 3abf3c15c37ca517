/*
 * Selects attachments that belong to any item in a list of oids and to one item kind. It does this
 * by combining a list match on the attachmentsItemId column with a field match on the type column
 * in a BooleanQuery.
 */
using System.Collections.Generic;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Attachment.Query
{
    public class AttachmentItemIdQuery : BooleanQuery
    {
        public AttachmentItemIdQuery(IReadOnlyList<ulong> attachmentItemIds, AttachmentsItemType attachmentsItemType) : base(true, new AttachmentItemIdInternalQuery(attachmentItemIds), new AttachmentTypeInternalQuery(attachmentsItemType))
        {
        }

        private class AttachmentItemIdInternalQuery : ListQuery<ulong>
        {
            public AttachmentItemIdInternalQuery(IReadOnlyCollection<ulong> attachmentItemIds) : base("attachmentsItemId", attachmentItemIds)
            {
            }
        }

        private class AttachmentTypeInternalQuery : FieldQuery<ulong>
        {
            /// <summary>
            /// The kind is compared as its numeric value, the same value Add writes to the type
            /// column.
            /// </summary>
            public AttachmentTypeInternalQuery(AttachmentsItemType attachmentsItemType) : base("type", (ulong)attachmentsItemType)
            {
            }
        }
    }
}
