using System;
using System.Linq;
using System.ComponentModel;
using RenriVel.Security;

namespace RenriVel.Abstractions.UI.Security
{
    /// <summary>
    /// UI representation of certificate.
    /// </summary>
    public class UICertificate : IComparable, INotifyPropertyChanged
    {
        private string subjectEmailCache;
        private bool isChecked;
        /// <summary>
        /// Certificate object.
        /// </summary>
        public Certificate Certificate { get; private set; }


        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Creates instance of UI certificate.
        /// </summary>
        public UICertificate(Certificate certificate, SecurityManager securityManager)
        {
            Certificate = certificate;


            // can be encrypted for?
            this.CanEncrypt = securityManager.IsSuitableForIntent(certificate, CertificateUseIntent.Encryption, CertificateValidationOptions.FullValidation, null) == CertificateRejectReason.Accepted;

            // can be signed for?
            this.CanSign = securityManager.IsSuitableForIntent(certificate, CertificateUseIntent.Signing, CertificateValidationOptions.FullValidation, null) == CertificateRejectReason.Accepted;

            // Each server yields at most one true flag of its pair, and verification counts only
            // when an upload is recorded. Both pairs are always false for non-PGP certificates.
            this.KeybookUploadedOnly = certificate.IsPgpCertificate && certificate.UploadedToKeybook != null && certificate.VerifiedInKeybook == null;
            this.KeybookUploadedVerified = certificate.IsPgpCertificate && certificate.UploadedToKeybook != null && certificate.VerifiedInKeybook != null;

            this.OpenPGPOrgUploadedOnly = certificate.IsPgpCertificate && certificate.UploadedToOpenPGPOrg != null && certificate.VerifiedInOpenPGPOrg == null;
            this.OpenPGPOrgUploadedVerified = certificate.IsPgpCertificate && certificate.UploadedToOpenPGPOrg != null && certificate.VerifiedInOpenPGPOrg != null;

            this.IsCertificationAuthority = certificate.IsCertificationAuthority;

            // Any certificate that is not PGP is labelled S/MIME.
            this.CertificateType = certificate.IsPgpCertificate ? "PGP" : "S/MIME";
        }

        /// <summary>
        /// Comma separated emails in subject of certificate.
        /// </summary>
        public string SubjectEmails
        {
            get
            {
                // The list is built on first read and kept, so later changes to Certificate.Emails
                // are not shown. An empty list shows the NoEmail resource instead of an empty
                // string.
                if (subjectEmailCache != null)
                    return subjectEmailCache;
                else if (!Certificate.Emails.Any())
                    subjectEmailCache = Resources.Security_base.NoEmail;
                else
                    subjectEmailCache =
                        string.Join(", ", Certificate.Emails);

                return subjectEmailCache;
            }
        }

        /// <summary>
        /// Name of certificate.
        /// </summary>
        public string CName => (Certificate.IsCertificationAuthority ? ("(" + Resources.Security_base.CertificationAuthorityAbbreviation + ") ") : "") + Certificate.FriendlySubjectName;

        /// <summary>
        /// Valid from date.
        /// </summary>
        public DateTime ValidFrom => Certificate.NotBefore;

        /// <summary>
        /// Valid to date.
        /// </summary>
        public DateTime ValidTo => Certificate.NotAfter;

        /// <summary>
        /// Can be this certificate encrypting to?
        /// </summary>
        public bool CanEncrypt { get; }

        /// <summary>
        /// Can be this certificate signing to?
        /// </summary>
        public bool CanSign { get; }

        /// <summary>
        /// Gets or sets if certificate can be verified as uploaded only to keybook.
        /// </summary>
        public bool KeybookUploadedOnly { get; private set; }

        /// <summary>
        /// Gets or sets if certificate can be verified as uploaded to keybook.
        /// </summary>
        public bool KeybookUploadedVerified { get; private set; }

        /// <summary>
        /// Gets or sets if certificate can be verified only as uploaded to openpgp.org.
        /// </summary>
        public bool OpenPGPOrgUploadedOnly { get; private set; }

        /// <summary>
        /// Gets or sets if certificate can be verified as uploaded to openpgp.org.
        /// </summary>
        public bool OpenPGPOrgUploadedVerified { get; private set; }

        /// <summary>
        /// Gets if certificate is certification authority.
        /// </summary>
        public bool IsCertificationAuthority { get; private set; }

        /// <summary>
        /// Type of certificate.
        /// </summary>
        public string CertificateType { get; }

        /// <summary>
        /// Gets or sets if certificate certificate should be checked for the purpose of validation.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // Setting the same value raises no PropertyChanged, which keeps bound views from
                // refreshing for nothing.
                if (value == isChecked)
                    return;

                isChecked = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }

        #region IComparable Members

        public override int GetHashCode()
        {
            return Certificate.GetHashCode();
        }

        /// <summary>
        /// Equality and hash depend only on the wrapped certificate, so IsChecked never affects
        /// whether two wrappers match.
        /// </summary>
        public override bool Equals(object obj)
        {
            UICertificate other = obj as UICertificate;

            return other != null && Certificate.Equals(other.Certificate);
        }

        public int CompareTo(object obj)
        {
            var cert = obj as UICertificate;

            // Null or any other type throws, so a list being sorted must hold only UICertificate
            // items.
            if (cert == null)
                throw new ArgumentException();

            // Authorities always sort after ordinary certificates. Within each group the order
            // follows CName, so authorities compare with their shared prefix in front.
            if (this.IsCertificationAuthority && !cert.IsCertificationAuthority)
                return 1;
            else if (!this.IsCertificationAuthority && cert.IsCertificationAuthority)
                return -1;

            return CName.CompareTo(cert.CName);
        }

        #endregion
    }
}
