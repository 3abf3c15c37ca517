/*
 * Certificate enums for lookup kind, rejection reasons, intended use, validation depth, key-list
 * filters and error kinds, plus Netscape certificate-type bit flags.
 */
using System;

namespace RenriVel.Security
{
	public enum CertificateFindType
	{
		SMime,
		PGP,
		/// <summary>
		/// The explicit 2 equals the positional value after SMime 0 and PGP 1.
		/// </summary>
		Both = 2
	}

	public enum CertificateRejectReason
	{
		Accepted = 0,
		PrivateKeyMissingForSigning = 1,
		ValidationFailed = 2,
		NoPublicKey = 3,
		NoSuitablePublicKey = 4,
		AllSuitablePublicKeysExpired = 5,
		NoPrivateKey = 6,
		NoSuitablePrivateKey = 7,
		AllSuitablePrivateKeysExpired = 8
	}

	/// <summary>
	/// These are flags, so Signing | Encryption, value 3, asks for both uses.
	/// </summary>
	[Flags]
	public enum CertificateUseIntent
	{
		Unknown = 0,
		Signing = 1,
		Encryption = 2
	}

	public enum CertificateValidationOptions
	{
		FullValidation = 0,
		FastValidation = 1,
		NoValidation = 2
	}

	public enum PgpCertificateFindOptions
	{
		WithSecretKeyList,

		WithPublicKeyList,

		Any
	}

	public enum SmimeCertificateFindOptions
	{
		WithSecretKeyList,

		WithPublicKeyList,

		Any
	}

	public enum ValidationErrorType
	{
		Untrusted,
		Revoked,
		DateExpired,
		DateNotValidYet,
		KeySigningCredentials,
		InvalidCertificate,
		ValidationError,
		MissingReferencedCertificate,
		/// <summary>
		/// NoError sits among the error kinds at position 8, so it is not the zero default.
		/// </summary>
		NoError,
		Unknown
	}
}

namespace RenriVel.Security.Asn1
{
	[Flags]
	internal enum NetscapeCertificateType
	{
		TlsClient = 1,
		TlsServer = 2,
		Email = 4,
		ObjectSigning = 8,
		Reserved = 16, // 0x00000010
		TlsCertificateAuthority = 32, // 0x00000020
		EmailCertificateAuthority = 64, // 0x00000040
		ObjectSigningCertificateAuthority = 128, // 0x00000080
	}
}
