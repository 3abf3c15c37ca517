using RenriVel.Mail;
using RenriVel.Utils;

using System;
using System.Collections.Generic;

namespace RenriVel.UI.Mail;

/// <summary>
/// Image handler for embedding images into compose HTML templates.
/// </summary>
/// <param name="embeddedParts">Embedded images.</param>
/// <param name="filenameToMimeType">
/// Transform delegate to get mime type from a filename.
/// </param>
public sealed class HtmlTemplateImageEmbeddingRewriterHandler(
    ICollection<IMimePart> embeddedParts,
    Func<string, string> filenameToMimeType)
    : BaseHtmlImageEmbeddingRewriterHandler(false, null, embeddedParts)
{
    /// <summary>
    /// Templates have no compose prefix and no referenced message. Only the MIME type lookup is
    /// supplied, through the caller's delegate.
    /// </summary>
    protected override string DummyComposePrefix => string.Empty;
    protected override IMailInfo? GetMessageInfo(string messageId) => null;
    protected override string MimeTypeFromFilename(string filename) =>
        filenameToMimeType(filename);
}
