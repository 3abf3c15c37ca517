/*
 * Wraps a certificate repository and turns its query results into Certificate objects bound to
 * that same repository. Each lookup is a lazy iterator, so the repository is queried only when
 * enumeration starts, and a null repository gives an empty sequence. StoreCertificate first looks
 * for an existing entry with the same thumbprint, all under one lock shared by every instance. It
 * then merges a newly supplied private key, reuses the stored record, or adds a new one.
 */
using System.Collections;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Certificate;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Certificate.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Resources;
using RenriVel.Utils;
using System.Runtime.CompilerServices;
using RenriVel.Storage;
using RenriVel.Collections;
using CertificateObjectFlags = RenriVel.Storage.Certificate.CertificateObjectFlags;

namespace RenriVel.Security
{
    /// <summary>
    /// Enumerating the store itself lists every certificate the repository returns for a query with
    /// no condition.
    /// </summary>
    internal class CertificateItemStore : IEnumerable<Certificate>
    {
        /// <summary>
        /// When null, the finders and the enumerator yield nothing, while Add throws an
        /// OperationException.
        /// </summary>
        internal IRepository<ICertificateRepositoryItem> repository;
        public CertificateItemStore(IRepository<ICertificateRepositoryItem> certificateRepository)
        {
            this.repository = certificateRepository;
        }

        /// <summary>
        /// Both conditions must hold, so a serial number that appears under two issuers returns
        /// only the entry for the given issuer.
        /// </summary>
        public IEnumerable<Certificate> FindCertificatesByIssuerSerial(string issuerName, string serialNumber)
        {
            if (repository != null)
            {
                var items = repository.Find(BooleanQuery.MatchAll(
                    new SerialNumberQuery(serialNumber),
                    new IssuerQuery(issuerName)));

                foreach (var item in items)
                {
                    yield return new Certificate(repository, item);
                }
            }
        }

        public IEnumerable<Certificate> FindCertificatesBySerialNumber(string serialNumber)
        {
            if (repository != null)
            {
                var items = repository.Find(new SerialNumberQuery(serialNumber));

                foreach (var item in items)
                {
                    yield return new Certificate(repository, item);
                }
            }
        }

        public IEnumerable<Certificate> FindCertificatesByThumbprint(string thumbprint)
        {
            if (repository != null)
            {
                var items = repository.Find(new ThumbprintQuery(thumbprint));

                foreach (var item in items)
                {
                    yield return new Certificate(repository, item);
                }
            }
        }

        public IEnumerable<Certificate> FindCertificatesByEmail(string email, bool mustContainPrivateKey = false)
        {
            if (repository != null)
            {
                // The list starts with the email condition and may gain a second one, so it is
                // spread into an array for MatchAll.
                List<QueryCondition> queryConditions =
                    [new EmailQuery(email)];

                // With the flag set, certificates without a private key are filtered out by the
                // repository query itself, not afterwards.
                if (mustContainPrivateKey)
                    queryConditions.Add(new CertificateFlagsQuery(CertificateObjectFlags.HasPrivateKey));

                var items = repository.Find(BooleanQuery.MatchAll([.. queryConditions]));

                foreach (var item in items)
                {
                    yield return new Certificate(repository, item);
                }
            }
        }
        public IEnumerable<Certificate> FindCertificatesBySubject(string subject)
        {
            if (repository != null)
            {
                var items = repository.Find(new SubjectQuery(subject));

                foreach (var item in items)
                {
                    yield return new Certificate(repository, item);
                }
            }
        }

        public IEnumerable<Certificate> Find(QueryCondition customQuery)
        {
            if (repository != null)
            {
                var items = repository.Find(customQuery);

                foreach (var item in items)
                {
                    yield return new Certificate(repository, item);
                }
            }
        }
        /// <summary>
        /// The four queries split the store two ways: with or without a private key, and PGP or
        /// not. S/MIME is simply the negation of the PGP flag.
        /// </summary>
        public static readonly QueryCondition QueryPersonalCertificates = new CertificateFlagsQuery(CertificateObjectFlags.HasPrivateKey);
        public static readonly QueryCondition QueryOtherCertificates = new NotQuery(new CertificateFlagsQuery(CertificateObjectFlags.HasPrivateKey));
        public static readonly QueryCondition QueryPgpCertificates = new CertificateFlagsQuery(CertificateObjectFlags.IsPGPCertificate);
        public static readonly QueryCondition QuerySmimeCertificates = new NotQuery(QueryPgpCertificates);
        /// <summary>
        /// Static, so StoreCertificate and Remove on any instance are serialized against each other
        /// across the process.
        /// </summary>
        static readonly Lock staticLock = new();

        /// <summary>
        /// Returns true only when a new record was added. It returns false when the same
        /// certificate already existed, even if the stored record was replaced to add a private
        /// key.
        /// </summary>
        public bool StoreCertificate(Certificate item)
        {
            bool found = false;
            if (item.IsReferenced)
                throw new ArgumentException("Referenced system certificates can't be stored.", nameof(item));

            using (staticLock.EnterScope())
            {
                // A thumbprint match alone is not enough: IsSameCertificate must confirm it before
                // the item counts as a duplicate.
                foreach (var match in FindCertificatesByThumbprint(item.Thumbprint))
                {
                    //If this is the same certificate, just ignore duplicates
                    if (match.IsSameCertificate(item))
                    {
                        //If we are importing pem and this certificate is already in the store without private key, import the key
                        if (!match.HasPrivateKey && item.HasPrivateKey)
                        {
                            // Trust flags are copied from the old record before it is removed, so
                            // replacing it to gain the private key keeps the earlier trust
                            // settings. Remove re-enters the same lock on the same thread, which
                            // System.Threading.Lock allows.
                            item.MergeTrustFlags(match);
                            Remove(match);
                            Add(item);
                        }
                        //Otherwise we want to point at the same data as existing certificate
                        else
                        {
                            // The caller's instance is rebound to the stored data object, so later
                            // changes through it affect the existing record.
                            item.repository = repository;
                            item.dataObject = match.dataObject;
                        }
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    Add(item);
                }
            }


            return !found;
        }

        /// <summary>
        /// Only the first object returned by repository.Add is used. The item is rebound to it so
        /// that it refers to the stored copy, not the unsaved data object.
        /// </summary>
        void Add(Certificate item)
        {
            if (repository == null)
                throw new OperationException(Security_base.CertificateStoreDeleted);

            foreach (var added in repository.Add(new[] { item.dataObject }))
            {
                item.repository = repository;
                item.dataObject = added;
                return;
            }
        }

        public bool Remove(Certificate item)
        {
            using (staticLock.EnterScope())
            {
                repository.Remove(new[] { item.dataObject });
            }

            // The result does not depend on what the repository did.
            return true;
        }

        public IEnumerator<Certificate> GetEnumerator()
        {
            if (repository != null)
            {
                var items = repository.Find(null);

                foreach (var item in items)
                {
                    yield return new Certificate(repository, item);
                }
            }
        }

        /// <summary>
        /// The non-generic enumerator delegates to the generic one, so both run the same lazy
        /// query.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

    }
}
