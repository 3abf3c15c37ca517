/*
 * Turns rows of the security profile table into SecurityProfileRepositoryItem objects. Each row is
 * paired with a Guid from idToGuidMap, and its certificate id columns are replaced by the
 * certificate hashes held in certificateMap. Both maps are supplied by the caller and are only
 * read here. Store, Update and RemoveOids all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RenriVel.Storage.Data;
using RenriVel.Storage.Security.Data;
using RenriVel.Storage.Security;
using RenriVel.Storage;

namespace RenriVel.Import.Version6.Storage
{
    /// <summary>
    /// The security profile repository.
    /// </summary>
    internal class DbSecurityProfileRepository : DbRepositoryV6<ISecurityProfileRepositoryItem>
    {
        private IdToGuidMap idToGuidMap;
        private IDictionary<ulong, string> certificateMap;

        /// <summary>
        /// Constructs a security profile repository.
        /// </summary>
        public DbSecurityProfileRepository(DataStore dataStore, IdToGuidMap idToGuidMap,
            IDictionary<ulong, string> certificateMap) :
            base(dataStore, "", "SecurityProfileItems", "security_index")
        {
            this.idToGuidMap = idToGuidMap;
            this.certificateMap = certificateMap;
        }

        /// <summary>
        /// Loads a security profile from the given data reader.
        /// </summary>
        /// <param name="reader">The data reader.</param>
        /// <returns>Returns <see cref="ISecurityProfileRepositoryItem"/>.</returns>
        protected override ISecurityProfileRepositoryItem Load(IDataReader reader)
        {
            ulong id = (ulong)(long)reader["id"];
            // A DBNull certificate column becomes id 0; otherwise the stored signed value is
            // reinterpreted as ulong.
            ulong encryptionId = (ulong)(reader["encryptionCertificate"] is DBNull ? 0L : (long)reader["encryptionCertificate"]);
            ulong signatureId = (ulong)(reader["signatureCertificate"] is DBNull ? 0L : (long)reader["signatureCertificate"]);

            string encryptionCertificateHash;
            // TryGetValue leaves the hash null when the id, such as 0 from a DBNull column, has no
            // entry in certificateMap, and that null is passed on to the item.
            certificateMap.TryGetValue(encryptionId, out encryptionCertificateHash);

            string signatureCertificateHash;
            certificateMap.TryGetValue(signatureId, out signatureCertificateHash);

            // Text columns holding DBNull become string.Empty and a DBNull key length becomes 0.
            // Id and flags are cast without a DBNull check, so those columns must hold values.
            // Whatever idToGuidMap.GetGuid returns for the id is handed to the Guid constructor.
            return new SecurityProfileRepositoryItem(id, new Guid(idToGuidMap.GetGuid(id)), (RenriVel.Storage.Security.SecurityProfileObjectFlags)(long)reader["flags"],
                reader["name"] is DBNull ? string.Empty : (string)reader["name"],
                reader["encryptionAlgorithm"] is DBNull ? string.Empty : (string)reader["encryptionAlgorithm"],
                reader["encryptionAlgorithmKeyLength"] is DBNull ? 0 : (int)(long)reader["encryptionAlgorithmKeyLength"],
                encryptionCertificateHash,
                reader["signatureAlgorithm"] is DBNull ? string.Empty : (string)reader["signatureAlgorithm"],
                signatureCertificateHash);
        }

        #region Not used
        /// <summary>
        /// Writing is not supported; each of these overrides throws NotSupportedException.
        /// </summary>
        protected override ISecurityProfileRepositoryItem Store(ISecurityProfileRepositoryItem profile)
        {
            throw new NotSupportedException();
        }

        protected override void Update(IEnumerable<ISecurityProfileRepositoryItem> securityProfileItems, IEnumerable<string> propertyNames)
        {
            throw new NotSupportedException();
        }

        protected override void RemoveOids(object senderContext, string oidList)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
