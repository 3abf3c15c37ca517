/*
 * Turns an attachment into something the AI provider can read. It enforces a 50 MiB cap, reads all
 * the bytes, and detects the real type from content and metadata. It then tries options in a fixed
 * order: refusing keys and signatures; sending the file or image as it is; converting an image to
 * PNG; sending decoded text; describing renderable kinds; sending indexed text, which is only
 * fetched at that point; sending an unreadable file as it is; and finally refusing with a reason.
 * Each decision is logged, and a refusal becomes an AIFunctionException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.AI.Chat;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;

namespace RenriVel.AI.Attachments;

/// <summary>
/// Turns an attachment into what the provider can read: the file itself when its type is
/// accepted, otherwise a conversion (text as plain text, images to PNG, messages, certificates
/// and ZIP archives as a description, other documents as the text zaltaVik extracted), or a
/// refusal with the reason. The result is a <see cref="DataContent"/> or a string.
/// </summary>
internal static class AttachmentDelivery
{
    /// <summary>The hard limit: larger attachments cannot be read.</summary>
    public const long MaxAttachmentBytes = 50L * 1024 * 1024;

    /// <summary>Formats a byte count as the skill texts and errors state it, e.g. "20 MiB".</summary>
    public static string FormatSize(long bytes)
    {
        // Examples: 20971520 gives "20 MiB", 1572864 gives "1.5 MiB", 1536 gives "1.5 KiB" and
        // 1000 gives "1000 bytes". Decimals follow the current culture.
        if (bytes >= 1024L * 1024 && bytes % (1024L * 1024) == 0)
            return $"{bytes / (1024L * 1024)} MiB";
        if (bytes >= 1024L * 1024)
            return $"{bytes / (1024.0 * 1024):0.#} MiB";
        if (bytes >= 1024)
            return $"{bytes / 1024.0:0.#} KiB";
        return $"{bytes} bytes";
    }

    /// <summary>Tells why an attachment of a kind that is never read is refused.</summary>
    public static string GetRefusal(AttachmentKind kind) => kind switch
    {
        AttachmentKind.PrivateKey => "it holds a private key, which is never passed to the AI service",
        AttachmentKind.PgpSignature => "it is an OpenPGP signature, which has no content to read",
        AttachmentKind.SmimeSignature => "it is an S/MIME signature, which has no content to read",
        AttachmentKind.PgpMessage => "it is an encrypted OpenPGP message; open the message in Quillpost to see its content",
        _ => AttachmentRenderers.GetFailureReason(kind),
    };

    /// <summary>
    /// Reads the whole attachment, detects its type and delivers it as the provider can read it.
    /// </summary>
    /// <param name="content">The attachment; the caller owns and disposes it.</param>
    /// <param name="capabilities">What the provider accepts.</param>
    /// <param name="limits">Media types learned as refused for the model, or null.</param>
    /// <param name="getIndexedTextAsync">Fetches the text zaltaVik extracted; only called when needed.</param>
    /// <param name="logger">Receives the decision.</param>
    /// <param name="cancellationToken"></param>
    public static async Task<object> DeliverAsync(
        AttachmentContent content,
        AIProviderAttachmentCapabilities capabilities,
        ISet<string>? limits,
        Func<Task<string?>> getIndexedTextAsync,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        // When the size is known exactly, an oversized attachment is refused before any byte is
        // read.
        if (content.IsSizeExact && content.Size > MaxAttachmentBytes)
            throw new AIFunctionException($"Attachment \"{content.FileName}\" is larger than {FormatSize(MaxAttachmentBytes)} and cannot be read.");

        // The source stream is read to the end but not disposed here, so a stream without an exact
        // size is only checked after it has been read into memory.
        byte[] bytes = await ReadAllAsync(content.Stream, cancellationToken).ConfigureAwait(false);
        if (bytes.Length > MaxAttachmentBytes)
            throw new AIFunctionException($"Attachment \"{content.FileName}\" is larger than {FormatSize(MaxAttachmentBytes)} and cannot be read.");

        // The detected type, not the declared media type, drives every decision below.
        AttachmentType type = AttachmentTypeDetector.Detect(bytes, content.FileName, content.MediaType, content.Charset, content.IsLocalFile);

        (object? result, AttachmentDeliveryDecision decision) = await DecideAsync(
            bytes, content, type, capabilities, limits, getIndexedTextAsync, cancellationToken).ConfigureAwait(false);

        // Information for direct file, image and text deliveries; conversions, descriptions,
        // indexed text and refusals log as warnings.
        AIChatLog.AttachmentPrepared(
            logger,
            decision.Method switch
            {
                AttachmentDeliveryMethod.File or AttachmentDeliveryMethod.Image or AttachmentDeliveryMethod.Text => LogLevel.Information,
                _ => LogLevel.Warning,
            },
            content.FileName,
            content.MediaType,
            bytes.Length,
            type.MediaType,
            type.Kind,
            type.Evidence,
            capabilities.Name,
            decision.Method,
            decision.MediaType ?? string.Empty,
            decision.Reason);

        // A null result means the decision was a refusal, and its reason goes into the exception.
        if (result == null)
            throw new AIFunctionException($"Attachment \"{content.FileName}\" cannot be read: {decision.Reason}.");

        return result;
    }

    private static async Task<(object? Result, AttachmentDeliveryDecision Decision)> DecideAsync(
        byte[] bytes,
        AttachmentContent content,
        AttachmentType type,
        AIProviderAttachmentCapabilities capabilities,
        ISet<string>? limits,
        Func<Task<string?>> getIndexedTextAsync,
        CancellationToken cancellationToken)
    {
        string mediaType = type.MediaType;
        // A media type learned as refused skips direct delivery but may still be converted or sent
        // as text.
        bool rejected = limits != null && limits.Contains(mediaType);

        // Keys and signatures are never read, whatever the provider takes.
        if (type.Kind is AttachmentKind.PrivateKey or AttachmentKind.PgpSignature or AttachmentKind.SmimeSignature or AttachmentKind.PgpMessage)
            return (null, new(AttachmentDeliveryMethod.Refused, null, GetRefusal(type.Kind)));

        if (capabilities.FileResults && !rejected)
        {
            // An image goes as it is only when its type, byte size and both dimensions are within
            // the provider's limits.
            if (type.Kind == AttachmentKind.Image && capabilities.ImageTypes.Contains(mediaType) &&
                bytes.Length <= capabilities.MaxImageBytes && FitsDimension(bytes, capabilities.MaxImageDimension))
            {
                return (new DataContent(bytes, mediaType) { Name = content.FileName },
                    new(AttachmentDeliveryMethod.Image, mediaType, "accepted image type"));
            }

            // The provider may map the detected type to a different media type to send, which is
            // then used as the DataContent type.
            string? accepted = capabilities.GetAcceptedFileType(mediaType);
            if (accepted != null && bytes.Length <= capabilities.MaxFileBytes)
            {
                return (new DataContent(bytes, accepted) { Name = content.FileName },
                    new(AttachmentDeliveryMethod.File, accepted, "accepted file type"));
            }
        }

        // Images the provider does not take as they are travel as PNG, within its limits.
        if (type.Kind == AttachmentKind.Image && capabilities.FileResults && capabilities.ImageTypes.Count > 0 &&
            !(limits?.Contains("image/png") ?? false) &&
            TryConvertToPng(bytes, capabilities.MaxImageDimension) is { } png && png.Length <= capabilities.MaxImageBytes)
        {
            return (new DataContent(png, "image/png") { Name = Path.ChangeExtension(content.FileName, ".png") },
                new(AttachmentDeliveryMethod.ConvertedImage, "image/png", rejected ? "type learned as rejected, converted to PNG" : "image converted to PNG"));
        }

        // Text travels as the plain text it already is.
        if (type.Kind == AttachmentKind.Text &&
            (!capabilities.FileResults || capabilities.AcceptsAnyText || capabilities.TextAsPlainText) &&
            AttachmentTypeDetector.TryDecodeText(bytes, content.Charset!, content.IsLocalFile, out _))
        {
            string text = AttachmentTextReader.GetEncoding(bytes, content.Charset, content.IsLocalFile).GetString(bytes);
            return (Cut(text, capabilities.MaxTextLength, "The attachment's text"),
                new(AttachmentDeliveryMethod.Text, "text/plain", "sent as plain text"));
        }

        // Messages, certificates and archives are described.
        if (AttachmentRenderers.CanRender(type.Kind))
        {
            // A null description falls through to the indexed text.
            string? description = await AttachmentRenderers.RenderAsync(type.Kind, bytes, cancellationToken).ConfigureAwait(false);
            if (description != null)
            {
                return (Cut(description, capabilities.MaxTextLength, "The description"),
                    new(AttachmentDeliveryMethod.Description, "text/plain", "described"));
            }
        }

        // Other documents: the text zaltaVik extracted, if there is any.
        string? indexed = await getIndexedTextAsync().ConfigureAwait(false);
        if (!string.IsNullOrEmpty(indexed))
        {
            return (Cut($"Text that zaltaVik extracted from \"{content.FileName}\" (without layout, images or formatting):\r\n\r\n{indexed}", capabilities.MaxTextLength, "The extracted text"),
                new(AttachmentDeliveryMethod.IndexedText, "text/plain", "sent as the extracted text"));
        }

        // Last resort before refusing: providers that opt in get the raw bytes under the detected
        // media type.
        if (capabilities.SendsUnreadableAsFile && bytes.Length <= capabilities.MaxFileBytes)
        {
            return (new DataContent(bytes, mediaType) { Name = content.FileName },
                new(AttachmentDeliveryMethod.File, mediaType, "sent as a file with no readable text"));
        }

        // Cases are checked in order: a renderable kind whose rendering failed comes first, so for
        // example a broken archive reports its own failure reason before any size message.
        string reason = type.Kind switch
        {
            _ when AttachmentRenderers.CanRender(type.Kind) => AttachmentRenderers.GetFailureReason(type.Kind),
            AttachmentKind.Image => "the AI service cannot read images",
            _ when capabilities.FileResults && bytes.Length > capabilities.MaxFileBytes =>
                $"it is larger than the {FormatSize(capabilities.MaxFileBytes)} the AI service accepts as a file and zaltaVik has no text for it",
            _ => "the AI service cannot read this type of file and zaltaVik has no text for it",
        };
        return (null, new(AttachmentDeliveryMethod.Refused, null, reason));
    }

    private static string Cut(string text, int? maxLength, string what)
    {
        // A null maxLength means no limit. Example: 12000 characters with max 10000 keep the first
        // 10000 and add "[... was cut off after 10000 of 12000 characters.]".
        if (maxLength is not int max || text.Length <= max)
            return text;
        return $"{text.Substring(0, max)}\r\n\r\n[{what} was cut off after {max} of {text.Length} characters.]";
    }

    private static bool FitsDimension(byte[] bytes, int maxDimension)
    {
        try
        {
            using var stream = new MemoryStream(bytes, writable: false);
            // Image data is not validated here; any decoding failure counts as not fitting, which
            // leads on to a PNG conversion attempt.
            using var image = Image.FromStream(stream, false, false);
            return image.Width <= maxDimension && image.Height <= maxDimension;
        }
        catch (Exception ex) when (ex is ArgumentException or ExternalException or OutOfMemoryException)
        {
            return false;
        }
    }

    private static byte[]? TryConvertToPng(byte[] bytes, int maxDimension)
    {
        try
        {
            using var stream = new MemoryStream(bytes, writable: false);
            using var image = Image.FromStream(stream);
            // The scale never exceeds 1, so small images keep their size; 4000x3000 with a maximum
            // of 2000 gives a scale of 0.5 and an output of 2000x1500.
            double scale = Math.Min(1.0, (double)maxDimension / Math.Max(image.Width, image.Height));
            // Math.Max(1, ...) keeps extreme shapes valid: 10000x3 with a maximum of 2000 scales
            // the height to 0.6, which becomes 1.
            using var bitmap = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
            using var output = new MemoryStream();
            bitmap.Save(output, ImageFormat.Png);
            return output.ToArray();
        }
        catch (Exception ex) when (ex is ArgumentException or ExternalException or OutOfMemoryException)
        {
            // A null return makes the caller skip the PNG option.
            return null;
        }
    }

    private static async Task<byte[]> ReadAllAsync(Stream stream, CancellationToken cancellationToken)
    {
        using var memory = new MemoryStream();
        // Copies in 64 KiB chunks and honours cancellation between reads.
        await stream.CopyToAsync(memory, 65536, cancellationToken).ConfigureAwait(false);
        return memory.ToArray();
    }
}
