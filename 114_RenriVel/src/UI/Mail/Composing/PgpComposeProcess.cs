/*
 * Turns composed mail content into OpenPGP-signed or encrypted MIME parts, producing either
 * PGP/MIME or PGP Inline output. Each of the two public entry points creates a per-call passphrase
 * cache when the settings call for one, delegates to a private worker, and drops the cache in a
 * finally block. The workers call PgpProcessContentAsync once per output message. That method may
 * attach a public key, then hands the part to PgpMimeEncoder, or to PGPEncryptor part by part
 * through PgpInlineProcessContentAsync. Both encoders ask for passphrases through
 * PgpEncryptorPassphraseNeededAsync, which checks the cache before the PassphraseSource, and
 * report results to PgpEncryptorPassphraseValidated, which fills the cache. The constructor
 * subscribes to a settings event, so an instance must be disposed to unsubscribe.
 */
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Security;
using RenriVel.Storage.Security;
using RenriVel.UI.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Settings;

namespace RenriVel.UI.Mail.Composing
{
    /// <summary>
    /// The passphrase cache is a single instance field, so it stays scoped to one call only while
    /// calls on the same instance do not overlap.
    /// </summary>
    public class PgpComposeProcess : IDisposable
    {
        /// <summary>
        /// Set once the settings event handler has been removed, so a second Dispose does nothing.
        /// </summary>
        private bool disposed = false;
        private readonly IEnvelopeFactory envelopeFactory;
        private readonly IPassphraseSourceUIInteraction passphraseSourceUI;
        private readonly SecurityManager securityManager;
        private readonly PassphraseSource passphraseSource;
        private readonly ISecuritySettingsReader securitySettings;
        
        // Cache for passphrases during a single compose call
        // Key: KeyId, Value: Passphrase (only in-memory, cleared after process)
        private Dictionary<long, string> perCallPassphraseCache;
        

        /// <summary>
        /// Subscribes to the remember-policy change event on the settings reader; that subscription
        /// keeps this instance reachable from the reader until Dispose removes it.
        /// </summary>
        public PgpComposeProcess(IEnvelopeFactory envelopeFactory, 
            IPassphraseSourceUIInteraction passphraseSourceUI, 
            SecurityManager securityManager, 
            ISecuritySettingsReader securitySettings,
            PassphraseSource passphraseSource)
        {
            this.envelopeFactory = envelopeFactory;
            this.passphraseSourceUI = passphraseSourceUI;
            this.securityManager = securityManager;
            this.passphraseSource = passphraseSource;
            this.securitySettings = securitySettings;
            securitySettings.PGPPassphraseRememberChanged += OnPGPPassphraseRememberSettingChanged;
        }

        /// <summary>
        /// Returns one encrypted copy per To, Cc and Bcc address plus one copy for the sender, or
        /// only the sender copy for a draft; an empty sequence means a passphrase was not obtained.
        /// The cache exists only when passphrases are externally protected or biometrics gate
        /// password access, and the finally block nulls it whether the worker returns or throws.
        /// </summary>
        public async Task<IEnumerable<ContentRecipientPair>> PgpEncryptContentAsync(ContentRecipientPair mailRecipientPair,
            bool failSafe, bool draft, bool sign, Dictionary<string, Certificate> recipientEncryptionCertificates,
            Certificate signingCertificate, PgpFormatType userSelectedPgpType, SigningEncryptionPreset preset)
        {
            // Initialize per-call cache if passphrases are externally protected or biometrics are required
            if (securitySettings.PGPPassphraseRemember == PassphraseStoragePolicy.ExternallyProtected ||
                securitySettings.BiometricsRequiredForPasswordsAccess)
            {
                perCallPassphraseCache = new Dictionary<long, string>();
            }
            
            try
            {
                return await PgpEncryptContentInternalAsync(mailRecipientPair, failSafe, draft, sign, 
                    recipientEncryptionCertificates, signingCertificate, userSelectedPgpType, preset)
                    .ConfigureAwait(false);
            }
            finally
            {
                // Clear cache after process completes
                perCallPassphraseCache = null;
            }
        }

