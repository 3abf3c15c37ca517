/*
 * Builds outgoing PGP/MIME structures from one MIME part. Each method serializes the part's header
 * stream followed by its encoded body, so the exact bytes that go into the message are the ones
 * signed or encrypted. SignAsync wraps the part and a detached signature in multipart/signed and
 * keeps that result on the instance. A later Encrypt call on the same instance then encrypts the
 * signed structure rather than the bare part. EncryptAndSignAsync produces a single PGP message
 * that is both signed and encrypted. Passphrase requests go to the supplied callback, and
 * PassphraseValidated is forwarded from each PGPEncryptor.
 */
using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Streams;
using RenriVel.Utils.Text;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Utilities;
using System.IO;

namespace RenriVel.UI.Mail
{
	public class PgpMimeEncoder
	{
		public event EventHandler<PassphraseEventArgs> PassphraseValidated;

		private readonly IMimePart originalPart;
		private readonly SecurityManager securityManager;
		/// <summary>
		/// Set only by SignAsync, and read by Encrypt to choose what to encrypt.
		/// </summary>
		private IMimePart multipartSigned;
		private Func<PassphraseEventArgs, Task> passphraseCallback;

		public PgpMimeEncoder(IMimePart originalPart, SecurityManager securityManager,
			Func<PassphraseEventArgs, Task> passphraseCallback)
		{
			this.originalPart = originalPart;
			this.securityManager = securityManager;
			this.passphraseCallback = passphraseCallback;
		}

		public async Task<IMimePart> SignAsync(Certificate signCertificate, MailAddress signerAddress)
		{
			var mime = originalPart;

			var aggStream = new AggregatedStream();
			aggStream.AddStream(mime.HeaderStream);
			aggStream.AddStream(mime.EncodedStream);

			var encryptor = new PGPEncryptor(securityManager, passphraseCallback);
			encryptor.PassphraseValidated += PassphraseValidated;
			// micalg is derived from the certificate's preferred hash algorithm, which is looked
			// up separately from the signing call itself.
			PGPSignHashAlgorithm hashAlgorithm = PGPEncryptor.GetPreferredSigningHashAlgorithm(signCertificate);
			var encodedSign = await encryptor.SignBinaryMessage(aggStream, signCertificate, signerAddress, false);

			multipartSigned = new MailComposer.MimePart(Stream.Null);
			multipartSigned.ContentType.MediaType = "multipart/signed";
			multipartSigned.ContentType.Parameters["protocol"] = "application/pgp-signature";
			multipartSigned.ContentType.Parameters["micalg"] = PGPHelper.GetHashAlgorithmName(hashAlgorithm.ToBcpg());
			// The original part becomes the first subpart and the signature the second.
			// PgpMimeDecoder.ProcessSignedPart reads them in that same order.
			multipartSigned.Subparts.Add(mime);

			IMimePart signPart = new MailComposer.MimePart(encodedSign);
			signPart.ContentType.MediaType = "application/pgp-signature";
			multipartSigned.Subparts.Add(signPart);

			return multipartSigned;
		}

		public IMimePart Encrypt(Certificate encryptionCertificate)
		{
			// Calling Encrypt after SignAsync gives sign-then-encrypt. Calling it alone encrypts
			// the original part unsigned.
			var mimeEncrypt = multipartSigned ?? originalPart;

			var aggStream = new AggregatedStream();
			aggStream.AddStream(mimeEncrypt.HeaderStream);
			aggStream.AddStream(mimeEncrypt.EncodedStream);

			var encryptor = new PGPEncryptor(securityManager, passphraseCallback);
			encryptor.PassphraseValidated += PassphraseValidated;
			var encodedStream = encryptor.EncryptMessage(aggStream, encryptionCertificate);

			IMimePart pgpMimePart = new MailComposer.MimePart(Stream.Null);
			pgpMimePart.ContentType.MediaType = "multipart/encrypted";
			pgpMimePart.ContentType.Parameters["protocol"] = "application/pgp-encrypted";

			// The control part must come immediately before the encrypted data. The decoder
			// locates the payload as the sibling that follows the application/pgp-encrypted part.
			var mime1 = new MailComposer.MimePart(System.Text.Encoding.UTF8.GetBytes("Version: 1"));
			mime1.ContentType.MediaType = "application/pgp-encrypted";
			pgpMimePart.Subparts.Add(mime1);

			var mime2 = new MailComposer.MimePart(encodedStream);
			mime2.MediaType = "application/octet-stream";
			mime2.ContentType.Name = "encrypted.eml.pgp";
			mime2.ContentDisposition = new ContentDisposition() { Inline = false, FileName = "encrypted.eml.pgp" };
			pgpMimePart.Subparts.Add(mime2);

			return pgpMimePart;
		}

		public async Task<IMimePart> EncryptAndSignAsync(Certificate encryptionCertificate, Certificate signCertificate,
			MailAddress signerAddress)
		{
			var mime = originalPart;

			var aggStream = new AggregatedStream();
			aggStream.AddStream(mime.HeaderStream);
			aggStream.AddStream(mime.EncodedStream);

			var encryptor = new PGPEncryptor(securityManager, passphraseCallback);
			encryptor.PassphraseValidated += PassphraseValidated;
			// One call both signs and encrypts, so the result has a single encrypted layer;
			// multipartSigned is neither read nor set here.
			var encodedStream = await encryptor.EncryptAndSignBinaryMessage(aggStream, encryptionCertificate, signCertificate, signerAddress);

			IMimePart pgpMimePart = new MailComposer.MimePart(Stream.Null);
			pgpMimePart.ContentType.MediaType = "multipart/encrypted";
			pgpMimePart.ContentType.Parameters["protocol"] = "application/pgp-encrypted";

			var mime1 = new MailComposer.MimePart(System.Text.Encoding.UTF8.GetBytes("Version: 1"));
			mime1.ContentType.MediaType = "application/pgp-encrypted";
			pgpMimePart.Subparts.Add(mime1);

			var mime2 = new MailComposer.MimePart(encodedStream);
			mime2.MediaType = "application/octet-stream";
			mime2.ContentType.Name = "encrypted.eml.pgp";
			mime2.ContentDisposition = new ContentDisposition() { Inline = false, FileName = "encrypted.eml.pgp" };
			pgpMimePart.Subparts.Add(mime2);

			return pgpMimePart;
		}
	}
}
