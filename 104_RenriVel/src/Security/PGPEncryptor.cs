/*
 * Builds ASCII-armored OpenPGP output (cleartext or detached signatures, encrypted data, or
 * signed-and-encrypted data), reads such messages back into a PGPDecodedMessage, and generates RSA
 * key rings, all on top of BouncyCastle. Text input is first re-encoded to UTF-8 by EnsureUTF8,
 * and for signing its line endings are made canonical by MakeTextStreamCanonical; both return
 * pipe-backed streams that a background task fills, so they can only be read forward. Keys come
 * from the injected SecurityManager, and unlocking a secret key loops on the PassphraseNeeded
 * event, reporting each attempt through PassphraseValidated, until it succeeds or
 * NoPassphraseException is thrown. Output streams are ScatteredMemoryStream instances rewound to
 * position 0, and most decoding failures come back as flags on the result rather than as
 * exceptions.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipelines;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.Helpers;

namespace RenriVel.Security
{
	/// <summary>
	/// Contains OpenPGP encryption methods.
	/// </summary>
	internal class PGPEncryptor
	{
		/// <summary>
		/// Bytes searched by ProcessLines when trailing whitespace is stripped: a space or tab may
		/// begin a run of trailing whitespace before a line break, so it must stop the scan just as
		/// CR and LF do.
		/// </summary>
		private static readonly ReadOnlyMemory<byte> M_WHITESPACE_CHARS = new byte[] { (byte)' ', (byte)'\t', (byte)'\r', (byte)'\n' };
		/// <summary>
		/// Bytes searched by ProcessLines when only line endings are normalised, so spaces and tabs
		/// are copied through untouched.
		/// </summary>
		private static readonly ReadOnlyMemory<byte> M_NEWLINE_CHARS = new byte[] { (byte)'\r', (byte)'\n' };

		/// <summary>
		/// The algorithm used to make hash of the message.
		/// </summary>
		public const HashAlgorithmTag HashingAlgorithm = HashAlgorithmTag.Sha256;

		/// <summary>
		/// The algorithm used to encrypt the message.
		/// </summary>
		public const SymmetricKeyAlgorithmTag SymmetricKeyAlgorithm = SymmetricKeyAlgorithmTag.Aes256;

		/// <summary>
		/// Occurs when the passphrase for a private key is needed. You must set the <see cref="PassphraseValidated"/> event or set the Passphrase in the <see cref="PassphraseEventArgs"/>.
		/// </summary>
		public event EventHandler<PassphraseEventArgs>? PassphraseNeeded;

		/// <summary>
		/// Occurs after the passphrase needed event. This event is raised when the given passphrase was used, but the key cannot be unlocked. Set the passphrase to be used in this event.
		/// </summary>
		public event EventHandler<PassphraseEventArgs>? PassphraseValidated;

		/// <summary>
		/// Used only for looking up certificates by key id in GetPublicKeyWithId and
		/// GetPrivateKeyWithId.
		/// </summary>
		private readonly SecurityManager securityManager;

		/// <summary>
		/// A static constructor runs once before the type is first used, so every
		/// ArmoredOutputStream created afterwards, including those in GenerateKeyPair and
		/// GetArmoredStreamFromKey, sees the patched value; if the field is not found, the
		/// null-conditional call leaves the library default in place.
		/// </summary>
		static PGPEncryptor()
		{
			//
			// BouncyCastle's ArmoredOutputStream doesn't support \n newLines because
			// the Environment.NewLine would be set to \n under Linux. We are setting
			// this value always to \r\n.
			//

			// For performance reasons do this only when needed (when Environment.NewLine is using UNIX newline, which is single character).
			if (Environment.NewLine.Length == 1)
				typeof(ArmoredOutputStream).GetField("nl", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, "\r\n");
		}

		public PGPEncryptor(SecurityManager securityManager)
		{
			this.securityManager = securityManager;
		}

		#region Singning

		/// <summary>
		/// Hashing the canonical bytes (CRLF line ends, trailing spaces and tabs removed) and
		/// writing those same bytes as the clear text keeps what the reader sees identical to what
		/// was signed under the CanonicalTextDocument signature type.
		/// </summary>
		public Stream SignTextMessage(Stream message, string charset, Certificate signCertificate, MailAddress signerAddress)
		{
			Stream preparedStream = MakeTextStreamCanonical(EnsureUTF8(message, charset), true);
			return SignMessageInternal(preparedStream, signCertificate, signerAddress, true, true);
		}

		/// <summary>
		/// With includeData false the result is a detached armored signature only; with true the
		/// raw bytes are emitted as clear text but signed as a BinaryDocument, so no line-ending
		/// normalisation takes place.
		/// </summary>
		public Stream SignBinaryMessage(Stream data, Certificate signCertificate, MailAddress signerAddress, bool includeData)
		{
			return SignMessageInternal(data, signCertificate, signerAddress, includeData, false);
		}

		private Stream SignMessageInternal(Stream data, Certificate signCertificate, MailAddress signerAddress, bool includeData, bool textDocument)
		{
			var hashingAlgorithm = HashAlgorithmTag.Sha256;
			signCertificate.TryGetPgpSecretSigningKey(out PgpSecretKey signingKey, out _);
			PgpPrivateKey privateKey;

			// Repeats until a private key is extracted: every failed extraction raises
			// PassphraseValidated with valid set to false and an empty passphrase, then asks
			// again. The loop ends only on success or when GetPassphrase throws
			// NoPassphraseException because the handler cancelled or none is attached.
			while (true)
			{
				string passPhrase = GetPassphrase(signingKey.KeyId, signCertificate);

				try
				{
					privateKey = signingKey.ExtractPrivateKeyUtf8(passPhrase.ToCharArray());
					ValidatePassphrase(signingKey.KeyId, signCertificate, passPhrase, true);
					break;
				}
				catch (Exception)
				{
					ValidatePassphrase(signingKey.KeyId, signCertificate, "", false);
				}
			}

			var sGen = new PgpSignatureGenerator(signingKey.PublicKey.Algorithm, hashingAlgorithm);
			// The signature type decides how a verifier must hash the data; VerifySignature later
			// picks raw or canonical hashing from this same value.
			sGen.InitSign(textDocument ? PgpSignature.CanonicalTextDocument : PgpSignature.BinaryDocument, privateKey);

			string? signerId = GetSignerId(signCertificate, signerAddress, signingKey);

			// The chosen user id goes into the hashed subpackets, so the signature covers it and
			// it cannot be altered without breaking verification.
			var spGen = new PgpSignatureSubpacketGenerator();
			spGen.SetSignerUserId(false, signerId);
			sGen.SetHashedSubpackets(spGen.Generate());

			// The signature packet is written through bOut into aOut, so it ends up inside the
			// armor that wraps outStrm.
			var outStrm = new ScatteredMemoryStream();
			var aOut = new ArmoredOutputStream(outStrm);
			var bOut = new BcpgOutputStream(aOut);

			// ArrayPool may hand back a larger array, so the reads use buffer.Length rather than
			// the requested 4096.
			var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);

			if (includeData)
			{
				// From here until EndClearText, bytes written to aOut are emitted as readable
				// clear text under a header that names the hash algorithm.
				aOut.BeginClearText(hashingAlgorithm);

				while (true)
				{
					int length = data.Read(buffer, 0, buffer.Length);

					if (length <= 0)
						break;

					// The same chunk goes to the hash and to the output in the same order, so the
					// clear text is exactly the signed data.
					sGen.Update(buffer, 0, length);
					aOut.Write(buffer, 0, length);
				}

				// This CRLF is written to the armor but not passed to sGen.Update, so it separates
				// the text from the signature block without being signed; DecodeSignedOnlyMessage
				// removes one trailing line break before verifying for the same reason.
				aOut.WriteByte((byte)'\r');
				aOut.WriteByte((byte)'\n');
				aOut.EndClearText();
			}
			else
			{
				while (true)
				{
					int length = data.Read(buffer, 0, buffer.Length);

					if (length <= 0)
						break;

					sGen.Update(buffer, 0, length);
				}
			}

			// Generate finishes the hash over everything passed to Update; the encoded packet
			// becomes the armored signature block that follows the clear text, or the whole output
			// when no data is included.
			sGen.Generate().Encode(bOut);
			aOut.Flush();

			// Closing the armored stream writes the armor checksum and footer, which must happen
			// before the result is rewound and handed out.
			bOut.Close();
			aOut.Close();

			outStrm.Position = 0;

			System.Buffers.ArrayPool<byte>.Shared.Return(buffer);

			return outStrm;
		}
		#endregion

		#region Encyption
		/// <summary>
		/// Only the charset is converted: the bytes travel as binary literal data inside the
		/// encryption, so line endings are kept as they are.
		/// </summary>
		public Stream EncryptTextMessage(Stream message, string charset, Certificate encryptionCertificate)
		{
			Stream preparedStream = EnsureUTF8(message, charset);
			return EncryptMessage(preparedStream, encryptionCertificate);
		}

		/// <summary>
		/// Wraps the input from the inside out as literal data, ZIP compression, AES-256 encryption
		/// for a single recipient, and ASCII armor. Throws CryptographicException when the
		/// certificate yields no encryption key.
		/// </summary>
		public Stream EncryptMessage(Stream inputStream, Certificate encryptionCertificate)
		{
			encryptionCertificate.TryGetPgpPublicEncryptionKey(out PgpPublicKey key, out _);

			if (key == null)
				throw new System.Security.Cryptography.CryptographicException("No valid encryption key for certificate " + encryptionCertificate.FriendlyIdentification);

			var outStrm = new ScatteredMemoryStream();

			// The true argument asks for an integrity-protected packet, which DecryptMessage later
			// checks through IsIntegrityProtected and Verify.
			var encryptedDataGenerator = new PgpEncryptedDataGenerator(SymmetricKeyAlgorithm, true, new SecureRandom());
			var compressedDataGenerator = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip);
			var literalDataGenerator = new PgpLiteralDataGenerator();

			// The random session key is encrypted to this one public key; only the holder of the
			// matching secret key can open the message.
			encryptedDataGenerator.AddMethod(key);

			// Passing a buffer to Open makes the encrypted stream, and likewise the literal stream
			// below, write partial-length packets, so the total size need not be known in advance.
			var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);

			var literalBuffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4 * 1024 /* 4kB */);
			using (var armoredStream = new ArmoredOutputStream(outStrm))
			using (var encryptedStream = encryptedDataGenerator.Open(armoredStream, buffer))
			using (var compressedStream = compressedDataGenerator.Open(encryptedStream))
			using (var literalStream = literalDataGenerator.Open(compressedStream, PgpLiteralData.Binary, PgpLiteralData.Console, DateTime.UtcNow, literalBuffer))
			{
				// Bytes written to the innermost literal stream pass outward through compression,
				// encryption and armor in turn.
				inputStream.CopyTo(literalStream);

				literalStream.Flush();
				// Closing the generators from the inside out finishes each packet before its outer
				// layer ends; the using blocks then dispose the streams, the armored one last,
				// which writes the armor footer.
				literalDataGenerator.Close();
				compressedDataGenerator.Close();
				encryptedStream.Flush();
			}

			System.Buffers.ArrayPool<byte>.Shared.Return(literalBuffer);
			System.Buffers.ArrayPool<byte>.Shared.Return(buffer);

			outStrm.Position = 0;
			return outStrm;
		}

		/// <summary>
		/// The text flag only selects the CanonicalTextDocument signature type; the content itself
		/// is just converted to UTF-8 here.
		/// </summary>
		public Stream EncryptAndSignTextMessage(Stream message, string charset, Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress)
		{
			Stream preparedStream = EnsureUTF8(message, charset);
			return EncryptAndSignMessageInternal(preparedStream, encryptionCertificate, signCertificate, signerAddress, true);
		}

		public Stream EncryptAndSignBinaryMessage(Stream data, Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress)
		{
			return EncryptAndSignMessageInternal(data, encryptionCertificate, signCertificate, signerAddress, false);
		}

		/// <summary>
		/// Produces armor around encryption around compression, and inside the compression a
		/// one-pass signature header, the literal data, and finally the signature. DecryptMessage
		/// reads back exactly this sequence.
		/// </summary>
		private Stream EncryptAndSignMessageInternal(Stream data, Certificate encryptionCertificate, Certificate signCertificate, MailAddress signerAddress, bool textDocument)
		{
			encryptionCertificate.TryGetPgpPublicEncryptionKey(out PgpPublicKey encryptionKey, out _);

			if (encryptionKey == null)
				throw new System.Security.Cryptography.CryptographicException("No valid encryption key for certificate " + encryptionCertificate.FriendlyIdentification);

			signCertificate.TryGetPgpSecretSigningKey(out PgpSecretKey signingKey, out _);
			PgpPrivateKey privateKey;

			while (true)
			{
				string passPhrase = GetPassphrase(signingKey.KeyId, signCertificate);

				try
				{
					privateKey = signingKey.ExtractPrivateKeyUtf8(passPhrase.ToCharArray());
					ValidatePassphrase(signingKey.KeyId, signCertificate, passPhrase, true);
					break;
				}
				catch (Exception)
				{
					ValidatePassphrase(signingKey.KeyId, signCertificate, "", false);
				}
			}

			var sGen = new PgpSignatureGenerator(signingKey.PublicKey.Algorithm, HashingAlgorithm);
			sGen.InitSign(textDocument ? PgpSignature.CanonicalTextDocument : PgpSignature.BinaryDocument, privateKey);

			string? signerId = GetSignerId(signCertificate, signerAddress, signingKey);

			var spGen = new PgpSignatureSubpacketGenerator();
			spGen.SetSignerUserId(false, signerId);
			sGen.SetHashedSubpackets(spGen.Generate());

			var compressedDataGenerator = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip);
			var literalDataGenerator = new PgpLiteralDataGenerator();

			var encryptedDataGenerator = new PgpEncryptedDataGenerator(SymmetricKeyAlgorithm, true, new SecureRandom());
			encryptedDataGenerator.AddMethod(encryptionKey);

			var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);
			var literalBuffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);
			// Three separate arrays are needed because the encrypted and literal streams keep
			// theirs as partial-packet buffers while tmpBuffer is reused for each read.
			var tmpBuffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);

			var outStrm = new ScatteredMemoryStream();
			var aOut = new ArmoredOutputStream(outStrm);
			var eOut = encryptedDataGenerator.Open(aOut, buffer);
			var cOut = compressedDataGenerator.Open(eOut);

			// The one-pass header comes before the literal data so a reader knows which key and
			// hash to use while it streams the content; false marks it as not nested inside
			// another signature.
			sGen.GenerateOnePassVersion(false).Encode(cOut);

			var lOut = literalDataGenerator.Open(cOut, PgpLiteralData.Binary, PgpLiteralData.Console, DateTime.UtcNow, literalBuffer);

			while (true)
			{
				int length = data.Read(tmpBuffer, 0, tmpBuffer.Length);

				if (length <= 0)
					break;

				// The hash covers the bytes exactly as they are written into the literal packet.
				sGen.Update(tmpBuffer, 0, length);
				lOut.Write(tmpBuffer, 0, length);
			}

			lOut.Flush();
			// The literal packet must be finished before the signature packet is written after it
			// inside the same compressed stream.
			lOut.Close();
			literalDataGenerator.Close();
			sGen.Generate().Encode(cOut);

			// Closing from the inside out (compression, then encryption, then armor) lets each
			// layer finish its packet before its outer layer ends.
			cOut.Close();
			compressedDataGenerator.Close();

			eOut.Flush();
			eOut.Close();
			encryptedDataGenerator.Close();

			aOut.Close();

			System.Buffers.ArrayPool<byte>.Shared.Return(tmpBuffer);
			System.Buffers.ArrayPool<byte>.Shared.Return(literalBuffer);
			System.Buffers.ArrayPool<byte>.Shared.Return(buffer);

			outStrm.Position = 0;
			return outStrm;
		}
		#endregion

		#region Message decryption
		/// <summary>
		/// Decrypts an armored message, checks its optional signature and its integrity protection,
		/// and records every result as a flag on the returned PGPDecodedMessage. effectiveDateUtc
		/// is the moment key validity is judged at, and originatorAddress is compared with the
		/// signer's user ids. Except for NoPassphraseException, failures set IsMessageFormatOk to
		/// false and return the original text.
		/// </summary>
		public PGPDecodedMessage DecryptMessage(string encMessage, DateTime effectiveDateUtc, MailAddress originatorAddress)
		{
			var decodedMessage = new PGPDecodedMessage();
			ScatteredMemoryStream? decodedMessageStream = null;

			decodedMessage.IsEncrypted = true;

			try
			{
				// The string is encoded as UTF-8 into a seekable stream; GetDecoderStream then
				// recognises whether the data is armored or binary.
				using (var inStrm = StringAsSeekableStream(encMessage, System.Text.Encoding.UTF8))
				{
					var inputStream = PgpUtilities.GetDecoderStream(inStrm);

					var encoding = System.Text.Encoding.UTF8; // Default encoding

					// An armor charset header decides how the decrypted bytes are decoded into
					// text and which encoding signature verification is given.
					if (inputStream is ArmoredInputStream armoredInputStream)
						encoding = GetEncodingFromHeader(armoredInputStream) ?? System.Text.Encoding.UTF8;

					var pgpF = new PgpObjectFactory(inputStream);

					var encData = pgpF.NextPgpObject() as PgpEncryptedDataList;

					// A second read lets one leading packet come before the encrypted data list;
					// any other layout is rejected.
					if (encData == null)
						encData = pgpF.NextPgpObject() as PgpEncryptedDataList;

					if (encData == null)
						throw new FormatException(Resources.UI.Security.UnexpectedPgpMessageStructure + " #1");

					PgpPublicKeyEncryptedData? pbe = null;
					PgpPrivateKey? secKey = null;
					PgpSecretKey? secretKey = null;
					Certificate certificate = null;

					// Tries each recipient entry and stops at the first one whose secret key is
					// found and unlocked; EncryptionKeyId ends up as the last id tried. Entries
					// that are not public-key encrypted fail the cast and land in the outer catch.
					foreach (PgpPublicKeyEncryptedData item in encData.GetEncryptedDataObjects())
					{
						pbe = item;

						if (pbe == null)
							throw new FormatException(Resources.UI.Security.UnexpectedPgpMessageStructure + " #2");

						decodedMessage.IsMessageFormatOk = true;
						decodedMessage.EncryptionKeyId = pbe.KeyId.ToString("X");

						// This may raise PassphraseNeeded; a NoPassphraseException goes up through
						// the outer catch to the caller.
						secKey = GetPrivateKeyWithId(pbe.KeyId, out secretKey, out certificate);

						if (secKey != null)
							break;
					}

					// No local secret key matches any recipient, so the encrypted text is returned
					// as it came in.
					if (secKey == null)
					{
						decodedMessage.IsEncryptionKeyAvailable = false;
						decodedMessage.Message = encMessage;
						return decodedMessage;
					}

					decodedMessage.IsEncryptionKeyAvailable = true;
					decodedMessage.IsEncryptionKeyPasswordOk = true;

					decodedMessage.EncryptionKeyAlgorithm = PGPHelper.GetPublicKeyAlgorithmName(secKey.PublicKeyPacket.Algorithm);
					decodedMessage.EncryptionKeySize = secretKey.PublicKey.BitStrength;
					decodedMessage.EncryptionKeyUserId = certificate.Subject;

					// The symmetric algorithm is known only after the session key has been
					// decrypted with secKey.
					decodedMessage.EncryptionSymmetricAlgorithm = PGPHelper.GetSymmetricAlgorithmName(pbe.GetSymmetricAlgorithm(secKey));
					decodedMessage.PublicKeyCreationDate = secretKey.PublicKey.CreationTime;
					
					// Key validity is judged at the date the caller supplies, not at the current
					// time.
					SetExpirationFields(effectiveDateUtc, decodedMessage, secretKey.PublicKey);

					using (var plainFact = pbe.GetDataStream(secKey))
					{
						var pgpFact = new PgpObjectFactory(plainFact);

						var message = pgpFact.NextPgpObject();

						// The compression layer is optional; when present, reading continues from
						// a factory over the decompressed data.
						if (message is PgpCompressedData cData)
						{
							using (var decodedStream = cData.GetDataStream())
								pgpFact = new PgpObjectFactory(decodedStream);
							message = pgpFact.NextPgpObject();
						}

						// The one-pass list only announces a signature; the signature itself
						// follows the literal data and is read further below.
						if (message is PgpOnePassSignatureList)
						{
							decodedMessage.IsSigned = true;
							message = pgpFact.NextPgpObject();
						}

						if (message is PgpLiteralData ld)
						{
							using (var unc = ld.GetInputStream())
							{
								// The plaintext is buffered in full because it is needed twice:
								// once for signature verification and once for decoding into
								// Message.
								decodedMessageStream = new ScatteredMemoryStream();
								unc.CopyTo(decodedMessageStream);
								decodedMessageStream.Position = 0;
								decodedMessage.IsDecryptedSuccessfuly = true;
							}
						}

						if (decodedMessage.IsSigned)
						{
							PgpSignature? sig = null;
							message = pgpFact.NextPgpObject();

							if (message is PgpSignatureList signatures && signatures.Count > 0)
							{
								sig = signatures[0];
								decodedMessage.IsSignatureFormatOk = true;
								// Verification reads a separate stream over the same buffered
								// data, so decodedMessageStream stays at position 0 for the text
								// read below. Only the first signature is checked, and trailing
								// whitespace is not stripped for this form.
								VerifySignature(sig, decodedMessage, decodedMessageStream.CreateNewStream(), originatorAddress, encoding, false);
							}
							else
								throw new FormatException(Resources.UI.Security.UnexpectedPgpMessageStructure + " #3");
						}

						if (decodedMessageStream == null)
						{
							decodedMessage.Message = string.Empty;
						}
						else
						{
							// A signed message whose signature is not marked verified yields the
							// original armored text instead of the plaintext.
							if (decodedMessage.IsSigned && !decodedMessage.IsSignatureVerified)
							{
								decodedMessage.Message = encMessage;
							}
							else
							{
								using (var textStream = new StreamReader(decodedMessageStream, encoding))
								{
									decodedMessage.Message = textStream.ReadToEnd();
								}
							}
						}
					}

					// The integrity check runs after the data stream has been read through, since
					// Verify compares the modification detection code found at its end; on failure
					// the original text replaces the plaintext.
					if (pbe.IsIntegrityProtected())
					{
						decodedMessage.HasIntegrityProtection = true;

						if (!pbe.Verify())
						{
							decodedMessage.IsIntegrityVerified = false;
							decodedMessage.Message = encMessage;
						}
						else
						{
							decodedMessage.IsIntegrityVerified = true;
						}
					}
					else
					{
						decodedMessage.HasIntegrityProtection = false;

						if (!decodedMessage.IsSigned) // if the message is signed, somehow it is not working correct
							decodedMessage.Message = encMessage;
					}

					return decodedMessage;
				}
			}
			catch (Exception ex)
			{
				// Passphrase cancellation is rethrown so the caller can tell it apart; every other
				// error marks the format as invalid and returns the input unchanged.
				if (ex is NoPassphraseException)
					throw ex;

				decodedMessage.IsMessageFormatOk = false;

				decodedMessage.Message = encMessage;
				return decodedMessage;
			}
		}
		#endregion

		#region Signed only message decryption
		/// <summary>
		/// Splits a cleartext-signed message into its text and its signature, verifies the
		/// signature, and returns the text with its final line break removed. Any parsing failure
		/// sets IsSignatureFormatOk to false and returns the input unchanged.
		/// </summary>
		public PGPDecodedMessage DecodeSignedOnlyMessage(string signedMessage, MailAddress signerAddress, System.Text.Encoding encoding)
		{
			var decodedMessage = new PGPDecodedMessage();

			decodedMessage.IsEncrypted = false;
			decodedMessage.IsSigned = true;

			try
			{
				using (var byteStream = new MemoryStream(encoding.GetBytes(signedMessage)))
				using (var armoredInputStream = new ArmoredInputStream(byteStream))
				using (var clearStream = new ScatteredMemoryStream())
				{
					int val;

					// Reads one byte at a time while the armored stream is in clear-text mode and
					// copies only the bytes read while that mode still holds. Reaching the end of
					// input before the signature block throws, which sends control to the catch
					// below.
					do
					{
						val = armoredInputStream.ReadByte();

						if (val < 0)
							throw new Exception();

						if (armoredInputStream.IsClearText())
							clearStream.WriteByte((byte)val);

					} while (armoredInputStream.IsClearText());

					// Armor headers are available only once the clear text has been read; a
					// charset header there overrides the caller's encoding.
					encoding = GetEncodingFromHeader(armoredInputStream) ?? encoding;

					clearStream.Position = 0;

					using (var plainTextReader = new StreamReader(clearStream.CreateNewStream(), encoding))
						decodedMessage.Message = plainTextReader.ReadToEnd();

					// The final line break belongs to the framing, not the signed text, so it is
					// dropped from both Message and the verified length. For example, clear bytes
					// "Hi\r\n" (4 bytes) give Message "Hi" and trimmedLength 2.
					long trimmedLength = clearStream.Length;

					if (decodedMessage.Message.EndsWith("\r\n"))
					{
						decodedMessage.Message = decodedMessage.Message.Substring(0, decodedMessage.Message.Length - 2);
						trimmedLength -= 2;
					}
					else if (decodedMessage.Message.EndsWith("\n"))
					{
						decodedMessage.Message = decodedMessage.Message.Substring(0, decodedMessage.Message.Length - 1);
						trimmedLength--;
					}

					var pgpObjectFactory = new PgpObjectFactory(armoredInputStream);
					// The cast throws when the next object is not a signature list, which lands in
					// the catch; only the first signature is used.
					var sig = ((PgpSignatureList)pgpObjectFactory.NextPgpObject())[0];
					decodedMessage.IsSignatureFormatOk = true;
					// trimLineEnds is true here because cleartext signatures are verified over
					// lines with trailing spaces and tabs removed.
					VerifySignature(sig, decodedMessage, clearStream.CreateNewStream(0, (int)trimmedLength), signerAddress, encoding, true);

					// When the signer's key is unknown, the original signed text is shown instead
					// of the extracted text.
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
		#endregion

		#region PGP key generation
		/// <summary>
		/// Generates an RSA primary key flagged for certify and sign plus an RSA subkey flagged for
		/// encryption, both of bitSize bits and both carrying username as their user id. The secret
		/// ring is protected with CAST5 under the password, converted as UTF-8 and checked with
		/// SHA-1. outputStream receives the armored secret ring, a CRLF, then the armored public
		/// ring.
		/// </summary>
		public void GenerateKeyPair(string username, string password, int bitSize, Stream outputStream)
		{
			var rsaKpg = Org.BouncyCastle.Security.GeneratorUtilities.GetKeyPairGenerator("RSA");
			// 0x10001 is the public exponent 65537, and 25 is the certainty used when testing
			// primes.
			rsaKpg.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(0x10001), new SecureRandom(), bitSize, 25));

			var kpSigning = new PgpKeyPair(PublicKeyAlgorithmTag.RsaGeneral, rsaKpg.GenerateKeyPair(), DateTime.UtcNow);
			var signingSigG = new PgpSignatureSubpacketGenerator();
			signingSigG.SetKeyFlags(false, PgpKeyFlags.CanCertify | PgpKeyFlags.CanSign);

			var kpEncryption = new PgpKeyPair(PublicKeyAlgorithmTag.RsaGeneral, rsaKpg.GenerateKeyPair(), DateTime.UtcNow);
			var encryptionSigG = new PgpSignatureSubpacketGenerator();
			encryptionSigG.SetKeyFlags(false, PgpKeyFlags.CanEncryptCommunications | PgpKeyFlags.CanEncryptStorage);

			var keyRingGenerator = new PgpKeyRingGenerator(PgpSignature.DefaultCertification, kpSigning, username, SymmetricKeyAlgorithmTag.Cast5, true, password.ToArray(), true, signingSigG.Generate(), null, new SecureRandom());
			keyRingGenerator.AddSubKey(kpEncryption, encryptionSigG.Generate(), null);

			// Each ring gets its own armor block; Close writes that block's footer before the next
			// one begins.
			using (var secretKey = new ArmoredOutputStream(outputStream))
			{
				keyRingGenerator.GenerateSecretKeyRing().Encode(secretKey);
				secretKey.Close();
			}

			outputStream.WriteByte((byte)'\r');
			outputStream.WriteByte((byte)'\n');

			using (var publicKey = new ArmoredOutputStream(outputStream))
			{
				keyRingGenerator.GeneratePublicKeyRing().Encode(publicKey);
				publicKey.Close();
			}
		}
		#endregion

		#region Key ring stream utilities
		/// <summary>
		/// Encodes public and secret keys into one armored block in array order; elements of any
		/// other type are skipped.
		/// </summary>
		public static Stream GetArmoredStreamFromKey(object[] keys)
		{
			var strm = new ScatteredMemoryStream();
			var aos = new ArmoredOutputStream(strm);

			foreach (var key in keys)
			{
				if (key is PgpPublicKey pubKey)
				{
					pubKey.Encode(aos);
				}
				else if (key is PgpSecretKey secKey)
				{
					secKey.Encode(aos);
				}
			}

			aos.Close();

			strm.Position = 0;

			return strm;
		}
		#endregion

		#region Key retrieval from security manager
		public PgpPublicKey? GetPublicKeyWithId(long keyId, out Certificate certificate)
		{
			// The certificate is found by key id, but the id may belong to a subkey, so its public
			// key list is searched for the exact key.
			certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithPublicKeyList);

			if (certificate == null)
				return null;

			foreach (PgpPublicKey current in certificate.PgpPublicKeyList)
			{
				if (current.KeyId == keyId)
					return current;
			}

			return null;
		}

		/// <summary>
		/// Gets the private key with the specified ID from accounts stored in security manager. For some reason this cannot be done in standard fashion.
		/// </summary>
		public PgpPrivateKey? GetPrivateKeyWithId(long keyId, out PgpSecretKey? secretKey, out Certificate? certificate)
		{
			// Set to null first so callers see null whenever no key matches; it is assigned on a
			// match even before the key is unlocked.
			secretKey = null;

			certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithSecretKeyList);

			if (certificate == null)
				return null;

			foreach (PgpSecretKey current in certificate.PgpSecretKeyList)
			{
				if (current.KeyId == keyId)
				{
					secretKey = current;

					// Stays in this loop until the key is unlocked or GetPassphrase throws
					// NoPassphraseException; nothing is returned for a wrong passphrase.
					while (true)
					{
						string passPhrase = GetPassphrase(keyId, certificate);

						try
						{
							var pgpPrivateKey = current.ExtractPrivateKeyUtf8(passPhrase.ToCharArray()); ;
							ValidatePassphrase(keyId, certificate, passPhrase, true);
							return pgpPrivateKey;
						}
						catch (Exception)
						{
							ValidatePassphrase(keyId, certificate, "", false); // Notify UI that user has entered incorrect passphrase
						}
					}
				}
			}

			return null;
		}
		#endregion

		#region Utilities
		/// <summary>
		/// Picks the user id placed in the signature in this order: a user id of the signing key
		/// whose address matches signerAddress, the signing key's first user id, a matching user id
		/// from any key in the certificate, then any first user id in the certificate. Returns null
		/// when none exists.
		/// </summary>
		private static string? GetSignerId(Certificate signCertificate, MailAddress signerAddress, PgpSecretKey signingKey)
		{
			string? signerId = signingKey.PublicKey.GetUserIds().Cast<string>().FirstOrDefault(userId => MailAddress.TryCreateFromDisplay(userId, out var mailAddress) && mailAddress.EqualAddress(signerAddress));

			if (signerId == null)
				signerId = signingKey.PublicKey.GetUserIds().Cast<string>().FirstOrDefault();

			if (signerId == null)
				signerId = signCertificate.PgpPublicKeyList.SelectMany(k => k.GetUserIds().Cast<string>()).FirstOrDefault(userId => MailAddress.TryCreateFromDisplay(userId, out var mailAddress) && mailAddress.EqualAddress(signerAddress));

			if (signerId == null)
				signerId = signCertificate.PgpPublicKeyList.SelectMany(k => k.GetUserIds().Cast<string>()).FirstOrDefault();

			return signerId;
		}

		/// <summary>
		/// Fills the signature metadata, looks up the signer's public key, records whether a user
		/// id matches signerAddress, then hashes the message and stores the verification result. A
		/// missing key returns early, leaving IsSignatureVerified unset here.
		/// </summary>
		private void VerifySignature(PgpSignature sig, PGPDecodedMessage decodedMessage, Stream message, MailAddress signerAddress, System.Text.Encoding encoding, bool trimLineEnds)
		{
			decodedMessage.IsSigned = true;
			decodedMessage.SignatureKeyId = sig.KeyId.ToString("X");
			decodedMessage.SignatureHashAlgorithm = PGPHelper.GetHashAlgorithmName(sig.HashAlgorithm);
			decodedMessage.SignatureKeyAlgorithm = PGPHelper.GetPublicKeyAlgorithmName(sig.KeyAlgorithm);
			decodedMessage.SignatureCreationTime = sig.CreationTime;

			var publicKey = GetPublicKeyWithId(sig.KeyId, out var key);

			if (publicKey == null)
			{
				decodedMessage.IsSignatureKeyAvailable = false;
				return;
			}

			decodedMessage.PublicKeyCreationDate = publicKey.CreationTime;

			// Validity is judged at the signature's creation time, unlike the recipient key in
			// DecryptMessage, which uses the caller's date.
			SetExpirationFields(sig.CreationTime, decodedMessage, publicKey);

			decodedMessage.IsSignatureKeyAvailable = true;

			string? stringId = null;

			// There is no break, so when several user ids match, the last one is kept.
			foreach (string userId in publicKey.GetUserIds())
			{
				if (MailAddress.TryCreateFromDisplay(userId, out var mailAddress) && mailAddress.EqualAddress(signerAddress))
					stringId = userId;
			}

			decodedMessage.IsSignatureKeyUserIdMatching = stringId != null;

			// The first user id is used only for display; IsSignatureKeyUserIdMatching has already
			// been set to false.
			if (stringId == null)
			{
				foreach (var value in publicKey.GetUserIds())
				{
					stringId = (string)value;
					break;
				}
			}

			decodedMessage.SignatureKeyUserId = stringId;
			
			sig.InitVerify(publicKey);

			Stream processedMessageStream;

			// Binary signatures hash the bytes as they are; every other signature type is hashed
			// in canonical text form.
			if (sig.SignatureType == PgpSignature.BinaryDocument) // binary
				processedMessageStream = message;
			else // Text
				processedMessageStream = MakeTextStreamCanonical(message, trimLineEnds);

			var buffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4096 * 4);

			try
			{
				while (true)
				{

					int length = processedMessageStream.Read(buffer, 0, buffer.Length);

					if (length <= 0)
						break;

					sig.Update(buffer, 0, length);
				}
			}
			finally
			{
				// Passing true clears the pooled array, so plaintext does not linger for the next
				// borrower.
				System.Buffers.ArrayPool<byte>.Shared.Return(buffer, true);
			}

			if (sig.Verify())
				decodedMessage.IsSignatureVerified = true;
			else
				decodedMessage.IsSignatureVerified = false;
		}

		/// <summary>
		/// Returns a stream fed by a background task that rewrites every line ending (CR, LF or
		/// CRLF) as CRLF and, when asked, drops spaces and tabs before it. For example "a \nb\r"
		/// becomes "a\r\nb\r\n". A last line with no terminator is copied unchanged.
		/// </summary>
		internal static Stream MakeTextStreamCanonical(Stream message, bool removeTrailingWhitespace)
		{
			var pipe = new Pipe();
			var reader = PipeReader.Create(message);
			var writer = pipe.Writer;

			async Task ProcessAsync()
			{
				try
				{
					while (true)
					{
						ReadResult rr;

						// TryRead takes data that is already buffered without awaiting; only when
						// none is available does the loop await ReadAsync.
						if (!reader.TryRead(out rr))
						{
							rr = await reader.ReadAsync().ConfigureAwait(false);
						}
							

						if (rr.IsCanceled)
							throw new OperationCanceledException();

						// end marks the byte after the last line break written out; the unfinished
						// line stays in the pipe for the next round.
						ProcessLines(rr.Buffer, out var end);

						if (rr.IsCompleted)
						{
							// At end of input the remaining partial line is written as it stands,
							// without a CRLF.
							if (!rr.Buffer.End.Equals(end))
								WriteSequence(rr.Buffer.Slice(end));

							break;
						}

						// Marking the whole buffer as examined makes the next read wait for new
						// data instead of returning the same partial line again.
						reader.AdvanceTo(end, rr.Buffer.End);
					}
				}
				catch (Exception ex)
				{
					// Completing with the exception makes a read of the returned stream throw it,
					// instead of looking like a normal end of data.
					await writer.CompleteAsync(ex).ConfigureAwait(false);
				}
				finally
				{
					await writer.CompleteAsync().ConfigureAwait(false);
				}
			}

			void WriteSequence(ReadOnlySequence<byte> sq)
			{
				// GetSpan guarantees at least the requested size, so large sequences are copied in
				// 4096-byte steps.
				while (sq.Length > 4096)
				{
					var chunk = sq.Slice(0, 4096);
					chunk.CopyTo(writer.GetSpan(4096));
					writer.Advance(4096);
					sq = sq.Slice(4096);
				}

				int l = (int)sq.Length;

				var span = writer.GetSpan(l);
				sq.CopyTo(span);
				writer.Advance(l);
			}

			void ProcessLines(in ReadOnlySequence<byte> sequence, out SequencePosition posEnd)
			{
				ReadOnlySpan<byte> searched = removeTrailingWhitespace ? M_WHITESPACE_CHARS.Span : M_NEWLINE_CHARS.Span;
				var posStart = sequence.GetPosition(0);
				posEnd = sequence.GetPosition(0);
				var rd = new System.Buffers.SequenceReader<byte>(sequence);

				// Each hit is either a line break or whitespace; whitespace followed by something
				// other than CR or LF leaves canSplit false and scanning carries on past it.
				while (rd.TryAdvanceToAny(searched, false))
				{
					bool canSplit = false;
					var posOld = rd.Position;

					if (removeTrailingWhitespace)
					{
						rd.AdvancePastAny((byte)' ', (byte)'\t');
					}

					if (rd.IsNext((byte)'\r', false))
					{
						rd.Advance(1);
						canSplit = true;
					}

					if (rd.IsNext((byte)'\n', false))
					{
						rd.Advance(1);
						canSplit = true;
					}

					// Whitespace that runs to the end of the currently buffered data also counts
					// as trailing: the text before it is written and the whitespace is consumed
					// without a line break.
					if (canSplit || rd.End)
					{
						// The slice ends at posOld, where the trailing whitespace or line break
						// starts, so neither is copied; a canonical CRLF is appended instead.
						var buf = sequence.Slice(posStart, posOld);
						posStart = posEnd = rd.Position;
						WriteSequence(buf);
						if (canSplit)
						{
							var memory = writer.GetMemory(2);
							memory.Span[0] = (byte)'\r';
							memory.Span[1] = (byte)'\n';
							writer.Advance(2);
						}
					}
				}
			}

			// The task is not awaited; the Pipe pauses the writer once enough unread data piles
			// up, so the pump only progresses as the caller reads the returned stream.
			_ = Task.Run(ProcessAsync);

			return pipe.Reader.AsStream();
		}

		/// <summary>
		/// Returns the input unchanged when the charset resolves to ASCII or UTF-8, and otherwise
		/// wraps it in a UTF-8 transcoding stream. A blank or unknown charset falls back to ASCII,
		/// so the input also passes through unchanged.
		/// </summary>
		internal static Stream EnsureUTF8(Stream inputStream, string inputCharset)
		{
			System.Text.Encoding inputEncoding = System.Text.Encoding.ASCII; // If something went wrong at least we are trying to send ASCII

			try
			{
				if (!string.IsNullOrWhiteSpace(inputCharset))
					inputEncoding = System.Text.Encoding.GetEncoding(inputCharset);
			}
			catch (ArgumentException) { }

			if (!(inputEncoding is System.Text.ASCIIEncoding) && !(inputEncoding is System.Text.UTF8Encoding))
			{
				return ConvertStreamEncoding(inputStream, inputEncoding, System.Text.Encoding.UTF8);
			}

			return inputStream;
		}

		/// <summary>
		/// Transcodes in the background through a pipe. The decoder and encoder are stateful and
		/// are called with flush false, so a multi-byte character split across reads is carried
		/// over; the final call with flush true emits whatever is left.
		/// </summary>
		internal static Stream ConvertStreamEncoding(Stream input, System.Text.Encoding inputEncoding, System.Text.Encoding outputEncoding)
		{
			var pipe = new Pipe();
			var reader = PipeReader.Create(input);
			var writer = pipe.Writer;
			var decoder = inputEncoding.GetDecoder();
			var encoder = outputEncoding.GetEncoder();

			_ = Task.Run(async () =>
			{
				var charBuffer = System.Buffers.ArrayPool<char>.Shared.Rent(2048);
				var byteBuffer = System.Buffers.ArrayPool<byte>.Shared.Rent(4096);

				try
				{
					while (true)
					{
						var rr = await reader.ReadAsync().ConfigureAwait(false);

						if (rr.IsCanceled)
							throw new OperationCanceledException();

						foreach (var item in rr.Buffer)
						{
							var remaining = item;

							while (!remaining.IsEmpty)
							{
								// Each memory segment is fed in slices of at most 1024 bytes,
								// limiting how much one GetChars or GetBytes call must fit into
								// the rented buffers.
								var chunk = remaining.Slice(0, Math.Min(remaining.Length, 1024));
								remaining = remaining.Slice(chunk.Length);

								int charsDecoded = decoder.GetChars(chunk.Span, charBuffer, false);

								int bytesDecoded = encoder.GetBytes(charBuffer.AsSpan(0, charsDecoded), byteBuffer, false);

								if (bytesDecoded > 0)
									await writer.WriteAsync(byteBuffer.AsMemory(0, bytesDecoded)).ConfigureAwait(false);
							}
						}

						if (rr.IsCompleted)
						{
							int charsDecoded = decoder.GetChars(new ReadOnlySpan<byte>(), charBuffer, true);

							int bytesDecoded = encoder.GetBytes(charBuffer.AsSpan(0, charsDecoded), byteBuffer, true);

							if (bytesDecoded > 0)
								await writer.WriteAsync(byteBuffer.AsMemory(0, bytesDecoded)).ConfigureAwait(false);

							break;
						}

						// Everything is consumed because any partial character is held inside the
						// decoder, not in the pipe.
						reader.AdvanceTo(rr.Buffer.End);
					}
				}
				catch (Exception ex)
				{
					try
					{
						await writer.CompleteAsync(ex).ConfigureAwait(false);
					}
					catch { }
				}
				finally
				{
					await writer.CompleteAsync().ConfigureAwait(false);

					System.Buffers.ArrayPool<char>.Shared.Return(charBuffer);
					System.Buffers.ArrayPool<byte>.Shared.Return(byteBuffer);
				}
			});

			return pipe.Reader.AsStream();
		}



		internal static Stream StringAsSeekableStream(string input, System.Text.Encoding encoding)
		{
			// Splits the string into pieces of up to 32768 chars and trims each by 1000 chars
			// until it encodes to at most 65536 bytes. For example, 32768 chars of 3-byte UTF-8
			// (98304 bytes) shrink eleven times to 21768 chars (65304 bytes).
			const int minLength = 32 * 1024; // There is no reason to split the string beyond 32 kB
			const int overhang = 1000;
			const int maxLength = 64 * 1024; // Beyound 64 kB the ReadOnlyMemoriesStream is extremely inefficient on Position and Seek

			var memories = new List<ReadOnlyMemory<byte>>();
			var arrays = new List<byte[]>();
			var enc = encoding.GetEncoder();

			var span = input.AsSpan();

			while (!span.IsEmpty)
			{
				var currentSpan = span.Length <= minLength ? span : span.Slice(0, minLength);
				// Only the last piece flushes the encoder, so a surrogate pair split at a piece
				// boundary is encoded correctly.
				bool flush = currentSpan.Length == span.Length;

				int bc = enc.GetByteCount(currentSpan, flush);

				while (bc > maxLength)
				{
					currentSpan = currentSpan.Slice(0, currentSpan.Length - overhang);
					flush = false;
					bc = enc.GetByteCount(currentSpan, flush);
				}

				// The rented array may be longer than bc, so the memory is cut to the number of
				// bytes actually written.
				byte[] arr = System.Buffers.ArrayPool<byte>.Shared.Rent(bc);
				arrays.Add(arr);

				int realBc = enc.GetBytes(currentSpan, arr.AsSpan(), flush);

				var memory = arr.AsMemory(0, realBc);

				memories.Add(memory);

				span = span.Slice(currentSpan.Length);
			}

			// The callback returns the rented arrays when the stream is disposed, so the stream
			// must not be used after that.
			return new ReadOnlyMemoriesStream(memories, () =>
			{
				foreach (var arr in arrays)
					System.Buffers.ArrayPool<byte>.Shared.Return(arr);
			});
		}
		#endregion

		#region Helper methods
		/// <exception cref="NoPassphraseException"></exception>
		private string GetPassphrase(long keyId, Certificate certificate)
		{
			// With no handler attached, or when a handler sets Cancel, NoPassphraseException is
			// thrown; otherwise whatever passphrase the handler set is returned.
			if (PassphraseNeeded != null)
			{
				var e = new PassphraseEventArgs(keyId, certificate.FriendlyName);
				PassphraseNeeded(this, e);

				if (e.Cancel)
					throw new NoPassphraseException(keyId, certificate.Subject);

				return e.Passphrase;
			}
			else
			{
				throw new NoPassphraseException(keyId, certificate.Subject);
			}
		}

		private void ValidatePassphrase(long keyId, Certificate certificate, string passphrase, bool valid)
		{
			if (PassphraseValidated != null)
			{
				var e = new PassphraseEventArgs(keyId, certificate.FriendlyName);
				// Cancel is reused here to report the outcome: true means the passphrase did not
				// unlock the key.
				e.Cancel = !valid;
				e.Passphrase = passphrase;
				PassphraseValidated(this, e);
			}
		}

		private System.Text.Encoding? GetEncodingFromHeader(ArmoredInputStream stream)
		{
			// Takes the first armor header whose text starts with "charset" in any case and passes
			// everything after its first colon, leading space included, to CharsetEncoding.
			var header = stream.GetArmorHeaders()?.FirstOrDefault(s => s.ToLower().StartsWith("charset"));

			if (header == null)
				return null;

			var colonIndex = header.IndexOf(':');

			if (colonIndex == -1)
				return null;

			return CharsetEncoding.GetEncoding(header.Substring(colonIndex + 1));
		}

		private static void SetExpirationFields(DateTime effectiveDateUtc, PGPDecodedMessage decodedMessage, PgpPublicKey publicKey)
		{
			// A value of zero means the key never expires, which leaves PublicKeyExpirationDate
			// null.
			long expirationSeconds = publicKey.GetValidSecondsWorkaround();

			if (expirationSeconds == 0)
			{
				decodedMessage.PublicKeyExpirationDate = null;
			}
			else
			{
				decodedMessage.PublicKeyExpirationDate = publicKey.CreationTime + TimeSpan.FromSeconds(expirationSeconds);
			}

			// The key is valid when the date falls between creation and expiration, both ends
			// included; with no expiration the upper bound is DateTime.MaxValue. For example,
			// 86400 valid seconds allow dates up to exactly one day after creation.
			decodedMessage.IsPublicKeyInValidityPeriod = publicKey.CreationTime <= effectiveDateUtc && effectiveDateUtc <= (decodedMessage.PublicKeyExpirationDate ?? DateTime.MaxValue);
		}
		#endregion

	}
}
