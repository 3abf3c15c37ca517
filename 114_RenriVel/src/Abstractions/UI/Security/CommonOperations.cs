/*
 * Provides the security helpers that the mail UI shares. They decode inline PGP blocks into
 * display text, find certificate and key attachments in a MIME tree and keep only the keys not yet
 * stored, generate PGP key pairs and check for duplicate certificates. They also compose a mail
 * that carries a public key and run the Windows Forms dialogs for importing and exporting
 * certificates. Decoding flows from GetPgpDecodedMemoryStream through DecodeMessageAsync into
 * DecryptMessageAsync. The two import scans call the matching Find*MimeParts enumerator.
 * SendPublicKeyByEmail builds its mail with CreateEmailWithPublicKey, which attaches the key made
 * by InsertPublicKey. The file and mail dialogs use the process-wide Program.SecurityManager and
 * Program.AccountManager, while the other methods take their managers as arguments.
 */
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using static RenriVel.Mail.MailComposer;
using RenriVel.Security;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.UI.Mail;
using RenriVel.UI.Security;
using RenriVel.Utils;
using Microsoft.Extensions.Logging;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Security;
using RenriVel.Accounts;
using SecurityManager = RenriVel.Security.SecurityManager;

namespace RenriVel.Abstractions.UI.Security
{
    public static class CommonOperations
    {
        /// <summary>
        /// Handed to the per-block callback of GetPgpDecodedMemoryStream after each block is
        /// decoded. The callback can set Skip to drop the block or clear EmitHeader to render it
        /// without its header.
        /// </summary>
        public class DecodedMessageBlockArgs
        {
            /// <summary>
            /// Zero-based counter. It is assigned only after the block's decode has finished.
            /// </summary>
            public int Index { get; set; }
            public PGPDecodedMessage DecodedMessage { get; set; }
            public bool EmitHeader { get; set; }
            public bool Skip { get; set; }
        }

        /// <summary>
        /// Returns whatever stream GetContentStreamAndPgpBlocks builds, giving it a lambda that
        /// turns each armored block into plain text. The lambda returns null for a block the
        /// callback marked as skipped.
        /// </summary>
        public static Stream GetPgpDecodedMemoryStream(
            IInlinePgpDisplayInformation inlinePgpDisplayInformation,
            IPassphraseSourceUIInteraction uiInteraction,
            DateTime effectiveDate,
            MailAddress fromAddress,
            Encoding encoding,
            SecurityManager securityManager,
            PassphraseSource passphraseSource,
            Action<DecodedMessageBlockArgs>? decodedBlockCallback = null)
        {
            // Captured by the lambda, so all blocks of one call share this counter.
            var index = 0;

            return inlinePgpDisplayInformation.GetContentStreamAndPgpBlocks(async t =>
            {
                // Passphrase requests go to the passphrase source with interaction allowed.
                // Passphrases that pass validation are reported back to the same source.
                var decodedMessage = await DecodeMessageAsync(
                    t,
                    args => passphraseSource.GetPassphraseAsync(args, uiInteraction, true),
                    (s, e) => passphraseSource.ProcessPassphraseValidated(e),
                    effectiveDate,
                    fromAddress,
                    encoding,
                    securityManager);

                // With no callback the defaults stand, so every block is rendered and carries a
                // header.
                var args = new DecodedMessageBlockArgs
                {
                    DecodedMessage = decodedMessage,
                    Index = index++,
                    EmitHeader = true,
                    Skip = false
                };

                decodedBlockCallback?.Invoke(args);

                if (args.Skip)
                    return null;

                // The pooled builder taken here is handed back by GetStringAndRelease once its
                // text has been read.
                var decodedText = Utils.Text.StringBuilderCache.Acquire();
                BasePGPUserInterface.CreateSimpleUI(decodedText, decodedMessage, fromAddress, args.EmitHeader);

                return Utils.Text.StringBuilderCache.GetStringAndRelease(decodedText);
            });
        }

