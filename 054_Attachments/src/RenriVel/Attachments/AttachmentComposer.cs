/*
 * Builds an IAttachment from a local file path, a reference URI, a content stream or another
 * attachment. Stream inputs go through GetContentStream, which keeps a new stream from an
 * ISharedInputStream of known length or copies the data into a ScatteredMemoryStream. The composer
 * owns that stream, and Dispose releases it. Path-based instances keep only the path: Size and
 * ContentStream reach the file system on demand and rethrow SystemException as IOException with a
 * resource message.
 */
using RenriVel.Resources;
using RenriVel.Streams;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace RenriVel.Attachments;

/// <summary>
/// Allows the construction of attachments using available source locations.
/// </summary>
public class AttachmentComposer : IAttachment
{
    private readonly string? sourceFilename;
    private readonly Stream? stream;
    private readonly long size;

    /// <summary>
    /// For Local the source is a file path; for any other type it becomes ReferenceUri. A size of
    /// -1 marks the length as unknown, so Size measures the file later.
    /// </summary>
    public AttachmentComposer(AttachmentType attachmentType, string? filename, string? description, [NotNull] string source, IAttachmentsItem? parentItem, string contentType, long size = -1)
    {
        AttachmentType = attachmentType;
        Filename = filename!;
        Description = description ?? string.Empty;

        if (attachmentType == AttachmentType.Local)
        {
            sourceFilename = source;
        }
        else
        {
            ReferenceUri = source;
        }
        ParentItem = parentItem;
        ContentType = contentType ?? FileExtensionContentTypeMap.MapFileNameToContentType(filename!);
        this.size = size;
    }

    public AttachmentComposer(AttachmentType attachmentType, string? filename, string? description, Stream contentStream, IAttachmentsItem? parentItem, string? contentType)
    {
        AttachmentType = attachmentType;

        Filename = filename!;
        Description = description ?? string.Empty;

        (stream, size) = GetContentStream(contentStream);
        ParentItem = parentItem;
        ContentType = contentType ?? FileExtensionContentTypeMap.MapFileNameToContentType(filename!);
    }

    /// <summary>
    /// Copies every property from another attachment and takes its own copy of the content.
    /// </summary>
    public AttachmentComposer(IAttachment attachment)
    {
        AttachmentType = attachment.AttachmentType;
        Filename = attachment.Filename!;
        Description = attachment.Description ?? string.Empty;
        ReferenceUri = attachment.ReferenceUri;
        // The other attachment's stream is disposed once GetContentStream has taken a new stream
        // from it or copied it.
        using var contentStream = attachment.ContentStream;
        (stream, size) = GetContentStream(contentStream);
        ParentItem = attachment.ParentItem;
        ContentType = attachment.ContentType!;
    }

    /// <summary>
    /// Reference types keep only the URI and never read contentStream. Their size stays 0, so Size
    /// returns 0.
    /// </summary>
    public AttachmentComposer(string filename, string? description, string? referenceUri, Stream? contentStream, string? contentType, AttachmentType attachmentType, IAttachmentsItem? parentItem = null)
    {
        AttachmentType = attachmentType;
        Filename = filename!;
        Description = description!;
        if (attachmentType == AttachmentType.Reference || AttachmentType == AttachmentType.WebReference)
        {
            ReferenceUri = referenceUri;
        }
        else
        {
            (stream, size) = GetContentStream(contentStream!);
        }
        ContentType = contentType;
        ParentItem = parentItem;
    }

    /// <summary>
    /// Reached only through CreateWebReferenceWithPreview: a web reference that also carries
    /// content, for example a preview.
    /// </summary>
    private AttachmentComposer(string? filename, string? description, string? referenceUri, Stream? contentStream, string? contentType)
    {
        Filename = filename!;
        Description = description!;
        ReferenceUri = referenceUri!;
        (stream, size) = GetContentStream(contentStream!);
        ContentType = contentType;
        AttachmentType = AttachmentType.WebReference;
    }

    private static (Stream Stream, long Length) GetContentStream(Stream stream)
    {
        if (stream is ISharedInputStream src)
        {
            long streamLength = stream.Length;
            // A shared stream reporting a negative length falls through to the copy below.
            if (streamLength >= 0)
            {
                return (src.CreateNewStream(), streamLength);
            }
        }

        var memoryStream = new ScatteredMemoryStream();
        StreamHelper.CopyStream(stream, memoryStream);
        // Rewinds the copy so the first read starts at byte 0.
        memoryStream.Position = 0;
        return (memoryStream, memoryStream.Length);
    }

    public static AttachmentComposer CreateWebReferenceWithPreview(
        string? filename,
        string? description,
        string? referenceUri,
        Stream? contentStream,
        string? contentType)
        => new AttachmentComposer(
            filename,
            description,
            referenceUri,
            contentStream,
            contentType);

    /// <summary>
    /// Disposes only the stream held here. Streams handed out by ContentStream belong to the
    /// caller.
    /// </summary>
    public void Dispose() => stream?.Dispose();

    public bool AttachmentSourceExists()
    {
        // Only the Local path constructor sets sourceFilename.
        if (sourceFilename == null)
        {
            // A reference has no local file to check.
            return true;
        }
        return File.Exists(sourceFilename);
    }

    public string? Source => sourceFilename ?? ReferenceUri;

    public AttachmentType AttachmentType { get; private set; }

    public string Filename { get; private set; }

    public string? ContentId { get; init; }

    public long Size
    {
        get
        {
            // A held stream or a supplied size wins. With size 1024 this returns 1024 without
            // touching the disk. With -1, a Local attachment reads the file length and any other
            // type gives 0.
            if (stream != null || size >= 0)
            {
                return size;
            }
            try
            {
                return AttachmentType == AttachmentType.Local
                    ? new FileInfo(sourceFilename!).Length
                    : 0L;
            }
            catch (SystemException ex)
            {
                throw new IOException(string.Format(Attachments_base.CannotGetAttachmentSize, ex.Message));
            }
        }
    }

    public string Description { get; private set; }

    public Stream ContentStream
    {
        get
        {
            // Each read gets a new stream from the shared source. A Local instance opens the file
            // again on every call.
            if (stream is ISharedInputStream src)
            {
                return src.CreateNewStream();
            }
            try
            {
                // FileShare.ReadWrite lets the open succeed while other handles are writing to the
                // file.
                return AttachmentType == AttachmentType.Local
                    ? File.Open(sourceFilename!, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
                    : Stream.Null;
            }
            catch (SystemException ex)
            {
                throw new IOException(string.Format(Attachments_base.CannotLoadAttachment, ex.Message));
            }
        }
    }

    public string? ReferenceUri { get; }

    public string? ContentType { get; }

    public IAttachmentsItem? ParentItem { get; }

    public ulong Oid => throw new System.NotImplementedException();
}
