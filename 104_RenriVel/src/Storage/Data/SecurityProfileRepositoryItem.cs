using System;
using System.Security.Cryptography;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Class represents item of the security profile repository.
	/// </summary>
	public class SecurityProfileRepositoryItem:RepositoryItem, ISecurityProfileRepositoryItem
	{
		/// <summary>
		/// Profile flags.
		/// </summary>
		protected SecurityProfileObjectFlags flags;
		
		/// <summary>
		/// Profile name.
		/// </summary>
		protected string name;
		
		/// <summary>
		/// Encryption algoritm.
		/// </summary>
		protected string encryptionAlgorythm;
		
		/// <summary>
		/// Length of the key used for the encryption.
		/// </summary>
		protected int encryptionAlgorithmKeyLength;
		
		/// <summary>
		/// Id of the certificate used for encryption.
		/// </summary>
		protected UInt64 encryptionCertificate;
		
		/// <summary>
		/// Algoritm of the signature.
		/// </summary>
		protected string signatureAlgorithm;
		
		/// <summary>
		/// Id of the certificate whose associated key is used to create signature.
		/// </summary>
		protected UInt64 signatureCertificate;
		
		/// <summary>
		/// Creates the security profile item.
		/// </summary>
		/// <param name="oid">Unique id of the object.</param>
		/// <param name="flags">Profile flags.</param>
		/// <param name="name">Name of the profile.</param>
		/// <param name="encryptionAlgorythm">Eyncryption algoritm.</param>
		/// <param name="encryptionAlgorithmKeyLength">Key length used for the encryption.</param>
		/// <param name="encryptionCertificate">Id of the encryption certificate.</param>
		/// <param name="signatureAlgorithm">Algoritm of the signature.</param>
		/// <param name="signatureCertificate">Id of the signature certificate.</param>
		public SecurityProfileRepositoryItem(UInt64 oid, SecurityProfileObjectFlags flags, string name, string encryptionAlgorythm, int encryptionAlgorithmKeyLength, UInt64 encryptionCertificate, string signatureAlgorithm, UInt64 signatureCertificate):base(oid)
		{
			// Oid 0 marks an item not yet stored; the repository assigns the real id on insert.
			this.flags = flags;
			
			this.name = name;
			
			this.encryptionAlgorythm = encryptionAlgorythm;
			
			this.encryptionCertificate = encryptionCertificate;
			
			this.encryptionAlgorithmKeyLength = encryptionAlgorithmKeyLength;
			
			this.signatureAlgorithm = signatureAlgorithm;
			
			this.signatureCertificate = signatureCertificate;
		}
		
		/// <summary>
		/// Creates the security profile item.
		/// </summary>
		/// <param name="flags">Profile flags.</param>
		/// <param name="name">Name of the profile.</param>
		/// <param name="encryptionAlgorythm">Eyncryption algoritm.</param>
		/// <param name="encryptionAlgorithmKeyLength">Key length used for the encryption.</param>
		/// <param name="encryptionCertificate">Id of the encryption certificate.</param>
		/// <param name="signatureAlgorithm">Algoritm of the signature.</param>
		/// <param name="signatureCertificate">Id of the signature certificate.</param>
		public SecurityProfileRepositoryItem(SecurityProfileObjectFlags flags, string name, string encryptionAlgorythm, int encryptionAlgorithmKeyLength, UInt64 encryptionCertificate, string signatureAlgorithm, UInt64 signatureCertificate):this(0, flags, name, encryptionAlgorythm, encryptionAlgorithmKeyLength, encryptionCertificate, signatureAlgorithm, signatureCertificate)
		{
		}
		
		#region ISecurityProfileRepositoryItem Members

		/// <summary>
		/// Gets / sets repository item flags.
		/// </summary>
		public SecurityProfileObjectFlags Flags
		{
			get
			{
				return flags;
			}
			
			set
			{
				flags = value;
			}
		}
		
		/// <summary>
		/// Gets / sets name of the profile.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value;}
		}

		/// <summary>
		/// Gets / sets algoritm used for encryption.
		/// </summary>
		public string EncryptionAlgorithm
		{
			get	{ return encryptionAlgorythm; }
			set	{ encryptionAlgorythm = value; }
		}

		/// <summary>
		/// Gets / sets length of the encryption key.
		/// </summary>
		public int EncryptionAlgorithmKeyLength
		{
			get { return encryptionAlgorithmKeyLength; }
			set { encryptionAlgorithmKeyLength = value;}
		}

		/// <summary>
		/// Gets / sets id of the encryption certificate.
		/// </summary>
		public UInt64 EncryptionCertificate
		{
			get { return encryptionCertificate; }
			set { encryptionCertificate = value; }
		}

		/// <summary>
		/// Gets / sets algoritm used for signature.
		/// </summary>
		public string SignatureAlgorithm
		{
			get { return signatureAlgorithm; }
			set { signatureAlgorithm = value; }
		}

		/// <summary>
		/// Gets / sets signature certificate id.
		/// </summary>
		public UInt64 SignatureCertificate
		{
			get { return signatureCertificate; }
			set { signatureCertificate = value; }
		}
		
		#endregion
		
		#region IRepositoryItem Members

		/// <summary>
		/// Creates a copy of the security profile.
		/// </summary>
		/// <returns></returns>
		public override IRepositoryItem Copy()
		{
			// The copy gets oid 0, so it counts as a new unsaved profile and does not equal the
			// source.
			return new SecurityProfileRepositoryItem(0, flags, name, encryptionAlgorythm, encryptionAlgorithmKeyLength, encryptionCertificate, signatureAlgorithm, signatureCertificate);
		}
		
		#endregion

		#region IRepositoryItem Members

		/// <summary>
		/// Checks equality of the repository items.
		/// </summary>
		/// <param name="obj">Item to compare with.</param>
		/// <returns>True if the repositpry items are equal.</returns>
		public override bool Equals(object obj)
		{
			SecurityProfileRepositoryItem profile = obj as SecurityProfileRepositoryItem;
			
			if (profile == null) return false;
			
			// Two stored items are equal just when their nonzero oids match, whatever their other
			// fields.
			if (profile.Oid == this.Oid)
			{
				if (Oid != 0) return true;
				
				// Two unsaved items (oid 0) fall back to the base comparison instead of matching
				// by oid.
				return base.Equals(obj);
			}
			
			return false;
		}
		
		/// <summary>
		/// Creates a hash code for the object.
		/// </summary>
		/// <returns>Hash code.</returns>
		public override int GetHashCode()
		{
			// Truncates the 64-bit oid; distinct oids may share a hash, which Equals then
			// separates.
			return (int)Oid;
		}
		#endregion

	}
}