        /// <summary>
        /// Builds an attachment that carries the certificate's public key. The address passed in is
        /// kept only if the certificate lists it; otherwise the certificate's first address is
        /// used. For example, "a@x" with a certificate listing "b@x" and "c@x" names the file after
        /// "b@x", and a certificate with no addresses keeps "a@x". Returns null when no chain or
        /// export data results, or when no armored PGP key stream is available.
        /// </summary>
        public static MimePart? InsertPublicKey(Certificate certificate, string email, SecurityManager securityManager)
        {
            var emailAddress = email;

            if (!certificate.Emails.Contains(emailAddress) && certificate.Emails.Any())
            {
                emailAddress = certificate.Emails.First();
            }

            if (!certificate.IsPgpCertificate)
            {
                // Create PKCS12 with certificate chain.
                ValidationChain.TryBuildChain(securityManager, certificate, null, DateTime.UtcNow, X509RevocationMode.NoCheck, out var chain, out _, out _, out _);

                if (chain == null || chain.ChainElements?.Count == 0)
                    return null;

                var collection = new X509Certificate2Collection();

                // A certificate holding a private key is reloaded from its RawData, so what gets
                // exported comes from the public certificate bytes alone.
                collection.AddRange(chain.ChainElements.Cast<X509ChainElement>()
                    .Select(e =>
                    {
                        if (e.Certificate.HasPrivateKey)
                            return X509CertificateLoader.LoadCertificate(e.Certificate.RawData);

                        return e.Certificate;
                    })
                    .ToArray());
                
                X509ContentType type;
                string mediaType, extension;

                // A lone certificate is exported as DER in a .cer file. A longer chain is bundled
                // as PKCS#12; for example, leaf, intermediate and root give a count of 3, so a
                // .pfx is produced.
                if (collection.Count != 1)
                {
                    type = X509ContentType.Pfx;
                    mediaType = "application/x-pkcs12";
                    extension = "pfx";
                }
                else
                {
                    type = X509ContentType.Cert;
                    mediaType = "application/pkix-cert";
                    extension = "cer";
                }

                var data = collection.Export(type);

                if (data == null || data.Length == 0)
                    return null;

                var filename = $"{emailAddress} S/MIME Public Key.{extension}";

                return new MimePart(data)
                {
                    MediaType = mediaType,
                    ContentTransferEncoding = ContentTransferEncoding.Base64,
                    Name = filename,
                    ContentDisposition = new ContentDisposition($"attachment; filename=\"{filename}\"")
                };
            }
            else
            {
                var filename = $"{emailAddress} PGP Public Key.asc";

                // PGP branch: the attachment's content is the armored public key stream.
                if (!certificate.TryGetPublicKeyArmoredStream(out _, out var stream))
                    return null;

                return new MimePart(stream)
                {
                    MediaType = "application/pgp-keys",
                    ContentTransferEncoding = ContentTransferEncoding.Base64,
                    Name = filename,
                    ContentDisposition = new ContentDisposition($"attachment; filename=\"{filename}\"")
                };
            }
        }

        /// <summary>
        /// Walks the MIME tree depth-first and lazily, recursing into every multipart and yielding
        /// the leaves that look like X.509 or PKCS#12 files. Because &amp;&amp; binds tighter than
        /// ||, each file-name suffix test applies only to the media type beside it. The string
        /// tests are case-sensitive, so an octet-stream named "key.PFX" is not matched. A pkix-cert
        /// part matches only when its name ends in ".cer".
        /// </summary>
        public static IEnumerable<IMimePart> FindSmimeMimeParts(IMimePart rootPart)
        {
            if (rootPart.ContentType.Type.Equals("multipart"))
            {
                foreach (IMimePart part in rootPart.Subparts)
                {
                    foreach (var p in FindSmimeMimeParts(part))
                        yield return p;
                }
            }
            else if (rootPart.ContentType.MediaType.StartsWith("application/x-pkcs12") ||
                     rootPart.ContentType.MediaType.StartsWith("application/x-x509-ca-cert") ||
                     rootPart.ContentType.MediaType.StartsWith("application/octet-stream") &&
                     rootPart.ContentType.Name != null && rootPart.ContentType.Name.EndsWith(".pfx") ||
                     rootPart.ContentType.MediaType.StartsWith("application/octet-stream") &&
                     rootPart.ContentType.Name != null && rootPart.ContentType.Name.EndsWith(".crt") ||
                     rootPart.ContentType.MediaType.StartsWith("application/pkix-cert") &&
                     rootPart.ContentType.Name != null && rootPart.ContentType.Name.EndsWith(".cer"))
            {
                yield return rootPart;
            }
        }

