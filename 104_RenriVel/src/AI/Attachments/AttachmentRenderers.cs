using System;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.AI.Tools;
using RenriVel.Import.Msg;
using RenriVel.Importers.Msg;
using RenriVel.Mail;
using RenriVel.Streams;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Utilities.IO;

namespace RenriVel.AI.Attachments
{
	/// <summary>
	/// Reads the shallow content of classified attachments. Only reading - neither the files nor
	/// the message are modified. Every renderer receives the attachment already in memory; failure to
	/// read it (encrypted S/MIME payload, corrupted certificate, unreadable encoding) yields null and the
	/// caller reports that the content could not be read.
	/// </summary>
	internal static partial class AttachmentRenderers
	{
		/// <summary>
		/// The number of files that a listing includes in the result; anything beyond that is
		/// reported as <i>[N more not listed.]</i>, to keep the result within the context window.
		/// </summary>
		private const int MaxListedFiles = 500;

		/// <param name="kind">The classification of the attachment.</param>
		/// <returns>Whether the content of an attachment of this kind can be read.</returns>
		public static bool CanRender(AttachmentKind kind) => renderers.ContainsKey(kind);

		/// <summary>Tells why this could not read the content of an attachment of the given kind.</summary>
		/// <param name="kind">The classification of the attachment.</param>
		/// <returns>A reason AI can relay to the user, for example because the message is encrypted.</returns>
		public static string GetFailureReason(AttachmentKind kind) => kind switch
		{
			AttachmentKind.SmimeMessage => "it is an S/MIME container (.p7m) whose content is encrypted; open the message in Quillpost to see its content",
			AttachmentKind.PgpKey => "it is OpenPGP data that could not be read as a public key",
			AttachmentKind.OutlookMessage => "the Outlook message could not be read; open it in Quillpost",
			AttachmentKind.Certificate => "the certificate could not be read",
			AttachmentKind.Archive => "it is an archive whose files cannot be listed (only ZIP archives are listed); the user can extract and attach the files needed",
			_ => "its content could not be read",
		};

		/// <summary>Reads the content of an attachment of the given kind.</summary>
		/// <param name="kind">The classification of the attachment.</param>
		/// <param name="bytes">The attachment.</param>
		/// <param name="cancellationToken"></param>
		/// <returns>The content in text, or null when there is no renderer for the kind or reading failed.</returns>
		public static Task<string?> RenderAsync(
			AttachmentKind kind,
			ReadOnlyMemory<byte> bytes,
			CancellationToken cancellationToken
		) => renderers.TryGetValue(kind, out var render) ? render(bytes, cancellationToken) : Task.FromResult<string?>(null);

		private static Task<string?> RenderInternetMessageAsync(ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken) =>
			RenderMessageAsync(() => new MailParser(bytes.Span), "An email message", includeHeaders: true, cancellationToken);

		private static Task<string?> RenderOutlookMessageAsync(ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken) =>
			RenderMessageAsync(() => new MsgParser(new ReadOnlyMemoryStream(bytes)), "An Outlook message (.msg)", includeHeaders: true, cancellationToken);

		private static Task<string?> RenderSmimeMessageAsync(ReadOnlyMemory<byte> bytes, CancellationToken cancellationToken)
		{
			byte[] content;
			try
			{
				var envelope = new SignedCms();
				envelope.Decode(bytes.ToArray());
				// Decode succeeds only for signed data. Enveloped (encrypted) content throws,
				// which is why the failure reason for this kind speaks of encryption.
				content = envelope.ContentInfo.Content;
			}
			catch (CryptographicException)
			{
				return Task.FromResult<string?>(null);
			}

			// The signed content is itself a MIME message, so it is parsed like an attached email.
			return RenderMessageAsync(() => new MailParser(content), "The signed content of an S/MIME container (.p7m)", includeHeaders: true, cancellationToken);
		}

