using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using RenriVel.Streams;

namespace RenriVel.AI.Attachments
{
	/// <summary>
	/// Recognizes the concrete inner type of an attachment. The stored media type is often the
	/// generic <c>text/plain</c> or <c>application/octet-stream</c>, which gives the model no
	/// hint of what it is asked about, so the content itself decides: signatures first, then
	/// the gross structure, with the declared and the named type as a fallback.
	/// </summary>
	internal static class AttachmentTypeDetector
	{
		/// <summary>
		/// How much of a text is decoded for recognition.
		/// </summary>
		public const int TextSampleBytes = 65536;

		private const int MaxZipEntries = 10000;

		public static AttachmentType Detect(ReadOnlyMemory<byte> content, string fileName,
			string declaredMediaType, string charset = null, bool isLocalFile = false)
		{
			var span = content.Span;

			// The first matching signature wins, so more specific signatures must precede shorter
			// ones that share their leading bytes.
			foreach (var signature in AttachmentTypeSignatures.Magic)
			{
				if (!signature.Matches(span))
					continue;

				return signature.MediaType switch
				{
					"application/zip" => DetectZip(content),
					"application/x-cfb" => DetectCfb(span),
					_ => new AttachmentType(signature.MediaType, signature.Kind, "magic bytes")
				};
			}

			var named = AttachmentTypeMap.FindByFileName(fileName);
			var declared = AttachmentTypeMap.FindByMediaType(declaredMediaType);

			if (TryDecodeText(span, charset, isLocalFile, out var text))
				return DetectText(text, fileName, named, declared, declaredMediaType);

			// A declared type whose format has a magic signature would have matched above, so
			// reaching here means the content is not that format and the declaration is not
			// trusted.
			if (declared is { Kind: not AttachmentKind.Binary } && !HasSignature(declared.MediaType))
				return new AttachmentType(declared.MediaType, declared.Kind, "declared type " + declaredMediaType);

			if (named is { Kind: not AttachmentKind.Binary } && !HasSignature(named.MediaType))
				return new AttachmentType(named.MediaType, named.Kind, "extension " + Path.GetExtension(fileName));

			// A declared or named type exists but was rejected above, so the result says the
			// content does not match it rather than guessing a type.
			if (declared != null || named != null)
				return AttachmentType.UnknownBinary("binary content that is not " + (declared ?? named).MediaType + " as named");

			// Generic types such as octet-stream carry no information, so only the file name is
			// used to pick a concrete type in that case.
			var mediaType = declaredMediaType is { Length: > 0 } && !AttachmentTypeMap.GenericMediaTypes.Contains(declaredMediaType)
				? AttachmentTypeMap.GetConcreteMediaType(declaredMediaType, fileName)
				: AttachmentTypeMap.GetConcreteMediaType(null, fileName);

			return new AttachmentType(mediaType, AttachmentKind.Binary, "binary content without a known signature");
		}

		/// <summary>
		/// The declared and the named type only refine a text that carries neither a signature
		/// nor a format's gross structure: a text named <c>.doc</c> that is, say, an iCalendar
		/// invitation is an invitation, and one named <c>.ics</c> that is a mail message is a
		/// mail message.
		/// </summary>
		private static AttachmentType DetectText(string text, string fileName, AttachmentTypeRow named,
			AttachmentTypeRow declared, string declaredMediaType)
		{
			var trimmed = text.AsSpan().TrimStart('\uFEFF').TrimStart();

			foreach (var signature in AttachmentTypeSignatures.TextPrefixes)
			{
				if (trimmed.StartsWith(signature.Prefix.AsSpan(), StringComparison.OrdinalIgnoreCase))
					return new AttachmentType(signature.MediaType, signature.Kind, "text signature");
			}

			// The whole decoded sample is searched, not just the start, so a key pasted after
			// other text is still flagged.
			if (text.Contains("PRIVATE KEY-----", StringComparison.Ordinal) ||
				text.Contains("PRIVATE KEY BLOCK-----", StringComparison.Ordinal))
			{
				return new AttachmentType("application/pkcs8", AttachmentKind.PrivateKey, "private key in the text");
			}

			// Mbox is tested before a single message because an mbox body also passes the message
			// test once its "From " line is skipped.
			if (IsMbox(trimmed))
				return new AttachmentType("application/mbox", AttachmentKind.Text, "mbox separator and message headers");

			if (IsInternetMessage(trimmed))
			{
				return new AttachmentType("message/rfc822", AttachmentKind.Mail, "message headers")
				{
					NeedsDescription = HasTnefPart(text)
				};
			}

			// Declared types are preferred to the extension, and only kinds that can be stored as
			// text are accepted for text content.
			if (declared is { Kind: not AttachmentKind.Binary } && CanBeText(declared.Kind))
			{
				return new AttachmentType(declared.MediaType, declared.Kind, "text content, declared type " + declaredMediaType)
				{
					NeedsDescription = declared.Kind == AttachmentKind.Mail && HasTnefPart(text)
				};
			}

			if (named != null && CanBeText(named.Kind))
			{
				return new AttachmentType(named.MediaType, named.Kind, "text content, extension " + Path.GetExtension(fileName))
				{
					NeedsDescription = named.Kind == AttachmentKind.Mail && HasTnefPart(text)
				};
			}

			// A binary declared type still wins over the JSON and plain-text guesses when the
			// content decodes as text.
			if (declared is { Kind: AttachmentKind.Binary })
				return new AttachmentType(declared.MediaType, declared.Kind, "text content, declared type " + declaredMediaType);

			if (IsJson(trimmed))
				return new AttachmentType("application/json", AttachmentKind.Text, "JSON content");

			return new AttachmentType("text/plain", AttachmentKind.Text, "text content");
		}

