/*
 * Provides the mobile avatar manager: it lists the download providers, reads the in-memory cache,
 * takes photos from the device address book and shrinks oversized images before saving them as
 * PNG; the base class calls these overrides.
 */
using RenriVel.Accounts;
using RenriVel.Mobile.Utils;
using RenriVel.Settings;
using RenriVel.Utils;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Avatar;

public class MobileAvatarManager : AvatarManager
{
    public MobileAvatarManager(int avatarSize, bool initiallyOnline, string cacheLocation, string userAgentProductPart, Settings.Settings settings, TextWriter? optionalLogger = null)
        : base(avatarSize, initiallyOnline, Path.Combine(cacheLocation, "Avatars"), userAgentProductPart, settings, optionalLogger)
    {}

    protected override IEnumerable<IAvatarProvider> InitializeProviders(int avatarSize, TextWriter? optionalLogger)
    {
        // Providers come in order Gravatar, BIMI, favicon; with avatarSize 64 each gets 64 and 96,
        // and the favicon provider also gets 12, as 64 × 0.2 = 12.8 truncates.
        yield return new GravatarProvider(Mobile.Avatar.ImageHandler.Instance, HttpClient, avatarSize, (int)(avatarSize * 1.5), optionalLogger);
        yield return new BimiProvider(Mobile.Avatar.MobileSvgRenderer.Instance, HttpClient, avatarSize, (int)(avatarSize * 1.5), optionalLogger);
        yield return new FaviconProvider(Mobile.Avatar.ImageHandler.Instance, Mobile.Avatar.MobileSvgRenderer.Instance, HttpClient, avatarSize, (int)(avatarSize * 0.2), (int)(avatarSize * 1.5), optionalLogger);
    }

    /// <summary>
    /// Counts as a hit only once the entry's task has completed successfully; pending or faulted
    /// lookups report a miss with a null filename.
    /// </summary>
    public bool TryGetFromInMemoryCache(IContact contact, string email, out string? filename, out bool expired)
    {
        var now = DateTime.UtcNow;
        lock (inMemoryCache)
        {
            if (inMemoryCache.TryGetValue(new(email, contact), out var cacheEntry))
            {
                var (time, task) = cacheEntry;
                if (task.IsCompletedSuccessfully)
                {
                    filename = task.Result;
                    expired = now.AddMinutes(5) < time;
                    return true;
                }
            }
        }

        filename = null;
        expired = false;
        return false;
    }

    protected override bool TryFindDeviceAvatar(IContact contact, string email, bool forAccount, [NotNullWhen(true)] out string? avatarPath)
    {
        string? path;
        // Email and forAccount are ignored; only an existing file at the device contact's
        // AvatarPath counts.
        if (contact is IDeviceContactHolder { DeviceContact: { } deviceContact } && (path = deviceContact.AvatarPath) != null && File.Exists(path))
        {
            avatarPath = path;
            return true;
        }

        avatarPath = null;
        return false;
    }

    /// <summary>
    /// Any exception, including undecodable input, is swallowed and returns false; getFileStream
    /// runs only after a successful decode.
    /// </summary>
    protected override bool TryResizeAndSaveBitmap(Stream imageStream, Func<FileStream> getFileStream)
    {
        try
        {
            if (SKBitmap.Decode(imageStream) is { } original)
            {
                try
                {
                    // With avatarSize 64 the limit is 96, so a 100×50 image becomes 64×64 without
                    // keeping its aspect ratio, while a 90×90 image is kept.
                    if (original.Width > avatarSize * 1.5 || original.Height > avatarSize * 1.5)
                    {
                        var resized = original.Resize(new SKSizeI(avatarSize, avatarSize), SKFilterQuality.High);
                        // The finally block then frees the resized bitmap now held in original.
                        original.Dispose();
                        original = resized;
                    }

                    using var fileStream = getFileStream();
                    using var peek = original.PeekPixels();
                    // PNG, Paeth filter, compression level 1.
                    peek.Encode(fileStream, new SKPngEncoderOptions(SKPngEncoderFilterFlags.Paeth, 1));
                    return true;
                }
                finally
                {
                    original.Dispose();
                }
            }
        }
        catch (Exception)
        {
        }

        return false;
    }
}
