/*
 * Holds one attachment's metadata and, optionally, its bytes in memory as a plain repository item.
 * The owning item's oid and kind, the attachment type and the reference URI are fixed at
 * construction. Filename, size and description can be changed afterwards. Content is exposed both
 * as the raw array and as a stream built over that array.
 */
using System;
using System.IO;

using RenriVel.Attachments;
using RenriVel.Mail.Streams;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data
{
    /// <summary>
    ///  Item representing an attachment.
    /// </summary>
    public class AttachmentRepositoryItem : RepositoryItem, IAttachmentRepositoryItem
    {
        protected ulong attachmentsItemOid;
        protected AttachmentsItemType type;
        protected AttachmentType attachmentType;
        protected string filename;
        protected long size;
        protected string description;
        protected string referenceUri;
        /// <summary>
        /// Raw bytes of the attachment, or null when they are not held in memory. The field is
        /// internal, so other storage code in the same assembly can read it directly.
        /// </summary>
        internal byte[] content;
        
        public AttachmentRepositoryItem(ulong oid, ulong attachmentsItemOid, AttachmentsItemType type, AttachmentType attachmentType, string filename, long size, string description, string referenceUri, byte[] content)
            : base(oid)
        {
            this.attachmentsItemOid = attachmentsItemOid;
            this.type = type;
            this.attachmentType = attachmentType;
            this.filename = filename;
            this.size = size;
            this.description = description;
            this.referenceUri = referenceUri;
            this.content = content;
        }

        /// <summary>
        /// Convenience constructor that passes 0 as the oid, the same value Copy gives a fresh
        /// item.
        /// </summary>
        public AttachmentRepositoryItem(ulong attachmentsItemOid, AttachmentsItemType type, AttachmentType attachmentType, string filename, long size, string description, string referenceUri, byte[] content)
            : this(0, attachmentsItemOid, 
                  type, attachmentType,
                  filename, size, description, 
                  referenceUri, content)
        {
        }

        public ulong AttachmentsItemOid
        {
            get
            {
                return attachmentsItemOid;
            }
        }

        public AttachmentsItemType Type
        {
            get
            {
                return type;
            }
        }

        public AttachmentType AttachmentType
        {
            get
            {
                return attachmentType;
            }
        }
        
        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
            }
        }

        public long Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }
        
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public string ReferenceUri
        {
            get
            {
                return referenceUri;
            }
        }

        public virtual Stream ContentStream
        {
            get
            {
                if (this.content != null)
                {
                    // Each read builds a new stream over the same array, so every caller gets its
                    // own position. When content is null, the empty Stream.Null is returned rather
                    // than null.
                    return new ScatteredMemoryStream(this.content);
                }
                return Stream.Null;
            }
        }
            
        public byte[] Content
        {
            get
            {
                return this.content;
            }
        }

        public override IRepositoryItem Copy()
        {
            // The copy gets oid 0 and receives the same content array reference; the bytes are not
            // duplicated.
            return new AttachmentRepositoryItem(0, this.AttachmentsItemOid,
                this.Type, this.AttachmentType,
                this.Filename, this.Size, this.Description,
                this.ReferenceUri, this.content);
        }
    }
}
