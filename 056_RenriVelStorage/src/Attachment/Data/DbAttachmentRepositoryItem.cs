/*
 * An attachment item tied to the repository that stored it, so its content can be read back from
 * the database when none is held in memory. Loaded content is kept only through a weak reference.
 * It is reused while still alive and reread from the store once the collector has dropped it.
 */
using System;
using System.IO;
using RenriVel.Attachments;
using RenriVel.Storage.Data;
using RenriVel.Streams;

namespace RenriVel.Storage.Attachment.Data
{
    internal class DbAttachmentRepositoryItem : AttachmentRepositoryItem
    {
        private readonly DbAttachmentRepository store;
        protected WeakReference contentCache;

        /// <summary>
        /// Used for rows read from the table. Passing null content makes the base return
        /// Stream.Null, which triggers loading from the store.
        /// </summary>
        public DbAttachmentRepositoryItem(ulong oid, DbAttachmentRepository store, ulong attachmentsItemOid, AttachmentsItemType type, AttachmentType attachmentType, string filename, long size, string description, string referenceUri, string contentType)
            : base(oid, attachmentsItemOid, type, attachmentType, filename, size, description, referenceUri, null, contentType)
        {
            this.store = store;
        }

        /// <summary>
        /// Used right after storing, so the item keeps the stored stream's content in memory.
        /// </summary>
        public DbAttachmentRepositoryItem(ulong oid, DbAttachmentRepository store, IAttachmentRepositoryItem item)
            : base(oid, item.AttachmentsItemOid, item.Type, item.AttachmentType, item.Filename, item.Size, item.Description, item.ReferenceUri, item.ContentStream, item.ContentType)
        {
            this.store = store;
        }

        public override Stream ContentStream
        {
            get
            {
                var stream = base.ContentStream;
                if (stream != null && stream != Stream.Null)
                {
                    return stream;
                }
                ScatteredMemoryStream memoryStream = null;
                // The weak reference is read once into a local, and its target is checked before
                // use.
                var cache = contentCache;
                if (cache != null)
                {
                    memoryStream = cache.Target as ScatteredMemoryStream;
                }
                if (memoryStream == null)
                {
                    memoryStream = store.LoadAttachmentContent(this);
                    if (memoryStream != null)
                    {
                        contentCache = new(memoryStream);
                    }
                }
                // Each read gets its own stream over the cached buffer. The result is Stream.Null
                // when the store returned null because it was disposed or cancelled.
                return memoryStream?.CreateNewStream() ?? Stream.Null;
            }
        }

        public override IRepositoryItem Copy()
        {
            // The copy carries only the held content field; content loaded into contentCache is
            // not passed on to it.
            return new AttachmentRepositoryItem(0, AttachmentsItemOid, Type, AttachmentType, Filename, Size, Description, ReferenceUri, content, contentType);
        }
    }
}
