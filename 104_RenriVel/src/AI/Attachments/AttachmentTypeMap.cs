/*
 * Keeps a fixed table of attachment types, each with a media type, a kind, its file endings and
 * the other media types that mean the same. At type initialization the table is turned into two
 * frozen, case-insensitive lookups, one keyed by file ending and one by media type. FindByFileName
 * and FindByMediaType read those lookups, and GetCanonical uses the media type lookup to turn an
 * alias into the row's main spelling. GetConcreteMediaType keeps a parsed declared type when it is
 * concrete. When the declared type is missing, cannot be parsed or holds a wildcard, it asks
 * FileExtensionContentTypeMap to name the type from the file name instead.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using RenriVel.Attachments;

namespace RenriVel.AI.Attachments;

/// <summary>
/// One attachment type known to this client, with the file endings and alternative media types that
/// lead to it.
/// </summary>
/// <param name="MediaType">The attachment's content type when concrete, such as <c>application/pdf</c>.</param>
/// <param name="Kind">The broad role an attachment of this type plays within an e-mail.</param>
/// <param name="Extensions">File endings which travel under this media type, space separated, dot included.</param>
/// <param name="Aliases">Media types that mean the same as this one.</param>
internal sealed record AttachmentTypeRow(string MediaType, AttachmentKind Kind, string Extensions,
	string Aliases = "")
{
	/// <summary>File endings which share this media type; <see cref="Extensions"/> split apart.</summary>
	public IReadOnlyList<string> ExtensionList { get; } =
		Extensions.Split(' ', StringSplitOptions.RemoveEmptyEntries);

	/// <summary>Additional media types which mean the same as <see cref="MediaType"/>.</summary>
	public IReadOnlyList<string> AliasList { get; } =
		Aliases.Split(' ', StringSplitOptions.RemoveEmptyEntries);
}

/// <summary>
/// Static lookup over the attachment type table. Every query reads only the immutable data built
/// during type initialization, so no call order is needed between its methods.
/// </summary>
internal static class AttachmentTypeMap
{
	/// <summary>
	/// The table is grouped by kind: text and code, then mail, signature, certificate and key
	/// types, then PDF and office documents, then images, then archives. Static initializers run in
	/// the order they appear, so this property must stay above byExtension and byMediaType. If it
	/// were declared after them, they would read it before it is set and type initialization would
	/// fail.
	/// </summary>
	public static IReadOnlyList<AttachmentTypeRow> Rows { get; } =
	[
		new("text/plain", AttachmentKind.Text, ".txt .text .log .nfo .out .err .lst .list .bat .cmd .readme"),
		new("text/markdown", AttachmentKind.Text, ".md .markdown .mkd", "text/x-markdown"),
		new("text/csv", AttachmentKind.Text, ".csv", "application/csv text/comma-separated-values text/x-csv"),
		new("text/tab-separated-values", AttachmentKind.Text, ".tsv .tab", "text/tsv"),
		new("text/html", AttachmentKind.Text, ".html .htm .shtml"),
		new("application/xhtml+xml", AttachmentKind.Text, ".xhtml .xht"),
		new("text/calendar", AttachmentKind.Text, ".ics .ical .icalendar .ifb .vcs",
			"application/ics text/x-vcalendar"),
		new("text/vcard", AttachmentKind.Text, ".vcf .vcard", "text/x-vcard text/directory"),
		new("application/xml", AttachmentKind.Text,
			".xml .xsd .xsl .xslt .xaml .config .resx .csproj .vbproj .fsproj .props .targets .nuspec .plist .kml .gpx .wsdl .rdf .opml .xliff .xlf",
			"text/xml application/x-xml"),
		new("application/rss+xml", AttachmentKind.Text, ".rss"),
		new("application/atom+xml", AttachmentKind.Text, ".atom"),
		new("image/svg+xml", AttachmentKind.Text, ".svg"),
		new("application/json", AttachmentKind.Text, ".json .jsonc .geojson .har .ipynb .webmanifest .jsonld .map",
			"text/json application/x-json application/geo+json application/ld+json application/manifest+json"),
		new("application/json5", AttachmentKind.Text, ".json5", "application/x-json5"),
		new("application/x-ndjson", AttachmentKind.Text, ".jsonl .ndjson", "application/jsonl application/jsonlines"),
		new("application/yaml", AttachmentKind.Text, ".yaml .yml", "application/x-yaml text/yaml text/x-yaml"),
		new("application/toml", AttachmentKind.Text, ".toml", "application/x-toml text/x-toml"),
		new("text/x-ini", AttachmentKind.Text, ".ini .cfg .conf .inf .reg .env .editorconfig .gitconfig"),
		new("text/x-properties", AttachmentKind.Text, ".properties"),
		new("application/rtf", AttachmentKind.Text, ".rtf", "text/rtf application/x-rtf"),
		new("text/x-tex", AttachmentKind.Text, ".tex .latex .sty .bib", "application/x-tex"),
		new("text/x-rst", AttachmentKind.Text, ".rst"),
		new("text/vtt", AttachmentKind.Text, ".vtt"),
		new("text/srt", AttachmentKind.Text, ".srt", "application/x-subrip text/x-subrip"),
		new("application/mbox", AttachmentKind.Text, ".mbox .mbx"),
		new("text/x-csharp", AttachmentKind.Text, ".cs .csx"),
		new("text/x-java", AttachmentKind.Text, ".java"),
		new("text/x-python", AttachmentKind.Text, ".py .pyw .pyi", "text/x-script.python application/x-python"),
		new("text/javascript", AttachmentKind.Text, ".js .mjs .cjs", "application/javascript application/x-javascript"),
		new("text/x-typescript", AttachmentKind.Text, ".ts .mts .cts",
			"application/typescript application/x-typescript"),
		new("text/jsx", AttachmentKind.Text, ".jsx"),
		new("text/tsx", AttachmentKind.Text, ".tsx"),
		new("text/x-c", AttachmentKind.Text, ".c .h"),
		new("text/x-c++", AttachmentKind.Text, ".cpp .cc .cxx .hpp .hh .hxx"),
		new("text/x-objectivec", AttachmentKind.Text, ".m .mm"),
		new("text/x-go", AttachmentKind.Text, ".go", "text/x-golang"),
		new("text/x-rust", AttachmentKind.Text, ".rs", "application/x-rust"),
		new("text/x-ruby", AttachmentKind.Text, ".rb"),
		new("text/x-php", AttachmentKind.Text, ".php", "application/x-php application/x-httpd-php"),
		new("text/x-sh", AttachmentKind.Text, ".sh .bash .zsh .ksh",
			"application/x-sh application/x-shellscript text/x-shellscript text/x-bash application/x-bash"),
		new("application/x-powershell", AttachmentKind.Text, ".ps1 .psm1 .psd1"),
		new("text/vbscript", AttachmentKind.Text, ".vb .vbs .bas"),
		new("text/x-sql", AttachmentKind.Text, ".sql", "application/sql application/x-sql"),
		new("text/css", AttachmentKind.Text, ".css"),
		new("text/x-scss", AttachmentKind.Text, ".scss"),
		new("text/x-sass", AttachmentKind.Text, ".sass"),
		new("text/x-less", AttachmentKind.Text, ".less"),
		new("text/x-kotlin", AttachmentKind.Text, ".kt .kts"),
		new("text/x-swift", AttachmentKind.Text, ".swift"),
		new("text/x-scala", AttachmentKind.Text, ".scala", "application/x-scala"),
		new("text/x-lua", AttachmentKind.Text, ".lua"),
		new("text/x-perl", AttachmentKind.Text, ".pl .pm"),
		new("text/x-r", AttachmentKind.Text, ".r"),
		new("text/x-dart", AttachmentKind.Text, ".dart"),
		new("text/x-haskell", AttachmentKind.Text, ".hs"),
		new("text/x-erlang", AttachmentKind.Text, ".erl"),
		new("text/x-elixir", AttachmentKind.Text, ".ex .exs"),
		new("text/x-clojure", AttachmentKind.Text, ".clj .cljs"),
		new("text/x-groovy", AttachmentKind.Text, ".groovy"),
		new("text/x-gradle", AttachmentKind.Text, ".gradle"),
		new("text/x-asm", AttachmentKind.Text, ".asm .s"),
		new("text/x-protobuf", AttachmentKind.Text, ".proto", "application/x-protobuf"),
		new("text/x-graphql", AttachmentKind.Text, ".graphql .gql", "application/graphql"),
		new("text/x-hcl", AttachmentKind.Text, ".hcl .tf", "text/x-terraform"),
		new("text/x-diff", AttachmentKind.Text, ".diff .patch", "text/x-patch application/x-patch"),

		new("message/rfc822", AttachmentKind.Mail, ".eml .mht .mhtml .mime .nws", "message/global"),
		new("application/vnd.ms-outlook", AttachmentKind.OutlookMessage, ".msg"),
		new("application/ms-tnef", AttachmentKind.Tnef, ".tnef", "application/vnd.ms-tnef"),
		new("application/pkcs7-signature", AttachmentKind.SmimeSignature, ".p7s", "application/x-pkcs7-signature"),
		new("application/pkcs7-mime", AttachmentKind.SmimeMessage, ".p7m", "application/x-pkcs7-mime"),
		new("application/x-pkcs7-certificates", AttachmentKind.Certificate, ".p7c .p7b",
			"application/x-pkcs7-certreqresp"),
		new("application/pkix-cert", AttachmentKind.Certificate, ".cer .crt .der .pem",
			"application/x-x509-ca-cert application/x-x509-user-cert application/x-x509-email-cert application/x-pem-file"),
		new("application/pkix-crl", AttachmentKind.Certificate, ".crl", "application/x-pkcs7-crl"),
		new("application/x-pkcs12", AttachmentKind.PrivateKey, ".p12 .pfx", "application/pkcs12"),
		new("application/pkcs8", AttachmentKind.PrivateKey, ".p8"),
		new("application/pgp-keys", AttachmentKind.PgpKey, ".pubkey .gpgkey"),
		new("application/pgp-signature", AttachmentKind.PgpSignature, ".sig"),
		new("application/pgp-encrypted", AttachmentKind.PgpMessage, ".pgp .gpg", "application/pgp"),

		new("application/pdf", AttachmentKind.Pdf, ".pdf", "application/x-pdf application/acrobat"),
		new("application/vnd.openxmlformats-officedocument.wordprocessingml.document", AttachmentKind.OfficeDocument,
			".docx"),
		new("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", AttachmentKind.OfficeDocument, ".xlsx"),
		new("application/vnd.openxmlformats-officedocument.presentationml.presentation", AttachmentKind.OfficeDocument,
			".pptx"),
		new("application/vnd.ms-word.document.macroenabled.12", AttachmentKind.OfficeDocument, ".docm"),
		new("application/vnd.ms-excel.sheet.macroenabled.12", AttachmentKind.OfficeDocument, ".xlsm"),
		new("application/vnd.ms-powerpoint.presentation.macroenabled.12", AttachmentKind.OfficeDocument, ".pptm"),
		new("application/msword", AttachmentKind.OfficeDocument, ".doc .dot"),
		new("application/vnd.ms-excel", AttachmentKind.OfficeDocument, ".xls .xlt .xla"),
		new("application/vnd.ms-powerpoint", AttachmentKind.OfficeDocument, ".ppt .pps .pot"),
		new("application/vnd.oasis.opendocument.text", AttachmentKind.OfficeDocument, ".odt"),
		new("application/vnd.oasis.opendocument.spreadsheet", AttachmentKind.OfficeDocument, ".ods"),
		new("application/vnd.oasis.opendocument.presentation", AttachmentKind.OfficeDocument, ".odp"),
		new("application/vnd.oasis.opendocument.graphics", AttachmentKind.OfficeDocument, ".odg"),
		new("application/vnd.apple.pages", AttachmentKind.OfficeDocument, ".pages"),
		new("application/vnd.apple.numbers", AttachmentKind.OfficeDocument, ".numbers"),
		new("application/vnd.apple.keynote", AttachmentKind.OfficeDocument, ".key"),
		new("application/epub+zip", AttachmentKind.OfficeDocument, ".epub"),
		new("application/vnd.ms-visio.drawing", AttachmentKind.OfficeDocument, ".vsdx"),

		new("image/jpeg", AttachmentKind.Image, ".jpg .jpeg .jpe .jfif", "image/jpg image/pjpeg"),
		new("image/png", AttachmentKind.Image, ".png", "image/x-png"),
		new("image/gif", AttachmentKind.Image, ".gif"),
		new("image/webp", AttachmentKind.Image, ".webp"),
		new("image/bmp", AttachmentKind.Image, ".bmp .dib", "image/x-bmp image/x-ms-bmp"),
		new("image/tiff", AttachmentKind.Image, ".tif .tiff"),
		new("image/x-icon", AttachmentKind.Image, ".ico", "image/vnd.microsoft.icon"),
		new("image/heic", AttachmentKind.Image, ".heic", "image/heic-sequence"),
		new("image/heif", AttachmentKind.Image, ".heif", "image/heif-sequence"),
		new("image/avif", AttachmentKind.Image, ".avif"),
		new("image/emf", AttachmentKind.Image, ".emf", "image/x-emf"),
		new("image/wmf", AttachmentKind.Image, ".wmf", "image/x-wmf application/x-msmetafile"),

		new("application/zip", AttachmentKind.Archive, ".zip", "application/x-zip-compressed application/x-zip"),
		new("application/x-7z-compressed", AttachmentKind.Archive, ".7z"),
		new("application/vnd.rar", AttachmentKind.Archive, ".rar", "application/x-rar-compressed application/x-rar"),
		new("application/gzip", AttachmentKind.Archive, ".gz .tgz", "application/x-gzip"),
		new("application/x-tar", AttachmentKind.Archive, ".tar"),
		new("application/x-bzip2", AttachmentKind.Archive, ".bz2"),
		new("application/x-xz", AttachmentKind.Archive, ".xz"),
		new("application/vnd.ms-cab-compressed", AttachmentKind.Archive, ".cab")
	];

	/// <summary>
	/// Types that claim nothing about what an attachment contains.
	/// </summary>
	public static ISet<string> GenericMediaTypes { get; } = new HashSet<string>(
		["application/octet-stream", "binary/octet-stream", "application/x-octet-stream", "application/unknown",
			"application/binary", "application/x-download", "application/force-download", "application/download",
			"unknown/unknown", "application/x-unknown"],
		StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Turns every ending of every row into its own key that points back to the row. For example,
	/// the image/jpeg row yields the keys ".jpg", ".jpeg", ".jpe" and ".jfif", all leading to that
	/// one row. The keys keep their leading dot because Path.GetExtension returns the ending with
	/// its dot. Ordinal ignore-case comparison lets ".JPG" find the same row as ".jpg".
	/// </summary>
	private static readonly System.Collections.Frozen.FrozenDictionary<string, AttachmentTypeRow> byExtension =
		Rows.SelectMany(row => row.ExtensionList.Select(@extension => (Extension: @extension, Row: row)))
			.ToFrozenDictionary(pair => pair.Extension, pair => pair.Row, StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Gives each row one key for its main media type plus one key per alias, all pointing to the
	/// same row. Prepend only puts the main type first in that sequence. For example, the CSV row
	/// yields "text/csv", "application/csv", "text/comma-separated-values" and "text/x-csv".
	/// FindByMediaType("application/csv") therefore returns the row whose MediaType is "text/csv",
	/// and GetCanonical relies on this to reduce aliases to the main spelling.
	/// </summary>
	private static readonly System.Collections.Frozen.FrozenDictionary<string, AttachmentTypeRow> byMediaType =
		Rows.SelectMany(row => row.AliasList.Prepend(row.MediaType)
				.Select(mediaType => (MediaType: mediaType, Row: row)))
			.ToFrozenDictionary(pair => pair.MediaType, pair => pair.Row, StringComparer.OrdinalIgnoreCase);

	/// <summary>The row describing the file's ending, or null when the ending is unknown.</summary>
	public static AttachmentTypeRow? FindByFileName(string fileName)
	{
		// Only the last ending is taken. "Report.PDF" gives ".PDF", which matches the ".pdf" key
		// despite the case difference. "backup.tar.gz" gives ".gz" and so lands on the gzip row,
		// not the tar row.
		string? @extension = Path.GetExtension(fileName);
		// The length test turns away a null or empty ending, and a lone dot, before the lookup. A
		// name such as "README" with no ending therefore yields null rather than a row.
		return @extension is { Length: > 1 } && byExtension.TryGetValue(@extension, out AttachmentTypeRow? row)
			? row
			: null;
	}

	/// <summary>The row answering to a media type, ignoring surrounding spaces and letter case.</summary>
	public static AttachmentTypeRow? FindByMediaType(string? mediaType) =>
		mediaType is not null && byMediaType.TryGetValue(mediaType.Trim(), out AttachmentTypeRow? row)
			? row
			: null;

	/// <summary>A media type reduced to a single spelling, or itself when the map knows no better.</summary>
	public static string GetCanonical(string mediaType) =>
		FindByMediaType(mediaType)?.MediaType ?? mediaType.Trim().ToLowerInvariant();

	/// <summary>
	/// The media type an attachment is really handled as: the declared one when it is concrete, otherwise
	/// whatever the file's own ending says it is.
	/// </summary>
	/// <param name="declaredMediaType">The media type written on the attachment itself.</param>
	/// <param name="fileName">The attachment's file name, the only witness when the declaration is not concrete.</param>
	public static string GetConcreteMediaType(string declaredMediaType, string? fileName)
	{
		// Parsing strips any parameters, so "text/plain; charset=utf-8" leaves only "text/plain"
		// to be checked. A declared value that does not parse skips this block and falls through
		// to the file name.
		if (MediaTypeHeaderValue.TryParse(declaredMediaType, out MediaTypeHeaderValue? header))
		{
			// MediaType on the parsed header may be null. Using an empty string lets the single
			// length check below cover both a missing type and an empty one.
			string mediaType = header.MediaType ?? string.Empty;
			if (mediaType.Length > 0 && !mediaType.Contains('*'))
				return GetCanonical(mediaType);
		}

		// The file name, or an empty string when there is none, is passed to
		// FileExtensionContentTypeMap. Its answer is returned as given, without going through
		// GetCanonical.
		return FileExtensionContentTypeMap.MapFileNameToContentType(fileName ?? string.Empty);
	}
}
