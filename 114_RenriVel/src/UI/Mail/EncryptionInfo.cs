using RenriVel.Security;
using System;
using System.Collections.Generic;

namespace RenriVel.UI.Mail
{
    public class EncryptionInfo : IEncryptionInfo
    {
        private List<Certificate> encryptionCertificates;
        private readonly DateTime effectiveDate;
        private ValidationError certificateValidationError;

        public EncryptionInfo(DateTime effectiveDate)
        {
            this.encryptionCertificates = new();

            this.effectiveDate = effectiveDate;
            // Starts empty so that a fresh instance is not flagged by HasEncryptionError because
            // of the message text.
            this.EncryptionError = string.Empty;
        }

        public void SetEncryptionCertificates(IEnumerable<Certificate> certificates, SecurityManager securityManager)
        {
            // Copies the sequence, so later changes to the source do not affect the validated
            // list.
            encryptionCertificates = new(certificates);

            EncryptionCertificatesValidate(securityManager);
        }

        public bool EncryptionDecoded { get; set; }

        public string EncryptionError { get; set; }
        public AlgorithmInfo Algorithm { get; set; }

        public string EncryptionCertificateIssuer { get; set; }

        public string EncryptionCertificateSerialNumber { get; set; }

        public IList<Certificate> EncryptionCertificates => encryptionCertificates;

        public bool EncryptionCertificatePasswordNeeded { get; internal set; }

        /// <summary>
        /// An error unless the part was decoded, has no error text, has at least one certificate,
        /// and needs no password. A NoError validation result is tolerated; any other
        /// non-null result counts as an error.
        /// </summary>
        public bool HasEncryptionError => !EncryptionDecoded ||
                                          !string.IsNullOrEmpty(EncryptionError) ||
                                          EncryptionCertificates.Count == 0 ||
                                          EncryptionCertificatePasswordNeeded ||
                                          (certificateValidationError != null &&
                                          certificateValidationError.Error != ValidationErrorType.NoError);

        /// <summary>
        /// Stays null for an empty list. The first result other than NoError ends the loop
        /// and is kept; if every certificate gives NoError, the last result is kept. Validate
        /// must not return null.
        /// </summary>
        private void EncryptionCertificatesValidate(SecurityManager securityManager)
        {
            certificateValidationError = null;
            foreach (var certificate in encryptionCertificates)
            {
                certificateValidationError = certificate.Validate(effectiveDate, securityManager, null);

                if (certificateValidationError.Error != ValidationErrorType.NoError)
                {
                    break;
                }
            }
        }

        public ValidationError CertificateValidationError => certificateValidationError;
    }
}