        /// <summary>
        /// Same depth-first walk as FindSmimeMimeParts, but yields leaves typed as PGP keys and
        /// octet-stream parts whose name ends in ".asc".
        /// </summary>
        public static IEnumerable<IMimePart> FindPgpMimeParts(IMimePart rootPart)
        {
            if (rootPart.ContentType.Type.Equals("multipart"))
            {
                foreach (IMimePart part in rootPart.Subparts)
                {
                    foreach (var p in FindPgpMimeParts(part))
                        yield return p;
                }
            }
            else if (rootPart.ContentType.MediaType.StartsWith("application/pgp-keys") ||
                     rootPart.ContentType.MediaType.StartsWith("application/octet-stream") &&
                     rootPart.ContentType.Name != null && rootPart.ContentType.Name.EndsWith(".asc"))
            {
                yield return rootPart;
            }
        }

        /// <summary>
        /// Picks the decode path from the armor markers. Encrypted messages go through
        /// DecryptMessageAsync. Cleartext-signed messages are checked synchronously and wrapped in
        /// a completed task. Anything else yields an empty PGPDecodedMessage. The
        /// validated-passphrase handler is attached only on the decryption path.
        /// </summary>
        public static Task<PGPDecodedMessage> DecodeMessageAsync(string inlinePgpBlock,
            Func<PassphraseEventArgs, Task> passphraseNeededCallback,
            EventHandler<PassphraseEventArgs> passphraseValidatedCallback, DateTime effectiveDateUtc,
            MailAddress fromAddress, Encoding encoding, SecurityManager securityManager)
        {
            if (ArmoredPGPMarker.IsPgpMessage(inlinePgpBlock))
            {
                return DecryptMessageAsync(inlinePgpBlock, fromAddress, passphraseNeededCallback, passphraseValidatedCallback, effectiveDateUtc, securityManager);
            }

            if (ArmoredPGPMarker.IsCleartextSignedMessage(inlinePgpBlock))
            {
                var encryptor = new PGPEncryptor(securityManager, passphraseNeededCallback);
                var message = encryptor.DecodeSignedOnlyMessage(inlinePgpBlock, fromAddress, encoding);

                return Task.FromResult(message);
            }

            return Task.FromResult(new PGPDecodedMessage());
        }

        /// <summary>
        /// Turns a NoPassphraseException into a result that reports an encrypted, well-formed
        /// message whose key is present but whose password was not given. The result keeps the
        /// original armored text and the key ID in uppercase hex, so key ID 255 becomes "FF". Any
        /// other exception reaches the caller.
        /// </summary>
        private static async Task<PGPDecodedMessage> DecryptMessageAsync(string text, MailAddress originatorAddress,
            Func<PassphraseEventArgs, Task> passphraseNeededCallback,
            EventHandler<PassphraseEventArgs> passphraseValidatedCallback, DateTime effectiveDateUtc,
            SecurityManager securityManager)
        {
            try
            {
                var encryptor = new PGPEncryptor(securityManager, passphraseNeededCallback);
                // Subscribed before DecryptMessage runs, so a passphrase validated during
                // decryption reaches the caller's handler.
                encryptor.PassphraseValidated += passphraseValidatedCallback;

                var decryptedMessage = await encryptor.DecryptMessage(text, effectiveDateUtc, originatorAddress);

                return decryptedMessage;
            }
            catch (NoPassphraseException e)
            {
                return new PGPDecodedMessage
                {
                    IsEncrypted = true,
                    IsMessageFormatOk = true,
                    IsEncryptionKeyAvailable = true,
                    EncryptionKeyId = e.KeyId.ToString("X"),
                    IsEncryptionKeyPasswordOk = false,
                    Message = text,
                };
            }
        }

