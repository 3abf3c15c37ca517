/*
 * Holds the outcome of decrypting a mail: whether decoding succeeded, any error text, the
 * algorithm, and the certificates involved. Setting the certificates validates them against the
 * date given at construction, and HasEncryptionError combines that result with the other
 * properties into one flag.
 */
using System;
using System.Collections.Generic;
using RenriVel.Security;

namespace RenriVel.UI.Mail
{
    public class EncryptionInfo : IEncryptionInfo
    {
        private List<Certificate> encryptionCertificates;
        /// <summary>
        /// Starts as NoError, so CertificateValidationError is never null before any certificates
        /// are set.
        /// </summary>
        private ValidationError certificateValidationError = new ValidationError(null, ValidationErrorType.NoError);
        private readonly DateTime effectiveDate;

        public EncryptionInfo(DateTime effectiveDate)
        {
            this.encryptionCertificates = new List<Certificate>();
            this.effectiveDate = effectiveDate;
        }

        public void SetEncryptionCertificates(IEnumerable<Certificate> certificates, SecurityManager securityManager)
        {
            // The sequence is copied into a new list, and validation then runs on that copy.
            this.encryptionCertificates = new List<Certificate>(certificates);
            this.EncryptionCertificatesValidate(securityManager);
        }

        public bool EncryptionDecoded
        {
            get;
            internal set;
        }

        public string EncryptionError
        {
            get;
            internal set;
        }

        public AlgorithmInfo Algorithm
        {
            get;
            internal set;
        }

        public string EncryptionCertificateIssuer
        {
            get;
            internal set;
        }

        public string EncryptionCertificateSerialNumber
        {
            get;
            internal set;
        }

        public IList<Certificate> EncryptionCertificates
        {
            get
            {
                return this.encryptionCertificates;
            }
        }

        public bool EncryptionCertificatePasswordNeeded
        {
            get;
            internal set;
        }

        public bool HasEncryptionError
        {
            get
            {
                // Any one condition counts as an error. A newly constructed instance reports an
                // error, because EncryptionDecoded defaults to false and the certificate list is
                // empty.
                return !this.EncryptionDecoded ||
                       !string.IsNullOrEmpty(this.EncryptionError) ||
                       this.EncryptionCertificates.Count == 0 ||
                       this.EncryptionCertificatePasswordNeeded ||
                       this.certificateValidationError.Error != ValidationErrorType.NoError;
            }
        }

        private void EncryptionCertificatesValidate(SecurityManager securityManager)
        {
            // Reset first, so an empty certificate list ends with NoError instead of a result left
            // over from an earlier call.
            this.certificateValidationError = new ValidationError(null, ValidationErrorType.NoError);

            foreach (Certificate cert in encryptionCertificates)
            {
                // Each certificate is checked at effectiveDate rather than at the current time.
                // The loop keeps the first failing result; when all certificates pass, the NoError
                // result of the last Validate call remains.
                this.certificateValidationError = cert.Validate(this.effectiveDate, securityManager, null);

                if (this.certificateValidationError.Error != ValidationErrorType.NoError)
                {
                    break;
                }
            }
        }

        public ValidationError CertificateValidationError
        {
            get
            {
                return this.certificateValidationError;
            }
        }
    }
}
