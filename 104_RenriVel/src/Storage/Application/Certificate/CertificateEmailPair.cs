/*
 * Wraps a storage-layer certificate/email record for the application layer and exposes its email,
 * update time and priority. The Updated and Priority setters change the held data object first.
 * When that record has a nonzero Oid, they also send only the changed column ("updated" or
 * "priority") to the repository, along with the parent item's data object. Equality, hashing and
 * DiffersOnlyByUpdate are all delegated to the data object, so two wrappers match exactly when
 * their records do.
 */
using System;
using aio = System.IO;
using RenriVel.Storage;
using RenriVel.Storage.Certificate;
using RenriVel.Storage.Certificate.Data;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Storage.Data;
using RenriVel.Security;

namespace RenriVel.Storage.Application.Certificate
{
    public class CertificateEmailPair : RenriVel.Security.ICertificateEmailPair
    {
        /// <summary>
        /// Its DataObject is passed alongside this pair whenever a change is written to the
        /// repository.
        /// </summary>
        internal CertificateItem parentItem;
        internal RenriVel.Storage.Data.CertificateEmailPair dataObject;
        internal RenriVel.Storage.Data.ICertificateRepository repository;


        public CertificateEmailPair(ICertificateEmailPair certificateEmailPair)
            : this(certificateEmailPair, null)
        {
        }

        /// <summary>
        /// Wraps an existing storage record without copying it; of the constructors that do not
        /// chain to another, only this one assigns the repository from RepositoryFactory.
        /// </summary>
        public CertificateEmailPair(Data.CertificateEmailPair storageItem, CertificateItem parentItem)
        {
            this.dataObject = storageItem;
            this.parentItem = parentItem;
            this.repository = Data.RepositoryFactory.CertificateRepository;
        }


        /// <summary>
        /// Builds a new storage record from the given pair rather than holding on to the passed
        /// object.
        /// </summary>
        public CertificateEmailPair(ICertificateEmailPair certificateEmailPair, CertificateItem parentItem)
        {
            this.parentItem = parentItem;
            this.dataObject = new RenriVel.Storage.Data.CertificateEmailPair(certificateEmailPair);
        }

        public CertificateEmailPair(String email, DateTime time, CertificateEmailPairPriorities priority, CertificateItem parentItem)
        {
            this.parentItem = parentItem;
            this.dataObject = new RenriVel.Storage.Data.CertificateEmailPair(email, time, priority);
        }

        public String Email
        {
            get { return dataObject.Email; }
        }

        public DateTime Updated
        {
            get { return dataObject.Updated; }
            set
            {
                // Assigning the current value does nothing, so no repository call is made.
                if (dataObject.Updated != value)
                {
                    dataObject.Updated = value;

                    // With an Oid of 0 the change stays in the data object only; otherwise just
                    // this one pair's "updated" column is written.
                    if (dataObject.Oid != 0)
                    {
                        Repository.ModifyEmailPairs(parentItem.DataObject, new RenriVel.Storage.Data.CertificateEmailPair[] { dataObject }, new string[] { "updated" });
                    }
                }
            }
        }

        public CertificateEmailPairPriorities Priority
        {
            get { return dataObject.Priority; }
            set
            {
                if (dataObject.Priority != value)
                {
                    dataObject.Priority = value;

                    // Same rule as Updated: an Oid of 0 keeps the change in memory, otherwise only
                    // the "priority" column is written.
                    if (dataObject.Oid != 0)
                    {
                        Repository.ModifyEmailPairs(parentItem.DataObject, new RenriVel.Storage.Data.CertificateEmailPair[] { dataObject }, new string[] { "priority" });
                    }
                }
            }
        }

        public RenriVel.Storage.Data.CertificateEmailPair DataObject
        {
            get { return dataObject; }
            set { dataObject = value; }
        }

        protected ICertificateRepository Repository
        {
            get { return repository; }
        }

        public override bool Equals(object obj)
        {
            // Only another wrapper of this class can compare equal; a bare ICertificateEmailPair
            // yields false.
            CertificateEmailPair emailPair = obj as CertificateEmailPair;
            if (emailPair == null)
                return false;

            return this.DataObject.Equals(emailPair.DataObject);
        }

        /// <summary>
        /// Kept in step with Equals by hashing the same data object.
        /// </summary>
        public override int GetHashCode()
        {
            return this.DataObject.GetHashCode();
        }

        public Boolean DiffersOnlyByUpdate(ICertificateEmailPair pair)
        {
            return this.DataObject.DiffersOnlyByUpdate(pair);
        }
    }
}
