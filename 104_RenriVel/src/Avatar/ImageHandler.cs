using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace RenriVel.Avatar
{
	/// <summary>
	/// Reads avatar candidates with System.Drawing, and holds the PNG encoder the cache files are
	/// written with.
	/// </summary>
	internal class ImageHandler : IAvatarImageHandler
	{
		public static readonly ImageHandler Instance = new ImageHandler();

		public static readonly ImageCodecInfo pngEncoder = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Png.Guid);

		public bool TryGetImageInfo(Stream stream, out ImageInfo info)
		{
			try
			{
				stream.Position = 0;
				using var image = Image.FromStream(stream, false, false);
				// ImageFormat names the known formats ("Png", "Icon", "Jpeg"...).
				info = new ImageInfo(image.RawFormat.ToString(), image.Width, image.Height);
				return true;
			}
			catch (ArgumentException)
			{
				info = default;
				return false;
			}
			finally
			{
				stream.Position = 0;
			}
		}
	}

	/// <summary>
	/// Renders SVG logos and icons with the Svg library onto a System.Drawing bitmap.
	/// </summary>
	internal class DesktopSvgRenderer : ISvgRenderer
	{
		public static readonly DesktopSvgRenderer Instance = new DesktopSvgRenderer();

		public Stream? RenderPng(Stream svg, int size)
		{
			try
			{
				var document = global::Svg.SvgDocument.Open<global::Svg.SvgDocument>(svg);
				using var bitmap = document.Draw(size, size);
				var png = new MemoryStream();
				bitmap.Save(png, ImageFormat.Png);
				png.Position = 0;
				return png;
			}
			catch (Exception ex) when (ex is System.Xml.XmlException || ex is ArgumentException || ex is InvalidOperationException)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// The clock, so that time-dependent caches can be given another one.
	/// </summary>
	internal interface IDateTimeService
	{
		DateTime UtcNow { get; }
	}

	internal static class DateTimeServiceFactory
	{
		public static IDateTimeService CreateFromSystem() => new SystemDateTimeService();

		private sealed class SystemDateTimeService : IDateTimeService
		{
			public DateTime UtcNow => DateTime.UtcNow;
		}
	}
}
