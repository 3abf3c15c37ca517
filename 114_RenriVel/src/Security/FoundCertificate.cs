/*
 * Pairs a Certificate with the reason it was accepted or rejected, the validation error type and a
 * readable error text. The text comes from one of two places. A validation failure takes the bare
 * description of a ValidationError. Every other reason takes a localized resource string from
 * LocalizeRejectReason. Callers check IsAccepted rather than comparing RejectReason themselves.
 */
using RenriVel.Resources;
using System;

namespace RenriVel.Security
{
    public class FoundCertificate
    {
        public CertificateRejectReason RejectReason { get; internal set; }

        public Certificate Certificate { get; internal set; }

        public ValidationErrorType ValidationError { get; internal set; }

        public string ErrorDescription { get; internal set; }

        /// <summary>
        /// Chains to the public constructor with ValidationFailed, which builds its own
        /// description, then overwrites that text with the one error already carries. A null
        /// error.Certificate still throws ArgumentNullException there.
        /// </summary>
        internal FoundCertificate(ValidationError error)
            : this(error.Certificate, CertificateRejectReason.ValidationFailed, error.Error)
        {
            ErrorDescription = error.BareErrorDescription;
        }

        public FoundCertificate(Certificate certificate, CertificateRejectReason rejectReason, ValidationErrorType error)
        {
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            Certificate = certificate;
            RejectReason = rejectReason;
            ValidationError = error;

            // For a validation failure, a throwaway ValidationError with an empty third argument
            // is built only to read its BareErrorDescription.
            if (rejectReason == CertificateRejectReason.ValidationFailed)
                ErrorDescription = (new ValidationError(certificate, error, string.Empty)).BareErrorDescription;
            else
                ErrorDescription = LocalizeRejectReason(RejectReason);
        }

        public bool IsAccepted
        {
            get
            {
                // Only the Accepted reason counts, whatever ValidationError holds.
                return Certificate != null && RejectReason == CertificateRejectReason.Accepted;
            }
        }

        private static string LocalizeRejectReason(CertificateRejectReason reason)
        {
            switch (reason)
            {
                case CertificateRejectReason.NoPublicKey:
                    return Security_base.NoPublicKey;
                case CertificateRejectReason.NoSuitablePublicKey:
                    return Security_base.NoSuitablePublicKey;
                case CertificateRejectReason.AllSuitablePublicKeysExpired:
                    return Security_base.AllSuitablePublicKeysExpired;
                case CertificateRejectReason.NoPrivateKey:
                    return Security_base.NoPrivateKey;
                case CertificateRejectReason.NoSuitablePrivateKey:
                    return Security_base.NoSuitablePrivateKey;
                case CertificateRejectReason.AllSuitablePrivateKeysExpired:
                    return Security_base.AllSuitablePrivateKeysExpired;
                case CertificateRejectReason.PrivateKeyMissingForSigning:
                    return Security_base.PrivateKeyMissingForSigning;
                // Reasons without a resource string, Accepted among them, give an empty string, so
                // an accepted certificate has an empty ErrorDescription.
                default:
                    return string.Empty;
            }
        }
    }
}
