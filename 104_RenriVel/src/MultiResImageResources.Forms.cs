/*
 * Four image lists are each built on their first read and then cached in a private static field.
 * Each property passes Build seven resource getters, and Build pairs them by position with the
 * sizes 16 to 128 before adding them to a new list.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel;

// The image lists the forms name that no other part of this class declares (conflict dialog, what's new
// wizard, AI mail form), built on first read like the others, from their blank placeholder images.
public static partial class MultiResImageResources
{
	/// <summary>
	/// Null until DravaNorLocalDesktop is first read; the ??= in the property fills it, and later
	/// reads return the same list. The three fields below work the same way.
	/// </summary>
	private static ImageList _dravaNorLocalDesktop;
	private static ImageList _dravaNorLogo;
	private static ImageList _play;
	private static ImageList _stopOutlined;

	/// <summary>
	/// The order of the arguments matters: the first getter is added as 16x16 and the last as
	/// 128x128.
	/// </summary>
	public static ImageList DravaNorLocalDesktop => _dravaNorLocalDesktop ??= Build(
		() => Resources_MultiResImages.DravaNorLocalDesktop_16, () => Resources_MultiResImages.DravaNorLocalDesktop_20,
		() => Resources_MultiResImages.DravaNorLocalDesktop_24, () => Resources_MultiResImages.DravaNorLocalDesktop_32,
		() => Resources_MultiResImages.DravaNorLocalDesktop_48, () => Resources_MultiResImages.DravaNorLocalDesktop_64,
		() => Resources_MultiResImages.DravaNorLocalDesktop_128);

	public static ImageList DravaNorLogo => _dravaNorLogo ??= Build(
		() => Resources_MultiResImages.DravaNorLogo_16, () => Resources_MultiResImages.DravaNorLogo_20,
		() => Resources_MultiResImages.DravaNorLogo_24, () => Resources_MultiResImages.DravaNorLogo_32,
		() => Resources_MultiResImages.DravaNorLogo_48, () => Resources_MultiResImages.DravaNorLogo_64,
		() => Resources_MultiResImages.DravaNorLogo_128);

	public static ImageList Play => _play ??= Build(
		() => Resources_MultiResImages.Play_16, () => Resources_MultiResImages.Play_20,
		() => Resources_MultiResImages.Play_24, () => Resources_MultiResImages.Play_32,
		() => Resources_MultiResImages.Play_48, () => Resources_MultiResImages.Play_64,
		() => Resources_MultiResImages.Play_128);

	public static ImageList StopOutlined => _stopOutlined ??= Build(
		() => Resources_MultiResImages.StopOutlined_16, () => Resources_MultiResImages.StopOutlined_20,
		() => Resources_MultiResImages.StopOutlined_24, () => Resources_MultiResImages.StopOutlined_32,
		() => Resources_MultiResImages.StopOutlined_48, () => Resources_MultiResImages.StopOutlined_64,
		() => Resources_MultiResImages.StopOutlined_128);

	/// <summary>An image list of the seven sizes 16 to 128, in that order of the arguments.</summary>
	private static ImageList Build(params System.Func<System.Drawing.Image>[] images)
	{
		// Index i of this array is the size for argument i, so callers pass at most seven getters.
		// An eighth would read past the end and throw, and fewer leave the larger sizes out.
		ImageListSize[] sizes = [ImageListSize.Size16x16, ImageListSize.Size20x20, ImageListSize.Size24x24, ImageListSize.Size32x32,
			ImageListSize.Size48x48, ImageListSize.Size64x64, ImageListSize.Size128x128];
		ImageList list = new();
		for (int i = 0; i < images.Length; i++)
		{
			// The getter itself is passed, not an image it returns, so Build reads no resource
			// here.
			list.AddImage(images[i], sizes[i]);
		}
		return list;
	}
}
