/*
 * Presents MS Graph attachment metadata as a MIME part that has headers but no body. The
 * constructor fills an inner MimePart, whose content is an empty stream, from the attachment's
 * type, name, disposition and id, and nearly every interface member forwards to that part. The
 * content streams are always empty. The part reports its headers as downloaded and its content as
 * not downloaded, and it gives a length estimated from the size Graph reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using Microsoft.Graph.Models;
using ContentType = RenriVel.Mail.ContentType;
using MimePart = RenriVel.Mail.MailComposer.MimePart;

namespace RenriVel.Protocols.MSGraph;

/// <summary>
/// Represents a synthetic MIME attachment part backed by MS Graph metadata.
/// </summary>
internal class AttachmentMimePart : IMimePart, IStoredMimePart
{
    /// <summary>
    /// Holds all the header state; this class only adds the size and the fixed stream and download
    /// answers.
    /// </summary>
    private readonly MimePart mimePart;
    /// <summary>
    /// Byte size from Graph, or 0 when unknown. For base64 parts ContentLength estimates the
    /// encoded length as size*4/3 plus two line-break bytes per 57 input bytes: 570 bytes gives 760
    /// + 20 = 780.
    /// </summary>
    private readonly long size;

    /// <summary>
    /// Creates a mime part from a MS Graph attachment.
    /// </summary>
    /// <param name="attachment">MS Graph attachment metadata.</param>
    public AttachmentMimePart(Microsoft.Graph.Models.Attachment attachment)
    {
        // A missing content type falls back to application/octet-stream, and a null IsInline is
        // treated as "attachment".
        mimePart = new MimePart(Stream.Null)
        {
            MediaType = attachment.ContentType ?? "application/octet-stream",
            Name = attachment.Name,
            ContentDisposition = new ContentDisposition(attachment.IsInline ?? false ? "inline" : "attachment")
        };

        // Only file and item attachments are handled; any other attachment type makes the
        // constructor throw NotImplementedException.
        switch (attachment)
        {
            case FileAttachment fileAttachment:
                // The disposition filename is never null; a missing name becomes an empty string.
                mimePart.ContentDisposition.FileName = fileAttachment.Name ?? "";
                mimePart.ContentLocation = fileAttachment.ContentLocation;
                mimePart.ContentId = fileAttachment.ContentId;
                break;
            case ItemAttachment itemAttachment:
                mimePart.ContentDisposition.FileName = itemAttachment.Name ?? "";
                break;
            default:
                throw new NotImplementedException();
        }

        if (!mimePart.MediaType.StartsWith("message/", StringComparison.OrdinalIgnoreCase))
        {
            mimePart.ContentTransferEncoding = ContentTransferEncoding.Base64;
        }

        // Stores the Graph attachment id under the same header name as
        // FromMSGraphMailConversion.AttachmentIdHeaderKey.
        mimePart.Headers["X-Attachment-Id"] = attachment.Id;
        size = attachment.Size ?? 0;
    }

    /// <inheritdoc />
    public MailHeaderDictionary Headers => mimePart.Headers;

    /// <inheritdoc />
    public Stream HeaderStream => mimePart.HeaderStream;

    /// <inheritdoc />
    public Stream ContentStream => Stream.Null;

    /// <inheritdoc />
    public Stream EncodedStream => Stream.Null;

    /// <inheritdoc />
    public IList<IMimePart> Subparts => mimePart.Subparts;

    /// <inheritdoc />
    ContentType IMimePart.ContentType => mimePart.ContentType;

    /// <inheritdoc />
    public string? ContentId => mimePart.ContentId;

    /// <inheritdoc />
    public string? ContentDescription => mimePart.ContentDescription;

    /// <inheritdoc />
    public ContentTransferEncoding ContentTransferEncoding => mimePart.ContentTransferEncoding;

    /// <inheritdoc />
    public string? ContentMD5 => mimePart.ContentMD5;

    /// <inheritdoc />
    public ContentDisposition? ContentDisposition => mimePart.ContentDisposition;

    /// <inheritdoc />
    public IList<string> ContentLanguage => mimePart.ContentLanguage;

    /// <inheritdoc />
    public string? ContentLocation => mimePart.ContentLocation;

    /// <inheritdoc />
    public long ContentLength =>
        ContentTransferEncoding == ContentTransferEncoding.Base64
            ? ((size * 4L) / 3L) + ((size / 57L) * 2L)
            : size;

    /// <inheritdoc />
    public bool IsHeaderDownloaded => true;

    /// <inheritdoc />
    public bool IsContentDownloaded => false;

    /// <inheritdoc />
    public object? SynchronizationKey
    {
        // There is never a synchronization key, and assigning one throws.
        get => null;
        set => throw new NotImplementedException();
    }
}
