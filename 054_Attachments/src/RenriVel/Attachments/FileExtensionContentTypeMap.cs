using System;
using MimeKit;

namespace RenriVel.Attachments;

/// <summary>
/// Maps file names to MIME content types and content types to file extensions, through MimeKit's
/// table of known types.
/// </summary>
public static class FileExtensionContentTypeMap
{
    private const string OctetStream = "application/octet-stream";

    /// <summary>
    /// The content type for the file name's extension; application/octet-stream when it is not known.
    /// </summary>
    public static string MapFileNameToContentType(string fileName) => MimeTypes.GetMimeType(fileName);

    /// <summary>
    /// Gets the content type for the file name's extension; false when the extension is not known.
    /// </summary>
    public static bool TryMapFileNameToContentType(string fileName, out string contentType)
    {
        contentType = MimeTypes.GetMimeType(fileName);
        return !string.Equals(contentType, OctetStream, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The usual extension (with its leading dot) for the content type, or an empty string when
    /// none is known.
    /// </summary>
    public static string MapContentTypeToExtension(string contentType)
        => MimeTypes.TryGetExtension(contentType, out var extension) ? extension : string.Empty;
}
