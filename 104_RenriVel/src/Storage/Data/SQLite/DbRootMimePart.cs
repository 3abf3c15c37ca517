/*
 * Root MIME part of a stored message that loads its full part tree from the SQLite mail repository
 * on demand. Load keeps the loaded DbMimePart only through a weak reference, so the tree can be
 * garbage-collected and is read again from the store by oid on a later access. Every IMimePart
 * property forwards to whatever Load returns, and MimePart.Empty is returned when the store is
 * null or finds nothing. Members specific to stored parts act only when the loaded part is a
 * DbMimePart; otherwise they return null or true, or do nothing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using RenriVel.Mail;

namespace RenriVel.Storage.Data.SQLite
{
    class DbRootMimePart : IStoredMimePart, IMimePart
    {
        /// <summary>
        /// A null store makes Load return MimePart.Empty even if a loaded tree is still cached.
        /// </summary>
        internal DbMailRepository store;
        private ulong oid;
        /// <summary>
        /// Weak, so a loaded tree is not kept alive just because this root is; Target becomes null
        /// after collection.
        /// </summary>
        private WeakReference structure;

        public DbRootMimePart(DbMailRepository store, ulong oid)
        {
            this.store = store;
            this.oid = oid;
            // Starts with no target, so the first property access reads from the store.
            structure = new WeakReference(null);
        }

        public DbRootMimePart(DbMailRepository store, ulong oid, DbMimePart structure)
        {
            this.store = store;
            this.oid = oid;
            // Seeds the cache with an already loaded tree, so no database read is needed while it
            // stays reachable.
            this.structure = new WeakReference(structure);
        }

        private IMimePart Load()
        {
            // Target is copied into a local strong reference first, so the part cannot be
            // collected between the null check and the return.
            DbMimePart part = structure.Target as DbMimePart;
            if (store == null)
                return MimePart.Empty;
            else if(part!=null)
                return part;
            // Cache miss: read by oid. A null result is not cached, so each later access tries the
            // read again.
            part = store.LoadMimePart(oid);
            if (part == null)
                return MimePart.Empty;
            // Kept only in the weak reference; once no caller holds the part, the next access
            // reads it again.
            structure.Target = part;
            return part;
        }

        #region IMimePart Members

        public MailHeaderDictionary Headers
        {
            get
            {
                IMimePart part = Load();
                return part.Headers;
            }
        }

        public Stream HeaderStream
        {
            get
            {
                IMimePart part = Load();
                return part.HeaderStream;
            }
        }

        public Stream ContentStream
        {
            get
            {
                IMimePart part = Load();
                return part.ContentStream;
            }
        }

        public Stream EncodedStream
        {
            get
            {
                IMimePart part = Load();
                return part.EncodedStream;
            }
        }

        public IList<IMimePart> Subparts
        {
            get 
            {
                IMimePart part = Load();
                return part.Subparts;
            }
        }

        public ContentType ContentType
        {
            get 
            {
                IMimePart part = Load();
                return part.ContentType;
            }
        }

        public string ContentId
        {
            get 
            {
                IMimePart part = Load();
                return part.ContentId;
            }
        }

        public string ContentDescription
        {
            get 
            {
                IMimePart part = Load();
                return part.ContentDescription;
            }
        }

        public ContentTransferEncoding ContentTransferEncoding
        {
            get 
            {
                IMimePart part = Load();
                return part.ContentTransferEncoding;
            }
        }

        public string ContentMD5
        {
            get 
            {
                IMimePart part = Load();
                return part.ContentMD5;
            }
        }

        public ContentDisposition ContentDisposition
        {
            get 
            {
                IMimePart part = Load();
                return part.ContentDisposition;
	        }
        }

        public IList<string> ContentLanguage
        {
            get 
            {
                IMimePart part = Load();
                return part.ContentLanguage;
	        }
        }

        public string ContentLocation
        {
            get
            {
                IMimePart part = Load();
                return part.ContentLocation;
            }
        }

        public long ContentLength
        {
            get 
            {
                IMimePart part = Load();
                return part.ContentLength;
	        }
        }

        #endregion

        #region IStoredMimePart Members

        public object SynchronizationKey
        {
            get 
            {
                // Null when the loaded part is not a DbMimePart, and in that case the setter below
                // drops the value without notice.
                DbMimePart part = Load() as DbMimePart;
                if (part != null)
                    return part.SynchronizationKey;
                return null;
	        }
	        set 
            {
                DbMimePart part = Load() as DbMimePart;
                if (part != null)
                    part.SynchronizationKey = value;
	        }
        }

        public bool IsHeaderDownloaded
        {
            get 
            {
                DbMimePart part = Load() as DbMimePart;
                if (part != null)
                    return part.IsHeaderDownloaded;
                // Reports true when the loaded part is not a DbMimePart, for example
                // MimePart.Empty.
                return true;
	        }
        }

        public bool IsContentDownloaded
        {
            get 
            {
                DbMimePart part = Load() as DbMimePart;
                if (part != null)
                    return part.IsContentDownloaded;
                // Same default as IsHeaderDownloaded when no DbMimePart is loaded.
                return true;
	        }
        }

        #endregion

        #region IMimePart Members
        /// <summary>
        /// The name lookup is done by the loaded DbMimePart; the result is null when the store is
        /// null or no part was found.
        /// </summary>
        public DbMimePart FindPart(string name)
        {
            DbMimePart part = Load() as DbMimePart;
            if (part != null)
                return part.FindPart(name);
            return null;
        }
        #endregion

        #region IMimePart Members


        public override bool Equals(object obj)
        {
            // Equality, hashing and text all come from the loaded part, so each call may trigger a
            // database read.
            return Load().Equals(obj);
        }

        public override int GetHashCode()
        {
            return Load().GetHashCode();
        }

        public override string ToString()
        {
            return Load().ToString();
        }

        #endregion

        
    }
}
