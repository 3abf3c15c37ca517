/*
 * Lazily loads a root MIME part that is stored in the database under an object id, and passes
 * every IMimePart member through to it. Load returns the DbMimePart still held by a weak
 * reference, or else asks the repository for it by oid and caches the result weakly. Because the
 * cache is weak, the garbage collector can free the loaded tree while this proxy stays alive. If
 * the repository finds nothing, MimePart.Empty is used instead.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;

namespace RenriVel.Storage.Mail.Data
{
    /// <summary>
    /// Implementation of root IMimePart for database stored messages.
    /// </summary>
    class DbRootMimePart : IStoredMimePart, IDbMimePart
    {
        readonly DbMailRepository repository;
        ulong oid;
        /// <summary>
        /// Holds the loaded part only weakly, so each Load may have to fetch the part again from
        /// the repository once it has been collected.
        /// </summary>
        WeakReference structure;

        public DbRootMimePart(DbMailRepository repository, ulong oid)
        {
            this.repository = repository;
            this.oid = oid;
            this.structure = new WeakReference(null);
        }

        /// <summary>
        /// Seeds the cache with a part that is already loaded, so the first access does not need to
        /// call the repository while that part is still alive.
        /// </summary>
        public DbRootMimePart(DbMailRepository repository, ulong oid, DbMimePart structure)
        {
            this.repository = repository;
            this.oid = oid;
            this.structure = new WeakReference(structure);
        }

        private IMimePart Load()
        {
            var part = this.structure.Target as DbMimePart;
            if (part != null)
            {
                return part;
            }

            part = this.repository.LoadMimePart(this.oid);
            if (part == null)
            {
                // Empty is not cached, so every later access queries the repository again.
                return MimePart.Empty;
            }

            this.structure.Target = part;
            return part;
        }

        public MailHeaderDictionary Headers => this.Load().Headers;

        public System.IO.Stream HeaderStream => this.Load().HeaderStream;

        public System.IO.Stream ContentStream => this.Load().ContentStream;

        public System.IO.Stream EncodedStream => this.Load().EncodedStream;

        public IList<IMimePart> Subparts => this.Load().Subparts;

        public ContentType ContentType => this.Load().ContentType;

        public string ContentId => this.Load().ContentId;

        public string ContentDescription => this.Load().ContentDescription;

        public ContentTransferEncoding ContentTransferEncoding => this.Load().ContentTransferEncoding;

        public string ContentMD5 => this.Load().ContentMD5;

        public ContentDisposition ContentDisposition => this.Load().ContentDisposition;

        public IList<string> ContentLanguage => this.Load().ContentLanguage;

        public string ContentLocation => this.Load().ContentLocation;

        public long ContentLength => this.Load().ContentLength;

        public void ClearContentAndHeader()
        {
            // Acts only on a structure that is still in memory and never triggers a load.
            if (this.structure.Target != null)
            {
                (this.structure.Target as IDbMimePart)?.ClearContentAndHeader();
            }
        }

        public object SynchronizationKey
        {
            get => (this.Load() as DbMimePart)?.SynchronizationKey;
            set
            {
                if (this.Load() is DbMimePart dbMimePart)
                {
                    dbMimePart.SynchronizationKey = value;
                }
            }
        }

        /// <summary>
        /// When Load yields a part that is not a DbMimePart, such as MimePart.Empty, this reports
        /// true, as if the header were already downloaded.
        /// </summary>
        public bool IsHeaderDownloaded => (this.Load() as DbMimePart)?.IsHeaderDownloaded ?? true;

        public bool IsContentDownloaded => (this.Load() as DbMimePart)?.IsContentDownloaded ?? true;


        public DbMimePart FindPart(string name)
        {
            return (this.Load() as DbMimePart)?.FindPart(name);
        }

        /// <summary>
        /// Two proxies for the same loaded part compare equal through the part's own Equals, and
        /// GetHashCode follows the same part so both stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Load().Equals(obj);
        }

        public override int GetHashCode()
            => this.Load().GetHashCode();

        public override string ToString()
            => this.Load().ToString();
    }
}
