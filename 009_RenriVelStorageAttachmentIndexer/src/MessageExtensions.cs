/*
 * Reads the first body part that matches one of the preferred MIME types and decodes it with the
 * part's declared charset.
 */
using System.IO;
using RenriVel.Mail;

namespace RenriVel.Storage.AttachmentIndexer;

internal static class MessageExtensions
{
    public static string? ReadContent(this IMimePart mimePart, string[] preferredTypes, out string? mediaType)
    {
        var mailView = new MailView(mimePart);

        // Bodies are the outer loop, so HTML in an earlier body wins over plain text in a later
        // one.
        foreach (var body in mailView.Bodies)
        {
            foreach (var mimeType in preferredTypes)
            {
                var best = body.GetBestRepresentation(new[] { mimeType });
                if (best is not null)
                {
                    mediaType = best.ContentType.MediaType;
                    using var reader = new StreamReader(
                        best.ContentStream,
                        CharsetEncoding.GetEncoding(best.ContentType.CharSet));
                    return reader.ReadToEnd();
                }
            }
        }

        // When nothing matches, the result is null and the media type is empty.
        mediaType = string.Empty;
        return null;
    }
}
