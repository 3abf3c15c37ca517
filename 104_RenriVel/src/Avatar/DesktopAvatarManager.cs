using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.Versioning;
using RenriVel.Contact;

namespace RenriVel.Avatar
{
	/// <summary>
	/// Manages the lookup and caching of avatars
	/// </summary>
	[SupportedOSPlatform("windows")]
	internal class DesktopAvatarManager : AvatarManager
	{
		/// <summary>
		/// Creates a new instance of <see cref="DesktopAvatarManager"/>
		/// </summary>
		/// <param name="avatarSize">The size of the avatars to find</param>
		/// <param name="initiallyOnline">Whether the user is online at the moment. If not, will not try to download avatars</param>
		/// <param name="avatarLookupInitiallyEnabled">Whether avatar lookup should be enabled by default</param>
		/// <param name="databaseLocation">The location of the database that will be used. Used to compute the avatar cache location</param>
		/// <param name="cacheLocation">Location where avatars will be cached</param>
		/// <param name="userAgentProductPart">The user agent to use for requests (product part only, not the version)</param>
		/// <param name="settings">The client settings</param>
		/// <param name="optionalLogger">An optional logger to use</param>
		/// <param name="mobilePlatform">Whether this is running on a mobile platform</param>
		public DesktopAvatarManager(int avatarSize, bool initiallyOnline, bool avatarLookupInitiallyEnabled, string databaseLocation, string cacheLocation, string userAgentProductPart, Settings.Settings settings, TextWriter? optionalLogger = null, bool mobilePlatform = false)
			: base(avatarSize, initiallyOnline, GetAvatarCacheLocation(cacheLocation, databaseLocation), userAgentProductPart, settings, optionalLogger)
		{
			this.cache = new AvatarCache(DateTimeServiceFactory.CreateFromSystem());
		}

		private static string GetAvatarCacheLocation(string cacheLocation, string databaseLocation)
		{
			// Each database gets its own cache folder, named from an MD5 hash of its location, so
			// two databases never share cached avatars.
			return Path.Combine(cacheLocation, $"Avatar Cache.{Utils.Utils.HashMD5(databaseLocation, true)}");
		}

		private AvatarCache cache;

		/// <inheritdoc/>
		protected override IEnumerable<IAvatarProvider> InitializeProviders(int avatarSize, TextWriter? optionalLogger)
		{
			// The limit passed here is 1.5 times the avatar size, so 64 gives 96.
			yield return new GravatarProvider(ImageHandler.Instance, this.HttpClient, avatarSize, (int)(avatarSize * 1.5), optionalLogger);
			yield return new BimiProvider(DesktopSvgRenderer.Instance, this.HttpClient, avatarSize, (int)(avatarSize * 1.5), optionalLogger);
			yield return new FaviconProvider(ImageHandler.Instance, DesktopSvgRenderer.Instance, this.HttpClient, avatarSize, 16, (int)(avatarSize * 1.5), optionalLogger);
		}

		/// <inheritdoc/>
		protected override void OnAvatarLookupEnabledChanged(bool enable)
		{
			if (!enable)
				this.cache.ClearCompletely();
		}

		/// <summary>
		/// Attempts to get an image for a <paramref name="email"/>. Returns an empty result if the image
		/// is not available immediately.
		/// </summary>
		/// <param name="email">The email address whose avatar to find</param>
		/// <param name="forAccount">Whether this avatar is for an account, not a sender</param>
		public LookupResult TryFindAvatarMaybeAsync(string email, bool forAccount = false)
		{
			if (string.IsNullOrWhiteSpace(email))
				return LookupResult.Empty;

			Task result = this.FindAvatarAsync(email, localOnly: false, forAccount);

			// The lookup has been started. Until it completes, the caller is told a download is in
			// progress and should expect an update.
			if (!result.IsCompleted)
				return new LookupResult { DownloadInProgress = true };

			try
			{
				if (!this.avatarLookupEnabled)
					return LookupResult.Empty;

				// Search in cached images
				this.TryGetImmediatelyAvailableImage(email, forAccount, out Image? image, out bool expired);

				if (!this.UserOnline)
				{
					// Don't expect any updates if user isn't online
					return new LookupResult { Image = image, DownloadInProgress = false };
				}
				else
				{
					// Expect to update if a request is still active or if the image has expired
					return new LookupResult { Image = image /* may be null */, DownloadInProgress = expired };
				}
			}
			catch (Exception ex)
			{
				// The address is attached to the exception, and the bare rethrow keeps the stack
				// trace.
				ex.Data["AvatarLookupEmailAddress"] = email;
				throw;
			}
		}

