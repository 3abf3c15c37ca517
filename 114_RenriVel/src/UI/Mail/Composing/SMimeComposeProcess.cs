/*
 * Builds S/MIME protected versions of a mail content and recipient pair. Encryption wraps the
 * content in a separate enveloped CMS part for each To, Cc and Bcc recipient, plus one for the
 * sender. Signing produces either a multipart/signed entity with a detached signature or a single
 * opaque signed-data part. Both paths first copy the part's header stream and then its encoded
 * stream into a buffer, so the whole MIME entity is protected. On failure the error is traced and
 * handed to the silent error reporter. Unless the call is fail-safe, UIInteraction then asks
 * whether to send unprotected, and the answer selects between the original pair and an empty or
 * null result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Mail;
using RenriVel.Streams;
using static RenriVel.Mail.MailComposer;
using RenriVel.UI.Mail;
using RenriVel.Security;
using Microsoft.Extensions.Logging;
using Strings = RenriVel.Resources.UI.Mail;

namespace RenriVel.UI.Mail.Composing
{
    /// <summary>
    /// Provides functions to compose S/MIME messages.
    /// </summary>
    /// <remarks>
    /// Each function is stateless and does not affect the global state of the application at all.
    /// It is safe to use multiple <see cref="SmimeComposeProcess"/> instances in multiple threads.
    /// </remarks>
    public class SmimeComposeProcess
    {
        /// <summary>
        /// Source of the yes/no prompts shown when encryption or signing cannot finish; each answer
        /// decides whether the unprotected original is returned.
        /// </summary>
        private readonly ISmimeComposeProcessUIInteraction UIInteraction;
        /// <summary>
        /// Read only while signing, to find the encryption certificate named by the preset's
        /// thumbprint.
        /// </summary>
        private readonly SecurityManager securityManager;

        /// <summary>
        /// Constructs an instance of the S/MIME message composing class.
        /// </summary>
        /// <param name="UIInteraction">The interface through which UI prompts are triggered.</param>
        /// <param name="securityManager">The security manager instance through which security operations are performed.</param>
        public SmimeComposeProcess(
            ISmimeComposeProcessUIInteraction UIInteraction, SecurityManager securityManager)
        {
            this.UIInteraction = UIInteraction;
            this.securityManager = securityManager;
        }

        /// <summary>
        /// Encrypts the mail recipient pair using the specified encryption method.
        /// </summary>
        /// <param name="senderAddress">The sender address used to look for the certificate used to encrypt the message to itself.</param>
        /// <param name="mailRecipientPair">The mail recipient pair to encrypt with an S/MIME key.</param>
        /// <param name="failSafe">True to return the unencrypted mail rather than stop if encryption fails for any reason,
        /// false to stop if encryption fails for any reason.</param>
        /// <param name="draft">True to omit all recipients and only encrypt to the sender, false to encrypt to all recipients.</param>
        /// <param name="certificates">The certificate collection to use during the encryption process.</param>
        /// <returns>A list of the successfully encrypted mail copies for each recipient.</returns>
        public IEnumerable<ContentRecipientPair> SMimeEncryptContent(
            MailAddress senderAddress, ContentRecipientPair mailRecipientPair,
            bool failSafe, bool draft, Dictionary<string, FoundCertificate> certificates)
        {
            // A null pair yields an empty sequence rather than an exception.
            if (mailRecipientPair is null)
                return Enumerable.Empty<ContentRecipientPair>();

            // Capacity is one sender copy plus one copy per recipient, e.g. 2 To, 1 Cc and 0 Bcc
            // give 4; in draft mode only the sender copy is built, so it is 1.
            var encryptedMailRecipientPairs = new List<ContentRecipientPair>(1 +
                    (draft ? 0 : mailRecipientPair.Recipient.To.Count +
                    mailRecipientPair.Recipient.Cc.Count + mailRecipientPair.Recipient.Bcc.Count));

            var content = mailRecipientPair.Content;
            // One algorithm identifier is shared by every envelope built below.
            var encryptionAlgorithm = new AlgorithmIdentifier(new Oid("2.16.840.1.101.3.4.1.42"));

            // Hold the address and certificate being processed, so the catch block can say which
            // one failed.
            string relatedAddress = null;
            Certificate relatedCertificate = null;
            try
            {
                // Drafts skip all recipients; only the sender's copy is produced.
                if (!draft)
                {
                    foreach (var recipient in mailRecipientPair.Recipient.To)
                    {
                        // Searches for the specific certificate of the recipient to encrypt the message part for them
                        // More secure to have each recipient receive only their part of that message
                        relatedAddress = recipient.Address;
                        // A missing key makes the dictionary indexer throw KeyNotFoundException,
                        // which the CryptographicException catch does not handle. A present key
                        // with a null entry or null certificate reaches the explicit throw below.
                        relatedCertificate = certificates[relatedAddress]?.Certificate;
                        if (relatedCertificate?.X509Certificate is null)
                            throw new CryptographicException($"Certificate for {recipient} was null");

                        // Each recipient's envelope is encrypted to that recipient's certificate
                        // only. A failure here abandons the parts built so far, because the catch
                        // never returns the partial list.
                        var encryptedContent = SMimeCreateEncryptedPart(content, encryptionAlgorithm,
                            relatedCertificate.X509Certificate);
                        // This copy's recipient info lists only this address in To. The two
                        // trailing flags are false, true for recipient copies and true, false for
                        // the sender copy.
                        encryptedMailRecipientPairs.Add(new ContentRecipientPair(encryptedContent,
                            new MailRecipientInfo(new MailAddressCollection(new[] { recipient }),
                                new MailAddressCollection(), new MailAddressCollection(), mailRecipientPair.Recipient.Sender,
                                mailRecipientPair.Recipient.From, false, true)));
                    }

                    foreach (var recipient in mailRecipientPair.Recipient.Cc)
                    {
                        // Searches for the specific certificate of the recipient to encrypt the message part for them
                        // More secure to have each recipient receive only their part of that message
                        relatedAddress = recipient.Address;
                        relatedCertificate = certificates[relatedAddress]?.Certificate;
                        if (relatedCertificate?.X509Certificate is null)
                            throw new CryptographicException($"Certificate for {recipient} was null");

                        var encryptedContent = SMimeCreateEncryptedPart(content, encryptionAlgorithm,
                            relatedCertificate.X509Certificate);
                        // Same per-recipient copy, but the address stays in the Cc field, so the
                        // header field it came from is kept.
                        encryptedMailRecipientPairs.Add(new ContentRecipientPair(encryptedContent,
                                new MailRecipientInfo(new MailAddressCollection(), new MailAddressCollection(new[] { recipient }),
                                    new MailAddressCollection(), mailRecipientPair.Recipient.Sender,
                                    mailRecipientPair.Recipient.From, false, true)));
                    }

                    foreach (var recipient in mailRecipientPair.Recipient.Bcc)
                    {
                        // Searches for the specific certificate of the recipient to encrypt the message part for them
                        // More secure to have each recipient receive only their part of that message
                        relatedAddress = recipient.Address;
                        relatedCertificate = certificates[relatedAddress]?.Certificate;
                        if (relatedCertificate?.X509Certificate is null)
                            throw new CryptographicException($"Certificate for {recipient} was null");

                        var encryptedContent = SMimeCreateEncryptedPart(content, encryptionAlgorithm,
                            relatedCertificate.X509Certificate);
                        // A Bcc recipient's copy lists only that address, in Bcc, with empty To
                        // and Cc.
                        encryptedMailRecipientPairs.Add(new ContentRecipientPair(encryptedContent,
                                new MailRecipientInfo(new MailAddressCollection(), new MailAddressCollection(),
                                    new MailAddressCollection(new[] { recipient }), mailRecipientPair.Recipient.Sender,
                                    mailRecipientPair.Recipient.From, false, true)));
                    }
                }

                // Also encrypt for the senders, that way they can see what they sent
                relatedAddress = mailRecipientPair.Recipient.Sender.Address;
                // The certificate is looked up by the senderAddress argument, while the address
                // reported on failure is the recipient info's Sender.
                relatedCertificate = certificates[senderAddress.Address]?.Certificate;
                if (relatedCertificate?.X509Certificate is null)
                    throw new CryptographicException($"Certificate for {senderAddress.Address} was null");

                var encryptedContentSender = SMimeCreateEncryptedPart(content, encryptionAlgorithm,
                    relatedCertificate.X509Certificate);

                // The sender's copy is added last and keeps the full To, Cc and Bcc lists. For
                // drafts it is the only element returned.
                encryptedMailRecipientPairs.Add(new ContentRecipientPair(encryptedContentSender,
                    new MailRecipientInfo(new MailAddressCollection(mailRecipientPair.Recipient.To),
                        new MailAddressCollection(mailRecipientPair.Recipient.Cc), new MailAddressCollection(mailRecipientPair.Recipient.Bcc),
                        mailRecipientPair.Recipient.Sender, mailRecipientPair.Recipient.From, true, false)));

                // Reached only after every part succeeded, so the tracking values are cleared.
                relatedAddress = null;
                relatedCertificate = null;
            }
            catch (CryptographicException ex)
            {
                Trace.WriteLine(string.Format("Exception during message encryption '{0}'.\ncertificate={1}\nuser={2}",
                    ex.Message, relatedCertificate?.FriendlyIdentification ?? string.Empty, relatedAddress ?? string.Empty));

                // These Data entries carry context to the silent error reporter invoked below.
                ex.Data["Task"] = "Message Encryption";
                ex.Data["Profile"] = string.Empty;
                ex.Data["Certificate"] = relatedCertificate?.FriendlyIdentification ?? string.Empty;
                ex.Data["User"] = relatedAddress ?? string.Empty;

                // The reporter is invoked only if a handler has been assigned.
                RenriVel.Security.Utils.Tracing.SilentErrorReport?.Invoke(ex);

                // When failSafe is true, no prompt is shown and the result is empty.
                if (!failSafe)
                {
                    var relatedUserCertificate = string.Empty;

                    // The related text stays empty when neither an address nor a certificate was
                    // being processed.
                    if (relatedAddress != null || relatedCertificate != null)
                    {
                        relatedUserCertificate = string.Format(
                            Strings.EncryptionMessageErrorRelated,
                            relatedAddress ?? string.Empty,
                            relatedCertificate?.FriendlyIdentification ?? string.Empty);

                        Debug.WriteLine(relatedUserCertificate);
                    }

                    // Yes returns the original unencrypted pair as the single element; no falls
                    // through to an empty result.
                    if (UIInteraction.EncryptionFailedDoYouWantToSendUnencrypted(ex.Message, relatedUserCertificate))
                        return new List<ContentRecipientPair> { mailRecipientPair };
                }

                return Enumerable.Empty<ContentRecipientPair>();
            }

            return encryptedMailRecipientPairs;
        }

        /// <summary>
        /// Serializes the part's headers and encoded body into one buffer and envelopes it for a
        /// single certificate. It then wraps the encoded CMS as a base64 application/pkcs7-mime
        /// attachment named smime.p7m with smime-type enveloped-data.
        /// </summary>
        private IMimePart SMimeCreateEncryptedPart(IMimePart content, AlgorithmIdentifier algorithm,
            X509Certificate2 certificate)
        {
            var envelopeStream = new ScatteredMemoryStream();
            // Headers go first, then the encoded body, so the envelope holds a complete MIME
            // entity.
            content.HeaderStream.CopyStream(envelopeStream);
            content.EncodedStream.CopyStream(envelopeStream);

            var cmsEncrypt = new EnvelopedCms(new ContentInfo(envelopeStream.ToArray()), algorithm);
            // The recipient is identified by issuer and serial number, so the decrypting side must
            // hold the certificate with that pair.
            cmsEncrypt.Encrypt(new CmsRecipient(SubjectIdentifierType.IssuerAndSerialNumber, certificate));
            var cmsPart = new MimePart(cmsEncrypt.Encode())
            {
                MediaType = "application/pkcs7-mime",
                Name = "smime.p7m",
                ContentDisposition = new ContentDisposition("attachment"),
                ContentTransferEncoding = ContentTransferEncoding.Base64
            };
            cmsPart.ContentDisposition.FileName = "smime.p7m";
            cmsPart.ContentType.Parameters["smime-type"] = "enveloped-data";

            return cmsPart;
        }

        /// <summary>
        /// These shared instances are what GetPreferredDigestAlgorithm returns, which lets the
        /// signing fallback compare with ReferenceEquals instead of by value.
        /// </summary>
        private static readonly Oid SHA512Oid = new Oid("2.16.840.1.101.3.4.2.3");
        private static readonly Oid SHA256Oid = new Oid("2.16.840.1.101.3.4.2.1");
        private static readonly Oid SHA1Oid = new Oid("1.3.14.3.2.26");

        /// <summary>
        /// Picks a digest from the signing key's type and size, or returns null when the key cannot
        /// be read. A null result makes SMimeSignContent treat the key algorithm as unsupported.
        /// </summary>
        private Oid? GetPreferredDigestAlgorithm(X509Certificate2 certificate)
        {
            AsymmetricAlgorithm? publicKey;

            try
            {
                // The key getter is chosen by the certificate's public key algorithm OID. On iOS
                // the DSA case is skipped and falls through to PublicKey.Key.
                publicKey = certificate.PublicKey.Oid.Value switch
                {
                    "1.2.840.113549.1.1.1" => certificate.GetRSAPublicKey(),
                    "1.2.840.10040.4.1" when !OperatingSystem.IsIOS() => certificate.GetDSAPublicKey(),
                    "1.2.840.10045.2.1" => certificate.GetECDsaPublicKey(),
                    _ => certificate.PublicKey.Key,
                };
            }
            catch (Exception ex) when (ex is NotSupportedException or CryptographicException)
            {
                // An unreadable or unsupported key gives null instead of propagating the
                // exception.
                return null;
            }
            if (publicKey is RSA rsaPublicKey)
            {
                // RSA 4096 gives SHA-512, RSA 2048 or 3072 gives SHA-256, and RSA 1024 or smaller
                // gives SHA-1.
                if (rsaPublicKey.KeySize > 3072) return SHA512Oid;
                else if (rsaPublicKey.KeySize > 1024) return SHA256Oid;
                else return SHA1Oid;
            }
            else if (publicKey is DSA dsaPublicKey)
            {
                // DSA keys of 512 bits or more get SHA-256; smaller ones get SHA-1.
                if (dsaPublicKey.KeySize >= 512) return SHA256Oid;
                else return SHA1Oid;
            }
            else if (publicKey is ECDsa ecdsaPublicKey)
            {
                // ECDsa P-384 or P-521 get SHA-512, while P-256 gets SHA-256.
                if (ecdsaPublicKey.KeySize >= 384) return SHA512Oid;
                else return SHA256Oid;
            }

            // Any other key object, including a null one from the getters, defaults to SHA-256.
            return SHA256Oid;
        }

        /// <summary>
        /// Signs the mail recipient pair using the specified signing method.
        /// </summary>
        /// <param name="signingCertificate">The signing certificate to sign the content with.</param>
        /// <param name="multipart">True to multipart the signature so it can be read by certain clients, false otherwise.</param>
        /// <param name="mailRecipientPair">The mail recipient pair to sign.</param>
        /// <param name="failSafe">True to return the unsigned mail rather than stop if encryption fails for any reason,
        /// false to stop if encryption fails for any reason.</param>
        /// <param name="draft">Unused.</param>
        /// <param name="senderAddress">Unused.</param>
        /// <param name="preset">The signing and encryption presets to use for this operation.</param>
        /// <returns>The signed mail copies for each recipient.</returns>
        public ContentRecipientPair? SMimeSignContent(
            Certificate signingCertificate, bool multipart, ContentRecipientPair mailRecipientPair,
            bool failSafe, bool draft, MailAddress senderAddress, SigningEncryptionPreset preset)
        {
            if (mailRecipientPair is null)
                return null;

            // A missing X509 certificate and a missing private key are handled the same way, since
            // neither can sign.
            if (signingCertificate.X509Certificate?.HasPrivateKey is not true)
            {
                Trace.WriteLine(string.Format("Signing certificate has no private key.\ncertificate={0} \nIsReferenced={1}",
                    signingCertificate is null ? string.Empty : signingCertificate.FriendlyIdentification,
                    signingCertificate?.IsReferenced));

                // In fail-safe mode, or when the user declines, null is returned and nothing is
                // sent.
                if (!failSafe && UIInteraction.NoPrivateKeyForSigningWantToSendUnsigned(signingCertificate.FriendlyIdentification))
                    return mailRecipientPair;
                else
                    return null;
            }

            // The X509Certificate was already shown non-null above, so null here comes only from
            // an unreadable or unsupported key.
            var digestAlgorithmOid = signingCertificate.X509Certificate is not null
                ? GetPreferredDigestAlgorithm(signingCertificate.X509Certificate)
                : null;
            if (digestAlgorithmOid is null)
            {
                // Fail-safe mode returns null without prompting; otherwise the user may choose to
                // send unsigned.
                if (failSafe)
                    return null;
                else if (UIInteraction.SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned(signingCertificate.FriendlyIdentification))
                    return mailRecipientPair;
                else
                    return null;
            }

            // Declared outside the try blocks so that either the first attempt or the fallback can
            // assign them.
            SignedCms? cms = null;
            CmsSigner? cmsSigner = null;

            try
            {
                try
                {
                    cms = SignCms(digestAlgorithmOid, out cmsSigner);
                }
                catch (CryptographicException ex)
                {
                    // For this specific HRESULT the signature is retried once with SHA-1, unless
                    // SHA-1 was already used. Any other error, or a failure of the retry, goes to
                    // the outer catch.
                    if (Marshal.GetHRForException(ex) == unchecked((int)0xC0000225) &&
                        !ReferenceEquals(digestAlgorithmOid, SHA1Oid))
                        cms = SignCms(SHA1Oid, out cmsSigner);
                    else
                        throw;
                }
            }
            catch (CryptographicException ex)
            {
                Trace.WriteLine(string.Format("Exception during signature computation '{0}'.\ncertificate={1}",
                    ex.Message, signingCertificate is null ? string.Empty : signingCertificate.FriendlyIdentification));

                var hr = (uint)Marshal.GetHRForException(ex);
                // These three HRESULTs skip the silent error report, but the user prompt below
                // still runs for them.
                if (hr != 0x800704C7 && hr != 0x80090022 && hr != 0x8010006E)
                {
                    ex.Data["Task"] = "Signature Computation";
                    ex.Data["Certificate"] = signingCertificate is null ? string.Empty : signingCertificate.FriendlyIdentification;

                    RenriVel.Security.Utils.Tracing.SilentErrorReport?.Invoke(ex);
                }

                // The prompt text appends the HRESULT in lowercase hex to the exception message.
                if (!failSafe && UIInteraction.SigningFailedWantToSendUnsigned(ex.Message + " (0x" + hr.ToString("x") + ")"))
                    return mailRecipientPair;
                else
                    return null;
            }

            // cms is set here, because every failed attempt either returned or rethrew.
            var cmsPart = new MimePart(cms.Encode());
            // Multipart mode uses a detached signature beside the readable content. Otherwise the
            // content is embedded in an opaque signed-data part.
            if (multipart)
            {
                cmsPart.MediaType = "application/pkcs7-signature";
                cmsPart.Name = "smime.p7s";
                cmsPart.ContentDisposition = new ContentDisposition("attachment");
                cmsPart.ContentDisposition.FileName = "smime.p7s";
                cmsPart.ContentTransferEncoding = ContentTransferEncoding.Base64;

                // The parent has an empty body of its own; its content is the two subparts added
                // below.
                var parentPart = new MimePart(Stream.Null)
                {
                    ContentTransferEncoding = ContentTransferEncoding.SevenBit,
                    MediaType = "multipart/signed"
                };

                parentPart.ContentType.Parameters.Add("protocol", "application/pkcs7-signature");

                // micalg is set from the digest actually used, so a SHA-1 fallback is labelled
                // sha1. A digest not listed leaves micalg unset.
                switch (cmsSigner.DigestAlgorithm.Value)
                {
                    case "1.2.840.113549.2.5":
                        parentPart.ContentType.Parameters.Add("micalg", "md5");
                        break;
                    case "1.3.14.3.2.26":
                        parentPart.ContentType.Parameters.Add("micalg", "sha1");
                        break;
                    case "2.16.840.1.101.3.4.2.1":
                        parentPart.ContentType.Parameters.Add("micalg", "sha-256");
                        break;
                    case "2.16.840.1.101.3.4.2.3":
                        parentPart.ContentType.Parameters.Add("micalg", "sha-512");
                        break;
                }

                // The content comes first and the signature second. The content part is the same
                // object whose bytes were signed, so it must not change after this point.
                parentPart.Subparts.Add(mailRecipientPair.Content);
                parentPart.Subparts.Add(cmsPart);

                return new ContentRecipientPair(parentPart, mailRecipientPair.Recipient.Copy());
            }
            else
            {
                cmsPart.MediaType = "application/pkcs7-mime";
                cmsPart.Name = "smime.p7m";
                cmsPart.ContentDisposition = new ContentDisposition("attachment");
                cmsPart.ContentDisposition.FileName = "smime.p7m";
                cmsPart.ContentTransferEncoding = ContentTransferEncoding.Base64;
                cmsPart.ContentType.Parameters["smime-type"] = "signed-data";

                // The recipient info is copied, so the returned pair does not share it with the
                // input.
                return new ContentRecipientPair(cmsPart, mailRecipientPair.Recipient.Copy());
            }

            // Builds and computes the CMS over the serialized content. It uses the enclosing
            // method's pair, certificate, preset and failSafe, and returns the configured signer
            // for the micalg lookup.
            SignedCms SignCms(Oid digestAlgorithmOid, out CmsSigner cmsSigner)
            {
                var envelopeStream = new ScatteredMemoryStream();
                mailRecipientPair!.Content.HeaderStream.CopyStream(envelopeStream);
                mailRecipientPair.Content.EncodedStream.CopyStream(envelopeStream);

                // The second argument is the detached flag, so multipart mode leaves the content
                // out of the CMS.
                var cms = new SignedCms(new ContentInfo(envelopeStream.ToArray()), multipart);

                cmsSigner = new CmsSigner(signingCertificate.X509Certificate!);
                // ExcludeRoot embeds the signer's chain without its root; None embeds no chain
                // certificates.
                if (preset.IncludeCertificates)
                    cmsSigner.IncludeOption = X509IncludeOption.ExcludeRoot;
                else
                    cmsSigner.IncludeOption = X509IncludeOption.None;

                cmsSigner.DigestAlgorithm = digestAlgorithmOid;
                cmsSigner.SignerIdentifierType = SubjectIdentifierType.IssuerAndSerialNumber;

                // The signing time is added as a signed attribute, so it is covered by the
                // signature.
                var signingTime = new Pkcs9SigningTime(DateTime.Now);
                cmsSigner.SignedAttributes.Add(signingTime);

                // The extra encryption certificate is added only when the preset names one and the
                // security manager finds a valid encryption certificate for it. It must also have
                // an X509 certificate and differ from the signing certificate.
                if (preset.HasSmimeEncryptionCertificateThumbprint &&
                    securityManager.TryFindValidCertificateByThumbprint(preset.SmimeEncryptionCertificateThumbprint,
                        CertificateValidationOptions.FastValidation, CertificateUseIntent.Encryption, true, DateTime.UtcNow,
                        out Certificate? encryptionCertificate) &&
                    encryptionCertificate.X509Certificate is not null && !signingCertificate.Equals(encryptionCertificate))
                {
                    try
                    {
                        // A FormatException while building the attribute skips only the attribute;
                        // the certificate is still added below.
                        var encryptionKeyBlock = new ASN1EncryptionKeyPreference(encryptionCertificate);
                        var encodedCompatibilityAttribute = new AsnEncodedData(
                            new Oid("1.2.840.113549.1.9.16.2.11"), encryptionKeyBlock.RawData);
                        cmsSigner.SignedAttributes.Add(encodedCompatibilityAttribute);
                    }
                    catch (FormatException)
                    {
                    }

                    cmsSigner.Certificates.Add(encryptionCertificate.X509Certificate);
                }

                // failSafe is passed as ComputeSignature's silent flag, so fail-safe signing does
                // not prompt, for example for a key PIN.
                cms.ComputeSignature(cmsSigner, failSafe);
                return cms;
            }
        }
    }
}
