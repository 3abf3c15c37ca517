using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace RenriVel.Utils
{
	/// <summary>
	/// Text building helpers for HTML written by the chat views.
	/// </summary>
	public static class TextHelpers
	{
		/// <summary>
		/// Appends an img element whose source is the image encoded as a data URI in the format.
		/// </summary>
		public static void AppendDataURIImage(StringBuilder sb, Image image, ImageFormat format)
		{
			if (image == null)
			{
				return;
			}
			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, format);
				string mimeType = format.Equals(ImageFormat.Jpeg) ? "image/jpeg" : format.Equals(ImageFormat.Gif) ? "image/gif" : format.Equals(ImageFormat.Bmp) ? "image/bmp" : "image/png";
				sb.Append("<img src=\"data:").Append(mimeType).Append(";base64,").Append(Convert.ToBase64String(stream.ToArray())).Append("\" alt=\"\">");
			}
		}
	}
}
