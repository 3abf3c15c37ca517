/*
 * Wraps one security-profile repository item and exposes its name, encryption and signature
 * algorithms, certificate thumbprints and behaviour flags as typed properties. Each setter writes
 * to the item and reports the change to the repository with the field's name, but only when the
 * value actually differs. The sign, encrypt and send-certificates switches are bits of one flags
 * field, so all of them are persisted through the Flags property. Equality and hashing follow the
 * wrapped item.
 */
using RenriVel.Resources.Storage.Application;
using System;
using System.Security.Cryptography;
using RenriVel.Storage.Data;
using RenriVel.Storage.Security;
using RenriVel.Storage.Security.Data;

namespace RenriVel.Security
{
	public class SecurityProfile
	{
		#region Fields

		private ISecurityProfileRepositoryItem dataObject;

	    internal IRepository<ISecurityProfileRepositoryItem> repository;

		#endregion
		
		#region Constructors
		internal SecurityProfile(IRepository<ISecurityProfileRepositoryItem> repository, ISecurityProfileRepositoryItem storageItem)
		{
			this.dataObject = storageItem;
		    this.repository = repository;
		}

		/// <summary>
		/// Builds a new item with a fresh Guid and no repository. A null algorithm is stored as an
		/// empty string, while a null certificate leaves its thumbprint null.
		/// </summary>
		internal SecurityProfile(string name, Oid encryptionAlgorithm, int encryptionAlgorithmKeyLength, Certificate encryptionCertificate, Oid signatureAlgorithm, Certificate signatureCertificate, bool signOutgoingMessage, bool encryptOutgoingMessage, bool sendCertificatesWithSignedMessage)
            : this(null, new SecurityProfileRepositoryItem(Guid.NewGuid(), ComposeFlags(false, signOutgoingMessage, encryptOutgoingMessage, sendCertificatesWithSignedMessage), name, encryptionAlgorithm != null ? encryptionAlgorithm.Value : string.Empty, encryptionAlgorithmKeyLength, encryptionCertificate != null ? encryptionCertificate.Thumbprint : null, signatureAlgorithm != null ? signatureAlgorithm.Value : string.Empty, signatureCertificate != null ? signatureCertificate.Thumbprint : null))
		{
		}
		#endregion

		/// <summary>
		/// Maps each true switch to its bit. For example, sign true, encrypt false and send true
		/// give SignOutgoingMessage | SendCertificatesWithSignedMessage. The constructor always
		/// passes false for defaultProfile.
		/// </summary>
		private static SecurityProfileObjectFlags ComposeFlags(bool defaultProfile, bool signOutgoingMessage, bool encryptOutgoingMessage, bool sendCertificatesWithSignedMessage)
		{
			SecurityProfileObjectFlags flags = 0;
			if (defaultProfile)
			{
				flags |= SecurityProfileObjectFlags.DefaultProfile;
			}

			if (signOutgoingMessage)
			{
				flags |= SecurityProfileObjectFlags.SignOutgoingMessage;
			}

			if (encryptOutgoingMessage)
			{
				flags |= SecurityProfileObjectFlags.EncryptOutgoingMessage;
			}

			if (sendCertificatesWithSignedMessage)
			{
				flags |= SecurityProfileObjectFlags.SendCertificatesWithSignedMessage;
			}


			return flags;
		}
				
		#region Properties - Public
		public Guid UniqueId
		{
			get
			{
				return dataObject.UniqueId;
			}
		}

		public string Name
        {
            get
            {
                return dataObject.Name;
            }
            set
            {
                // Skips the repository call when the name is unchanged, so assigning the same
                // value writes nothing.
                if (value != Name)
                {
                    dataObject.Name = value;
					Repository.ModifyItem(dataObject, "name");
                }
            }
        }
		
        public string DisplayName
        {
            get
            {
                // Both null and empty names fall back to the localized "unnamed" text.
                if (string.IsNullOrEmpty(Name))
                {
                    return RenriVel.Resources.Security_base.UnnamedProfile;
                }
                return Name;
            }
        }
        
		public ulong Oid
		{
			get
			{
				return dataObject.Oid;
			}
		}
        
		public Oid EncryptionAlgorithm
        {
            get
            {
                // Only these three stored OIDs are returned as they are. Any other value,
                // including the empty string stored for a null OID, reads back as the second one.
                switch (dataObject.EncryptionAlgorithm)
                {
                    case "1.3.14.3.2.7":
                    case "1.2.840.113549.3.7":
                    case "1.2.840.113549.3.2":
                        return new Oid(dataObject.EncryptionAlgorithm);
                    default:
                        return new Oid("1.2.840.113549.3.7");
                }
            }
            set
            {
                // The setter compares the string form, so setting an equal Oid or null twice
                // causes only one write.
                string oid = oidToString(value);
                if (dataObject.EncryptionAlgorithm != oid)
                {
                    dataObject.EncryptionAlgorithm = oid;
					Repository.ModifyItem(dataObject, "encryptionAlgorithm");
                }
            }
        }
        
