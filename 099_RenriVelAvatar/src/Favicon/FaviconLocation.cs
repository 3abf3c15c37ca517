using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenriVel.Avatar.Favicon;

/// <summary>
/// How a favicon address was found: guessed from the host (such as /favicon.ico) or extracted
/// from the page's markup (link rel="icon", og:image...).
/// </summary>
enum Strategy
{
	Guess,
	Extract,
}

/// <summary>
/// A candidate favicon address with where it came from and the sizes its markup declares.
/// </summary>
class FaviconLocation
{
	public required Uri Url { get; init; }

	public required Strategy Strategy { get; init; }

	/// <summary>
	/// What named the address: the link relation or meta property ("icon", "apple-touch-icon", "og:image"...).
	/// </summary>
	public string? Source { get; init; }

	/// <summary>
	/// Sizes from the markup's sizes attribute; null when the source gives none, empty when it is a bare image link.
	/// </summary>
	public IReadOnlyList<Size>? Sizes { get; init; }

	/// <summary>
	/// How far the closest declared square size at least as large as the avatar overshoots it;
	/// int.MaxValue when no declared size reaches the avatar size.
	/// </summary>
	public int GetSizesScore(int avatarSize)
	{
		var fitting = (Sizes ?? []).Where(s => s.Width == s.Height && s.Width >= avatarSize).Select(s => s.Width - avatarSize).ToList();
		return fitting.Count > 0 ? fitting.Min() : int.MaxValue;
	}
}
