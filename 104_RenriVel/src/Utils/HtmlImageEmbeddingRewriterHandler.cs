/*
 * Supplies the message lookup, MIME-type mapping and two image hooks for the base embedding
 * rewriter, which decides when each is called. OnImg turns an emoticon or sticker image reference
 * into a new PNG MIME part, and OnNewAttachment can shrink an attached image to a requested size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using RenriVel.Common.UI;
using RenriVel.Emoticons.Emoticons;
using RenriVel.Emoticons.Stickers;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Streams;
using RenriVel.Utils.Threading;
using InternetProtocol;
using IMailInfo = RenriVel.Mail.IMailInfo;

namespace RenriVel.Utils
{
    public sealed class HtmlImageEmbeddingRewriterHandler : BaseHtmlImageEmbeddingRewriterHandler
	{
        protected override string DummyComposePrefix => "msg://dummy_compose/";

        public HtmlImageEmbeddingRewriterHandler(bool resizeImages, MailView originalMailView, ICollection<IMimePart> embeddedParts) : base(resizeImages, originalMailView, embeddedParts)
        {
        }

        protected override IMailInfo GetMessageInfo(string messageId) => MsgProtocol.GetMessageInfo(messageId);

        protected override string MimeTypeFromFilename(string filename) => Utils.MimeTypeFromFilename(filename);

        protected override MimePart OnImg(ReadOnlySpan<char> imageSourceSpan, System.Drawing.Size newImageSize)
        {
            // Only the text after the first six characters is compared with the two prefixes, so
            // the span must hold at least six characters. Any other image returns null.
            if (imageSourceSpan[6..].StartsWith(EmoticonManager.EMOTICON_PREFIX) || imageSourceSpan[6..].StartsWith(StickersManager.STICKER_PREFIX))
            {
                // image resource - emoticon or sticker
                string imageKey = ImageProtocol.GetKeyFromUrl(imageSourceSpan, true);
                Size preferredSize = ImageProtocol.GetSizeFromUrl(imageSourceSpan);

                // A URL without a size falls back to 16x16 for picking a variant from the image
                // list.
                if (preferredSize.IsEmpty)
                {
                    preferredSize = new Size(16, 16);
                }
                Image image = null;
                // The image list's variant for the preferred size is tried first. If there is no
                // list or no suitable variant, the single image for the key is used.
                RenriVel.Common.UI.ImageList.ImageList imageList = ImageProtocol.GetImageList(imageKey);
                if (imageList != null)
                {
                    image = imageList.GetSuitableImageForSize(preferredSize, false);
                }
                if (image == null)
                {
                    image = ImageProtocol.GetImage(imageKey);
                }
                if (image != null)
                {
                    var ss = new ScatteredMemoryStream();
                    // The image is encoded as PNG whatever its source, which is why the media type
                    // is fixed.
                    image.Save(ss, ImageFormat.Png);

                    // Each call draws a new content id, so the same emoticon used twice gives two
                    // parts.
                    return new MimePart(ss)
                    {
                        MediaType = "image/png",
                        ContentId = MessageId.GenerateNewId(),
                        Name = imageKey
                    };
                }
            }

            return null;
        }

        protected override MimePart OnNewAttachment(MimePart newAttachment, System.Drawing.Size newImageSize)
        {
            Image newImage = null;
            Size oldSize = Size.Empty;
            if (resizeImages)
            {
                // Decoding errors are swallowed, which leaves newImage null and the attachment
                // unchanged.
                try
                {
                    newImage = Image.FromStream(newAttachment.ContentStream);
                    oldSize = CommonPaintUtils.GetImageSizeWithExifRotation(newImage);
                }
                catch { }

                // The image is shrunk only when both dimensions exceed the target and the part is
                // not a GIF. A 4000x3000 image with a 1600x1200 target is resized, but at
                // 4000x1000 the height check fails and the original is kept.
                if (newImage != null && newImageSize.Width > 0 && newImageSize.Height > 0
                    && oldSize.Width > newImageSize.Width && oldSize.Height > newImageSize.Height
                    && newAttachment.MediaType != "image/gif")
                {
                    MimePart newMimePart = newAttachment;

                    Bitmap resizedImage = null;
                    try
                    {
                        resizedImage = CommonPaintUtils.ResizeImage(newImage, newImageSize);
                        ScatteredMemoryStream stream = new ScatteredMemoryStream();
                        ((Image)resizedImage).Save(stream, newImage.RawFormat);
                        stream.Seek(0L, System.IO.SeekOrigin.Begin);
                        // The content id is copied, so references to the old part still match.
                        newAttachment = new MimePart(stream)
                        {
                            MediaType = newMimePart.MediaType,
                            Name = newMimePart.Name,
                            ContentId = newMimePart.ContentId
                        };
                    }
                    catch { }
                    finally
                    {
                        resizedImage?.Dispose();
                    }
                }
            }
            // The decoded image is released on every path.
            newImage?.Dispose();
            return newAttachment;
        }
	}
}
