/*
 * Holds one attachment's metadata and its content as an in-memory value that can be stored or
 * copied. The constructor captures the content once. A shared input stream is branched into a new
 * stream, and any other stream is copied in full into a memory buffer. ContentStream then returns
 * a fresh stream on every read, so a caller can dispose what it gets without affecting the held
 * content.
 */
using System;
using System.IO;
using RenriVel.Attachments;
using RenriVel.Storage.Data;
using RenriVel.Streams;

namespace RenriVel.Storage.Attachment.Data
{
    public class AttachmentRepositoryItem : RepositoryItem, IAttachmentRepositoryItem
    {
        /// <summary>
        /// Oid of the item that owns this attachment; together with type it ties the attachment to
        /// one item.
        /// </summary>
        protected ulong attachmentsItemOid;
        protected AttachmentsItemType type;
        protected AttachmentType attachmentType;
        protected string filename;
        protected long size;
        protected string description;
        protected string referenceUri;
        /// <summary>
        /// Set only by the constructor; it stays null when no content stream was passed.
        /// </summary>
        protected Stream content;
        protected string contentType;

        public AttachmentRepositoryItem(ulong oid, ulong attachmentsItemOid, AttachmentsItemType type, AttachmentType attachmentType, string filename, long size, string description, string referenceUri, Stream content, string contentType)
            : base(oid)
        {
            this.attachmentsItemOid = attachmentsItemOid;
            this.type = type;
            this.attachmentType = attachmentType;
            this.filename = filename;
            this.size = size;
            this.description = description;
            this.referenceUri = referenceUri;
            // A shared input stream is not copied; a new stream is taken from it with
            // CreateNewStream.
            if (content is ISharedInputStream sharedInputStream)
            {
                this.content = sharedInputStream.CreateNewStream();
            }
            else if (content != null)
            {
                // Any other non-null stream is read to its end into a buffer presized from size,
                // narrowed to int. The buffer is then rewound so later readers start at byte 0.
                this.content = new ScatteredMemoryStream((int)size);
                Streams.StreamHelper.CopyStream(content, this.content, default, null);
                this.content.Position = 0;
            }
            this.contentType = contentType;
        }

        public ulong AttachmentsItemOid => attachmentsItemOid;

        public AttachmentsItemType Type => type;

        public AttachmentType AttachmentType => attachmentType;

        public string Filename => filename;

        public long Size => size;

        public string Description => description;

        public string ReferenceUri => referenceUri;

        public virtual Stream ContentStream
        {
            get
            {
                // Only a held shared input stream yields data. Null content, or content that is
                // not a shared input stream, gives Stream.Null rather than null.
                if (content is ISharedInputStream sharedInputStream)
                {
                    return sharedInputStream.CreateNewStream();
                }
                else
                {
                    return Stream.Null;
                }
            }
        }

        public string ContentType => contentType;

        public override IRepositoryItem Copy()
        {
            // The copy gets oid 0 and the same held content, which the constructor then branches
            // or copies again.
            return new AttachmentRepositoryItem(0, AttachmentsItemOid, Type, AttachmentType, Filename, Size, Description, ReferenceUri, content, contentType);
        }
    }
}
