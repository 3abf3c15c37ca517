/*
 * Tints the native image using the colour from the matching shared TintImageEffect. A colour with
 * alpha above zero sets a SrcIn colour filter. Zero alpha clears the filter. Any exception during
 * attach is ignored. Detach removes and disposes the filter.
 */
using RenriVel.Mobile.UI.Effects;
using Android.Graphics;
using Android.Widget;
using Microsoft.Maui.Platform;
using System.Linq;
using Microsoft.Maui.Controls.Platform;

namespace RenriVel.Mobile.Droid.Effects
{
    public class TintImageEffect : PlatformEffect
    {
        private PorterDuffColorFilter? filter;

        protected override void OnAttached()
        {
            try
            {
                var effect = (UI.Effects.TintImageEffect?)Element.Effects.FirstOrDefault(e => e is UI.Effects.TintImageEffect);
                if (effect is null || Control is not ImageView imageView)
                    return;

                if (effect.TintColor.Alpha > 0)
                {
                    // SrcIn keeps the image's own alpha and replaces its colour, so the shape
                    // stays the same and fills with the tint.
                    filter = new PorterDuffColorFilter(effect.TintColor.ToPlatform(), PorterDuff.Mode.SrcIn!);
                    imageView.SetColorFilter(filter);
                }
                else
                {
                    imageView.ClearColorFilter();
                    filter?.Dispose();
                    filter = null;
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected override void OnDetached()
        {
            if (Control is ImageView imageView)
            {
                imageView.ClearColorFilter();
            }

            filter?.Dispose();
            filter = null;
        }
    }
}
