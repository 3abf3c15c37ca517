/*
 * Creates and reads OpenPGP messages with BouncyCastle: cleartext and detached signatures,
 * encryption, combined sign-and-encrypt, decryption with signature and integrity checks,
 * verification of clear-signed text, and key ring generation. Certificates are found through
 * SecurityManager by key id. Private keys are unlocked by a retry loop that asks the passphrase
 * callback and reports each attempt through PassphraseValidated. Text input is converted to UTF-8
 * and, where needed, rewritten to CRLF line endings by background pipe tasks, whose output streams
 * the signing and verification loops then read. Hash and cipher choices come from the
 * certificate's self-signature preferences, with SHA-256 and AES-256 as fallbacks.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipelines;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenriVel.Mail;
using RenriVel.Storage.Certificate;
using RenriVel.Streams;
using RenriVel.Utils.Buffers;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Bcpg.Sig;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using BcpgArmoredInputStream = Org.BouncyCastle.Bcpg.ArmoredInputStream;
using CryptographicException = System.Security.Cryptography.CryptographicException;

namespace RenriVel.Security
{
    public class PGPEncryptor
    {
        /// <summary>
        /// Used when no self-signature preference list on the certificate contains a hash that maps
        /// to PGPSignHashAlgorithm, including when the certificate has no master key.
        /// </summary>
        internal const PGPSignHashAlgorithm DefaultSigningHashAlgorithm = PGPSignHashAlgorithm.SHA256;
        /// <summary>
        /// Used when no self-signature preference list on the certificate contains a cipher that
        /// maps to PGPEncryptSymmetricAlgorithm.
        /// </summary>
        internal const PGPEncryptSymmetricAlgorithm DefaultEncryptionAlgorithm = PGPEncryptSymmetricAlgorithm.Aes256;

        /// <summary>
        /// Raised after each unlock attempt, only when there are subscribers. Cancel set to true
        /// with an empty Passphrase means the attempt failed. Cancel set to false means the key was
        /// extracted, and the event then carries the passphrase that worked.
        /// </summary>
        public event EventHandler<PassphraseEventArgs>? PassphraseValidated;

        private readonly SecurityManager securityManager;
        /// <summary>
        /// When this is null, GetPassphrase throws NoPassphraseException, so every operation that
        /// needs a private key fails before it produces any output.
        /// </summary>
        private Func<PassphraseEventArgs, Task>? passphraseCallback;


        /// <summary>
        /// Both dependencies are stored as given. Certificate lookups go through securityManager,
        /// and passphrase prompts go through the callback.
        /// </summary>
        public PGPEncryptor(SecurityManager securityManager, Func<PassphraseEventArgs, Task>? passphraseCallback)
        {
            this.securityManager = securityManager;
            this.passphraseCallback = passphraseCallback;
        }


        /// <summary>
        /// The text is converted to UTF-8 and canonicalized with trailing spaces and tabs removed
        /// before it is hashed. The data is always embedded, so the result is a cleartext-signed
        /// armored message with a canonical-text signature.
        /// </summary>
        public Task<Stream> SignTextMessage(Stream message, string? charset, Certificate signCertificate, MailAddress signerAddress)
        {
            Stream messageUtf8 = EnsureUTF8(message, charset);
            Stream? messageCanonical = MakeTextStreamCanonical(messageUtf8, true);
            return SignMessageInternal(messageCanonical, signCertificate, signerAddress, true, true);
        }

        /// <summary>
        /// With includeData false, the output holds only the armored signature block, which is a
        /// detached signature. With true, the bytes are written unchanged inside the cleartext
        /// framing.
        /// </summary>
        public Task<Stream> SignBinaryMessage(Stream data, Certificate signCertificate, MailAddress signerAddress, bool includeData)
        {
            return SignMessageInternal(data, signCertificate, signerAddress, includeData, false);
        }

        /// <summary>
        /// Signature creation runs in four steps: choose the hash from the signing certificate's
        /// preferences, unlock the secret signing key, hash the data while optionally copying it
        /// into the cleartext section, then append the armored signature. The returned
        /// ScatteredMemoryStream is rewound to position 0.
        /// </summary>
        private async Task<Stream> SignMessageInternal(Stream data, Certificate signCertificate, MailAddress signerAddress, bool includeData, bool textDocument)
        {
            PGPSignHashAlgorithm hashAlorithmPref = GetPreferredSigningHashAlgorithm(signCertificate);
            HashAlgorithmTag hashAlgorithm = hashAlorithmPref.ToBcpg();

            // This fails before any passphrase prompt when the certificate has no usable signing
            // key.
            if (!signCertificate.TryGetPgpSecretSigningKey(out PgpSecretKey? signingKey, out CertificateRejectReason signingKeyReason))
                throw new CryptographicException("No valid signing key for certificate " + signCertificate.FriendlyIdentification);


            PgpPrivateKey? privateKey;
            // The loop ends only when extraction succeeds or GetPassphrase throws, either because
            // there is no callback or because the callback set Cancel. A null or wrong passphrase
            // is reported as failed, and the callback is asked again.
            while (true)
            {
                string? passphrase = await GetPassphrase(signingKey.KeyId, signCertificate);
                if (passphrase == null)
                {
                    ValidatePassphrase(signingKey.KeyId, signCertificate, "", false);
                    continue;
                }

                try
                {
                    // ExtractPrivateKeyUtf8 throws for a wrong passphrase, which moves control to
                    // the catch block. The UTF-8 variant matches the UTF-8 passphrase encoding
                    // that GenerateKeyPair uses when it creates keys.
                    privateKey = signingKey.ExtractPrivateKeyUtf8(passphrase.ToCharArray());
                    ValidatePassphrase(signingKey.KeyId, signCertificate, passphrase, true);
                    break;
                }
                catch (Exception)
                {
                    ValidatePassphrase(signingKey.KeyId, signCertificate, "", false);
                }
            }


            if (privateKey == null)
                throw new CryptographicException("No valid signing key for certificate " + signCertificate.FriendlyIdentification);

            PgpSignatureGenerator signatureGenerator = new PgpSignatureGenerator(signingKey.PublicKey.Algorithm, hashAlgorithm);
            // The signature type must match how the bytes were prepared. Text callers pass
            // already-canonicalized CRLF data and get a canonical-text signature, while binary
            // data is signed byte for byte.
            signatureGenerator.InitSign(textDocument ? PgpSignature.CanonicalTextDocument : PgpSignature.BinaryDocument, privateKey);

            // GetSignerId returns a non-null value in the end, because its last fallback is the
            // signer's bare address.
            string? signingKeyUserId = GetSignerId(signCertificate, signerAddress, signingKey);

            PgpSignatureSubpacketGenerator signatureSubpacketGenerator = new PgpSignatureSubpacketGenerator();
            // The signer user id goes into the hashed subpackets, so the signature covers it. The
            // first argument marks the subpacket as non-critical.
            signatureSubpacketGenerator.AddSignerUserId(false, signingKeyUserId);
            signatureGenerator.SetHashedSubpackets(signatureSubpacketGenerator.Generate());

            // The layers are stacked as packet writer, then armor with CRLF line endings, then
            // in-memory output. The signature packet later goes through bcpgos and so ends up
            // inside the armor.
            ScatteredMemoryStream outputStream = new ScatteredMemoryStream();
            CrLfArmoredOutputStream aos = new CrLfArmoredOutputStream(outputStream);
            BcpgOutputStream bcpgos = new BcpgOutputStream(aos);

            // The pooled buffer goes back to the pool only when the method completes normally.
            byte[] buffer = ArrayPool<byte>.Shared.Rent(4096);

            if (includeData)
            {
                // BeginClearText switches the armor stream to cleartext mode and names the hash in
                // the header. The bytes written next appear as readable text ahead of the
                // signature block.
                aos.BeginClearText(hashAlgorithm);

                while (true)
                {
                    int read = data.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        break;
                    // The same chunk is hashed and shown, so the signed content equals the
                    // displayed text.
                    signatureGenerator.Update(buffer, 0, read);
                    aos.Write(buffer, 0, read);
                }

                // This CRLF is written to the armor but not fed to the signature generator. A
                // verifier must therefore drop exactly one trailing line ending, which
                // DecodeSignedOnlyMessage does.
                aos.WriteByte((byte)'\r');
                aos.WriteByte((byte)'\n');
                aos.EndClearText();
            }
            else
            {
                // In detached mode the data is only hashed, and nothing but the signature reaches
                // the output.
                while (true)
                {
                    int read = data.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        break;
                    signatureGenerator.Update(buffer, 0, read);
                }
            }


            // In cleartext mode the signature follows the text as an armored signature block.
            // Otherwise it is the only content.
            signatureGenerator.Generate().Encode(bcpgos);

            // The armor is flushed, then the packet writer and the armor are closed, so the armor
            // trailer is written before the output is rewound and returned.
            aos.Flush();
            bcpgos.Close();
            aos.Close();

            outputStream.Position = 0;
            ArrayPool<byte>.Shared.Return(buffer);
            return outputStream;
        }

        /// <summary>
        /// Only the charset is normalized to UTF-8. Line endings are left as they are, and the
        /// bytes are encrypted as a binary literal.
        /// </summary>
        public Stream EncryptTextMessage(Stream message, string? charset, Certificate encryptionCertificate)
        {
            Stream messageUtf8 = EnsureUTF8(message, charset);
            return EncryptMessage(messageUtf8, encryptionCertificate);
        }

        /// <summary>
        /// The packets are nested as literal data inside ZIP compression, inside public-key
        /// encryption, inside CRLF armor. The cipher comes from the recipient's preferences, and
        /// the true flag asks BouncyCastle for an integrity-protected packet, which DecryptMessage
        /// later checks.
        /// </summary>
        public Stream EncryptMessage(Stream inputStream, Certificate encryptionCertificate)
        {
            PGPEncryptSymmetricAlgorithm symmetricAlgorithmPref = GetPreferredEncryptionAlgorithm(encryptionCertificate);

            // The boolean result is ignored, and a null key is what signals failure.
            encryptionCertificate.TryGetPgpPublicEncryptionKey(out PgpPublicKey? encryptionKey, out CertificateRejectReason reason);
            if (encryptionKey == null)
                throw new CryptographicException("No valid encryption key for certificate " + encryptionCertificate.FriendlyIdentification);

            ScatteredMemoryStream outputStream = new ScatteredMemoryStream();
            PgpEncryptedDataGenerator encryptedDataGenerator = new PgpEncryptedDataGenerator(symmetricAlgorithmPref.ToBcpg(), true, new SecureRandom());
            PgpCompressedDataGenerator compressedDataGenerator = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip);
            PgpLiteralDataGenerator literalDataGenerator = new PgpLiteralDataGenerator();

            // There is a single recipient, so the session key is encrypted only to this
            // certificate's encryption key.
            encryptedDataGenerator.AddMethod(encryptionKey);

            using ArrayPoolExtensions.RefDisposable<byte> encryptBufferRef = ArrayPool<byte>.Shared.RefRent(4096, out byte[] encryptBuffer);
            using ArrayPoolExtensions.RefDisposable<byte> literalDataBufferRef = ArrayPool<byte>.Shared.RefRent(4096, out byte[] literalDataBuffer);

            // The nested using blocks dispose innermost first: literal, then compressed, then
            // encrypted, then armor. Each packet is therefore finished before its container.
            // Passing buffers to Open makes BouncyCastle write partial-length packets, so the
            // input length need not be known in advance.
            using (CrLfArmoredOutputStream armoredOutputStream = new CrLfArmoredOutputStream(outputStream))
            using (Stream encryptedStream = encryptedDataGenerator.Open(armoredOutputStream, encryptBuffer))
            using (Stream compressedStream = compressedDataGenerator.Open(encryptedStream))
            using (Stream literalDataStream = literalDataGenerator.Open(compressedStream, PgpLiteralData.Binary, "_CONSOLE", DateTime.UtcNow, literalDataBuffer))
            {
                // The whole input is copied in chunks of up to 64 KiB. The pooled buffers from the
                // using declarations are released only when the method returns, after these
                // streams are closed.
                inputStream.CopyTo(literalDataStream, 65536);
            }

            outputStream.Position = 0;
            return outputStream;
        }


        /// <summary>
        /// Only charset conversion happens here. Unlike SignTextMessage, no canonicalizing stream
        /// is inserted before the data is hashed and encrypted.
        /// </summary>
        public Task<Stream> EncryptAndSignTextMessage(Stream message, string? charset,
            Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress)
        {
            Stream messageUtf8 = EnsureUTF8(message, charset);
            return EncryptAndSignMessageInternal(messageUtf8, encryptionCertificate, signCertificate, signerAddress, true);
        }

        public Task<Stream> EncryptAndSignBinaryMessage(Stream data,
            Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress)
        {
            return EncryptAndSignMessageInternal(data, encryptionCertificate, signCertificate, signerAddress, false);
        }

        /// <summary>
        /// Produces one encrypted packet whose compressed body holds a one-pass signature header,
        /// the literal data, and the final signature, which is the order DecryptMessage reads back.
        /// The encryption key is checked before the signing key, so a missing encryption key fails
        /// without a passphrase prompt. Unlocking uses the same retry loop as SignMessageInternal.
        /// </summary>
        private async Task<Stream> EncryptAndSignMessageInternal(Stream data, 
            Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress, bool textDocument)
        {
            PGPEncryptSymmetricAlgorithm symmetricAlgorithmPref = GetPreferredEncryptionAlgorithm(encryptionCertificate);
            // The two preferences come from different certificates: the cipher from the
            // recipient's and the hash from the signer's.
            PGPSignHashAlgorithm hashAlgorithmPref = GetPreferredSigningHashAlgorithm(signCertificate);


            encryptionCertificate.TryGetPgpPublicEncryptionKey(out PgpPublicKey? encryptionKey, out CertificateRejectReason reason);
            if (encryptionKey == null)
                throw new CryptographicException("No valid encryption key for certificate " + encryptionCertificate.FriendlyIdentification);


            // Reuses the reason variable from the encryption lookup, and its value is not read
            // afterwards.
            if (!signCertificate.TryGetPgpSecretSigningKey(out PgpSecretKey? signingKey, out reason))
                throw new CryptographicException("No valid signing key for certificate " + signCertificate.FriendlyIdentification);


            PgpPrivateKey? privateKey;
            while (true)
            {
                string? passphrase = await GetPassphrase(signingKey.KeyId, signCertificate);
                if (passphrase == null)
                {
                    ValidatePassphrase(signingKey.KeyId, signCertificate, "", false);
                    continue;
                }

                try
                {
                    privateKey = signingKey.ExtractPrivateKeyUtf8(passphrase.ToCharArray());
                    ValidatePassphrase(signingKey.KeyId, signCertificate, passphrase, true);
                    break;
                }
                catch (Exception)
                {
                    ValidatePassphrase(signingKey.KeyId, signCertificate, "", false);
                }
            }


            PgpSignatureGenerator signatureGenerator = new PgpSignatureGenerator(signingKey.PublicKey.Algorithm, hashAlgorithmPref.ToBcpg());
            // Unlike SignMessageInternal, there is no null check on privateKey here. The loop
            // above exits only after a successful extraction.
            signatureGenerator.InitSign(textDocument ? PgpSignature.CanonicalTextDocument : PgpSignature.BinaryDocument, privateKey);

            string? signingKeyUserId = GetSignerId(signCertificate, signerAddress, signingKey);

            PgpSignatureSubpacketGenerator signatureSubpacketGenerator = new PgpSignatureSubpacketGenerator();
            signatureSubpacketGenerator.AddSignerUserId(false, signingKeyUserId);
            signatureGenerator.SetHashedSubpackets(signatureSubpacketGenerator.Generate());

            PgpCompressedDataGenerator compressedDataGenerator = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip);
            PgpLiteralDataGenerator literalDataGenerator = new PgpLiteralDataGenerator();
            PgpEncryptedDataGenerator encryptedDataGenerator = new PgpEncryptedDataGenerator(symmetricAlgorithmPref.ToBcpg(), true, new SecureRandom());
            encryptedDataGenerator.AddMethod(encryptionKey);


            // Three pooled buffers are used, for encryption chunking, literal chunking and
            // reading. They are returned only after the using block completes without an
            // exception.
            byte[] encryptBuffer = ArrayPool<byte>.Shared.Rent(4096);
            byte[] literalDataBuffer = ArrayPool<byte>.Shared.Rent(4096);
            byte[] dataBuffer = ArrayPool<byte>.Shared.Rent(4096);


            ScatteredMemoryStream outputStream = new ScatteredMemoryStream();

            using (CrLfArmoredOutputStream armoredOutputStream = new CrLfArmoredOutputStream(outputStream))
#pragma warning disable 8625
            using (Stream encryptedStream = encryptedDataGenerator.Open(armoredOutputStream, encryptBuffer))
            using (Stream compressedStream = compressedDataGenerator.Open(encryptedStream))
            {
                // The one-pass header goes before the literal data, so a reader can hash the
                // content while reading it and check it against the signature that follows. The
                // false argument means the header is not nested.
                signatureGenerator.GenerateOnePassVersion(false).Encode(compressedStream);

                // PgpLiteralData.Console is used as the file name, and the data is marked binary
                // whatever the textDocument flag is.
                using (Stream literalDataStream = literalDataGenerator.Open(compressedStream, PgpLiteralData.Binary, PgpLiteralData.Console, DateTime.UtcNow, literalDataBuffer))
                {
                    while (true)
                    {
                        int read = data.Read(dataBuffer, 0, dataBuffer.Length);
                        if (read <= 0)
                            break;

                        // Each chunk is hashed and written, so the signature covers exactly the
                        // literal content.
                        signatureGenerator.Update(dataBuffer, 0, read);
                        literalDataStream.Write(dataBuffer, 0, read);
                    }
                }

                // The signature is written after the literal stream has closed but inside the
                // compressed stream, so it is encrypted together with the data.
                signatureGenerator.Generate().Encode(compressedStream);
#pragma warning restore 8625
            }

            ArrayPool<byte>.Shared.Return(encryptBuffer);
            ArrayPool<byte>.Shared.Return(literalDataBuffer);
            ArrayPool<byte>.Shared.Return(dataBuffer);

            outputStream.Position = 0;
            return outputStream;
        }

        /// <summary>
        /// Scans the preference vectors in the order GetPreferredAlgorithmSubpackets yields them.
        /// It returns the first listed hash that TryFromBcpg can map. Vectors without a hash list
        /// are skipped, as are ids with no enum counterpart. For example, if the newest user-id
        /// self-signature lists an unmappable id first and a mappable one second, the second is
        /// returned.
        /// </summary>
        public static PGPSignHashAlgorithm GetPreferredSigningHashAlgorithm(Certificate certificate)
        {
            foreach (PgpSignatureSubpacketVector? subpackets in GetPreferredAlgorithmSubpackets(certificate))
            {
                int[]? algorithms = subpackets.GetPreferredHashAlgorithms();
                if (algorithms != null)
                {
                    foreach (int algorithm in algorithms)
                        if (((HashAlgorithmTag) algorithm).TryFromBcpg(out PGPSignHashAlgorithm hashAlgorithm))
                            return hashAlgorithm;
                }
            }

            return DefaultSigningHashAlgorithm;
        }

        /// <summary>
        /// Works the same way as GetPreferredSigningHashAlgorithm, but reads the
        /// symmetric-algorithm list and maps it with TryFromBcpg. It returns AES-256 when nothing
        /// maps.
        /// </summary>
        public static PGPEncryptSymmetricAlgorithm GetPreferredEncryptionAlgorithm(Certificate certificate)
        {
            foreach (PgpSignatureSubpacketVector? subpackets in GetPreferredAlgorithmSubpackets(certificate))
            {
                int[]? algorithms = subpackets.GetPreferredSymmetricAlgorithms();
                if (algorithms != null)
                {
                    foreach (int algorithm in algorithms)
                        if (((SymmetricKeyAlgorithmTag) algorithm).TryFromBcpg(out PGPEncryptSymmetricAlgorithm symmetricAlgorithm))
                            return symmetricAlgorithm;
                }
            }

            return DefaultEncryptionAlgorithm;
        }

        /// <summary>
        /// Gets an ordered list of subpackets that contain preferred algorithm information from valid self-signatures in the most authentic order.
        /// </summary>
        /// <param name="certificate">The certificate containing the algorithm information.</param>
        /// <returns>An ordered list of subpackets that contain preferred algorithm information.</returns>
        private static IEnumerable<PgpSignatureSubpacketVector> GetPreferredAlgorithmSubpackets(Certificate certificate)
        {
            // Only the master key's signatures are consulted. When there is no master key, or no
            // key list at all, nothing is yielded and callers use their defaults.
            PgpPublicKey? masterKey = certificate.PgpPublicKeyList?.FirstOrDefault(key => key.IsMasterKey);
            if (masterKey == null)
                yield break;

            // 1st: Self-signature for UserId
            foreach (string userId in masterKey.GetUserIds().Cast<string>())
            {
                // For each user id, self-signatures are yielded newest first, so a later
                // preference update wins over an earlier one.
                foreach (PgpSignatureSubpacketVector subpackets in GetSelfSignatureSubpackets(masterKey.GetSignaturesForId(userId), masterKey.KeyId))
                    yield return subpackets;
            }

            // 2nd: Direct self-signature over the key
            foreach (int signatureType in MasterKeyCertificationTypes)
            {
                // Direct signatures are then checked type by type, in the array's order starting
                // with 19, and only after all user-id signatures.
                foreach (PgpSignatureSubpacketVector subpackets in GetSelfSignatureSubpackets(masterKey.GetSignaturesOfType(signatureType), masterKey.KeyId))
                    yield return subpackets;
            }
        }


        /// <summary>
        /// This is the order in which the master key's signature types are checked for preference
        /// subpackets in the second pass.
        /// </summary>
        private static readonly int[] MasterKeyCertificationTypes = {19, 18, 17, 16};

        /// <summary>
        /// Sorts newest first by creation time and keeps only signatures made by keyId, which are
        /// self-signatures. Signatures without a hashed subpacket area are skipped, so preferences
        /// stored only in unhashed areas are never used.
        /// </summary>
        private static IEnumerable<PgpSignatureSubpacketVector> GetSelfSignatureSubpackets(IEnumerable<PgpSignature> signatures, long keyId)
        {
            foreach (PgpSignature signature in signatures.OrderByDescending(s => s.CreationTime))
            {
                if (signature.KeyId != keyId)
                    continue;

                PgpSignatureSubpacketVector? subpackets = signature.GetHashedSubPackets();
                if (subpackets != null)
                    yield return subpackets;
            }
        }

        /// <summary>
        /// Decrypts a PGP message.
        /// </summary>
        /// <param name="encMessage">Source PGP message.</param>
        /// <param name="effectiveDateUtc">The effective date/time (in UTC) on which the action is being performed.</param>
        /// <param name="originatorAddress">Email address of the sender.</param>
        public async Task<PGPDecodedMessage> DecryptMessage(string encMessage, DateTime effectiveDateUtc, MailAddress originatorAddress)
        {
            // Failures are reported through flags on the result instead of exceptions. Message
            // holds the decrypted text only when it passes the signature and integrity rules
            // below; otherwise it falls back to the original encMessage. Only
            // NoPassphraseException propagates to the caller.
            PGPDecodedMessage decodedMessage = new PGPDecodedMessage();
            ScatteredMemoryStream? messageContent = null;

            decodedMessage.IsEncrypted = true;

            try
            {
                // The string is encoded to UTF-8 into a seekable stream. GetDecoderStream inspects
                // the leading bytes to choose between armored and binary input.
                using (Stream inputStream = StringAsSeekableStream(encMessage, Encoding.UTF8))
                {
                    Stream inputDecoderStream = PgpUtilities.GetDecoderStream(inputStream);
                    Encoding textEncoding = Encoding.UTF8;

                    // A Charset armor header, when present, decides how the decrypted bytes become
                    // text. Otherwise, or when the header's charset cannot be resolved, UTF-8 is
                    // used.
                    if (inputDecoderStream is BcpgArmoredInputStream armoredStream)
                        textEncoding = GetEncodingFromHeader(armoredStream) ?? Encoding.UTF8;

                    PgpObjectFactory pgpF = new PgpObjectFactory(inputDecoderStream);
                    
                    // The first object may be some other leading packet, so one more object is
                    // tried. If that is not an encrypted-data list either, the FormatException
                    // below is caught and the result is marked as badly formatted.
                    if (pgpF.NextPgpObject() is not PgpEncryptedDataList enc)
                        enc = pgpF.NextPgpObject() as PgpEncryptedDataList;

                    if (enc == null)
                        throw new FormatException(RenriVel.Resources.Security_base.UnexpectedPgpMessageStructure + " #1");


                    PgpPublicKeyEncryptedData? pubKeyData = null;
                    PgpPrivateKey? privateKey = null;
                    PgpSecretKey? pgpSecKey = null;
                    Certificate? certificate = null;

                    // Recipient entries are tried in order, and the first one whose secret key
                    // exists in the store and unlocks is used. EncryptionKeyId ends up holding the
                    // id of the last entry examined.
                    foreach (PgpPublicKeyEncryptedData pked in enc.GetEncryptedDataObjects())
                    {
                        pubKeyData = pked;

                        if (pubKeyData == null)
                            throw new FormatException(RenriVel.Resources.Security_base.UnexpectedPgpMessageStructure + " #2");

                        // The format counts as valid as soon as one recipient entry is read, even
                        // when no matching key is found.
                        decodedMessage.IsMessageFormatOk = true;
                        decodedMessage.EncryptionKeyId = pubKeyData.KeyId.ToString("X");

                        (privateKey, pgpSecKey, certificate) = await GetPrivateKeyWithId(pubKeyData.KeyId);
                        // GetPrivateKeyWithId may prompt for a passphrase. Its
                        // NoPassphraseException passes through the catch block below unchanged.
                        if (privateKey != null)
                            break;
                    }

                    // When no recipient key can be unlocked, the result reports the key as
                    // unavailable and returns the original armored text.
                    if (privateKey == null || pgpSecKey == null || pubKeyData == null || certificate == null)
                    {
                        decodedMessage.IsEncryptionKeyAvailable = false;
                        decodedMessage.Message = encMessage;
                        return decodedMessage;
                    }


                    decodedMessage.IsEncryptionKeyAvailable = true;
                    // This is set unconditionally, because reaching this point means the key was
                    // extracted with a passphrase.
                    decodedMessage.IsEncryptionKeyPasswordOk = true;
                    decodedMessage.EncryptionKeyAlgorithm = PGPHelper.GetPublicKeyAlgorithmName(privateKey.PublicKeyPacket.Algorithm);
                    decodedMessage.EncryptionKeySize = PGPHelper.GetFixedBitStrength(pgpSecKey.PublicKey);
                    decodedMessage.EncryptionKeyUserId = certificate.Subject;
                    decodedMessage.EncryptionSymmetricAlgorithm = PGPHelper.GetSymmetricAlgorithmName(pubKeyData.GetSymmetricAlgorithm(privateKey));
                    decodedMessage.PublicKeyCreationDate = pgpSecKey.PublicKey.CreationTime;
                    // The key's validity is judged at the caller's effectiveDateUtc, not at the
                    // time the message was created.
                    SetExpirationFields(effectiveDateUtc, decodedMessage, pgpSecKey.PublicKey);


                    // The decrypted packet stream is read below. A compression layer is unwrapped
                    // if present, but it is not required.
                    using (Stream clear = pubKeyData.GetDataStream(privateKey))
                    {
                        PgpObjectFactory plainFact = new PgpObjectFactory(clear);
                        PgpObject message = plainFact.NextPgpObject();
                        if (message is PgpCompressedData data)
                        {
                            plainFact = new PgpObjectFactory(data.GetDataStream());
                            message = plainFact.NextPgpObject();
                        }

                        // Signed
                        if (message is PgpOnePassSignatureList)
                        {
                            // A one-pass signature list means a signature list is expected after
                            // the literal data. Its absence is treated as a format error below.
                            decodedMessage.IsSigned = true;
                            message = plainFact.NextPgpObject();
                        }


                        if (message is PgpLiteralData literalData)
                        {
                            // The literal content is buffered fully in memory. Verification reads
                            // it through a separate stream, and the text conversion below reads it
                            // afterwards from position 0.
                            using (Stream unc = literalData.GetInputStream())
                            {
                                messageContent = new ScatteredMemoryStream();
                                unc.CopyTo(messageContent, 65536);
                                messageContent.Position = 0;
                                decodedMessage.IsDecryptedSuccessfuly = true;
                            }
                        }


                        // Read signature
                        if (decodedMessage.IsSigned)
                        {
                            PgpSignature? signature = null;
                            // The object after the literal data must be a non-empty signature
                            // list. Only its first signature is verified.
                            message = plainFact.NextPgpObject();

                            if (message is PgpSignatureList { Count: > 0 } p)
                            {
                                signature = p[0];
                                decodedMessage.IsSignatureFormatOk = true;
                                // Passing false keeps trailing spaces and tabs when
                                // canonicalizing, unlike the cleartext path. When there is no
                                // literal content, an empty stream is verified.
                                VerifySignature(signature, decodedMessage, messageContent?.CreateNewStream() ?? Stream.Null, originatorAddress, textEncoding, false);
                            }
                            else
                                throw new FormatException(RenriVel.Resources.Security_base.UnexpectedPgpMessageStructure + " #3");
                        }
                    }

                    // Process message content
                    if (messageContent == null)
                        decodedMessage.Message = "";
                    else if (!decodedMessage.IsSigned || decodedMessage.IsSignatureVerified)
                    {
                        // Decrypted text is shown only for unsigned messages or verified
                        // signatures. A signed message that fails verification returns the
                        // original armored text.
                        using (StreamReader sr = new StreamReader(messageContent, textEncoding))
                            decodedMessage.Message = sr.ReadToEnd();
                    }
                    else
                        decodedMessage.Message = encMessage;


                    // Check for tampering
                    if (pubKeyData.IsIntegrityProtected())
                    {
                        // Verify is meaningful only after the decrypted data has been read, which
                        // is why this check comes after the literal copy.
                        decodedMessage.HasIntegrityProtection = true;

                        if (!pubKeyData.Verify())
                        {
                            // A failed integrity check replaces Message with the original text,
                            // whatever the signature result was.
                            decodedMessage.IsIntegrityVerified = false;
                            decodedMessage.Message = encMessage;
                        }
                        else
                            decodedMessage.IsIntegrityVerified = true;
                    }
                    else
                    {
                        // When there is neither integrity protection nor a signature, the original
                        // text is returned instead of the decrypted one, even though
                        // IsDecryptedSuccessfuly stays true.
                        decodedMessage.HasIntegrityProtection = false;
                        
                        // Do not show as ok if there's no signature as well
                        if (!decodedMessage.IsSigned)
                            decodedMessage.Message = encMessage;
                    }


                    return decodedMessage;
                }
            }
            catch (Exception e)
            {
                // A missing passphrase is kept separate from a malformed message, so callers can
                // tell a cancelled prompt apart from bad input.
                if (e is NoPassphraseException)
                    throw;
                
                decodedMessage.IsMessageFormatOk = false;
                decodedMessage.Message = encMessage;
                return decodedMessage;
            }
        }

        public PGPDecodedMessage DecodeSignedOnlyMessage(string signedMessage, MailAddress signerAddress, Encoding encoding)
        {
            // Parses a clear-signed armored message, extracts its text and verifies the signature
            // against it. Any exception marks the format as invalid and returns the original text.
            PGPDecodedMessage decodedMessage = new PGPDecodedMessage();
            decodedMessage.IsEncrypted = false;
            decodedMessage.IsSigned = true;

            try
            {
                // The encoding argument converts the string to bytes. It may be replaced by the
                // armor's Charset header when the extracted text is decoded.
                using (MemoryStream inputStream = new MemoryStream(encoding.GetBytes(signedMessage)))
                using (BcpgArmoredInputStream armoredInputStream = new BcpgArmoredInputStream(inputStream))
                using (ScatteredMemoryStream messageStream = new ScatteredMemoryStream())
                {
                    int c;
                    // Each byte is copied only while the stream reports cleartext mode, so the
                    // byte read at the moment the mode ends is dropped. Running out of input
                    // before the signature block throws, and the catch block handles it.
                    do
                    {
                        c = armoredInputStream.ReadByte();
                        if (c < 0)
                            throw new Exception();

                        if (armoredInputStream.IsClearText())
                            messageStream.WriteByte((byte)c);

                    } while (armoredInputStream.IsClearText());

                    // The armor headers are read here, after the cleartext section, and a Charset
                    // header overrides the caller's encoding.
                    encoding = GetEncodingFromHeader(armoredInputStream) ?? encoding;
                    messageStream.Position = 0;

                    using (StreamReader messageReader = new StreamReader(messageStream.CreateNewStream(), encoding))
                        decodedMessage.Message = messageReader.ReadToEnd();
                    
                    // The byte length is trimmed together with the string. For example, "Hi\r\n"
                    // collects 4 bytes and becomes "Hi" with length 2. This removes the line
                    // ending that SignMessageInternal writes outside the hash.
                    long messageLength = messageStream.Length;

                    if (decodedMessage.Message.EndsWith("\r\n"))
                    {
                        decodedMessage.Message = decodedMessage.Message.Substring(0, decodedMessage.Message.Length - 2);
                        messageLength -= 2;
                    }
                    else if (decodedMessage.Message.EndsWith("\n"))
                    {
                        decodedMessage.Message = decodedMessage.Message.Substring(0, decodedMessage.Message.Length - 1);
                        messageLength -= 1;
                    }

                    // The rest of the armored stream must hold a signature list. Only its first
                    // signature is used, and a different object type fails the cast and is caught.
                    PgpObjectFactory objectFactory = new PgpObjectFactory(armoredInputStream);
                    PgpSignature signature = ((PgpSignatureList)objectFactory.NextPgpObject())[0];
                    decodedMessage.IsSignatureFormatOk = true;
                    // Only the first messageLength bytes are verified. Passing true strips
                    // trailing spaces and tabs before each line ending, matching how
                    // SignTextMessage canonicalized the text.
                    VerifySignature(signature, decodedMessage, messageStream.CreateNewStream(0, (int)messageLength), signerAddress, encoding, true);

                    // Only a missing public key restores the full signed text. A failed
                    // verification keeps the extracted text and is reported through
                    // IsSignatureVerified.
                    if (!decodedMessage.IsSignatureKeyAvailable)
                        decodedMessage.Message = signedMessage;

                    return decodedMessage;
                }
            }
            catch (Exception)
            {
                decodedMessage.IsSignatureFormatOk = false;
                decodedMessage.Message = signedMessage;
                return decodedMessage;
            }
        }


        /// <summary>
        /// Generates PGP key with provided username and password
        /// </summary>
        public static void GenerateKeyPair(string username, string password, IPGPKeyPairGenerationParameters parameters, Stream outputStream)
        {
            // Both keys share this creation time. The master key gets certify and sign flags plus
            // single-entry hash and cipher preference lists, which
            // GetPreferredSigningHashAlgorithm and GetPreferredEncryptionAlgorithm read later. The
            // encryption subkey gets the two encryption flags. The secret ring, a CRLF, then the
            // public ring are written as two armored blocks.
            DateTime time = DateTime.UtcNow;

            PgpKeyPair signKeyPair = new PgpKeyPair(parameters.SignPublicKeyAlgorithm, parameters.GetSignKeyGenerator().GenerateKeyPair(), time);
            PgpSignatureSubpacketGenerator keyFlagsSignSubpacket = new PgpSignatureSubpacketGenerator();
            keyFlagsSignSubpacket.SetKeyFlags(false, KeyFlags.CertifyOther | KeyFlags.SignData);
            keyFlagsSignSubpacket.SetPreferredHashAlgorithms(false, new[] {(int) parameters.HashAlgorithm});
            keyFlagsSignSubpacket.SetPreferredSymmetricAlgorithms(false, new[] {(int) parameters.SymmetricKeyAlgorithm});

            AsymmetricCipherKeyPair encryptAsymmetricKeyPair = parameters.GetEncryptKeyGenerator().GenerateKeyPair();

            // EC parameter sets go through CreateECEncryptionKeyPair, which accepts only X25519.
            // Other parameter sets wrap the generated pair directly under
            // EncryptPublicKeyAlgorithm.
            PgpKeyPair encryptKeyPair = parameters is PGPKeyPairECGenerationParameters
                ? CreateECEncryptionKeyPair(encryptAsymmetricKeyPair, parameters.HashAlgorithm, parameters.SymmetricKeyAlgorithm, time)
                : new PgpKeyPair(parameters.EncryptPublicKeyAlgorithm, encryptAsymmetricKeyPair, time);

            PgpSignatureSubpacketGenerator keyFlagsEncryptSubpacket = new PgpSignatureSubpacketGenerator();
            keyFlagsEncryptSubpacket.SetKeyFlags(false, KeyFlags.EncryptComms | KeyFlags.EncryptStorage);

            // The boolean after the hash algorithm makes the passphrase UTF-8 encoded, matching
            // ExtractPrivateKeyUtf8. The secret keys are protected with
            // parameters.SymmetricKeyAlgorithm.
            PgpKeyRingGenerator keyRingGenerator = new PgpKeyRingGenerator(
                PgpSignature.DefaultCertification, signKeyPair, username,
                parameters.SymmetricKeyAlgorithm, parameters.HashAlgorithm, true,
                password.ToCharArray(), true,
                keyFlagsSignSubpacket.Generate(), null,
                new SecureRandom());

            // The subkey is bound to the master key with a signature using
            // parameters.HashAlgorithm.
            keyRingGenerator.AddSubKey(encryptKeyPair,
                keyFlagsEncryptSubpacket.Generate(), null,
                parameters.HashAlgorithm);
            // Closing the armored wrapper writes its trailer. The code then writes to outputStream
            // again, so outputStream must stay usable after the wrapper is closed.
            using (CrLfArmoredOutputStream armoredSecretStream = new CrLfArmoredOutputStream(outputStream))
            {
                keyRingGenerator.GenerateSecretKeyRing().Encode(armoredSecretStream);
                armoredSecretStream.Close();
            }

            // The CRLF separates the secret-key armor block from the public-key armor block.
            outputStream.WriteByte((byte)'\r');
            outputStream.WriteByte((byte)'\n');

            using (CrLfArmoredOutputStream armoredPublicStream = new CrLfArmoredOutputStream(outputStream))
            {
                keyRingGenerator.GeneratePublicKeyRing().Encode(armoredPublicStream);
                armoredPublicStream.Close();
            }
        }

        /// <summary>
        /// Builds an ECDH public-key packet from an X25519 key, using the given hash and cipher as
        /// its key-derivation parameters. The private key is attached under the packet's key id, so
        /// both halves share one KeyId. Any other key type throws NotSupportedException.
        /// </summary>
        private static PgpKeyPair CreateECEncryptionKeyPair(AsymmetricCipherKeyPair keyPair, HashAlgorithmTag hashAlgorithm, SymmetricKeyAlgorithmTag symmetricKeyAlgorithm, DateTime creationTime)
        {
            if (keyPair.Public is not X25519PublicKeyParameters x25519PublicKey)
                throw new NotSupportedException("The EC encryption key '" + keyPair.Public.GetType().Name + "' is not supported.");

            BigInteger publicPoint = GetX25519PublicPoint(x25519PublicKey);
            ECDHPublicBcpgKey publicKey = new ECDHPublicBcpgKey(PGPHelper.CryptlibCurve25519Identifier, publicPoint, hashAlgorithm, symmetricKeyAlgorithm);
            PublicKeyPacket publicKeyPacket = new PublicKeyPacket(PublicKeyAlgorithmTag.ECDH, creationTime, publicKey);
            PgpPublicKey publicPgpKey = new PgpPublicKey(publicKeyPacket);
            PgpPrivateKey privatePgpKey = new PgpPrivateKey(publicPgpKey.KeyId, publicKeyPacket, keyPair.Private);

            return new PgpKeyPair(publicPgpKey, privatePgpKey);
        }

        /// <summary>
        /// Builds a buffer of 1 + KeySize bytes, which is 33 for a 32-byte X25519 key, with a fixed
        /// leading byte followed by the raw key. BigInteger(1, bytes) reads it as a positive
        /// magnitude, and the non-zero leading byte keeps the full length.
        /// </summary>
        private static BigInteger GetX25519PublicPoint(X25519PublicKeyParameters publicKey)
        {
            byte[] bytes = new byte[1 + X25519PublicKeyParameters.KeySize];
            bytes[0] = 0x40;
            publicKey.Encode(bytes, 1);
            return new BigInteger(1, bytes);
        }

        /// <summary>
        /// Gets armored stream from output
        /// </summary>
        /// <param name="keys">Array containing PgpPublicKey and/or PgpSecretKey</param>
        public static Stream GetArmoredStreamFromKey(object[] keys)
        {
            // All keys are written into one armored block. Objects that are neither public nor
            // secret keys are skipped without error. Closing the armor writes the trailer before
            // the stream is rewound.
            ScatteredMemoryStream outputStream = new ScatteredMemoryStream();
            CrLfArmoredOutputStream armoredSecretStream = new CrLfArmoredOutputStream(outputStream);

            foreach (object key in keys)
            {
                if (key is PgpPublicKey publickey)
                {
                    publickey.Encode(armoredSecretStream);
                }
                else if (key is PgpSecretKey secretkey)
                    secretkey.Encode(armoredSecretStream);
            }

            armoredSecretStream.Close();
            outputStream.Position = 0;
            return outputStream;
        }

        /// <summary>
        /// The certificate out value is set even when null is returned, either because the
        /// certificate has no public key list or because no key in it has this id.
        /// </summary>
        public PgpPublicKey? GetPublicKeyWithId(long keyId, out Certificate? certificate)
        {
            certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithPublicKeyList);
            if (certificate == null || certificate.PgpPublicKeyList == null)
                return null;

            foreach (PgpPublicKey key in certificate.PgpPublicKeyList)
            {
                if (key.KeyId == keyId)
                    return key;
            }

            return null;
        }

        /// <summary>
        /// Finds the certificate holding keyId and unlocks the matching secret key with the same
        /// retry loop as the signing paths. Reaching the final return means no secret key had this
        /// id, so secretKey is still null there. Only the certificate may be non-null.
        /// </summary>
        public async Task<(PgpPrivateKey? privateKey, PgpSecretKey? secretKey, Certificate? certificate)> GetPrivateKeyWithId(long keyId)
        {
            PgpSecretKey? secretKey = null;

            Certificate? certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithSecretKeyList);
            if (certificate == null || certificate.PgpSecretKeyList == null)
                return (null, secretKey, certificate);

            foreach (PgpSecretKey key in certificate.PgpSecretKeyList)
            {
                if (key.KeyId != keyId)
                    continue;

                secretKey = key;

                while (true)
                {
                    string? passphrase = await GetPassphrase(keyId, certificate);
                    if (passphrase == null)
                    {
                        ValidatePassphrase(keyId, certificate, "", false);
                        continue;
                    }
                    
                    try
                    {
                        PgpPrivateKey privateKey = key.ExtractPrivateKeyUtf8(passphrase.ToCharArray());
                        ValidatePassphrase(keyId, certificate, passphrase, true);
                        return (privateKey, secretKey, certificate);
                    }
                    catch (Exception)
                    {
                        ValidatePassphrase(keyId, certificate, "", false);
                    }
                }
            }

            return (null, secretKey, certificate);
        }

        /// <summary>
        /// Without a callback, or when the callback sets Cancel, this throws NoPassphraseException
        /// with the key id and certificate subject. Otherwise it returns args.Passphrase, which may
        /// be null, and callers then ask again.
        /// </summary>
        private async Task<string?> GetPassphrase(long keyId, Certificate certificate)
        {
            if (passphraseCallback != null)
            {
                PassphraseEventArgs args = new PassphraseEventArgs(keyId, certificate.FriendlyName);
                await passphraseCallback(args);

                if (args.Cancel)
                    throw new NoPassphraseException(keyId, certificate.Subject);

                return args.Passphrase;
            }

            throw new NoPassphraseException(keyId, certificate.Subject);
        }

        /// <summary>
        /// Does nothing when the event has no subscribers. A failed attempt is reported with an
        /// empty passphrase.
        /// </summary>
        private void ValidatePassphrase(long keyId, Certificate certificate, string passphrase, bool valid)
        {
            if (PassphraseValidated != null)
            {
                PassphraseEventArgs args = new PassphraseEventArgs(keyId, certificate.FriendlyName);
                args.Cancel = !valid;
                args.Passphrase = passphrase;
                PassphraseValidated.Invoke(this, args);
            }
        }

        /// <summary>
        /// Chooses the signer user id in this order: a user id on the signing key whose address
        /// equals signerAddress; the signing key's first user id; a matching user id on any key in
        /// the certificate; the certificate's first user id; and finally the bare address. A subkey
        /// without user ids therefore falls through to the certificate's keys.
        /// </summary>
        private static string? GetSignerId(Certificate signCertificate, MailAddress signerAddress, PgpSecretKey signingKey)
        {
            string? signingKeyUserId = signingKey.PublicKey.GetUserIds()
                                                  .Cast<string>()
                                                  .FirstOrDefault(userId => MailAddress.TryCreateFromDisplay(userId, out MailAddress a) && a.EqualAddress(signerAddress));

            if (signingKeyUserId == null)
                signingKeyUserId = signingKey.PublicKey.GetUserIds().Cast<string>().FirstOrDefault();

            if (signCertificate.PgpPublicKeyList != null)
            {
            if (signingKeyUserId == null)
                signingKeyUserId = signCertificate.PgpPublicKeyList.SelectMany(k => k.GetUserIds().Cast<string>())
                .FirstOrDefault(userId => MailAddress.TryCreateFromDisplay(userId, out MailAddress a) && a.EqualAddress(signerAddress));

            if (signingKeyUserId == null)
                signingKeyUserId = signCertificate.PgpPublicKeyList.SelectMany(k => k.GetUserIds().Cast<string>()).FirstOrDefault();
            }

            if (signingKeyUserId == null)
                signingKeyUserId = signerAddress.Address;
            
            return signingKeyUserId;
        }


        /// <summary>
        /// These bytes are the delimiters when trailing whitespace is stripped, so a run of spaces
        /// or tabs can be checked for a following line ending.
        /// </summary>
        private static readonly ReadOnlyMemory<byte> M_WHITESPACE_CHARS = new byte[] {(byte)' ', (byte)'\t', (byte)'\r', (byte)'\n'};
        /// <summary>
        /// These bytes are the delimiters when only line endings are normalized.
        /// </summary>
        private static readonly ReadOnlyMemory<byte> M_NEWLINE_CHARS = new byte[] { (byte)'\r', (byte)'\n' };


        /// <summary>
        /// Records the signature's metadata, then returns early with IsSignatureKeyAvailable false
        /// if no stored public key has the signing id. Expiry is judged at the signature's creation
        /// time. The reported user id prefers one matching signerAddress, searching the master key
        /// when the signer is a subkey, and otherwise falls back to the first user id seen.
        /// </summary>
        private void VerifySignature(PgpSignature sig, PGPDecodedMessage decodedMessage, Stream message, MailAddress? signerAddress, Encoding encoding, bool trimLineEnds)
        {
            decodedMessage.IsSigned = true;
            decodedMessage.SignatureKeyId = sig.KeyId.ToString("X");
            decodedMessage.SignatureHashAlgorithm = PGPHelper.GetHashAlgorithmName(sig.HashAlgorithm);
            decodedMessage.SignatureKeyAlgorithm = PGPHelper.GetPublicKeyAlgorithmName(sig.KeyAlgorithm);
            decodedMessage.SignatureCreationTime = sig.CreationTime;

            PgpPublicKey? pubKey = GetPublicKeyWithId(sig.KeyId, out Certificate? certificate);
            if (pubKey == null)
            {
                decodedMessage.IsSignatureKeyAvailable = false;
                return;
            }


            decodedMessage.PublicKeyCreationDate = pubKey.CreationTime;
            SetExpirationFields(sig.CreationTime, decodedMessage, pubKey);
            decodedMessage.IsSignatureKeyAvailable = true;


            string? keyUserId = null;
            string? defaultKeyUserId = null;
            foreach (string userId in pubKey.GetUserIds().Cast<string>())
            {
                if (defaultKeyUserId == null)
                    defaultKeyUserId = userId;

                // The loop does not stop on a match, so the last matching user id is kept.
                if (MailAddress.TryCreateFromDisplay(userId, out MailAddress a) && a.EqualAddress(signerAddress) && signerAddress != null)
                    keyUserId = userId;
            }

            if (keyUserId == null && !pubKey.IsMasterKey)
            {
                PgpPublicKey? masterKey = certificate?.PgpPublicKeyList?.FirstOrDefault(k => k.IsMasterKey);
                if (masterKey != null)
                {
                    foreach (string userId in masterKey.GetUserIds().Cast<string>())
                    {
                        if (defaultKeyUserId == null)
                            defaultKeyUserId = userId;

                        if (signerAddress != null && MailAddress.TryCreateFromDisplay(userId, out MailAddress a) && a.EqualAddress(signerAddress))
                            keyUserId = userId;
                    }
                }
            }

            // The match flag is taken before the fallback below replaces a null user id with the
            // default one.
            decodedMessage.IsSignatureKeyUserIdMatching = keyUserId != null;
            if (keyUserId == null)
                keyUserId = defaultKeyUserId;

            decodedMessage.SignatureKeyUserId = keyUserId;


            Stream messageToVerify;
            sig.InitVerify(pubKey);

            // Signature type 0x00 hashes the bytes unchanged. Every other type is verified over
            // the canonicalized text, and trimLineEnds controls whether trailing spaces and tabs
            // are removed.
            if (sig.SignatureType != 0x00)
                messageToVerify = MakeTextStreamCanonical(message, trimLineEnds);
            else
                messageToVerify = message;


            using ArrayPoolExtensions.RefDisposable<byte> bufferRef = ArrayPool<byte>.Shared.RefRent(16384, out byte[] buffer);

            // The message is read to its end, so a canonicalizing pipe's background task can
            // complete.
            while (true)
            {
                int read = messageToVerify.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                    break;

                sig.Update(buffer, 0, read);
            }

            if (sig.Verify())
                decodedMessage.IsSignatureVerified = true;
            else
                decodedMessage.IsSignatureVerified = false;
        }


        /// <summary>
        /// Converts CR, LF and CRLF line endings to CRLF, optionally removing spaces and tabs right
        /// before a line end. A background task reads the input through a PipeReader and writes the
        /// result into a Pipe, whose reader is returned as a stream. For example, with trimming, "a
        /// \t\r\nb" becomes "a\r\nb". A space inside a line, as in "a b\n", is kept because no line
        /// end follows it.
        /// </summary>
        public static Stream MakeTextStreamCanonical(Stream message, bool removeTrailingWhitespace)
        {
            Pipe pipe = new Pipe();
            PipeReader input = PipeReader.Create(message);
            PipeWriter output = pipe.Writer;

            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        // Data that is already buffered is taken without awaiting. Otherwise the
                        // task waits for more input.
                        if (!input.TryRead(out ReadResult rd))
                            rd = await input.ReadAsync().ConfigureAwait(false);

                        if (rd.IsCanceled)
                            throw new OperationCanceledException();

                        // Complete lines are written, and posEnd marks the byte after the last
                        // line end consumed. AdvanceTo then keeps the unfinished tail while
                        // marking the whole buffer as examined, so the next read waits for new
                        // bytes.
                        ProcessCanonicalSequence(rd.Buffer, out SequencePosition posEnd);

                        if (rd.IsCompleted)
                        {
                            // Process remaining bytes without trailing line ending
                            if (!rd.Buffer.End.Equals(posEnd))
                                WriteCanonicalSequence(rd.Buffer.Slice(posEnd));

                            // At end of input, any tail without a line ending is written as it is,
                            // and no CRLF is added.
                            break;
                        }
                        else
                            input.AdvanceTo(posEnd, rd.Buffer.End);
                    }
                }
                catch (Exception e)
                {
                    // The exception is passed to the pipe, so a reader of the returned stream sees
                    // the failure.
                    await output.CompleteAsync(e).ConfigureAwait(false);
                }
                finally
                {
                    await output.CompleteAsync().ConfigureAwait(false);
                }


                // Copies the data in chunks of at most 4096 bytes, so each GetSpan request stays
                // bounded. For example, 10000 bytes are written as 4096, 4096 and 1808.
                void WriteCanonicalSequence(ReadOnlySequence<byte> sq)
                {
                    while (sq.Length > 4096)
                    {
                        ReadOnlySequence<byte> si = sq.Slice(0, 4096);
                        Span<byte> so = output.GetSpan(4096);
                        si.CopyTo(so);
                        output.Advance(4096);
                        sq = sq.Slice(4096);
                    }


                    Span<byte> so2 = output.GetSpan((int) sq.Length);
                    sq.CopyTo(so2);
                    output.Advance((int) sq.Length);
                }

                // Scans for delimiter bytes. A slice is written with a CRLF only when a line end
                // follows it, with or without stripped whitespace. posEnd is left just after the
                // last line end handled, or at the start when none was found.
                void ProcessCanonicalSequence(ReadOnlySequence<byte> sequence, out SequencePosition posEnd)
                {
                    ReadOnlySpan<byte> chars;

                    if (removeTrailingWhitespace)
                        chars = M_WHITESPACE_CHARS.Span;
                    else
                        chars = M_NEWLINE_CHARS.Span;


                    SequencePosition posStart = sequence.GetPosition(0);
                    posEnd = sequence.GetPosition(0);
                    SequenceReader<byte> infoSeqReader = new SequenceReader<byte>(sequence);

                    // The false argument stops on the delimiter without consuming it, so
                    // posCurrent marks where the line content ends.
                    while (infoSeqReader.TryAdvanceToAny(chars, false))
                    {
                        bool terminated = false;
                        SequencePosition posCurrent = infoSeqReader.Position;

                        // Skips the run of spaces and tabs, so the next check can tell trailing
                        // whitespace from whitespace inside a line.
                        if (removeTrailingWhitespace)
                            infoSeqReader.AdvancePastAny((byte)' ', (byte)'\t');

                        // CR and LF are checked one after the other, so "\r\n", a lone "\r" and a
                        // lone "\n" each count as one line end. "\r\r" counts as two, because the
                        // second CR is found on the next pass.
                        if (infoSeqReader.IsNext((byte)'\r'))
                        {
                            infoSeqReader.Advance(1);
                            terminated = true;
                        }

                        if (infoSeqReader.IsNext((byte) '\n'))
                        {
                            infoSeqReader.Advance(1);
                            terminated = true;
                        }


                        // Content that is neither followed by a line end nor at the end of the
                        // buffer is not written yet. The scan continues from the reader's current
                        // position.
                        if (terminated || infoSeqReader.End)
                        {
                            ReadOnlySequence<byte> sq = sequence.Slice(posStart, posCurrent);
                            // Both markers move past the consumed line end, so the next line's
                            // slice starts after it.
                            posStart = posEnd = infoSeqReader.Position;
                            WriteCanonicalSequence(sq);

                            if (terminated)
                            {
                                // Every line end is written as CRLF, whatever form it had in the
                                // input.
                                Memory<byte> lineEndMemory = output.GetMemory(2);
                                Span<byte> lineEndSpan = lineEndMemory.Span;
                                lineEndSpan[0] = (byte) '\r';
                                lineEndMemory.Span[1] = (byte) '\n';
                                output.Advance(2);
                            }
                        }
                    }
                }
            });

            // The caller must read this stream to its end. The background task then finishes, and
            // errors surface as read failures.
            return pipe.Reader.AsStream();
        }

        /// <summary>
        /// A null, blank or unknown charset name is treated as ASCII. ASCII and UTF-8 input are
        /// returned unchanged, and any other encoding, such as "iso-8859-1", is converted to UTF-8
        /// through a background pipe.
        /// </summary>
        internal static Stream EnsureUTF8(Stream inputStream, string? inputCharset)
        {
            Encoding enc = Encoding.ASCII;
            try
            {
                // Encoding.GetEncoding throws ArgumentException for an unrecognized name, which
                // the empty catch turns into the ASCII default.
                if (!string.IsNullOrWhiteSpace(inputCharset))
                    enc = Encoding.GetEncoding(inputCharset!);
            }
            catch (ArgumentException)
            {
            }

            if (enc is not ASCIIEncoding && enc is not UTF8Encoding)
                return ConvertStreamEncoding(inputStream, enc, Encoding.UTF8);

            return inputStream;
        }

        /// <summary>
        /// Re-encodes the input in a background task that writes into a Pipe, whose reader is
        /// returned as a stream. The Decoder and Encoder keep state between calls because flush is
        /// false, so a multi-byte character split across segments is carried over. The final calls
        /// flush any remaining state at end of input.
        /// </summary>
        internal static Stream ConvertStreamEncoding(Stream input, Encoding inputEncoding, Encoding outputEncoding)
        {
            Pipe pipe = new Pipe();
            PipeReader reader = PipeReader.Create(input);
            PipeWriter writer = pipe.Writer;
            Decoder decoder = inputEncoding.GetDecoder();
            Encoder encoder = outputEncoding.GetEncoder();

            Task.Run(async () =>
            {
                // The pooled buffers are returned in the finally block, so they are released
                // whether the conversion succeeds or fails.
                char[] charBuffer = ArrayPool<char>.Shared.Rent(2048);
                byte[] byteBuffer = ArrayPool<byte>.Shared.Rent(4096);

                try
                {
                    while (true)
                    {
                        ReadResult rr = await reader.ReadAsync().ConfigureAwait(false);
                        if (rr.IsCanceled)
                            throw new OperationCanceledException();

                        ReadOnlySequence<byte> sq = rr.Buffer;
                        // Each segment of the buffered sequence is decoded and re-encoded
                        // separately.
                        foreach (ReadOnlyMemory<byte> mem in sq)
                        {
                            int charCount = decoder.GetChars(mem.ToArray(), 0, mem.Length, charBuffer, 0, false);
                            int byteCount = encoder.GetBytes(charBuffer, 0, charCount, byteBuffer, 0, false);
                            if (byteCount > 0)
                                await writer.WriteAsync(byteBuffer.AsMemory(0, byteCount)).ConfigureAwait(false);
                        }

                        if (rr.IsCompleted)
                        {
                            // A flush with an empty input emits any bytes the decoder or encoder
                            // still holds.
                            int charCount = decoder.GetChars(new byte[0], 0, 0, charBuffer, 0, true);
                            int byteCount = encoder.GetBytes(charBuffer, 0, charCount, byteBuffer, 0, true);
                            if (byteCount > 0)
                                await writer.WriteAsync(byteBuffer.AsMemory(0, byteCount)).ConfigureAwait(false);

                            break;
                        }

                        // The whole buffer has been converted, so it is marked as consumed.
                        reader.AdvanceTo(rr.Buffer.End);
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        await writer.CompleteAsync(e).ConfigureAwait(false);
                    }
                    catch {}
                }
                finally
                {
                    await writer.CompleteAsync().ConfigureAwait(false);
                    ArrayPool<char>.Shared.Return(charBuffer);
                    ArrayPool<byte>.Shared.Return(byteBuffer);
                }
            });

            return pipe.Reader.AsStream();
        }

        /// <summary>
        /// Encodes the string in chunks of up to 32768 characters into pooled arrays and exposes
        /// them as one read-only stream. A chunk whose encoded size exceeds 65536 bytes is
        /// shortened by 1000 characters at a time. For example, 32768 three-byte characters give
        /// 98304 bytes, and after eleven cuts 21768 characters give 65304 bytes, which fits.
        /// </summary>
        internal static Stream StringAsSeekableStream(string input, Encoding encoding)
        {
            List<ReadOnlyMemory<byte>> segments = new List<ReadOnlyMemory<byte>>();
            List<byte[]> arrays = new List<byte[]>();

            Encoder encoder = encoding.GetEncoder();

            ReadOnlySpan<char> remain = input.AsSpan();
            while (!remain.IsEmpty)
            {
                ReadOnlySpan<char> buffer = remain.Length <= 32768 ? remain : remain.Slice(0, 32768);
                // The encoder is flushed only on the chunk that reaches the end of the string, so
                // state carries over between chunks.
                bool flush = buffer.Length == remain.Length;

                int byteCount = encoder.GetByteCount(buffer.ToArray(), 0, buffer.Length, flush);
                while (byteCount > 65536)
                {
                    buffer = buffer.Slice(0, buffer.Length - 1000);
                    // The assignment sets flush to false, because a shortened chunk always has
                    // characters after it.
                    byteCount = encoder.GetByteCount(buffer.ToArray(), 0, buffer.Length, flush = false);
                }

                // Rent may return a larger array, so the segment is sliced to the bytes actually
                // written.
                byte[] byteArray = ArrayPool<byte>.Shared.Rent(byteCount);
                arrays.Add(byteArray);

                int bytesUsed = encoder.GetBytes(buffer.ToArray(), 0, buffer.Length, byteArray, 0, flush);
                Memory<byte> memory = byteArray.AsMemory(0, bytesUsed);
                segments.Add(memory);

                // The input advances by the possibly shortened chunk length, so no characters are
                // skipped.
                remain = remain.Slice(buffer.Length);
            }


            // The pooled arrays are handed to ReadOnlyMemoriesStream through this callback, which
            // returns them to the pool.
            return new ReadOnlyMemoriesStream(segments, () =>
            {
                foreach (byte[] array in arrays)
                    ArrayPool<byte>.Shared.Return(array);
            });
        }

        /// <summary>
        /// Uses the first armor header whose name starts with "charset", ignoring case. The text
        /// after the first colon goes to CharsetEncoding.GetEncoding. A missing header or a header
        /// without a colon returns null, and callers then use their default.
        /// </summary>
        private Encoding? GetEncodingFromHeader(BcpgArmoredInputStream stream)
        {
            string? header = stream.GetArmorHeaders()?
                .FirstOrDefault(s => s.ToLower().StartsWith("charset"));

            if (header == null)
                return null;

            int start = header.IndexOf(':');
            if (start == -1)
                return null;

            ReadOnlySpan<char> charset = header.AsSpan(start + 1);
            return CharsetEncoding.GetEncoding(ref charset);
        }

        private static void SetExpirationFields(DateTime effectiveDateUtc, PGPDecodedMessage decodedMessage, PgpPublicKey publicKey)
        {
            // Workaround to support Ed25519 and X25519 keys.
            long keyExpirationSeconds = publicKey.GetValidSecondsWorkaround();

            // A value of 0 means no expiry, so the key is valid from creation onward. A value of
            // 86400 sets the expiry one day after creation.
            if (keyExpirationSeconds == 0)
                decodedMessage.PublicKeyExpirationDate = null;
            else
                decodedMessage.PublicKeyExpirationDate = publicKey.CreationTime + TimeSpan.FromSeconds(keyExpirationSeconds);

            // Both bounds are inclusive, so an effective time exactly at creation or at expiry
            // counts as within the validity period.
            decodedMessage.IsPublicKeyInValidityPeriod = publicKey.CreationTime <= effectiveDateUtc && effectiveDateUtc <= (decodedMessage.PublicKeyExpirationDate ?? DateTime.MaxValue);
        }
    }
}
