/*
 * Copies the tooltip text set through the shared TooltipEffect onto the native view. A null or
 * empty value sets nothing.
 */
using RenriVel.Mobile.UI.Effects;
using AController = Android.Views.View;
using Microsoft.Maui.Controls.Platform;
using AndroidX.Core.View;

namespace RenriVel.Mobile.Droid.Effects
{
    public class TooltipEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (Control is not null)
            {
                var tooltip = UI.Effects.TooltipEffect.GetToolTip(Element);

                if (!string.IsNullOrEmpty(tooltip))
                {
                    ViewCompat.SetTooltipText(Control, tooltip);
                }
            }
        }

        /// <summary>
        /// Detach leaves any tooltip text already set on the view in place.
        /// </summary>
        protected override void OnDetached()
        {
        }
    }
}
