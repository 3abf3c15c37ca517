/*
 * Extends the note item so that its vNote is read from and written to a DbNoteRepository by oid.
 * The parsed note is held only through a weak reference, so it is parsed again after being
 * collected. The setter writes the content and may run only once per item.
 */
using RenriVel.Streams;
using RenriVel.VObject;
using System;
using System.IO;
using System.Text;

namespace RenriVel.Storage.Note.Data
{
    internal class NoteRepositoryItemWithvNoteCache : NoteRepositoryItem
    {
        private readonly DbNoteRepository store;
        private WeakReference vNoteCache;

        public NoteRepositoryItemWithvNoteCache(DbNoteRepository store, ulong oid)
            : base(oid)
        {
            this.store = store;
        }

        public override NoteBase vNote
        {
            get
            {
                NoteBase n = null;
                if (vNoteCache == null || (n = vNoteCache.Target as NoteBase) == null)
                {
                    if (store == null)
                    {
                        // Without a store nothing can be loaded, so a new empty Note is returned
                        // and nothing is cached.
                        return new RenriVel.VObject.Note();
                    }
                    byte[] b = store.LoadContent(Oid);
                    if (b != null)
                    {
                        try
                        {
                            // Content that throws a FormatException while parsing leaves n null,
                            // so the caller gets an empty Note instead.
                            n = new NoteReader(new StreamReader(new ScatteredMemoryStream(b))).ReadNote();
                            if (n != null)
                            {
                                vNoteCache = new WeakReference(n);
                            }
                        }
                        catch (FormatException) { }
                    }
                }
                return n ?? new RenriVel.VObject.Note();
            }
            set
            {
                if (vNoteCache == null)
                {
                    vNoteCache = new WeakReference(value);
                    if (store != null)
                    {
                        store.UpdateOrStoreContent(Oid, Encoding.UTF8.GetBytes(value.Compose()));
                    }
                }
                else
                {
                    // A second assignment throws, even if the earlier note has since been
                    // collected.
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
