/*
 * Shows an image part as JPEG. The display information decodes the part's content with
 * System.Drawing and re-encodes it as JPEG into a memory stream that callers read. Each read of
 * ContentStream decodes the image again.
 */
using System.Drawing;
using System.Drawing.Imaging;
using RenriVel.Mail;
using RenriVel.Streams;
using System.IO;
using RenriVel.Attachments;

namespace RenriVel.UI.Mail;

public partial class TiffImageHandler : IDisplayHandler
{
	private partial class DisplayInformation : IDisplayInformation
	{
		public DisplayInformation(IMimePart part)
		{
			this.part = part;
		}

		public double AlternativeScore => 0.1;

		public string ContentType => "image/jpeg";

		public string MediaType => "image/jpeg";

		public string CharSet => null;

		public Stream ContentStream
		{
			get
			{
				try
				{
					using (Image image = Image.FromStream(this.part.ContentStream))
					{
						ScatteredMemoryStream scatteredMemoryStream = new ScatteredMemoryStream();
						image.Save(scatteredMemoryStream, ImageFormat.Jpeg);
						// Rewinds to the start, because saving leaves the position at the end and
						// a reader would otherwise get no bytes.
						scatteredMemoryStream.Seek(0L, SeekOrigin.Begin);
						return scatteredMemoryStream;
					}
				}
				catch
				{
					// Any failure to decode or encode gives an empty stream rather than an
					// exception.
					return Stream.Null;
				}
			}
		}
	}
}
