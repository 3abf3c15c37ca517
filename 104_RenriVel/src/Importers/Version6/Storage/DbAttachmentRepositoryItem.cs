/*
 * Represents an attachment whose content bytes are kept only through a weak reference and are
 * reloaded from the owning DbAttachmentRepository once the garbage collector has reclaimed them.
 * Both constructors pass null content to the base class, so the bytes exist only in contentCache.
 * ContentStream and Content follow the same path: check the cache, call
 * store.LoadAttachmentContent on a miss, and cache any non-null result again.
 */
using System;
using System.IO;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Streams;

namespace RenriVel.Importers.Version6.Storage
{
    internal class DbAttachmentRepositoryItem : AttachmentRepositoryItem
    {
        internal DbAttachmentRepository store;
        /// <summary>
        /// Null until content is known. The target may be collected at any time, and a later access
        /// then triggers a reload.
        /// </summary>
        protected WeakReference contentCache;

        public DbAttachmentRepositoryItem(ulong oid, DbAttachmentRepository store, ulong attachmentsItemOid, RenriVel.Storage.Attachment.AttachmentsItemType type, RenriVel.Attachments.AttachmentType attachmentType, string filename, long size, string description, string referenceUri, byte[] content)
            : base(oid, attachmentsItemOid, type, attachmentType, filename, size, description, referenceUri, null)
        {
            this.store = store;
            if(content != null) contentCache = new WeakReference(content);
        }

        public DbAttachmentRepositoryItem(ulong oid, DbAttachmentRepository store, IAttachmentRepositoryItem item)
            : base(oid, item.AttachmentsItemOid, item.Type, item.AttachmentType, item.Filename, item.Size, item.Description, item.ReferenceUri, null)
        {
            this.store = store;
            if(item.Content != null) contentCache = new WeakReference(item.Content);
        }

        public override Stream ContentStream
        {
            get
            {
                byte[] content = null;
                // The field is copied into a local, and the target goes into a strong local before
                // testing. This way the bytes cannot be collected, or the field swapped, between
                // the check and their use.
                var cache = contentCache;
                if(cache == null || (content = cache.Target as byte[]) == null)
                {
                    content = store.LoadAttachmentContent(this);
                    if(content != null) contentCache = new WeakReference(content);
                }

                // A missing blob gives Stream.Null, an empty stream, never a null reference.
                return content != null ? new ScatteredMemoryStream(content) : Stream.Null;
            }
        }

        public override byte[] Content
        {
            get
            {
                byte[] content = null;
                var cache = contentCache;
                if(cache == null || (content = cache.Target as byte[]) == null)
                {
                    content = store.LoadAttachmentContent(this);
                    if(content != null) contentCache = new WeakReference(content);
                }

                // Unlike ContentStream, this returns null when the database holds no content.
                return content;
            }
        }

        /// <summary>
        /// Keeps Oid and store but replaces attachmentsItemOid with the argument and drops the
        /// cache. For example, an item with Oid 7 and attachmentsItemOid 3 becomes Oid 7 and
        /// attachmentsItemOid 9 after UpdateItemId(9), and its content is then reloaded on first
        /// access.
        /// </summary>
        public DbAttachmentRepositoryItem UpdateItemId(ulong oid)
        {
            return new DbAttachmentRepositoryItem(Oid, store, oid, Type, AttachmentType, Filename, Size, Description, ReferenceUri, null);
        }
    }
}
