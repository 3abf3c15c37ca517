/*
 * Pairs a certificate with a validation outcome and an optional message, and turns them into
 * localized text drawn from resource strings. Description wraps the error text with the
 * certificate's friendly identification, ErrorDescription gives only the error text, and
 * BareErrorDescription leaves a free-form message unformatted.
 */
namespace RenriVel.Security
{
    public class ValidationError
    {
        private Certificate certificate;
        private ValidationErrorType error;
        private string message;


        public ValidationError(Certificate certificate, ValidationErrorType error)
            : this(certificate, error, null)
        {
        }

        /// <summary>
        /// The message is read only for ValidationErrorType.ValidationError; every other error type
        /// ignores it, and the two-argument constructor leaves it null.
        /// </summary>
        public ValidationError(Certificate certificate, ValidationErrorType error, string message)
        {
            this.certificate = certificate;
            this.error = error;
            this.message = message;
        }

        public Certificate Certificate
        {
            get { return this.certificate; }
        }

        public ValidationErrorType Error
        {
            get { return this.error; }
        }
        
        /// <summary>
        /// The same text as ErrorDescription except for ValidationError, where the raw message is
        /// returned unwrapped and may be null.
        /// </summary>
        public string BareErrorDescription
        {
            get { return GetErrorDescription(true); }
        }

        public string Description
        {
            get
            {
                // A null certificate contributes an empty string instead of its friendly
                // identification.
                return string.Format(Resources.Security_base.ValidationErrorHumanReadable, this.ErrorDescription, certificate?.FriendlyIdentification ?? string.Empty);
            }
        }

        public string ErrorDescription
        {
            get
            {
                return GetErrorDescription(false);
            }
        }

        private string GetErrorDescription(bool bare)
        {
            switch (this.Error)
            {
                case ValidationErrorType.DateExpired:
                    return Resources.Security_base.ValidationErrorDateExpired;
                case ValidationErrorType.DateNotValidYet:
                    return Resources.Security_base.ValidationErrorDateNotValidYet;
                case ValidationErrorType.InvalidCertificate:
                    return Resources.Security_base.ValidationErrorInvalidCertificate;
                case ValidationErrorType.KeySigningCredentials:
                    return Resources.Security_base.ValidationErrorKeySigningCredentials;
                case ValidationErrorType.Revoked:
                    return Resources.Security_base.ValidationErrorRevoked;
                case ValidationErrorType.Untrusted:
                    return Resources.Security_base.ValidationErrorUntrusted;
                case ValidationErrorType.ValidationError:
                    // With bare set, the stored message is returned as is; otherwise it is
                    // inserted into the ValidationErrorError format.
                    return bare ? this.message : string.Format(Resources.Security_base.ValidationErrorError, this.message);
                case ValidationErrorType.MissingReferencedCertificate:
                    return Resources.Security_base.ValidationErrorMissingReferenced;
                case ValidationErrorType.NoError:
                    // A non-null certificate whose flags include PrivateKeyAvailable yields the
                    // certificate-valid text; a null certificate or one without that flag yields
                    // the chain-valid text.
                    if (this.certificate != null && ( certificate.Flags & CertificateFlags.PrivateKeyAvailable ) != 0)
                        return Resources.Security_base.ValidationErrorCertificateValid;
                    else
                        return Resources.Security_base.ValidationErrorCertificateChainValid;
                // Any enum value not listed above gets the unknown-error text.
                default:
                    return Resources.Security_base.ValidationErrorUnknown;
            }
        }
    }
}
