using System;
using System.Collections;
using System.Collections.Generic;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Certificate;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Certificate.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Security 
{
    /// <summary>Collection for X509Certificate2 objects which wraps a repository.</summary>
    internal class CertificateItemStore : IEnumerable<Certificate> 
    {

        /// <summary>Underlying repository which stores certificates.</summary>
        internal IRepository<ICertificateRepositoryItem> repository;

        /// <summary>
        /// A null repository is accepted; every lookup then yields nothing, while Add throws
        /// OperationException and Remove dereferences it.
        /// </summary>
        public CertificateItemStore(IRepository<ICertificateRepositoryItem> certificateRepository)
        {
            repository = certificateRepository;
        }

        /// <summary>
        /// Gets all certificates matching the specified issuer and serial number.
        /// </summary>
        /// <param name="issuerName">The name of the issuer to match.</param>
        /// <param name="serialNumber">The serial number to match.</param>
        /// <returns>An enumerable with the matching certificates.</returns>
        public IEnumerable<Certificate> FindCertificatesByIssuerSerial(string issuerName, string serialNumber) 
        {
            if (repository != null) 
            {
                // Both conditions must match, so a serial number reused by a different issuer is
                // not returned.
                var storeItems = repository.Find(
                    new QueryDefinition(
                        BooleanQuery.MatchAll(
                            new SerialNumberQuery(serialNumber),
                            new IssuerQuery(issuerName))));

                // The query runs lazily on first enumeration, not when the method is called,
                // because this is an iterator.
                foreach (var storeItem in storeItems)
                {
                    yield return new Certificate(repository, storeItem);
                }
            }
        }

        /// <summary>
        /// Gets the certificates by serial number.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>All certificates with matching serial number.</returns>
        public IEnumerable<Certificate> FindCertificatesBySerialNumber(string serialNumber)
        {
            if (repository != null) 
            {
                var storeItems = repository.Find(new QueryDefinition(new SerialNumberQuery(serialNumber)));

                foreach (var storeItem in storeItems)
                {
                    yield return new Certificate(repository, storeItem);
                }
            }
        }


        /// <summary>
        /// Gets the certificates by thumbprint (SHA1).
        /// </summary>
        /// <param name="thumbprint">The thumbprint (SHA1).</param>
        /// <returns>All certificates with matching thumbprint.</returns>
        public IEnumerable<Certificate> FindCertificatesByThumbprint(string thumbprint)
        {
            if (repository != null) 
            {
                var storeItems = repository.Find(new QueryDefinition(new ThumbprintQuery(thumbprint)));

                foreach (var storeItem in storeItems)
                {
                    yield return new Certificate(repository, storeItem);
                }
            }
        }

        /// <summary>
        /// Gets all certificates with matching email address.
        /// </summary>
        /// <param name="email">The email to match.</param>
        public IEnumerable<Certificate> FindCertificatesByEmail(string email)
        {
            if (repository != null) 
            {
                var storeItems = repository.Find(new QueryDefinition(new EmailQuery(email)));

                foreach (var storeItem in storeItems)
                {
                    yield return new Certificate(repository, storeItem);
                }
            }
        }

        /// <summary>
        /// Gets all certificates with matching subject.
        /// </summary>
        /// <param name="subject">The subject to match.</param>
        public IEnumerable<Certificate> FindCertificatesBySubject(string subject)
        {
            if (repository != null) 
            {
                var storeItems = repository.Find(new QueryDefinition(new SubjectQuery(subject)));

                foreach (var storeItem in storeItems)
                {
                    yield return new Certificate(repository, storeItem);
                }
            }
        }
        
        /// <summary>
        /// Performs a generic query on the underlying data store.
        /// </summary>
        /// <param name="customQuery">The custom query.</param>
        /// <returns>Collection of Certificate objects.</returns>
        public IEnumerable<Certificate> Find(QueryDefinition customQuery)
        {
            if (repository != null) 
            {
                var storeItems = repository.Find(customQuery);

                foreach (var storeItem in storeItems)
                {
                    yield return new Certificate(repository, storeItem);
                }
            }
        }

        #region Public methods
        /// <summary>
        /// Protects the integrity of locked code in this store.
        /// </summary>
        private static readonly object staticLock = new object();

        /// <summary>
        /// Personal certificates are those flagged as having a private key; "other" is the exact
        /// complement, so the two queries partition the store.
        /// </summary>
        protected static readonly QueryCondition fieldQueryPersonalCertificates =
            new CertificateFlagsQuery(CertificateObjectFlags.HasPrivateKey);

        protected static readonly QueryCondition fieldQueryOtherCertificates =
            new NotQuery(fieldQueryPersonalCertificates);

        public static readonly QueryDefinition QueryPersonalCertificates = new QueryDefinition(fieldQueryPersonalCertificates);
        
        public static readonly QueryDefinition QueryOtherCertificates = new QueryDefinition(fieldQueryOtherCertificates);

        /// <summary>
        /// S/MIME certificates are those not flagged IntendedForKeyExchange.
        /// </summary>
        private static readonly QueryCondition fieldQuerySmimeCertificates =
            new NotQuery(new CertificateFlagsQuery(CertificateObjectFlags.IntendedForKeyExchange));

        public static readonly QueryDefinition QuerySmimeCertificates = new QueryDefinition(fieldQuerySmimeCertificates);

        /// <summary>
        /// Puts the specified item to the store.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True on success (the item was added) or false on failure (the item was updated).</returns>
        public bool StoreCertificate(Certificate item) 
        {
            bool update = false;
            // Referenced certificates are rejected before taking the lock, so nothing is written
            // for them.
            if (item.IsReferenced) 
            {
                throw new ArgumentException("Referenced system certificates can't be stored.", "item");
            }
            // The lock is static, so the find-then-add sequence is serialized across every store
            // instance, not just this one.
            lock (staticLock)
            {

                // Thumbprint narrows candidates; IsSameCertificate makes the final decision on
                // identity.
                foreach (Certificate cert in FindCertificatesByThumbprint(item.Thumbprint))
                {
                    if (cert.IsSameCertificate(item))
                    {
                        // A copy carrying a private key replaces a stored copy without one,
                        // keeping the stored trust flags via MergeTrustFlags. The remove must come
                        // before the add so two rows for the same certificate never coexist.
                        if (!cert.HasPrivateKey && item.HasPrivateKey)
                        {
                            item.MergeTrustFlags(cert);
                            Remove(cert);
                            Add(item);
                        }
                        else
                        {
                            // Otherwise the incoming item is rebound to the existing stored row,
                            // so later changes through it affect that row and nothing new is
                            // written.
                            item.repository = repository;
                            item.dataObject = cert.dataObject;
                        }
                        update = true;
                        break;
                    }
                }

                if (!update) 
                {
                    Add(item);
                }
            }

            // The result is true only when no matching certificate existed; the replace path above
            // also reports false.
            return !update;
        }


        /// <summary>
        /// Adds an item to the data store.
        /// </summary>
        /// <param name="item">The item to add. This parameter cannot be null.</param>
        private void Add(Certificate item) 
        {
            if (repository == null) throw new Storage.Application.OperationException(Security_base.CertificateStoreDeleted);
            // Only the first returned item is used; it becomes the item's backing object so the
            // item is tied to the stored row.
            foreach (ICertificateRepositoryItem cert in repository.Add(new ICertificateRepositoryItem[] { item.dataObject })) 
            {
                item.repository = repository;
                item.dataObject = cert;
                break;
            }
        }


        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public bool Remove(Certificate item)
        {
            lock (staticLock)
            {
                // This always returns true whether or not the item was actually present.
                repository.Remove(new ICertificateRepositoryItem[] { item.dataObject });
            }
            return true;
        }

        /// <summary>
        /// Gets the Certificate enumerator.
        /// </summary>
        /// <returns>An enumerator that iterates through the certificate collection.</returns>
        public IEnumerator<Certificate> GetEnumerator() 
        {
            if (repository != null)
            {
                // A null query is passed to request every stored certificate.
                foreach (ICertificateRepositoryItem storageItem in repository.Find(null)) 
                {
                    yield return new Certificate(repository, storageItem);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
        #endregion
}
