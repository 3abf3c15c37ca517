using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SCrypto = System.Security.Cryptography;
using System.Windows.Forms;
using Diag = System.Diagnostics.Debug;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Security
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;

	using RenriVel.Storage.Data;
	using RenriVel.Storage;
	using RenriVel.Storage.Application;

	using SCrypto = System.Security.Cryptography;

	using Diag = System.Diagnostics.Debug;

	/// <summary>
	/// Defines priorities of certificate-email pair.
	/// </summary>
	[Serializable]
	public enum CertificateEmailPairPriorities
	{
		/// <summary>
		/// No priority defined yet.
		/// </summary>
		None = 0,
		/// <summary>
		/// Minimal priority. This certificate is used of no other certificates are found for this email.
		/// </summary>
		Minimal = 1,
		/// <summary>
		/// Certificate has been used recently. May not have requested recipient email value in subject field.
		/// </summary>
		Used = 2,
		/// <summary>
		/// Certificate has been used recently. One of emails listed in subject field is the same as email that
		/// is requested by sender.
		/// </summary>
		/// <remarks>
		/// Message can be signed using such certificate if sender is able to check, whether this certificate was
		/// used recently and if email addresses contained in subject of certificate matches addresses contained in
		/// itip object.
		/// </remarks>
		UsedMatchesSender = 3,
		/// <summary>
		/// Certificate is preffered. This could be set by user on receiver's side.
		/// </summary>
		Preffered = 4,
		/// <summary>
		/// Certificate is preffered. This could be set by user on receiver's side. Also,
		/// one of emails contained in subject field is the same as email being communicated.
		/// </summary>
		PrefferedMatchesSender = 5,
		/// <summary>
		/// Certificate is used overriding default settings of email-certificate pair.
		/// </summary>
		/// <remarks>
		/// User settings certificate priority to use with selected email address.
		/// </remarks>
		UserSelected = 6,
	}

	/// <summary>
	/// Provides interface for certificate management.
	/// </summary>
	public interface ICertificate
	{
		/// <summary>
		///  Gets certificate serial number.
		/// </summary>
		string SerialNumber { get; }

		/// <summary>
		/// Gets unique certificate identificator.
		/// </summary>
		string Thumbprint { get; }

		/// <summary>
		/// Gets or sets various certificate highest-level settings using bit flags.
		/// </summary>
		CertificateObjectFlags Flags { get; set; }

		/// <summary>
		/// Gets user-friendly name of the certificate.
		/// </summary>
		string FriendlyName { get; }

		/// <summary>
		/// Gets subject name of the certificate with friendly name semanthics.
		/// </summary>
		string FriendlySubjectName { get; }

		/// <summary>
		/// Gets user-friendly name of the certificate + certificates serial number.
		/// </summary>
		string FriendlyIdentification { get; }

		/// <summary>
		/// Gets certificate common subject name.
		/// </summary>
		string Subject { get; }
			
		/// <summary>
		/// Gets certificate subject name details.
		/// </summary>
		CertificateItem.EntityValues SubjectValues { get; }
			
		/// <summary>
		/// Gets certificate issuer name.
		/// </summary>
		string Issuer { get; }

		/// <summary>
		/// Gets ceritificate issuer name details.
		/// </summary>
		CertificateItem.EntityValues IssuerValues { get; }

		/// <summary>
		/// Gets date and time, when certificate begins to be valid.
		/// </summary>
		DateTime NotBefore { get; }

		/// <summary>
		/// Gets date and time, when certificate expires.
		/// </summary>
		DateTime NotAfter { get; }

		/// <summary>
		/// Gets original certificate object.
		/// </summary>
		X509Certificate2 Certificate { get; }

		/// <summary>
		/// Gets collection of emails associated with certificate. All emails also contain priorities of usage.
		/// </summary>
		CertificateEmailPairCollection EmailPairs { get; }

		/// <summary>
		/// Gets collection emails contained in subject field.
		/// </summary>
		IEnumerable<string> SubjectEmails { get; }

		/// <summary>
		/// Gets or sets data container.
		/// </summary>
		ICertificateRepositoryItem DataObject { get; set; }

		/// <summary>
		/// Determines validity of the certificate.
		/// </summary>
		/// <param name="silent"></param>
		/// <returns></returns>
		ValidationError Validate(bool silent);

		/// <summary>
		/// Determines, whether this certificate is signed by specified parent certificate.
		/// </summary>
		/// <param name="parentCertificate"></param>
		/// <returns></returns>
		bool ValidateSignature(ICertificate parentCertificate);

		/// <summary>
		/// Tests certificate expiration.
		/// </summary>
		/// <returns></returns>
		bool ValidateExpiration();

		/// <summary>
		/// Gets or sets whether certificate has been revoked.
		/// </summary>
		bool IsRevoked { get; set; }

		/// <summary>
		/// Gets or sets whether certificate has been trusted.
		/// </summary>
		bool IsTrusted { get; set; }

		/// <summary>
		/// Gets value indicating, if certificate is currently in use somewhere.
		/// </summary>
		bool IsReferenced { get; }

		/// <summary>
		/// Merges email pairs of specified certificates into current certificate's email pair collection.
		/// </summary>
		/// <param name="certificate"></param>
		void MergeEmailPairs(ICertificate certificate);

		/// <summary>
		/// Merges specified email pairs into current certificate's email pair collection.
		/// </summary>
		/// <param name="emailCollection"></param>
		void MergeEmailPairs(ICollection<ICertificateEmailPair> emailCollection);

		/// <summary>
		/// Merges trust flags from specified certificate into current certificate.
		/// </summary>
		/// <param name="certificate"></param>
		void MergeTrustFlags(ICertificate certificate);

		/// <summary>
		/// Gets a value indicating if certificate is the same as another.
		/// </summary>
		/// <param name="cert"></param>
		/// <returns></returns>
		/// <remarks>
		/// Match is made by comparing thumbprint.
		/// </remarks>
		bool IsSameCertificate(ICertificate cert);

		/// <summary>
		/// Gets value, when certificate is self-signed.
		/// </summary>
		bool IsSelfSigned { get; }

		/// <summary>
		/// Gets value, when certificate is certification authority.
		/// </summary>
		bool IsCertificationAuthority { get; }

		/// <summary>
		/// Gets whether certificate already has private key.
		/// </summary>
		bool HasPrivateKey { get; }
		
		/// <summary>
		/// Gets whether certificate has mail address.
		/// </summary>
		bool HasSubjectEmail { get; }

		/// <summary>
		/// Determines, whether certificate contains flags to use with signing.
		/// </summary>
		/// <returns></returns>
		bool UseSignCertificates();
	}
}
