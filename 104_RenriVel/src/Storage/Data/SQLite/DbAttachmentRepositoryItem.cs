/*
 * Attachment item backed by the SQLite repository that keeps its bytes only through a weak
 * reference. The base class receives null content, so the bytes are never held strongly.
 * ContentStream reads the weak cache first. When the array was collected or never cached, it loads
 * the bytes again through the owning repository and caches them anew.
 */
using System.IO;
using RenriVel.Mail.Streams;
using RenriVel.Storage.Attachment.Data;

namespace RenriVel.Storage.Data.SQLite
{
    /// <summary>
    ///  Item representing an attachment.
    /// </summary>
    internal class DbAttachmentRepositoryItem : AttachmentRepositoryItem
    {
        internal DbAttachmentRepository store;
        /// <summary>
        /// Null when no content was known at construction. Otherwise its target may be collected at
        /// any time.
        /// </summary>
        protected System.WeakReference contentCache;

        public DbAttachmentRepositoryItem(ulong oid, DbAttachmentRepository store, ulong attachmentsItemOid,
            AttachmentsItemType type, RenriVel.Attachments.AttachmentType attachmentType, string filename, long size, string description,
            string referenceUri, byte[] content)
            : base(oid, attachmentsItemOid, type, attachmentType, filename, size, description, referenceUri, null)
        {
            this.store = store;

            if (content != null)
            {
                contentCache = new System.WeakReference(content);
            }
        }

        public DbAttachmentRepositoryItem(ulong oid, DbAttachmentRepository store, IAttachmentRepositoryItem item)
            : base(oid, item.AttachmentsItemOid, item.Type, item.AttachmentType,
                item.Filename, item.Size, item.Description, item.ReferenceUri,
                null)
        {
            this.store = store;
            
            if (item.Content != null)
            {
                contentCache = new System.WeakReference(item.Content);
            }
        }

        public override Stream ContentStream
        {
            get
            {
                byte[] content = null;
                // Target is read once into a local variable, which keeps the array alive between
                // the null check and its use.
                System.WeakReference cache = this.contentCache;
                if (cache == null || (content = cache.Target as byte[]) == null)
                {
                    // On a cache miss the bytes come back from the database, so store must still
                    // be set at this point.
                    content = store.LoadAttachmentContent(this);

                    if (content != null)
                    {
                        this.contentCache = new System.WeakReference(content);
                    }
                }

                if (content != null)
                {
                    return new ScatteredMemoryStream(content);
                }
                return Stream.Null;
            }
        }

        public override IRepositoryItem Copy()
        {
            // Returns a plain AttachmentRepositoryItem with oid 0 that is not tied to this
            // repository.
            return new AttachmentRepositoryItem(0, this.AttachmentsItemOid,
                this.Type, this.AttachmentType, this.Filename, this.Size, this.Description,
                this.ReferenceUri, this.content);
        }
    }
}
