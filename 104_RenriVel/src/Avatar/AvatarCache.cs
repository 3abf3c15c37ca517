using System.Collections.Generic;
using System.Drawing;

namespace RenriVel.Avatar
{
	/// <summary>
	/// Avatar images already loaded from the cache files, by address, so they are decoded once.
	/// Entries are dropped after a while so changed files are read again.
	/// </summary>
	internal class AvatarCache
	{
		private static readonly TimeSpan EntryLifetime = TimeSpan.FromMinutes(30);

		private readonly IDateTimeService dateTimeService;
		private readonly Dictionary<string, (DateTime Stored, Image Image)> images = new(StringComparer.OrdinalIgnoreCase);

		public AvatarCache(IDateTimeService dateTimeService)
		{
			this.dateTimeService = dateTimeService;
		}

		public bool TryGetImage(string email, out Image? image)
		{
			lock (this.images)
			{
				if (this.images.TryGetValue(email, out var entry) && this.dateTimeService.UtcNow - entry.Stored < EntryLifetime)
				{
					image = entry.Image;
					return true;
				}
			}

			image = null;
			return false;
		}

		public void StoreImage(string email, Image image)
		{
			lock (this.images)
				this.images[email] = (this.dateTimeService.UtcNow, image);
		}

		/// <summary>
		/// The image of an update, stored for each of its addresses.
		/// </summary>
		public Image? GetImage(AvatarUpdatedEventArgs e)
		{
			Image image;
			try
			{
				using var stream = e.GetImage();
				image = Image.FromStream(stream);
			}
			catch (Exception ex) when (ex is IOException || ex is ArgumentException)
			{
				return null;
			}

			foreach (var email in e.Emails)
				this.StoreImage(email, image);
			return image;
		}

		/// <summary>
		/// Forgets every loaded image (avatar lookup was switched off).
		/// </summary>
		public void ClearCompletely()
		{
			lock (this.images)
				this.images.Clear();
		}
	}

	/// <summary>
	/// The answer of <see cref="DesktopAvatarManager.TryFindAvatarMaybeAsync"/>: the image known now,
	/// and whether an update may follow through <see cref="AvatarManager.AvatarUpdated"/>.
	/// </summary>
	internal struct LookupResult
	{
		public static readonly LookupResult Empty = new LookupResult();

		public Image? Image { get; set; }

		public bool DownloadInProgress { get; set; }
	}
}