		private static string? RenderPgpKeys(ReadOnlyMemory<byte> bytes)
		{
			List<PgpPublicKeyRing> rings;
			try
			{
				// The decoder stream accepts both ASCII-armored and binary key data.
				using var stream = PgpUtilities.GetDecoderStream(new ReadOnlyMemoryStream(bytes));
				rings = new PgpPublicKeyRingBundle(stream).GetKeyRings().ToList();
			}
			catch (Exception ex) when (ex is PgpException or System.IO.IOException or ArgumentException)
			{
				return null;
			}

			// A bundle with no key rings is reported as unreadable instead of as an empty listing.
			if (rings.Count == 0)
				return null;

			var builder = new StringBuilder();
			builder.AppendLine(rings.Count == 1 ? "An OpenPGP public key:" : $"{rings.Count} OpenPGP public keys:");
			foreach (var ring in rings)
			{
				var key = ring.GetPublicKey();
				builder.AppendLine();
				foreach (var userId in key.GetUserIds())
				{
					builder.AppendLine($"User ID: {userId}");
				}

				builder.AppendLine($"Fingerprint: {Convert.ToHexString(key.GetFingerprint())}");
				builder.AppendLine($"Algorithm: {key.Algorithm}, {key.BitStrength} bits");
				builder.AppendLine($"Created: {key.CreationTime.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture)}");
				// A value of zero means the key has no expiry. For example, 86400 makes it expire
				// one day after its creation time.
				var validSeconds = key.GetValidSeconds();
				builder.AppendLine(validSeconds > 0
					? $"Expires: {key.CreationTime.ToUniversalTime().AddSeconds(validSeconds).ToString("O", CultureInfo.InvariantCulture)}"
					: "Expires: never");

				// The mere presence of a revocation signature on the key is reported.
				if (key.GetSignaturesOfType(PgpSignature.KeyRevocation).Any())
					builder.AppendLine("Revoked: yes");
			}

			return builder.ToString();
		}

		// Renders a message: its headers, the list of its attachments and its text.
		private static async Task<string?> RenderMessageAsync(Func<IMail> parse, string title, bool includeHeaders, CancellationToken cancellationToken)
		{
			IMail mail;
			MailView view;
			try
			{
				mail = parse();
				view = new MailView(mail);
				// Reading Bodies forces the body parts to be parsed inside this try, so a
				// malformed message yields null here rather than throwing later from
				// GetBodiesAsync.
				_ = view.Bodies;
			}
			catch (Exception ex) when (ex is not OperationCanceledException)
			{
				return null;
			}

			var (plain, _, htmlText) = await EmailTools.GetBodiesAsync(view, EmailTools.IncludeBody.PlainOrHtmlAsPlaintext, cancellationToken).ConfigureAwait(false);
			var builder = new StringBuilder();
			builder.AppendLine($"{title}.");
			if (includeHeaders)
			{
				var envelope = mail.Envelope;
				Header("From", envelope.From?.ToString());
				Header("To", string.Join(", ", envelope.To.Select(address => address.ToString())));
				Header("Cc", string.Join(", ", envelope.CC.Select(address => address.ToString())));
				// DateTime.MinValue stands for a message without an origination date, so the
				// header is left out.
				Header("Date", envelope.OriginationDate == DateTime.MinValue ? null : envelope.OriginationDate.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture));
				Header("Subject", envelope.Subject);
			}

			var attachments = view.Attachments;
			if (attachments.Count > 0)
			{
				builder.AppendLine($"Attached files ({attachments.Count}; they cannot be read with this tool, the user can open the message in Quillpost):");
				foreach (var attachment in attachments.Take(MaxListedFiles))
				{
					// The size is omitted when it is zero or unknown.
					builder.AppendLine($"- {attachment.FileName ?? attachment.DisplayName} ({GetMediaType(attachment.ContentType)}{(attachment.Size > 0 ? $", {attachment.Size} bytes" : string.Empty)})");
				}
			}