		private static bool HasSignature(string mediaType) =>
			AttachmentTypeSignatures.Magic.Any(signature => signature.MediaType == mediaType);

		private static bool CanBeText(AttachmentKind kind) => kind switch
		{
			AttachmentKind.Text or AttachmentKind.Mail or AttachmentKind.Certificate or
			AttachmentKind.SmimeSignature or AttachmentKind.SmimeMessage or AttachmentKind.PgpKey or
			AttachmentKind.PgpSignature or AttachmentKind.PgpMessage or AttachmentKind.PrivateKey => true,
			_ => false
		};

		/// <summary>
		/// True when the content decodes as text rather than as binary: a UTF-16 byte order mark
		/// names its own encoding, a NUL byte or too many replaced characters cannot occur in a
		/// text, and otherwise too many control characters give it away.
		/// </summary>
		public static bool TryDecodeText(ReadOnlySpan<byte> content, string charset, bool isLocalFile, out string text)
		{
			var truncated = content.Length > TextSampleBytes;
			var sample = truncated ? content[..TextSampleBytes] : content;

			// Only UTF-16 marks skip the byte scan, because UTF-16 text is full of NUL bytes that
			// would otherwise reject it at once.
			var bom = sample.Length >= 2 &&
				((sample[0] == 0xFF && sample[1] == 0xFE) ||
					(sample[0] == 0xFE && sample[1] == 0xFF));

			if (!bom)
			{
				var controls = 0;

				foreach (var b in sample)
				{
					if (b == 0x00)
					{
						text = string.Empty;
						return false;
					}

					// Tab, line feed, form feed, carriage return and escape are common in real
					// text, so they do not count as control bytes.
					if (b < 0x20 && b is not (0x09 or 0x0A or 0x0C or 0x0D or 0x1B))
						controls++;
				}

				// At most one control byte per hundred is tolerated; a sample under 100 bytes
				// allows none, so a short text with one stray control byte is treated as binary.
				if (controls > sample.Length / 100)
				{
					text = string.Empty;
					return false;
				}
			}

			var encoding = AttachmentTextReader.GetEncoding(sample, charset, isLocalFile, truncated);
			text = encoding.GetString(sample);

			// A cut sample may end in a sequence the decoder rejects, which is still a text, so
			// a few replacements are allowed.
			return text.Count(character => character == '\uFFFD') <= Math.Max(1, text.Length / 100);
		}