		public int EncryptionAlgorithmKeyLength
        {
            get
            {
                return dataObject.EncryptionAlgorithmKeyLength;
            }
            set
            {
                if (dataObject.EncryptionAlgorithmKeyLength != value)
                {
                    dataObject.EncryptionAlgorithmKeyLength = value;
					Repository.ModifyItem(dataObject, "encryptionAlgorithmKeyLength");
                }
            }
        }
        
		public string EncryptionCertificateThumbprint
        {
            get
            {
                return dataObject.EncryptionCertificateThumbprint;
            }
            set
            {
                if (dataObject.EncryptionCertificateThumbprint != value)
                {
                    dataObject.EncryptionCertificateThumbprint = value;
                    Repository.ModifyItem(dataObject, "encryptionCertificateThumbprint");
                }
            }
        }
        
		public Oid SignatureAlgorithm
        {
            get
            {
                // Unknown or empty stored values read back as the first listed OID.
                switch (dataObject.SignatureAlgorithm)
                {
                    case "1.3.14.3.2.26":
                    case "1.2.840.113549.2.5":
                        return new Oid(dataObject.SignatureAlgorithm);
                    default:
                        return new Oid("1.3.14.3.2.26");
                }
            }
            set
            {
                string oid = oidToString(value);
                if (dataObject.SignatureAlgorithm != oid)
                {
                    dataObject.SignatureAlgorithm = oid;
					Repository.ModifyItem(dataObject, "signatureAlgorithm");
                }
            }
        }
        
		public string SignatureCertificateThumbprint
        {
            get
            {
                return dataObject.SignatureCertificateThumbprint;
            }
            set
            {
                if (dataObject.SignatureCertificateThumbprint != value)
                {
                    dataObject.SignatureCertificateThumbprint = value;
					Repository.ModifyItem(dataObject, "signatureCertificateThumbprint");
                }
            }
        }
        
		protected SecurityProfileObjectFlags Flags
		{
			get
			{
				return dataObject.Flags;
			}
			set
			{
				// Every switch setter below goes through here, so a toggle that leaves the bits as
				// they were triggers no write.
				if (dataObject.Flags != value)
				{
					dataObject.Flags = value;
					Repository.ModifyItem(dataObject, "flags");
				}
			}
		}

		public bool SignMessageSettings
		{
			get
			{
				// A nonzero result after masking means the bit is set.
				return (Flags & SecurityProfileObjectFlags.SignOutgoingMessage) > 0;
			}
			set
			{
				// Sets or clears only this bit and leaves the other flags untouched.
				if (value)
				{
					Flags |= SecurityProfileObjectFlags.SignOutgoingMessage;
				}
				else
				{
					Flags &= ~SecurityProfileObjectFlags.SignOutgoingMessage;
				}
			}
		}

		public bool SignMessage()
		{
			// Signing needs both the switch and a configured certificate. A missing thumbprint
			// turns signing off even when the switch is on, but an empty string still counts as
			// present.
			return SignMessageSettings && SignatureCertificateThumbprint != null;
		}

		public bool EncryptMessageSettings
		{
			get
			{
				return (Flags & SecurityProfileObjectFlags.EncryptOutgoingMessage) > 0;
			}
			set
			{
				if (value)
				{
					Flags |= SecurityProfileObjectFlags.EncryptOutgoingMessage;
				}
				else
				{
					Flags &= ~SecurityProfileObjectFlags.EncryptOutgoingMessage;
				}
			}
		}
		
		public bool EncryptMessage()
		{
			// Like SignMessage, this requires both the encrypt bit and a non-null encryption
			// thumbprint.
			return EncryptMessageSettings && EncryptionCertificateThumbprint != null;
		}

		public bool SendCertificatesWithSignedMessage
		{
			get
			{
				return  (Flags & SecurityProfileObjectFlags.SendCertificatesWithSignedMessage) > 0;
			}
			set
			{
				if (value)
				{
					Flags |= SecurityProfileObjectFlags.SendCertificatesWithSignedMessage;
				}
				else
				{
					Flags &= ~SecurityProfileObjectFlags.SendCertificatesWithSignedMessage;
				}
			}
		}
		#endregion

		#region Properties - Internal
		internal ISecurityProfileRepositoryItem DataObject
		{
			get
			{
				return this.dataObject;
			}
			set
			{
				dataObject = value;
			}
		}

        protected IRepository<ISecurityProfileRepositoryItem> Repository
        {
            get
            {
                return repository;
            }
        }
		#endregion

		#region Methods - Private
		private static string oidToString(Oid oid)
		{
			// A null Oid becomes an empty string, which the getters then treat as unknown and
			// replace with their default.
			if (oid == null)
			{
				return string.Empty;
			}
			return oid.Value;
		}
		#endregion

		#region Methods - Public
		public override string ToString()
		{
			return this.DisplayName;
		}

		public override int GetHashCode()
		{
			// Hashing the wrapped item keeps GetHashCode consistent with Equals, which also
			// compares the items.
			return DataObject.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			SecurityProfile profile = obj as SecurityProfile;
			if (profile == null)
			{
				return false;
			}

			return this.DataObject.Equals(profile.DataObject);
		}
		#endregion
	}
}
