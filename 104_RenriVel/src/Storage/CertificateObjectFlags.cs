namespace RenriVel.Storage
{
	using System;
	using RenriVel.Storage.Data;
	using RenriVel.Security;

	/// <summary>
	/// Defines high-level certificate bit flags.
	/// </summary>
	[Serializable]
	[Flags]
	public enum CertificateObjectFlags
	{
		/// <summary>
		/// Ceritificate stores a mail address and is used specifically for this
		/// email address, regardless of subject field attribute.
		/// </summary>
		/// <remarks>
		/// For example this Certificate stores emails A, B and C in subject field,
		/// but has been specified by user to use it only for message exchange
		/// with user A. Users B and C can be received only messages encrypted with
		/// any other certificate.
		/// </remarks>
		UseEmailSecurity = 0x0001,
		/// <summary>
		/// Cached properties of the certificate, so they need not be recomputed from the X509 data.
		/// </summary>
		HasEmail = 0x0002,
		HasPrivateKey = 0x0004,
		UseSignCertificates = 0x0008,
		SelfSigned = 0x0010,
		IsCA = 0x0020,
		/// <summary>
		/// Gets value indicating whether certificate is revoked or not
		/// </summary>
		Revoked = 0x4000,
		/// <summary>
		/// Whether certificate is trusted or not by default. Untrusted
		/// certificates cannot be used to verify signatures.
		/// </summary>
		Trusted = 0x8000,
		/// <summary>
		/// Private and Referenced sit above the 0x10000 range alongside the trust bits; they must
		/// not clash with item bits.
		/// </summary>
		Private = 0x40000,
		Referenced = 0x80000
	}
}
