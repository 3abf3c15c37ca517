/*
 * Presents a MIME image part as a JPEG by decoding its content with System.Drawing and re-encoding
 * it into an in-memory stream each time ContentStream is read. If decoding or encoding fails,
 * readers get an empty stream instead of an exception.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using RenriVel.Mail;
using RenriVel.Streams;

namespace RenriVel.UI.Mail;

public partial class TiffImageHandler : IDisplayHandler
{
    private class DisplayInformation : IDisplayInformation
    {
        private readonly IMimePart part;

        public DisplayInformation(IMimePart part)
        {
            this.part = part;
        }

        /// <summary>
        /// A low score of 0.1 for this part when it is weighed against alternative parts.
        /// </summary>
        public double AlternativeScore => 0.1;

        public string ContentType => "image/jpeg";

        public string MediaType => "image/jpeg";
        /// <summary>
        /// Always false, because MediaType is fixed to image/jpeg.
        /// </summary>
        public bool IsPlain => MediaType.Equals("text/plain", StringComparison.OrdinalIgnoreCase);

        public string CharSet => null;

        /// <summary>
        /// Each read decodes the part again and returns a new stream that the caller owns.
        /// </summary>
        public Stream ContentStream
        {
            get
            {
                try
                {
                    using (Image image = Image.FromStream(part.ContentStream))
                    {
                        ScatteredMemoryStream stream = new ScatteredMemoryStream();

                        image.Save(stream, ImageFormat.Jpeg);
                        // Rewinds after saving, so readers start at the first byte of the JPEG.
                        stream.Seek(0, SeekOrigin.Begin);

                        return stream;
                    }
                }
                catch
                {
                    // Any failure, such as content that is not an image, yields the empty
                    // Stream.Null.
                    return Stream.Null;
                }
            }
        }
    }
}
