/*
 * Describes one signer of a PGP signature: its certificate, digest algorithm, signing time and
 * whether the cryptographic check passed. At construction it derives whether the time fell within
 * the certificate's validity, the certificate's validation result, and whether the certificate
 * lists the sender's address. A second constructor records only a failure message; all other
 * fields keep their defaults, so such an entry reports signature, certificate, time and address
 * errors together.
 */
using RenriVel.Security;

namespace RenriVel.UI.Mail
{
	public class SignerValidationInfo
	{
		protected Certificate certificate;
		protected AlgorithmInfo digestAlgorithm;
		protected AlgorithmInfo signatureAlgorithm;
		protected ValidationError validationError;
		protected Certificate preferedEncryption;
		protected DateTime signatureTimeUtc;
		protected bool timeOk;
		protected string emails;
		protected bool matchesEmail;
		protected bool signValidated; //Bouncy validation ok
		protected string decodingFailure;
		protected bool existingCertificate;

		protected SignerValidationInfo()
		{
		}

		internal SignerValidationInfo(string decodingFailure)
		{
			this.decodingFailure = decodingFailure;
		}

		internal SignerValidationInfo(Certificate certificate, AlgorithmInfo digestAlgorithm,
			DateTime signatureTimeUtc, bool signValidated, string senderEmail, SecurityManager securityManager)
		{
			this.certificate = certificate;
			this.digestAlgorithm = digestAlgorithm;
			this.signatureTimeUtc = signatureTimeUtc;
			this.signValidated = signValidated;

			// No extra certificates are passed, so validation uses only what the SecurityManager
			// provides.
			BasicChecks(senderEmail, securityManager, additionalCertificates: null);
		}

		public string DecodingFailure => decodingFailure;

		public AlgorithmInfo DigestAlgorithm => digestAlgorithm;

		public AlgorithmInfo SignatureAlgorithm => signatureAlgorithm;

		public Certificate Certificate => certificate;

		public ValidationError CertificateValidationError => validationError;

		/// <summary>
		/// A missing certificate always counts as a certificate error.
		/// </summary>
		public bool HasCertificateError => Certificate == null || (validationError != null && validationError.Error != ValidationErrorType.NoError);

		public DateTime SignatureTime => signatureTimeUtc;

		public bool HasTimeError => !timeOk;

		public string Emails => emails;

		public bool MatchesEmail => matchesEmail;

		public Certificate PreferedEncryption => preferedEncryption;

		public bool HasSignValidationError => !signValidated;

		public bool ExistingCertificate => !existingCertificate;

		/// <summary>
		/// An entry is clean only when the signature verified, the certificate validated, the
		/// signing time lay within validity and the sender address matched.
		/// </summary>
		public bool HasAnyError => HasSignValidationError || HasCertificateError || HasTimeError || !MatchesEmail;

		public bool SignValidated { get => signValidated; set => signValidated = value; }

		protected void BasicChecks(string senderEmail, SecurityManager securityManager,
			IEnumerable<Certificate> additionalCertificates)
		{
			if (certificate != null)
			{
				// Both bounds are inclusive, so a signature made exactly at NotAfter still passes.
				timeOk = certificate.NotBefore <= signatureTimeUtc && signatureTimeUtc <= certificate.NotAfter;

				validationError = certificate.Validate(signatureTimeUtc, securityManager, additionalCertificates);

				var sb = new System.Text.StringBuilder();
				int i = 0;
				// Builds a comma-separated list of every address on the certificate. For example,
				// two addresses give "a@x, b@x". matchesEmail becomes true if any of them equals
				// the sender, ignoring case.
				foreach (string mail in certificate.Emails)
				{
					if (mail.Equals(senderEmail, StringComparison.InvariantCultureIgnoreCase))
					{
						matchesEmail = true;
					}
					if (i++ > 0)
					{
						sb.Append(", ");
					}
					sb.Append(mail);
				}
				emails = sb.ToString();
			}
			else
			{
				// Without a certificate, no time check is possible, so no time error is reported.
				timeOk = true;
			}
		}
	}
}
