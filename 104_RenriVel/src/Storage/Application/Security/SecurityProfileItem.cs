using System;
using System.Security.Cryptography;

using RenriVel.Security;

namespace RenriVel.Storage.Application.Security
{
	/// <summary>
	/// Class represents the security profile object.
	/// </summary>
	public class SecurityProfileItem:ISecurityProfile
	{
		private Data.ISecurityProfileRepositoryItem dataObject;
		
		private Data.ISecurityProfileRepository repository;
		
		/// <summary>
		/// Creates the security profile item by the storage item.
		/// </summary>
		/// <param name="storageItem">Underlying storage item.</param>
		internal SecurityProfileItem(Data.ISecurityProfileRepositoryItem storageItem)
		{
			dataObject = storageItem;
			
			repository = Data.RepositoryFactory.SecurityProfileRepository;
		}
		
		/// <summary>
		/// Creates the security profile item.
		/// </summary>
		/// <param name="name">Name of the profile. Can be empty.</param>
		/// <param name="encryptionAlgorithm">Algoritm used to encrypt the email.</param>
		/// <param name="encryptionAlgorithmKeyLength">Symmetric key used for encryption.</param>
		/// <param name="encryptionCertificate">Certificate which public key will be used to encrypt the symmetric key.</param>
		/// <param name="signatureAlgorithm">Algoritm used for signature.</param>
		/// <param name="signatureCertificate">Certificate whose associated key will be used for signature.</param>
		/// <param name="signOutgoingMessage">Indicates if the outgoing email should be signed.</param>
		/// <param name="encryptOutgoingMessage">Indicates if the outgoing email should be encrypted.</param>
		/// <param name="sendCertificatesWithSignedMessage">Indicates if the certificates of message senders should be sent with the signed message.</param>
		internal SecurityProfileItem(string name, Oid encryptionAlgorithm, int encryptionAlgorithmKeyLength, ICertificate encryptionCertificate, Oid signatureAlgorithm, ICertificate signatureCertificate, bool signOutgoingMessage, bool encryptOutgoingMessage, bool sendCertificatesWithSignedMessage):this(new Data.SecurityProfileRepositoryItem(ComposeFlags(false, signOutgoingMessage, encryptOutgoingMessage, sendCertificatesWithSignedMessage), name,
													encryptionAlgorithm == null ? string.Empty : encryptionAlgorithm.Value, encryptionAlgorithmKeyLength, (UInt64)(encryptionCertificate == null ? 0 : encryptionCertificate.DataObject.Oid),
													signatureAlgorithm == null ? string.Empty : signatureAlgorithm.Value, (UInt64)(signatureCertificate == null ? 0 : signatureCertificate.DataObject.Oid)))
		{
		}
		
		/// <summary>
		/// Builds the stored flag set from separate booleans; each true argument adds exactly one
		/// bit, so all false gives zero.
		/// </summary>
		private static Data.SecurityProfileObjectFlags ComposeFlags(bool defaultProfile, bool signOutgoingMessage, bool encryptOutgoingMessage, bool sendCertificatesWithSignedMessage)
		{
			Data.SecurityProfileObjectFlags flags = 0;
			
			if (defaultProfile) flags |= Data.SecurityProfileObjectFlags.DefaultProfile;
			
			if (signOutgoingMessage) flags |= Data.SecurityProfileObjectFlags.SignOutgoingMessage;
			
			if (encryptOutgoingMessage) flags |= Data.SecurityProfileObjectFlags.EncryptOutgoingMessage;
			
			if (sendCertificatesWithSignedMessage) flags |= Data.SecurityProfileObjectFlags.SendCertificatesWithSignedMessage;
			
			return flags;
		}

		#region ISecurityProfile Members
		
		/// <summary>
		/// Gets name of the profile as is.
		/// </summary>
		public string Name
		{
			get
			{
				return dataObject.Name;
			}
			
			set
			{
				// Writes to storage only when the name really changes, avoiding an update per
				// assignment.
				if (value != this.Name)
				{
					dataObject.Name = value;
					Repository.ModifyItem(dataObject, "name");
				}
			}
		}
		
		/// <summary>
		/// Gets the name of the profile.
		/// </summary>
		public string DisplayName
		{
			get
			{
				// A null or empty stored name shows as the localized unnamed-profile text, while
				// Name itself stays empty.
				if (string.IsNullOrEmpty(this.Name)) return RenriVel.Resources.Security_base.UnnamedProfile;
				
				return this.Name;
			}
		}

		/// <summary>
		/// Gets unique id of the profile.
		/// </summary>
		public UInt64 Oid
		{
			get { return dataObject.Oid; }
		}