			builder.AppendLine();
			var text = plain ?? htmlText;
			// Runs of three or more line breaks, even with spaces or tabs before them, shrink to
			// one blank line. For example, "a\n\n\n\nb" becomes "a\n\nb", while a single blank
			// line is kept.
			builder.AppendLine(text is null ? "(The message has no text body.)" : BlankLinesRegex().Replace(text.Trim(), "\n\n"));
			return builder.ToString();

			void Header(string name, string? value)
			{
				if (!string.IsNullOrWhiteSpace(value))
					builder.AppendLine($"{name}: {value}");
			}
		}

		private static string GetMediaType(string contentType)
		{
			// Parameters are dropped, so "text/plain; charset=utf-8" gives "text/plain". An empty
			// type falls back to the generic binary type.
			var mediaType = contentType.Split(';')[0].Trim();
			return mediaType.Length > 0 ? mediaType : AttachmentType.OctetStream;
		}

		private static Regex? blankLinesRegexInstance;
		private static Regex BlankLinesRegex() => blankLinesRegexInstance ??= new Regex(@"(?:[ \t]*\r?\n){3,}");

		// Decodes the loosest of the certificate encodings that occur in messages: raw DER, PEM blocks,
		// or a PKCS#7 structure (a *.p7b file, or a certificate attached to a signed message).
		private static string? RenderCertificates(ReadOnlyMemory<byte> bytes)
		{
			var certificates = new X509Certificate2Collection();
			try
			{
				// Any byte outside ASCII decodes to '?', but the PEM markers are pure ASCII and
				// are still found. Binary DER is not expected to contain them.
				var text = Encoding.ASCII.GetString(bytes.Span);
				if (text.Contains("-----BEGIN CERTIFICATE-----", StringComparison.Ordinal))
				{
					for (var i = text.IndexOf("-----BEGIN CERTIFICATE-----", StringComparison.Ordinal); i >= 0; i = text.IndexOf("-----BEGIN CERTIFICATE-----", i + 1, StringComparison.Ordinal))
						certificates.Add(new X509Certificate2(Convert.FromBase64String(ExtractPemBody(text.Substring(i)))));
				}
				else if (text.Contains("-----BEGIN PKCS7-----", StringComparison.Ordinal))
				{
					// A malformed Base64 body throws FormatException, which is caught below.
					certificates.AddRange(ReadPkcs7(Convert.FromBase64String(ExtractPemBody(text))));
				}
				else
				{
					try
					{
						// A single DER certificate is tried first. A file that is not one falls
						// back to a PKCS#7 structure.
						certificates.Add(X509CertificateLoader.LoadCertificate(bytes.Span));
					}
					catch (CryptographicException)
					{
						certificates.AddRange(ReadPkcs7(bytes.ToArray()));
					}
				}
			}
			catch (Exception ex) when (ex is CryptographicException or FormatException)
			{
				return null;
			}

			if (certificates.Count == 0)
				return null;

			var builder = new StringBuilder();
			builder.AppendLine(certificates.Count == 1 ? "An X.509 certificate:" : $"{certificates.Count} X.509 certificates:");
			foreach (var certificate in certificates)
			{
				builder.AppendLine();
				builder.AppendLine($"Subject: {certificate.Subject}");
				// This returns an empty string when the certificate carries no email name, hence
				// the length check.
				var email = certificate.GetNameInfo(X509NameType.EmailName, false);
				if (email is { Length: > 0 })
					builder.AppendLine($"Email: {email}");

				builder.AppendLine($"Issuer: {certificate.Issuer}");
				builder.AppendLine($"Valid from {certificate.NotBefore.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture)} to {certificate.NotAfter.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture)}");
				builder.AppendLine($"Serial number: {certificate.SerialNumber}");
				builder.AppendLine($"SHA-256 fingerprint: {Convert.ToHexString(certificate.GetCertHash(HashAlgorithmName.SHA256))}");
				builder.AppendLine($"Key: {certificate.PublicKey.Oid.FriendlyName ?? certificate.PublicKey.Oid.Value}");
				foreach (var extension in certificate.Extensions)
				{
					switch (extension)
					{
						case X509KeyUsageExtension usage:
							builder.AppendLine($"Key usage: {usage.KeyUsages}");
							break;
						case X509EnhancedKeyUsageExtension enhanced:
							builder.AppendLine($"Extended key usage: {string.Join(", ", enhanced.EnhancedKeyUsages.Cast<Oid>().Select(oid => oid.FriendlyName ?? oid.Value))}");
							break;
						// Only a certificate-authority flag that is set is listed. End-entity
						// constraints add no line.
						case X509BasicConstraintsExtension constraints when constraints.CertificateAuthority:
							builder.AppendLine("Certificate authority: yes");
							break;
					}
				}
			}

			// The certificates hold native handles, and nothing else uses them once the text is
			// built.
			foreach (var certificate in certificates)
			{
				certificate.Dispose();
			}

			return builder.ToString();
		}