		private static AttachmentType DetectZip(ReadOnlyMemory<byte> content)
		{
			try
			{
				using var reader = new ReadOnlyMemoryStream(content);
				using var archive = new ZipArchive(reader, ZipArchiveMode.Read);

				// Entries beyond MaxZipEntries are ignored, which bounds the work on archives with
				// huge central directories.
				var entries = archive.Entries.Take(MaxZipEntries).ToList();

				// Some formats declare their type in a mimetype entry.
				var mimetype = entries.FirstOrDefault(entry => entry.FullName == "mimetype");

				// The length limit keeps a large or hostile mimetype entry from being read into
				// memory.
				if (mimetype is { Length: > 0 and < 256 })
				{
					using var stream = new StreamReader(mimetype.Open(), Encoding.ASCII);
					var value = stream.ReadToEnd().Trim();

					if (value.Length > 0)
						return new AttachmentType(value, AttachmentKind.OfficeDocument, "ZIP mimetype entry");
				}

				// Office ZIP formats carry their parts in the entry names; the first signature
				// that applies wins.
				if (entries.Any(entry => entry.FullName == "[Content_Types].xml"))
				{
					foreach (var signature in AttachmentTypeSignatures.ZipEntries)
					{
						// The match is by name prefix, so a signature name can stand for a whole
						// folder of parts.
						if (entries.Any(entry => entry.FullName.StartsWith(signature.Name, StringComparison.Ordinal)))
							return new AttachmentType(signature.MediaType, signature.Kind, "ZIP entries (" + signature.Name + ")");
					}
				}

				return new AttachmentType("application/zip", AttachmentKind.Archive, "ZIP archive");
			}
			catch (Exception exception) when (exception is InvalidDataException or IOException or NotSupportedException)
			{
				return new AttachmentType("application/zip", AttachmentKind.Archive, "ZIP signature (unreadable archive)");
			}
		}

		/// <summary>
		/// Names a compound file by the stream its format always carries. The bytes are searched
		/// for the name in its UTF-16 form without reading the directory sectors.
		/// </summary>
		private static AttachmentType DetectCfb(ReadOnlySpan<byte> content)
		{
			foreach (var signature in AttachmentTypeSignatures.CfbStreams)
			{
				// The search spans the whole content, so a name occurring in stream data, not only
				// in the directory, also matches.
				var index = content.IndexOf(Encoding.Unicode.GetBytes(signature.Name));

				if (index >= 0)
					return new AttachmentType(signature.MediaType, signature.Kind, "CFB stream " + signature.Name);
			}

			return new AttachmentType("application/x-ole-storage", AttachmentKind.Binary, "CFB file without a known stream");
		}

		/// <summary>
		/// True when a text carries a TNEF part.
		/// </summary>
		private static bool HasTnefPart(string text) =>
			text.Contains("application/ms-tnef", StringComparison.OrdinalIgnoreCase) ||
			text.Contains("application/vnd.ms-tnef", StringComparison.OrdinalIgnoreCase);

		private static bool IsMbox(ReadOnlySpan<char> text)
		{
			if (!text.StartsWith("From ".AsSpan(), StringComparison.Ordinal))
				return false;

			var newline = text.IndexOf('\n');

			// The "From " line must be followed by at least one more line that itself reads as a
			// message header block.
			return newline > 0 && IsInternetMessage(text[(newline + 1)..]);
		}

		/// <summary>
		/// True when the first header block reads as an RFC 5322 message: every field line has a
		/// name without blanks before its colon, and at least two names are known header fields.
		/// </summary>
		private static bool IsInternetMessage(ReadOnlySpan<char> text)
		{
			var matches = 0;
			var lines = 0;

			foreach (var line in text.EnumerateLines())
			{
				// An empty line ends the header block, so only fields before the body are
				// examined.
				if (line.IsEmpty)
					break;

				// Only the first 30 lines are examined; a long header block is judged by those
				// lines alone.
				if (lines++ >= 30)
					break;

				// Folded continuation lines belong to the previous field and carry no name.
				if (line[0] is '\t' or ' ')
					continue;

				var colon = line.IndexOf(':');
				var name = colon > 0 ? line[..colon] : ReadOnlySpan<char>.Empty;

				// A line without a colon, one starting with a colon, or a name with blanks means
				// the block is not a header block.
				if (name.IsEmpty || name.IndexOfAny(' ', '\t') >= 0)
					return false;

				foreach (var header in AttachmentTypeSignatures.MailHeaders)
				{
					if (name.Equals(header.AsSpan(), StringComparison.OrdinalIgnoreCase))
						matches++;
				}
			}

			// Two known fields are required so a text with one "Subject:" or "Note:" line is not
			// taken for a message.
			return matches >= 2;
		}

		/// <summary>
		/// True when the text parses as JSON. A text opening with a bracket can still be
		/// something else, so the parse decides.
		/// </summary>
		private static bool IsJson(ReadOnlySpan<char> text)
		{
			if (text.Length == 0 || text[0] is not ('[' or '{'))
				return false;

			// The reader gets isFinalBlock false, so a sample cut at TextSampleBytes that ends
			// inside a value still reads to the end without error and counts as JSON; only a
			// malformed token makes it fail.
			var reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(text.ToString()), false, default);

			try
			{
				while (reader.Read())
				{
				}

				return true;
			}
			catch (JsonException)
			{
				return false;
			}
		}
	}
}
