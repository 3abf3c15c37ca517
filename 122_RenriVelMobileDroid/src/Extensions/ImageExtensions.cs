using Android.Graphics.Drawables;

namespace RenriVel.Mobile.Droid.Extensions;

public static class ImageExtensions
{

    /// <summary>
    /// Clamp a drawable to a specific size if it is possible.
    /// </summary>
    internal static Drawable ClampSize(this Drawable drawable, int size)
    {
        LayerDrawable layerDrawable = new LayerDrawable(new []{drawable});
#pragma warning disable CA1416
        // Below API 23 the drawable is still wrapped, but it keeps its own intrinsic size.
        if (OperatingSystem.IsAndroidVersionAtLeast(23))
        {
            layerDrawable.SetLayerSize(0, size, size);
        }
#pragma warning restore CA1416
        return layerDrawable;
    }
}
