/*
 * Exposes two MCP tools over attachments. One returns an attachment's content inline as a single
 * MCP content block; the other writes the attachment's original bytes to a file on the local
 * machine. Both open the attachment through AttachmentContentReader and turn failures into an
 * McpException whose message the client sees, while cancellation passes through unchanged. The
 * inline path buffers at most 8 MiB plus one byte, hands that buffer to AttachmentDelivery, maps
 * the delivered result to a content block, and measures the block's serialized JSON against a
 * budget. The save path checks the target path first, sniffs leading bytes to refuse private keys,
 * and writes through a temporary file that is then moved into place.
 */
using RenriVel.Attachments;
using RenriVel.AI.Attachments;
using RenriVel.MCP;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Security;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;
using ModelContextProtocol;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.AI.Tools
{
    /// <summary>
    /// The class-level attributes tie the tool methods below to the MCP resource set, which their
    /// McpLocalizedTitle and McpLocalizedUserDescription keys are looked up in.
    /// </summary>
    [McpServerToolType, McpLocalizationResource<Resources.MCP>]
    static class McpAttachments
    {
        /// <summary>
        /// Expression-bodied, so every read builds new tool instances and fetches the title and
        /// description from the resource manager at that moment. The text therefore follows the
        /// current UI culture at the time of the read. MarshalResult hands the returned
        /// ContentBlock through untouched, so the MCP layer receives the block itself rather than a
        /// JSON-serialized copy. Unlike McpTools, these tools also carry the localized user
        /// description.
        /// </summary>
        public static McpServerTool[] LocalizedMcpTools => [
            McpServerTool.Create(
                AIFunctionFactory.Create(
                    GetAttachment,
                    new AIFunctionFactoryOptions
                    {
                        Name = "GetAttachment",
                        SerializerOptions = McpGeneratedSerializerOptions,
                        JsonSchemaCreateOptions = McpGetAttachmentSchemaCreateOptions,
                        MarshalResult = (result, _, _) => new ValueTask<object?>(result),
                        ConfigureParameterBinding = BindMcpGetAttachmentParameter
                    }),
                new McpServerToolCreateOptions
                {
                    Name = "GetAttachment",
                    Title = Resources.MCP.ResourceManager.GetString(nameof(Resources.MCP.ReadAttachmentTitle)),
                    Description = Resources.MCP.ResourceManager.GetString(nameof(Resources.MCP.ReadAttachmentUserDescription)),
                    UseStructuredContent = false,
                    Destructive = false,
                    ReadOnly = true,
                    SerializerOptions = McpGeneratedSerializerOptions,
                    SchemaCreateOptions = McpGetAttachmentSchemaCreateOptions
                }),
            McpServerTool.Create(
                AIFunctionFactory.Create(
                    SaveAttachmentToFile,
                    new AIFunctionFactoryOptions
                    {
                        Name = "SaveAttachmentToFile",
                        SerializerOptions = McpGeneratedSerializerOptions,
                        JsonSchemaCreateOptions = McpSaveAttachmentToFileSchemaCreateOptions,
                        MarshalResult = (result, _, _) => new ValueTask<object?>(result),
                        ConfigureParameterBinding = BindMcpSaveAttachmentToFileParameter
                    }),
                new McpServerToolCreateOptions
                {
                    Name = "SaveAttachmentToFile",
                    Title = Resources.MCP.ResourceManager.GetString(nameof(Resources.MCP.SaveAttachmentToFileTitle)),
                    Description = Resources.MCP.ResourceManager.GetString(nameof(Resources.MCP.SaveAttachmentToFileUserDescription)),
                    UseStructuredContent = false,
                    Destructive = true,
                    Idempotent = true,
                    OpenWorld = false,
                    ReadOnly = false,
                    SerializerOptions = McpGeneratedSerializerOptions,
                    SchemaCreateOptions = McpSaveAttachmentToFileSchemaCreateOptions
                })
        ];

        /// <summary>
        /// The Description text is written for the calling model. It states the 8 MiB budget that
        /// MaxInlineBytes and CheckInlineSize enforce, and it points oversized requests at the save
        /// tool.
        /// </summary>
        [McpServerTool(
            UseStructuredContent = false,
            Destructive = false,
            ReadOnly = true,
            Title = "Get attachment")]
        [
            McpLocalizedTitle(nameof(Resources.MCP.ReadAttachmentTitle)),
            McpLocalizedUserDescription(nameof(Resources.MCP.ReadAttachmentUserDescription)),
            Description("Read small attachment contents inline only. Prefer save_attachment_to_file whenever your client can read files on the computer where zaltaVik runs, especially for binary files and PDF/Office documents whose layout or images matter. This tool refuses files larger than 8 MiB and content exceeding its 8 MiB encoded inline budget (base64 and JSON escaping included; binary files fit up to roughly 6 MiB). On a size error, call save_attachment_to_file with the same attachment_id and an absolute file_path, then read the saved file with your client's file-reading tool; if your client cannot access that computer, ask the user to provide the exported file. Do not retry get_attachment for the same oversized content. Small images are returned as image content (scaled down to at most 8000 pixels and 5 MB), text files as text with a header naming the file and its type, messages, certificates, public keys and ZIP archives as a text description, and other files, PDF and Office documents included, as extracted text without layout, images or formatting. Without extracted text, audio is audio content and anything else is a binary resource. Private keys, signatures and encrypted content are not returned. Use the attachment list for metadata.")]
        static async Task<ContentBlock> GetAttachment(
            [Inject] ValidationUtils utils,
            [Description("Attachment's id.")] string attachmentId,
            CancellationToken cancellationToken)
        {
            // Held outside the try so the finally block can dispose it if AttachmentContentReader
            // succeeds but something fails before ownership is handed on.
            AttachmentContent? content = null;

            try
            {
                // Throws for unknown ids or unreadable attachments. Those errors land in the catch
                // blocks below, either with their own message or wrapped with the id.
                content = await AttachmentContentReader.OpenAsync(utils, attachmentId, cancellationToken)
                    .ConfigureAwait(false);
                // The id is escaped as one URI segment, so an id such as "a/b" becomes "a%2Fb" and
                // cannot add path levels. The URI only surfaces on embedded resource blocks built
                // by CreateContent.
                var uri = "zaltavik://attachments/" + Uri.EscapeDataString(attachmentId);
                // Ownership moves to CreateContentAsync, which disposes the content itself.
                // Clearing the local first keeps the finally block from disposing it a second
                // time.
                var ownedContent = content;
                content = null;

                // The indexed-text callback is passed lazily, so the text index is queried only if
                // AttachmentDelivery asks for it.
                return await CreateContentAsync(
                    ownedContent,
                    uri,
                    () => AttachmentTextReader.GetIndexedTextAsync(utils, attachmentId),
                    cancellationToken).ConfigureAwait(false);
            }
            catch (AIFunctionException e)
            {
                // AIFunctionException messages are already worded for the client, so only the type
                // changes.
                throw new McpException(e.Message, e);
            }
            catch (Exception e) when (e is not McpException and not OperationCanceledException)
            {
                // McpException (for example the inline size error) and cancellation skip this
                // filter and propagate as they are. Every other failure, including the
                // InvalidOperationException from CreateContent, is reported with the attachment
                // id.
                throw new McpException($"Unable to read attachment with id {attachmentId}", e);
            }
            finally { content?.Dispose(); }
        }

        /// <summary>
        /// The annotations mark the tool as destructive and idempotent: saving the same attachment
        /// again with overwrite yields the same file.
        /// </summary>
        [McpServerTool(
            UseStructuredContent = false,
            Destructive = true,
            ReadOnly = false,
            Idempotent = true,
            OpenWorld = false,
            Title = "Save attachment to file")]
        [McpLocalizedTitle(nameof(Resources.MCP.SaveAttachmentToFileTitle)),
         McpLocalizedUserDescription(nameof(Resources.MCP.SaveAttachmentToFileUserDescription)),
         Description("Save the attachment as it is (its original bytes, without conversion) to a file on the computer where zaltaVik runs, e.g. for the user or for a client tool that reads files of a type get_attachment cannot return. Missing folders are created. An existing file is replaced only with overwrite; the file is written under a temporary name first, so a failed download leaves no partial file. Private keys are not saved. Returns the path, size and media type of the saved file; errors (an invalid path, an existing file, missing permissions, a full disk, a failed download) are returned with their reason.")]
        static async Task<ContentBlock> SaveAttachmentToFile(
            [Inject] ValidationUtils utils,
            [Description("Attachment's id.")] string attachmentId,
            [Description("The full path of the file to create, including the folder, the file name and its extension, e.g. C:\\Users\\Jane\\Documents\\report.pdf or /Users/jane/Documents/report.pdf. Relative paths are refused.")] string filePath,
            [Description("Whether to replace the file when it exists. Default: false.")] bool overwrite = false,
            CancellationToken cancellationToken = default)
        {
            // Runs outside the try, so path errors reach the client with their own wording instead
            // of the generic save messages below. This also keeps the attachment from being opened
            // when the path is unusable.
            var path = GetTargetPath(filePath, overwrite);

            try
            {
                // The using disposes the attachment stream once SaveAsync has copied it, whether
                // or not the copy succeeds.
                using var content = await AttachmentContentReader.OpenAsync(utils, attachmentId, cancellationToken)
                    .ConfigureAwait(false);
                // The media type reported back is the detected one, which can differ from the type
                // the attachment declares.
                var (size, mediaType) = await SaveAsync(content, path, overwrite, cancellationToken)
                    .ConfigureAwait(false);

                return new TextContentBlock
                {
                    Text = $"Saved attachment \"{content.FileName}\" ({mediaType}, {size} bytes) to {path}."
                };
            }
            catch (AIFunctionException e)
            {
                // Keeps the message of AIFunctionException as written and only changes the type to
                // McpException.
                throw new McpException(e.Message, e);
            }
            catch (Exception e) when (e is UnauthorizedAccessException or IOException or
                System.Security.SecurityException or NotSupportedException or ArgumentException)
            {
                // File-system errors, including the IOException File.Move raises when the target
                // appeared after the existence check, are reported with the normalized path so the
                // client can pick another one.
                throw new McpException($"Unable to save the attachment to \"{path}\": {e.Message}", e);
            }
            catch (Exception e) when (e is not McpException and not OperationCanceledException)
            {
                // Private-key refusals and path errors are McpExceptions and are not rewrapped
                // here.
                throw new McpException($"Unable to save attachment with id {attachmentId}: {e.Message}", e);
            }
        }

        /// <summary>
        /// Turns the caller's path into a normalized full path, or throws an McpException
        /// explaining what to give instead. The existence check here is early feedback only;
        /// SaveAsync's move repeats it when overwrite is false.
        /// </summary>
        static string GetTargetPath(string filePath, bool overwrite)
        {
            // A null, empty or blank path is rejected before any path API sees it.
            if (string.IsNullOrWhiteSpace(filePath))
                throw new McpException("file_path is required: the full path of the file to create, including its name.");

            string path;

            try
            {
                // The McpException thrown here is not caught by the filter below, because that
                // filter only matches path-API exception types.
                if (!IsPathFullyQualified(filePath))
                    throw new McpException($"\"{filePath}\" is not a full path: give the folder, the file name and its extension.");

                // GetFullPath collapses "." and ".." segments. For example, "C:\a\..\b.txt"
                // becomes "C:\b.txt", and later messages show this normalized form.
                path = Path.GetFullPath(filePath);
            }
            catch (Exception e) when (e is ArgumentException or NotSupportedException or
                PathTooLongException or System.Security.SecurityException)
            {
                throw new McpException($"\"{filePath}\" is not a valid file path: {e.Message}", e);
            }

            // A path ending in a separator, such as "/home/docs/", has an empty file name. An
            // existing folder name is refused as well, so a folder is never replaced by a file.
            if (Path.GetFileName(path).Length == 0 || Directory.Exists(path))
                throw new McpException($"\"{path}\" is a folder: give the full path of the file, including its name.");

            // Without overwrite, an existing file is refused before the attachment is opened or
            // downloaded.
            if (!overwrite && File.Exists(path))
                throw new McpException($"The file \"{path}\" already exists. Choose another name, or set overwrite to replace it.");

            return path;
        }

        /// <summary>
        /// Copies the stream to the final path and returns the byte count together with the
        /// detected media type. The order is fixed: sniff, then detect and refuse, then write to a
        /// temporary file, then move into place.
        /// </summary>
        static async Task<(long Size, string MediaType)> SaveAsync(
            AttachmentContent content,
            string path,
            bool overwrite,
            CancellationToken cancellationToken)
        {
            // The path already has a file name, so its folder is never null here. CreateDirectory
            // creates any missing folders and does nothing when they exist.
            var directory = Path.GetDirectoryName(path)!;
            Directory.CreateDirectory(directory);

            // The temporary file sits in the target folder, so the final move is a rename on the
            // same volume. For "report.pdf" its name looks like ".report.pdf.<32 hex digits>.tmp";
            // the "N" format leaves out the hyphens.
            var temporaryPath = Path.Combine(
                directory,
                $".{Path.GetFileName(path)}.{Guid.NewGuid():N}.tmp");

            try
            {
                // Reads up to 1 MiB from the stream's start for type detection. These bytes are
                // consumed, so they must be written out first when copying.
                var sniff = await ReadUpToAsync(
                    content.Stream,
                    DetectionBytes,
                    cancellationToken).ConfigureAwait(false);

                var type = AttachmentTypeDetector.Detect(
                    sniff,
                    content.FileName,
                    content.MediaType,
                    content.Charset,
                    content.IsLocalFile);

                // The declared media type is tried first and the file name only if that finds
                // nothing.
                var row = AttachmentTypeMap.FindByMediaType(content.MediaType) ??
                    AttachmentTypeMap.FindByFileName(content.FileName);

                // A private key is refused if either the content sniff or the declared type or
                // file name says so. The check comes before any file is created, so a refusal
                // leaves nothing on disk.
                if (type.Kind == AttachmentKind.PrivateKey ||
                    row?.Kind == AttachmentKind.PrivateKey)
                    throw new McpException($"Attachment \"{content.FileName}\" is not saved: {AttachmentDelivery.GetRefusal(AttachmentKind.PrivateKey)}.");

                long size;

                // CreateNew fails rather than reusing an existing temporary file. FileShare.None
                // keeps other handles off the file while it is written.
                using (var output = new FileStream(
                    temporaryPath,
                    FileMode.CreateNew,
                    FileAccess.Write,
                    FileShare.None,
                    bufferSize: 65536,
                    useAsync: true))
                {
                    // The sniffed prefix goes first, then the rest of the stream, which reproduces
                    // the original byte order.
                    await output.WriteAsync(sniff, cancellationToken).ConfigureAwait(false);
                    await content.Stream.CopyToAsync(output, 65536, cancellationToken).ConfigureAwait(false);

                    // Length is read before the stream closes and counts both the prefix and the
                    // copied remainder.
                    size = output.Length;
                }

                // The move comes after the using block has closed the temporary file, since
                // FileShare.None would block the move while it is open. With overwrite false, a
                // file created at the target meanwhile makes the move fail.
                File.Move(temporaryPath, path, overwrite);

                return (size, type.MediaType);
            }
            finally
            {
                // After a successful move the temporary path no longer exists, and File.Delete
                // does not throw for a missing file. This cleanup therefore only removes leftovers
                // from a failed write or a refusal.
                TryDelete(temporaryPath);
            }
        }

        /// <summary>
        /// Best-effort removal: I/O and permission errors are logged, not thrown, so they do not
        /// replace the error that caused the cleanup.
        /// </summary>
        static void TryDelete(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                logger.LogWarning(e, "Could not delete the temporary file {Path}.", path);
            }
        }

        /// <summary>
        /// Takes ownership of the content and disposes it on every path. The size is checked before
        /// and after buffering, delivery runs on the buffer, and the delivered result becomes a
        /// content block.
        /// </summary>
        internal static async Task<ContentBlock> CreateContentAsync(
            AttachmentContent content,
            string uri,
            Func<Task<string?>> getIndexedTextAsync,
            CancellationToken cancellationToken)
        {
            // Disposes the content even when a size check throws, which GetAttachment relies on
            // after clearing its own reference.
            using var disposeContent = content;

            cancellationToken.ThrowIfCancellationRequested();

            // When the size is known exactly, an oversized attachment is rejected before any byte
            // is read.
            if (content.IsSizeExact && content.Size > MaxInlineBytes)
                throw CreateInlineSizeError(content.FileName);

            // Reading one byte past the limit tells exactly 8 MiB apart from anything larger
            // without reading the rest. A stream of 8,388,609 or more bytes yields 8,388,609 bytes
            // here and fails the next check.
            var bytes = await ReadUpToAsync(
                content.Stream,
                MaxInlineBytes + 1L,
                cancellationToken).ConfigureAwait(false);

            if (bytes.Length > MaxInlineBytes)
                throw CreateInlineSizeError(content.FileName);

            object result;

            // The buffered copy is read-only and its size is the buffer length. Delivery therefore
            // reads from memory, and the original stream is not touched again.
            using (var buffered = new AttachmentContent(new MemoryStream(bytes, writable: false), content.FileName, content.MediaType, bytes.Length, true, true, content.Charset, content.IsLocalFile))
            {
                // Delivery runs with the MCP client's capabilities and no extra limits. Its result
                // is a string or a DataContent, which CreateContent maps to a block.
                result = await AttachmentDelivery.DeliverAsync(
                    buffered,
                    AIProviderAttachmentCapabilities.McpClient,
                    limits: null,
                    getIndexedTextAsync: getIndexedTextAsync,
                    logger: logger,
                    cancellationToken: cancellationToken).ConfigureAwait(false);
                // Checked again because delivery may have finished without observing a
                // cancellation that arrived during it.
                cancellationToken.ThrowIfCancellationRequested();
                return CreateContent(uri, result, content.FileName, cancellationToken);
            }
        }

        /// <summary>
        /// Path.IsPathFullyQualified, which net48 lacks: a drive with a separator or a UNC path on
        /// Windows, a path from the root elsewhere.
        /// </summary>
        static bool IsPathFullyQualified(string path)
            => Path.DirectorySeparatorChar == '/'
                ? path.StartsWith("/", StringComparison.Ordinal)
                : (path.Length >= 3 && path[1] == ':' && (path[2] == '\\' || path[2] == '/'))
                  || path.StartsWith(@"\\", StringComparison.Ordinal) || path.StartsWith("//", StringComparison.Ordinal);

        /// <summary>
        /// Returns at most limit bytes, stopping earlier at the end of the stream. An empty stream
        /// or a limit of zero or less yields an empty array.
        /// </summary>
        static async Task<byte[]> ReadUpToAsync(Stream stream, long limit, CancellationToken cancellationToken)
        {
            using var memory = new MemoryStream();
            // Each read asks for the smaller of 64 KiB and what is still missing. With limit
            // 8,388,609, after 128 full chunks the last read asks for one byte. The int cast
            // cannot overflow because the value never exceeds the chunk length.
            var chunk = new byte[65536];

            while (memory.Length < limit)
            {
                var read = await stream.ReadAsync(
                    chunk.AsMemory(0, (int)Math.Min(chunk.Length, limit - memory.Length)),
                    cancellationToken).ConfigureAwait(false);

                // Zero bytes from ReadAsync means the stream has ended, so the loop stops short of
                // the limit.
                if (read == 0)
                    break;

                memory.Write(chunk, 0, read);
            }

            return memory.ToArray();
        }

        /// <summary>
        /// Maps the delivered result to an MCP content block, checks its serialized size and, for
        /// binary resources, registers the data as a streamed blob.
        /// </summary>
        static ContentBlock CreateContent(string uri, object result, string fileName, CancellationToken cancellationToken)
        {
            // Order matters: text media types are tested before image and audio, and anything left
            // becomes a blob resource. Any result that is neither a string nor a DataContent
            // throws, and GetAttachment reports that with the attachment id.
            var resource = result switch
            {
                string text => new TextContentBlock { Text = text },
                DataContent { MediaType: { } mediaType } file when IsText(mediaType) => CreateTextFileContent(uri, file, mediaType),
                DataContent file when file.HasTopLevelMediaType("image") =>
                    ImageContentBlock.FromBytes(file.Data, file.MediaType),
                DataContent file when file.HasTopLevelMediaType("audio") =>
                    AudioContentBlock.FromBytes(file.Data, file.MediaType),
                DataContent file => new EmbeddedResourceBlock
                {
                    Resource = new BlobResourceContents
                    {
                        Uri = uri,
                        MimeType = file.MediaType,
                        Blob = ReadOnlyMemory<byte>.Empty
                    }
                },
                _ => throw new InvalidOperationException($"Unexpected attachment result {result.GetType().Name}.")
            };

            // Only a blob resource qualifies. An embedded text resource from CreateTextFileContent
            // holds TextResourceContents, so it leaves blobFile null.
            var blobFile = resource is EmbeddedResourceBlock { Resource: BlobResourceContents } ? (DataContent)result : null;
            // The blob is still empty here, so serialization measures only the JSON around it. The
            // data is charged separately at its base64 length.
            CheckInlineSize(resource, blobFile?.Data.Length ?? 0, fileName);

            // The empty blob is replaced only after the size check passes, so oversized data is
            // never registered.
            if (blobFile is not null)
                ((BlobResourceContents)((EmbeddedResourceBlock)resource).Resource).Blob = McpStreamedBlobs.Register(
                    new ReadOnlyMemoryStream(blobFile.Data),
                    cancellationToken);

            return resource;
        }

        /// <summary>
        /// Decodes the bytes as UTF-8. The registry setting, which falls back to true, picks a
        /// headed text block naming the file and its type, or an embedded text resource under the
        /// attachment URI.
        /// </summary>
        static ContentBlock CreateTextFileContent(string uri, DataContent fileContent, string mediaType)
        {
            var text = System.Text.Encoding.UTF8.GetString(fileContent.Data.Span);

            if (Utils.RegistrySettings.GetValue(TextFilesAsTextContentSetting, true))
            {
                return new TextContentBlock
                {
                    Text = $"Attachment \"{fileContent.Name}\" ({mediaType}), the file's own text:\n{text}"
                };
            }

            return new EmbeddedResourceBlock
            {
                Resource = new TextResourceContents
                {
                    Uri = uri,
                    MimeType = mediaType,
                    Text = text
                }
            };
        }

        /// <summary>
        /// True for media types the type map files as text, and for any type beginning with "text/"
        /// in any letter case.
        /// </summary>
        static bool IsText(string mediaType) =>
            AttachmentTypeMap.FindByMediaType(mediaType)?.Kind == AttachmentKind.Text ||
            mediaType.StartsWith("text/", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Counts the block's serialized JSON without storing it. Serialization stops with the size
        /// error as soon as the running total passes the budget.
        /// </summary>
        static void CheckInlineSize(ContentBlock block, int binaryBytes, string fileName)
        {
            using var stream = new InlineSizeStream(fileName);
            // Base64 length is 4 bytes for every started group of 3. For 6,000,000 bytes that is
            // 8,000,000, leaving 384,512 of the 8,384,512 budget for JSON. 6 MiB gives 8,388,608
            // and fails.
            stream.AddBytes(4L * ((binaryBytes + 2L) / 3L));
            // The MCP library's default options are used so that escaping is counted the same way
            // the block is serialized.
            JsonSerializer.Serialize(stream, block, McpJsonUtilities.DefaultOptions.GetTypeInfo(typeof(ContentBlock)));
        }

        /// <summary>
        /// 8,388,608 bytes. It bounds both the raw buffer and, less InlineEnvelopeReserveBytes, the
        /// serialized block.
        /// </summary>
        internal const int MaxInlineBytes = 8 * 1024 * 1024;
        /// <summary>
        /// Kept back from the inline budget for the JSON around the content block.
        /// </summary>
        internal const int InlineEnvelopeReserveBytes = 4096;
        internal const string TextFilesAsTextContentSetting = "MCP_ReturnTextFilesAsTextContent";
        /// <summary>
        /// 1 MiB of leading bytes is read for type detection before saving.
        /// </summary>
        const int DetectionBytes = 1048576;
        static readonly ILogger logger = new McpLoggerFactory().CreateLogger(nameof(McpAttachments));

        /// <summary>
        /// The message steers the client to save_attachment_to_file and tells it not to retry
        /// get_attachment with the same attachment.
        /// </summary>
        static McpException CreateInlineSizeError(string fileName) => new(
            $"Attachment \"{fileName}\" is too large for get_attachment's 8 MiB inline limit (" +
            "base64 and JSON escaping count toward the limit). Call save_attachment_to_file " +
            "with the same attachment_id and an absolute file_path on the computer where " +
            "zaltaVik runs; leave overwrite false unless replacing a file is intended. Then " +
            "read the saved file with your client's file-reading tool if it can access that " +
            "computer. Otherwise ask the user to provide the exported file. Do not retry " +
            "get_attachment for this oversized content.");

        /// <summary>
        /// Leaves the injected "utils" parameter out of the tool's input schema, so clients only
        /// see the bound arguments.
        /// </summary>
        static AIJsonSchemaCreateOptions McpGetAttachmentSchemaCreateOptions { get; } = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpGetAttachmentSchemaNode,
            TransformOptions = new AIJsonSchemaTransformOptions
            {
                TransformSchemaNode = TransformMcpGetAttachmentSchemaNodeAfterCreation
            }
        };

        static AIJsonSchemaCreateOptions McpSaveAttachmentToFileSchemaCreateOptions { get; } = new()
        {
            IncludeParameter = parameter => parameter.Name != "utils",
            TransformSchemaNode = TransformMcpSaveAttachmentToFileSchemaNode,
            TransformOptions = new AIJsonSchemaTransformOptions
            {
                TransformSchemaNode = TransformMcpSaveAttachmentToFileSchemaNodeAfterCreation
            }
        };

        /// <summary>
        /// Rewrites the generated schema for Role values and Role collections to the "USER" and
        /// "ASSISTANT" names that the converter in GeneratedMcpSnakeCaseEnumConverters reads and
        /// writes.
        /// </summary>
        static System.Text.Json.Nodes.JsonNode TransformMcpGetAttachmentSchemaNode(AIJsonSchemaCreateContext context, System.Text.Json.Nodes.JsonNode schema)
        {
            if (context.TypeInfo.Type == typeof(Role) || context.TypeInfo.Type == typeof(Role?))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, System.Text.Json.Nodes.JsonValue.Create("USER"), System.Text.Json.Nodes.JsonValue.Create("ASSISTANT"));

            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
            {
                if (context.TypeInfo.ElementType == typeof(Role) || context.TypeInfo.ElementType == typeof(Role?))
                    schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, System.Text.Json.Nodes.JsonValue.Create("USER"), System.Text.Json.Nodes.JsonValue.Create("ASSISTANT"));
            }

            return schema;
        }

        /// <summary>
        /// Returns the finished schema node unchanged.
        /// </summary>
        static System.Text.Json.Nodes.JsonNode TransformMcpGetAttachmentSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, System.Text.Json.Nodes.JsonNode schema)
        {
            return schema;
        }

        static System.Text.Json.Nodes.JsonNode TransformMcpSaveAttachmentToFileSchemaNode(AIJsonSchemaCreateContext context, System.Text.Json.Nodes.JsonNode schema)
        {
            if (context.TypeInfo.Type == typeof(Role) || context.TypeInfo.Type == typeof(Role?))
                schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumSchemaNode(schema, System.Text.Json.Nodes.JsonValue.Create("USER"), System.Text.Json.Nodes.JsonValue.Create("ASSISTANT"));

            if (context.TypeInfo.Kind == JsonTypeInfoKind.Enumerable)
            {
                if (context.TypeInfo.ElementType == typeof(Role) || context.TypeInfo.ElementType == typeof(Role?))
                    schema = CustomParameterBinding.TransformGeneratedSnakeCaseEnumCollectionSchemaNode(schema, System.Text.Json.Nodes.JsonValue.Create("USER"), System.Text.Json.Nodes.JsonValue.Create("ASSISTANT"));
            }

            return schema;
        }

        /// <summary>
        /// Returns the finished schema node unchanged, as its get_attachment counterpart does.
        /// </summary>
        static System.Text.Json.Nodes.JsonNode TransformMcpSaveAttachmentToFileSchemaNodeAfterCreation(AIJsonSchemaTransformContext context, System.Text.Json.Nodes.JsonNode schema)
        {
            return schema;
        }

        /// <summary>
        /// Static initializers run in text order, so this and the schema options must stay above
        /// McpTools, which reads them while being built.
        /// </summary>
        static JsonSerializerOptions McpGeneratedSerializerOptions { get; } = CreateMcpGeneratedSerializerOptions();

        /// <summary>
        /// Built once when the type initializes. Unlike LocalizedMcpTools, it keeps the titles from
        /// that moment and sets no description option.
        /// </summary>
        public static ModelContextProtocol.Server.McpServerTool[] McpTools { get; } =
        [
            ModelContextProtocol.Server.McpServerTool.Create(
                AIFunctionFactory.Create(
                    GetAttachment,
                    new AIFunctionFactoryOptions
                    {
                        Name = "GetAttachment",
                        SerializerOptions = McpGeneratedSerializerOptions,
                        JsonSchemaCreateOptions = McpGetAttachmentSchemaCreateOptions,
                        MarshalResult = (result, _, _) => new ValueTask<object?>(result),
                        ConfigureParameterBinding = BindMcpGetAttachmentParameter
                    }),
                new McpServerToolCreateOptions
                {
                    Name = "GetAttachment",
                    Title = Resources.MCP.ResourceManager.GetString(nameof(Resources.MCP.ReadAttachmentTitle)),
                    UseStructuredContent = false,
                    Destructive = false,
                    ReadOnly = true,
                    SerializerOptions = McpGeneratedSerializerOptions,
                    SchemaCreateOptions = McpGetAttachmentSchemaCreateOptions
                }),
            ModelContextProtocol.Server.McpServerTool.Create(
                AIFunctionFactory.Create(
                    SaveAttachmentToFile,
                    new AIFunctionFactoryOptions
                    {
                        Name = "SaveAttachmentToFile",
                        SerializerOptions = McpGeneratedSerializerOptions,
                        JsonSchemaCreateOptions = McpSaveAttachmentToFileSchemaCreateOptions,
                        MarshalResult = (result, _, _) => new ValueTask<object?>(result),
                        ConfigureParameterBinding = BindMcpSaveAttachmentToFileParameter
                    }),
                new McpServerToolCreateOptions
                {
                    Name = "SaveAttachmentToFile",
                    Title = Resources.MCP.ResourceManager.GetString(nameof(Resources.MCP.SaveAttachmentToFileTitle)),
                    UseStructuredContent = false,
                    Destructive = true,
                    Idempotent = true,
                    OpenWorld = false,
                    ReadOnly = false,
                    SerializerOptions = McpGeneratedSerializerOptions,
                    SchemaCreateOptions = McpSaveAttachmentToFileSchemaCreateOptions
                })
        ];

        /// <summary>
        /// The options are copied so the shared snake-case options are not changed.
        /// </summary>
        /// <summary>
        /// The resolver of the attachment tools' results (MCP content blocks), for combining into
        /// the shared tool options.
        /// </summary>
        internal static class GeneratedSerializerContexts
        {
            /// <summary>
            /// The MCP library's default resolver, the same one CheckInlineSize uses to serialize
            /// content blocks.
            /// </summary>
            internal static IJsonTypeInfoResolver Attachments => McpJsonUtilities.DefaultOptions.TypeInfoResolver!;
        }

        static JsonSerializerOptions CreateMcpGeneratedSerializerOptions()
        {
            var options = new JsonSerializerOptions(CustomParameterBinding.SnakeCaseSerializerOptions);
            // The Role converter is inserted at index 0, ahead of any converters copied from the
            // shared options, so it handles Role values first.
            GeneratedMcpSnakeCaseEnumConverters.Configure(options);
            return options;
        }

        internal static class GeneratedMcpSnakeCaseEnumConverters
        {
            internal static void Configure(JsonSerializerOptions options)
            {
                options.Converters.Insert(0, new SnakeCaseEnumConverter<Role>([(Role.User, "USER"), (Role.Assistant, "ASSISTANT")]));
            }
        }

        /// <summary>
        /// Maps the C# parameter names to the snake_case argument names clients send. Any other
        /// parameter, here "utils", is resolved through dependency injection. Renaming a C#
        /// parameter without changing its string here would route it to injection instead.
        /// </summary>
        static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpGetAttachmentParameter(ParameterInfo parameter)
        {
            if (parameter.Name == "attachmentId")
                return CustomParameterBinding.CreateParameterBinding(parameter, "attachment_id", McpGeneratedSerializerOptions);

            if (parameter.Name == "cancellationToken")
                return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);

            return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
        }

        /// <summary>
        /// Binds the four client arguments by name in the same way, sending everything else to
        /// dependency injection.
        /// </summary>
        static AIFunctionFactoryOptions.ParameterBindingOptions BindMcpSaveAttachmentToFileParameter(ParameterInfo parameter)
        {
            if (parameter.Name == "attachmentId")
                return CustomParameterBinding.CreateParameterBinding(parameter, "attachment_id", McpGeneratedSerializerOptions);

            if (parameter.Name == "filePath")
                return CustomParameterBinding.CreateParameterBinding(parameter, "file_path", McpGeneratedSerializerOptions);

            if (parameter.Name == "overwrite")
                return CustomParameterBinding.CreateParameterBinding(parameter, "overwrite", McpGeneratedSerializerOptions);

            if (parameter.Name == "cancellationToken")
                return CustomParameterBinding.CreateParameterBinding(parameter, "cancellation_token", McpGeneratedSerializerOptions);

            return CustomParameterBinding.CustomDependencyInjectionBinding(parameter);
        }

        /// <summary>
        /// A write-only counting stream. It keeps no data, only the running length, and throws the
        /// inline size error once the budget is passed.
        /// </summary>
        sealed class InlineSizeStream : Stream
        {
            string Name { get; set; }
            long length;

            public InlineSizeStream(string fileName) => Name = fileName;

            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;

            public override long Length => length;

            public override long Position
            {
                // The position is the number of bytes counted so far.
                get => length;
                set => throw new NotSupportedException();
            }

            /// <summary>
            /// The comparison subtracts instead of adding, so count plus length cannot overflow.
            /// With 8,384,000 already counted, adding 600 fails because only 512 bytes of the
            /// 8,384,512 budget remain.
            /// </summary>
            public void AddBytes(long count)
            {
                if (count > MaxInlineBytes - InlineEnvelopeReserveBytes - length)
                    throw CreateInlineSizeError(Name);

                length += count;
            }

            /// <summary>
            /// Each buffer written by the serializer counts only by its length; the bytes
            /// themselves are dropped.
            /// </summary>
            public override void Write(byte[] buffer, int offset, int count) => AddBytes(count);

            public void Write(ReadOnlySpan<byte> buffer) => AddBytes(buffer.Length);

            /// <summary>
            /// Nothing is buffered, so a flush has nothing to do.
            /// </summary>
            public override void Flush() { }

            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
