using System.Drawing;
using RenriVel.Streams;

namespace RenriVel.Avatar.Favicon;

class DownloadedFavicon
{
	public required int AvatarSize { get; init; }
	
	public required int MinAvatarSize { get; init; }
	
	public ScatteredMemoryStream? ImageStream { get; private set; }
	
	public ImageInfo ImageInfo { get; private set; }
	
	
	public FaviconLocation Location { get; private set; }

	/// <summary>
	/// Decides from an ICO directory entry alone, before download, whether it could beat the
	/// current pick; only the width is compared.
	/// </summary>
	public bool ShouldDownloadIco(FaviconLocation location, int bmpHeader_Width, int bmpHeader_Height,
		ushort bmpHeader_Bpp, uint bmpHeader_CompressionMethod, uint bmpHeader_RawDataSize, uint bmpHeader_PaletteColorsCount)
	{
		lock (this)
		{
			if (this.ImageStream is null)
			{
				return true;
			}

			// An extracted link on another host replaces a guessed location even when its image is
			// smaller.
			if ((this.Location.Strategy == Strategy.Guess) && (location.Strategy == Strategy.Extract) && !this.Location.Url.Host.Equals(location.Url.Host, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			if (bmpHeader_Width > this.ImageInfo.OriginalSize.Width)
			{
				if (this.ImageInfo.OriginalSize.Width < this.AvatarSize)
				{
					return true;
				}

				if ((this.ImageInfo.OriginalSize.Width == this.AvatarSize) && (this.ImageInfo.OriginalSize.Height == this.AvatarSize))
				{
					return false;
				}

				// accept image if the candidate is larger and closer to expected avatar size
				var diff = this.ImageInfo.MaxOriginalSize - this.AvatarSize;
				// Both sides are measured against AvatarSize, e.g. AvatarSize 64, current 128
				// (diff 64), candidate 96 (32): taken.
				if (bmpHeader_Width - this.AvatarSize < diff)
				{
					return true;
				}
			}
			else if (this.Location.Source == "og:image")
			{
				return true;
			}

			return false;
		}
	}
	
	public bool ShouldTranscodeImage(FaviconLocation location, in ImageInfo info)
	{
		lock (this)
		{
			if (this.ImageStream is null)
			{
				return true;
			}

			if (Accept(location, in info))
			{
				return true;
			}
			
			return false;
		}
	}

	public bool ShouldDownloadImage(FaviconLocation location)
	{
		lock (this)
		{
			if (this.ImageStream is null)
			{
				return true;
			}
			
			if (this.ImageInfo.Square)
			{
				if (this.ImageInfo.Size.Width > 16 && location.Source == "og:image")
				{
					// og:image.. but with low resolution.. it's a thumbnail..
					return false;
				}
			}
			
			if (location.Sizes is not null)
			{
				if (this.ImageInfo.MaxOriginalSize < this.AvatarSize)
				{
					if (location.Sizes.Count is 0)
					{
						// Only an image link is provided, no metadata is available to evaluate image.
						// We can download it and check the real size of the image.
						return true;
					}
					// Only a declared square size at least as large as the current image is worth
					// fetching.
					if (location.Sizes.Count > 0 && location.Sizes.Any(s => s.Width == s.Height && s.Width >= this.ImageInfo.MaxOriginalSize))
					{
						return true;
					}
					
					return false;
				}
				
				var diff = this.ImageInfo.MaxOriginalSize - this.AvatarSize;
				// The current pick is kept when its overshoot is no larger than the score of the
				// declared sizes.
				var sizeScore = location.GetSizesScore(this.AvatarSize);

				if (diff <= sizeScore)
				{
					// we already have better candidate
					return false;
				}
			}

			return true;
		}
	}

	/// <summary>
	/// Check and store happen under one lock, so concurrent downloads cannot both replace the
	/// current pick.
	/// </summary>
	public bool TrySet(FaviconLocation location, ScatteredMemoryStream sms, in ImageInfo info)
	{
		lock (this)
		{
			if (Accept(location, in info))
			{
				this.Location = location;
				this.ImageStream = sms;
				this.ImageInfo = info;
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Callers hold the lock; the first candidate is always taken, later ones only when they rank
	/// higher.
	/// </summary>
	private bool Accept(FaviconLocation location, in ImageInfo info)
	{
		if (this.ImageStream is null)
		{
			return true;
		}

		// An all-default info means no size could be read, so it never replaces a stored image.
		if (info.Equals(default(ImageInfo)))
		{
			return false;
		}

		if (info.OriginalSize.Width < 16 || info.OriginalSize.Height < 16)
		{
			// BMP / ICO file sizes supports up to 256x256, but less than 16x16 are probably not that useful.
			return false;
		}

		if (this.Location.Strategy == Strategy.Guess && location.Strategy == Strategy.Extract)
		{
			// remote host favicon location can be valid, so we should also accept host local once.
			if (!this.Location.Url.Host.Equals(location.Url.Host, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}

		// An image exactly AvatarSize square is refused; only the host rule above can take one.
		if (info.OriginalSize.Width == this.AvatarSize)
		{
			if (info.OriginalSize.Height == this.AvatarSize)
			{
				return false;
			}
		}
		
		if (info.OriginalSize.Width > this.ImageInfo.OriginalSize.Width)
		{
			if (this.ImageInfo.OriginalSize.Width < AvatarSize)
			{
				if (this.ImageInfo.MaxOriginalSize <= 16 && info.MaxOriginalSize > 16 && location.Source != "og:image")
				{
					return true;
				}
				if (this.ImageInfo.OriginalSize.Width < AvatarSize && location.Source != "og:image")
				{
					return true;
				}
				if (info.Square)
				{
					if (!this.ImageInfo.Square)
					{
						// we prefer square images over rectangular ones, since we will show them as square
						return true;
					}
				}
			}
			else
			{
				// The current pick already meets AvatarSize, so a wider image wins only by being
				// closer, e.g. AvatarSize 64, 256 against 128: 192 is not below 64, refused.
				var diff = this.ImageInfo.MaxOriginalSize - this.AvatarSize;
				var newDiff = info.MaxOriginalSize - this.AvatarSize;
				if (newDiff < diff)
				{
					return true;
				}
			}
		}
		else if (info.OriginalSize == this.ImageInfo.OriginalSize)
		{
			// Prefer extracted ones
			if (this.Location?.Strategy == Strategy.Guess && location.Strategy == Strategy.Extract)
			{
				return true;
			}

			// Type is matched by exact, case-sensitive name.
			if (info.Type == "Png")
			{
				if (this.ImageInfo.Type != "Png")
				{
					// we prefer png images over ico ones
					return true;
				}
			}
		}
		else if (this.Location.Source == "og:image")
		{
			// Prefer larger sources over thumbnails
			return true;
		}

		return false;
	}
}
