/*
 * Wraps a received mail and presents its PGP/MIME-decoded form through the same IMail interface.
 * DecodeAsync must run before any IMail member or Info is read, or they throw
 * InvalidOperationException. It peels PGP layers off the top of the MIME tree in a loop. Signed
 * layers are verified and replaced by their content. Encrypted layers are decrypted with a private
 * key that PGPEncryptor supplies, possibly after asking for a passphrase through the callback.
 * Every outcome is recorded in the shared CryptographicInfo, the result is rebuilt as a
 * MailComposer with the original envelope and headers, and the flags of a stored MailItem are
 * brought in line with what decoding found.
 */
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Streams;
using Org.BouncyCastle.Bcpg.OpenPgp;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Mail
{
	public class PgpMimeDecoder : ICryptographicDecoder, IMail
	{
		public event EventHandler<PassphraseEventArgs> PassphraseValidated;

		private MailComposer decodedMail;
		private CryptographicInfo info;

		private readonly SecurityManager securityManager;
		private bool initialized;
		private Func<PassphraseEventArgs, Task> passphraseCallback;

		internal PgpMimeDecoder(IMail mail, SecurityManager securityManager,
			Func<PassphraseEventArgs, Task> passphraseCallback)
		{
			OriginalMail = mail;
			this.securityManager = securityManager;
			this.passphraseCallback = passphraseCallback;
		}

		/// <summary>
		/// The "pgp" link of the message view: the OpenPGP public keys the mail carries (its
		/// application/pgp-keys parts) are added to the key store once the user agrees.
		/// </summary>
		public static void ManagePGPPublicKeys(System.Windows.Forms.IWin32Window owner, IMail mail, SecurityManager securityManager)
		{
			// Depth-first walk over the whole tree, nested parts included, so keys inside
			// multiparts are found as well. The media type is compared ignoring case.
			var certificates = new List<Certificate>();
			var parts = new Stack<IMimePart>();
			parts.Push(mail.MimeStructure);
			while (parts.Count > 0)
			{
				IMimePart part = parts.Pop();
				foreach (IMimePart subpart in part.Subparts)
					parts.Push(subpart);
				if (string.Equals(part.ContentType.MediaType, "application/pgp-keys", StringComparison.OrdinalIgnoreCase))
				{
					using (Stream stream = part.ContentStream)
						certificates.AddRange(Certificate.ManyFromPGP(stream, CancellationToken.None));
				}
			}

			// With no keys nothing is shown, and if the user does not press OK nothing is added to
			// the store.
			if (certificates.Count == 0)
				return;

			string names = string.Join(Environment.NewLine, certificates.Select(c => c.FriendlyName));
			if (RenriVel.Common.UI.MessageBox.Show(owner, names, RenriVel.Resources.UI_base.PGPKeyImport, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.OK)
				return;

			foreach (Certificate certificate in certificates)
				securityManager.AddCertificate(certificate);
			RenriVel.Common.UI.MessageBox.Show(owner, string.Join(Environment.NewLine, certificates.Select(c => string.Format(RenriVel.Resources.UI.Security.PGPKeyImportedSuccessfully, c.FriendlyName))), RenriVel.Resources.UI_base.PGPKeyImport, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
		}

		public static bool IsPgpMime(IMail mail)
		{
			// Only the top-level part is tested, so a PGP layer nested inside a plain multipart is
			// not detected here.
			return PgpMimeDecoder.IsPgpMimeSigned(mail.MimeStructure)
				|| PgpMimeDecoder.IsPgpMimeEncrypted(mail.MimeStructure)
				|| SigningEncryptionInfo.IsPgpEml(mail.MimeStructure);
		}

		public IMail OriginalMail { get; }


		public CryptographicInfo Info
		{
			get
			{
				ThrowIfNotInitialized();
				return info;
			}
		}

		IMail DecodedMail
		{
			get
			{
				ThrowIfNotInitialized();
				return decodedMail;
			}
		}

		public IMailEnvelope Envelope
		{
			get
			{
				ThrowIfNotInitialized();
				return DecodedMail.Envelope;
			}
		}

		public IMimePart MimeStructure
		{
			get
			{
				ThrowIfNotInitialized();
				return DecodedMail.MimeStructure;
			}
		}

		public MailHeaderDictionary Headers
		{
			get
			{
				ThrowIfNotInitialized();
				return DecodedMail.Headers;
			}
		}

		public long Size
		{
			get
			{
				ThrowIfNotInitialized();
				return DecodedMail.Size;
			}
		}

		public override bool Equals(object obj)
		{
			// Two decoders are equal when they wrap equal original mails; any other object falls
			// back to reference equality. GetHashCode uses the same original mail, so the two stay
			// consistent.
			var dec = obj as PgpMimeDecoder;
			if (dec != null)
			{
				return OriginalMail.Equals(dec.OriginalMail);
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return OriginalMail.GetHashCode();
		}

		internal async Task DecodeAsync()
		{
			// The flag is set before any awaiting starts, so only one decode ever runs. A second
			// call returns at once even if the first has not finished.
			if (initialized)
			{
				return;
			}
			initialized = true;

			// Info must exist before ProcessMimeStructureAsync runs, because every processing step
			// writes its signature and encryption results into it.
			info = new CryptographicInfo(OriginalMail.Envelope);
			var envelope = OriginalMail.Envelope;
			var headers = OriginalMail.Headers;
			var mimeStructure = await ProcessMimeStructureAsync(OriginalMail.MimeStructure);
			decodedMail = new MailComposer(envelope, headers, mimeStructure);

			// Flags change only when decryption actually produced plaintext. A failed decryption
			// leaves the stored flags as they were.
			if (info.IsEncrypted && info.Encryption != null && info.Encryption.EncryptionDecoded)
			{
				var mailItem = OriginalMail as MailItem;
				if (mailItem != null)
				{
					bool decodedHasAttachments = new MailView(decodedMail).Attachments.Count > 0;
					// Attachments can be hidden inside the encrypted or signed body.
					// SpecialAttachments records the case where the decoded view disagrees with
					// the stored HasAttachments.
					if (decodedHasAttachments != mailItem.HasAttachments)
					{
						if (decodedHasAttachments)
						{
							mailItem.Flags |= MailFlags.SpecialAttachments;
						}
						else
						{
							mailItem.Flags &= ~MailFlags.SpecialAttachments;
						}
					}

					if (info.IsEncrypted)
					{
						mailItem.Flags |= MailFlags.IsEncrypted;
					}
					else
					{
						mailItem.Flags &= ~MailFlags.IsEncrypted;
					}
					if (info.IsSigned)
					{
						mailItem.Flags |= MailFlags.IsSigned;
					}
					else
					{
						mailItem.Flags &= ~MailFlags.IsSigned;
					}
				}
			}
			else if (info.IsSigned)
			{
				var mailItem = OriginalMail as MailItem;
				if (mailItem != null)
				{
					bool decodedHasAttachments = new MailView(decodedMail).Attachments.Count > 0;
					if (decodedHasAttachments != mailItem.HasAttachments)
					{
						if (decodedHasAttachments)
						{
							mailItem.Flags |= MailFlags.SpecialAttachments;
						}
						else
						{
							mailItem.Flags &= ~MailFlags.SpecialAttachments;
						}
					}

					// In the signed-only branch IsSigned is only ever set, never cleared.
					mailItem.Flags |= MailFlags.IsSigned;
				}
			}
		}

		public static bool IsPgpMimeSigned(IMimePart part)
		{
			return SigningEncryptionInfo.IsPgpMimeSigned(part);
		}

		public static bool IsPgpMimeEncrypted(IMimePart part)
		{
			return SigningEncryptionInfo.IsPgpMimeEncrypted(part);
		}

		private void ThrowIfNotInitialized()
		{
			if (!initialized)
			{
				throw new InvalidOperationException();
			}
		}

		private async Task<IMimePart> ProcessMimeStructureAsync(IMimePart mimeStructure)
		{
			IMimePart lastMime = null;
			// Repeats until a step returns the same part object or no PGP form matches. For
			// example, multipart/encrypted holding a multipart/signed is decrypted on the first
			// pass and verified on the second. On the third pass nothing matches and the loop
			// breaks.
			while (lastMime != mimeStructure)
			{
				lastMime = mimeStructure;
				if (IsPgpMimeSigned(mimeStructure))
				{
					mimeStructure = ProcessSignedPart(mimeStructure);
				}
				else if (IsPgpMimeEncrypted(mimeStructure))
				{
					mimeStructure = await ProcessEncryptedPartAsync(mimeStructure,
						OriginalMail.Envelope.OriginationDate);
				}
				else if (SigningEncryptionInfo.IsPgpEml(mimeStructure))
				{
					mimeStructure = await ProcessEmlEncryptedPartAsync(mimeStructure,
						OriginalMail.Envelope.OriginationDate);
				}
				else
				{
					break;
				}
			}
			return mimeStructure;
		}

		private IMimePart ProcessSignedPart(IMimePart part)
		{
			// The first subpart is the signed content and the second the detached signature. If
			// the signature is missing, or its media type is not exactly
			// "application/pgp-signature" (a case-sensitive compare), the content is returned
			// unverified and info.Signature is left untouched.
			if (part.Subparts.Count < 1)
			{
				return part;
			}

			var forSign = part.Subparts[0];

			IMimePart signature = null;
			if (part.Subparts.Count >= 2)
			{
				signature = part.Subparts[1];
			}

			if (signature != null)
			{
				if (signature.ContentType.MediaType.Equals("application/pgp-signature"))
				{
					try
					{
						IDisposable disposable = null;
						ReadOnlyMemory<byte> encodedMessage;
						try
						{
							// The returned disposable owns the buffer behind encodedMessage. It is
							// disposed in the finally block only after the signature has been
							// verified against the content.
							disposable = DecoderUtils.GetEncodedMessage(signature, info.Token, out encodedMessage);

							//Only rfc2015 (pgp/mime) is supported (no inline pgp!)
							using (var content = DecoderUtils.GetPgpSignatureContent(forSign, info.Token))
							{
								PgpSignature sig = null;
								try
								{
									var pgpFact = new PgpObjectFactory(
										PgpUtilities.GetDecoderStream(new MemoryStream(encodedMessage.ToArray(), false)));
									var p3 = (PgpSignatureList)pgpFact.NextPgpObject();
									sig = p3[0];
								}
								catch (Exception e)
								{
									// A signature that cannot be parsed is recorded as a
									// SignatureInfo carrying the exception, and the content is
									// still shown.
									var sgnInfo = new SignatureInfo(info.Envelope.From);
									sgnInfo.SetSignatureException(e);
									info.Signature = sgnInfo;
									return forSign;
								}

								VerifySignature(sig, content);
							}
						}
						finally
						{
							disposable?.Dispose();
						}
					}
					catch (IOException)
					{
						//eat!
					}
					catch (OperationCanceledException) when (info.Token.IsCancellationRequested)
					{
						//eat!
					}
				}
			}

			return forSign;
		}

		private Task<IMimePart> ProcessEncryptedPartAsync(IMimePart part, DateTime effectiveDateUtc)
		{
			// The bound Count - 1 guarantees that i + 1 is a valid index. The encrypted payload is
			// the sibling that follows the first application/pgp-encrypted control part.
			for (int i = 0; i < part.Subparts.Count - 1; i++)
			{
				if (part.Subparts[i].ContentType.MediaType.Equals("application/pgp-encrypted"))
				{
					var encPart = part.Subparts[i + 1];

					var stream = new ScatteredMemoryStream();
					try
					{
						StreamHelper.CopyStream(encPart.ContentStream, stream, info.Token);
						stream.Position = 0;

						if (info.Token.IsCancellationRequested)
						{
							// A cancellation or a read failure yields MimePart.Empty instead of an
							// exception.
							return Task.FromResult<IMimePart>(MimePart.Empty);
						}
					}
					catch (IOException)
					{
						return Task.FromResult<IMimePart>(MimePart.Empty);
					}

					return DecryptAsync(stream, effectiveDateUtc);
				}
			}

			// Returning the same part object tells ProcessMimeStructureAsync that nothing changed,
			// which ends its loop.
			return Task.FromResult<IMimePart>(part);
		}

		private Task<IMimePart> ProcessEmlEncryptedPartAsync(IMimePart part, DateTime effectiveDateUtc)
		{
			if (part.Subparts.Count < 1)
			{
				return Task.FromResult((IMimePart)part);
			}

			// In this form the encrypted data is taken from the last subpart.
			var encPart = part.Subparts.Last();

			ScatteredMemoryStream stream = null;
			try
			{
				stream = new ScatteredMemoryStream();
				StreamHelper.CopyStream(encPart.ContentStream, stream, info.Token);
				stream.Seek(0, SeekOrigin.Begin);

				if (info.Token.IsCancellationRequested)
				{
					return Task.FromResult<IMimePart>(MimePart.Empty);
				}
			}
			catch (IOException)
			{
				return Task.FromResult<IMimePart>(MimePart.Empty);
			}

			return DecryptAsync(stream, effectiveDateUtc);
		}

		private async Task<IMimePart> DecryptAsync(ScatteredMemoryStream stream, DateTime effectiveDateUtc)
		{
			var encData = new EncryptionInfo(effectiveDateUtc);
			// Encryption info is attached before any work, so a failure further on is still
			// reported through info.Encryption.
			info.Encryption = encData;

			ScatteredMemoryStream resultStream = null;
			try
			{
				var pgpFact = new PgpObjectFactory(PgpUtilities.GetDecoderStream(stream));

				PgpEncryptedDataList encDataObj = null;
				PgpObject nextObj;
				// Skips any leading PGP objects until the first encrypted-data list. If none is
				// found, a FormatException is raised, and the outer catch turns it into
				// EncryptionError.
				while (encDataObj == null
					&& (nextObj = pgpFact.NextPgpObject()) is not null)
				{
					encDataObj = nextObj as PgpEncryptedDataList;
				}

				if (encDataObj == null)
				{
					throw new FormatException(RenriVel.Resources.Security_base.UnexpectedPgpMessageStructure + " #1");
				}

				PgpPrivateKey privateKey = null;
				PgpSecretKey secretKey = null;
				Certificate certificate = null;
				PgpPublicKeyEncryptedData encObj = null;
				var decryptor = new PGPEncryptor(securityManager, passphraseCallback);
				decryptor.PassphraseValidated += PassphraseValidated;
				// Tries each recipient entry in turn and stops at the first one whose private key
				// is available. Entries that are not public-key encrypted make the cast throw,
				// which the outer catch records as EncryptionError.
				foreach (PgpEncryptedData pubKeyData in encDataObj.GetEncryptedDataObjects())
				{
					var pubKeyDataItem = (PgpPublicKeyEncryptedData)pubKeyData;
					try
					{
						var res = await decryptor.GetPrivateKeyWithId(pubKeyDataItem.KeyId);
						privateKey = res.privateKey;
						secretKey = res.secretKey;
						certificate = res.certificate;

						encObj = pubKeyDataItem;
						if (privateKey != null)
						{
							break;
						}
					}
					catch (NoPassphraseException)
					{
						// The user supplied no passphrase. The caller learns this from
						// EncryptionCertificatePasswordNeeded and gets an empty part.
						encData.EncryptionCertificatePasswordNeeded = true;
						return MimePart.Empty;
					}
				}

				// encObj is set even for entries whose key was not found. All four values must be
				// present before decryption goes on.
				if (privateKey == null || secretKey == null || encObj == null || certificate == null)
				{
					return MimePart.Empty;
				}

				// The key id is written as upper-case hex; for example, key id 6699 becomes
				// "1A2B".
				encData.EncryptionCertificateSerialNumber = encObj.KeyId.ToString("X");
				encData.SetEncryptionCertificates(new Certificate[] { certificate }, securityManager);
				encData.Algorithm = new AlgorithmInfo(PGPHelper.GetPublicKeyAlgorithmName(privateKey.PublicKeyPacket.Algorithm),
					"", PGPHelper.GetFixedBitStrength(secretKey.PublicKey));

				using (Stream clear = encObj.GetDataStream(privateKey))
				{
					PgpObjectFactory plainFact = new PgpObjectFactory(clear);
					PgpObject message = plainFact.NextPgpObject();

					// A compression layer is optional. When present, its inner stream is parsed
					// instead.
					if (message is PgpCompressedData compressedData)
					{
						plainFact = new PgpObjectFactory(compressedData.GetDataStream());
						message = plainFact.NextPgpObject();
					}

					bool signed = false;
					// A one-pass signature list announces that a signature list follows the
					// literal data. That list is read after the plaintext has been copied out.
					if (message is PgpOnePassSignatureList)
					{
						signed = true;
						message = plainFact.NextPgpObject();
					}

					resultStream = new ScatteredMemoryStream();
					if (message is PgpLiteralData literalData)
					{
						using (var literalStream = literalData.GetInputStream())
						{
							StreamHelper.CopyStream(literalStream, resultStream, CancellationToken.None);
						}
						resultStream.Seek(0, SeekOrigin.Begin);

						// EncryptionDecoded is set only when literal data was found. Otherwise the
						// result is an empty stream and the mail flags are not touched.
						encData.EncryptionDecoded = true;
					}

					if (signed)
					{
						//Signature verification
						PgpSignature sig = null;
						try
						{
							message = plainFact.NextPgpObject();
							if (message is PgpSignatureList derSigList)
							{
								sig = derSigList[0];

								// The signature is checked over the decrypted bytes now held in
								// resultStream.
								VerifySignature(sig, DecoderUtils.GetPgpSignatureContent(resultStream));
							}
							else
							{
								throw new FormatException(RenriVel.Resources.Security_base.UnexpectedPgpMessageStructure + " #3");
							}
						}
						catch (Exception e)
						{
							// A signature failure here does not discard the decrypted content;
							// only info.Signature records the error.
							var sgnInfo = new SignatureInfo(info.Envelope.From);
							sgnInfo.SetSignatureException(e);
							info.Signature = sgnInfo;
						}
					}
				}
			}
			catch (Exception e)
			{
				encData.EncryptionError = e.Message;
				return MimePart.Empty;
			}

			return new MimePart(resultStream);
		}

		private void VerifySignature(PgpSignature sig, DecoderUtils.IPgpSignatureContent content)
		{
			// Each verification replaces info.Signature. With several signed layers, only the
			// result of the last one is kept.
			var sgnInfo = new SignatureInfo(info.Envelope.From);
			info.Signature = sgnInfo;

			var digestAlgorithm = new AlgorithmInfo(PGPHelper.GetHashAlgorithmName(sig.HashAlgorithm), "", 0);
			DateTime sigTime = DateTime.SpecifyKind(sig.CreationTime, DateTimeKind.Utc);

			//find certificate
			var encryption = new PGPEncryptor(securityManager, null);
			var pgpPubKey = encryption.GetPublicKeyWithId(sig.KeyId, out Certificate certificate);
			// An unknown key id still adds a signer entry, with validation false and whatever
			// certificate the lookup returned.
			if (pgpPubKey == null || certificate == null)
			{
				sgnInfo.AddSignerInfo(new SignerValidationInfo(certificate,
					digestAlgorithm, sigTime, false, sgnInfo.FromAddress.Address, securityManager));
				return;
			}

			bool signatureGoodFormat = false;
			try
			{
				sig.InitVerify(pgpPubKey);

				content.UpdateSignature(sig);

				signatureGoodFormat = sig.Verify();

				// The sender counts as matched when a user id of the signing key, or else of any
				// key in the certificate, parses as an address equal to the From address.
				bool signUidFound = false;
				foreach (string uid in pgpPubKey.GetUserIds().OfType<string>())
				{
					if (MailAddress.TryCreateFromDisplay(uid, out MailAddress addr))
					{
						if (addr.EqualAddress(sgnInfo.FromAddress))
						{
							signUidFound = true;
						}
					}
				}

				if (!signUidFound)
				{
					foreach (var publicKey in certificate.PgpPublicKeyList
						?? Enumerable.Empty<PgpPublicKey>())
					{
						foreach (string uid in publicKey.GetUserIds())
						{
							if (MailAddress.TryCreateFromDisplay(uid, out MailAddress addr))
							{
								if (addr.EqualAddress(sgnInfo.FromAddress))
								{
									signUidFound = true;
								}
							}
						}
					}
				}


				// SignValidated means verification ran without throwing, not that it passed. The
				// signer entry therefore combines it with signatureGoodFormat.
				sgnInfo.HasValidationError = !signatureGoodFormat || !signUidFound;
				sgnInfo.SignValidated = true;
			}
			catch (Exception e)
			{
				// After an exception, SetSignatureException adds one entry holding the message,
				// and the line below still adds a second entry with the certificate.
				sgnInfo.SetSignatureException(e);
			}

			sgnInfo.AddSignerInfo(new SignerValidationInfo(certificate,
				digestAlgorithm, sigTime, sgnInfo.SignValidated & signatureGoodFormat, sgnInfo.FromAddress.Address, securityManager));
		}
	}
}
