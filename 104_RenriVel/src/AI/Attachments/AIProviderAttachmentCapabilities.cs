using System.Collections.Frozen;
using RenriVel.AI.Chat;

namespace RenriVel.AI.Attachments;

/// <summary>
/// The upload-file media types a provider's files.content endpoint accepts, keyed by the wire
/// name the provider expects. Values spell out the limits the guard and the picker need without
/// re-listing them in each caller.
/// </summary>
internal sealed record AIProviderAttachmentCapabilities
{
    /// <summary>zaltaVik's service request ceiling, framing included.</summary>
    public const long ZaltaVikServiceMaxRequestBytes = 30_000_000;

    /// <summary>Bytes reserved for the request framing around the attachment.</summary>
    public const long ZaltaVikServiceRequestReserveBytes = 2_000_000;

    /// <summary>What the service leaves after both limits: the 28,000,000-byte Base64 envelope a
    /// 21,000,000-byte file encodes to.</summary>
    public const long ZaltaVikServiceMaxFileBytes = 21_000_000;

    /// <summary>The image types every image-capable provider accepts alike.</summary>
    private static readonly FrozenSet<string> commonImageTypes =
        FrozenSet.ToFrozenSet<string>(
            ["image/jpeg", "image/png", "image/gif", "image/webp"],
            StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The base profile the zaltaVik service copies with a record "with" expression, so any type or
    /// alias added here reaches that profile too; only its name and size limits differ.
    /// </summary>
    public static AIProviderAttachmentCapabilities OpenAIFiles { get; } = new()
    {
        Name = "OpenAI files",
        FileResults = true,
        // Documents the model reads, plus plain text and the text formats it reads as-is:
        // source code, CSV, Markdown, JSON and the like.
        FileTypes = SplitSet(
            // Documents.
            "application/pdf message/rfc822 " +
            "application/msword " +
            "application/vnd.openxmlformats-officedocument.wordprocessingml.document " +
            "application/vnd.ms-excel " +
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet " +
            "application/vnd.ms-powerpoint " +
            "application/vnd.openxmlformats-officedocument.presentationml.presentation " +
            "application/vnd.oasis.opendocument.text " +
            "application/rtf text/rtf application/vnd.apple.pages application/vnd.apple.keynote " +
            "application/vnd.apple.iwork " +
            // Plain text the model reads as-is.
            "text/plain text/markdown text/csv application/csv text/tsv text/html text/xml " +
            "text/calendar text/x-vcard application/json application/json5 application/x-json5 " +
            "application/x-ndjson application/yaml application/x-yaml text/x-yaml application/toml " +
            "application/x-toml text/x-toml text/x-ini text/x-properties text/x-tex text/x-rst " +
            "text/vtt text/srt text/x-subrip application/x-subrip text/x-iif application/x-iif " +
            // Source code.
            "application/javascript text/javascript application/typescript text/x-typescript text/jsx " +
            "text/tsx text/css text/x-scss text/x-sass text/x-less text/x-c text/x-c++ text/x-csharp " +
            "text/x-java text/x-python text/x-script.python text/x-go text/x-golang text/x-rust " +
            "application/x-rust text/x-ruby text/x-php application/x-php application/x-httpd-php " +
            "application/x-httpd-php-source text/x-sh text/x-bash application/x-bash text/x-zsh " +
            "text/x-shellscript application/x-powershell text/vbscript text/x-sql application/x-sql " +
            "text/x-kotlin text/x-swift text/x-scala application/x-scala text/x-lua text/x-perl text/x-r " +
            "text/x-R text/x-dart text/x-haskell text/x-erlang text/x-elixir text/x-clojure text/x-groovy " +
            "text/x-gradle text/x-objectivec text/x-objectivec++ text/x-asm text/x-protobuf " +
            "application/x-protobuf text/x-graphql application/graphql application/x-graphql text/x-hcl " +
            "text/x-terraform application/x-terraform text/x-diff text/x-patch application/x-patch " +
            "text/x-makefile text/x-dockerfile text/x-cmake text/x-lisp text/x-julia text/x-awk " +
            "application/x-awk text/x-handlebars text/x-mustache text/x-ejs text/x-jinja2 text/x-liquid " +
            "text/x-erb text/x-twig text/x-pug text/x-jade text/x-tmpl text/x-astro"),
        // Types folded into the accepted one the model reads as text.
        Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["application/xml"] = "text/xml",
            ["application/rss+xml"] = "text/xml",
            ["application/atom+xml"] = "text/xml",
            ["image/svg+xml"] = "text/xml",
            ["application/xhtml+xml"] = "text/html",
            ["text/vcard"] = "text/x-vcard",
            ["text/tab-separated-values"] = "text/tsv",
        }.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase),
        ImageTypes = commonImageTypes,
        // A text type the endpoint rejects still travels as the plain text it already is.
        TextAsPlainText = true,
        MaxFileBytes = 50L * 1024 * 1024,
        MaxImageBytes = 20L * 1024 * 1024,
        MaxImageDimension = 10000,
    };

    /// <summary>
    /// The types OpenAI's endpoint accepts, served through zaltaVik's service, with the
    /// service's per-file limit.
    /// </summary>
    public static AIProviderAttachmentCapabilities ZaltaVikService { get; } = OpenAIFiles with
    {
        Name = "zaltaVik service",
        // The service caps a request at 30,000,000 bytes, framing included.
        MaxFileBytes = ZaltaVikServiceMaxFileBytes,
        // The tighter of OpenAI's image limit and the service's file limit.
        MaxImageBytes = Math.Min(OpenAIFiles.MaxImageBytes, ZaltaVikServiceMaxFileBytes),
    };

    /// <summary>
    /// Anthropic's Messages API file acceptance: PDFs and plain text as files, the common
    /// image types as images.
    /// </summary>
    public static AIProviderAttachmentCapabilities AnthropicMessages { get; } = new()
    {
        Name = "Anthropic Messages",
        FileResults = true,
        FileTypes = SplitSet("application/pdf text/plain"),
        ImageTypes = commonImageTypes,
        // An extension the provider rejects still travels as the plain text it already is.
        TextAsPlainText = true,
        MaxFileBytes = 22L * 1024 * 1024,
        MaxImageBytes = 5L * 1024 * 1024,
        MaxImageDimension = 8000,
    };

    /// <summary>
    /// An MCP host: any text travels as is, an attachment with no readable text still travels
    /// as a file, and text length is left to the server.
    /// </summary>
    public static AIProviderAttachmentCapabilities McpClient { get; } = new()
    {
        Name = "MCP client",
        FileResults = true,
        ImageTypes = commonImageTypes,
        AcceptsAnyText = true,
        SendsUnreadableAsFile = true,
        // Never cut: the server decides what the model sees.
        MaxTextLength = null,
        MaxFileBytes = 50L * 1024 * 1024,
        MaxImageBytes = 5L * 1024 * 1024,
        MaxImageDimension = 8000,
    };

    /// <summary>
    /// Text only: no files and no images.
    /// </summary>
    public static AIProviderAttachmentCapabilities TextOnly { get; } = new()
    {
        Name = "text only",
        FileResults = false,
    };

    /// <summary>
    /// The acceptance for the wire API a provider profile speaks.
    /// </summary>
    public static AIProviderAttachmentCapabilities For(
        AIProviderProfile profile, bool zaltaVikService = false) => profile.Api switch
        {
            AIProviderApi.Messages => AnthropicMessages,
            AIProviderApi.ChatCompletions => TextOnly,
            // OpenAI natively, or the same provider through zaltaVik's service.
            _ => zaltaVikService ? ZaltaVikService : OpenAIFiles,
        };

    /// <summary>
    /// The list is one space-separated string so it can wrap freely; RemoveEmptyEntries drops the
    /// gaps left by doubled spaces or line joins. Matching ignores case, so "Text/Plain" and
    /// "text/plain" count as one type, and a duplicate collapses into a single set entry.
    /// </summary>
    private static FrozenSet<string> SplitSet(string mediaTypes) =>
        mediaTypes.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToFrozenSet(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Returns the type to send the attachment as, or null when the provider takes it as neither
    /// itself nor an alias. A direct match wins over an alias, and an alias counts only when its
    /// target is itself in FileTypes, so a profile that inherits these aliases but drops text/xml
    /// falls through to null rather than sending a type it rejects. For example,
    /// "application/rss+xml" gives "text/xml" here, while "application/zip" gives null. Lookups
    /// ignore case in both steps.
    /// </summary>
    public string? GetAcceptedFileType(string mediaType) =>
        FileTypes.Contains(mediaType)
            ? mediaType
            : Aliases.TryGetValue(mediaType, out var accepted) && FileTypes.Contains(accepted)
                ? accepted
                : null;

    /// <summary>
    /// Shown to the user and in decisions; required, so every profile must set it.
    /// </summary>
    public required string Name { get; init; }

    /// <summary>
    /// Whether the provider takes attachments at all. TextOnly clears it, and its default empty
    /// sets and zero byte limits keep every type and size from matching.
    /// </summary>
    public bool FileResults { get; init; }

    /// <summary>Media types the provider accepts as files, compared case-insensitively.</summary>
    public FrozenSet<string> FileTypes { get; init; } = FrozenSet.Create<string>();

    /// <summary>Media types folded into an accepted one — application/xml is sent as
    /// text/xml.</summary>
    public FrozenDictionary<string, string> Aliases { get; init; } = FrozenDictionary<string, string>.Empty;

    /// <summary>The picture types the provider accepts as images rather than as files.</summary>
    public FrozenSet<string> ImageTypes { get; init; } = FrozenSet.Create<string>();

    /// <summary>Whether a text type the provider does not accept as a file still travels as
    /// plain text.</summary>
    public bool TextAsPlainText { get; init; }

    /// <summary>Whether any text may travel, whatever its media type.</summary>
    public bool AcceptsAnyText { get; init; }

    /// <summary>Whether an attachment of no accepted type still travels as a file.</summary>
    public bool SendsUnreadableAsFile { get; init; }

    /// <summary>The provider's per-file upload ceiling.</summary>
    public long MaxFileBytes { get; init; }

    /// <summary>The longest text sent whole, or null for no limit.</summary>
    public int? MaxTextLength { get; init; } = 100_000;

    /// <summary>The per-image ceiling the provider's image endpoint enforces.</summary>
    public long MaxImageBytes { get; init; }

    /// <summary>The provider's limit on one side of an image, in pixels.</summary>
    public int MaxImageDimension { get; init; }
}
