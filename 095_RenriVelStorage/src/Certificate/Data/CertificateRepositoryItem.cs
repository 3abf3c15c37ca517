using System;
using System.Collections.Generic;

using RenriVel.Storage.Data;

namespace RenriVel.Storage.Certificate.Data
{
	/// <summary>
	/// Certificate repository item for storing certificate metadata in a repository
	/// </summary>
	public class CertificateRepositoryItem : RepositoryItem, ICertificateRepositoryItem
	{
		/// <summary>
		/// Gets or sets flags set for the certificate
		/// </summary>
		public CertificateObjectFlags Flags { get; set; }

		/// <summary>
		/// Gets collection of associated emails
		/// </summary>
		public ICollection<string> Emails { get; private set; }

		/// <summary>
		/// Gets collection of associated serial numbers
		/// </summary>
		public ICollection<string> SerialNumbers { get; private set; }

		/// <summary>
		/// Gets entire certificate subject string
		/// </summary>
		public string Subject { get; private set; }

		/// <summary>
		/// Gets certificate issuer string
		/// </summary>
		public string Issuer { get; private set; }

		/// <summary>
		/// Gets certificate thumbprint
		/// </summary>
		public string Thumbprint { get; private set; }

		/// <summary>
		/// Gets certificate friendly name
		/// </summary>
		public string FriendlyName { get; private set; }

		/// <summary>
		/// Gets not-before date of the certificate
		/// </summary>
		public DateTime NotBefore { get; private set; }

		/// <summary>
		/// Gets not-after date of the certificate
		/// </summary>
		public DateTime NotAfter { get; private set; }

		/// <summary>
		/// Gets serialized certificate and its private key
		/// </summary>
		public byte[] SerializedCertificate { get; private set; }

		/// <summary>
		/// Gets or sets certificate password in encrypted form
		/// </summary>
		public string EncryptedPassword { get; set; }

		/// <summary>
		/// Gets collection of certificate upload status objects
		/// </summary>
		public ICollection<CertificateUploadStatus> UploadStatus { get; private set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="flags">Flags for the certificate</param>
		/// <param name="serializedCertificate">Serialized certificate and its private key</param>
		/// <param name="emails">Collection of emails</param>
		/// <param name="serialNumbers">Collection of serial numbers</param>
		/// <param name="subject">Entire certificate subject</param>
		/// <param name="issuer">Certificate issuer</param>
		/// <param name="thumbprint">Certificate thumbprint</param>
		/// <param name="friendlyName">Certificate friendly name</param>
		/// <param name="notBefore">Certificate not-before date</param>
		/// <param name="notAfter">Certificate not-after date</param>
		/// <param name="password">Certificate password in encrypted form</param>
		/// <param name="uploadStatus">Collection of upload status objects for the certificate</param>
		public CertificateRepositoryItem(
			CertificateObjectFlags flags,
			byte[] serializedCertificate,
			ICollection<string> emails,
			ICollection<string> serialNumbers,
			string subject,
			string issuer,
			string thumbprint,
			string friendlyName,
			DateTime notBefore,
			DateTime notAfter,
			string password,
			ICollection<CertificateUploadStatus> uploadStatus)
			: this(
			0,
			flags,
			serializedCertificate,
			emails,
			serialNumbers,
			subject,
			issuer,
			thumbprint,
			friendlyName,
			notBefore,
			notAfter,
			password,
			uploadStatus)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="oid">Object ID of the certificate (if its part of repository)</param>
		/// <param name="flags">Flags for the certificate</param>
		/// <param name="serializedCertificate">Serialized certificate and its private key</param>
		/// <param name="emails">Collection of emails</param>
		/// <param name="serialNumbers">Collection of serial numbers</param>
		/// <param name="subject">Entire certificate subject</param>
		/// <param name="issuer">Certificate issuer</param>
		/// <param name="thumbprint">Certificate thumbprint</param>
		/// <param name="friendlyName">Certificate friendly name</param>
		/// <param name="notBefore">Certificate not-before date</param>
		/// <param name="notAfter">Certificate not-after date</param>
		/// <param name="password">Certificate password in encrypted form</param>
		/// <param name="uploadStatus">Collection of upload status objects for the certificate</param>
		public CertificateRepositoryItem(
			ulong oid,
			CertificateObjectFlags flags,
			byte[] serializedCertificate,
			ICollection<string> emails,
			ICollection<string> serialNumbers,
			string subject,
			string issuer,
			string thumbprint,
			string friendlyName,
			DateTime notBefore,
			DateTime notAfter,
			string password,
			ICollection<CertificateUploadStatus> uploadStatus)
			: base(oid)
		{
			// The collections and the byte array are kept as the caller's own references, so later
			// changes by the caller show up in this item.
			Flags = flags;
			SerializedCertificate = serializedCertificate;
			Emails = emails;
			SerialNumbers = serialNumbers;
			Subject = subject;
			Issuer = issuer;
			Thumbprint = thumbprint;
			FriendlyName = friendlyName;
			NotAfter = notAfter;
			NotBefore = notBefore;
			EncryptedPassword = password;
			UploadStatus = uploadStatus;
		}

		/// <summary>
		/// Eqauls
		/// </summary>
		/// <param name="obj">Object to compare to</param>
		/// <returns>True if equales, false if not</returns>
		public override bool Equals(object obj)
		{
			var certificate = obj as CertificateRepositoryItem;
			if (certificate == null)
			{
				return false;
			}

			// Items match only when their object IDs match, so a stored item, with a nonzero ID,
			// never equals an unsaved one, which has ID 0.
			if (certificate.Oid == Oid)
			{
				if (Oid != 0)
				{
					return true;
				}
				else
				{
					// Both items have ID 0 and are not in the repository yet, so the thumbprint is
					// their only identity.
					return Thumbprint.Equals(certificate.Thumbprint);
				}
			}

			return false;
		}

		/// <summary>
		/// Gets hashcode
		/// </summary>
		/// <returns>Hashcode</returns>
		public override int GetHashCode()
		{
			// Hashing follows Equals: unsaved items hash by thumbprint and stored items hash by
			// object ID, so equal items always share a hash code.
			if (Oid == 0)
			{
				return Thumbprint.GetHashCode();
			}
			else
			{
				// The cast keeps only the low 32 bits in an unchecked context, so ID 0x100000005
				// hashes to 5, as ID 5 does. Equals still tells them apart.
				return (int)Oid;
			}
		}

		/// <summary>
		/// Makes a copy of the repository item
		/// </summary>
		/// <returns>Copy</returns>
		public override IRepositoryItem Copy()
		{
			// Emails and serial numbers get fresh lists, so changing the copy's lists leaves the
			// original's alone. The certificate bytes and the upload status collection are still
			// shared with the original.
			var scopy = new List<string>(Emails);
			var ncopy = new List<string>(SerialNumbers);

			// Passing object ID 0 makes the copy a new, unsaved item. It therefore matches other
			// unsaved items by thumbprint and never equals the stored original.
			return new CertificateRepositoryItem(
			0,
			Flags,
			SerializedCertificate,
			scopy,
			ncopy,
			Subject,
			Issuer,
			Thumbprint,
			FriendlyName,
			NotBefore,
			NotAfter,
			EncryptedPassword,
			UploadStatus);
		}
	}
}