		/// <summary>
		/// Algoritm used to encrypt the email.
		/// </summary>
		public Oid EncryptionAlgorithm
		{
			get
			{
				// Only the three listed algorithm oids are passed through; any other stored value,
				// including empty, reads back as the fallback oid below.
				switch (dataObject.EncryptionAlgorithm)
				{
					case "1.3.14.3.2.7":
						
					case "1.2.840.113549.3.7":
					
					case "1.2.840.113549.3.2":
						return new Oid(dataObject.EncryptionAlgorithm);
				}
				return new Oid("1.2.840.113549.3.7");
			}
			
			set
			{
				// A null Oid is stored as an empty string, which the getter then reads back as the
				// fallback algorithm.
				string newValue = oidToString(value);
				
				if (dataObject.EncryptionAlgorithm != newValue)
				{
					dataObject.EncryptionAlgorithm = newValue;
					Repository.ModifyItem(dataObject, "encryptionAlgorithm");
				}
			}
		}
		
		/// <summary>
		/// Gets / sets the key length of the key used for encryption.
		/// </summary>
		public int EncryptionAlgorithmKeyLength
		{
			get { return dataObject.EncryptionAlgorithmKeyLength; }
			
			set
			{
				// Any int is accepted; no range check on the key length is made here.
				if (dataObject.EncryptionAlgorithmKeyLength != value)
				{
					dataObject.EncryptionAlgorithmKeyLength = value;
					Repository.ModifyItem(dataObject, "encryptionAlgorithmKeyLength");
				}
			}
		}

		/// <summary>
		/// Certificate for the encryption.
		/// </summary>
		public ICertificate EncryptionCertificate
		{
			get
			{
				// Certificate id 0 means none set; a lookup that finds nothing returns null
				// instead of throwing.
				Data.ICertificateRepositoryItem decryptionCertificate = Data.RepositoryFactory.CertificateRepository.FindByOid(dataObject.EncryptionCertificate);
				
				if (decryptionCertificate == null)
				{
					return null;
				}
				else
				{
					return new RenriVel.Storage.Application.Certificate.CertificateItem(decryptionCertificate);
				}
			}
			
			set
			{
				UInt64 newValue;
				
				// Null is stored as certificate id 0, the same value the constructor uses for no
				// certificate.
				if (value == null)
					newValue = 0;
				else
					newValue = value.DataObject.Oid;
				
				if (dataObject.EncryptionCertificate != newValue)
				{
					dataObject.EncryptionCertificate = newValue;
					Repository.ModifyItem(dataObject, "encryptionCertificate");
				}
			}
		}

		/// <summary>
		/// Algoritm used for signature.
		/// </summary>
		public Oid SignatureAlgorithm
		{
			get
			{
				// Only the two listed oids are passed through; anything else reads back as the
				// fallback oid below.
				switch (dataObject.SignatureAlgorithm)
				{
					case "1.3.14.3.2.26":
						
					case "1.2.840.113549.2.5":
						return new Oid(dataObject.SignatureAlgorithm);
				}
				
				return new Oid("1.3.14.3.2.26");
			}
			
			set
			{
				string newValue = oidToString(value);
				
				if (dataObject.SignatureAlgorithm != newValue)
				{
					dataObject.SignatureAlgorithm = newValue;
					Repository.ModifyItem(dataObject, "signatureAlgorithm");
				}
			}
		}

		/// <summary>
		/// Certificate whose associated key will be used to sign the message.
		/// </summary>
		public ICertificate SignatureCertificate
		{
			get
			{
				Data.ICertificateRepositoryItem signatureCertificate = Data.RepositoryFactory.CertificateRepository.FindByOid(dataObject.SignatureCertificate);
				
				if (signatureCertificate == null)
				{
					return null;
				}
				else
				{
					return new RenriVel.Storage.Application.Certificate.CertificateItem(signatureCertificate);
				}
			}
			
			set
			{
				UInt64 newValue;
				
				if (value == null)
					newValue = 0;
				else
					newValue = value.DataObject.Oid;
				
				if (dataObject.SignatureCertificate != newValue)
				{
					dataObject.SignatureCertificate = newValue;
					Repository.ModifyItem(dataObject, "signatureCertificate");
				}
			}
		}

		/// <summary>
		/// Provides profile flags.
		/// </summary>
		protected Data.SecurityProfileObjectFlags Flags
		{
			get { return dataObject.Flags; }
			
			set
			{
				// All three boolean settings write through here, so each toggle stores the whole
				// flag set under the "flags" column.
				if (dataObject.Flags != value)
				{
					dataObject.Flags = value;
					Repository.ModifyItem(dataObject, "flags");
				}
			}
		}
		
