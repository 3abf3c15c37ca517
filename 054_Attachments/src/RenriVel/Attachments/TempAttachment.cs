/*
 * Holds attachment data captured at construction. GetContentStream keeps a new stream from an
 * ISharedInputStream with known length, or copies the input into a ScatteredMemoryStream rewound
 * to 0. The result fills ContentStream and Size.
 */
using RenriVel.Streams;
using System.IO;

namespace RenriVel.Attachments;

public class TempAttachment : IAttachment
{
    public TempAttachment(ulong oid, AttachmentType attachmentType, string? fileName, string? description, Stream? contentStream, string? referenceUri, string? contentType)
    {
        Oid = oid;
        AttachmentType = attachmentType;
        Filename = fileName!;
        Description = description!;
        (ContentStream, Size) = GetContentStream(contentStream!);
        ReferenceUri = referenceUri;
        ContentType1 = contentType;
    }

    public ulong Oid { get; }

    public AttachmentType AttachmentType { get; }

    public string Filename { get; }

    public string Description { get; }

    public long Size { get; }

    /// <summary>
    /// Every call returns this same stream, so readers share its position. Dispose releases it.
    /// </summary>
    public Stream ContentStream { get; }
    public string? ReferenceUri { get; }
    public string? ContentType1 { get; }

    public IAttachmentsItem ParentItem => throw new System.NotImplementedException();

    public string? ContentType => throw new System.NotImplementedException();

    public string? ContentId => throw new System.NotImplementedException();

    /// <summary>
    /// Same rule as the composer: if the shared stream reports a negative length, the data is
    /// copied instead.
    /// </summary>
    private static (Stream Stream, long Length) GetContentStream(Stream stream)
    {
        if (stream is ISharedInputStream src)
        {
            long streamLength = stream.Length;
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

    /// <inheritdoc />
    public void Dispose() => ContentStream.Dispose();
}
