using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Avatar;

/// <summary>
/// One source of avatars (Gravatar, BIMI, the domain's favicon).
/// </summary>
public interface IAvatarProvider
{
	/// <summary>
	/// The image found for <paramref name="email"/>, or null when the source has none.
	/// </summary>
	Task<Stream?> FindAvatarAsync(string email, bool forAccount, CancellationToken cancellationToken);
}

/// <summary>
/// Reads what kind and size of image a stream holds, on the platform's own imaging.
/// </summary>
public interface IAvatarImageHandler
{
	bool TryGetImageInfo(Stream stream, out ImageInfo info);
}

/// <summary>
/// Turns an SVG document into a PNG of the given size, on the platform's own renderer.
/// </summary>
public interface ISvgRenderer
{
	Stream? RenderPng(Stream svg, int size);
}
