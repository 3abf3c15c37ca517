// Whether an image holds representations for several sizes (as a macOS image does, where SettingImages adds
// one per size). A System.Drawing image is one bitmap (or metafile) of one size, so on Windows Forms it never does.
using System.Drawing;

namespace RenriVel.UI;

internal static class ImageResolutionExtensions
{
	public static bool SupportsMultipleResolutions(this Image image) => false;
}
