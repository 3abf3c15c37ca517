using System.Collections.Generic;
using System.Threading.Tasks;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;

namespace RenriVel.UI.Mail.Composing;

/// <summary>
/// The questions the signing and encryption of a mail being sent asks the user; each answer true
/// means go on as asked (import, send unsigned or unencrypted).
/// </summary>
public interface ICryptoComposeProcessUIInteraction
{
    Task<bool> AskForDownloadedCertificateImportAsync(LookupCertificate certificate);

    Task<bool> AskForUserVerificationBeforeCertificatesImportAsync();

    Task<bool> ShouldSendUnsignedWhenSenderPresetCertificateMissingAsync(string senderAddress);

    Task<bool> ShouldSendPgpWithUnsignedAttachmentsAsync();

    /// <summary>
    /// askUser is false when the mail is sent without interaction (fail-safe); status tells what
    /// was found for the sender.
    /// </summary>
    Task<bool> ShouldSendUnsignedWhenNoSigningCertificateAsync(string senderAddress, bool askUser, FoundCertificate? status);

    Task<bool> ShouldSendPgpWithUnencryptedAttachmentsAsync();

    Task<bool> ShouldSendUnencryptedWhenMissingCertAsync(IEnumerable<string> addressesWithoutCertificate, bool draft);

    Task<bool> ShouldSendUnencryptedWhenInvalidCertificatesAsync(IEnumerable<string> addressesWithInvalidCertificate,
        IReadOnlyDictionary<string, FoundCertificate> pgpCertificates, IReadOnlyDictionary<string, FoundCertificate> smimeCertificates);

    Task<bool> ShouldSendUnencryptedWhenNoCommonTechAsync();
}
