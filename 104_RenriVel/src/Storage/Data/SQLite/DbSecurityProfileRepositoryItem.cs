/*
 * Holds a security profile's fields together with the database repository it belongs to, built
 * from separate values or from another profile item.
 */
using RenriVel.Storage;
using System;

namespace RenriVel.Storage.Data.SQLite
{
	internal class DbSecurityProfileRepositoryItem : SecurityProfileRepositoryItem
	{
		/// <summary>
		/// Kept so the item stays tied to the repository instance that created it.
		/// </summary>
		internal DbSecurityProfileRepository store;

		public DbSecurityProfileRepositoryItem(ulong oid, DbSecurityProfileRepository store, 
			SecurityProfileObjectFlags flags, string name,
			string encryptionAlgorythm, int encryptionAlgorithmKeyLength, 
			ulong encryptionCertificate, string signatureAlgorithm, ulong signatureCertificate) :
			base(oid, flags, name, encryptionAlgorythm, encryptionAlgorithmKeyLength, encryptionCertificate, signatureAlgorithm, signatureCertificate)
		{
			this.store = store;
		}

		/// <summary>
		/// Takes every field from the given item except the oid, which comes from the argument
		/// instead.
		/// </summary>
		public DbSecurityProfileRepositoryItem(ulong oid, DbSecurityProfileRepository store, ISecurityProfileRepositoryItem item) : 
			base(oid, item.Flags, item.Name, item.EncryptionAlgorithm, item.EncryptionAlgorithmKeyLength, item.EncryptionCertificate, item.SignatureAlgorithm, item.SignatureCertificate)
		{
			this.store = store;
		}

		public override IRepositoryItem Copy()
		{
			// Returns a plain base-class item with oid 0 and no repository reference.
			return new SecurityProfileRepositoryItem(0UL, Flags, Name, EncryptionAlgorithm, EncryptionAlgorithmKeyLength, EncryptionCertificate, SignatureAlgorithm, SignatureCertificate);
		}
	}
}
