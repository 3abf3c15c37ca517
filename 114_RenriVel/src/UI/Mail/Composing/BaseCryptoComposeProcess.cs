/*
 * Turns a composed mail into zero or more signed and/or encrypted mail items, choosing between
 * S/MIME and PGP from the certificates available for the sender and every recipient. The async
 * iterator does the work. It collects certificates, picks a technology and asks the UI interaction
 * whenever something is missing. When the user agrees, it recurses with signing or encryption
 * switched off, and after importing downloaded certificates it restarts with a null status map.
 * CheckCertificateStatusAsync fills that per-address status map from the store and the enabled
 * lookup services, locking it around each read and write. Each resulting content/recipient pair
 * becomes a new MailItem that copies the original's metadata, flags and extra headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;
using RenriVel.Streams;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Mail.Composing;

public class BaseCryptoComposeProcess
{
    private readonly PgpComposeProcess pgpComposeProcess;
    private readonly SmimeComposeProcess smimeComposeProcess;
    private readonly IEnvelopeFactory envelopeFactory;
    /// <summary>
    /// Source of every yes/no decision in the composition flow; in failsafe mode most of these
    /// prompts are skipped and the stricter outcome is taken.
    /// </summary>
    private readonly ICryptoComposeProcessUIInteraction processInteractionUI;
    private readonly SecurityManager securityManager;
    /// <summary>
    /// Queried only by SearchForCertificatesAsync, and only the services whose IsEnabled is true at
    /// call time.
    /// </summary>
    private readonly IEnumerable<ICertificateLookupService> certificateLookupServices;

    public BaseCryptoComposeProcess(
        PgpComposeProcess pgpProcess,
        SmimeComposeProcess smimeProcess,
        IEnvelopeFactory envelopeFactory,
        ICryptoComposeProcessUIInteraction processUI,
        SecurityManager securityManager,
        IEnumerable<ICertificateLookupService> certificateLookupServices)
    {
        pgpComposeProcess = pgpProcess;
        smimeComposeProcess = smimeProcess;
        this.envelopeFactory = envelopeFactory;
        processInteractionUI = processUI;
        this.securityManager = securityManager;
        this.certificateLookupServices = certificateLookupServices;
    }

    /// <summary>
    /// Offers each downloaded PGP certificate for the given addresses to the user and adds the
    /// accepted ones to the security manager. It returns true if at least one was added, which
    /// callers take as the signal to restart composition against the changed store.
    /// </summary>
    private async Task<bool> ImportDownloadedCertificates(
        Dictionary<string, CertificateStatus> certificateStatus,
        IEnumerable<string> emailsForImport)
    {
        // HasFlag with the combined value requires both Downloaded and PGP to be set, so
        // store-found or S/MIME-only entries contribute nothing; only the PGPCertificates lists
        // are read.
        IEnumerable<LookupCertificate> downloadedCertificates = certificateStatus
            .Where(kv => emailsForImport.Contains(kv.Key) && kv.Value.Status.HasFlag(CertificatePresenceStatus.Downloaded | CertificatePresenceStatus.PGP))
            .SelectMany(d => d.Value.PGPCertificates);

        bool anyImported = false;
        bool userVerified = false;
        HashSet<string> importedForEmails = new HashSet<string>();
        foreach (LookupCertificate downloadedCertificate in downloadedCertificates)
        {
            // Skips a certificate once every address it covers has been offered. For example, a
            // key for a@x and b@x listed under both recipients is asked about only once. A
            // certificate with no addresses is always skipped, because All over an empty list is
            // true.
            if (downloadedCertificate.Certificate.Emails.All(e => importedForEmails.Contains(e)))
                continue;

            bool doImport = await processInteractionUI.AskForDownloadedCertificateImportAsync(downloadedCertificate)
                .ConfigureAwait(false);

            if (doImport)
            {
                // The verification prompt is shown until the user passes it once, and later
                // imports then skip it. If the user declines, this certificate is not added, and
                // the next accepted certificate asks again.
                if (!userVerified && await processInteractionUI.AskForUserVerificationBeforeCertificatesImportAsync().ConfigureAwait(false))
                {
                    userVerified = true;
                }

                if (userVerified)
                {
                    anyImported = true;
                    securityManager.AddCertificate(downloadedCertificate.Certificate);
                }
            }

            // Addresses are recorded whether or not the certificate was imported, so declining one
            // key also suppresses further prompts for the same addresses.
            foreach (string email in downloadedCertificate.Certificate.Emails)
            {
                if (!importedForEmails.Contains(email))
                    importedForEmails.Add(email);
            }
        }

        return anyImported;
    }

    /// <summary>
    /// Blocking wrapper over the async iterator. Because this is an iterator, nothing runs until
    /// the result is enumerated, and each item is produced lazily.
    /// </summary>
    public IEnumerable<MailItem> ComposeEncryptedSignedMailItems(MailItem mail, IMimePart content, bool failSafe, bool draft,
        bool sign, bool encrypt, PgpFormatType userSelectedPgpFormat, SigningEncryptionPreset preset,
        Dictionary<string, CertificateStatus> certificateStatus)
    {
        IAsyncEnumerator<MailItem> enumerator = ComposeEncryptedSignedMailItemsAsync(
            mail,
            content,
            failSafe,
            draft,
            sign,
            encrypt,
            userSelectedPgpFormat,
            preset,
            certificateStatus).GetAsyncEnumerator();

        try
        {
            // Each step blocks the calling thread until the async flow, including any awaited UI
            // prompt, produces the next item or finishes.
            while (enumerator.MoveNextAsync().AsTask().GetAwaiter().GetResult())
            {
                yield return enumerator.Current;
            }
        }
        finally
        {
            // Runs when enumeration completes, throws, or is abandoned early by the caller (for
            // example a break out of foreach), so the async enumerator is always disposed.
            enumerator.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Yields one of four outcomes: the original mail unchanged; nothing at all, meaning abort; the
    /// items of a recursive call with signing or encryption turned off; or one new MailItem per
    /// content/recipient pair produced by the signer or encryptor.
    /// </summary>
    public async IAsyncEnumerable<MailItem> ComposeEncryptedSignedMailItemsAsync(MailItem mail, IMimePart content, bool failSafe,
        bool draft, bool sign, bool encrypt, PgpFormatType userSelectedPgpFormat, SigningEncryptionPreset preset,
        Dictionary<string, CertificateStatus> certificateStatus)
    {
        // With neither option requested, the mail passes through untouched and no flags are set.
        if (!encrypt && !sign)
        {
            yield return mail;
            yield break;
        }

        IEnumerable<ContentRecipientPair> contents;

        // Signing only: sign once and send as a single item.
        if (!encrypt && sign)
        {
            MailAddress sender = mail.Envelope.Sender;
            // Drafts are not signed in the sign-only path. They are returned as they are, before
            // the flag updates at the end.
            if (draft)
            {
                yield return mail;
                yield break;
            }

            // Stays null when the preset has no signing thumbprint, which sends the flow to the
            // no-certificate prompt below. The sign-only path therefore never signs without a
            // preset thumbprint.
            FoundCertificate signingCertificateStatus = null;
            // If sender preset selects a signing certificate, do not silently send unsigned.
            // Only sign with that exact certificate; otherwise ask (or auto-send unsigned in failsafe).
            if (preset.HasSigningCertificateThumbprint
                && !securityManager.TryFindCertificateByThumbprint(preset.SigningCertificateThumbprint, CertificateValidationOptions.FastValidation, CertificateUseIntent.Signing,
                    DateTime.UtcNow, out signingCertificateStatus))
            {
                // In failsafe mode the mail goes out unsigned without asking; otherwise the user
                // decides. Either way the method ends here.
                if (failSafe || await processInteractionUI.ShouldSendUnsignedWhenSenderPresetCertificateMissingAsync(sender.Address).ConfigureAwait(false))
                {
                    yield return mail;
                }
                yield break;
            }

            // A certificate that was found but is not accepted also falls through to the prompt
            // below, which receives its status.
            if (signingCertificateStatus?.Certificate != null && signingCertificateStatus.IsAccepted)
            {
                ContentRecipientPair pair = new ContentRecipientPair(content, mail.Envelope);
                Certificate certificate = signingCertificateStatus.Certificate;
                if (certificate.IsPgpCertificate)
                {
                    // Unsigned parts can exist only for inline PGP, meaning PGP/MIME is not in use
                    // and the content has parts inline signing cannot cover. In failsafe mode, or
                    // when the user refuses, nothing is yielded.
                    bool hasUnsignedParts = !PgpComposeProcess.UsePgpMime(userSelectedPgpFormat, content) && PgpComposeProcess.PgpInlineHasAnyUnhandledParts(content);
                    if (hasUnsignedParts && (failSafe || !await processInteractionUI.ShouldSendPgpWithUnsignedAttachmentsAsync().ConfigureAwait(false)))
                    {
                        yield break;
                    }

                    pair = await pgpComposeProcess.PgpSignContentAsync(certificate, pair, failSafe, draft, userSelectedPgpFormat, preset);
                }
                else
                {
                    pair = smimeComposeProcess.SMimeSignContent(certificate, true, pair, failSafe, draft, sender, preset);
                }

                // A null result from the signer leaves an empty sequence. The loop at the end then
                // yields no item, although the mail's flags are still set.
                contents = pair != null ? new[] { pair } : Enumerable.Empty<ContentRecipientPair>();
            }
            else
            {
                // No (accepted) signing cert available. Ask in the UI.
                if (await processInteractionUI.ShouldSendUnsignedWhenNoSigningCertificateAsync(sender.Address, !failSafe, signingCertificateStatus).ConfigureAwait(false))
                {
                    yield return mail;
                }
                yield break;
            }
        }
        else
        {
            // Encryption path, with or without signing. From here on, certificates are needed for
            // the sender and for every recipient.
            ContentRecipientPair pair = new ContentRecipientPair(content, mail.Envelope);
            MailAddress sender2 = pair.Recipient.Sender;

            // Both maps are keyed by address. A null value means no certificate of that kind was
            // found, and a non-null value may still carry a rejection reason.
            FindCertificatesForRecipients(pair.Recipient, draft, sign, preset, out Dictionary<string, FoundCertificate> outPgpCertificates,
                out Dictionary<string, FoundCertificate> outSmimeCertificates, out FoundCertificate senderSigningCertificateStatus);

            // The recursive call has sign set to false, so this check cannot trigger again in it.
            if (sign && (senderSigningCertificateStatus == null || !senderSigningCertificateStatus.IsAccepted))
            {
                if (!await processInteractionUI.ShouldSendUnsignedWhenNoSigningCertificateAsync(sender2.Address, !failSafe, senderSigningCertificateStatus).ConfigureAwait(false))
                {
                    yield break;
                }

                // Continue encrypted, but without signing
                await foreach (MailItem message in ComposeEncryptedSignedMailItemsAsync(mail, content, failSafe, draft, false, true,
                                   userSelectedPgpFormat, preset, certificateStatus).ConfigureAwait(false))
                {
                    yield return message;
                }

                yield break;
            }

            // Addresses with no PGP certificate at all.
            List<string> pgpCertificatesToSearch = outPgpCertificates.Where(kvp => kvp.Value == null).Select(kvp => kvp.Key).ToList();
            List<string> smimeCertificatesToSearch = outSmimeCertificates.Where(kvp => kvp.Value == null).Select(kvp => kvp.Key).ToList();
            // The intersection keeps the addresses that have neither kind of certificate. These
            // get the first chance at importing downloaded certificates.
            List<string> certificatesToSearch = pgpCertificatesToSearch.Intersect(smimeCertificatesToSearch).ToList();
            List<string> pgpCertificateInvalid = outPgpCertificates.Where(kvp => kvp.Value != null && kvp.Value.RejectReason != CertificateRejectReason.Accepted).Select(kvp => kvp.Key).ToList();
            List<string> smimeCertificateInvalid = outSmimeCertificates.Where(kvp => kvp.Value != null && kvp.Value.RejectReason != CertificateRejectReason.Accepted).Select(kvp => kvp.Key).ToList();
            // A technology is usable only if every address, the sender included, has an accepted
            // certificate of that kind. Example: a has PGP only and b has both; then
            // smimeCertificatesToSearch is [a], so S/MIME is unusable, while PGP is usable if both
            // keys are accepted.
            bool smimeUsable = !smimeCertificatesToSearch.Union(smimeCertificateInvalid).Any();
            bool pgpUsable = !pgpCertificatesToSearch.Union(pgpCertificateInvalid).Any();

            // S/MIME wins when both are usable. When signing, the sender's signing certificate
            // must be of the same kind (&& binds tighter than ||).
            if (smimeUsable && (!sign || senderSigningCertificateStatus != null && !senderSigningCertificateStatus.Certificate.IsPgpCertificate))
            {
                // Drafts are encrypted but never signed. If the signer returns null, the unsigned
                // pair is kept and still encrypted.
                if (sign && !draft)
                {
                    pair = smimeComposeProcess.SMimeSignContent(senderSigningCertificateStatus.Certificate, false, pair, failSafe,
                        draft, sender2, preset) ?? pair;
                }

                // The encryptor may return several pairs; each becomes its own MailItem in the
                // loop below.
                contents = smimeComposeProcess.SMimeEncryptContent(sender2, pair, failSafe, draft, outSmimeCertificates);
            }
            else if (pgpUsable && (!sign || senderSigningCertificateStatus != null && senderSigningCertificateStatus.Certificate.IsPgpCertificate))
            {
                // Same inline-PGP check as the sign-only path, but the prompt is about attachments
                // that would stay unencrypted.
                if (!PgpComposeProcess.UsePgpMime(userSelectedPgpFormat, content) && PgpComposeProcess.PgpInlineHasAnyUnhandledParts(content)
                    && (failSafe || !await processInteractionUI.ShouldSendPgpWithUnencryptedAttachmentsAsync().ConfigureAwait(false)))
                {
                    yield break;
                }

                // Since pgpUsable holds here, the filter keeps every address. The statuses are
                // reduced to bare certificates for the encryptor.
                Dictionary<string, Certificate> cs = outPgpCertificates
                    .Where(kvp => kvp.Value is { RejectReason: CertificateRejectReason.Accepted })
                    .Select(kvp => new KeyValuePair<string, Certificate>(kvp.Key, kvp.Value.Certificate))
                    .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                // sign && !draft mirrors the S/MIME branch, so drafts are encrypted without a
                // signature.
                contents = await pgpComposeProcess.PgpEncryptContentAsync(
                    pair,
                    failSafe,
                    draft,
                    sign && !draft,
                    cs,
                    senderSigningCertificateStatus?.Certificate,
                    userSelectedPgpFormat,
                    preset);
            }
            else
            {
                if (certificatesToSearch.Any())
                {
                    // Try to import downloaded certificates for recipients without any certificate
                    if (!draft && certificateStatus != null
                        && await ImportDownloadedCertificates(certificateStatus, certificatesToSearch).ConfigureAwait(false))
                    {
                        // Restart the whole process since the import changes the certificate store
                        await foreach (MailItem message in ComposeEncryptedSignedMailItemsAsync(mail, content, failSafe, draft, sign, encrypt,
                                           userSelectedPgpFormat, preset, null).ConfigureAwait(false))
                        {
                            yield return message;
                        }
                    }
                    else if (!failSafe && await processInteractionUI.ShouldSendUnencryptedWhenMissingCertAsync(certificatesToSearch, draft)
                                 .ConfigureAwait(false))
                    {
                        await foreach (MailItem message in ComposeEncryptedSignedMailItemsAsync(mail, content, failSafe, draft, sign, false,
                                           userSelectedPgpFormat, preset, certificateStatus).ConfigureAwait(false))
                        {
                            yield return message;
                        }
                    }

                    yield break;
                }

                // Second case: addresses whose certificate was found but rejected for at least one
                // technology.
                if (pgpCertificateInvalid.Union(smimeCertificateInvalid).Any())
                {
                    List<string> combinedInvalid = pgpCertificateInvalid.Union(smimeCertificateInvalid).ToList();

                    // Try to import downloaded certificates for recipients with invalid certificates
                    if (!draft && certificateStatus != null
                        && await ImportDownloadedCertificates(certificateStatus, combinedInvalid).ConfigureAwait(false))
                    {
                        // Restart the whole process since the import changes the certificate store
                        await foreach (MailItem message in ComposeEncryptedSignedMailItemsAsync(mail, content, failSafe, draft, sign, encrypt,
                                           userSelectedPgpFormat, preset, null).ConfigureAwait(false))
                        {
                            yield return message;
                        }
                    }
                    else if (!failSafe && await processInteractionUI.ShouldSendUnencryptedWhenInvalidCertificatesAsync(combinedInvalid,
                                 outPgpCertificates, outSmimeCertificates).ConfigureAwait(false))
                    {
                        await foreach (MailItem message in ComposeEncryptedSignedMailItemsAsync(mail, content, failSafe, draft, sign, false,
                                           userSelectedPgpFormat, preset, certificateStatus).ConfigureAwait(false))
                        {
                            yield return message;
                        }
                    }

                    yield break;
                }

                // No common encryption technology found, search the certificates online first
                if (!draft && certificateStatus != null)
                {
                    // searchAll forces a fresh lookup for every recipient whose entry lacks a
                    // found PGP certificate, so the import step right after can offer newly
                    // downloaded PGP keys.
                    await CheckCertificateStatusAsync(mail.Envelope, certificateStatus, CancellationToken.None, searchAll: true);

                    if (await ImportDownloadedCertificates(certificateStatus, pgpCertificatesToSearch).ConfigureAwait(false))
                    {
                        await foreach (MailItem message in ComposeEncryptedSignedMailItemsAsync(mail, content, failSafe, draft, sign, encrypt,
                                           userSelectedPgpFormat, preset, null).ConfigureAwait(false))
                        {
                            yield return message;
                        }

                        yield break;
                    }
                }

                // Last resort: send without encryption, still signed if requested, only with the
                // user's consent.
                if (!failSafe && await processInteractionUI.ShouldSendUnencryptedWhenNoCommonTechAsync().ConfigureAwait(false))
                {
                    await foreach (MailItem message in ComposeEncryptedSignedMailItemsAsync(mail, content, failSafe, draft, sign, false,
                                       userSelectedPgpFormat, preset, certificateStatus).ConfigureAwait(false))
                    {
                        yield return message;
                    }
                }

                yield break;
            }
        }

        // The flags are set on the source mail so that each result item below inherits them
        // through Flags = mail.Flags.
        if (sign)
        {
            mail.Flags |= MailFlags.IsSigned;
        }

        if (encrypt)
        {
            mail.Flags |= MailFlags.IsEncrypted;
        }

        foreach (ContentRecipientPair pair in contents)
        {
            // Each pair gets its own envelope, built from the pair's recipient info and the
            // original envelope. The original envelope's headers are then written into the
            // composer's headers.
            MailComposer composer = new MailComposer(envelopeFactory.CreateEnvelope(pair.Recipient, mail.Envelope), pair.Content.Headers, pair.Content);
            mail.Envelope.WriteToHeaders(composer.Headers);

            MailItem result = new MailItem(composer, mail.Account, mail.ReceivedDate, mail.OperationsPerformed,
                mail.EditTime, mail.SendAfter, null, null, mail.CategoryNames, mail.Classification)
            {
                Flags = mail.Flags
            };
            result.DataObject.ConversationId = mail.DataObject.ConversationId;
            result.NotifyWhenReplied = mail.NotifyWhenReplied;
            result.NotifyWhenNotReplied = mail.NotifyWhenNotReplied;

            // Items that are not to be sent or shown are also marked read.
            if (pair.Recipient.DontSend)
            {
                result.Flags |= MailFlags.DontSend | MailFlags.HasBeenRead;
            }

            if (pair.Recipient.DontShow)
            {
                result.Flags |= MailFlags.DontShow | MailFlags.HasBeenRead;
            }

            // Only header names missing from the result are copied, with all their values; names
            // the composer already set keep the result's values.
            foreach (string key in mail.Headers.Keys)
            {
                // Copy missing headers, e.g. New-Post-To: used in Newsletter extension
                if (!result.Headers.ContainsKey(key))
                    foreach (string value in mail.Headers.GetValues(key))
                        result.Headers.Add(key, value);
            }

            yield return result;
        }
    }

    /// <summary>
    /// Builds the PGP and S/MIME status maps. The sender is seeded with null in both, so the sender
    /// needs a preset certificate of a kind for that kind to be usable. A valid signing preset
    /// fills only the sender slot of its own kind and skips the encryption presets. With an S/MIME
    /// signing preset, for example, pgp[sender] stays null and PGP becomes unusable.
    /// </summary>
    private void FindCertificatesForRecipients(
        MailRecipientInfo recipient,
        bool draft,
        bool sign,
        SigningEncryptionPreset preset,
        out Dictionary<string, FoundCertificate> outPgpCertificates,
        out Dictionary<string, FoundCertificate> outSmimeCertificates,
        out FoundCertificate signingCertificate)
    {
        // Stays null unless signing with a preset thumbprint. If the thumbprint is found but the
        // suitability or private-key check fails, the found status is still handed back to the
        // caller.
        signingCertificate = null;

        Dictionary<string, FoundCertificate> pgpCertificates = new Dictionary<string, FoundCertificate>();
        Dictionary<string, FoundCertificate> smimeCertificates = new Dictionary<string, FoundCertificate>();

        string senderAddress = recipient.Sender.Address;
        pgpCertificates[senderAddress] = null;
        smimeCertificates[senderAddress] = null;

        // Preset lookups are skipped for a missing or invalid sender address, leaving its entries
        // null.
        if (senderAddress != null && senderAddress != MailAddress.Invalid.Address)
        {
            // Prefer sender preset certificates for both signing and encryption.
            bool hasValidSigningPreset = false;
            // The signing preset counts only if the certificate is found, is accepted for signing
            // and holds a private key.
            if (sign && preset.HasSigningCertificateThumbprint && securityManager.TryFindCertificateByThumbprint(preset.SigningCertificateThumbprint,
                    CertificateValidationOptions.FastValidation, CertificateUseIntent.Signing,
                    DateTime.UtcNow, out signingCertificate)
                && securityManager.IsSuitableForIntent(signingCertificate.Certificate, CertificateUseIntent.Signing, CertificateValidationOptions.FastValidation, null) == CertificateRejectReason.Accepted
                && signingCertificate.Certificate.HasPrivateKey)
            {
                hasValidSigningPreset = true;
                if (signingCertificate.Certificate.IsPgpCertificate)
                {
                    pgpCertificates[senderAddress] = signingCertificate;
                }
                else
                {
                    smimeCertificates[senderAddress] = signingCertificate;
                }
            }

            if (!hasValidSigningPreset)
            {
                // Sender can be looked up - PGP and S/MIME.
                if (preset.HasPgpEncryptionCertificateThumbprint && securityManager.TryFindCertificateByThumbprint(preset.PgpEncryptionCertificateThumbprint,
                        CertificateValidationOptions.FastValidation, CertificateUseIntent.Encryption, true, DateTime.UtcNow, out var senderStatus))
                {
                    pgpCertificates[senderAddress] = senderStatus;
                }

                if (preset.HasSmimeEncryptionCertificateThumbprint && securityManager.TryFindCertificateByThumbprint(preset.SmimeEncryptionCertificateThumbprint,
                        CertificateValidationOptions.FastValidation, CertificateUseIntent.Encryption, true, DateTime.UtcNow, out var senderSmimeStatus))
                {
                    smimeCertificates[senderAddress] = senderSmimeStatus;
                }
            }
        }

        List<string> recipients = new List<string>();
        // For drafts no recipient is looked up, so the maps hold only the sender and usability
        // depends on the sender's own certificates.
        if (!draft)
        {
            // To, Cc and Bcc are merged and deduplicated with ordinal, case-sensitive string
            // equality. The sender is excluded so its preset entry is not overwritten.
            recipients = recipient.To.Concat(recipient.Cc).Concat(recipient.Bcc).Select(a => a.Address).Distinct().Where(a => a != senderAddress).ToList();
        }

        foreach (string r in recipients)
        {
            // Each recipient gets one entry per technology. The caller treats a null result as no
            // certificate.
            pgpCertificates[r] = securityManager.TryFindCertificateByEmail(MailAddress.Create(r), CertificateValidationOptions.FastValidation,
                CertificateFindType.PGP, CertificateUseIntent.Encryption, DateTime.UtcNow);
            smimeCertificates[r] = securityManager.TryFindCertificateByEmail(MailAddress.Create(r), CertificateValidationOptions.FastValidation,
                CertificateFindType.SMime, CertificateUseIntent.Encryption, DateTime.UtcNow);
        }

        outPgpCertificates = pgpCertificates;
        outSmimeCertificates = smimeCertificates;
    }

    /// <summary>
    /// Fills the shared status map for the envelope's recipients. It first looks in the store for
    /// PGP and S/MIME certificates, searches online when neither is found, and finally runs a
    /// second online PGP search for addresses known only by S/MIME. The map is locked around each
    /// access, and the awaits happen outside the locks.
    /// </summary>
    public async Task CheckCertificateStatusAsync(IMailEnvelope envelope,
        Dictionary<string, CertificateStatus> encryptionCertificatesStatus, CancellationToken cancellationToken,
        bool searchAll = false)
    {        
        IEnumerable<string> recipients = envelope.To.Concat(envelope.CC)
            .Concat(envelope.Bcc)
            .Select(a => a.Address)
            .Distinct()
            .Where(a => a != envelope.Sender.Address);

        List<string> toProcess;
        lock (encryptionCertificatesStatus)
        {
            // With searchAll, any recipient whose entry lacks a found PGP certificate is
            // reprocessed and its entry replaced below. Otherwise only addresses not yet in the
            // map are processed.
            if (searchAll)
            {
                toProcess = recipients.Where(r =>
                    !encryptionCertificatesStatus.TryGetValue(r, out CertificateStatus cs) ||
                    !cs.Status.HasFlag(CertificatePresenceStatus.Found | CertificatePresenceStatus.PGP)).ToList();
            }
            else
            {
                toProcess = recipients.Where(r => !encryptionCertificatesStatus.ContainsKey(r)).ToList();
            }
        }

        foreach (string address in toProcess)
        {
            CertificateStatus status = new CertificateStatus();

            // First lookup for PGP certificate
            IEnumerable<Certificate> existingPgp = securityManager.FindCertificatesByEmail(MailAddress.Create(address),
                CertificateValidationOptions.FastValidation, CertificateFindType.PGP, CertificateUseIntent.Encryption, DateTime.UtcNow, false);
            if (existingPgp.Any())
            {
                status.PGPCertificates = existingPgp.Select(c => new LookupCertificate(c, null)).ToList();
                status.Status |= CertificatePresenceStatus.Found | CertificatePresenceStatus.PGP;
            }

            // First lookup for S/MIME certificate
            IEnumerable<Certificate> existingSmime = securityManager.FindCertificatesByEmail(MailAddress.Create(address),
                CertificateValidationOptions.FastValidation, CertificateFindType.SMime, CertificateUseIntent.Encryption, DateTime.UtcNow, false);
            if (existingSmime.Any())
            {
                status.SMimeCertificate = existingSmime.ToList();
                status.Status |= CertificatePresenceStatus.Found | CertificatePresenceStatus.SMIME;
            }

            // If nothing present in-store, do a quick online lookup
            if (status.Status == CertificatePresenceStatus.NotFound)
            {
                List<LookupCertificate> result = await SearchForCertificatesAsync(address, cancellationToken).ConfigureAwait(false);
                if (result.Any())
                {
                    status.PGPCertificates = result;
                    // Downloaded marks certificates that are not yet in the store;
                    // ImportDownloadedCertificates selects exactly these entries.
                    status.Status |= CertificatePresenceStatus.Downloaded | CertificatePresenceStatus.Found | CertificatePresenceStatus.PGP;
                }
                else
                {
                    // Searched records an empty online lookup so the second pass below does not
                    // search that address again.
                    status.Status |= CertificatePresenceStatus.Searched;
                }
            }
            
            lock (encryptionCertificatesStatus)
            {
                encryptionCertificatesStatus[address] = status;
            }
        }

        // Second-chance online PGP lookup for addresses that only had S/MIME certificates in store
        List<string> seenTooEarly = null;
        lock (encryptionCertificatesStatus)
        {
            // The second pass runs under searchAll, or once any entry already holds downloaded PGP
            // keys. It scans every entry in the map, not only this envelope's recipients, and
            // picks S/MIME-found addresses that have neither been searched nor given downloaded
            // PGP keys.
            if (searchAll || encryptionCertificatesStatus.Any(kv => kv.Value.Status.HasFlag(CertificatePresenceStatus.Downloaded | CertificatePresenceStatus.PGP)))
            {
                seenTooEarly = encryptionCertificatesStatus.Where(kv =>
                        kv.Value.Status.HasFlag(CertificatePresenceStatus.Found | CertificatePresenceStatus.SMIME) &&
                        !(kv.Value.Status.HasFlag(CertificatePresenceStatus.Searched) ||
                          kv.Value.Status.HasFlag(CertificatePresenceStatus.Downloaded | CertificatePresenceStatus.PGP)))
                    .Select(kvp => kvp.Key).ToList();
            }
        }

        if (seenTooEarly != null && seenTooEarly.Count > 0)
        {
            foreach (string address in seenTooEarly)
            {
                List<LookupCertificate> res = await SearchForCertificatesAsync(address, cancellationToken).ConfigureAwait(false);
                lock (encryptionCertificatesStatus)
                {
                    // A hit adds the PGP and download flags on top of the existing S/MIME flags; a
                    // miss adds Searched so later calls skip the address.
                    if (res is { Count: > 0 })
                    {
                        encryptionCertificatesStatus[address].PGPCertificates = res;
                        encryptionCertificatesStatus[address].Status |=
                            CertificatePresenceStatus.Downloaded | CertificatePresenceStatus.Found | CertificatePresenceStatus.PGP;
                    }
                    else
                    {
                        encryptionCertificatesStatus[address].Status |= CertificatePresenceStatus.Searched;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts every enabled service's search at once and awaits all of them. The results are
    /// flattened in service order without removing duplicates. With no enabled service the list is
    /// empty, and a failed service fails the whole search.
    /// </summary>
    private async Task<List<LookupCertificate>> SearchForCertificatesAsync(string emailAddress, CancellationToken ct)
    {
        // Run all enabled services in parallel
        IEnumerable<Task<List<LookupCertificate>>> tasks = certificateLookupServices
            .Where(s => s.IsEnabled)
            .Select(s => s.SearchForCertificatesAsync(emailAddress, ct));

        return (await Task.WhenAll(tasks).ConfigureAwait(false)).SelectMany(c => c).ToList();
    }
}
