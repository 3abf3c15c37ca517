using System;
using System.Collections.Generic;

namespace RenriVel.AI.Attachments
{
	/// <summary>A byte signature at a fixed offset that identifies a format.</summary>
	internal sealed record MagicSignature(string MediaType, AttachmentKind Kind, byte[] Bytes, int Offset = 0)
	{
		public bool Matches(ReadOnlySpan<byte> content) =>
			content.Length >= Offset + Bytes.Length && content.Slice(Offset, Bytes.Length).SequenceEqual(Bytes);
	}

	/// <summary>A text that starts with a format's opening line.</summary>
	internal sealed record TextPrefixSignature(string Prefix, string MediaType, AttachmentKind Kind);

	/// <summary>A ZIP entry name (or name prefix) or a CFB stream name that identifies a format.</summary>
	internal sealed record NamedPartSignature(string Name, string MediaType, AttachmentKind Kind);

	/// <summary>
	/// The signatures <see cref="AttachmentTypeDetector"/> recognizes content by. Within each
	/// table the first match wins, so a more specific signature precedes a shorter one that shares
	/// its leading bytes.
	/// </summary>
	internal static class AttachmentTypeSignatures
	{
		private static byte[] Ascii(string text) => System.Text.Encoding.ASCII.GetBytes(text);

		public static IReadOnlyList<MagicSignature> Magic { get; } =
		[
			new("application/pdf", AttachmentKind.Pdf, Ascii("%PDF-")),
			new("image/png", AttachmentKind.Image, [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]),
			new("image/jpeg", AttachmentKind.Image, [0xFF, 0xD8, 0xFF]),
			new("image/gif", AttachmentKind.Image, Ascii("GIF87a")),
			new("image/gif", AttachmentKind.Image, Ascii("GIF89a")),
			new("image/webp", AttachmentKind.Image, Ascii("WEBP"), 8),
			new("image/bmp", AttachmentKind.Image, Ascii("BM")),
			new("image/tiff", AttachmentKind.Image, [0x49, 0x49, 0x2A, 0x00]),
			new("image/tiff", AttachmentKind.Image, [0x4D, 0x4D, 0x00, 0x2A]),
			new("image/x-icon", AttachmentKind.Image, [0x00, 0x00, 0x01, 0x00]),
			new("image/heic", AttachmentKind.Image, Ascii("ftypheic"), 4),
			new("image/heif", AttachmentKind.Image, Ascii("ftypmif1"), 4),
			new("image/avif", AttachmentKind.Image, Ascii("ftypavif"), 4),
			new("application/zip", AttachmentKind.Archive, [0x50, 0x4B, 0x03, 0x04]),
			new("application/zip", AttachmentKind.Archive, [0x50, 0x4B, 0x05, 0x06]),
			new("application/x-cfb", AttachmentKind.Binary, [0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1]),
			new("application/ms-tnef", AttachmentKind.Tnef, [0x78, 0x9F, 0x3E, 0x22]),
			new("application/x-7z-compressed", AttachmentKind.Archive, [0x37, 0x7A, 0xBC, 0xAF, 0x27, 0x1C]),
			new("application/vnd.rar", AttachmentKind.Archive, Ascii("Rar!\u001A\u0007")),
			new("application/gzip", AttachmentKind.Archive, [0x1F, 0x8B]),
			new("application/x-bzip2", AttachmentKind.Archive, Ascii("BZh")),
			new("application/x-xz", AttachmentKind.Archive, [0xFD, 0x37, 0x7A, 0x58, 0x5A, 0x00]),
			new("application/vnd.ms-cab-compressed", AttachmentKind.Archive, Ascii("MSCF")),
			new("application/x-tar", AttachmentKind.Archive, Ascii("ustar"), 257),
		];

		public static IReadOnlyList<TextPrefixSignature> TextPrefixes { get; } =
		[
			new("-----BEGIN CERTIFICATE-----", "application/pkix-cert", AttachmentKind.Certificate),
			new("-----BEGIN X509 CRL-----", "application/pkix-crl", AttachmentKind.Certificate),
			new("-----BEGIN PKCS7-----", "application/x-pkcs7-certificates", AttachmentKind.Certificate),
			new("-----BEGIN PGP PUBLIC KEY BLOCK-----", "application/pgp-keys", AttachmentKind.PgpKey),
			new("-----BEGIN PGP PRIVATE KEY BLOCK-----", "application/pgp-keys", AttachmentKind.PrivateKey),
			new("-----BEGIN PGP SIGNED MESSAGE-----", "text/plain", AttachmentKind.Text),
			new("-----BEGIN PGP MESSAGE-----", "application/pgp-encrypted", AttachmentKind.PgpMessage),
			new("-----BEGIN PGP SIGNATURE-----", "application/pgp-signature", AttachmentKind.PgpSignature),
			new("BEGIN:VCALENDAR", "text/calendar", AttachmentKind.Text),
			new("BEGIN:VCARD", "text/vcard", AttachmentKind.Text),
		];

		public static IReadOnlyList<NamedPartSignature> ZipEntries { get; } =
		[
			new("word/", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", AttachmentKind.OfficeDocument),
			new("xl/", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", AttachmentKind.OfficeDocument),
			new("ppt/", "application/vnd.openxmlformats-officedocument.presentationml.presentation", AttachmentKind.OfficeDocument),
			new("visio/", "application/vnd.ms-visio.drawing", AttachmentKind.OfficeDocument),
		];

		public static IReadOnlyList<NamedPartSignature> CfbStreams { get; } =
		[
			new("__substg1.0_", "application/vnd.ms-outlook", AttachmentKind.OutlookMessage),
			new("WordDocument", "application/msword", AttachmentKind.OfficeDocument),
			new("Workbook", "application/vnd.ms-excel", AttachmentKind.OfficeDocument),
			new("PowerPoint Document", "application/vnd.ms-powerpoint", AttachmentKind.OfficeDocument),
		];

		public static IReadOnlyList<string> MailHeaders { get; } =
		[
			"From", "To", "Cc", "Bcc", "Subject", "Date", "Message-ID", "Received", "Return-Path",
			"MIME-Version", "Content-Type", "Reply-To", "Sender", "In-Reply-To", "References",
		];
	}
}