        /// <summary>
        /// Each recipient's copy is encrypted only to that recipient's certificate and lists just
        /// that address. The sender copy, added last, is encrypted to the sender's certificate and
        /// keeps the full To, Cc and Bcc lists. recipientEncryptionCertificates needs an entry for
        /// every listed address and for the sender, because the indexer throws KeyNotFoundException
        /// on a missing key.
        /// </summary>
        private async Task<IEnumerable<ContentRecipientPair>> PgpEncryptContentInternalAsync(ContentRecipientPair mailRecipientPair,
            bool failSafe, bool draft, bool sign, Dictionary<string, Certificate> recipientEncryptionCertificates, 
            Certificate signingCertificate, PgpFormatType userSelectedPgpType, SigningEncryptionPreset preset)
        {
            // A null input yields an empty result rather than an exception.
            if (mailRecipientPair == null) return Enumerable.Empty<ContentRecipientPair>();

            // Capacity equals the number of entries added: for 2 To, 1 Cc and 0 Bcc addresses it
            // is 1 + 3 = 4, and for a draft it is 1, the sender copy alone.
            var processedList = new List<ContentRecipientPair>(1 +
                (draft ? 0 : mailRecipientPair.Recipient.To.Count + mailRecipientPair.Recipient.Cc.Count + mailRecipientPair.Recipient.Bcc.Count));

            // The signing certificate is passed only when sign is true; PgpProcessContentAsync
            // then throws if signingCertificate is null.
            var mode = sign ? PgpProcessingMode.EncryptAndSign : PgpProcessingMode.Encrypt;
            var content = mailRecipientPair.Content;
            string recipientAddress = null;
            Certificate encryptionCertificate = null;

            // Drafts skip the per-recipient copies and are encrypted only for the sender.
            if (!draft)
            {
                foreach (var to in mailRecipientPair.Recipient.To)
                {
                    recipientAddress = to.Address;
                    encryptionCertificate = recipientEncryptionCertificates[recipientAddress];
                    IMimePart resultContent;
                    try {
                        // The envelope is built from the full recipient info for every copy, so
                        // each copy gets an envelope describing the whole message, not only this
                        // recipient.
                        resultContent = await PgpProcessContentAsync(content, signCertificate: sign ? signingCertificate : null,
                            encryptionCertificate, mode, failSafe, envelopeFactory.CreateEnvelope(mailRecipientPair.Recipient), userSelectedPgpType, preset);
                    }
                    catch (NoPassphraseException) {
                        // A missing passphrase aborts the whole operation: copies already produced
                        // are dropped and an empty sequence is returned, so callers never receive
                        // a partial set.
                        return Enumerable.Empty<ContentRecipientPair>();
                    }
                    processedList.Add((new ContentRecipientPair(resultContent, new MailRecipientInfo(
                        new MailAddressCollection(to), new MailAddressCollection(),
                        new MailAddressCollection(), mailRecipientPair.Recipient.Sender, mailRecipientPair.Recipient.From, false, true))));
                }
                // Same pattern as the To loop, but the single address goes into the Cc collection
                // of its copy.
                foreach (var cc in mailRecipientPair.Recipient.Cc)
                {
                    recipientAddress = cc.Address;
                    encryptionCertificate = recipientEncryptionCertificates[recipientAddress];
                    IMimePart resultContent;
                    try
                    {
                        resultContent = await PgpProcessContentAsync(content, signCertificate: sign ? signingCertificate : null,
                            encryptionCertificate, mode, failSafe, envelopeFactory.CreateEnvelope(mailRecipientPair.Recipient), userSelectedPgpType, preset);
                    }
                    catch (NoPassphraseException) {
                        return Enumerable.Empty<ContentRecipientPair>();
                    }                
                    processedList.Add((new ContentRecipientPair(resultContent, new MailRecipientInfo(
                        new MailAddressCollection(), new MailAddressCollection(cc),
                        new MailAddressCollection(), mailRecipientPair.Recipient.Sender, mailRecipientPair.Recipient.From, false, true))));
                }
                // Each Bcc address gets its own copy with only itself in Bcc, so no other
                // recipient's copy lists it.
                foreach (var bcc in mailRecipientPair.Recipient.Bcc)
                {
                    recipientAddress = bcc.Address;
                    encryptionCertificate = recipientEncryptionCertificates[recipientAddress];
                    IMimePart resultContent;
                    try
                    {
                        resultContent = await PgpProcessContentAsync(content, signCertificate: sign ? signingCertificate : null,
                            encryptionCertificate, mode, failSafe, envelopeFactory.CreateEnvelope(mailRecipientPair.Recipient), userSelectedPgpType, preset);
                    }
                    catch (NoPassphraseException) {
                        return Enumerable.Empty<ContentRecipientPair>();
                    }
                    processedList.Add((new ContentRecipientPair(resultContent, new MailRecipientInfo(
                        new MailAddressCollection(), new MailAddressCollection(),
                        new MailAddressCollection(bcc), mailRecipientPair.Recipient.Sender, mailRecipientPair.Recipient.From, false, true))));
                }
            }

            // The sender copy is produced for drafts and non-drafts alike and also needs a
            // certificate under the sender's address.
            recipientAddress = mailRecipientPair.Recipient.Sender.Address;
            encryptionCertificate = recipientEncryptionCertificates[recipientAddress];
            IMimePart encryptedContent;
            try
            {
                encryptedContent = await PgpProcessContentAsync(content, signCertificate: sign ? signingCertificate : null,
                    encryptionCertificate, mode, failSafe, envelopeFactory.CreateEnvelope(mailRecipientPair.Recipient), userSelectedPgpType, preset);
            }
            catch (NoPassphraseException) {
                return Enumerable.Empty<ContentRecipientPair>();
            }
            
            // Only this entry is built with the flags true, false instead of false, true, which
            // sets it apart from the per-recipient copies.
            processedList.Add((new ContentRecipientPair(encryptedContent,
                new MailRecipientInfo(
                    new MailAddressCollection(mailRecipientPair.Recipient.To),
                    new MailAddressCollection(mailRecipientPair.Recipient.Cc), 
                    new MailAddressCollection(mailRecipientPair.Recipient.Bcc), 
                    mailRecipientPair.Recipient.Sender, mailRecipientPair.Recipient.From, true, false))));
            return processedList;
        }