		private static string? RenderArchive(ReadOnlyMemory<byte> bytes)
		{
			var span = bytes.Span;
			// A ZIP file starts with the bytes "PK". Other archive formats are rejected here
			// without constructing a ZipArchive.
			if (span.Length < 2 || span[0] != 'P' || span[1] != 'K')
				return null;

			try
			{
				using var archive = new ZipArchive(new ReadOnlyMemoryStream(bytes), ZipArchiveMode.Read);
				// Names ending in '/' are directory entries, so they are neither counted nor
				// listed.
				var entries = archive.Entries.Where(entry => !entry.FullName.EndsWith('/')).ToList();
				var builder = new StringBuilder();
				builder.AppendLine($"A ZIP archive with {entries.Count} file(s). The files inside cannot be read with this tool; the user can extract and attach the ones needed.");
				foreach (var entry in entries.Take(MaxListedFiles))
				{
					builder.AppendLine($"{entry.FullName} ({entry.Length} bytes, modified {entry.LastWriteTime.UtcDateTime.ToString("O", CultureInfo.InvariantCulture)})");
				}

				// For example, 620 files list the first 500 and then "[120 more not listed.]".
				if (entries.Count > MaxListedFiles)
					builder.AppendLine($"[{entries.Count - MaxListedFiles} more not listed.]");

				return builder.ToString();
			}
			catch (Exception ex) when (ex is System.IO.InvalidDataException or System.IO.IOException or NotSupportedException)
			{
				return null;
			}
		}

		// The renderer of every kind whose content can be read.
		private static readonly Dictionary<AttachmentKind, Func<ReadOnlyMemory<byte>, CancellationToken, Task<string?>>> renderers = new()
		{
			[AttachmentKind.Mail] = RenderInternetMessageAsync,
			[AttachmentKind.OutlookMessage] = RenderOutlookMessageAsync,
			[AttachmentKind.SmimeMessage] = RenderSmimeMessageAsync,
			[AttachmentKind.PgpKey] = (bytes, _) => Task.FromResult(RenderPgpKeys(bytes)),
			[AttachmentKind.Certificate] = (bytes, _) => Task.FromResult(RenderCertificates(bytes)),
			[AttachmentKind.Archive] = (bytes, _) => Task.FromResult(RenderArchive(bytes)),
		};

		// Reads the certificates carried by a PKCS#7 structure.
		internal static X509Certificate2Collection ReadPkcs7(byte[] data)
		{
			var signed = new SignedCms();
			signed.Decode(data);
			return signed.Certificates;
		}

		// The Base64 body between the BEGIN and END lines of a PEM block.
		internal static string ExtractPemBody(string pem)
		{
			// The body starts after the line break that ends the BEGIN line. The caller calls this
			// only when a BEGIN marker is present.
			var start = pem.IndexOf('\n', pem.IndexOf("-----BEGIN", StringComparison.Ordinal)) + 1;
			var end = pem.IndexOf("-----END", start, StringComparison.Ordinal);
			// Line breaks are removed so the result can go straight to Convert.FromBase64String.
			return pem.Substring(start, end - start).Replace("\r", string.Empty).Replace("\n", string.Empty);
		}
	}
}
