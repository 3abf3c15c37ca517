// Appends an image as the value of an HTML src attribute: a data URL ("data:image/png;base64,...") of the image's bytes,
// as the HTML editor and the image rewriter embed local images into a message.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace RenriVel.HtmlOperations
{
	public static class StringBuilderImageExtensions
	{
		/// <summary>The image file's bytes, typed by the file's name (image/png for a name the system does not know).</summary>
		public static StringBuilder GetBase64EncodedImageSource(this StringBuilder builder, Stream stream, string filePath)
		{
			string mimeType = System.Web.MimeMapping.GetMimeMapping(filePath ?? string.Empty);
			if (!mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
				mimeType = "image/png";

			return AppendDataUrl(builder, mimeType, stream);
		}

		/// <summary>
		/// The image in the format it was read in (JPEG, GIF, PNG, BMP), else as PNG; <paramref name="length"/> is the size
		/// of the file it was read from, the expected size of its bytes.
		/// </summary>
		public static StringBuilder GetBase64EncodedImageSource(this StringBuilder builder, Image image, long length)
		{
			ImageFormat format = image.RawFormat;
			string mimeType;
			if (format.Equals(ImageFormat.Jpeg))
				mimeType = "image/jpeg";
			else if (format.Equals(ImageFormat.Gif))
				mimeType = "image/gif";
			else if (format.Equals(ImageFormat.Bmp))
				mimeType = "image/bmp";
			else
			{
				format = ImageFormat.Png;
				mimeType = "image/png";
			}

			using var stream = new MemoryStream((int)Math.Min(Math.Max(length, 0), int.MaxValue));
			image.Save(stream, format);
			stream.Position = 0;
			return AppendDataUrl(builder, mimeType, stream);
		}

		/// <summary>Appends the image typed by the file's name; false (nothing written) when the name is no known image type.</summary>
		public static bool TryWriteBase64EncodedImageStreamBasedOnExtension(this StringBuilder builder, Stream stream, string fileName)
		{
			string mimeType = System.Web.MimeMapping.GetMimeMapping(fileName ?? string.Empty);
			if (!mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
				return false;

			AppendDataUrl(builder, mimeType, stream);
			return true;
		}

		/// <summary>Appends the image typed by its first bytes (PNG, JPEG, GIF, BMP); false (nothing written) for any other header.</summary>
		public static bool TryWriteBase64EncodedImageStreamBasedOnFileHeader(this StringBuilder builder, Stream stream)
		{
			using var buffer = new MemoryStream();
			stream.CopyTo(buffer);
			byte[] b = buffer.GetBuffer();
			long n = buffer.Length;
			string mimeType =
				n >= 4 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' ? "image/png" :
				n >= 3 && b[0] == 0xFF && b[1] == 0xD8 && b[2] == 0xFF ? "image/jpeg" :
				n >= 4 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F' && b[3] == '8' ? "image/gif" :
				n >= 2 && b[0] == 'B' && b[1] == 'M' ? "image/bmp" : null;
			if (stream.CanSeek)
				stream.Position = 0;
			if (mimeType == null)
				return false;

			buffer.Position = 0;
			AppendDataUrl(builder, mimeType, buffer);
			return true;
		}

		public static StringBuilder GetBase64EncodedSvgSource(this StringBuilder builder, Stream stream) =>
			AppendDataUrl(builder, "image/svg+xml", stream);

		public static StringBuilder GetBase64EncodedWebpSource(this StringBuilder builder, Stream stream) =>
			AppendDataUrl(builder, "image/webp", stream);

		/// <summary>Appends the image's bytes as PNG, base64-encoded; the caller writes the data URL prefix.</summary>
		public static void SaveAsBase64(this Image image, StringBuilder builder)
		{
			using var stream = new MemoryStream();
			image.Save(stream, ImageFormat.Png);
			builder.Append(Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length));
		}

		private static StringBuilder AppendDataUrl(StringBuilder builder, string mimeType, Stream stream)
		{
			using var buffer = new MemoryStream();
			stream.CopyTo(buffer);
			return builder.Append("data:").Append(mimeType).Append(";base64,").Append(Convert.ToBase64String(buffer.GetBuffer(), 0, (int)buffer.Length));
		}
	}
}