        /// <summary>
        /// Runs key generation on the thread pool and reads the result back as a single
        /// certificate.
        /// </summary>
        public static Task<Certificate> CreatePGPCertificateAsync(string emailAddress, string userName, string password, IPGPKeyPairGenerationParameters parameters)
        {
            return Task.Run(() =>
            {
                var email = emailAddress.Replace("<", " ").Replace(">", " ");
                var name = userName.Replace("<", " ").Replace(">", " ");
                var identity = string.Format("{0} <{1}>", name, email);

                using (var ms = new MemoryStream())
                {
                    PGPEncryptor.GenerateKeyPair(identity, password, parameters, ms);
                    // Rewinds the stream the key pair was just written to, so SingleFromPGP reads
                    // it from the start.
                    ms.Seek(0, SeekOrigin.Begin);

                    return Certificate.SingleFromPGP(ms);
                }
            });
        }

        /// <summary>
        /// Reports whether another stored certificate of the same kind (PGP or S/MIME) exists for
        /// any of this certificate's addresses. An expired certificate returns false at once. On
        /// true, duplicitEmail names the first address that has such a match.
        /// </summary>
        public static bool CertificateHasValidDuplicity(SecurityManager securityManager, Certificate certificate, out string? duplicitEmail)
        {
            duplicitEmail = null;

            if (!certificate.ValidateExpiration(DateTime.UtcNow))
            {
                return false;
            }

            foreach (var email in certificate.Emails)
            {
                duplicitEmail = email;

                // Stored certificates are looked up without validation, so expired or untrusted
                // ones also count as duplicates.
                var existingCertValidOptions = CertificateValidationOptions.NoValidation;
                var certificateFindType = certificate.IsPgpCertificate
                    ? CertificateFindType.PGP
                    : CertificateFindType.SMime;

                var existingCert = securityManager.FindCertificatesByEmail(
                        MailAddress.Create(email),
                        existingCertValidOptions,
                        certificateFindType,
                        CertificateUseIntent.Unknown,
                        DateTime.UtcNow,
                        false)
                    .Where(c => !c.Equals(certificate) && c.Thumbprint != certificate.Thumbprint).FirstOrDefault();

                if (existingCert != null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses which file types ImportCertificateFromFile offers in its dialog.
        /// </summary>
        public enum CertificateFilter
        {
            all,
            personal,
            others,
            singlePGPOnly,
        }

        /// <summary>
        /// Parses every PGP key attachment and keeps the certificates whose master key ID, or first
        /// key ID when none is flagged as master, is not found in the security manager. A
        /// NotDownloadedException or any other SystemException yields an empty list. The first
        /// out-of-memory error instead triggers one compacting collection and a full rescan.
        /// </summary>
        public static List<Certificate> GetPGPPublicKeysToImportFromAttachments(SecurityManager securityManager, IMail mail)
        {
            var retryOnOutOfMemory = true;

            while (true)
            {
                try
                {
                    var list = new List<Certificate>();

                    foreach (var part in FindPgpMimeParts(mail.MimeStructure))
                    {
                        using (var stream = part.ContentStream)
                        {
                            var certificates = Certificate.ManyFromPGP(stream, CancellationToken.None);

                            foreach (var certificate in certificates ?? Enumerable.Empty<Certificate>())
                            {
                                // Certificates without public keys are skipped, since there is no
                                // key ID to look up.
                                if (certificate.PgpPublicKeyList == null || !certificate.PgpPublicKeyList.Any())
                                    continue;

                                var masterKey = certificate.PgpPublicKeyList.FirstOrDefault(k => k.IsMasterKey) ?? certificate.PgpPublicKeyList.First();

                                if (securityManager.FindPgpCertificateByKeyId(masterKey.KeyId, options: PgpCertificateFindOptions.WithPublicKeyList) == null)
                                {
                                    list.Add(certificate);
                                }
                            }
                        }
                    }

                    return list;
                }
                catch (OutOfMemoryException) when (retryOnOutOfMemory)
                {
                    // Cleared before the retry. A second OutOfMemoryException fails the filter
                    // and, being a SystemException, falls to the catch that returns an empty list.
                    retryOnOutOfMemory = false;
                    // CompactOnce makes the next full blocking collection also compact the large
                    // object heap. GC.Collect triggers that collection right away, after which the
                    // setting reverts.
                    GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    GC.Collect();
                }
                catch (NotDownloadedException)
                {
                    return new List<Certificate>(0);
                }
                catch (SystemException)
                {
                    return new List<Certificate>(0);
                }
            }
        }

        /// <summary>
        /// Reads each X.509 or PKCS#12 attachment into a collection and keeps the certificates
        /// without a private key whose thumbprint the security manager neither finds nor reports an
        /// error for. Failures are handled the same way as in the PGP scan: one retry after running
        /// out of memory, and an empty list for other system errors.
        /// </summary>
        public static List<Certificate> GetSmimePublicKeysToImportFromAttachments(SecurityManager securityManager, IMail mail)
        {
            var retryOnOutOfMemory = true;
            // Declared outside the retry loop, so each thumbprint lookup overwrites it.
            FoundCertificate? error = null;

            while (true)
            {
                try
                {
                    var list = new List<Certificate>();

                    foreach (var part in FindSmimeMimeParts(mail.MimeStructure))
                    {
                        var collection = new X509Certificate2Collection();

                        using (var contentStream = part.ContentStream)
                        {
                            // A part still downloading is awaited first, so the length read below
                            // covers the whole content.
                            if (contentStream is IDownloadStream downloadStream)
                            {
                                // wait for download to complete
                                downloadStream.WaitForDownload(CancellationToken.None);
                            }

                            // Length is needed to size the buffer, so non-seekable content is
                            // copied into memory first.
                            using (var stream = GetSeekableStream(contentStream))
                            {
                                // The pool may hand back a larger array, which is why the span is
                                // cut to exactly length bytes. If fewer bytes arrive, ReadExactly
                                // throws EndOfStreamException, which ends in the SystemException
                                // catch.
                                var length = (int)stream.Length;
                                var rental = ArrayPool<byte>.Shared.Rent(length);

                                try
                                {
                                    var span = rental.AsSpan(0, length);
                                    stream.ReadExactly(span);
                                    // The copy gives Import an array of exactly the content's
                                    // size, made before the rented array goes back to the pool.
                                    collection.Import(span.ToArray());
                                }
                                finally
                                {
                                    // The rented array is returned even when reading or importing
                                    // throws.
                                    ArrayPool<byte>.Shared.Return(rental);
                                }

                                foreach (var x509 in collection)
                                {
                                    if (!x509.HasPrivateKey)
                                    {
                                        var certificate = Certificate.FromX509(x509);
                                        if (securityManager.FindCertificateByThumbprint(certificate.Thumbprint, CertificateValidationOptions.NoValidation, CertificateUseIntent.Unknown, false, DateTime.Now, out error) == null && error == null)
                                        {
                                            list.Add(certificate);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return list;
                }
                catch (OutOfMemoryException) when (retryOnOutOfMemory)
                {
                    retryOnOutOfMemory = false;
                    GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    GC.Collect();
                }
                catch (NotDownloadedException)
                {
                    return new List<Certificate>(0);
                }
                catch (SystemException)
                {
                    return new List<Certificate>(0);
                }
            }
        }

        /// <summary>
        /// Returns the stream itself when it can seek and is non-empty. Otherwise its remaining
        /// content is copied into a ScatteredMemoryStream, which is rewound to the start.
        /// </summary>
        private static Stream GetSeekableStream(Stream contentStream)
        {
            if (contentStream.CanSeek && contentStream.Length > 0)
                return contentStream;

            var stream = new ScatteredMemoryStream();
            StreamHelper.CopyStream(contentStream, stream);
            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// Returns null when DecoderFactory reports that the mail needs no decoder. Otherwise the
        /// decoder is created with callbacks that ask the passphrase source, allowing the UI prompt
        /// when interactive is true, and that report validated passphrases back to it.
        /// </summary>
        public static Task<ICryptographicDecoder?> CreateDecoderWithCallbacksAsync(
            IMail mail,
            SecurityManager securityManager,
            PassphraseSource passphraseSource,
            IPassphraseSourceUIInteraction interaction,
            bool interactive = true)
        {
            if (DecoderFactory.IsDecoderNeeded(mail))
            {
                return DecoderFactory.CreateDecoderAsync(
                    mail,
                    securityManager,
                    args => passphraseSource.GetPassphraseAsync(args, interaction, interactive),
                    (s, e) => passphraseSource.ProcessPassphraseValidated(e));
            }
            else
            {
                return Task.FromResult<ICryptographicDecoder?>(null);
            }
        }

        /// <summary>
        /// Composes an unsent mail whose body explains the attached key. The sender is the first
        /// sending-capable account that owns one of the certificate's addresses (compared
        /// case-insensitively); failing that, the default local account with its first address is
        /// used. The MIME tree is multipart/mixed holding a multipart/alternative (plain text, then
        /// HTML) and the key attachment. Returns null when InsertPublicKey yields nothing.
        /// </summary>
        public static MailItem? CreateEmailWithPublicKey(
            Certificate certificate,
            AccountManager accountManager,
            SecurityManager securityManager,
            string brandName,
            string brandUrl)
        {
            var subType = certificate.IsPgpCertificate ? "PGP" : "S/MIME";

            MailAccount? sendingAccount = null;
            MailAddress? senderAddress = null;

            foreach (var acc in accountManager.Accounts.OfType<MailAccount>().Where(a => a.CanSend && a.MailAddresses != null))
            {
                senderAddress = acc.MailAddresses!.FirstOrDefault(addr => certificate.Emails.Contains(addr.Address!, StringComparer.InvariantCultureIgnoreCase));

                if (senderAddress != null)
                {
                    sendingAccount = acc;
                    break;
                }
            }

            if (sendingAccount == null)
                sendingAccount = accountManager.DefaultLocalAccount;

            if (senderAddress == null)
                senderAddress = sendingAccount.MailAddresses!.FirstOrDefault();

            var subject = string.Format(RenriVel.Resources.UI.Security.SendPublicKeyEmailSubjectCertificateTypeParam, certificate.Emails.JoinElements(", "), subType);
            var body = string.Format(
                RenriVel.Resources.UI.Security.SendPublicKeyEmailCertificateTypeParam,
                certificate.Emails.JoinElements(", "),
                brandName,
                brandUrl.RemovePrefix("http://").RemovePrefix("https://"),
                subType);

            // Container parts get an empty stream, since their content comes from their subparts.
            var textContent = new MimePart(Stream.Null) { MediaType = "multipart/alternative" };
            var textBodyPart = new MimePart(Encoding.UTF8.GetBytes(body)) { MediaType = "text/plain", CharSet = "utf-8" };

            // for more readable output in emails in most text clients
            textBodyPart.ContentType.Parameters["format"] = "flowed";

            // The HTML variant is the same text with each newline turned into a <br/> tag.
            var htmlBodyPart = new MimePart(Encoding.UTF8.GetBytes(body.Replace(Environment.NewLine, "<br/>"))) { MediaType = "text/html", CharSet = "utf-8" };

            textContent.Subparts.Add(textBodyPart);
            textContent.Subparts.Add(htmlBodyPart);

            // An empty address makes InsertPublicKey fall back to the certificate's first address
            // when it has one.
            var publicKey = InsertPublicKey(certificate, senderAddress?.Address ?? string.Empty, securityManager);
            if (publicKey == null)
                return null;

            var publicKeyContent = new MimePart(Stream.Null) { MediaType = "multipart/mixed" };

            publicKeyContent.Subparts.Add(textContent);
            publicKeyContent.Subparts.Add(publicKey);

            // Recipients are left empty or invalid for the user to fill in. The message ID derives
            // from the sender address when there is one, and is random otherwise.
            return new MailItem(
                new MailComposer(
                    new MailEnvelope(
                        DateTime.Now,
                        subject,
                        senderAddress ?? MailAddress.Invalid,
                        MailAddress.Invalid,
                        MailAddress.Invalid,
                        new MailAddressCollection(),
                        new MailAddressCollection(),
                        new MailAddressCollection(),
                        new MessageIdCollection(),
                        new MessageIdCollection(),
                        senderAddress != null ? new MessageId(senderAddress) : MessageId.Random
                    ),
                    publicKeyContent
                ),
                sendingAccount!,
                DateTime.UtcNow,
                0,
                TimeSpan.Zero,
                DateTime.UtcNow,
                null,
                null,
                null,
                MailClassification.None);
        }

        /// <summary>Asks for a certificate file and stores the certificate it holds; see the overload with an owner.</summary>
        public static Certificate? ImportCertificateFromFile(CertificateFilter filter) => ImportCertificateFromFile(null, filter);

        /// <summary>
        /// Asks for a certificate file (the file types offered follow <paramref name="filter"/>),
        /// reads it (OpenPGP key rings; PKCS#12 files after asking their password; other X.509
        /// files) and stores the certificate in the security manager. Null when cancelled or
        /// the file holds no certificate.
        /// </summary>
        public static Certificate? ImportCertificateFromFile(System.Windows.Forms.IWin32Window? owner, CertificateFilter filter = CertificateFilter.all)
        {
            // Each constant holds a label and its wildcard patterns. Joined with "|", they become
            // the dialog's filter list, and the first entry shown is the one selected by default.
            const string pgp = "OpenPGP (*.asc;*.gpg;*.pgp;*.key)|*.asc;*.gpg;*.pgp;*.key";
            const string pkcs12 = "PKCS#12 (*.pfx;*.p12)|*.pfx;*.p12";
            const string x509 = "X.509 (*.cer;*.crt;*.der;*.pem)|*.cer;*.crt;*.der;*.pem";
            using var dialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = filter switch
                {
                    CertificateFilter.singlePGPOnly => pgp,
                    CertificateFilter.personal => pkcs12 + "|" + pgp,
                    CertificateFilter.others => x509 + "|" + pgp,
                    _ => pkcs12 + "|" + x509 + "|" + pgp,
                }
            };
            if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                return null;

            // The parser is chosen by the file's extension, not by the filter entry the user had
            // selected.
            string extension = Path.GetExtension(dialog.FileName).ToLowerInvariant();
            Certificate? certificate;
            if (extension is ".asc" or ".gpg" or ".pgp" or ".key")
            {
                using var stream = File.OpenRead(dialog.FileName);
                certificate = Certificate.SingleFromPGP(stream);
            }
            else if (extension is ".pfx" or ".p12")
            {
                using var passwordDialog = new RenriVel.UI.Forms.FormPasswordInputDialog($"Password of {Path.GetFileName(dialog.FileName)}:", "PKCS#12");
                if (passwordDialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                    return null;
                // The chosen PKCS#12 file is opened with the entered password and the flags that
                // Certificate defines.
                certificate = Certificate.FromX509(new X509Certificate2(dialog.FileName, passwordDialog.Password, Certificate.CERTIFICATE_FLAGS));
            }
            else
            {
                certificate = Certificate.FromX509(new X509Certificate2(dialog.FileName));
            }

            // Stored only after a certificate was actually read; a cancel in either dialog returns
            // null before this point.
            if (certificate != null)
                Program.SecurityManager.AddCertificate(certificate);
            return certificate;
        }

        /// <summary>
        /// Saves the public part of the certificate to a file the user picks: an ASCII-armored key
        /// ring for OpenPGP, a DER .cer file for X.509.
        /// </summary>
        public static void ExportPublicKey(System.Windows.Forms.IWin32Window owner, Certificate certificate)
        {
            // The suggested file name uses the first address, or the subject name when the
            // certificate has none.
            string name = certificate.Emails.FirstOrDefault() ?? certificate.FriendlySubjectName;
            using var dialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = certificate.IsPgpCertificate ? "OpenPGP (*.asc)|*.asc" : "X.509 (*.cer)|*.cer",
                FileName = certificate.IsPgpCertificate ? $"{name} PGP Public Key.asc" : $"{name} S/MIME Public Key.cer"
            };
            if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                return;

            if (certificate.IsPgpCertificate)
            {
                if (!certificate.TryGetPublicKeyArmoredStream(out _, out var stream))
                    return;
                using (stream)
                using (var file = File.Create(dialog.FileName))
                    stream.CopyTo(file);
            }
            else if (certificate.X509Certificate != null)
            {
                // X509ContentType.Cert exports only the public certificate, DER-encoded.
                File.WriteAllBytes(dialog.FileName, certificate.X509Certificate.Export(X509ContentType.Cert));
            }
        }

        /// <summary>
        /// Saves the OpenPGP secret keys (still protected by their passphrase) to a file the user
        /// picks, ASCII-armored, or binary when <paramref name="binary"/> is set.
        /// </summary>
        public static void ExportPgpPrivateKey(System.Windows.Forms.IWin32Window owner, Certificate certificate, bool binary)
        {
            // Returns before showing a dialog when there are no secret keys to write.
            if (certificate.PgpSecretKeyList == null || certificate.PgpSecretKeyList.Count == 0)
                return;
            string name = certificate.Emails.FirstOrDefault() ?? certificate.FriendlySubjectName;
            using var dialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = binary ? "OpenPGP (*.gpg)|*.gpg" : "OpenPGP (*.asc)|*.asc",
                FileName = $"{name} PGP Private Key." + (binary ? "gpg" : "asc")
            };
            if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                return;

            using var file = File.Create(dialog.FileName);
            // In text mode the keys go through an armoring wrapper. That wrapper is disposed after
            // the last key to finish its output, and the file closes through its own using
            // declaration when the method ends.
            Stream output = binary ? file : new Org.BouncyCastle.Bcpg.ArmoredOutputStream(file);
            foreach (PgpSecretKey key in certificate.PgpSecretKeyList)
                key.Encode(output);
            if (!binary)
                output.Dispose();
        }

        /// <summary>
        /// Opens a new message carrying the certificate's public key, from an account owning one of
        /// its addresses.
        /// </summary>
        public static async void SendPublicKeyByEmail(System.Windows.Forms.IWin32Window owner, Certificate certificate)
        {
            var mail = CreateEmailWithPublicKey(certificate, Program.AccountManager, Program.SecurityManager,
                BrandingUtils.BrandName, new Uri(BrandingUtils.WebHelpUrl).GetLeftPart(UriPartial.Authority));
            if (mail == null)
                return;
            // Control goes back to the caller at this await; the compose form is shown only if one
            // was created.
            var form = await RenriVel.UI.Forms.formSendMail.CreateFromExternalAsync(mail, owner);
            form?.Show();
        }
    }
}
