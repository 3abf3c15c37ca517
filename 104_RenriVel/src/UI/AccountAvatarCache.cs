using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Common.UI.ImageList;

namespace RenriVel.UI
{
	/// <summary>
	/// The pictures of the accounts. An account configuration keeps either the number of one of the
	/// built-in avatars (AvatarType 0 and up), an own picture (AvatarType -1 with the picture's bytes
	/// in Avatar) or nothing (the first built-in avatar). Pictures are kept per account and size
	/// until the account's picture is changed.
	/// </summary>
	public static class AccountAvatarCache
	{
		/// <summary>
		/// AvatarType of an account with an own picture.
		/// </summary>
		private const int CustomAvatarType = -1;

		private const int BuiltInAvatarSize = 128;

		private static readonly Color[] builtInAvatarColors =
		{
			Color.FromArgb(0x1E, 0x88, 0xE5), Color.FromArgb(0x43, 0xA0, 0x47), Color.FromArgb(0xE5, 0x39, 0x35),
			Color.FromArgb(0xFB, 0x8C, 0x00), Color.FromArgb(0x8E, 0x24, 0xAA), Color.FromArgb(0x00, 0xAC, 0xC1),
			Color.FromArgb(0x6D, 0x4C, 0x41), Color.FromArgb(0x54, 0x6E, 0x7A)
		};

		private static readonly object sync = new object();
		private static readonly Dictionary<(object Configuration, Size Size), Image> images = new Dictionary<(object, Size), Image>();
		private static List<Image> allAvatars;

		/// <summary>
		/// The built-in avatars, in the order of their AvatarType numbers.
		/// </summary>
		public static IReadOnlyList<Image> AllAvatars
		{
			get
			{
				lock (sync)
				{
					return allAvatars ??= builtInAvatarColors.Select(CreateBuiltInAvatar).ToList();
				}
			}
		}

		public static Image GetAccountImage(IAccount account, Size size)
		{
			object configuration = account?.Configuration;
			return GetImage(configuration, size, GetAvatar(configuration));
		}

		public static Image GetAccountImage(IAccountConfigurationWithAvatar configuration, Size size)
		{
			return GetImage(configuration, size, (configuration?.AvatarType, configuration?.Avatar));
		}

		public static Image GetAccountImage(AccountConfiguration configuration, Size size)
		{
			return GetImage(configuration, size, GetAvatar(configuration));
		}

		/// <summary>
		/// The account's picture in the standard sizes, or null without an account.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList GetAccountImageList(IAccount account)
		{
			if (account == null)
				return null;

			var imageList = new RenriVel.Common.UI.ImageList.ImageList();
			foreach (ImageListSize size in new[] { ImageListSize.Size16x16, ImageListSize.Size32x32, ImageListSize.Size64x64, ImageListSize.Size128x128 })
			{
				ImageListSize s = size;
				imageList.AddImage(() => GetAccountImage(account, new Size((int)s, (int)s)), s);
			}

			return imageList;
		}

		/// <summary>
		/// Gives the account the built-in avatar with the given number.
		/// </summary>
		public static void SetAccountImage(IAccountConfigurationWithAvatar configuration, int avatarType)
		{
			configuration.Avatar = null;
			configuration.AvatarType = avatarType;
			Forget(configuration);
		}

		/// <summary>
		/// Gives the account its own picture.
		/// </summary>
		public static void SetAccountImage(IAccountConfigurationWithAvatar configuration, Image image)
		{
			configuration.Avatar = ToPng(image);
			configuration.AvatarType = CustomAvatarType;
			Forget(configuration);
		}

		/// <summary>
		/// Takes the account's own picture away; it shows the first built-in avatar again.
		/// </summary>
		public static void SetAccountImage(AccountConfiguration configuration)
		{
			configuration.Avatar = null;
			configuration.AvatarType = null;
			Forget(configuration);
		}

		/// <summary>
		/// Gives the account its own picture.
		/// </summary>
		public static void SetAccountImage(AccountConfiguration configuration, Image image)
		{
			configuration.Avatar = ToPng(image);
			configuration.AvatarType = CustomAvatarType;
			Forget(configuration);
		}

		private static (int? AvatarType, byte[] Avatar) GetAvatar(object configuration)
		{
			return configuration switch
			{
				IAccountConfigurationWithAvatar withAvatar => (withAvatar.AvatarType, withAvatar.Avatar),
				AccountConfiguration accountConfiguration => (accountConfiguration.AvatarType, accountConfiguration.Avatar),
				_ => (null, null)
			};
		}

		private static Image GetImage(object configuration, Size size, (int? AvatarType, byte[] Avatar) avatar)
		{
			lock (sync)
			{
				var key = (configuration ?? sync, size);
				if (images.TryGetValue(key, out Image cached))
					return cached;

				Image source = null;
				if (avatar.AvatarType == CustomAvatarType && avatar.Avatar is { Length: > 0 } bytes)
				{
					try
					{
						using var stream = new MemoryStream(bytes);
						using var loaded = Image.FromStream(stream);
						source = new Bitmap(loaded);
					}
					catch (ArgumentException)
					{
						// Stored bytes that are no picture: the default avatar is shown.
					}
				}

				Image result;
				if (source != null)
				{
					result = Resize(source, size);
					source.Dispose();
				}
				else
				{
					var all = allAvatars ??= builtInAvatarColors.Select(CreateBuiltInAvatar).ToList();
					int index = avatar.AvatarType is int type && type >= 0 && type < all.Count ? type : 0;
					result = Resize(all[index], size);
				}

				images[key] = result;
				return result;
			}
		}

		private static void Forget(object configuration)
		{
			lock (sync)
			{
				foreach (var key in images.Keys.Where(k => ReferenceEquals(k.Configuration, configuration)).ToList())
				{
					images.Remove(key);
				}
			}
		}

		private static byte[] ToPng(Image image)
		{
			using var stream = new MemoryStream();
			using (var copy = new Bitmap(image))
			{
				copy.Save(stream, ImageFormat.Png);
			}

			return stream.ToArray();
		}

		private static Image Resize(Image source, Size size)
		{
			var bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
			using (var graphics = Graphics.FromImage(bitmap))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.DrawImage(source, new Rectangle(Point.Empty, bitmap.Size));
			}

			return bitmap;
		}

		private static Image CreateBuiltInAvatar(Color color)
		{
			var bitmap = new Bitmap(BuiltInAvatarSize, BuiltInAvatarSize);
			using (var graphics = Graphics.FromImage(bitmap))
			using (var brush = new SolidBrush(color))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.FillEllipse(brush, 0, 0, BuiltInAvatarSize - 1, BuiltInAvatarSize - 1);
			}

			return bitmap;
		}
	}
}
