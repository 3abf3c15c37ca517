using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RenriVel.UI
{
	/// <summary>
	/// Keeps file-type icons (from <see cref="IconReader"/>) once per extension: in the image lists it is
	/// given (e.g. those of a list view, which then show the icons by index), or in a cache of its own
	/// for the sizes it was made for.
	/// </summary>
	public class IconListManager : IDisposable
	{
		private readonly List<(ImageList List, IconReader.IconSize Size)> imageLists = new();
		private readonly IconReader.IconSize[] iconSizes;
		/// <summary>
		/// Index in the image lists per extension; executables and shortcuts have an icon of their own
		/// per file and are kept by full path.
		/// </summary>
		private readonly Dictionary<string, int> indexes = new(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<(string Key, IconReader.IconSize Size), Image> images = new();
		private readonly Dictionary<(string Key, Size Size), Image> scaledImages = new();

		public IconListManager(params IconReader.IconSize[] iconSizes)
		{
			this.iconSizes = iconSizes.Length > 0 ? iconSizes : new[] { IconReader.IconSize.Small };
		}

		public IconListManager(ImageList imageList, IconReader.IconSize iconSize)
			: this(iconSize)
		{
			imageLists.Add((imageList, iconSize));
		}

		public IconListManager(ImageList smallImageList, ImageList largeImageList)
			: this(IconReader.IconSize.Small, IconReader.IconSize.Large)
		{
			imageLists.Add((smallImageList, IconReader.IconSize.Small));
			imageLists.Add((largeImageList, IconReader.IconSize.Large));
		}

		/// <summary>
		/// Adds the icon of an existing file to the image lists, returning its index there.
		/// </summary>
		public int AddFileIcon(string filePath)
		{
			return addIcon(filePath, perFile: isPerFileIcon(filePath) && File.Exists(filePath));
		}

		/// <summary>
		/// Adds the icon for a file of this name, which need not exist (e.g. an attachment), returning its
		/// index in the image lists.
		/// </summary>
		public int AddNonexistingFileIcon(string fileName)
		{
			return addIcon(fileName, perFile: false);
		}

		/// <summary>
		/// The icon for a file name or extension in the first size this manager was made for.
		/// </summary>
		public Image GetFileIcon(string fileNameOrExtension)
		{
			return getImage(keyOf(fileNameOrExtension), fileNameOrExtension, iconSizes[0]);
		}

		/// <summary>
		/// The icon for a file name or extension drawn at <paramref name="size"/>, taken from the
		/// smallest kept size that is not smaller.
		/// </summary>
		public Image GetFileIcon(string fileNameOrExtension, Size size)
		{
			string key = keyOf(fileNameOrExtension);
			if (scaledImages.TryGetValue((key, size), out Image? scaled))
				return scaled;

			// The smallest kept size that covers the request, else the largest kept size.
			IconReader.IconSize? source = null;
			IconReader.IconSize largest = iconSizes[0];
			foreach (IconReader.IconSize candidate in iconSizes)
			{
				Size pixels = IconReader.GetPixelSize(candidate);
				if (pixels.Width > IconReader.GetPixelSize(largest).Width)
					largest = candidate;
				if (pixels.Width >= size.Width && pixels.Height >= size.Height
					&& (source == null || pixels.Width < IconReader.GetPixelSize(source.Value).Width))
					source = candidate;
			}

			Image image = getImage(key, fileNameOrExtension, source ?? largest);
			if (image.Size == size)
				return image;

			var bitmap = new Bitmap(size.Width, size.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				g.DrawImage(image, new Rectangle(Point.Empty, size));
			}
			scaledImages[(key, size)] = bitmap;
			return bitmap;
		}

		/// <summary>
		/// Empties the image lists and the kept icons.
		/// </summary>
		public void ClearLists()
		{
			foreach (var entry in imageLists)
				entry.List.Images.Clear();
			indexes.Clear();
			disposeImages();
		}

		public void Dispose()
		{
			disposeImages();
		}

		private int addIcon(string name, bool perFile)
		{
			string key = perFile ? name : keyOf(name);
			if (indexes.TryGetValue(key, out int index))
				return index;

			index = imageLists.Count > 0 ? imageLists[0].List.Images.Count : indexes.Count;
			foreach (var entry in imageLists)
				entry.List.Images.Add(getImage(key, name, entry.Size));
			indexes[key] = index;
			return index;
		}

		private Image getImage(string key, string name, IconReader.IconSize size)
		{
			if (!images.TryGetValue((key, size), out Image? image))
			{
				image = IconReader.GetFileIcon(name, size, false);
				images[(key, size)] = image;
			}
			return image;
		}

		private static string keyOf(string fileNameOrExtension)
		{
			string extension = Path.GetExtension(fileNameOrExtension);
			return string.IsNullOrEmpty(extension)
				? (fileNameOrExtension.StartsWith(".", StringComparison.Ordinal) ? fileNameOrExtension : string.Empty)
				: extension;
		}

		private static bool isPerFileIcon(string path)
		{
			string extension = Path.GetExtension(path);
			return string.Equals(extension, ".exe", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(extension, ".lnk", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(extension, ".ico", StringComparison.OrdinalIgnoreCase);
		}

		private void disposeImages()
		{
			foreach (Image image in images.Values)
				image.Dispose();
			foreach (Image image in scaledImages.Values)
				image.Dispose();
			images.Clear();
			scaledImages.Clear();
		}
	}
}
