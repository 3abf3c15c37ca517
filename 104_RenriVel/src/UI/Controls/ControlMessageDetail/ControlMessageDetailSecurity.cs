using System.Linq;
using RenriVel.Security.CertificateStorage;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
    /// <summary>
    /// The message detail's security questions about a shown mail: whether it is a verification
    /// (or a delete verification) mail that a certificate store is waiting for.
    /// </summary>
    public static class ControlMessageDetailSecurity
    {
        /// <summary>The certificate store waiting for this mail as its verification mail; null when none is.</summary>
        public static ICertificateStorageService? IsCertificateStoreVerification(MailItem mailItem)
        {
            return Program.CertificateStorageServices?.FirstOrDefault(s => s.IsWaitingForVerificationMail && s.IsVerificationMail(mailItem));
        }

        /// <summary>The certificate store waiting for this mail as its delete verification mail; null when none is.</summary>
        public static ICertificateStorageService? IsCertificateStoreDeleteVerification(MailItem mailItem)
        {
            return Program.CertificateStorageServices?.FirstOrDefault(s => s.IsWaitingForVerificationMail && s.IsDeleteVerificationMail(mailItem));
        }
    }
}
