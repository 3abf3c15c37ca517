/*
 * Contract for a certificate store that adds upload and delete on top of public lookup. Each
 * action has its own pair of steps: a test that tells whether a MailItem is the matching
 * verification mail, and a writer that emits an HTML interface for that mail. A processing method
 * then takes the received mail together with the certificate.
 */
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Security.CertificateStorage;

using System.IO;

public interface ICertificateStorageService : ICertificateLookupService
{
    bool IsWaitingForVerificationMail { get; }

    void Initialize();
    /// <summary>
    /// ignoreOnlineStatus defaults to false, so callers opt in explicitly.
    /// </summary>
    void UploadCertificateToCertificateStore(Security.Certificate certificate, string password, bool ignoreOnlineStatus = false);
    bool IsVerificationMail(MailItem mailItem);
    void WriteHTMLUserInterface(TextWriter writer, MailItem mailItem, string emailMessageId);
    Task<VerificationResult> ProcessReceivedMessage(MailItem mail, Certificate certificate, CancellationToken cancellationToken);
    void DeleteCertificateFromCertificateStore(Security.Certificate certificate);
    bool IsDeleteVerificationMail(MailItem mailItem);
    void WriteDeleteHTMLUserInterface(TextWriter writer, MailItem mailItem, string emailMessageId);
    /// <summary>
    /// Unlike the upload counterpart, the delete result is a plain bool rather than a
    /// VerificationResult.
    /// </summary>
    Task<bool> ProcessReceivedDeleteMessage(MailItem mail, Certificate certificate, CancellationToken cancellationToken);
}
