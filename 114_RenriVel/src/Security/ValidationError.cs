using System;
using RenriVel;
using RenriVel.Resources;

namespace RenriVel.Security {
	/// <summary>
	/// Contains information about errors that occurred during S/MIME messages
	/// validation of signature, encryption and certificate chain.
	/// </summary>
	public class ValidationError {

		/// <summary>
		/// Represents this error's source, a certificate.
		/// </summary>
		public Certificate Certificate { get { return certificate; } }

		/// <summary>
		/// Type of this validation error
		/// </summary>
		public ValidationErrorType Error { get { return error; } }

		/// <summary>
		/// Returns an error description without information about the certificate it refers to.
		/// </summary>
		public string BareErrorDescription => GetErrorDescription(true);

		/// <summary>
		/// Returns detailed information about this error which includes the information
		/// about the certificate connected to this error.
		/// </summary>
		public string Description => string.Format(Security_base.ValidationErrorHumanReadable, ErrorDescription, certificate?.FriendlyIdentification ?? string.Empty);

		/// <summary>
		/// Returns the error description without any additional information about the
		/// certificate
		/// </summary>
		public string ErrorDescription => GetErrorDescription(false);

		/// <summary>
		/// With bare set, a ValidationError returns its raw message, which is empty when there is
		/// none; without it, the message is wrapped in the localized format.
		/// </summary>
		private string GetErrorDescription(bool bare) {
			switch (Error) {
			case ValidationErrorType.DateExpired:
				return Security_base.ValidationErrorDateExpired;
			case ValidationErrorType.DateNotValidYet:
				return Security_base.ValidationErrorDateNotValidYet;
			case ValidationErrorType.InvalidCertificate:
				return Security_base.ValidationErrorInvalidCertificate;
			case ValidationErrorType.KeySigningCredentials:
				return Security_base.ValidationErrorKeySigningCredentials;
			case ValidationErrorType.Revoked:
				return Security_base.ValidationErrorRevoked;
			case ValidationErrorType.Untrusted:
				return Security_base.ValidationErrorUntrusted;
			case ValidationErrorType.ValidationError:
				return bare ? (message ?? string.Empty) : string.Format(Security_base.ValidationErrorError, this.message);
			case ValidationErrorType.MissingReferencedCertificate:
				return Security_base.ValidationErrorMissingReferenced;
			case ValidationErrorType.NoError:
				// NoError reads as a valid certificate when the ValidationCertificate flag is set,
				// and as a valid chain otherwise or when no certificate is attached.
				return certificate != null && (certificate.Flags & CertificateFlags.ValidCertificate) != 0 ? Security_base.ValidationErrorCertificateValid : Security_base.ValidationErrorCertificateChainValid;
			default:
				return Security_base.ValidationErrorUnknown;
			}
		}
		
		private readonly ValidationErrorType error;
		private readonly string message;
		private readonly Certificate certificate;

		/// <summary>
		/// Initializes a new instance of the ValidationError class with the specified error type
		/// and a certificate for which this error occurred.
		/// </summary>
		public ValidationError(Certificate certificate, ValidationErrorType error) : this(certificate, error, null) {
		}

		/// <summary>
		/// Initializes a new instance of the ValidationError class with the specified error type,
		/// a certificate for which this error occurred and a message that describes this specific
		/// error.
		/// </summary>
		public ValidationError(Certificate certificate, ValidationErrorType error, string message) {
			this.certificate = certificate;
			this.error = error;
			// The message is only shown for ValidationErrorType.ValidationError and may be null.
			this.message = message;
		}
	}
}
