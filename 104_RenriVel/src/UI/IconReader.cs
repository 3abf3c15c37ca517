using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace RenriVel.UI
{
	/// <summary>
	/// Reads the icon the system shell shows for a file (by its name or extension; the file need not
	/// exist). Where there is no Windows shell, a generic application icon stands in.
	/// </summary>
	public static class IconReader
	{
		public enum IconSize
		{
			/// <summary>16 x 16 pixels.</summary>
			Small,
			/// <summary>32 x 32 pixels.</summary>
			Large,
			/// <summary>48 x 48 pixels.</summary>
			ExtraLarge,
			/// <summary>256 x 256 pixels.</summary>
			Jumbo
		}

		private const uint SHGFI_ICON = 0x000000100;
		private const uint SHGFI_LARGEICON = 0x000000000;
		private const uint SHGFI_SMALLICON = 0x000000001;
		private const uint SHGFI_LINKOVERLAY = 0x000008000;
		private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;
		private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool DestroyIcon(IntPtr hIcon);

		/// <summary>
		/// The pixel size of an <see cref="IconSize"/>.
		/// </summary>
		internal static Size GetPixelSize(IconSize size)
		{
			switch (size)
			{
				case IconSize.Small:
					return new Size(16, 16);
				case IconSize.ExtraLarge:
					return new Size(48, 48);
				case IconSize.Jumbo:
					return new Size(256, 256);
				default:
					return new Size(32, 32);
			}
		}

		/// <summary>
		/// The icon of a file named <paramref name="name"/> (a path, a file name or an extension such as
		/// ".pdf"), as a bitmap of the given size; <paramref name="linkOverlay"/> adds the shortcut arrow.
		/// </summary>
		public static Image GetFileIcon(string name, IconSize size, bool linkOverlay)
		{
			Size pixelSize = GetPixelSize(size);
			using (Icon icon = readShellIcon(name, size, linkOverlay) ?? (Icon)SystemIcons.Application.Clone())
			{
				using (Icon sized = new Icon(icon, pixelSize))
				{
					Bitmap bitmap = sized.ToBitmap();
					if (bitmap.Size == pixelSize)
						return bitmap;

					// The shell gives at most the large size; bigger sizes are drawn scaled up.
					var scaled = new Bitmap(pixelSize.Width, pixelSize.Height);
					using (Graphics g = Graphics.FromImage(scaled))
					{
						g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
						g.DrawImage(bitmap, new Rectangle(Point.Empty, pixelSize));
					}
					bitmap.Dispose();
					return scaled;
				}
			}
		}

		private static Icon? readShellIcon(string name, IconSize size, bool linkOverlay)
		{
			// With USEFILEATTRIBUTES the shell answers from the name alone, so a bare extension
			// gets a file name to go with it.
			string path = string.IsNullOrEmpty(name) ? "file" : name;
			if (path.StartsWith(".", StringComparison.Ordinal) && Path.GetFileName(path) == path)
				path = "file" + path;

			uint flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES;
			flags |= size == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON;
			if (linkOverlay)
				flags |= SHGFI_LINKOVERLAY;

			var info = new SHFILEINFO();
			try
			{
				SHGetFileInfo(path, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), flags);
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				return null;
			}

			if (info.hIcon == IntPtr.Zero)
				return null;

			try
			{
				return (Icon)Icon.FromHandle(info.hIcon).Clone();
			}
			finally
			{
				DestroyIcon(info.hIcon);
			}
		}
	}
}
