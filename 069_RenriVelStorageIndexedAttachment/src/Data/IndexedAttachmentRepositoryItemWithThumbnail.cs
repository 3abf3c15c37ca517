/*
 * Extends the indexed attachment item so that its thumbnail and text are fetched from the owning
 * repository on first read. Both values are then held only through weak references, so the garbage
 * collector can reclaim them and the next read loads them again.
 */
using RenriVel.Storage.Data;
using RenriVel.Streams;
using System;
using System.Data.Common;

namespace RenriVel.Storage.IndexedAttachment.Data
{
    public class IndexedAttachmentRepositoryItemWithThumbnail : IndexedAttachmentRepositoryItem
    {
        private readonly DbIndexedAttachmentRepository store;
        private WeakReference? thumbnailCache;
        private WeakReference? contentCache;

        public IndexedAttachmentRepositoryItemWithThumbnail(DbIndexedAttachmentRepository store, ulong oid) : base(oid)
        {
            this.store = store;
        }

        public override byte[] Thumbnail
        {
            get
            {
                byte[]? data = null;
                var cache = thumbnailCache;
                // Loads when nothing was cached or the cached array has been collected; the
                // assignment inside the condition captures a live array, so the store is not
                // queried.
                if (cache == null || (data = cache.Target as byte[]) == null)
                {
                    var tmp = store.LoadThumbnail(Oid);
                    if (tmp != null)
                    {
                        // If copying the scattered stream fails, the exception is swallowed and
                        // data stays null, so the getter returns null and caches nothing.
                        try
                        {
                            using (var stream = new ScatteredMemoryStream(tmp))
                            {
                                data = stream.ToArray();
                                thumbnailCache = new WeakReference(data);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                return data!;
            }
        }

        public override string? Content
        {
            get
            {
                var cache = contentCache;
                if (cache != null)
                {
                    var result = cache.Target as string;
                    if (result != null)
                    {
                        return result;
                    }
                }

                var value = store.GetContent(Oid);
                // A null result is not cached, so a missing value is looked up again on every
                // read.
                if (value != null)
                {
                    contentCache = new WeakReference(value);
                }

                return value;
            }
        }
    }
}
