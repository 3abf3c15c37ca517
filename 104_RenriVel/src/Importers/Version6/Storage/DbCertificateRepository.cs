/*
 * Loads certificate rows and, for each one, the email pairs linked to it by parentId in a second
 * table. Load reads the certificate columns and calls LoadEmailPairs with the row's id, so loading
 * N certificates runs N extra queries on one shared prepared command. Nullable text columns become
 * null and nullable dates become DateTime.MinValue. The pairs are wrapped in an
 * ImmutableValueCollection before being stored on the item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RenriVel.Storage.Certificate;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Importers.Version6.Storage
{
    internal class DbCertificateRepository : DbRepository<ICertificateRepositoryItem>
    {
        private readonly IDbCommand loadEmailPairCommand;

        public DbCertificateRepository(DataStore dataStore)
            : base(dataStore, "", "CertificateItems", new[] { "certificate_index" })
        {
            loadEmailPairCommand = databaseConnection.CreateCommand();
            loadEmailPairCommand.CommandText = "SELECT * FROM CertificateEmailPairs WHERE parentId=@parentId";
            loadEmailPairCommand.Prepare();
        }
        
        protected override void Dispose(bool disposing)
        {
            if (loadEmailPairCommand != null) loadEmailPairCommand.Dispose();
            base.Dispose(disposing);
        }

        protected override ICertificateRepositoryItem Load(IDataReader reader)
        {
            ulong id = (ulong)(long)reader["id"];
            // The item's oid is the row id itself.
            ulong oid = id;
            var flags = (CertificateObjectFlags)(long)reader["flags"];
            byte[] certificate = reader["certificate"] as byte[];
            var emails = new ImmutableValueCollection<CertificateEmailPair>(LoadEmailPairs(id));
            
            string serialNumber = !(reader["serialNumber"] is DBNull) ? (string)reader["serialNumber"] : null;
            string subject = !(reader["subject"] is DBNull) ? (string)reader["subject"] : null;
            string issuer = !(reader["issuer"] is DBNull) ? (string)reader["issuer"] : null;
            string thumbprint = !(reader["thumbprint"] is DBNull) ? (string)reader["thumbprint"] : null;
            string friendlyName = !(reader["friendlyName"] is DBNull) ? (string)reader["friendlyName"] : null;
            // DateTime.MinValue marks a missing validity bound, for either notBefore or notAfter.
            DateTime notBefore = !(reader["notBefore"] is DBNull) ? (DateTime)reader["notBefore"] : DateTime.MinValue;
            DateTime notAfter = !(reader["notAfter"] is DBNull) ? (DateTime)reader["notAfter"] : DateTime.MinValue;

            return new CertificateRepositoryItem(oid, flags, certificate, emails, serialNumber, subject, issuer, thumbprint, friendlyName, notBefore, notAfter);
        }

        /// <summary>
        /// Returns a map from each email pair to the id of its row. Dictionary.Add throws
        /// ArgumentException when two rows under one parent produce equal pairs.
        /// </summary>
        public Dictionary<CertificateEmailPair, ulong> LoadEmailPairs(ulong parentId)
        {
            var certificateEmailPairs = new Dictionary<CertificateEmailPair, ulong>();

            using (databaseLock.ReadLock())
            {
                // Locking the shared command keeps concurrent callers from interleaving the
                // add-execute-clear sequence on its parameters.
                lock (loadEmailPairCommand)
                {
                    AddParameter(loadEmailPairCommand, "@parentId", parentId);
                    using (var reader = loadEmailPairCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A NULL email becomes a null address inside the pair, and priority is
                            // read as long before the enum cast.
                            certificateEmailPairs.Add(new CertificateEmailPair(reader["email"] is DBNull ? null : (string)reader["email"], (CertificateEmailPairPriorities)(long)reader["priority"]), (ulong)(long)reader["id"]);
                        }
                    }
                    // Clearing the parameter leaves the shared command ready for the next
                    // parentId.
                    ClearParameters(loadEmailPairCommand);
                }
            }

            return certificateEmailPairs;
        }
    }
}
