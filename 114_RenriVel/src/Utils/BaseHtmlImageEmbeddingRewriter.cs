using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.Utils.Buffers;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace RenriVel.Utils
{
    public abstract class BaseHtmlImageEmbeddingRewriter : HtmlImageRewriter
    {
        /// <summary>
        /// Shared with the caller. Parts added during rewriting are what later cid: references are
        /// matched against, so a repeated content id is added once.
        /// </summary>
        protected readonly ICollection<IMimePart> embeddedParts;
        /// <summary>
        /// Default view for resolving cid: references; a compose-prefixed URL can switch to another
        /// message's view.
        /// </summary>
        protected readonly MailView originalMailView;
        protected readonly bool resizeImages;

        protected abstract string DummyComposePrefix { get; }

        public event EventHandler<EmbeddingErrorEventArgs>? ErrorOccured;
        public event EventHandler<EmbeddedCidEventArgs>? CidFound;

        public BaseHtmlImageEmbeddingRewriter(string html, bool resizeImages, MailView originalMailView, ICollection<IMimePart> embeddedParts) : base(html)
        {
            this.embeddedParts = embeddedParts;
            this.originalMailView = originalMailView;
            this.resizeImages = resizeImages;
        }

        protected abstract IMailInfo? GetMessageInfo(string messageId);
        protected abstract string MimeTypeFromFilename(string filename);

        /// <summary>
        /// Returns true only when a new part was produced, with newUrl set to its cid: reference.
        /// Otherwise newUrl stays the input URL and the HTML is left as is.
        /// </summary>
        protected override bool OnProcessImage(string url, Size size, out string newUrl)
        {
            newUrl = url;
            if (url.StartsWith("cid:"))
            {
                // Raised for every cid: URL, including ones already embedded, with the
                // four-character prefix stripped.
                CidFound?.Invoke(this, new EmbeddedCidEventArgs(url[4..]));
                // Content ids are compared ignoring case under the current culture. A match means
                // the part is already embedded and nothing changes.
                if (embeddedParts.FirstOrDefault(p => p.ContentId != null && url.AsSpan(4).Equals(p.ContentId, StringComparison.CurrentCultureIgnoreCase)) != null)
                    return false;
            }
            IMimePart? newImage = EmbedImage(url, size);
            if (newImage != null)
            {
                newUrl = "cid:" + newImage.ContentId;
                // Adding to the shared collection lets later references to this content id hit the
                // check above.
                embeddedParts.Add(newImage);
                return true;
            }
            return false;
        }

        protected virtual void OnErrorOccured(EmbeddingErrorEventArgs args) =>
            ErrorOccured?.Invoke(this, args);

        private IMimePart? EmbedImage(string imageSource, Size newImageSize)
        {
            ReadOnlySpan<char> imageSourceSpan = imageSource.AsSpan();
            var mailView = originalMailView;
            var composePrefix = DummyComposePrefix;
            // A compose-prefixed URL carries a 36-character message id right after the prefix. The
            // length test keeps the Slice below within the string.
            if (!string.IsNullOrWhiteSpace(composePrefix) && imageSourceSpan.StartsWith(composePrefix) && imageSourceSpan.Length >= composePrefix.Length + 36)
            {
                var messageInfo = GetMessageInfo(imageSourceSpan.Slice(composePrefix.Length, 36).ToString());
                // If no message is found, the original view stays in use.
                if (messageInfo != null)
                    mailView = messageInfo.View;

                imageSourceSpan = imageSourceSpan[42..];
                // A leading slash before cid: is dropped so the cid: branch below can match.
                if (imageSourceSpan.StartsWith("/cid:"))
                    imageSourceSpan = imageSourceSpan[1..];
            }
            MailComposer.MimePart? part = null;
            if (imageSourceSpan.StartsWith("cid:") && mailView != null)
            {
                // Parts already stored in the mail view are returned directly. They skip
                // OnNewAttachment and the encoding and disposition set at the end.
                return mailView.GetMimePartByContentId(imageSourceSpan[4..].ToString());
            }
            else if (imageSourceSpan.StartsWith("img://")) //from word copy/paste
            {
                part = OnImg(imageSourceSpan, newImageSize);
            }
            else if (imageSourceSpan.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                imageSourceSpan.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                //This is handled by low trust level mail storage, do nothing
            }
            else if (imageSourceSpan.StartsWith("data:", StringComparison.OrdinalIgnoreCase) &&
                imageSourceSpan.IndexOf("base64", StringComparison.OrdinalIgnoreCase) > 0)
            {
                //base64 embedded image
                try
                {
                    // Everything after the first comma is the payload. With no comma past position
                    // zero, no part is made.
                    var commaIndex = imageSourceSpan.IndexOf(',');
                    if (commaIndex > 0)
                    {
                        var data = imageSourceSpan[(commaIndex + 1)..];

                        // Each 4 characters of base64 data encode 3 bytes of a stream. Size the initial allocation accordingly.
                        var streamLength = data.Length / 4 * 3 + 3; // An extra 0-2 bytes of padding are expected, which we can just ignore
                        // For example, 8 base64 characters size the stream at 8 / 4 * 3 + 3 = 9
                        // bytes.
                        ScatteredMemoryStream stream = new(streamLength);

                        using ArrayPoolExtensions.RefDisposable<byte> pooledBuffer = ArrayPool<byte>.Shared.RefRent(1024, out byte[] decoded);
                        // 1364 is a multiple of four, so each chunk ends on a base64 quantum
                        // boundary. It decodes to at most 1023 bytes, which fits the 1024-byte
                        // rented buffer.
                        do
                        {
                            // try to decode up 1364 bytes at a time which is ~3 bytes per base64 character, and should decode to 1023 bytes
                            var readBytes = data.Slice(0, Math.Min(data.Length, 1364));
                            data = data[readBytes.Length..];
                            Convert.TryFromBase64Chars(readBytes, decoded, out int bytesWritten);
                            stream.Write(decoded.AsSpan(0, bytesWritten));
                        } while (!data.IsEmpty);

                        // Rewound so the part reads the image from the start.
                        stream.Position = 0;
                        part = new MailComposer.MimePart(stream);
                        // PNG is the fallback when the data URL names no image/ type.
                        part.MediaType = "image/png";
                        if (imageSourceSpan[5..].StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                        {
                            // For data:image/jpeg;base64,... the search from index 11 finds ';' at
                            // 4, so separatorIndex is 15 and the media type becomes image/jpeg.
                            int separatorIndex = imageSourceSpan[11..].IndexOf(';') + 11;
                            if (separatorIndex > 0)
                                part.MediaType = imageSourceSpan.Slice(5, separatorIndex - 5).ToString();
                        }
                        // Drops the six characters of image/, so image/jpeg gives a random file
                        // name ending in .jpeg.
                        string extension = part.MediaType[6..];
                        part.Name = Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + "." + extension;
                        part.ContentId = MessageId.GenerateNewId();
                    }
                }
                catch (Exception) { }
            }
            else
            {
                Uri? uri = null;
                try
                {
                    // A string that is not a valid URI leaves uri null and yields no part.
                    uri = new Uri(imageSource);
                }
                catch { }
                // Only file URIs are read; other schemes yield no part.
                if (uri != null && uri.IsFile)
                {
                    try
                    {
                        string filePath = new Uri(imageSource, UriKind.Absolute).LocalPath;
                        using FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                        part = new MailComposer.MimePart(fileStream); ;
                        // The media type comes from the subclass's mapping of the file path.
                        part.MediaType = MimeTypeFromFilename(filePath);
                        part.ContentId = MessageId.GenerateNewId();
                        part.Name = Path.GetFileName(filePath);
                    }
                    catch (SystemException e)
                    {
                        // Read failures are reported with the original source string instead of
                        // being thrown.
                        OnErrorOccured(new EmbeddingErrorEventArgs(e, imageSource));
                    }
                }
            }
            if (part != null)
            {
                // A subclass may return a different part, given the size taken from the HTML. A
                // null result means nothing is embedded.
                part = OnNewAttachment(part, newImageSize);
                if (part != null)
                {
                    // Every newly built part is sent base64-encoded as an inline attachment.
                    part.ContentTransferEncoding = ContentTransferEncoding.Base64;
                    part.ContentDisposition = new ContentDisposition("inline");
                }
            }
            return part;
        }

        protected virtual MailComposer.MimePart? OnImg(ReadOnlySpan<char> imageSourceSpan, Size newImageSize) => null;

        protected virtual MailComposer.MimePart OnNewAttachment(MailComposer.MimePart newAttachment, Size newImageSize)
        {
            return newAttachment;
        }

        /// <summary>
        /// Carries the exception and the image source string that failed to load.
        /// </summary>
        public class EmbeddingErrorEventArgs : EventArgs
        {
            private readonly Exception exception;
            private readonly string filePath;

            public Exception Exception => exception;
            public string FilePath => filePath;

            public EmbeddingErrorEventArgs(Exception exception, string filePath)
            {
                this.exception = exception;
                this.filePath = filePath;
            }
        }

        public class EmbeddedCidEventArgs : EventArgs
        {
            public string ContentId { get; }
            public EmbeddedCidEventArgs(string cid)
            {
                ContentId = cid;
            }
        }
    }
}
