/*
 * Describes the result of validating one certificate: the certificate, a ValidationErrorType and
 * optional detail text, turned into localized text from resource strings on request.
 * ErrorDescription and BareErrorDescription differ only for the ValidationError type, where the
 * bare form returns the detail text alone. Description combines the error text with the
 * certificate's friendly identification, using an empty string when the certificate is null.
 */
using System;
using RenriVel.Resources;

namespace RenriVel.Security
{
    public class ValidationError
    {
        private readonly Certificate certificate;
        private readonly ValidationErrorType error;
        private readonly string message;

        /// <summary>
        /// Shorthand for results that carry no detail text; message stays null.
        /// </summary>
        public ValidationError(Certificate certificate, ValidationErrorType error)
            : this(certificate, error, null)
        {
        }

        public ValidationError(Certificate certificate, ValidationErrorType error, string? message)
        {
            this.certificate = certificate;
            this.error = error;
            this.message = message;
        }

        public Certificate Certificate => certificate;

        public ValidationErrorType Error => error;

        public string BareErrorDescription => GetErrorDescription(bare: true);

        public string Description => string.Format(Security_base.ValidationErrorHumanReadable, ErrorDescription, certificate?.FriendlyIdentification ?? string.Empty);

        public string ErrorDescription => GetErrorDescription(bare: false);

        /// <summary>
        /// NoError text depends on whether the certificate itself is trusted or only its chain
        /// validated; types without an entry fall back to the unknown-error text.
        /// </summary>
        private string GetErrorDescription(bool bare)
        {
            return Error switch
            {
                ValidationErrorType.DateExpired => Security_base.ValidationErrorDateExpired,
                ValidationErrorType.DateNotValidYet => Security_base.ValidationErrorDateNotValidYet,
                ValidationErrorType.InvalidCertificate => Security_base.ValidationErrorInvalidCertificate,
                ValidationErrorType.KeySigningCredentials => Security_base.ValidationErrorKeySigningCredentials,
                ValidationErrorType.Revoked => Security_base.ValidationErrorRevoked,
                ValidationErrorType.Untrusted => Security_base.ValidationErrorUntrusted,
                ValidationErrorType.ValidationError => bare ? (message ?? string.Empty) : string.Format(Security_base.ValidationErrorError, message),
                ValidationErrorType.MissingReferencedCertificate => Security_base.ValidationErrorMissingReferenced,
                ValidationErrorType.NoError => (certificate != null && certificate.IsTrusted) ? Security_base.ValidationErrorCertificateValid : Security_base.ValidationErrorCertificateChainValid,
                _ => Security_base.ValidationErrorUnknown,
            };
        }
    }

}
