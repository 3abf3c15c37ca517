using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Security;
using RenriVel.Storage.Application.Mail;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Mail
{
	/// <summary>
	/// Wraps an S/MIME mail (multipart/signed or application/pkcs7-mime) and exposes the decoded
	/// content through IMail. The mail is decoded on the first access of a member; the signature
	/// and encryption state goes to SMimeInfo (for the detail view) and Info.
	/// </summary>
	public class SMimeDecoder : ICryptographicDecoder, IMail
	{
		private readonly SecurityManager? securityManager;
		private readonly object decodeLock = new object();
		private MailComposer? decodedMail;
		private readonly CryptographicInfo info;

		public SMimeDecoder(IMail mail, SecurityManager? securityManager = null)
		{
			OriginalMail = mail;
			this.securityManager = securityManager ?? Program.SecurityManager;
			info = new CryptographicInfo(mail.Envelope);
			SMimeInfo = new SMimeInfo(mail.Envelope);
		}

		public static bool IsSMime(IMail mail)
		{
			return SigningEncryptionInfo.IsSMimeEncrypted(mail.MimeStructure)
				|| (SigningEncryptionInfo.IsSMimeSigned(mail.MimeStructure) && !PgpMimeDecoder.IsPgpMimeSigned(mail.MimeStructure));
		}

		public IMail OriginalMail { get; }

		public SMimeInfo SMimeInfo { get; }

		public CryptographicInfo Info
		{
			get
			{
				Decode();
				return info;
			}
		}

		private IMail DecodedMail
		{
			get
			{
				Decode();
				return decodedMail!;
			}
		}

		public IMailEnvelope Envelope => DecodedMail.Envelope;

		public IMimePart MimeStructure => DecodedMail.MimeStructure;

		public MailHeaderDictionary Headers => DecodedMail.Headers;

		public long Size => DecodedMail.Size;

		public override bool Equals(object obj)
		{
			if (obj is SMimeDecoder dec)
			{
				return OriginalMail.Equals(dec.OriginalMail);
			}
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return OriginalMail.GetHashCode();
		}

		private void Decode()
		{
			lock (decodeLock)
			{
				if (decodedMail != null)
				{
					return;
				}

				var mimeStructure = OriginalMail.MimeStructure;
				IMimePart lastMime = null;
				// Layers are unwrapped until none is left, e.g. a signed part inside an encrypted one.
				while (lastMime != mimeStructure)
				{
					lastMime = mimeStructure;
					if (SigningEncryptionInfo.IsSMimeEncrypted(mimeStructure))
					{
						mimeStructure = ProcessPkcs7Part(mimeStructure);
					}
					else if (SigningEncryptionInfo.IsSMimeSigned(mimeStructure) && !PgpMimeDecoder.IsPgpMimeSigned(mimeStructure))
					{
						mimeStructure = ProcessSignedPart(mimeStructure);
					}
				}

				decodedMail = new MailComposer(OriginalMail.Envelope, OriginalMail.Headers, mimeStructure);
				UpdateMailFlags();
			}
		}

		/// <summary>
		/// Keeps the stored flags in step with what decoding found.
		/// </summary>
		private void UpdateMailFlags()
		{
			if (OriginalMail is not MailItem mailItem)
			{
				return;
			}

			if (info.IsEncrypted && info.Encryption is EncryptionInfo { EncryptionDecoded: true })
			{
				mailItem.Flags |= MailFlags.IsEncrypted;
			}

			if (info.IsSigned)
			{
				mailItem.Flags |= MailFlags.IsSigned;
			}
		}

		/// <summary>
		/// multipart/signed: the first subpart is the content, the second the detached signature.
		/// The content is returned whether or not the signature verifies.
		/// </summary>
		private IMimePart ProcessSignedPart(IMimePart part)
		{
			if (part.Subparts.Count < 1)
			{
				return part;
			}

			var content = part.Subparts[0];
			if (part.Subparts.Count < 2)
			{
				return content;
			}

			var signatureInfo = new SMimeInfoSignature(info.Envelope.From);
			try
			{
				var contentBuffer = content.GetSignatureContentBuffer(info.Token);
				var cms = new SignedCms(new ContentInfo(contentBuffer), true);
				using (part.Subparts[1].GetEncodedMessage(info.Token, out var encodedSignature))
				{
					cms.Decode(encodedSignature.ToArray());
				}

				VerifySignature(cms, signatureInfo);
			}
			catch (Exception e) when (e is not OperationCanceledException)
			{
				signatureInfo.SetSignatureException(e);
			}

			SetSignature(signatureInfo);
			return content;
		}

		/// <summary>
		/// application/pkcs7-mime: enveloped data is decrypted with a private key of the security
		/// manager, signed data (opaque signing) is verified; the inner MIME part is returned, or
		/// MimePart.Empty when it cannot be read.
		/// </summary>
		private IMimePart ProcessPkcs7Part(IMimePart part)
		{
			byte[] data;
			using (part.GetEncodedMessage(info.Token, out var encoded))
			{
				data = encoded.ToArray();
			}

			var smimeType = part.ContentType.GetParameter("smime-type");
			if (string.Equals(smimeType, "signed-data", StringComparison.OrdinalIgnoreCase))
			{
				var signatureInfo = new SMimeInfoSignature(info.Envelope.From);
				var cms = new SignedCms();
				try
				{
					cms.Decode(data);
					VerifySignature(cms, signatureInfo);
				}
				catch (Exception e)
				{
					signatureInfo.SetSignatureException(e);
				}

				SetSignature(signatureInfo);
				return cms.ContentInfo?.Content is { Length: > 0 } signedContent ? new MailParser(signedContent).MimeStructure : MimePart.Empty;
			}

			var encryptionInfo = new SMimeInfoEncryption(OriginalMail.Envelope.OriginationDate);
			info.Encryption = encryptionInfo;
			try
			{
				var envelopedCms = new EnvelopedCms();
				envelopedCms.Decode(data);

				var privateCertificates = (securityManager?.AllCertificates ?? Enumerable.Empty<Certificate>())
					.Where(c => !c.IsPgpCertificate && c.HasPrivateKey && c.X509Certificate != null)
					.ToList();
				var recipient = envelopedCms.RecipientInfos.Cast<RecipientInfo>()
					.Select(r => (Recipient: r, Certificate: privateCertificates.FirstOrDefault(c => Matches(r, c.X509Certificate!))))
					.FirstOrDefault(r => r.Certificate != null);
				// Without a private key for any recipient the mail stays undecoded, as on the PGP path.
				if (recipient.Certificate == null)
				{
					return MimePart.Empty;
				}

				envelopedCms.Decrypt(recipient.Recipient, new X509Certificate2Collection(recipient.Certificate.X509Certificate!));
				encryptionInfo.EncryptionCertificateSerialNumber = recipient.Certificate.X509Certificate!.SerialNumber;
				encryptionInfo.EncryptionCertificateIssuer = recipient.Certificate.X509Certificate.Issuer;
				encryptionInfo.SetEncryptionCertificates(new[] { recipient.Certificate }, securityManager);
				encryptionInfo.EncryptionDecoded = true;
				return new MailParser(envelopedCms.ContentInfo.Content).MimeStructure;
			}
			catch (Exception e)
			{
				encryptionInfo.EncryptionError = e.Message;
				return MimePart.Empty;
			}
			finally
			{
				// The view hears of the encryption once its outcome is known.
				SMimeInfo.SetEncryption(encryptionInfo);
			}
		}

		private static bool Matches(RecipientInfo recipient, X509Certificate2 certificate)
		{
			return recipient.RecipientIdentifier.Value switch
			{
				X509IssuerSerial issuerSerial => string.Equals(issuerSerial.SerialNumber, certificate.SerialNumber, StringComparison.OrdinalIgnoreCase)
					&& certificate.IssuerName.Name == issuerSerial.IssuerName,
				string subjectKeyIdentifier => certificate.Extensions.OfType<X509SubjectKeyIdentifierExtension>()
					.Any(e => string.Equals(e.SubjectKeyIdentifier, subjectKeyIdentifier, StringComparison.OrdinalIgnoreCase)),
				_ => false
			};
		}

		/// <summary>
		/// Checks the signature value only; the signer certificates are checked and paired with the
		/// sender by the signature info.
		/// </summary>
		private static void VerifySignature(SignedCms cms, SMimeInfoSignature signatureInfo)
		{
			signatureInfo.SetSignature(cms);
			try
			{
				cms.CheckSignature(true);
				signatureInfo.HasValidationError = false;
			}
			catch (System.Security.Cryptography.CryptographicException)
			{
				signatureInfo.HasValidationError = true;
			}

			signatureInfo.SignValidated = true;
			signatureInfo.SignatureCertificatesValidate();
		}

		private void SetSignature(SMimeInfoSignature signatureInfo)
		{
			info.Signature = signatureInfo;
			SMimeInfo.SetSignature(signatureInfo);
		}
	}
}
