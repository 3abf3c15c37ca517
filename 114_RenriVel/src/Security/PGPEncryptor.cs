/*
 * Creates and reads OpenPGP messages through BouncyCastle: signing (cleartext or detached),
 * encryption, combined encrypt-and-sign, decryption with signature and integrity checks,
 * verification of cleartext-signed text, and RSA key ring generation. Every produced message is
 * ASCII-armored into an in-memory ScatteredMemoryStream rewound to position 0. Private keys are
 * unlocked by raising PassphraseNeeded in a retry loop until extraction succeeds or the handler
 * cancels, and each attempt is reported through PassphraseValidated. Certificates are found by key
 * id through the SecurityManager. Text input is first converted to UTF-8 and line-canonicalized by
 * pipe-based streams whose producers run on background tasks.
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
using RenriVel.Resources;
using RenriVel.Streams;
using RenriVel.Utils.Buffers;

namespace RenriVel.Security
{
    /// <summary>
    /// Holds no per-message state; each call builds its own generators and streams, so only the
    /// SecurityManager reference and the two event handler lists are shared between calls.
    /// </summary>
    public class PGPEncryptor
    {
        /// <summary>
        /// Byte values for space, tab, CR and LF; used as line-scan delimiters when trailing
        /// whitespace is to be stripped.
        /// </summary>
        private static readonly ReadOnlyMemory<byte> M_WHITESPACE_CHARS = new byte[] { 0x20, 0x09, 0x0d, 0x0a };
        /// <summary>
        /// CR and LF only; used as delimiters when trailing whitespace must be kept.
        /// </summary>
        private static readonly ReadOnlyMemory<byte> M_NEWLINE_CHARS = new byte[] { 0x0d, 0x0a };
        #region Constants
        /// <summary>
        /// Public hash and cipher choices; the signing paths declare their own local SHA-256
        /// constant rather than reading HashingAlgorithm.
        /// </summary>
        public const Org.BouncyCastle.Bcpg.HashAlgorithmTag HashingAlgorithm = Org.BouncyCastle.Bcpg.HashAlgorithmTag.Sha256;
        /// <summary>
        /// Passed to every PgpEncryptedDataGenerator this class creates.
        /// </summary>
        public const Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag SymmetricKeyAlgorithm = Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Aes256;
        #endregion
        /// <summary>
        /// Used only to look up certificates by PGP key id in GetPublicKeyWithId and
        /// GetPrivateKeyWithId.
        /// </summary>
        private readonly SecurityManager securityManager;

        public PGPEncryptor(SecurityManager securityManager)
        {
            this.securityManager = securityManager;
        }

        #region Signing messages
        /// <summary>
        /// Produces a cleartext-signed text message: the input is re-encoded to UTF-8,
        /// canonicalized with trailing spaces and tabs removed and CRLF line ends, then signed as a
        /// canonical text document with the data embedded.
        /// </summary>
        public Stream SignTextMessage(Stream message, string charset, Certificate signCertificate, MailAddress signerAddress)
        {
            var msg = EnsureUTF8(message, charset);
            // Trailing whitespace is stripped here so the signed bytes match what
            // DecodeSignedOnlyMessage hashes with trimLineEnds set to true.
            var msg2 = MakeTextStreamCanonical(msg, true);
            return SignMessageInternal(msg2, signCertificate, signerAddress, includeData: true, textDocument: true);
        }
        /// <summary>
        /// Signs raw bytes as a binary document; with includeData false only the armored signature
        /// is returned, giving a detached signature.
        /// </summary>
        public Stream SignBinaryMessage(Stream data, Certificate signCertificate, MailAddress signerAddress, bool includeData)
        {
            return SignMessageInternal(data, signCertificate, signerAddress, includeData, textDocument: false);
        }
        /// <summary>
        /// Unlocks the signing key, builds a SHA-256 signature over the data and writes it armored;
        /// the data itself is placed as a cleartext section first when includeData is true.
        /// </summary>
        private Stream SignMessageInternal(Stream data, Certificate signCertificate, MailAddress signerAddress, bool includeData, bool textDocument)
        {
            const Org.BouncyCastle.Bcpg.HashAlgorithmTag hashingAlgo = Org.BouncyCastle.Bcpg.HashAlgorithmTag.Sha256;
            // The reason out value is not used; any certificate without a usable secret signing
            // key ends with a CryptographicException.
            if (!signCertificate.TryGetPgpSecretSigningKey(out var signingKey, out var reason))
                throw new System.Security.Cryptography.CryptographicException("No valid signing key for certificate " + signCertificate.FriendlyIdentification);
            Org.BouncyCastle.Bcpg.OpenPgp.PgpPrivateKey privateKey;
            // Loops until the key decrypts with the supplied passphrase; the only other exit is
            // the NoPassphraseException that GetPassphrase throws when no handler is attached or
            // the handler cancels.
            while (true)
            {
                var passphrase = GetPassphrase(signingKey.KeyId, signCertificate);
                // A null passphrase from the handler counts as a failed attempt: it is reported as
                // invalid and the handler is asked again.
                if (passphrase == null)
                {
                    ValidatePassphrase(signingKey.KeyId, signCertificate, "", false);
                    continue;
                }
                try
                {
                    // A wrong passphrase makes extraction throw, which the catch below turns into
                    // an invalid-passphrase notification and another round of the loop.
                    privateKey = signingKey.ExtractPrivateKeyUtf8(passphrase.ToCharArray());
                    ValidatePassphrase(signingKey.KeyId, signCertificate, passphrase, true);
                    break; // if signing key can be extracted, then break and continue with valid privateKey
                }
                catch (Exception)
                {
                    ValidatePassphrase(signingKey.KeyId, signCertificate, "", false);
                }
            }
            // Reached only after the loop breaks; extraction returned without throwing, so a null
            // result here still aborts signing.
            if (privateKey == null)
                throw new System.Security.Cryptography.CryptographicException("No valid signing key for certificate " + signCertificate.FriendlyIdentification);

            // The signature uses the public key algorithm of the signing key itself, so the same
            // code handles RSA or other key types the key carries.
            var sigGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpSignatureGenerator(signingKey.PublicKey.Algorithm, hashingAlgo);
            // The signature type decides how the verifier treats the bytes; VerifySignature
            // canonicalizes the data only when the type is not BinaryDocument.
            sigGen.InitSign(textDocument ? Org.BouncyCastle.Bcpg.OpenPgp.PgpSignature.CanonicalTextDocument : Org.BouncyCastle.Bcpg.OpenPgp.PgpSignature.BinaryDocument, privateKey);

            // Picks the user id written into the signature; see GetSignerId for the order of
            // fallbacks.
            var signerId = GetSignerId(signCertificate, signerAddress, signingKey);

            var spGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpSignatureSubpacketGenerator();
            spGen.SetSignerUserId(false, signerId);
            // The signer user id goes into the hashed subpackets, so it is covered by the
            // signature.
            sigGen.SetHashedSubpackets(spGen.Generate());

            // Both streams wrap outputStream; bcos writes packets through the same armor as the
            // cleartext section.
            var outputStream = new ScatteredMemoryStream();
            var aos = new Org.BouncyCastle.Bcpg.ArmoredOutputStream(outputStream);

            var bcos = new Org.BouncyCastle.Bcpg.BcpgOutputStream(aos);
            using var br = ArrayPool<byte>.Shared.RefRent(4096, out byte[] buffer);
            // Cleartext mode writes the data unencoded between the armor headers and the signature
            // block; the other branch only hashes the data.
            if (includeData)
            {
                // Each buffer is hashed and written in the same pass, so the input stream is read
                // once and need not be seekable.
                aos.BeginClearText(hashingAlgo);
                while (true)
                {
                    var readBytes = data.Read(buffer, 0, buffer.Length);
                    if (readBytes <= 0)
                        break;

                    sigGen.Update(buffer, 0, readBytes);
                    aos.Write(buffer, 0, readBytes);
                }
                // A CRLF follows the data before the cleartext section ends;
                // DecodeSignedOnlyMessage removes one trailing newline before it verifies.
                aos.WriteByte((byte)'\r');
                aos.WriteByte((byte)'\n');
                aos.EndClearText();
            }
            else
            {
                // Detached mode: bytes are hashed only, and the output holds just the armored
                // signature.
                while (true)
                {
                    var readBytes = data.Read(buffer, 0, buffer.Length);
                    if (readBytes <= 0)
                        break;

                    sigGen.Update(buffer, 0, readBytes);
                }
            }

            // The signature can be generated only after all data has passed through Update; the
            // streams are then flushed and closed inner to outer so the armor trailer is written
            // before the buffer is rewound.
            sigGen.Generate().Encode(bcos);
            aos.Flush();
            bcos.Close();
            aos.Close();

            // Rewound so the caller reads the armored result from the start.
            outputStream.Position = 0;
            return outputStream;
        }

        #endregion


        #region Encrypting messages
        /// <summary>
        /// Converts the text to UTF-8 and encrypts it as-is; no line canonicalization is done on
        /// this path.
        /// </summary>
        public Stream EncryptTextMessage(Stream message, string charset, Certificate encryptionCertificate)
        {
            var msg = EnsureUTF8(message, charset);
            return EncryptMessage(msg, encryptionCertificate);
        }

        /// <summary>
        /// Builds literal data inside zip-compressed data inside AES-256 public-key encrypted data,
        /// armored into a new in-memory stream.
        /// </summary>
        public Stream EncryptMessage(Stream inputStream, Certificate encryptionCertificate)
        {
            // The bool result and reason are ignored; the null check on publicKey alone decides
            // whether encryption can go ahead.
            encryptionCertificate.TryGetPgpPublicEncryptionKey(out var publicKey, out var reason);
            if (publicKey == null)
                throw new System.Security.Cryptography.CryptographicException("No valid encryption key for certificate " + encryptionCertificate.FriendlyIdentification);

            var outputStream = new ScatteredMemoryStream();

            // The true argument asks the generator to add an integrity packet, which
            // DecryptMessage later checks through IsIntegrityProtected and Verify.
            var encryptedGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpEncryptedDataGenerator(SymmetricKeyAlgorithm, true, new Org.BouncyCastle.Security.SecureRandom());
            // These generators are layered in the using block below: literal writes into
            // compressed, compressed into encrypted, encrypted into armor.
            var compressedGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpCompressedDataGenerator(Org.BouncyCastle.Bcpg.CompressionAlgorithmTag.Zip);
            // Despite its name, this is the literal data generator that wraps the plain bytes.
            var encryptedDataGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpLiteralDataGenerator();

            encryptedGen.AddMethod(publicKey);

            // Both rented 4096-byte arrays serve as packet buffers for the encrypted and literal
            // streams and go back to the pool when the block ends.
            using (var br = ArrayPool<byte>.Shared.RefRent(4096, out var buffer))
            using (var br2 = ArrayPool<byte>.Shared.RefRent(4096, out var buffer2))
            {
                // The literal data is marked binary ('b') with the file name "_CONSOLE" and the
                // current UTC time.
                using (var armor = new Org.BouncyCastle.Bcpg.ArmoredOutputStream(outputStream))
                using (var enc = encryptedGen.Open(armor, buffer))
                using (var comp = compressedGen.Open(enc))
                using (var losInt = encryptedDataGen.Open(comp, 'b', "_CONSOLE", System.DateTime.UtcNow, buffer2))
                {
                    // The whole input is copied through every layer in one pass.
                    inputStream.CopyTo(losInt);
                    losInt.Flush();
                    // Generators close innermost first so each packet is finished before the layer
                    // around it ends; the using disposals then close the remaining streams and the
                    // armor.
                    encryptedDataGen.Close();
                    compressedGen.Close();
                    enc.Flush();
                }
            }

            // The armor has been closed by the using block, so the buffer holds the complete
            // message when it is rewound.
            outputStream.Position = 0;
            return outputStream;
        }
        #endregion

        #region Encrypting and decrypting messages
        /// <summary>
        /// Re-encodes the text to UTF-8, then signs it as a canonical text document and encrypts
        /// it; unlike SignTextMessage, trailing whitespace is not stripped here.
        /// </summary>
        public Stream EncryptAndSignTextMessage(Stream message, string charset, Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress)
        {
            var msg = EnsureUTF8(message, charset);
            return EncryptAndSignMessageInternal(msg, encryptionCertificate, signCertificate, signerAddress, textDocument: true);
        }
        /// <summary>
        /// Same combined path with a binary-document signature.
        /// </summary>
        public Stream EncryptAndSignBinaryMessage(Stream data, Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress)
        {
            return EncryptAndSignMessageInternal(data, encryptionCertificate, signCertificate, signerAddress, textDocument: false);
        }
        /// <summary>
        /// Writes a one-pass signed message: one-pass signature header, literal data, then the
        /// signature, all inside one compressed packet inside one encrypted packet, armored.
        /// </summary>
        private Stream EncryptAndSignMessageInternal(Stream data, Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress, bool textDocument)
        {
            const Org.BouncyCastle.Bcpg.HashAlgorithmTag hashingAlgo = Org.BouncyCastle.Bcpg.HashAlgorithmTag.Sha256;

            encryptionCertificate.TryGetPgpPublicEncryptionKey(out var publicKey, out var reason);
            if (publicKey == null)
                throw new System.Security.Cryptography.CryptographicException("No valid encryption key for certificate " + encryptionCertificate.FriendlyIdentification);

            // Both keys are checked before any passphrase prompt, so a missing encryption key
            // fails without asking the user.
            signCertificate.TryGetPgpSecretSigningKey(out var signingKey, out reason);
            if (signingKey == null)
                throw new System.Security.Cryptography.CryptographicException("No valid signing key for certificate " + signCertificate.FriendlyIdentification);
            Org.BouncyCastle.Bcpg.OpenPgp.PgpPrivateKey privateKey;
            // Same unlock loop as SignMessageInternal: repeat until extraction succeeds, or stop
            // with NoPassphraseException when the handler is missing or cancels.
            while (true)
            {
                var passphrase = GetPassphrase(signingKey.KeyId, signCertificate);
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
            var sigGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpSignatureGenerator(signingKey.PublicKey.Algorithm, hashingAlgo);
            sigGen.InitSign(textDocument ? Org.BouncyCastle.Bcpg.OpenPgp.PgpSignature.CanonicalTextDocument : Org.BouncyCastle.Bcpg.OpenPgp.PgpSignature.BinaryDocument, privateKey);

            var signerId = GetSignerId(signCertificate, signerAddress, signingKey);

            var spGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpSignatureSubpacketGenerator();
            spGen.SetSignerUserId(false, signerId);
            sigGen.SetHashedSubpackets(spGen.Generate());

            // Compression, literal and encryption generators are opened below from outside in, and
            // later closed in reverse order.
            var comprGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpCompressedDataGenerator(Org.BouncyCastle.Bcpg.CompressionAlgorithmTag.Zip);
            var litGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpLiteralDataGenerator();
            var encryptedGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpEncryptedDataGenerator(SymmetricKeyAlgorithm, true, new Org.BouncyCastle.Security.SecureRandom());

            encryptedGen.AddMethod(publicKey);

            // Three separate 4096-byte pooled arrays: packet buffers for the encrypted and literal
            // streams, and a read buffer for copying the input; all return to the pool when the
            // method exits.
            using var br = ArrayPool<byte>.Shared.RefRent(4096, out var paddingBuffer);
            using var br2 = ArrayPool<byte>.Shared.RefRent(4096, out var inDataBuffer);
            using var br3 = ArrayPool<byte>.Shared.RefRent(4096, out var buffer);

            var outputStream = new ScatteredMemoryStream();

            var armor = new Org.BouncyCastle.Bcpg.ArmoredOutputStream(outputStream);
            // The encrypted layer wraps the armor and the compressed layer wraps the encrypted
            // one, so everything written to comp is compressed, then encrypted, then armored.
            var enc = encryptedGen.Open(armor, paddingBuffer);
            var comp = comprGen.Open(enc);

            // The one-pass header must come before the literal data so a reader can hash the
            // content while it streams through; false marks it as the last signature of this
            // message.
            sigGen.GenerateOnePassVersion(false).Encode(comp);

            // Literal data goes into the compressed stream, the same layer as both signature
            // packets.
            var los = litGen.Open(comp, 'b', "_CONSOLE", System.DateTime.UtcNow, inDataBuffer);
            while (true)
            {
                var readBytes = data.Read(buffer, 0, buffer.Length);
                if (readBytes <= 0)
                    break;

                // Each chunk is hashed and written in the same pass.
                sigGen.Update(buffer, 0, readBytes);
                los.Write(buffer, 0, readBytes);
            }
            // The literal packet is finished before the final signature is encoded, so the
            // signature follows the literal data in the compressed stream.
            los.Flush();
            los.Close();
            litGen.Close();

            // Signature is computed over every byte passed to Update above.
            sigGen.Generate().Encode(comp);

            // Closing from compression outward writes each layer's trailing data before the armor
            // is finished.
            comp.Close();
            comprGen.Close();

            enc.Flush();
            enc.Close();

            // The armor is closed last so its checksum and footer cover the whole encrypted
            // packet.
            encryptedGen.Close();
            armor.Close();

            outputStream.Position = 0;
            return outputStream;
        }

        /// <summary>
        /// Decrypts an armored or binary message with a locally held private key and fills a
        /// PGPDecodedMessage with key, algorithm, signature and integrity details. Message holds
        /// readable plaintext only when the content passes these checks; otherwise it holds the
        /// input text.
        /// </summary>
        public PGPDecodedMessage DecryptMessage(string encMessage, DateTime effectiveDateUtc, MailAddress originatorAddress)
        {
            var result = new PGPDecodedMessage();
            ScatteredMemoryStream decryptedDataStream = null;
            result.IsEncrypted = true;

            try
            {
                // The string is encoded to UTF-8 bytes in pooled chunks; see
                // StringAsSeekableStream.
                using var inputStream = StringAsSeekableStream(encMessage, Encoding.UTF8);
                // GetDecoderStream returns an ArmoredInputStream when the input is armored, which
                // is how the charset armor header becomes readable below.
                var decodedInputStream = Org.BouncyCastle.Bcpg.OpenPgp.PgpUtilities.GetDecoderStream(inputStream);
                var msgCharset = Encoding.UTF8;
                // A Charset armor header overrides UTF-8 for decoding the plaintext and for
                // canonicalizing text signatures.
                if (decodedInputStream is Org.BouncyCastle.Bcpg.ArmoredInputStream armored)
                    msgCharset = GetEncodingFromHeader(armored) ?? Encoding.UTF8;
                var pgpObjectFactory = new Org.BouncyCastle.Bcpg.OpenPgp.PgpObjectFactory(decodedInputStream);
                // the first object might be a PGP marker packet.

                if (!(pgpObjectFactory.NextPgpObject() is Org.BouncyCastle.Bcpg.OpenPgp.PgpEncryptedDataList encryptedData))
                    encryptedData = pgpObjectFactory.NextPgpObject() as Org.BouncyCastle.Bcpg.OpenPgp.PgpEncryptedDataList;

                if (encryptedData == null)
                    throw new FormatException(Security_base.UnexpectedPgpMessageStructure + " #1");

                Org.BouncyCastle.Bcpg.OpenPgp.PgpPublicKeyEncryptedData pgpEncryptedData = null;
                Org.BouncyCastle.Bcpg.OpenPgp.PgpPrivateKey privateKey = null;
                Org.BouncyCastle.Bcpg.OpenPgp.PgpSecretKey secretKey = null;
                Certificate certificate = null;
                // The explicit element type in foreach casts every item; a password-based item
                // would throw an invalid cast, which the outer catch turns into IsMessageFormatOk
                // false.
                foreach (Org.BouncyCastle.Bcpg.OpenPgp.PgpPublicKeyEncryptedData pked in encryptedData.GetEncryptedDataObjects())
                {
                    pgpEncryptedData = pked;
                    if (pgpEncryptedData == null)
                        throw new FormatException(Security_base.UnexpectedPgpMessageStructure + " #2");
                    result.IsMessageFormatOk = true;
                    result.EncryptionKeyId = pgpEncryptedData.KeyId.ToString("X");
                    // Recipients are tried in order until one key id matches a local secret key;
                    // that call prompts for the passphrase and returns only with an unlocked key
                    // or by throwing.
                    privateKey = GetPrivateKeyWithId(pgpEncryptedData.KeyId, out secretKey, out certificate);
                    if (privateKey != null)
                        break;
                }
                // No local key for any recipient: the result keeps the encrypted text and reports
                // the key as unavailable.
                if (privateKey == null || secretKey == null || pgpEncryptedData == null || certificate == null)
                {
                    result.IsEncryptionKeyAvailable = false;
                    result.Message = encMessage;
                    return result;
                }

                result.IsEncryptionKeyAvailable = true;
                // Set unconditionally because GetPrivateKeyWithId returns a key only after the
                // passphrase unlocked it.
                result.IsEncryptionKeyPasswordOk = true;
                result.EncryptionKeyAlgorithm = PGPHelper.GetPublicKeyAlgorithmName(privateKey.PublicKeyPacket.Algorithm);
                result.EncryptionKeySize = secretKey.PublicKey.BitStrength;
                result.EncryptionKeyUserId = certificate.Subject;
                result.EncryptionSymmetricAlgorithm = PGPHelper.GetSymmetricAlgorithmName(pgpEncryptedData.GetSymmetricAlgorithm(privateKey));
                result.PublicKeyCreationDate = secretKey.PublicKey.CreationTime;
                // Validity of the encryption key is judged against the caller's effective date,
                // not the current time.
                SetExpirationFields(effectiveDateUtc, result, secretKey.PublicKey);

                using (var decDataStream = pgpEncryptedData.GetDataStream(privateKey))
                {
                    var datafactory = new Org.BouncyCastle.Bcpg.OpenPgp.PgpObjectFactory(decDataStream);
                    // Expected order inside the decrypted data: optional compressed wrapper,
                    // optional one-pass signature list, literal data, then the signature list when
                    // signed.
                    var msg = datafactory.NextPgpObject();

                    // if the message is compressed, we need to decompress it.

                    if (msg is Org.BouncyCastle.Bcpg.OpenPgp.PgpCompressedData compressed)
                    {
                        using (var pkdStream = compressed.GetDataStream())
                        {
                            datafactory = new Org.BouncyCastle.Bcpg.OpenPgp.PgpObjectFactory(pkdStream);
                        }
                        msg = datafactory.NextPgpObject();
                    }

                    // if it's a signed message, there might be an OnePassSignatureList.
                    if (msg is Org.BouncyCastle.Bcpg.OpenPgp.PgpOnePassSignatureList)
                    {
                        // Only the presence of the one-pass list marks the message as signed; its
                        // contents are skipped and the signature packet after the literal data is
                        // read instead.
                        result.IsSigned = true;
                        msg = datafactory.NextPgpObject();
                    }

                    // If the next object is not literal data, decryptedDataStream stays null and
                    // Message becomes empty below.
                    if (msg is Org.BouncyCastle.Bcpg.OpenPgp.PgpLiteralData literal)
                    {
                        using (var unc = literal.GetInputStream())
                        {
                            // Plaintext is buffered in memory so it can be read twice: once for
                            // signature verification through CreateNewStream and once for the
                            // readable message.
                            decryptedDataStream = new ScatteredMemoryStream();
                            unc.CopyTo(decryptedDataStream);
                            decryptedDataStream.Position = 0;
                            result.IsDecryptedSuccessfuly = true;
                        }
                    }

                    // if the message is signed, then the literal data is followed by a signature packet
                    if (result.IsSigned)
                    {
                        Org.BouncyCastle.Bcpg.OpenPgp.PgpSignature signature = null;
                        msg = datafactory.NextPgpObject();

                        // Only the first signature of the list is checked; an empty or missing
                        // list throws and ends in the outer catch as a format error.
                        if (msg is Org.BouncyCastle.Bcpg.OpenPgp.PgpSignatureList signatureList && signatureList.Count > 0)
                        {
                            signature = signatureList[0];
                            result.IsSignatureFormatOk = true;
                            // trimLineEnds is false, so text signatures are checked over
                            // CRLF-normalized lines with trailing spaces kept.
                            VerifySignature(signature, result, decryptedDataStream?.CreateNewStream() ?? Stream.Null, originatorAddress, msgCharset, trimLineEnds: false);
                        }
                        else
                            throw new FormatException(Security_base.UnexpectedPgpMessageStructure + " #3");

                    }
                    // With literal data present, plaintext is exposed only when the message is
                    // unsigned or its signature verified.
                    if (decryptedDataStream == null)
                    {
                        result.Message = string.Empty;
                    }
                    else if (!result.IsSigned || result.IsSignatureVerified) // if message is unsigned or signature is verified, then good to go
                    {
                        using (var sr = new StreamReader(decryptedDataStream, msgCharset))
                        {
                            result.Message = sr.ReadToEnd();
                        }
                    }
                    else
                    {
                        // do not make message readable, in case it was tampered with
                        result.Message = encMessage;
                    }
                }

                // Integrity is checked after the content stream has been read through; a failed
                // check replaces any plaintext set above with the input text.
                if (pgpEncryptedData.IsIntegrityProtected())
                {
                    result.HasIntegrityProtection = true;
                    if (!pgpEncryptedData.Verify())
                    {
                        result.IsIntegrityVerified = false;
                        result.Message = encMessage;
                    }
                    else
                        result.IsIntegrityVerified = true;
                }
                else
                {
                    result.HasIntegrityProtection = false;
                    // With neither integrity protection nor a signature, the plaintext is withheld
                    // even though decryption succeeded.
                    if (!result.IsSigned) // unsigned messages without integrity protection are suspect
                    {
                        result.Message = encMessage;
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                // A cancelled or unanswered passphrase request is passed on to the caller; every
                // other failure is reported as a malformed message carrying the input text.
                if (e is NoPassphraseException)
                    throw;

                result.IsMessageFormatOk = false;
                result.Message = encMessage;
                return result;
            }
        }

        /// <summary>
        /// Verifies a cleartext-signed armored text: extracts the clear text, removes one trailing
        /// newline, then checks the armored signature over the remaining bytes with trailing
        /// whitespace stripped.
        /// </summary>
        public PGPDecodedMessage DecodeSignedOnlyMessage(string signedMessage, MailAddress signerAddress, Encoding encoding)
        {
            var result = new PGPDecodedMessage();
            result.IsEncrypted = false;
            result.IsSigned = true;

            try
            {
                // The caller's encoding turns the string into bytes; a Charset armor header may
                // replace it for reading the text back.
                using (var msgStream = new MemoryStream(encoding.GetBytes(signedMessage)))
                using (var armoredInputStream = new Org.BouncyCastle.Bcpg.ArmoredInputStream(msgStream))
                {
                    using (var clearTextBuffer = new ScatteredMemoryStream())
                    {
                        int b;
                        // Bytes are read one at a time while the stream reports clear text;
                        // reaching the end of input before the cleartext section ends throws, and
                        // the catch marks the signature format as bad.
                        do
                        {
                            b = armoredInputStream.ReadByte();
                            if (b < 0)
                                throw new Exception();
                            if (armoredInputStream.IsClearText())
                                clearTextBuffer.WriteByte((byte)b);
                        }
                        while (armoredInputStream.IsClearText());
                        // Headers are read after the cleartext loop, when the stream has moved
                        // past the cleartext section.
                        encoding = GetEncodingFromHeader(armoredInputStream) ?? encoding;
                        clearTextBuffer.Position = 0;
                        // Byte length kept alongside the decoded string so the trailing newline
                        // can be cut from the verified range as well.
                        long clearTextLength = clearTextBuffer.Length;
                        using (StreamReader streamReader = new StreamReader(clearTextBuffer.CreateNewStream(), encoding))
                        {
                            result.Message = streamReader.ReadToEnd();
                        }
                        // strip last newline
                        if (result.Message.EndsWith("\r\n"))
                        {
                            result.Message = result.Message.Substring(0, result.Message.Length - 2);
                            // The byte range shrinks by the same count of removed newline
                            // characters, matching the CRLF that SignMessageInternal appends after
                            // the data and does not hash.
                            clearTextLength -= 2;
                        }
                        else if (result.Message.EndsWith("\n"))
                        {
                            result.Message = result.Message.Substring(0, result.Message.Length - 1);
                            clearTextLength--;
                        }

                        // The armored stream is now positioned at the signature block that follows
                        // the clear text.
                        var pgpFact = new Org.BouncyCastle.Bcpg.OpenPgp.PgpObjectFactory(armoredInputStream);

                        // Any other object type fails the cast and an empty list fails the index;
                        // both end in the catch below.
                        var sigList = (Org.BouncyCastle.Bcpg.OpenPgp.PgpSignatureList)pgpFact.NextPgpObject();
                        var sig = sigList[0];
                        result.IsSignatureFormatOk = true;
                        // trimLineEnds true strips trailing spaces and tabs per line, the same
                        // canonical form SignTextMessage signed.
                        VerifySignature(sig, result, clearTextBuffer.CreateNewStream(0, (int)clearTextLength), signerAddress, encoding, trimLineEnds: true);

                        // The readable text is kept when the key is known, even if the signature
                        // did not verify; IsSignatureVerified tells the caller which case applies.
                        if (!result.IsSignatureKeyAvailable) // do not alter contents of signed message if we cannot verify signature
                            result.Message = signedMessage;

                        return result;
                    }
                }
            }

            catch (Exception)
            {
                // Any failure in reading or parsing lands here and returns the input unchanged.
                result.IsSignatureFormatOk = false;
                result.Message = signedMessage;
                return result;
            }
        }
        #endregion

        /// <summary>
        /// Writes an armored secret key ring, a CRLF, then an armored public key ring to
        /// outputStream. The ring has an RSA primary key for signing and certifying and an RSA
        /// subkey for encryption, both of bitSize bits.
        /// </summary>
        public void GenerateKeyPair(string username, string password, int bitSize, Stream outputStream)
        {
            // Public exponent 0x10001 (65537) and prime certainty 25; the same generator produces
            // both key pairs.
            Org.BouncyCastle.Crypto.IAsymmetricCipherKeyPairGenerator kpg = Org.BouncyCastle.Security.GeneratorUtilities.GetKeyPairGenerator("RSA");
            kpg.Init(new Org.BouncyCastle.Crypto.Parameters.RsaKeyGenerationParameters(
                Org.BouncyCastle.Math.BigInteger.ValueOf(0x10001),
                new Org.BouncyCastle.Security.SecureRandom(),
                bitSize, 25));
            // Primary key: its flags allow signing and certifying only.
            var kp = new Org.BouncyCastle.Bcpg.OpenPgp.PgpKeyPair(Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.RsaGeneral, kpg.GenerateKeyPair(), DateTime.UtcNow);
            var signatureGenerator1 = new Org.BouncyCastle.Bcpg.OpenPgp.PgpSignatureSubpacketGenerator();
            signatureGenerator1.SetKeyFlags(false, Org.BouncyCastle.Bcpg.OpenPgp.PgpKeyFlags.CanSign | Org.BouncyCastle.Bcpg.OpenPgp.PgpKeyFlags.CanCertify);
            // A second, independent key pair becomes the encryption subkey.
            var kpEnc = new Org.BouncyCastle.Bcpg.OpenPgp.PgpKeyPair(Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.RsaGeneral, kpg.GenerateKeyPair(), DateTime.UtcNow);
            var signatureGenerator2 = new Org.BouncyCastle.Bcpg.OpenPgp.PgpSignatureSubpacketGenerator();
            signatureGenerator2.SetKeyFlags(false, Org.BouncyCastle.Bcpg.OpenPgp.PgpKeyFlags.CanEncryptCommunications | Org.BouncyCastle.Bcpg.OpenPgp.PgpKeyFlags.CanEncryptStorage);
            // The username becomes the user id certified with the default certification level, and
            // the password protects the secret keys with CAST5.
            Org.BouncyCastle.Bcpg.OpenPgp.PgpKeyRingGenerator keyRingGen = new Org.BouncyCastle.Bcpg.OpenPgp.PgpKeyRingGenerator(
                Org.BouncyCastle.Bcpg.OpenPgp.PgpSignature.DefaultCertification, kp, username, Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Cast5, true, password.ToArray()
                , true, signatureGenerator1.Generate(), null, new Org.BouncyCastle.Security.SecureRandom());

            // The subkey is bound to the primary with its own flags for encrypting communications
            // and storage.
            keyRingGen.AddSubKey(kpEnc, signatureGenerator2.Generate(), null);
            using (var armoredOs = new Org.BouncyCastle.Bcpg.ArmoredOutputStream(outputStream))
            {
                var secretKeyRing = keyRingGen.GenerateSecretKeyRing();
                secretKeyRing.Encode(armoredOs);
                armoredOs.Close();
            }
            // The CRLF separates the two armored blocks on the same stream; the stream is neither
            // rewound nor closed here.
            outputStream.WriteByte((byte)'\r');
            outputStream.WriteByte((byte)'\n');
            using (var armoredOs2 = new Org.BouncyCastle.Bcpg.ArmoredOutputStream(outputStream))
            {
                var publicKeyRing = keyRingGen.GeneratePublicKeyRing();
                publicKeyRing.Encode(armoredOs2);
                armoredOs2.Close();
            }
        }

        #region Helper methods
        /// <summary>
        /// Encodes public and secret keys from the array into one armored block; items of any other
        /// type are skipped without error, and an empty array yields an armored block with no keys.
        /// </summary>
        public static Stream GetArmoredStreamFromKey(object[] keys)
        {
            var outputStream = new ScatteredMemoryStream();
            var aos = new Org.BouncyCastle.Bcpg.ArmoredOutputStream(outputStream);

            foreach (var key in keys)
            {
                // Exact runtime type decides the encoding; a key pair or ring object would be
                // ignored.
                if (key is Org.BouncyCastle.Bcpg.OpenPgp.PgpPublicKey publicKey)
                    publicKey.Encode(aos);
                else if (key is Org.BouncyCastle.Bcpg.OpenPgp.PgpSecretKey secretKey)
                    secretKey.Encode(aos);
            }

            aos.Close();
            outputStream.Position = 0;
            return outputStream;
        }

        /// <summary>
        /// Returns the key whose id matches exactly, which may be a subkey of the certificate
        /// found; null when no certificate or no matching key exists, and certificate may still be
        /// set in that case.
        /// </summary>
        public Org.BouncyCastle.Bcpg.OpenPgp.PgpPublicKey GetPublicKeyWithId(long keyId, out Certificate certificate)
        {
            certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithPublicKeyList);
            if (certificate == null || certificate.PgpPublicKeyList == null)
                return null;

            // The lookup finds the certificate, but the loop selects the key, because one
            // certificate can hold several keys.
            foreach (var publicKey in certificate.PgpPublicKeyList)
            {
                if (publicKey.KeyId == keyId)
                    return publicKey;
            }
            return null;
        }

        /// <summary>
        /// Finds the secret key with the given id and unlocks it, prompting for the passphrase
        /// until extraction succeeds. Returns null with secretKey null when nothing matches; a
        /// cancelled prompt throws NoPassphraseException.
        /// </summary>
        public Org.BouncyCastle.Bcpg.OpenPgp.PgpPrivateKey GetPrivateKeyWithId(long keyId, out Org.BouncyCastle.Bcpg.OpenPgp.PgpSecretKey secretKey, out Certificate certificate)
        {
            secretKey = null;
            certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithSecretKeyList);
            if (certificate == null || certificate.PgpSecretKeyList == null)
                return null;

            // Only the first matching key is used, because a successful extraction returns at
            // once.
            foreach (var key in certificate.PgpSecretKeyList)
            {
                if (key.KeyId == keyId)
                {
                    secretKey = key;
                    // The retry loop is entered as soon as the id matches, so any key found
                    // locally always triggers a prompt.
                    while (true)
                    {
                        var passphrase = GetPassphrase(keyId, certificate);
                        if (passphrase == null)
                        {
                            ValidatePassphrase(keyId, certificate, "", false);
                            continue;
                        }
                        try
                        {
                            Org.BouncyCastle.Bcpg.OpenPgp.PgpPrivateKey privateKey = key.ExtractPrivateKeyUtf8(passphrase.ToCharArray());
                            ValidatePassphrase(keyId, certificate, passphrase, true);
                            return privateKey;
                        }
                        catch (Exception)
                        {
                            ValidatePassphrase(keyId, certificate, "", false);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Chooses the user id for the signature in four steps, returning the first that yields a
        /// value; the result is null if the key and certificate carry no user ids.
        /// </summary>
        static string GetSignerId(Certificate signCertificate, MailAddress signerAddress, Org.BouncyCastle.Bcpg.OpenPgp.PgpSecretKey signingKey)
        {
            // First choice: a user id on the signing key whose parsed address equals
            // signerAddress.
            var signerId = signingKey.PublicKey.GetUserIds().Cast<string>().FirstOrDefault(userId => MailAddress.TryCreateFromDisplay(userId, out var addr) && addr.EqualAddress(signerAddress));

            // Second: the first user id on the signing key, whatever its address.
            if (signerId == null)
                signerId = signingKey.PublicKey.GetUserIds().Cast<string>().FirstOrDefault();

            // Third: a matching address among the user ids of all public keys in the certificate.
            if (signerId == null)
                signerId = signCertificate.PgpPublicKeyList.SelectMany(k => k.GetUserIds().Cast<string>()).FirstOrDefault(userId => MailAddress.TryCreateFromDisplay(userId, out var addr) && addr.EqualAddress(signerAddress));

            // Last: the first user id of any public key in the certificate.
            if (signerId == null)
                signerId = signCertificate.PgpPublicKeyList.SelectMany(k => k.GetUserIds().Cast<string>()).FirstOrDefault();
            return signerId;
        }

        /// <summary>
        /// Fills signature fields of decodedMessage, looks up the public key by the signature's key
        /// id and, when found, hashes the message and verifies. Text signatures are canonicalized
        /// first; trimLineEnds decides whether trailing spaces and tabs are stripped.
        /// </summary>
        private void VerifySignature(Org.BouncyCastle.Bcpg.OpenPgp.PgpSignature sig, PGPDecodedMessage decodedMessage, Stream message, MailAddress signerAddress, Encoding encoding, bool trimLineEnds)
        {
            decodedMessage.IsSigned = true;
            decodedMessage.SignatureKeyId = sig.KeyId.ToString("X");
            decodedMessage.SignatureHashAlgorithm = PGPHelper.GetHashAlgorithmName(sig.HashAlgorithm);
            decodedMessage.SignatureKeyAlgorithm = PGPHelper.GetPublicKeyAlgorithmName(sig.KeyAlgorithm);
            decodedMessage.SignatureCreationTime = sig.CreationTime;
            // The certificate out value is not used; only the key matters for verification.
            var publicKey = GetPublicKeyWithId(sig.KeyId, out Certificate certificate);
            if (publicKey == null)
            {
                decodedMessage.IsSignatureKeyAvailable = false;
            }
            else
            {
                decodedMessage.PublicKeyCreationDate = publicKey.CreationTime;
                // Key validity is judged at the signature's creation time, unlike DecryptMessage
                // which uses the caller's date for the encryption key.
                SetExpirationFields(sig.CreationTime, decodedMessage, publicKey);
                decodedMessage.IsSignatureKeyAvailable = true;
                // find key user id equal by address to signerAddress
                string fullUserId = null;
                // Every match assigns fullUserId, so when several user ids match, the last one
                // wins.
                foreach (var userId in publicKey.GetUserIds().Cast<string>())
                    if (MailAddress.TryCreateFromDisplay(userId, out var addr) && addr.EqualAddress(signerAddress) && signerAddress != null)
                        fullUserId = userId;
                // Records whether any user id matched the expected signer before the fallback
                // below fills the field.
                decodedMessage.IsSignatureKeyUserIdMatching = fullUserId != null;
                if (fullUserId == null) // else take first id
                {
                    foreach (var userId in publicKey.GetUserIds().Cast<string>())
                    {
                        fullUserId = userId;
                        break;
                    }
                }
                decodedMessage.SignatureKeyUserId = fullUserId;
                sig.InitVerify(publicKey);

                Stream msgMaterialStream;
                // BinaryDocument signatures hash the raw bytes; any other type goes through
                // MakeTextStreamCanonical.
                if (sig.SignatureType == Org.BouncyCastle.Bcpg.OpenPgp.PgpSignature.BinaryDocument)
                    msgMaterialStream = message;
                else
                    msgMaterialStream = MakeTextStreamCanonical(message, trimLineEnds);

                using var br = ArrayPool<byte>.Shared.RefRent(16384, out byte[] buffer);
                while (true)
                {
                    int readCount = msgMaterialStream.Read(buffer, 0, buffer.Length);
                    if (readCount <= 0)
                        break;
                    sig.Update(buffer, 0, readCount);
                }
                // Verify compares against every byte passed to Update; a mismatch sets
                // IsSignatureVerified to false rather than throwing.
                if (sig.Verify())
                    decodedMessage.IsSignatureVerified = true;
                else
                    decodedMessage.IsSignatureVerified = false;
            }
        }

        /// <summary>
        /// Returns a stream that yields the input with each line ending as CRLF; with
        /// removeTrailingWhitespace, spaces and tabs at line ends are dropped. For example "ab
        /// \t\n" becomes "ab\r\n", and "ab\ncd" becomes "ab\r\ncd". A background task fills a pipe
        /// that the returned stream reads.
        /// </summary>
        internal static Stream MakeTextStreamCanonical(Stream message, bool removeTrailingWhitespace)
        {
            // The pipe decouples the background producer from the consumer; the reader side
            // becomes the returned stream.
            var pipe = new Pipe();
            var reader = PipeReader.Create(message);
            var writer = pipe.Writer;

            // Producer loop: reads chunks, writes completed lines, and leaves unconsumed bytes in
            // the reader until more data or the end arrives.
            async Task BufferData()
            {
                try
                {
                    while (true)
                    {
                        // TryRead returns data already buffered without awaiting; otherwise the
                        // loop waits for the next chunk.
                        var rr = reader.TryRead(out var rrv) ? rrv : await reader.ReadAsync().ConfigureAwait(false);
                        if (rr.IsCanceled)
                            throw new OperationCanceledException();
                        // posEnd is the point after the last line end that was written; bytes past
                        // it are still pending.
                        LookForNewLine(rr.Buffer, out var posEnd);

                        // At end of input, bytes after the last written line end go out unchanged,
                        // with no line end added.
                        if (rr.IsCompleted)
                        {
                            // When posEnd equals the buffer end, nothing is pending and no tail is
                            // written.
                            if (!rr.Buffer.End.Equals(posEnd))
                            {
                                var sqTail = rr.Buffer.Slice(posEnd);
                                WriteData(sqTail);
                            }
                            break;
                        }

                        // Tell the PipeReader how much of the buffer was examined and consumed
                        reader.AdvanceTo(posEnd, rr.Buffer.End);
                    }
                }
                catch (Exception e)
                {
                    // Passing the exception to the writer makes the reading side see it as a
                    // failed read instead of a clean end of data.
                    await writer.CompleteAsync(e).ConfigureAwait(false);
                }
                finally
                {
                    // Complete the PipeWriter, either notifying PipeReader of the end of data
                    // or notifying the producer if there was an error.
                    await writer.CompleteAsync().ConfigureAwait(false);
                }
            }

            // this method writes data with maximum size of 4k (to avoid excessive memory allocation if memory subsegments overlap adjacent '\r' and '\n' symbols resulting in pathological case)
            void WriteData(ReadOnlySequence<byte> sq)
            {
                // Copies in 4096-byte pieces so each GetSpan request stays bounded even for a long
                // run of text without line ends.
                while (sq.Length > 4096)
                {
                    var sliceSq = sq.Slice(0, 4096);
                    var s = writer.GetSpan(4096);
                    sliceSq.CopyTo(s);
                    writer.Advance(4096);
                    sq = sq.Slice(4096);
                }

                // The remainder is at most 4096 bytes, so the int cast cannot overflow.
                var span = writer.GetSpan((int)sq.Length);
                sq.CopyTo(span);
                writer.Advance((int)sq.Length);
            }

            // looks for newline (ignoring whitespaces at the end of line: CR/LF) and outputs it (including last newline)
            void LookForNewLine(in ReadOnlySequence<byte> sequence, out SequencePosition posEnd)
            {
                // With stripping off, only CR and LF start a check, so spaces inside or at the end
                // of a line are copied unchanged.
                var whitespace = removeTrailingWhitespace ? M_WHITESPACE_CHARS.Span : M_NEWLINE_CHARS.Span;

                var posStart = sequence.GetPosition(0L);
                posEnd = sequence.GetPosition(0L);
                var sequenceReader = new SequenceReader<byte>(sequence);
                // Each hit marks a possible line end; posCurrent keeps where the whitespace run
                // began so the written line excludes it.
                while (sequenceReader.TryAdvanceToAny(whitespace, advancePastDelimiter: false))
                {
                    var lineEndFound = false;
                    var posCurrent = sequenceReader.Position;
                    // Skips the whole space and tab run, so a line end counts only if the run is
                    // followed directly by CR or LF.
                    if (removeTrailingWhitespace)
                        sequenceReader.AdvancePastAny((byte)' ', (byte)'\t');

                    // CR, LF, or CR followed by LF each count as one line end and are replaced by
                    // a single CRLF.
                    if (sequenceReader.IsNext((byte)'\r', advancePast: false))
                    {
                        sequenceReader.Advance(1);
                        lineEndFound = true;
                    }

                    if (sequenceReader.IsNext((byte)'\n', advancePast: false))
                    {
                        sequenceReader.Advance(1);
                        lineEndFound = true;
                    }

                    // When the whitespace run reaches the end of the examined data, the text
                    // before it is written and the run itself is not.
                    if (lineEndFound || sequenceReader.End)
                    {
                        // posStart is moved past the line end, so the next line starts after it;
                        // posEnd records how far the input has been consumed.
                        var subsq = sequence.Slice(posStart, posCurrent);
                        posStart = posEnd = sequenceReader.Position;
                        WriteData(subsq);
                        // The written line ending is always CRLF, whatever the input used.
                        if (lineEndFound)
                        {
                            var mem = writer.GetMemory(2);
                            mem.Span[0] = (byte)'\r';
                            mem.Span[1] = (byte)'\n';
                            writer.Advance(2);
                        }
                    }
                }
            }

            // Fire-and-forget: errors reach the consumer only through the pipe completion in the
            // catch above.
            _ = Task.Run(BufferData);

            return pipe.Reader.AsStream(leaveOpen: false);
        }

        /// <summary>
        /// Ensure stream has UTF8 encoding. If the input is ASCII encoded, no conversion is done
        /// </summary>
        /// <param name="inputStream">input stream</param>
        /// <param name="inputCharset">charset for <paramref name="inputStream"/></param>
        /// <returns>output stream encoded using UTF8</returns>
        internal static Stream EnsureUTF8(Stream inputStream, string inputCharset)
        {
            // ASCII is used when the charset is empty, whitespace or unknown; an unknown name
            // makes GetEncoding throw ArgumentException, which is swallowed.
            var enc = Encoding.ASCII;
            try
            {
                // For example "ISO-8859-1" resolves to a Latin-1 encoding and goes through
                // conversion below, while "us-ascii" or "utf-8" leave the stream untouched.
                if (!string.IsNullOrWhiteSpace(inputCharset))
                    enc = Encoding.GetEncoding(inputCharset);
            }
            catch (ArgumentException) { }

            // desired target encoding is ASCII or UTF8, so we are OK with streams in format ASCII or UTF8
            if (enc is ASCIIEncoding || enc is UTF8Encoding)
                return inputStream;

            // perform conversion
            return ConvertStreamEncoding(inputStream, enc, Encoding.UTF8);
        }
        /// <summary>
        /// Re-encodes a byte stream from one encoding to another on a background task and returns
        /// the reading side of a pipe.
        /// </summary>
        internal static Stream ConvertStreamEncoding(Stream input, Encoding inputEncoding, Encoding outputEncoding)
        {
            var pipe = new Pipe();
            var reader = PipeReader.Create(input);
            var writer = pipe.Writer;
            // Decoder and encoder are stateful, so a multi-byte sequence split between two buffer
            // segments is joined correctly because flush stays false until the end.
            var decoder = inputEncoding.GetDecoder();
            var encoder = outputEncoding.GetEncoder();

            // Runs unobserved; failures reach the consumer through the pipe completion.
            _ = Task.Run(async () =>
            {
                char[] charBuffer = ArrayPool<char>.Shared.Rent(2048);
                byte[] byteBuffer = ArrayPool<byte>.Shared.Rent(4096);
                try
                {
                    while (true)
                    {
                        var rr = await reader.ReadAsync().ConfigureAwait(false);
                        if (rr.IsCanceled)
                            throw new OperationCanceledException();

                        // Each contiguous segment of the read buffer is decoded and re-encoded in
                        // turn.
                        foreach (var m in rr.Buffer)
                        {
                            int cnt = decoder.GetChars(m.Span, charBuffer, flush: false);
                            cnt = encoder.GetBytes(charBuffer.AsSpan(0, cnt), byteBuffer, flush: false);
                            if (cnt > 0)
                                await writer.WriteAsync(byteBuffer.AsMemory(0, cnt)).ConfigureAwait(false);
                        }

                        // At end of input both converters are flushed to emit any pending partial
                        // character, then the loop exits.
                        if (rr.IsCompleted)
                        {
                            int cnt = decoder.GetChars(default, charBuffer, flush: true);
                            cnt = encoder.GetBytes(charBuffer.AsSpan(0, cnt), byteBuffer, flush: true);
                            if (cnt > 0)
                            {
                                await writer.WriteAsync(byteBuffer.AsMemory(0, cnt)).ConfigureAwait(false);
                                break;
                            }
                            else
                                break;
                        }

                        // All bytes read were converted, so the whole buffer is consumed.
                        reader.AdvanceTo(rr.Buffer.End);
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        // Completion with the error may itself throw; that is swallowed so the
                        // finally block still runs.
                        await writer.CompleteAsync(e).ConfigureAwait(false);
                    }
                    catch { }
                }
                finally
                {
                    await writer.CompleteAsync().ConfigureAwait(false);
                    // The rented buffers go back to the pool only after the producer has finished.
                    ArrayPool<char>.Shared.Return(charBuffer);
                    ArrayPool<byte>.Shared.Return(byteBuffer);
                }

            });

            return pipe.Reader.AsStream(leaveOpen: false);
        }
        /// <summary>
        /// Encodes a string into pooled byte arrays of bounded size and exposes them as one stream;
        /// an empty string gives no segments and so an empty stream.
        /// </summary>
        internal static Stream StringAsSeekableStream(string input, Encoding encoding)
        {
            // Chunks start at 32768 characters; a chunk whose bytes would exceed 65536 is
            // shortened by 1000 characters at a time.
            const int CHUNK_SIZE = 32768;
            const int BUFFER_SIZE_READ_SECURE = 65536;
            const int BUFFER_TAKE_FROM_READ_SECURE = 1000;
            var segments = new List<ReadOnlyMemory<byte>>();
            var arrays = new List<byte[]>();
            var encoder = encoding.GetEncoder();
            var remainingChars = input.AsSpan();
            while (remainingChars.Length > 0)
            {
                // The last chunk is whatever remains, flagged final so the encoder flushes its
                // state.
                var str = remainingChars.Length <= CHUNK_SIZE ? remainingChars : remainingChars.Slice(0, CHUNK_SIZE);
                var isFinal = str.Length == remainingChars.Length;
                var maxNeeded = encoder.GetByteCount(str, isFinal);
                // For example 32768 three-byte characters need 98304 bytes; eleven cuts leave
                // 21768 characters needing 65304 bytes, which fits.
                while (maxNeeded > BUFFER_SIZE_READ_SECURE)
                {
                    // A shortened chunk is never the last one, so isFinal becomes false and the
                    // encoder keeps any pending surrogate for the next chunk.
                    str = str.Slice(0, str.Length - BUFFER_TAKE_FROM_READ_SECURE);
                    maxNeeded = encoder.GetByteCount(str, isFinal = false);
                }
                // Rent may return a larger array; only the used bytes become the segment.
                var buffer = ArrayPool<byte>.Shared.Rent(maxNeeded);
                arrays.Add(buffer);
                var used = encoder.GetBytes(str, buffer, isFinal);
                var memory = buffer.AsMemory(0, used);
                segments.Add(memory);

                remainingChars = remainingChars.Slice(str.Length);
            }

            // The callback returns every rented array to the pool when ReadOnlyMemoriesStream
            // invokes it.
            return new ReadOnlyMemoriesStream(segments, () =>
            {
                foreach (var ar in arrays)
                {
                    ArrayPool<byte>.Shared.Return(ar);
                }
            });
        }
        /// <summary>
        /// Asks PassphraseNeeded for the passphrase of the given key; with no handler or a
        /// cancelled request it throws NoPassphraseException, which ends the retry loops. A null
        /// passphrase is returned unchanged.
        /// </summary>
        private string GetPassphrase(long keyId, Certificate certificate)
        {
            if (PassphraseNeeded != null)
            {
                var e = new PassphraseEventArgs(keyId, certificate.FriendlyName);
                PassphraseNeeded(this, e);
                // Cancel is the only way for a handler to stop the prompting; otherwise callers
                // keep asking.
                if (e.Cancel)
                    throw new NoPassphraseException(keyId, certificate.Subject);
                return e.Passphrase;
            }
            else
                throw new NoPassphraseException(keyId, certificate.Subject);
        }
        /// <summary>
        /// Reports a passphrase attempt to PassphraseValidated; nothing is raised without a
        /// handler.
        /// </summary>
        private void ValidatePassphrase(long keyId, Certificate certificate, string passphrase, bool valid)
        {
            if (PassphraseValidated != null)
            {
                var e = new PassphraseEventArgs(keyId, certificate.FriendlyName);
                // Cancel carries the failure flag here, true for a rejected passphrase, and
                // invalid attempts pass an empty passphrase.
                e.Cancel = !valid;
                e.Passphrase = passphrase;
                PassphraseValidated(this, e);
            }
        }

        /// <summary>
        /// Finds the first armor header beginning with "charset" in any case and resolves the text
        /// after its colon through CharsetEncoding; returns null when there is no header, no colon,
        /// or whatever CharsetEncoding returns.
        /// </summary>
        private Encoding GetEncodingFromHeader(Org.BouncyCastle.Bcpg.ArmoredInputStream stream)
        {
            // GetArmorHeaders may return null, which the null-conditional turns into no header.
            string header = stream.GetArmorHeaders()?.FirstOrDefault(s => s.ToLower().StartsWith("charset"));
            if (header == null)
                return null;

            var sepPos = header.IndexOf(':');
            if (sepPos == -1)
                return null;

            // The span starts right after the colon, so any space before the charset name is
            // passed along.
            var sp = header.AsSpan(sepPos + 1);
            return CharsetEncoding.GetEncoding(ref sp);
        }

        /// <summary>
        /// Sets PublicKeyExpirationDate and IsPublicKeyInValidityPeriod for publicKey as seen at
        /// effectiveDateUtc.
        /// </summary>
        private static void SetExpirationFields(DateTime effectiveDateUtc, PGPDecodedMessage decodedMessage, Org.BouncyCastle.Bcpg.OpenPgp.PgpPublicKey publicKey)
        {
            // For example, 86400 valid seconds give an expiration one day after the key's creation
            // time.
            var seconds = publicKey.GetValidSecondsWorkaround();
            if (seconds == 0) // class PgpPublicKey (libbouncy) does not share details around this correctly
                decodedMessage.PublicKeyExpirationDate = null;
            else
                decodedMessage.PublicKeyExpirationDate = publicKey.CreationTime + TimeSpan.FromSeconds(seconds);

            // Both bounds are inclusive; with no expiration the upper bound is DateTime.MaxValue,
            // so only a date before creation fails.
            decodedMessage.IsPublicKeyInValidityPeriod = (publicKey.CreationTime <= effectiveDateUtc) && (effectiveDateUtc <= (decodedMessage.PublicKeyExpirationDate ?? DateTime.MaxValue));
        }

        #region Events
        /// <summary>
        /// Raised before each unlock attempt; the handler sets Passphrase, or sets Cancel to stop
        /// with NoPassphraseException.
        /// </summary>
        public event EventHandler<PassphraseEventArgs> PassphraseNeeded;
        /// <summary>
        /// Raised after each attempt; Cancel false means the passphrase unlocked the key and
        /// Passphrase holds it.
        /// </summary>
        public event EventHandler<PassphraseEventArgs> PassphraseValidated;
        #endregion
        #endregion
    }
}