		private bool TryGetImmediatelyAvailableImage(string email, bool forAccount, [NotNullWhen(true)] out Image? image, out bool expired)
		{
			// The lock keeps the path check, file load and cache store together, so a second
			// caller finds the stored image instead of loading the file again.
			lock (this.cache)
			{
				if (!this.TryFindCachedAvatar(contact: null, email, forAccount, out string? avatarPath, out expired) || avatarPath == null)
				{
					image = null;
					return false;
				}

				if (this.cache.TryGetImage(email, out image))
					return true;

				try
				{
					// Try to create the image...
					image = Image.FromFile(avatarPath);
					this.cache.StoreImage(email, image); // Cache for next time
					return true;
				}
				catch
				{
					// The image doesn't seem to exist... Expired and try later
				}
			}

			image = null;
			return false;
		}

		/// <summary>
		/// Gets the image for an avatar lookup result
		/// </summary>
		/// <returns>The avatar for the <paramref name="e"/> result</returns>
		public Image? GetImage(AvatarUpdatedEventArgs e)
		{
			return this.cache.GetImage(e);
		}

		/// <inheritdoc/>
		protected override bool TryFindDeviceAvatar(IContact? contact, string email, bool forAccount, [NotNullWhen(true)] out string? avatarPath)
		{
			// There are no supported platforms that we're running on that have device avatar contacts
			avatarPath = null;
			return false;
		}

		/// <inheritdoc/>
		protected override bool TryResizeAndSaveBitmap(Stream imageStream, Func<FileStream> getFileStream)
		{
			try
			{
				// A PNG that is already square to within one pixel and at most 1.5 times the
				// avatar size is saved again without scaling. With avatarSize 64, a 96x95 PNG is
				// kept as is.
				if (Utils.Utils.IsPng(imageStream, out int width, out int height) && Math.Abs(width - height) <= 1 && width <= this.avatarSize * 1.5)
				{
					// Don't resize
					using Image image = Image.FromStream(imageStream);
					using FileStream pngFileStream = getFileStream();
					image.Save(pngFileStream, ImageHandler.pngEncoder, null);
					return true;
				}

				using Image image2 = Image.FromStream(imageStream);

				// The crop takes the largest centred square. A 300x200 image gives hw = 200 and x
				// = 50.
				int x = 0, y = 0, hw = image2.Width;

				if (image2.Width < image2.Height)
				{
					hw = image2.Width;
					y = (image2.Height - image2.Width) / 2;
				}
				else if (image2.Height < image2.Width)
				{
					hw = image2.Height;
					x = (image2.Width - image2.Height) / 2;
				}

				// Images are only scaled down, never up. A 40-pixel crop with avatarSize 64 stays
				// 40x40.
				int ws = Math.Min(avatarSize, hw);

				using Image result = new Bitmap(ws, ws, PixelFormat.Format32bppArgb);
				using Graphics graphics = Graphics.FromImage(result);

				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.DrawImage(image2, new Rectangle(0, 0, ws, ws), new Rectangle(x, y, hw, hw), GraphicsUnit.Pixel);

				using FileStream fileStream = getFileStream();
				result.Save(fileStream, ImageHandler.pngEncoder, null);
				return true;
			}
			catch
			{
				// Any decode or save failure is reported as false rather than thrown.
				return false;
			}
		}
	}
}