		/// <summary>
		/// Gets / sets the setting to sign outgoing message.
		/// </summary>
		public bool SignMessageSettings
		{
			get { return (this.Flags & Data.SecurityProfileObjectFlags.SignOutgoingMessage) > 0; }
			
			set
			{
				if (value)
					this.Flags = this.Flags | Data.SecurityProfileObjectFlags.SignOutgoingMessage;
				else
					this.Flags = this.Flags & ~Data.SecurityProfileObjectFlags.SignOutgoingMessage;
			}
		}
		
		/// <summary>
		/// Indicates if the outgoing message should be signed.
		/// </summary>
		/// <returns></returns>
		public bool SignMessage()
		{
			// The setting alone is not enough; signing also needs a signature certificate that
			// still exists in storage.
			return this.SignMessageSettings && this.SignatureCertificate != null;
		}

		/// <summary>
		/// Gets / sets the setting to encrypt the outgoing message.
		/// </summary>
		public bool EncryptMessageSettings
		{
			get { return (this.Flags & Data.SecurityProfileObjectFlags.EncryptOutgoingMessage) > 0; }
			
			set
			{
				if (value)
					this.Flags = this.Flags | Data.SecurityProfileObjectFlags.EncryptOutgoingMessage;
				else
					this.Flags = this.Flags & ~Data.SecurityProfileObjectFlags.EncryptOutgoingMessage;
			}
		}
		
		/// <summary>
		/// Indicates if the outgoing message should be encrypted.
		/// </summary>
		/// <returns></returns>
		public bool EncryptMessage()
		{
			// Encrypting also needs the encryption certificate to resolve in the certificate
			// repository.
			return this.EncryptMessageSettings && this.EncryptionCertificate != null;
		}

		/// <summary>
		/// Gets / sets the setting to send certificates of the message author with the signed message.
		/// </summary>
		public bool SendCertificatesWithSignedMessage
		{
			get { return (this.Flags & Data.SecurityProfileObjectFlags.SendCertificatesWithSignedMessage) > 0; }
			
			set
			{
				if (value)
					this.Flags = this.Flags | Data.SecurityProfileObjectFlags.SendCertificatesWithSignedMessage;
				else
					this.Flags = this.Flags & ~Data.SecurityProfileObjectFlags.SendCertificatesWithSignedMessage;
			}
		}
		
		/// <summary>
		/// Underlying storage object.
		/// </summary>
		public Data.ISecurityProfileRepositoryItem DataObject
		{
			get { return dataObject; }
			
			// Replacing the data object does not write anything; Add uses this to attach the
			// stored item after insert.
			set { dataObject = value; }
		}
		
		/// <summary>
		/// Indicates if the new message should be signed.
		/// </summary>
		public bool SignNewMessage
		{
			// Same rule as SignMessage: setting on and a signature certificate present.
			get { return this.SignMessageSettings && this.SignatureCertificate != null; }
		}
		
		#endregion
		
		#region Helper functions
		
		/// <summary>
		/// Converts Oid to the string oid value.
		/// </summary>
		/// <param name="oid">Value to convert.</param>
		/// <returns>String value if the oid.</returns>
		protected static string oidToString(Oid oid)
		{
			if (oid == null) return string.Empty;
			
			return oid.Value;
		}
		
		/// <summary>
		/// Converts string value of the oid to the Oid object.
		/// </summary>
		/// <param name="s">String oid value.</param>
		/// <returns>Oid object.</returns>
		protected static Oid stringToOid(string s)
		{
			// An empty or null string gives an Oid with no value rather than throwing.
			if (string.IsNullOrEmpty(s)) return new Oid();
			
			return new Oid(s);
		}
		
		/// <summary>
		/// Converts the item to string representation.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.DisplayName;
		}
		
		/// <summary>
		/// Gets hashcode for the item.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Hash and equality both defer to the data object, so items wrapping the same stored
			// profile are equal.
			return DataObject.GetHashCode();
		}
		
		/// <summary>
		/// Checks equality of the items.
		/// </summary>
		/// <param name="obj">Item to compare with.</param>
		/// <returns>True if the profiles are equal.</returns>
		public override bool Equals(object obj)
		{
			SecurityProfileItem profile = obj as SecurityProfileItem;
			
			if (profile == null) return false;
			
			return DataObject.Equals(profile.DataObject);
		}
		
		/// <summary>
		/// Gets the repository.
		/// </summary>
		protected Data.ISecurityProfileRepository Repository
		{
			get
			{
				return repository;
			}
		}
		#endregion
	}
}