        /// <summary>
        /// Signs the content once for all recipients and returns null for a draft, a null input or
        /// a missing passphrase. The cache is created and cleared under the same rules as in
        /// PgpEncryptContentAsync.
        /// </summary>
        public async Task<ContentRecipientPair> PgpSignContentAsync(Certificate signCertificate,
            ContentRecipientPair mailRecipientPair, bool failSafe, bool draft, PgpFormatType userSelectedPgpType, SigningEncryptionPreset preset)
        {
            // Initialize per-call cache if passphrases are externally protected or biometrics are required
            if (securitySettings.PGPPassphraseRemember == PassphraseStoragePolicy.ExternallyProtected ||
                securitySettings.BiometricsRequiredForPasswordsAccess)
            {
                perCallPassphraseCache = new Dictionary<long, string>();
            }
            
            try
            {
                return await PgpSignContentInternalAsync(signCertificate, mailRecipientPair, failSafe, draft, userSelectedPgpType, preset)
                    .ConfigureAwait(false);
            }
            finally
            {
                // Clear cache after process completes
                perCallPassphraseCache = null;
            }
        }

        private async Task<ContentRecipientPair> PgpSignContentInternalAsync(Certificate signCertificate,
            ContentRecipientPair mailRecipientPair, bool failSafe, bool draft, PgpFormatType userSelectedPgpType, SigningEncryptionPreset preset)
        {
            if (mailRecipientPair == null) return null;

            var content = mailRecipientPair.Content;

            if (!draft)
            {
                IMimePart resultContent;
                try
                {
                    resultContent = await PgpProcessContentAsync(content, signCertificate, null,
                        PgpProcessingMode.Sign, failSafe, envelopeFactory.CreateEnvelope(mailRecipientPair.Recipient), userSelectedPgpType, preset);
                }
                catch (NoPassphraseException) {
                    return null;
                }
                return new ContentRecipientPair(resultContent, mailRecipientPair.Recipient.Copy());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Decides which certificates PgpProcessContentAsync requires and which encoder call it
        /// makes; EncryptAndSign needs both.
        /// </summary>
        public enum PgpProcessingMode { Sign, Encrypt, EncryptAndSign }

        /// <summary>
        /// Checks that every certificate the mode needs is present, optionally attaches a public
        /// key, then chooses PGP/MIME or Inline from the original content rather than from the
        /// key-augmented part.
        /// </summary>
        private async Task<IMimePart> PgpProcessContentAsync(IMimePart content, Certificate signCertificate,
            Certificate encryptionCertificate, PgpProcessingMode mode, bool failSafe, IMailEnvelope envelope, PgpFormatType userSelectedPgpType, SigningEncryptionPreset preset)
        {
            // check input
            if ((mode == PgpProcessingMode.Sign || mode == PgpProcessingMode.EncryptAndSign) && signCertificate == null)
            {
                throw new ArgumentNullException(nameof(signCertificate) + " cannot be null in sign mode");
            }
            if ((mode == PgpProcessingMode.Encrypt || mode == PgpProcessingMode.EncryptAndSign) && encryptionCertificate == null)
            {
                throw new ArgumentNullException(nameof(encryptionCertificate) + " cannot be null in encrypt mode");
            }


            // do PGP processing
            MimePart encryptedMimePart = new MimePart(content);
            // Sign modes attach the signing certificate's public key. Plain Encrypt attaches the
            // preset's encryption certificate only if its thumbprint is set and resolves, under
            // fast validation at the current UTC time, to a valid encryption certificate. If
            // neither case applies, or the key cannot be exported, nothing is attached.
            if (preset.IncludeCertificates)
            {
                IMimePart publicKeyMimePart = null;
                if (mode == PgpProcessingMode.Sign || mode == PgpProcessingMode.EncryptAndSign)
                {
                    publicKeyMimePart = PgpCreatePublicKeyMimePart(signCertificate, envelope.Sender.Address);
                }
                else if (preset.HasPgpEncryptionCertificateThumbprint &&
                    securityManager.TryFindValidCertificateByThumbprint(
                        preset.PgpEncryptionCertificateThumbprint,
                        CertificateValidationOptions.FastValidation, CertificateUseIntent.Encryption, DateTime.UtcNow, out Certificate encryptCert))
                {
                    publicKeyMimePart = PgpCreatePublicKeyMimePart(encryptCert, envelope.Sender.Address);
                }

                // A key part counts as already present when an application/pgp-keys subpart has
                // the same non-null attachment file name. matchFn is only reached once
                // publicKeyMimePart is known to be non-null, because of the short-circuit on the
                // next line.
                bool matchFn(IMimePart mp) => mp.ContentType.MediaType == "application/pgp-keys" && mp.ContentDisposition?.FileName is not null && mp.ContentDisposition.FileName == publicKeyMimePart.ContentDisposition?.FileName;
                if (publicKeyMimePart is not null && !encryptedMimePart.Subparts.Any(mp => matchFn(mp)))
                {
                    // A multipart/mixed top part takes the key as an extra subpart; any other top
                    // part is wrapped in a new multipart/mixed holding the original first and the
                    // key second.
                    if (encryptedMimePart.ContentType.MediaType == "multipart/mixed")
                        encryptedMimePart.Subparts.Add(publicKeyMimePart);
                    else
                        encryptedMimePart = new MimePart([])
                        {
                            MediaType = "multipart/mixed",
                            Subparts = { encryptedMimePart, publicKeyMimePart }
                        };
                }
            }

            if (UsePgpMime(userSelectedPgpType, content))
            {
                if (mode == PgpProcessingMode.Encrypt || mode == PgpProcessingMode.EncryptAndSign)
                {
                    // Encrypting modes write the envelope into the part's own headers before the
                    // part is handed to the encoder, so those headers belong to the input that
                    // gets encrypted. Sign mode leaves the headers untouched.
                    envelope.WriteToHeaders(encryptedMimePart.Headers);
                }
                // failSafe suppresses passphrase UI: the callback passes showUI as !failSafe, so
                // in fail-safe mode a passphrase comes from the cache or from the source without
                // the UI interaction.
                var encryptor = new PgpMimeEncoder(encryptedMimePart, securityManager, args => PgpEncryptorPassphraseNeededAsync(args, !failSafe));
                encryptor.PassphraseValidated += PgpEncryptorPassphraseValidated;
                switch (mode)
                {
                    case PgpProcessingMode.Sign:
                        return await encryptor.SignAsync(signCertificate, envelope.From);

                    case PgpProcessingMode.Encrypt:
                        // Encrypt alone needs only the recipient's public certificate, so this
                        // call is not awaited.
                        return encryptor.Encrypt(encryptionCertificate);

                    case PgpProcessingMode.EncryptAndSign:
                    // Any mode not matched above is treated as EncryptAndSign.
                    default:
                        return await encryptor.EncryptAndSignAsync(encryptionCertificate, signCertificate, envelope.From);
                }
            }
            else
            {
                // When the inline pass keeps no part at all, the key-augmented part is returned as
                // it is, neither signed nor encrypted.
                IMimePart inlineResultContent = await PgpInlineProcessContentAsync(encryptedMimePart, signCertificate, encryptionCertificate, mode, failSafe, envelope);

                if (inlineResultContent is not null)
                    return inlineResultContent;
                return encryptedMimePart;
            }
        }

        private static IMimePart PgpCreatePublicKeyMimePart(Certificate certificate, string senderAddress)
        {
            if (!certificate.TryGetPublicKeyArmoredStream(out string pkThumpprint, out Stream pkStream))
            {
                return null;
            }

            MimePart publicKeyMimePart = new MimePart(pkStream);
            string publicKeyFileName;
            if (certificate.Emails is not null && certificate.Emails.Contains(senderAddress, StringComparer.InvariantCultureIgnoreCase))
            {
                publicKeyFileName = senderAddress + ".asc";
            }
            else if (certificate.Emails is not null && certificate.Emails.Any())
            {
                publicKeyFileName = certificate.Emails.First() + ".asc";
            }
            else
            {
                publicKeyFileName = "0x" + pkThumpprint + ".asc";
            }
            
            publicKeyMimePart.MediaType = "application/pgp-keys";
            // The same name goes into the Content-Type name and the Content-Disposition filename;
            // the duplicate check in PgpProcessContentAsync compares the disposition file name.
            publicKeyMimePart.ContentType.Name = publicKeyFileName;
            publicKeyMimePart.ContentTransferEncoding = ContentTransferEncoding.Base64;
            publicKeyMimePart.ContentDisposition = new ContentDisposition("attachment")
            {
                FileName = publicKeyFileName
            };

            return publicKeyMimePart;
        }

        /// <summary>
        /// Check if PGP Inline has any parts that are not raw text or application.
        /// Those parts are discarded when using PGP Inline, as it supports only
        /// text in body and attachments.
        /// See https://www.rfc-editor.org/info/rfc4880#section-5.11
        /// </summary>
        /// <returns>Whether there are any unaccepted parts.</returns>
        public static bool PgpInlineHasAnyUnhandledParts(IMimePart content)
        {
            // Walks the tree depth-first. A discarded part counts as handled, a multipart is
            // unhandled if any child is, a text/plain part is unhandled only when it has a
            // non-inline disposition, and every other media type is unhandled. Example:
            // multipart/alternative with undispositioned text/plain and text/html gives false,
            // since the HTML is discarded and the plain text is handled.
            if (PgpInlineIsDiscardedPart(content))
                return false;

            if (content.ContentType.MediaType.StartsWith("multipart"))
            {
                // check if there are parts that are not raw text or application
                foreach (IMimePart mimepart in content.Subparts)
                {
                    if (PgpInlineHasAnyUnhandledParts(mimepart))
                        return true;
                }

                return false;
            }
            else if (content.ContentType.MediaType == "text/plain")
            {
                return content.ContentDisposition is not null && !content.ContentDisposition.Inline;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// A part is discarded when its disposition is inline or absent and it is either text/html
        /// or has any disposition at all. So undispositioned text/html and any explicitly inline
        /// part are dropped, while attachments and undispositioned non-HTML parts are kept.
        /// </summary>
        private static bool PgpInlineIsDiscardedPart(IMimePart part)
        {
            return (part.ContentDisposition?.Inline ?? true)
                && (part.ContentType.MediaType == "text/html" || part.ContentDisposition is not null);
        }

        /// <summary>
        /// Returns null when nothing survives, the single surviving part on its own, or a new
        /// container holding all survivors in order. Only inline text/plain leaves are signed or
        /// encrypted. Nested multiparts recurse, and text attachments and other kept parts pass
        /// through unchanged. Example: multipart/alternative with plain and HTML bodies yields just
        /// the processed plain part, without the multipart wrapper.
        /// </summary>
        private async Task<IMimePart> PgpInlineProcessContentAsync(IMimePart content, Certificate signCertificate, Certificate encryptionCertificate, PgpProcessingMode mode, bool failSafe, IMailEnvelope envelope)
        {
            IList<IMimePart> outputMimeParts = [];
            IList<IMimePart> subparts = new List<IMimePart>();
            // A text/plain top part has no subparts to walk: as an attachment it is output
            // directly, otherwise it becomes the only item of the loop below.
            if (content.ContentType.MediaType == "text/plain")
            {
                if (content.ContentDisposition is not null && !content.ContentDisposition.Inline)
                {
                    outputMimeParts.Add(content);
                }
                else
                {
                    subparts = new List<IMimePart>() { content };
                }
            }
            else
            {
                subparts = content.Subparts;
            }

            foreach (var mimepart in subparts)
            {
                if (PgpInlineIsDiscardedPart(mimepart))
                    continue;
                else if (mimepart.ContentType.MediaType.StartsWith("multipart/"))
                {
                    IMimePart resultContent = await PgpInlineProcessContentAsync(mimepart, signCertificate, encryptionCertificate, mode, failSafe, envelope);
                    if (resultContent is not null)
                        outputMimeParts.Add(resultContent);
                }
                else if (mimepart.ContentType.MediaType == "text/plain")
                {
                    if (mimepart.ContentDisposition is not null && !mimepart.ContentDisposition.Inline)
                    {
                        outputMimeParts.Add(mimepart);
                    }
                    else
                    {
                        string charset = mimepart.ContentType.CharSet;
                        Stream stream = mimepart.ContentStream;

                        // A new encryptor is created for each text part, but all of them share the
                        // same passphrase callback and cache, so while the cache is active a key
                        // unlocked for an earlier part is served from it.
                        var pgpEncryptor = new PGPEncryptor(securityManager, async args => await PgpEncryptorPassphraseNeededAsync(args, !failSafe));
                        pgpEncryptor.PassphraseValidated += (s, e) => PgpEncryptorPassphraseValidated(s, e);
                        Stream outputStream;
                        switch (mode)
                        {
                            case PgpProcessingMode.Sign:
                                outputStream = await pgpEncryptor.SignTextMessage(stream, charset, signCertificate, envelope.From);
                                break;

                            case PgpProcessingMode.Encrypt:
                                outputStream = pgpEncryptor.EncryptTextMessage(stream, charset, encryptionCertificate);
                                break;

                            case PgpProcessingMode.EncryptAndSign:
                                outputStream = await pgpEncryptor.EncryptAndSignTextMessage(stream, charset, encryptionCertificate, signCertificate, envelope.From);
                                break;

                            default:
                                // Unreachable for the three defined modes; it guards against any
                                // other enum value.
                                throw new InvalidOperationException();
                        }

                        // The source charset is handed to the encryptor, while the output part is
                        // always labelled utf-8, quoted-printable and format=flowed, keeping the
                        // original media type.
                        var partResult = new MimePart(outputStream)
                        {
                            CharSet = "utf-8",
                            ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable,
                            MediaType = mimepart.ContentType.MediaType,
                            
                        };
                        partResult.ContentType.Parameters["format"] = "flowed";
                        outputMimeParts.Add(partResult);
                    }
                }
                else
                {
                    outputMimeParts.Add(mimepart);
                }
            }

            if (outputMimeParts.Count == 0)
            {
                return null;
            }
            else if (outputMimeParts.Count == 1)
            {
                // no need to add to a multipart
                return outputMimeParts.First();
            }
            else
            {
                var newMimePart = new MimePart([]);
                // The rebuilt container takes only the input's media type, for example
                // multipart/mixed.
                newMimePart.MediaType = content.ContentType.MediaType;

                foreach (var mimepart in outputMimeParts)
                {
                    newMimePart.Subparts.Add(mimepart);
                }

                return newMimePart;
            }
        }

        /// <summary>
        /// Decides which format (PGP/MIME vs PGP Inline) should be used.
        /// </summary>
        /// <param name="userSelectedPgpType">User selected PGP format</param>
        /// <param name="content">The content MIME part.</param>
        /// <returns>true if PGP/MIME should be used, false if PGP Inline should be used.</returns>
        public static bool UsePgpMime(PgpFormatType userSelectedPgpType, IMimePart content)
        {
            // Plain text means text/plain with no disposition or an inline one, judged on the
            // top-level part only. Autoselect picks Inline for such content and PGP/MIME for
            // anything else, such as a multipart/mixed carrying an attachment.
            bool isPlainTextContent = content.ContentType.MediaType == "text/plain" && (content.ContentDisposition is null || content.ContentDisposition.Inline);
            switch (userSelectedPgpType)
            {
                case PgpFormatType.PgpMime:
                    return true;
                case PgpFormatType.PgpInline:
                    return false;
                // Unknown format values behave like Autoselect.
                default:
                case PgpFormatType.Autoselect:
                    return !isPlainTextContent;
            }
        }

        /// <summary>
        /// A cache hit sets the passphrase without consulting the PassphraseSource. On a miss the
        /// source is asked with the UI interaction and the true flag only when showUI is set, and
        /// with neither otherwise.
        /// </summary>
        private Task PgpEncryptorPassphraseNeededAsync(PassphraseEventArgs e, bool showUI)
        {
            // First check per-call cache (fast, no I/O)
            if (perCallPassphraseCache is not null && perCallPassphraseCache.ContainsKey(e.KeyId))
            {
                e.Passphrase = perCallPassphraseCache[e.KeyId];
                return Task.CompletedTask;
            }

            if (showUI)
            {
                return passphraseSource.GetPassphraseAsync(e, passphraseSourceUI, true);
            }
            else
            {
                return passphraseSource.GetPassphraseAsync(e, null, false);
            }
        }

        /// <summary>
        /// Handles every validation reported by either encoder. While the cache is active, a
        /// cancelled result removes the key so the next request asks again, and any other result
        /// stores the passphrase under its key id. The PassphraseSource is notified in every case.
        /// </summary>
        private void PgpEncryptorPassphraseValidated(object sender, PassphraseEventArgs e)
        {
            // Store in per-call cache if it is active
            if (perCallPassphraseCache is not null)
            {
                if (e.Cancel)
                {
                    perCallPassphraseCache.Remove(e.KeyId);
                }
                else
                {
                    perCallPassphraseCache[e.KeyId] = e.Passphrase;
                }
            }
            
            passphraseSource.ProcessPassphraseValidated(e);
        }

        /// <summary>
        /// If the policy changes to anything but ExternallyProtected during a call, the cache is
        /// dropped and later lookups in that call go straight to the PassphraseSource, even when
        /// biometrics are still required. No new cache is created here.
        /// </summary>
        private void OnPGPPassphraseRememberSettingChanged(object sender, EventArgs e)
        {
            // Clear per-call cache unless the setting is ExternallyProtected
            if (securitySettings.PGPPassphraseRemember != PassphraseStoragePolicy.ExternallyProtected)
            {
                perCallPassphraseCache = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Unsubscribes from the settings event only once; the disposed flag turns repeated calls
        /// into no-ops, and a call with disposing false does nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                // Cleanup (remove event handler)
                securitySettings.PGPPassphraseRememberChanged -= OnPGPPassphraseRememberSettingChanged;

                this.disposed = true;
            }
        }
    }
}
