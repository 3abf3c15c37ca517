/*
 * Describes the outcome of checking a certificate: the certificate, the reason it was rejected (or
 * that it was accepted), the validation error type and a readable error description. The public
 * constructor takes these parts and derives the description from the reject reason. The internal
 * constructor starts from a ValidationError and then replaces that derived description with the
 * error's own text. IsAccepted reads the certificate and the reject reason together.
 */
namespace RenriVel.Security
{
	public class FoundCertificate
	{
		/// <summary>
		/// Certificate reject reason.
		/// </summary>
		public CertificateRejectReason RejectReason { get; internal set; }

		/// <summary>
		/// Certificate.
		/// </summary>
		public Certificate Certificate { get; internal set; }

		/// <summary>
		/// Certificate validation error.
		/// </summary>
		public ValidationErrorType ValidationError { get; internal set; }

		/// <summary>
		/// Certificate error description.
		/// </summary>
		public string ErrorDescription { get; internal set; }

		/// <summary>
		/// Chains to the public constructor so the null check and the default description run
		/// first. The assignment in the body then overwrites that default with the description the
		/// ValidationError carries.
		/// </summary>
		internal FoundCertificate(ValidationError error)
			: this(error.Certificate, CertificateRejectReason.ValidationFailed, error.Error)
		{
			ErrorDescription = error.BareErrorDescription;
		}

		public FoundCertificate(Certificate certificate, CertificateRejectReason rejectReason, ValidationErrorType error)
		{
			// A missing certificate is refused here. IsAccepted still tests for null because the
			// internal setters let code in the same assembly clear Certificate later.
			if(certificate == null)
				throw new System.ArgumentNullException("certificate");

			Certificate = certificate;
			RejectReason = rejectReason;
			ValidationError = error;

			// For a validation failure, the text comes from a throwaway ValidationError built with
			// no certificate and empty text, keeping only its bare description for this error
			// type. Every other reason is looked up by LocalizeRejectReason.
			if (rejectReason == CertificateRejectReason.ValidationFailed)
			{
				ErrorDescription = new ValidationError(null, error, string.Empty).BareErrorDescription;
			}
			else
			{
				ErrorDescription = LocalizeRejectReason(RejectReason);
			}
		}

		/// <summary>
		/// Is certificate accepted.
		/// </summary>
		public bool IsAccepted
		{
			get
			{
				// Both conditions must hold, so a rejected certificate or a cleared certificate is
				// never reported as accepted.
				return Certificate != null
					&& RejectReason == CertificateRejectReason.Accepted;
			}
		}

		/// <summary>
		/// Covers only the key-related reasons. Accepted and ValidationFailed fall through to the
		/// empty string, so an accepted certificate ends up with ErrorDescription equal to "".
		/// </summary>
		private static string LocalizeRejectReason(CertificateRejectReason reason)
		{
			switch (reason)
			{
				case CertificateRejectReason.NoPublicKey:
					return RenriVel.Resources.Security_base.NoPublicKey;
				case CertificateRejectReason.NoSuitablePublicKey:
					return RenriVel.Resources.Security_base.NoSuitablePublicKey;
				case CertificateRejectReason.AllSuitablePublicKeysExpired:
					return RenriVel.Resources.Security_base.AllSuitablePublicKeysExpired;
				case CertificateRejectReason.NoPrivateKey:
					return RenriVel.Resources.Security_base.NoPrivateKey;
				case CertificateRejectReason.NoSuitablePrivateKey:
					return RenriVel.Resources.Security_base.NoSuitablePrivateKey;
				case CertificateRejectReason.AllSuitablePrivateKeysExpired:
					return RenriVel.Resources.Security_base.AllSuitablePrivateKeysExpired;
				case CertificateRejectReason.PrivateKeyMissingForSigning:
					return RenriVel.Resources.Security_base.PrivateKeyMissingForSigning;
			}

			return string.Empty;
		}
	}
}
