using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace CG.Core
{
	/// <summary>
	/// Preview pictures of files: an image file scaled to fit the requested size, keeping its
	/// proportions; any other file shows the icon its type is associated with, centred.
	/// </summary>
	public static class ThumbnailUtility
	{
		public static Image Create(string path, int maxWidth, int maxHeight)
		{
			var result = new Bitmap(Math.Max(1, maxWidth), Math.Max(1, maxHeight));
			using (var graphics = Graphics.FromImage(result))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				Image source = tryLoadImage(path);
				if (source != null)
				{
					using (source)
					{
						float scale = Math.Min(1f, Math.Min((float)maxWidth / source.Width, (float)maxHeight / source.Height));
						int width = Math.Max(1, (int)(source.Width * scale));
						int height = Math.Max(1, (int)(source.Height * scale));
						graphics.DrawImage(source, (maxWidth - width) / 2, (maxHeight - height) / 2, width, height);
					}
				}
				else if (File.Exists(path))
				{
					using (Icon icon = Icon.ExtractAssociatedIcon(path))
					{
						if (icon != null)
							graphics.DrawIcon(icon, (maxWidth - icon.Width) / 2, (maxHeight - icon.Height) / 2);
					}
				}
			}

			return result;
		}

		private static Image tryLoadImage(string path)
		{
			try
			{
				// Read through a copy so the file is not held open while the image lives.
				using (var stream = new MemoryStream(File.ReadAllBytes(path)))
				using (var image = Image.FromStream(stream))
					return new Bitmap(image);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
